/*
 * Animates three items and three arrows into view one after another, and opens a message popup
 * from the StarsPopUp prefab whose close and button actions both log a funnel step and call
 * onClose.
 */
using UnityEngine;

public class StarsPopUp : MonoBehaviour
{
  [Header("Components")]
  public UTweenable item1;
  public UTweenable item2;
  public UTweenable item3;
  
  public UTweenable arrow1;
  public UTweenable arrow2;
  public UTweenable arrow3;
  [SerializeField] private UTweenManager tween;

  /// <summary>
  /// All six start at zero scale, and the delays stagger them: item1 at once, arrow1 at 0.1 s,
  /// item2 at 1 s, arrow2 at 1.7 s, item3 at 2.6 s and arrow3 at 3.3 s.
  /// </summary>
  private void Start()
  {
    item1.setScale(Vector2.zero);
    item2.setScale(Vector2.zero);
    item3.setScale(Vector2.zero);
    
    arrow1.setScale(Vector2.zero);
    arrow2.setScale(Vector2.zero);
    arrow3.setScale(Vector2.zero);
  
    tween.runAction(item1, UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(.1f, 1f)));
    
    tween.runAction(arrow1, UTweenAction.DelayTime(0.1f).then(UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(.9f, 1f))));

    tween.runAction(item2, UTweenAction.DelayTime(1).then(UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(.7f, 1f))));
    
    tween.runAction(arrow2, UTweenAction.DelayTime(1.7f).then(UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(.9f, 1f))));

    tween.runAction(item3, UTweenAction.DelayTime(2.6f).then(UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(.7f, 1f))));

    tween.runAction(arrow3, UTweenAction.DelayTime(3.3f).then(UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(.9f, 1f))));
}

  /// <summary>
  /// Logs the four funnel steps only when playerNextLevel is 3, and nothing otherwise.
  /// </summary>
  private static void logPlayButtonClick()
  {
    // FIRST_SESSION_FUNNEL
    if (LevelManager.Instance.playerNextLevel == 3)
    {
      FirstSession.logFirstSessionStep(FirstSessionEvent.Task2_PopUpOpened_SkipToLevel3);
      FirstSession.logFirstSessionStep(FirstSessionEvent.Task2_Start_SkipToLevel3);
      FirstSession.logFirstSessionStep(FirstSessionEvent.Task2_NextTask_SkipToLevel3);
      FirstSession.logFirstSessionStep(FirstSessionEvent.Level3_PlayInRules);
    }
  }
  
  public static void create(GameScene parent, CallbackVoid onClose, PopUp.Callback<MessagePopUp> callback = null)
  {
    MessagePopUp.Params p = new MessagePopUp.Params();
    CallbackVoid c = delegate()
    {
        logPlayButtonClick();
        onClose();
    };
    // One delegate serves both close and button click, so either path logs first and then calls
    // onClose.
    p.onClose = c;
    p.onButtonClick = c;

    MessagePopUp.createPopUp(parent, "StarsPopUp", p, callback);
  }
}
