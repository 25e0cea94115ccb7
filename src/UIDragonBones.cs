/*
 * Widget that draws one DragonBones armature through the base widget's vertex fill. Assigning a
 * clip rebuilds the armature only when its armature data changes, takes the texture from the
 * file's sprites and poses the named animation stopped. Each frame OnUpdate advances the
 * armature's own clock, and playClipIfRequired runs the play, pause and repeat cycle set by
 * playCurrentClip or playInfiniteCurrentClip. OnFill writes every visible slot's vertices in z
 * order, scaled to fit the widget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

[ExecuteInEditMode]
public class UIDragonBones : DragonBoneUIEventDispatcher_UIWidget, IArmatureProxy {
	private Texture2D renderedTexture;
	private string renderedClipName;
	private Armature renderedArmature;

	public bool isInfinitePlayMode;
	private bool isPlaying;
	private float remainingPause;

	/// <summary>
	/// Plays still owed by a finite playCurrentClip; 0 in infinite mode.
	/// </summary>
	private int remainingTimes;

	[SerializeField]
	private DragonBonesClip activeClip;

	public DragonBonesClip clip {
		get { return activeClip; }
		set { setNewClip(value); }
	}

	private void setNewClip(DragonBonesClip newClip) {
		// Reassigning the same clip does nothing, so nothing restarts or rebuilds.
		if (activeClip != newClip) {
			activeClip = newClip;
			updateActiveClip();
		}
	}

	private void updateActiveClip() {
		// Armature, texture and clip are refreshed in that order, since refreshClip needs the
		// built armature.
		if (activeClip == null || activeClip.parentFile == null || activeClip.clipName == null) {
			stopRendering();
		} else {
			refreshArmature();
			refreshTexture();
			refreshClip();
		}
	}

	private void stopRendering() {

		if (renderedTexture != null || renderedClipName != null) {
			renderedTexture = null;
			renderedClipName = null;
			MarkAsChanged ();
		}
		activeAnimationState = null;
	}

	private void refreshArmature() {

		if (activeClip != null && activeClip.parentFile != null) {

			DragonBonesFile file = activeClip.parentFile;
			if (file != null) {
				// Armature data is compared by reference, so a new clip on the same file and
				// armature keeps the built armature.
				if (renderedArmature == null || renderedArmature.armatureData != file.armatureData) {
					destroyActiveArmature();
					renderedArmature = UIDragonBonesManager.buildArmature(file, this);

					// place widget in UI
					if (renderedArmature != null) {
						// The canvas rectangle sets the area OnFill scales into the widget.
						CanvasData canvasData = renderedArmature._armatureData.canvas;
						canvasSize = new Vector2(canvasData.width, canvasData.height);
						canvasXY = new Vector2(canvasData.x, canvasData.y);
						canvasDirty = true;
					}

					if (renderedArmature == null) {
						Debug.LogWarning("Failed to create Armature");
					}
					MarkAsChanged ();
				}
			}
		}
	}
	protected override void Awake() {
		base.Awake();
		updateActiveClip ();
		MarkAsChanged ();
	}

	protected override void OnInit() {
		remainingPause = randomPause();
		base.OnInit();
	}

	private void destroyActiveArmature() {
		if (renderedArmature != null) {
			renderedArmature.Dispose();
			renderedArmature = null;
		}
	}

	private void refreshTexture() {
		if (activeClip != null && activeClip.parentFile != null) {

			DragonBonesFile file = activeClip.parentFile;
			Texture2D newTexture = file.texture;

			if (newTexture != renderedTexture) {
				renderedTexture = newTexture;
				MarkAsChanged ();
			}

		} else {
			if (renderedTexture != null) {
				renderedTexture = null;
				MarkAsChanged ();
			}
		}
	}

	private void refreshClip() {
		if (activeClip != null && activeClip.clipName != null && renderedArmature != null) {

			// Play then Stop(null) leaves a stopped state for the clip; playClipIfRequired does
			// nothing while the state is null.
			if (renderedClipName != activeClip.clipName) {
				DragonBones.Animation animation = renderedArmature.animation;
				renderedClipName = activeClip.clipName;
				activeAnimationState = animation.Play(renderedClipName, -1);
				animation.Stop(null);
			}

		} else {
			if (renderedClipName != null) {
				if (renderedArmature != null) {
					DragonBones.Animation animation = renderedArmature.animation;
					animation.Stop(null);
				}
				renderedClipName = null;
				activeAnimationState = null;
			}
		}
	}

	public DragonBones.Animation animation {
		get { return renderedArmature != null ? renderedArmature.animation : null; }
	}

	public Armature armature { 
		get { return renderedArmature; }
	}



	public void DBClear() {
		Debug.Log ("DragonBones::DBClear");
	}

	public void DBInit(Armature newArmature) {

	}

	public void DBUpdate() {
		MarkAsChanged ();
	}

	public void Dispose(bool disposeProxy = true) {
		destroyActiveArmature();
	}

	// Animation playback

	public delegate void CallbackVoid();

	private DragonBones.AnimationState activeAnimationState;
	private CallbackVoid finishCallback;

	/// <summary>
	/// Runs every frame and once from each play call, acting only while the current state is
	/// stopped. When a play has just ended, a new random pause starts, and with no plays left the
	/// finish callback is taken. The pause then counts down, and at 0 the clip plays once more.
	/// With times 2: pause, play (1 left), pause, play (0 left), and the callback fires when that
	/// play ends. With times 0 nothing plays and no callback fires.
	/// </summary>
	private void playClipIfRequired() {
		CallbackVoid callback = null;

		if (activeAnimationState != null && !activeAnimationState.isPlaying) {
			if (isPlaying) {
				remainingPause = randomPause();
				isPlaying = false;
				if (remainingTimes <= 0) {
					callback = finishCallback;
					finishCallback = null;
				}
			}
			if (!isPlaying) {
				remainingPause -= Time.deltaTime;
			}
			if (isInfinitePlayMode || remainingTimes > 0) {
				if (remainingPause <= 0 && renderedClipName != null && renderedArmature != null) {
					if (remainingTimes > 0) {
						remainingTimes--;
					}
					DragonBones.Animation animation = renderedArmature.animation;
					activeAnimationState = animation.Play(renderedClipName, 1);
					isPlaying = true;
				}
			}
		}

		// The callback runs last, after finishCallback is cleared, so it may start a new play with
		// its own callback.
		if (callback != null) {
			callback();
		}
	}

	public void playCurrentClip(int times = 1, CallbackVoid callback = null) {
		isInfinitePlayMode = false;

		remainingPause = randomPause();
		isPlaying = false;
		// Stopping the state makes playClipIfRequired treat it as idle; isPlaying is false, so
		// this stop takes no callback.
		if (activeAnimationState != null) {
			activeAnimationState.Stop();
		}
		finishCallback = callback;
		remainingTimes = times;
		playClipIfRequired();
	}

	public void playClip(DragonBonesClip newClip, int times = 1, CallbackVoid callback = null) {
		clip = newClip;
		playCurrentClip(times, callback);
	}

	public void playInfiniteCurrentClip() {
		isInfinitePlayMode = true;

		remainingPause = randomPause();
		isPlaying = false;
		if (activeAnimationState != null) {
			activeAnimationState.Stop();
		}
		// Infinite mode clears the callback, so none fires; the clip repeats with a random pause
		// between plays.
		finishCallback = null;
		remainingTimes = 0;
		playClipIfRequired();
	}

	public void playInifiniteClip(DragonBonesClip newClip) {
		clip = newClip;
		playInfiniteCurrentClip();
	}

	protected override void OnUpdate() {

			if (renderedArmature != null) {
				// Each armature has its own DragonBones instance, so this advances only this
				// widget's armature.
				renderedArmature._dragonBones.AdvanceTime(Time.deltaTime);
			}

		playClipIfRequired();

		base.OnUpdate();
	}

	/// <summary>
	/// A random value between the clip's min and max pause in seconds, or 0 without a clip.
	/// </summary>
	private float randomPause() {
		if (activeClip != null) {
			return UnityEngine.Random.Range(activeClip.minPause, activeClip.maxPause);
		}
		return 0f;
	}

	[HideInInspector]
	[SerializeField]
	private Shader mShader;

	public override Shader shader {
		get {
			if (mMat != null) return mMat.shader;
			if (mShader == null) mShader = Shader.Find("Unlit/Transparent Colored");
			return mShader;
		}
		set {
			if (mShader != value) {
				// When this widget is alone in its draw call and has no material, the shader is
				// swapped in place. Otherwise the widget leaves its panel and is marked changed,
				// so it is drawn again with the new shader.
				if (drawCall != null && drawCall.widgetCount == 1 && mMat == null) {
					mShader = value;
					drawCall.shader = value;
				} else {
					RemoveFromPanel();
					mShader = value;
					mMat = null;
					MarkAsChanged();
				}
			}
		}
	}

	public override Texture mainTexture { get { return this.renderedTexture; } }
	private bool canvasDirty;
	[System.NonSerialized]
	[HideInInspector]
	public bool zOrderDirty = true;
	[System.NonSerialized]
	[HideInInspector]
	List<int> slotsOrder = new List<int>();
	private Vector2 canvasXY = new Vector2(0,0);
	private Vector2 canvasSize = new Vector2(0, 0);

	private Vector2Int widgetSize = new Vector2Int(0, 0);
	private Matrix4x4 finalTransform = Matrix4x4.identity;
	/// <summary>
	/// The index list is rebuilt only when the slot count changes, while sorting by _zOrder runs
	/// each time z order is flagged. List.Sort is not stable, so slots with equal z order may swap.
	/// </summary>
	private void refreshSlotsOrder(List<Slot> slots ) {
		if ( slotsOrder.Count != slots.Count ) {
			slotsOrder.Clear();
			for (int i=0;i<slots.Count;++i ) {
				slotsOrder.Add( i );
			}
		}
		var uislots = new List<UISlot>();
		foreach ( Slot slot in slots ) {
			uislots.Add( slot as UISlot );
		}
		slotsOrder.Sort( delegate( int id1, int id2 ) {
			var slot1 = uislots[id1];
			var slot2 = uislots[id2];
			return slot1._zOrder - slot2._zOrder;
		} );
		zOrderDirty = false;
	}
	public override void OnFill( List<Vector3> verts, List<Vector2> uvs, List<Color> cols )
	{
		int startCnt = verts.Count;
		if ( renderedTexture != null && renderedArmature != null ) {
			// The fit scale is the smaller of the width and height ratios: a 200 by 100 widget
			// over a 400 by 400 canvas gives 0.25. The canvas offset is translated before scaling.
			if (width != widgetSize.x || height != widgetSize.y  || canvasDirty ) {
				// recalc
				widgetSize.x = width;
				widgetSize.y = height;
				float s = Math.Min(widgetSize.x / canvasSize.x, widgetSize.y / canvasSize.y);
				finalTransform = Matrix4x4.Scale( new Vector3( s, s, s ) ) * Matrix4x4.Translate( canvasXY );
				canvasDirty = false;
			}
			// render updated slot meshes to canvas
			List<Slot> slots = renderedArmature.GetSlots();
			if ( zOrderDirty ) {
				refreshSlotsOrder(slots);

			}
			for (int i = 0; i < slots.Count; ++i) {
				var slot = slots[slotsOrder[i]] as UISlot;
				if ( slot != null && slot.isVisible && slot.finalVertices != null && slot.finalUvs != null && slot.finalColors != null ) {
					var vertices = slot.finalVertices;
					var localTransformMatrix = slot.getLocalTransformMatrix();
				    // Each vertex goes from slot space through the slot's local matrix, then into
				    // widget space.
				    var concatTransform = finalTransform* localTransformMatrix;
					for (int j = 0; j < vertices.Length; ++j) {
							var point = vertices[ j ];
							point = concatTransform.MultiplyPoint3x4( point );
							verts.Add( point );
							uvs.Add( slot.finalUvs[ j ] );
							cols.Add( slot.finalColors[ j ] );
					}

					// if it's not quad, then the last quad isn't filled, so we fill last missing verts with last verts
					if (vertices.Length > 0 && vertices.Length % 4 != 0) {
						int count = 4-vertices.Length % 4;
						int lastIndex = verts.Count-1;
						for (int j=0; j<count;++j ) {
							verts.Add( verts[lastIndex] );
							uvs.Add( uvs[lastIndex] );
							cols.Add( cols[lastIndex] );
						}
					}

				}
			}
		}
		// The post-fill handler gets the index where this widget's vertices begin.
		if ( onPostFill != null ) {
			onPostFill( this, startCnt, verts, uvs, cols );
		}
	}
}
