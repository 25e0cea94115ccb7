/*
 * Makes a map object react to clicks: Start registers onClick as the IsoTransform's click signal,
 * and each click can run a squash-and-bounce tween, plays a sound and a particle effect looked up
 * by ID in MapConfig.Instance, passes customAnimationAction to clickHandler and lets an attached
 * building respond.
 */
using System;
using Isometry;
using UnityEngine;

public class ClickAction : MonoBehaviour {

	public bool defaultAnimationAction = false;
	
	public ClickActionCategory customAnimationAction = ClickActionCategory.None;

	[NonSerialized]
	public CustomActionHandler clickHandler = null;
	
	// building that can be called from here
	[NonSerialized]
	public BuildingBase building = null;
	
	[NonSerialized]
	public SerObject myObj = null;
	
	[PrefabName("Map_ClickSounds")]
	public PrefabDictionaryPicker clickSound = new PrefabDictionaryPicker();

	[PrefabName("Map_ParticleSystems")]
	public PrefabDictionaryPicker clickParticleSystem = new PrefabDictionaryPicker();

	private Isometry.IsoTransform _myIso;

	/// <summary>
	/// Both default-animation tweens carry this tag, so the next click can stop any that are still
	/// running before it starts new ones.
	/// </summary>
	private const int DefaultActionTag = 90500;
	public delegate void CustomActionHandler(Isometry.IsoTransform tr, ClickActionCategory action);
	// Use this for initialization
	void Start () {
		// Without an IsoTransform nothing is registered and onClick is never reached; a missing
		// collider is only logged.
		_myIso = GetComponent<Isometry.IsoTransform>();
		if (_myIso != null) {
			_myIso.signalOnClick = onClick;
			if (!_myIso.hasCollider) {
				Debug.LogError("Has Collider is false at "+gameObject.name);
			}
		} else {
			Debug.LogError("ISO transform missing at "+gameObject.name);
		}
	}

	private bool onClick() {
		// A SerObject flagged is_black swallows the click: no animation, sound, effect or handler
		// runs, and false is returned.
		if (myObj != null && myObj.is_black) return false;
		if (defaultAnimationAction) {
			performDefaultAnimation();
		}
		playClickSound();
		startParticleSystem();
		if (customAnimationAction != ClickActionCategory.None && clickHandler != null) {
			clickHandler(_myIso, customAnimationAction);
		}
		// The result is true only when a building is attached and its onClick returns anything
		// other than DoNothing; every other path yields false.
		if (building != null) {
			var actionDo = building.onClick();
			if (actionDo == BuildingBase.AfterClickAction.DoNothing) return false;
			return true;
		}
		return false;
	}

	private void playClickSound() {
		var clip = MapConfig.Instance.clickSounds.getValue(clickSound.ID);
		if (clip != null) NGUITools.PlaySound(clip);
	}

	private void startParticleSystem() {
		var prefab = MapConfig.Instance.particleSystems.getValue(clickParticleSystem.ID);
		if (prefab != null) {
			var go = (GameObject) GameObject.Instantiate(prefab);
			// The effect is parented here at local z -0.5 with the IsoTransform's sorting order,
			// and destroyed after duration plus start lifetime, e.g. 1 s + 0.5 s gives 1.5 s.
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(0, 0, -0.5f);
			var ps = go.GetComponent<ParticleSystem>();
			
			var renderer = ps.GetComponent<Renderer>();
			if (renderer!=null)
				renderer.sortingOrder = _myIso.getSortingOrder();
			
			GameObject.Destroy(go, ps.main.duration + ps.startLifetime);
		}
	}

	private void performDefaultAnimation() {
		UTweenable tweenable = _myIso.tweenNode;
		UTweenManager tween = IsoSorting.Instance.tween;
		// Stopping earlier scale, position and tagged tweens first keeps rapid clicks from
		// stacking offsets on the node.
		tween.stopAllActionsByField(tweenable, UTweenAction.Field.Scale);
		tween.stopAllActionsByField(tweenable, UTweenAction.Field.Position);
		tween.stopAllActionsByTag(tweenable, DefaultActionTag);
		UTweenAction action = UTweenAction.ScaleTo(0.15f, new Vector2(1.0f,0.85f)).then(UTweenAction.ScaleTo(0.15f, Vector2.one));
		Vector3 spr = Isometric.IsoToScreen(_myIso.Position);
		float ypos = spr.y;
		if (_myIso.sprite.sprite != null) {
			Bounds b = _myIso.sprite.sprite.bounds;
			// The dip grows with sprite height: extents.y 2 subtracts 2 * 2 * 0.06499995, about
			// 0.26, from spr.y; with no sprite ypos stays at spr.y and the node only squashes.
			ypos = spr.y - b.extents.y * 2 * 0.06499995f;
		}
		UTweenAction action2 = UTweenAction.MoveTo(0.15f, new Vector2(spr.x, ypos)).then(UTweenAction.MoveTo(0.15f, new Vector2(spr.x, spr.y)));
		// Both tweens run together over 0.3 s: squash to 85% height and back while moving to ypos
		// and back.
		tween.runAction(tweenable, action, DefaultActionTag);
		tween.runAction(tweenable, action2, DefaultActionTag);
	}
}
