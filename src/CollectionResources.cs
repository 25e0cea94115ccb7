using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pictures a level collection needs (backgrounds), loaded from the "levels/backgrounds"
/// resources folder before its levels are played and unloaded when another collection is played.
/// </summary>
public class CollectionResources
{
	public const string Folder = "levels/backgrounds/";

	private readonly List<string> _files = new List<string>();
	private readonly Dictionary<string, Sprite> _loaded = new Dictionary<string, Sprite>();

	public bool isLoaded { get; private set; }

	public void addFile(string name)
	{
		if (string.IsNullOrEmpty(name) || _files.Contains(name))
			return;
		_files.Add(name);
		// A file added to a loaded collection is loaded at once.
		if (isLoaded)
			load(name);
	}

	/// <summary>
	/// The loaded picture of that name; null when it is not loaded or does not exist.
	/// </summary>
	public Sprite getTexture(string name)
	{
		Sprite sprite;
		if (name != null && _loaded.TryGetValue(name, out sprite))
			return sprite;
		return null;
	}

	public void loadSync()
	{
		foreach (string name in _files)
			load(name);
		isLoaded = true;
	}

	/// <summary>
	/// Loads the files one by one, reporting the share done.
	/// </summary>
	public LoadingTask getLoadTask()
	{
		return new LoadingTaskCoroutineSimple(loadAsync, null);
	}

	public void unload()
	{
		foreach (Sprite sprite in _loaded.Values)
		{
			if (sprite != null)
				Resources.UnloadAsset(sprite);
		}
		_loaded.Clear();
		isLoaded = false;
	}

	private IEnumerator loadAsync(CallbackPercents percents)
	{
		List<string> files = new List<string>(_files);
		for (int i = 0; i < files.Count; i++)
		{
			if (!_loaded.ContainsKey(files[i]))
			{
				ResourceRequest request = Resources.LoadAsync<Sprite>(Folder + files[i]);
				yield return request;
				_loaded[files[i]] = request.asset as Sprite;
			}
			percents((i + 1) * 100 / files.Count);
		}
		isLoaded = true;
	}

	private void load(string name)
	{
		if (!_loaded.ContainsKey(name))
			_loaded[name] = Resources.Load<Sprite>(Folder + name);
	}
}
