using System;
using System.Collections.Generic;
using Isometry;
using UnityEngine;

/// <summary>
/// A group of the zoo map (world.json): child groups and objects, drawn under one transform. A
/// state group (statesGroupId) is what a task changes: its current state picks its objects'
/// sprites and which of its conditional child groups (visibleInStates) are shown. A group with
/// minDay stays hidden before that day; a baked group is merged into IsoBacking's mesh.
/// </summary>
public class SerGroup : JSONSupport
{
	public SerWorld world;
	public SerGroup parent;

	public string statesGroupId;
	public string currentState;
	public bool bakeGroup;
	public bool isConditionalGroup;
	/// <summary>
	/// For a conditional group, the parent states it is shown in (the values are unused).
	/// </summary>
	public Dictionary<string, bool> visibleInStates = new Dictionary<string, bool>();
	public int minDay;
	/// <summary>
	/// Sprite of each state in the decor choice pop-up.
	/// </summary>
	public Dictionary<string, string> stateIcons = new Dictionary<string, string>();
	public List<SerGroup> childGroups = new List<SerGroup>();
	public List<SerObject> childObjects = new List<SerObject>();
	/// <summary>
	/// Objects of this group and all groups below that react to taps; SerWorld fills it.
	/// </summary>
	public List<SerObject> clickActionObjects = new List<SerObject>();

	[NonSerialized]
	public Transform groupTransform;
	[NonSerialized]
	public bool isBakedDrawn;

	private int dayId = -1;
	private BuildingTimer timer;

	public override void fromJSON(JSONObject obj)
	{
		statesGroupId = obj.getString("stateGroup");
		currentState = obj.getString("state");
		bakeGroup = obj.getBool("bake");
		minDay = obj.getInt("minDay");

		visibleInStates = new Dictionary<string, bool>();
		isConditionalGroup = obj.hasKey("visibleInStates");
		foreach (string state in JSONArray.readString(obj.getArray("visibleInStates")))
		{
			visibleInStates[state] = true;
		}

		stateIcons = new Dictionary<string, string>();
		JSONObject icons = obj.getObject("icons");
		if (icons != null)
		{
			foreach (string state in icons.Keys)
			{
				stateIcons[state] = icons.getString(state);
			}
		}

		childGroups = JSONArray.read<SerGroup>(obj.getArray("groups"));
		foreach (SerGroup group in childGroups)
		{
			group.parent = this;
		}
		childObjects = JSONArray.read<SerObject>(obj.getArray("objects"));
		foreach (SerObject child in childObjects)
		{
			child.parent = this;
		}
	}

	/// <summary>
	/// Where the group's transform goes: under the parent group's, the root under the world's.
	/// </summary>
	public Transform parentTransform
	{
		get
		{
			if (parent != null)
			{
				return parent.groupTransform;
			}
			return world != null ? world.worldTransform : null;
		}
	}

	/// <summary>
	/// Hidden while a conditional group's parent is in a state not listed, and before minDay.
	/// </summary>
	public bool isVisibleNow()
	{
		if (isConditionalGroup && parent != null && parent.currentState != null && !visibleInStates.ContainsKey(parent.currentState))
		{
			return false;
		}
		if (minDay > 0 && dayId >= 0 && dayId < minDay)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shows or hides the drawn group to match isVisibleNow. A group drawn earlier that shows
	/// again gets its objects' sprites brought to the current state, which may have changed while
	/// it was hidden.
	/// </summary>
	public void ensureVisible(bool animated, bool alreadyDrawn)
	{
		if (groupTransform == null)
		{
			return;
		}
		bool visible = isVisibleNow();
		GameObject go = groupTransform.gameObject;
		if (go.activeSelf != visible)
		{
			go.SetActive(visible);
			if (visible && alreadyDrawn)
			{
				refreshObjects(this, animated);
			}
		}
	}

	/// <summary>
	/// Applies the day to this group and all below it.
	/// </summary>
	public void setDayId(int day_id)
	{
		dayId = day_id;
		ensureVisible(false, true);
		foreach (SerGroup group in childGroups)
		{
			group.setDayId(day_id);
		}
	}

	/// <summary>
	/// Sets the state of the group, records it in the world's state, draws the conditional child
	/// groups shown in it, hides the others, and switches the objects' sprites.
	/// </summary>
	public void transitToState(string state, bool animated)
	{
		currentState = state;
		if (statesGroupId != null && world != null && world.worldState != null)
		{
			world.worldState[statesGroupId] = state;
		}
		if (groupTransform != null)
		{
			applyState(this, animated);
		}
	}

	private void applyState(SerGroup group, bool animated)
	{
		refreshObjects(group, animated);
		foreach (SerGroup child in group.childGroups)
		{
			// A nested state group keeps its own state.
			if (child.statesGroupId != null)
			{
				continue;
			}
			if (child.isConditionalGroup)
			{
				if (child.isVisibleNow() && world != null && world.worldRenderer != null)
				{
					world.worldRenderer.drawGroup(child, animated);
				}
				else
				{
					child.ensureVisible(animated, true);
				}
			}
			if (child.groupTransform != null)
			{
				applyState(child, animated);
			}
		}
	}

	private void refreshObjects(SerGroup group, bool animated)
	{
		if (world == null || world.worldRenderer == null)
		{
			return;
		}
		foreach (SerObject obj in group.childObjects)
		{
			if (obj.objectTransform == null || (obj.stateSprites.Count == 0 && obj.spriteAnimationRenderer == null))
			{
				continue;
			}
			MapSpriteStates switcher = world.worldRenderer.getStateSwitcher(obj);
			if (switcher != null)
			{
				switcher.setState(obj.getCurrentState(), MapConfig.Instance.mapSprites.getValue(obj.getCurrentSpriteName()));
			}
		}
	}

	/// <summary>
	/// Middle of the iso box around all objects of the group and the groups below; zero when it
	/// has none.
	/// </summary>
	public Vector3 getGroupCenter()
	{
		bool found = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		collectBounds(this, ref found, ref min, ref max);
		if (!found)
		{
			return Vector3.zero;
		}
		return (min + max) * 0.5f;
	}

	private static void collectBounds(SerGroup group, ref bool found, ref Vector3 min, ref Vector3 max)
	{
		foreach (SerObject obj in group.childObjects)
		{
			Vector3 a = obj.position;
			Vector3 b = obj.position + obj.size;
			if (!found)
			{
				min = Vector3.Min(a, b);
				max = Vector3.Max(a, b);
				found = true;
			}
			else
			{
				min = Vector3.Min(min, Vector3.Min(a, b));
				max = Vector3.Max(max, Vector3.Max(a, b));
			}
		}
		foreach (SerGroup child in group.childGroups)
		{
			collectBounds(child, ref found, ref min, ref max);
		}
	}

	public string getStateIconSprite(string state)
	{
		string sprite;
		if (state != null && stateIcons.TryGetValue(state, out sprite))
		{
			return sprite;
		}
		return null;
	}

	/// <summary>
	/// Shows the construction timer over the group, made once from the renderer's timer prefab
	/// (none without it).
	/// </summary>
	public void showTimer(TimerInfo info)
	{
		if (info == null)
		{
			return;
		}
		if (timer == null && world != null && world.worldRenderer != null && world.worldRenderer.prefabBuildingTimer != null)
		{
			timer = world.worldRenderer.createTimer();
		}
		if (timer != null)
		{
			timer.show(info, getGroupCenter().IsoToScreen());
		}
	}

	public void hideTimer()
	{
		if (timer != null)
		{
			UnityEngine.Object.Destroy(timer.gameObject);
			timer = null;
		}
	}
}
