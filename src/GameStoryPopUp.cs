/*
 * Plays an intro as a sequence of parts that fade in one at a time, then closes itself. Each shown
 * part is set to null in introParts, so getIndex, which returns the first non-null slot, points at
 * the next part to show. The timed chain in showNextIntro and the tap handler both consume the
 * list this way. A skip button closes at once, and closeSelf guards against closing twice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class GameStoryPopUp : PopUp {

    [Header("Components")]
    public List<UTweenable> introParts;
    [SerializeField]
    private UTweenManager tween;
    public GGButton introButton;
    public ChildPrefab skipPrefab;

    private CandyButton skipButtonNotProperty;
    /// <summary>
    /// Creates the button from skipPrefab on first access and reuses it afterwards.
    /// </summary>
    public CandyButton skipButton {
        get {
            if (skipButtonNotProperty == null) {
                skipButtonNotProperty = skipPrefab.create<CandyButton>();
            }
            return skipButtonNotProperty;
        }
    }

    private UTweenable skipNodeNotProperty;
    /// <summary>
    /// On first access, adds a UTweenable to the skip button's object if it lacks one.
    /// </summary>
    public UTweenable skipNode {
        get {
            if (skipNodeNotProperty == null) {
                skipNodeNotProperty = skipButton.gameObject.AddMissingComponent<UTweenable>();
            }
            return skipNodeNotProperty;
        }
    }

    private const float STARTING_DELAY = 0.1f;
    private const float ONE_DURATION = 0.3f;
    private const float ONE_DELAY = 1.2f;

    void init() {
        hideAllIntros();
        showNextIntro(STARTING_DELAY);
        initClickAnywhere();
        initSkipButton();
    }

    private void hideAllIntros() {
        foreach (UTweenable item in introParts) {
            item.setAlphaWidget(0);
        }
    }

    private void showNextIntro(float delay) {
        // The index at scheduling time is kept so that, if a tap has shown a part in the meantime,
        // this stale timer sees a different index and stops instead of running a second chain.
        int currentIndex = getIndex();
        tween.delayTime(delay, delegate {
            int index = getIndex();
            if (index != currentIndex) {
                return;
            }
            if (index != -1 && introParts[index] != null) {
                tween.runAction(introParts[index], UTweenAction.FadeToWidget(ONE_DURATION, 1), 0);
                introParts[index] = null;
                // With three parts and no taps, parts show at 0.1, 1.6 and 3.1 seconds; at 4.6 no
                // part is left, so the popup closes 2.4 seconds later, at about 7.0.
                showNextIntro(1.5f);
            }
            else {
                EachSecond.waitSecondsInObject(this, 2.4f, closeSelf);
            }
        });
    }

    private void initClickAnywhere() {
        if (introButton != null) {
            introButton.signalOnClick.AddListener(delegate {
                int index = getIndex();
                if (index != -1 && introParts[index] != null) {
                    // A tap shows the current part with zero duration and restarts the chain with
                    // the shorter ONE_DELAY of 1.2 seconds; once every part is shown, a tap closes
                    // instead.
                    tween.runAction(introParts[index], UTweenAction.FadeToWidget(0, 1), 0);
                    introParts[index] = null;
                    showNextIntro(ONE_DELAY);
                }
                else {
                    closeSelf();
                }
            });
        }
    }

    private int getIndex() {
        for (int i = 0; i < introParts.Count; i++) {
            if (introParts[i] != null) {
                return i;
            }
        }
        return -1;
    }

    private void initSkipButton() {
        CandyButton button = this.skipButton;
        button.signalOnClick.AddListener(closeSelf);
        UTweenable node = this.skipNode;
        // The button grows from 0.02 scale with an overshooting ease.
        node.setScale(new Vector2(0.02f, 0.02f));
        tween.runAction(node, UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(0.7f, 1)), 0);
        UI2DSprite image = button.GetComponent<UI2DSprite>();
        if (image != null) {
            image.pixelSize = 1.7f;
        }
    }

    void closeSelf() {
        if (hideStarted) {
            return;
        }

        hideInitiated();
    }

    public static void create(GameScene parent, PopUp.Callback<GameStoryPopUp> callback = null) {
        openPopUp<GameStoryPopUp>(parent, "GameStoryPopUp",  delegate (GameStoryPopUp popup) {
            popup.init();

            if (callback != null) {
                callback(popup);
            }
        });
    }
}
