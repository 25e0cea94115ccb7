/*
 * Base for touch input, with empty start and stop tracking hooks that subclasses can override.
 */
using UnityEngine;

public class UserInput : MonoBehaviour
{
    public virtual void startTrackingTouch()
    {
    }

    public virtual void stopTrackingTouch()
    {
    }
}
