// Stand-in for the Tapjoy SDK's UnityCompat: holds the values of a scene that the SDK is told about.
public class UnityCompat
{
	public class SceneCompat
	{
		public readonly object @object;
		public readonly bool isValid;
		public readonly int buildIndex;
		public readonly string name;
		public readonly string path;

		public SceneCompat(object @object, bool isValid, int buildIndex, string name, string path)
		{
			this.@object = @object;
			this.isValid = isValid;
			this.buildIndex = buildIndex;
			this.name = name;
			this.path = path;
		}
	}
}
