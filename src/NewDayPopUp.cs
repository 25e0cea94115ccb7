/*
 * Shows a short new-day popup whose title grows in from zero scale after 0.1 seconds; the popup
 * closes itself 2.5 seconds after init.
 */
using UnityEngine;

public class NewDayPopUp : PopUp
{
  [Header("Components")]
  public UTweenable titleItem;
  [SerializeField] private UTweenManager tween;

  private void init()
  {
    titleItem.setScale(Vector2.zero);
    
    tween.runAction(titleItem, UTweenAction.DelayTime(0.1f).then(UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(1.4f, 1f))));

    EachSecond.waitSeconds(2.5f, closeSelf);
  }

  private void closeSelf()
  {
    // Skips a second hide if the dialog is already closing.
    if (!hideStarted) 
      hideInitiated();
  }

  public static void create(GameScene parent, Callback<NewDayPopUp> callback = null)
  {
    openPopUp<NewDayPopUp>(parent, "NewDayPopUp", delegate(NewDayPopUp popup)       //@pop-up NewDayPopUp
    {
      popup.init();
    
      if (callback != null)
        callback(popup);
    });
  }
}
