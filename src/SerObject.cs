using System;
using System.Collections.Generic;
using Isometry;
using UnityEngine;

/// <summary>
/// One object of the zoo map (an entry of a group's "objects" in world.json): its place and size
/// in iso space, how it sorts, its sprite (one per state of its state group, or a default), and
/// optionally a tap reaction, a building or a frame animation. WorldRenderer keeps the scene
/// objects it creates for it here.
/// </summary>
public class SerObject : JSONSupport
{
	/// <summary>
	/// What a tap on the object does: the default bounce, a reaction of the heroes, a sound and
	/// particles (ids of MapConfig's dictionaries).
	/// </summary>
	public class ClickInfo : JSONSupport
	{
		public bool defaultAnimationAction;
		public ClickActionCategory customAnimationAction = ClickActionCategory.None;
		public string clickSound;
		public string clickParticleSystem;

		public override void fromJSON(JSONObject obj)
		{
			defaultAnimationAction = obj.getBool("default");
			customAnimationAction = SerTaskAction.readEnum(obj, "action", ClickActionCategory.None);
			clickSound = obj.getString("sound");
			clickParticleSystem = obj.getString("particles");
		}
	}

	/// <summary>
	/// Frame animation of the object: sprite names of MapConfig.mapSprites played at FPS, only in
	/// the listed states of its group (all states when the list is empty).
	/// </summary>
	public class SpriteAnimationInfo : JSONSupport
	{
		public int FPS = 12;
		public List<string> sprites = new List<string>();
		public List<string> states = new List<string>();

		public override void fromJSON(JSONObject obj)
		{
			if (obj.hasKey("fps"))
				FPS = obj.getInt("fps");
			sprites = JSONArray.readString(obj.getArray("sprites"));
			states = JSONArray.readString(obj.getArray("states"));
		}

		public List<Sprite> getSpritesList()
		{
			List<Sprite> result = new List<Sprite>();
			foreach (string name in sprites)
			{
				result.Add(MapConfig.Instance.mapSprites.getValue(name));
			}
			return result;
		}
	}

	public SerGroup parent;
	/// <summary>
	/// The iso id that tasks and spawning points name; null for most objects.
	/// </summary>
	public string id;
	public Vector3 position;
	public Vector3 size = Vector3.one;
	/// <summary>
	/// Fraction of the size whose depth sorts the object; the middle of the footprint by default.
	/// </summary>
	public Vector3 sortingAnchor = new Vector3(0.5f, 0f, 0.5f);
	public float sortingConstant;
	public bool hasCollider;
	public float colliderScale = 1f;
	public bool flipX;
	public bool flipY;
	/// <summary>
	/// A blacked-out object (not yet open on the map) ignores taps and hero reactions.
	/// </summary>
	public bool is_black;
	public string sprite;
	public Dictionary<string, string> stateSprites = new Dictionary<string, string>();
	public ClickInfo clickAction;
	public SerBuilding building;
	public SpriteAnimationInfo spriteAnimation;

	[NonSerialized]
	public IsoTransform objectTransform;
	[NonSerialized]
	public MapSpriteAnimation spriteAnimationRenderer;
	[NonSerialized]
	public MapSpriteStates statesSwitcher;
	[NonSerialized]
	public IsoBacking.BackingNode bakedNode;

	private EditingArrow editingArrow;

	public override void fromJSON(JSONObject obj)
	{
		id = obj.getString("id");
		position = vector3FromJson(obj.getObject("p"));
		if (obj.hasKey("s"))
			size = vector3FromJson(obj.getObject("s"));
		if (obj.hasKey("anchor"))
			sortingAnchor = vector3FromJson(obj.getObject("anchor"));
		sortingConstant = obj.getFloat("sortingConstant");
		hasCollider = obj.getBool("collider");
		if (obj.hasKey("colliderScale"))
			colliderScale = obj.getFloat("colliderScale");
		flipX = obj.getBool("fx");
		flipY = obj.getBool("fy");
		is_black = obj.getBool("black");
		sprite = obj.getString("sprite");

		stateSprites = new Dictionary<string, string>();
		JSONObject json_states = obj.getObject("states");
		if (json_states != null)
		{
			foreach (string state in json_states.Keys)
			{
				stateSprites[state] = json_states.getString(state);
			}
		}

		JSONObject json_click = obj.getObject("click");
		clickAction = json_click != null ? JSONObject.read<ClickInfo>(json_click) : null;
		JSONObject json_building = obj.getObject("building");
		building = json_building != null ? JSONObject.read<SerBuilding>(json_building) : null;
		JSONObject json_anim = obj.getObject("anim");
		spriteAnimation = json_anim != null ? JSONObject.read<SpriteAnimationInfo>(json_anim) : null;
	}

	/// <summary>
	/// The state of the nearest enclosing state group, or null outside any (or before one has a
	/// state).
	/// </summary>
	public string getCurrentState()
	{
		for (SerGroup group = parent; group != null; group = group.parent)
		{
			if (group.statesGroupId != null)
			{
				return group.currentState;
			}
		}
		return null;
	}

	/// <summary>
	/// The sprite for the current state when the object has one for it, otherwise its default.
	/// </summary>
	public string getCurrentSpriteName()
	{
		string state = getCurrentState();
		string name;
		if (state != null && stateSprites.TryGetValue(state, out name))
		{
			return name;
		}
		return sprite;
	}

	public Vector3 screenPosition
	{
		get { return Isometric.IsoToScreen(position); }
	}

	/// <summary>
	/// Shows the arrow that marks an object the player may restyle; once only until removed.
	/// Needs the world drawn with an arrow prefab set.
	/// </summary>
	public void createEditingArrow()
	{
		if (editingArrow != null || parent == null || parent.world == null)
			return;
		WorldRenderer renderer = parent.world.worldRenderer;
		if (renderer == null || renderer.prefabEditingArrow == null)
			return;
		editingArrow = renderer.createEditingArrow();
		if (editingArrow != null)
		{
			editingArrow.transform.position = screenPosition;
		}
	}

	public void removeEditingArrow()
	{
		if (editingArrow != null)
		{
			UnityEngine.Object.Destroy(editingArrow.gameObject);
			editingArrow = null;
		}
	}

	public static JSONObject vector3ToJson(Vector3 v)
	{
		JSONObject obj = new JSONObject();
		obj.set("x", v.x);
		obj.set("y", v.y);
		obj.set("z", v.z);
		return obj;
	}

	/// <summary>
	/// Missing coordinates, or a missing object, read as 0.
	/// </summary>
	public static Vector3 vector3FromJson(JSONObject obj)
	{
		if (obj == null)
			return Vector3.zero;
		return new Vector3(obj.getFloat("x"), obj.getFloat("y"), obj.getFloat("z"));
	}
}
