/*
 * Tasks button: createTaskIcon hooks the GGButton click and sets the attention icon from
 * TaskManager. A click runs hookOnClick once, raises signalTaskIconClick and hides the tutorial
 * arrow. Start shows the arrow only when TutorialManager says it is time.
 */
using UnityEngine;

public class TaskIcon : MonoBehaviour
{
    public Transform taskAttentionIcon = null;
	public CallbackVoid hookOnClick = null;
    public SignalVoid signalTaskIconClick = new SignalVoid();
	
	public TutorialArrow arrow;
	
	
    public void createTaskIcon()
    {
        // Each call adds another click listener, so this should run once per icon.
        GetComponent<GGButton>().signalOnClick.AddListener(buttonClick);

        refreshTaskAttention();
    }

    void buttonClick()
    {
		if (hookOnClick != null)
		{
			hookOnClick();
			// The hook is cleared after it runs, so it fires on only one click per assignment.
			hookOnClick = null;
		}
		
        signalTaskIconClick.Invoke();
		
		hideArrow();
    }

    public void hideArrow()
    {
		if (arrow != null)
			arrow.gameObject.SetActive(false);
    }

    public void refreshTaskAttention()
    {
        // The attention icon is updated only when this is called, not when tasks change.
        if (TaskManager.Instance.hasNewTasks())
        {
            showTaskAttentionIcon();
        }
        else
        {
            hideTaskAttentionIcon();
        }
    }

    public void showTaskAttentionIcon()
    {
        if (taskAttentionIcon != null)
        {
            taskAttentionIcon.gameObject.SetActive(true);
        }
    }

    public void hideTaskAttentionIcon()
    {
        if (taskAttentionIcon != null)
        {
            taskAttentionIcon.gameObject.SetActive(false);
        }
    }
	
	public void Start()
    {
		if (arrow != null)
		{
	        if (TutorialManager.isTimeToShowTasksArrow())
			{
	            arrow.gameObject.SetActive(true);
			}
			else
			{
	            arrow.gameObject.SetActive(false);
			}
		}
    }
}
