// Stand-in for the Tapjoy SDK's UnityCompat: the values of a scene that the SDK is told about; nothing reads them.
public class UnityCompat
{
	public class SceneCompat
	{
		public SceneCompat(object @object, bool isValid, int buildIndex, string name, string path)
		{
		}
	}
}
