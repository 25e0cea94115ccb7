/*
 * Base component for buildings placed on a map object's GameObject. attachBuilding adds the
 * subclass component and registers it in the world renderer's renderedBuildings list. It then
 * calls finishCreating, which copies type and id from the object's SerBuilding, moves the
 * GameObject onto BUILDING_LAYER and links any click cache back to the building. Last, it calls
 * the onInit hook. Subclasses customise setup through onInit, and clicks and selection through
 * onClick and setBuildingSelection.
 */
using UnityEngine;

public class BuildingBase : MonoBehaviour {
	public const int BUILDING_LAYER = 10;

	[System.NonSerialized]
	public MapBuildingType type;
	[System.NonSerialized]
	public int id;

	[System.NonSerialized]
	public SerObject parent;
	[System.NonSerialized]
	public Isometry.IsoTransform parentTransform;

	private WorldRenderer worldRendererCache;
	public WorldRenderer worldRenderer {
		get {
			if (worldRendererCache == null) {
				// parent is only set in finishCreating, so reading this property before
				// attachBuilding has run throws a NullReferenceException.
				worldRendererCache = parent.parent.world.worldRenderer;
			}
			return worldRendererCache;
		}
	}

	private void finishCreating(SerObject parentIso) {
		parent = parentIso;
		parentTransform = parentIso.objectTransform;
		// The click cache may be absent; it is linked back to this building only when present.
		if (parentTransform.clickActionCache != null) {
			parentTransform.clickActionCache.building = this;
		}

		SerBuilding serBuilding = parentIso.building;
		parentIso.objectTransform.gameObject.layer = BUILDING_LAYER; 
		this.type = serBuilding.type;
		this.id = serBuilding.id;

		// Runs last, so overrides already see parent, parentTransform, type and id.
		onInit(parentIso);
	}

	protected virtual void onInit (SerObject newParent) {
	}


/// events
	public enum AfterClickAction {
		DeselectActiveBuilding,
		DoNothing
	}

	public virtual AfterClickAction onClick () {
		return AfterClickAction.DeselectActiveBuilding;
	}

	public virtual void setBuildingSelection(bool isSelected) {
	}
	
	public static T attachBuilding<T> (SerObject parent) where T : BuildingBase {
		T result = parent.objectTransform.gameObject.AddMissingComponent<T>();

		SerWorld world = parent.parent.world;
		// Registration happens before finishCreating, so the building is already in the list when
		// onInit runs.
		world.worldRenderer.renderedBuildings.Add(result);

		result.finishCreating(parent);

		return result;
	}


	/// <summary>
	/// The new child sits at this building's origin and inherits its transform.
	/// </summary>
	protected SpriteRenderer createChildSprite (string newName) {
		GameObject child = new GameObject();
		child.name = newName;
		
		child.transform.parent = this.transform;
		child.transform.localPosition = Vector3.zero;
		return child.AddComponent<SpriteRenderer>();
	}
}
