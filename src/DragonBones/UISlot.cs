/*
 * Slot implementation that creates no scene objects. Each slot computes geometry in its own space
 * (finalVertices, finalUvs, finalColors) plus a local position, rotation and scale, and
 * UIDragonBones.OnFill combines these into the widget's vertex lists. _UpdateFrame rebuilds
 * vertices and uvs when the display or texture changes and flags colors for update. _UpdateMesh
 * re-deforms mesh vertices for bone weights or free-form offsets, and _UpdateTransform sets the
 * local transform and shears skewed meshes. _UpdateColor sizes its colors to finalVertices, and
 * meshes emit four vertices per triangle.
 */
using System;

using UnityEngine;

namespace DragonBones {
public class UISlot : Slot {
	/// <summary>
	/// The TRS matrix is rebuilt only after a setter marked it dirty, so OnFill can call this on
	/// every fill cheaply.
	/// </summary>
	public Matrix4x4 getLocalTransformMatrix() {
		if (localIsDirty) {
			this.localTransformMatrix = Matrix4x4.TRS( this.localPosition, Quaternion.Euler( this.localEulerRotation ), this.localScale );
			this.localIsDirty = false;
		}
		return this.localTransformMatrix;
	}

	private bool _skewed;
	private UIDragonBones _proxy;
	/// <summary>
	/// Shared by every slot as scratch for image uvs; _UpdateFrame copies it into finalUvs so no
	/// slot keeps a reference to it.
	/// </summary>
	private static readonly Vector2[] _helpVector2s = new Vector2[] { new Vector2(), new Vector2(), new Vector2(), new Vector2() };
	private static Vector3 _helpVector3 = new Vector3();
	public Vector2[] _uvs;
	public Vector3[] _vertices;
	/// <summary>
	/// Mirrors _vertices, and holds the sheared copy when _UpdateTransform skews a mesh.
	/// </summary>
	private Vector3[] _vertices2;
	public Color32[] _colors;
	/// <summary>
	/// Triangle vertex indices, three per triangle, read from the mesh data; setFinalVertices uses
	/// them to expand deformed vertices into quads.
	/// </summary>
	private int[] triangles;
	private bool isMesh;

	public Vector3[] finalVertices;
	public Vector2[] finalUvs;
	public Color32[] finalColors;

	private Vector3 localPosition;
	private Vector3 localEulerRotation;
	private Vector3 localScale = Vector3.one;
	public Matrix4x4 localTransformMatrix;
	private bool localIsDirty = true;

	public bool isVisible = true;

	protected override void _OnClear () {
		base._OnClear ();

		this._skewed = false;
		this._proxy = null;

		this._uvs = null;
		this._vertices = null;
		this._vertices2 = null;
		this._colors = null;
	}

	/// <summary>
	/// Caches the armature's proxy as the widget; _UpdateZOrder and _UpdateColor dereference it.
	/// </summary>
	protected override void _OnUpdateDisplay () {
		this._proxy = this._armature.proxy as UIDragonBones;
	}

	protected override void _AddDisplay () {
	}

	protected override void _ReplaceDisplay (object value) {
	}

	protected override void _RemoveDisplay () {
	}

	/// <summary>
	/// Only flags the widget; OnFill re-sorts the slot order on its next fill.
	/// </summary>
	protected override void _UpdateZOrder () {
		this._proxy.zOrderDirty = true;
	}

	internal override void _UpdateVisible () {
		isVisible = this._parent.visible;
	}

	internal override void _UpdateBlendMode () {
	}

	/// <summary>
	/// One color per finalVertices entry, each equal to the slot's color transform times the widget
	/// color. A red multiplier of 1 with widget red 0.5 gives 127, because the cast truncates
	/// 127.5. Slots holding a child armature are skipped.
	/// </summary>
	protected override void _UpdateColor () {
		if (_childArmature == null) {
			if (this.finalVertices != null) {
				if (_colors == null || _colors.Length != this.finalVertices.Length) {
					_colors = new Color32[this.finalVertices.Length];
				}
				Color c = _proxy.color;
				for (int i = 0, l = this.finalVertices.Length; i < l; ++i) {
					_colors[i].r = (byte)(_colorTransform.redMultiplier * c.r * 255);
					_colors[i].g = (byte)(_colorTransform.greenMultiplier * c.g * 255);
					_colors[i].b = (byte)(_colorTransform.blueMultiplier * c.b * 255);
					_colors[i].a = (byte)(_colorTransform.alphaMultiplier * c.a * 255);
				}
				this.finalColors = _colors;
			}
		}
	}

	protected override void _UpdateFrame () {
		// Texture data is the UITextureData built by UIDragonBonesManager; any other kind, or a
		// negative display index, takes the else branch that hides the slot.
		var currentTextureData = this._textureData as UITextureData;

		if (this._displayIndex >= 0 && currentTextureData != null) {
			// _texture is atlas texture
			int width = currentTextureData.atlasTexture.width;
			int height = currentTextureData.atlasTexture.height;

			// upd verts and uvs
			finalUvs = null;
			finalVertices = null;

			// This scale applies to positions only; uvs use region pixels divided by the atlas
			// size.
			var scale = this._armature.armatureData.scale*currentTextureData.scale;

			var tr = currentTextureData.region.x;
			var tt = currentTextureData.region.y;
			var tw = currentTextureData.region.width;
			var th = currentTextureData.region.height;

			if (this._meshData != null) {

				// In the shared arrays, intArray at offset holds the vertex count, then the
				// triangle count, then the float offset of positions; triangle indices start at
				// offset plus 4. floatArray holds x, y per vertex followed by u, v per vertex, so
				// 3 vertices at 100 use positions 100 to 105 and uvs 106 to 111.
				DragonBonesData data = this._meshData.parent.parent.parent;
				// Populate from dragon data
				short[] intArray = data.intArray;
				float[] floatArray = data.floatArray;
				short vertexCount = intArray[_meshData.offset];// vertices_count
				short trianglesCount = intArray[_meshData.offset + 1];// triangles_count
				int vOffset = intArray[_meshData.offset + 2];// vertices offset
				// The offset is stored in a short; adding 65536 reads it as unsigned 16-bit, so
				// -32768 becomes 32768.
				if (vOffset < 0) vOffset += 65536;
				// uvs follow the vertices
				int uvOffset = vOffset + (vertexCount * 2);

				// Buffers are reallocated only when the count changes, so later frames reuse them.
				if (this._uvs == null || this._uvs.Length != vertexCount) {
					_uvs = new Vector2[vertexCount];
				}
				if (this._vertices == null || this._vertices.Length != vertexCount) {
					this._vertices = new Vector3[vertexCount];
					this._vertices2 = new Vector3[vertexCount];
				}

				if (triangles == null || triangles.Length != trianglesCount * 3)
					triangles = new int[trianglesCount * 3];

				isMesh = true;

				for (int i = 0; i < vertexCount; ++i) {
					this._vertices[i].x = floatArray[vOffset++] * scale;
					this._vertices[i].y = floatArray[vOffset++] * scale;

					this._uvs[i].x = (tr + floatArray[uvOffset++]*tw) / width;
					// Mesh v is measured from the region's top: v 0 maps to pixel tt plus th and v
					// 1 to tt.
					this._uvs[i].y = (tt + (th-floatArray[uvOffset++]*th)) / height;

					_vertices2[i] = _vertices[i];
				}

				for (int i = 0; i < trianglesCount * 3; ++i)
					triangles[i] = intArray[_meshData.offset + 4 + i];

				// duplicate triangles to final uvs/ vertices, because independent uv array
				if (finalVertices == null || finalVertices.Length != trianglesCount*4) {
					finalVertices = new Vector3[trianglesCount * 4];
				}
				if (finalUvs == null || finalUvs.Length != trianglesCount*4) {
					finalUvs = new Vector2[trianglesCount*4];
				}
				for (int i=0;i< trianglesCount; ++i) {
					finalVertices[i*4] = _vertices[triangles[i * 3]];
					finalVertices[i*4+1] = _vertices[triangles[i * 3+1]];
					finalVertices[i*4+2] = _vertices[triangles[i * 3+2]];
					finalVertices[i*4+3] = _vertices[triangles[i * 3+2]];
					finalUvs[i * 4] = _uvs[triangles[i * 3]];
					finalUvs[i*4+1] = _uvs[triangles[i * 3+1]];
					finalUvs[i*4+2] = _uvs[triangles[i * 3+2]];
					finalUvs[i*4+3] = _uvs[triangles[i * 3+2]];
				}

			} else {
				// if not mesh, then is image
				isMesh = false;

				if (this._vertices == null || this._vertices.Length != 4) {
					this._vertices = new Vector3[4];
					this._vertices2 = new Vector3[4];
				}

				// Corners run (0,0), (1,0), (1,1), (0,1) in u, v, and a position is the corner
				// times the scaled size minus the pivot. A 32 by 16 region at scale 1 with pivot
				// (16, 8) spans x -16 to 16 and y -8 to 8.
				for (int i = 0, l = 4; i < l; ++i) {
					var u= 0f;
					var v = 0f;
					switch (i) {
						case 0:
						break;
						case 1:
						u = 1;
						break;
						case 2:
						u = 1;
						v = 1;
						break;
						case 3:
						v = 1;
						break;
					}
					var vw = tw*scale;
					var vh = th*scale;
					var vx = this._pivotX;
					var vy = this._pivotY;

					_helpVector2s[i].x = (tr + u * tw) / width;
					_helpVector2s[i].y = (tt + v * th) / height;
					_vertices[i].x = (u) * vw - vx;
					_vertices[i].y = (v) * vh - vy;
					_vertices[i].z = 0;

					_vertices2[i] = _vertices[i];
				}

				// Positions are copied into a separate finalVertices array; uvs must be copied
				// because _helpVector2s is shared by all slots.
				this.finalVertices = this.copyArr<Vector3>(finalVertices, _vertices);
				this.finalUvs = this.copyArr<Vector2>(finalUvs, _helpVector2s);
			}

			// The vertex count may have changed, so colors, blend mode and visibility are flagged
			// for the next update.
			this._blendModeDirty = true;
			this._colorDirty = true;
			this._visibleDirty = true;
		} else {
			// With no display or texture the slot is hidden and its x, y reset, keeping its z.
			var posZ = localPosition.z;
			isVisible = false;
			_helpVector3.x = 0;
			_helpVector3.y = 0;
			_helpVector3.z = posZ;
			this.localPosition = _helpVector3;
			localIsDirty = true;
		}
	}
	/// <summary>
	/// For meshes, the given vertices are expanded to four per triangle with the same (a, b, c, c)
	/// pattern as _UpdateFrame; for images the array is taken by reference.
	/// </summary>
	private void setFinalVertices(Vector3[] vertices )
	{
		if (isMesh && triangles != null) {
			int l = triangles.Length / 3;
			if (this.finalVertices == null || this.finalVertices.Length != l * 4) {
				this.finalVertices = new Vector3[l * 4];
			}
			for (int i=0;i< l; ++i) {
				this.finalVertices[i*4] = vertices[triangles[i * 3]];
				this.finalVertices[i*4+1] = vertices[triangles[i * 3+1]];
				this.finalVertices[i*4+2] = vertices[triangles[i * 3+2]];
				this.finalVertices[i*4+3] = vertices[triangles[i * 3+2]];
			}
		}
		else{
			this.finalVertices = vertices;
		}

	}
	/// <summary>
	/// Reuses current when its length matches newVec, otherwise allocates; the caller must store
	/// the returned array.
	/// </summary>
	private T[] copyArr<T>( T[] current, T[] newVec ) {
		if ( current == null || current.Length != newVec.Length ) {
			current = new T[newVec.Length];
		}
		for ( int i = 0; i < newVec.Length; ++i ) {
			current[ i ] = newVec[ i ];
		}
		return current;
	}
	protected override void _UpdateMesh () {
		// Free-form offsets, when present, are added to each local point before bone transforms
		// (weighted) or to the rest position (unweighted).
		var hasFFD = _ffdVertices.Count > 0;
		var scale = this._armature.armatureData.scale;

		var weight = this._meshData.weight;
		var meshData = this._meshData.parent.parent.parent;
		short[] intArray = meshData.intArray;
		float[] floatArray = meshData.floatArray;

		short vertexCount = intArray[this._meshData.offset];
		// intArray at weight.offset plus 1 gives the float offset of weights, and per-vertex lists
		// start after two header entries plus one per bone. Each vertex reads a bone count, then
		// per bone an index, and from floatArray a weight and a local x, y. The vertex is the
		// weighted sum of each bone's matrix applied to its point, so weights 0.5 and 0.5 average
		// the two transformed points.
		if (weight != null) {
			int weightOffset = intArray[ weight.offset + 1 ];
			if (weightOffset < 0 ) weightOffset += 65536;
			int boneOffset = weight.offset + 2 + weight.bones.Count;

			int iF = 0;
			for (int i = 0; i < vertexCount; ++i) {
				short boneCount = intArray[ boneOffset++ ];
				float xG = 0.0f, yG = 0.0f;

				for (int j = 0; j < boneCount; ++j) {
					short boneIndex = intArray[ boneOffset++ ];
					Bone bone = this._meshBones[boneIndex];
					if (bone != null) {
						Matrix matrix = bone.globalTransformMatrix;
						float boneWeight = floatArray[ weightOffset++ ];
						float xL = floatArray[weightOffset++] * scale;
						float yL = floatArray[weightOffset++] * scale;
						if (hasFFD) {
							// One pair of free-form values is consumed per bone influence, not per
							// vertex.
							xL += _ffdVertices[iF++];
							yL += _ffdVertices[iF++];
						}
						xG += (matrix.a * xL + matrix.c * yL + matrix.tx) * boneWeight;
						yG += (matrix.b * xL + matrix.d * yL + matrix.ty) * boneWeight;
					}
				}

				_vertices[i].x = xG;
				_vertices[i].y = yG;

				_vertices2[i].x = _vertices[i].x;
				_vertices2[i].y = _vertices[i].y;
			}
			setFinalVertices(_vertices);
		} else if (hasFFD) {

			// Unweighted mesh: rest positions plus offsets. With neither weights nor offsets,
			// vertices keep what _UpdateFrame set.
			int vOffset = intArray[ this._meshData.offset + 2 ];
			if (vOffset < 0) vOffset += 65536;
			for (int i = 0, iOffset = 0, iF = 0; i < vertexCount; ++i, iOffset += 2) {

				_vertices[i].x = floatArray[vOffset + iOffset] * scale + _ffdVertices[iF++];
				_vertices[i].y = floatArray[vOffset + iOffset + 1] * scale + _ffdVertices[iF++];
				_vertices2[i].x = _vertices[i].x;
				_vertices2[i].y = _vertices[i].y;
			}
			setFinalVertices(_vertices);
		}
	}

	protected override void _UpdateTransform ( bool isSkinnedMesh ) {
		if (isSkinnedMesh) {
			// Skinned vertices are already in armature space, so the local transform becomes
			// identity while z is kept.
			this.localPosition = new Vector3(0f, 0f, this.localPosition.z);
			this.localEulerRotation = Vector3.zero;
			this.localScale = Vector3.one;
			localIsDirty = true;
		}
		else {
			this.UpdateGlobalTransform();

			var isFlipX = this._armature.flipX;
			var isFlipY = this._armature.flipY;
			_helpVector3.x = this.global.x;
			_helpVector3.y = this.global.y;
			_helpVector3.z = this.localPosition.z;
			localPosition = _helpVector3;
			localIsDirty = true;
			// For ordinary slots, flips become 180 degree turns about x (flipY) or y (flipX);
			// child armature slots instead negate the angle when exactly one flip is set.
			if (_childArmature == null) {
				_helpVector3.x = isFlipY ? 180.0f : 0.0f;
				_helpVector3.y = isFlipX ? 180.0f : 0.0f;
				_helpVector3.z = this.global.rotation * Transform.RAD_DEG;
			} else {
				_helpVector3.x = 0.0f;
				_helpVector3.y = 0.0f;
				_helpVector3.z = this.global.rotation * Transform.RAD_DEG;
				if (isFlipX != isFlipY) {
					_helpVector3.z = -_helpVector3.z;
				}
			}
			// With rotation 30, flipX alone gives 150, flipY alone gives -30, and both give 210.
			if (isFlipX || isFlipY) {
				if (isFlipX && isFlipY) {
					_helpVector3.z +=180.0f;
				}
				else if (isFlipX) {
					_helpVector3.z = 180.0f - _helpVector3.z;
				}
				else {
					_helpVector3.z = -_helpVector3.z;
				}
			}
			localEulerRotation = _helpVector3;
			localIsDirty = true;

			if (this._meshData != null) {

				// With both flips _skewY is pi minus skew, with neither it is minus skew minus pi,
				// and with one flip it is the skew. Shearing runs while its size exceeds 0.01, and
				// once more after it drops below, so _vertices2 is rewritten unsheared.
				float _skewX = this.global.skew;
				float _skewY = _skewX;
				if (isFlipX && isFlipY) {
					_skewY = -_skewX + Transform.PI;
				} else if (!isFlipX && ! isFlipY) {
					_skewY = -_skewX - Transform.PI;
				}

				var _skewed = _skewY < - 0.01f || 0.01f < _skewY;
				if ( _skewed || this._skewed ) {
					this._skewed = _skewed;
					var isScaleXPositive = this.global.scaleX >= 0.0f;
					var cosine = (float)Math.Cos(_skewY);
					var sine = (float)Math.Sin(_skewY);

					// X gains y times the sine of _skewY and y is scaled by its cosine; a negative
					// global scaleX mirrors x first. Results go to _vertices2, leaving _vertices
					// for the next pass.
					for (int i = 0, l = _vertices.Length; i < l; ++i) {
						float x = _vertices[i].x;
						float y = _vertices[i].y;
						if ( isScaleXPositive ) {
							_vertices2[i].x = x + y * sine;
						}
						else{
							_vertices2[i].x = -x + y * sine;
						}
						_vertices2[i].y = y * cosine;
					}
					setFinalVertices(_vertices2);
				}
			}
			// Scale reaches the vertices through the local matrix in OnFill.
			_helpVector3.x = this.global.scaleX;
			_helpVector3.y = this.global.scaleY;
			_helpVector3.z = 1;
			localScale = _helpVector3;
			localIsDirty = true;
		}
		UpdateNormal();
	}

	public void UpdateNormal () {
	}

	public UIDragonBones proxy {
		get {
			return this._proxy;
		}
	}
}
}
