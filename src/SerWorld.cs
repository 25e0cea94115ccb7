using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The zoo map read from world.json: the tree of groups and objects, the walking graphs of the
/// heroes and of the visitors, and the screen rectangle the camera stays in. Objects with an id and
/// state groups are indexed by id. WorldRenderer draws a clone and keeps its run-time state on it
/// (the states of the groups, where the heroes stand, its transform).
/// </summary>
public class SerWorld : JSONSupport
{
	public SerGroup root;
	public Graph graph;
	public Graph visitorGraph;
	public Rect cameraBorder;

	public Dictionary<string, SerObject> idObjects = new Dictionary<string, SerObject>();
	public Dictionary<string, SerGroup> stateGroups = new Dictionary<string, SerGroup>();

	[NonSerialized]
	public Dictionary<string, string> worldState = new Dictionary<string, string>();
	[NonSerialized]
	public Dictionary<string, string> heroSpawningPoints = new Dictionary<string, string>();
	[NonSerialized]
	public Transform worldTransform;
	[NonSerialized]
	public WorldRenderer worldRenderer;

	private JSONObject source;

	public override void fromJSON(JSONObject obj)
	{
		source = obj;

		JSONObject border = obj.getObject("cameraBorder");
		if (border != null)
		{
			cameraBorder = new Rect(border.getFloat("x"), border.getFloat("y"), border.getFloat("w"), border.getFloat("h"));
		}

		graph = JSONObject.read<Graph>(obj.getObject("graph"));
		visitorGraph = JSONObject.read<Graph>(obj.getObject("visitorGraph"));

		JSONObject json_root = obj.getObject("root");
		root = json_root != null ? JSONObject.read<SerGroup>(json_root) : new SerGroup();

		idObjects = new Dictionary<string, SerObject>();
		stateGroups = new Dictionary<string, SerGroup>();
		index(root);
	}

	/// <summary>
	/// Links each group to the world, fills the id tables and the groups' lists of tap objects.
	/// </summary>
	private void index(SerGroup group)
	{
		group.world = this;
		group.clickActionObjects = new List<SerObject>();
		if (group.statesGroupId != null)
		{
			stateGroups[group.statesGroupId] = group;
		}
		foreach (SerObject obj in group.childObjects)
		{
			if (obj.id != null)
			{
				idObjects[obj.id] = obj;
			}
			if (obj.clickAction != null)
			{
				group.clickActionObjects.Add(obj);
			}
		}
		foreach (SerGroup child in group.childGroups)
		{
			index(child);
			group.clickActionObjects.AddRange(child.clickActionObjects);
		}
	}

	/// <summary>
	/// A fresh world read again from the same JSON, sharing no objects with this one, so drawing
	/// and walking on it leave the loaded world untouched.
	/// </summary>
	public SerWorld clone()
	{
		SerWorld copy = new SerWorld();
		copy.fromJSON(source != null ? source : new JSONObject());
		return copy;
	}
}
