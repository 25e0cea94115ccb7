using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Helper component for simple frame-by-frame animation 
/// </summary>
public class MapSpriteAnimation : MonoBehaviour
{
    public int FPS = 12; // 12 frames per second.
    /// <summary>
    /// Array of sprites for frame-by-frame animation.
    /// </summary>
	public List<Sprite> sprites = new List<Sprite>();

    public List<string> visibleInStates = new List<string>();

    private SpriteRenderer ren;

    private bool can_run = true;

    private bool animation_active = true;

    // Setup values.
    private float FPS_time;  // time of single frame depending on FPS.
	private float next_frame_time;  // is time have come to update next 'visible' frame?
	private int frame;  // index of currently 'visible' frame in sprites array.


    /// <summary>
    /// FPS_time is fixed here, so later FPS changes have no effect. At 12 FPS each frame lasts
    /// about 0.083 s.
    /// </summary>
    void Start()
    {
        FPS_time = 1f / FPS;
        next_frame_time = FPS_time;

        // Without frames or a SpriteRenderer the component disables itself for good. can_run then
        // makes setState ignore calls.
        if (sprites.Count == 0)
        {
            can_run = false;
            this.enabled = false; 
            return;
        }

        ren = GetComponent<SpriteRenderer>();
        if (ren == null)
        {
            can_run = false;
            this.enabled = false;
            return;
        }

        if (animation_active)
        {
            updateFrame();  // update frame if sprites and renderer are available.
        }
        
    }

    /// <summary>
    /// Can run before Start, because drawObject calls it right after adding the component. Start
    /// may still disable it afterwards.
    /// </summary>
    public void setState(string id)
    {
        if (can_run)
        {
            // An empty visibleInStates means the animation runs in every state.
            if (visibleInStates.Count == 0 || visibleInStates.Contains(id))
            {
                animation_active = true;
                this.enabled = true;
            }
            else
            {
                animation_active = false;
                this.enabled = false;
            }

        }
    }

    private void updateFrame()
    {
        // Shows the current frame, then advances with wrap-around.
        Sprite currentFrame = sprites[frame];
        frame = (frame + 1) % sprites.Count;

        ren.sprite = currentFrame;
    }

    void Update()
    {
        if (animation_active)
        {
            next_frame_time -= Time.deltaTime;

            // The timer resets rather than carrying the overshoot, so at most one frame advances
            // per Update and low frame rates slow the animation.
            if (next_frame_time < 0)
            {
                updateFrame(); // update visible frame
                next_frame_time = FPS_time;  // reset frame time.
            }
        }
    }
}
