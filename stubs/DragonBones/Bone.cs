// Stand-in for the DragonBones runtime's TransformObject, Bone, Slot and constraints: world matrices from the setup pose and the slot's dirty-flag update cycle that a display adapter (UISlot) fills in.
using System.Collections.Generic;

namespace DragonBones
{
	public abstract class TransformObject : BaseObject
	{
		public readonly Matrix globalTransformMatrix = new Matrix();
		public readonly Transform global = new Transform();
		public readonly Transform origin = new Transform();
		internal Armature _armature;
		internal Bone _parent;
		internal bool _globalDirty;

		public Bone parent { get { return _parent; } }

		public void UpdateGlobalTransform()
		{
			if (_globalDirty) {
				_globalDirty = false;
				global.FromMatrix(globalTransformMatrix);
			}
		}
	}

	public class Bone : TransformObject
	{
		/// <summary>
		/// A plain field in this stub, so changing it updates no slot; in the DragonBones runtime
		/// visible is a property whose setter calls _UpdateVisible on each slot of the bone.
		/// </summary>
		public bool visible = true;
		internal bool _transformDirty = true;
		// Set for the frame in which the world matrix was recomputed, so children and slots follow.
		internal bool _changed;
		private BoneData _boneData;

		public string name { get { return _boneData != null ? _boneData.name : null; } }

		public void Init(BoneData boneData)
		{
			_boneData = boneData;
			origin.CopyFrom(boneData.transform);
			_transformDirty = true;
		}

		internal void Update()
		{
			_changed = _transformDirty || (_parent != null && _parent._changed);
			if (!_changed) {
				return;
			}
			_transformDirty = false;
			origin.ToMatrix(globalTransformMatrix);
			if (_parent != null) {
				globalTransformMatrix.Concat(_parent.globalTransformMatrix);
			}
			_globalDirty = true;
			UpdateGlobalTransform();
		}
	}

	public abstract class Constraint : BaseObject
	{
		internal ConstraintData _constraintData;
		internal Armature _armature;

		public abstract void Init(ConstraintData constraintData, Armature armature);
		public abstract void Update();
	}

	// The parser reads no "ik" entries, so no armature here holds one; it keeps its data and moves no bone.
	public class IKConstraint : Constraint
	{
		public override void Init(ConstraintData constraintData, Armature armature)
		{
			_constraintData = constraintData;
			_armature = armature;
		}

		public override void Update()
		{
		}
	}

	public abstract class Slot : TransformObject
	{
		internal int _displayIndex = -1;
		internal int _zOrder;
		internal float _pivotX;
		internal float _pivotY;
		internal bool _displayDirty;
		internal bool _zOrderDirty;
		internal bool _visibleDirty;
		internal bool _blendModeDirty;
		internal bool _colorDirty;
		internal bool _transformDirty;
		internal bool _meshDirty;
		internal List<DisplayData> _displayDatas;
		internal DisplayData _displayData;
		internal TextureData _textureData;
		internal MeshDisplayData _meshData;
		internal Armature _childArmature;
		internal readonly ColorTransform _colorTransform = new ColorTransform();
		internal readonly List<float> _ffdVertices = new List<float>();
		internal readonly List<Bone> _meshBones = new List<Bone>();
		private bool _displayAdded;

		protected override void _OnClear()
		{
			base._OnClear();
			_displayIndex = -1;
			_displayDatas = null;
			_displayData = null;
			_textureData = null;
			_meshData = null;
			_childArmature = null;
			_ffdVertices.Clear();
			_meshBones.Clear();
			_displayAdded = false;
		}

		protected abstract void _OnUpdateDisplay();
		protected abstract void _AddDisplay();
		protected abstract void _ReplaceDisplay(object value);
		protected abstract void _RemoveDisplay();
		protected abstract void _UpdateZOrder();
		internal abstract void _UpdateVisible();
		internal abstract void _UpdateBlendMode();
		protected abstract void _UpdateColor();
		protected abstract void _UpdateFrame();
		protected abstract void _UpdateMesh();
		protected abstract void _UpdateTransform(bool isSkinnedMesh);

		public void Init(SlotData slotData, List<DisplayData> displayDatas)
		{
			_displayDatas = displayDatas;
			_zOrder = slotData.zOrder;
			_colorTransform.CopyFrom(slotData.color);
			_displayDirty = _zOrderDirty = _visibleDirty = _blendModeDirty = _colorDirty = _transformDirty = true;
		}

		public bool _SetDisplayIndex(int value, bool isAnimation = false)
		{
			if (_displayIndex == value) {
				return false;
			}
			_displayIndex = value;
			_displayDirty = true;
			return true;
		}

		// Picks the display data, texture and mesh for the current index, and the pivot from the texture's size.
		private void _UpdateDisplayData()
		{
			_displayData = _displayDatas != null && _displayIndex >= 0 && _displayIndex < _displayDatas.Count ? _displayDatas[_displayIndex] : null;
			var image = _displayData as ImageDisplayData;
			var mesh = _displayData as MeshDisplayData;
			_textureData = image != null ? image.texture : mesh != null ? mesh.texture : null;
			_meshData = _textureData != null ? mesh : null;
			_meshBones.Clear();
			if (_meshData != null && _meshData.weight != null) {
				foreach (BoneData boneData in _meshData.weight.bones) {
					_meshBones.Add(_armature.GetBone(boneData.name));
				}
			}
			_pivotX = _pivotY = 0f;
			if (image != null && _textureData != null) {
				float scale = _armature.armatureData.scale;
				Rectangle rect = _textureData.frame ?? _textureData.region;
				float width = rect.width, height = rect.height;
				if (_textureData.rotated && _textureData.frame == null) {
					width = rect.height;
					height = rect.width;
				}
				_pivotX = image.pivot.x * width * scale;
				_pivotY = image.pivot.y * height * scale;
				if (_textureData.frame != null) {
					_pivotX += _textureData.frame.x * scale;
					_pivotY += _textureData.frame.y * scale;
				}
			}
		}

		private void _UpdateDisplay()
		{
			DisplayData previous = _displayData;
			_UpdateDisplayData();
			_OnUpdateDisplay();
			if (_displayData == null) {
				if (_displayAdded) {
					_RemoveDisplay();
					_displayAdded = false;
				}
			} else if (!_displayAdded) {
				_AddDisplay();
				_displayAdded = true;
			} else if (previous != _displayData) {
				// Receives the previous display data here; the DragonBones runtime passes the
				// previous display object instead and replaces when that object changes, not the
				// data.
				_ReplaceDisplay(previous);
			}
			_UpdateFrame();
			_meshDirty = true;
			_transformDirty = true;
		}

		internal void Update()
		{
			if (_displayDirty) {
				_displayDirty = false;
				_UpdateDisplay();
			}
			if (_zOrderDirty) {
				_zOrderDirty = false;
				_UpdateZOrder();
			}
			if (_visibleDirty) {
				_visibleDirty = false;
				_UpdateVisible();
			}
			if (_blendModeDirty) {
				_blendModeDirty = false;
				_UpdateBlendMode();
			}
			if (_colorDirty) {
				_colorDirty = false;
				_UpdateColor();
			}
			bool skinned = _meshData != null && _meshData.weight != null;
			if (_meshData != null && (_meshDirty || skinned)) {
				_meshDirty = false;
				_UpdateMesh();
			}
			if (_transformDirty || _parent._changed) {
				_transformDirty = false;
				globalTransformMatrix.CopyFrom(_parent.globalTransformMatrix);
				_globalDirty = true;
				_UpdateTransform(skinned);
			}
		}
	}
}
