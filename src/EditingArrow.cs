using UnityEngine;

/// <summary>
/// The bobbing arrow over a map object the player can restyle (shown while it is held). The arrow
/// child moves up and down around its place.
/// </summary>
public class EditingArrow : MonoBehaviour
{
	public Transform arrow;
	public float amplitude = 0.1f;
	public float speed = 4f;

	private float phase;

	private void Update()
	{
		if (arrow == null)
		{
			return;
		}
		phase += Time.deltaTime * speed;
		arrow.localPosition = new Vector3(0f, Mathf.Abs(Mathf.Sin(phase)) * amplitude, 0f);
	}
}
