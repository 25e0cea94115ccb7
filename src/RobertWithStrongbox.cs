using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#if ENABLE_DRAGON_BONES
using DragonBones;

public class RobertWithStrongbox : MonoBehaviour
{
    public GameObject coinsTextPrefab;

    // sounds
    public AudioClip SoundSafeFlying;
    public AudioClip SoundSafeFallDown;
    public AudioClip SoundSafeCoins;


    public DragonBonesClip clipLookDown;
    public DragonBonesClip clipOk;

    private const float WAIT_TIME_TO_SHOW_COINS_TEXT = 1.5f;
    private const float WAIT_UNTIL_SAFE_FALL_DOWN = 0.9f;

    public UIDragonBones dragonBonesRenderer;


    public SignalVoid signalOnCoinsStartedtoCreate = new SignalVoid();



    UTweenManager _tween;
    private UTweenManager tween
    {
        get
        {
            if (_tween == null)
            {
                _tween = NGUITools.AddMissingComponent<UTweenManager>(gameObject);
            }
            return _tween;
        }
    }

    public GameObject coinsText;

    public void startLookDown(CallbackVoid callback)
    {
        StartCoroutine(waitAndShowCoinsText());
        StartCoroutine(playSoundSafeFallDown());
        dragonBonesRenderer.playClip(clipLookDown, 1, callback == null ? null : new UIDragonBones.CallbackVoid(callback));
        SoundManager.playEffect(SoundSafeFlying);
    }

    public void showOk()
    {
        dragonBonesRenderer.playClip(clipOk, 1, null);
    }

    IEnumerator waitAndShowCoinsText()
    {
        yield return new WaitForSeconds(WAIT_TIME_TO_SHOW_COINS_TEXT);
        createCoinsTextWithAnimation();
    }

    IEnumerator playSoundSafeFallDown()
    {
        yield return new WaitForSeconds(WAIT_UNTIL_SAFE_FALL_DOWN);
        SoundManager.playEffect(SoundSafeFallDown);
    }

    private void createCoinsTextWithAnimation()
    {
        signalOnCoinsStartedtoCreate.Invoke();

        createCoinsText();
        UTweenable textWidget = coinsText.GetComponent<UTweenable>();
        tween.runAction(textWidget, 
            UTweenAction.Ease(Easing.EaseOut,
                 UTweenAction.ScaleTo(0.4f, 1.2f)
                     .then(UTweenAction.Ease(Easing.EaseOut, UTweenAction.ScaleTo(0.4f, 1f)))));
        SoundManager.playEffect(SoundSafeCoins);
    }

    public void removeCoinsTextWithAnimation(float duration)
    {
        UTweenable textWidget = coinsText.GetComponent<UTweenable>();
        tween.runAction(textWidget, UTweenAction.FadeToWidget(duration, 0f));
    }

    public void createCoinsText()
    {
        coinsText = NGUITools.AddChild(gameObject, coinsTextPrefab);
        UnityEngine.Transform label = coinsText.transform;
        Vector3 pos = label.localPosition;
        pos.x = -27;
        pos.y = -0.282f * dragonBonesRenderer.height;
        label.localPosition = pos;
    }

    public void setCoinsText(string text)
    {
        if (coinsText)
        {
            UILabel label = coinsText.GetComponent<UILabel>();
            label.text = text;
        }
    }
}
#endif
