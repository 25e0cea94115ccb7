using UnityEngine;
 
/// <summary>
/// Attaching this script to a camera will make it always sized and placed to match the specified target region.
/// In the example below this script is attached to a camera, and two objects specify the desired target view region:
///
/// +-----------------------------+
/// |                             |
/// |   topLeft                   |
/// |      X----------------+     |
/// |      |                |     |
/// |      |   Viewport     |     |
/// |      |                |     |
/// |      +----------------X     |
/// |                  bottomRight|
/// |                             |
/// +-----------------------------+
/// </summary>
 
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    /// <summary>
    /// Falls back to Camera.main in Start when this is left unset.
    /// </summary>
    public Camera sourceCamera;
    public Transform topLeft, bottomRight;
    public float fullSize = 1f;
 
    private Camera mCam;
 
    void Start ()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }
    
	void LateUpdate ()
	{
        if (topLeft != null && bottomRight != null)
		{
            // Only topLeft's active state decides whether the camera shows; bottomRight's is never
            // checked.
            if(topLeft.gameObject.activeInHierarchy)
            {
		        // Screen point of the top left and bottom right widgets in global screen coordinates
		        Vector3 sTl = sourceCamera.WorldToScreenPoint(topLeft.position);
		        Vector3 sBr = sourceCamera.WorldToScreenPoint(bottomRight.position);
		
		        // Screen rectangle that fits both points, entirety in normalized coordinates
		        Rect r = new Rect(sTl.x / Screen.width, sBr.y / Screen.height, (sBr.x - sTl.x)/Screen.width, (sTl.y - sBr.y)/Screen.height);
		
		        // It is assumed that the source camera has the same aspect/rotation. It's only the rectangle that changes
		        float v = fullSize * r.height;
		        // Screen 1000x500, topLeft at (100,400) and bottomRight at (600,100) give rect
		        // (0.1, 0.2, 0.5, 0.6) and, with fullSize 1, an orthographic size of 0.6. Writes
		        // happen only when a value changed.
		        if (r != mCam.rect) mCam.rect = r;
		        if (mCam.orthographicSize != v) mCam.orthographicSize = v;
		        mCam.enabled = true;
            }
            else
            {
                // When either marker is null, the enabled state is left as it was.
                mCam.enabled = false;
            }
		}
	}
}
