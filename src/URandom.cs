using System.Collections.Generic;

/// <summary>
/// Random picks on UnityEngine.Random, so a seeded run (Random.InitState) repeats them.
/// </summary>
public static class URandom
{
	/// <summary>
	/// A random element, or the type's default for an empty list.
	/// </summary>
	public static T getArrayRandomElement<T>(IList<T> list)
	{
		if (list == null || list.Count == 0)
			return default(T);
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	/// <summary>
	/// Shuffles in place (Fisher-Yates), every order equally likely.
	/// </summary>
	public static void shuffleArray<T>(IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}
}
