using System.Collections.Generic;

/// <summary>
/// The registry of game features and aim kinds (task types). Match3Config registers them at the
/// start; ShuffleMatch3Core.createGame asks each feature, in registration order, for its part of
/// a level's rules.
/// </summary>
public class FeatureManager
{
	static FeatureManager _instance;

	public static FeatureManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new FeatureManager();
			return _instance;
		}
	}

	public readonly List<Match3Feature> features = new List<Match3Feature>();
	readonly Dictionary<string, AimInfo> taskTypes = new Dictionary<string, AimInfo>();

	/// <summary>
	/// Registers a feature; a second feature of the same class replaces the first in its place.
	/// </summary>
	public void addFeature(Match3Feature feature)
	{
		int index = features.FindIndex(f => f.GetType() == feature.GetType());
		if (index >= 0)
			features[index] = feature;
		else
			features.Add(feature);
		feature.init();
	}

	public T getFeature<T>() where T : Match3Feature
	{
		foreach (Match3Feature f in features)
		{
			if (f is T)
				return (T)f;
		}
		return null;
	}

	/// <summary>
	/// Registers an aim kind under its name and gives it an id; a name registered before keeps
	/// its first entry.
	/// </summary>
	public AimInfo registerTaskType(AimInfo info)
	{
		AimInfo existing;
		if (taskTypes.TryGetValue(info.name, out existing))
			return existing;
		info.taskType = taskTypes.Count + 1;
		taskTypes[info.name] = info;
		return info;
	}

	public AimInfo getTaskTypeByName(string name)
	{
		AimInfo info = null;
		if (name != null)
			taskTypes.TryGetValue(name, out info);
		return info;
	}
}
