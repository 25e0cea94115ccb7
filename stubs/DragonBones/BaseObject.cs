// Stand-in for the DragonBones runtime's BaseObject (factory and clear hook; no pooling) and its list Helper.
using System.Collections.Generic;

namespace DragonBones
{
	public abstract class BaseObject
	{
		public static T Create<T>() where T : BaseObject, new()
		{
			return new T();
		}

		protected virtual void _OnClear()
		{
		}

		public void ReturnToPool()
		{
			_OnClear();
		}
	}

	public static class Helper
	{
		public static void ResizeList<T>(List<T> list, int count, T value)
		{
			if (list.Count > count) {
				list.RemoveRange(count, list.Count - count);
			}
			while (list.Count < count) {
				list.Add(value);
			}
		}
	}
}
