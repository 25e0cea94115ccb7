/// <summary>
/// Destroys its own GameObject on Awake when Launcher.disableCameras is set and mainCamera is
/// false.
/// </summary>
public class OneCamera : UnityEngine.MonoBehaviour
{
	public bool mainCamera = false;

    private void Awake()
    {
	    if (Launcher.disableCameras && !mainCamera)
	    {
		    UnityEngine.Object.Destroy(gameObject);
	    }
    }
}
