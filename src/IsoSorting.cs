using UnityEngine;

/// <summary>
/// The map's shared tween runner: tap bounces of map objects run here, so a new tap can stop the
/// tweens an earlier one left on the same object. Made on first use when the scene has none.
/// </summary>
public class IsoSorting : MonoBehaviour
{
	private static IsoSorting _instance;

	public UTweenManager tween;

	public static IsoSorting Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("IsoSorting").AddComponent<IsoSorting>();
			}
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;
		if (tween == null)
		{
			tween = NGUITools.AddMissingComponent<UTweenManager>(gameObject);
		}
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
