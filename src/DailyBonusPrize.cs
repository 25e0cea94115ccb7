/*
 * Shows one daily bonus prize with its amount and can animate the icon flying to a target.
 */
using UnityEngine;

public class DailyBonusPrize : MonoBehaviour
{
    public CandyLabel quantity;
    public UI2DSprite icon;
    public Transform flyTo;
    public UTweenable iconNode;
    public UI2DSprite iconFly;

    private void Start()
    {
        iconFly.gameObject.SetActive(false);
    }

    public void setIcon(Sprite newIcon, string newQuantity)
    {
        icon.sprite2D = newIcon;
        iconFly.sprite2D = newIcon;
        quantity.text = newQuantity;
    }

    /// <summary>
    /// Without flyTo nothing runs. Two actions run on iconNode at once: a move to flyTo, converted
    /// into this object's local space, over the full duration, and a wait of 80% followed by a
    /// shrink to 0 over the last 20% and removal from its parent; with a duration of 1, the shrink
    /// runs from 0.8 to 1.
    /// </summary>
    public void showFlyAnimation(UTweenManager tween, float duration)
    {
        if (flyTo == null) return;
        iconFly.gameObject.SetActive(true);

        float actionTime = duration;
        Vector3 localPos = transform.InverseTransformPoint(flyTo.position);
        tween.runAction(iconNode, UTweenAction.MoveTo(actionTime, localPos));
        tween.runAction(iconNode,
            UTweenAction.DelayTime(actionTime*0.8f)
            .then(UTweenAction.ScaleTo(actionTime * (1f - 0.8f), 0))
            .then(UTweenAction.RemoveFromParent()));
    }
}
