/*
 * Turns a DragonBones slot into plain arrays for a UIDragonBones component: finalVertices,
 * finalUvs and finalColors, plus a cached local TRS matrix. _UpdateFrame builds base geometry,
 * either a pivoted quad from the texture region or a mesh read from the packed intArray and
 * floatArray. _UpdateMesh rewrites mesh vertices from bone weights or deform offsets.
 * _UpdateTransform sets local position, rotation and scale and skews mesh vertices, and
 * _UpdateColor fills one color per final vertex. _vertices holds unskewed positions and _vertices2
 * the skewed copy; meshes are expanded so each triangle fills four final entries, its third corner
 * repeated.
 */
using UnityEngine;
using UnityEngine.Rendering;
namespace DragonBones.Unity{
    internal class UISlot : Slot
    {
        public Vector2[] _uvs;
        public Vector3[] _vertices;
        private Vector3[] _vertices2;
        public Color32[] _colors;
        /// <summary>
        /// Triangle corner indices, three per triangle, kept so setFinalVertices can re-expand
        /// vertices after skinning or skew.
        /// </summary>
        private int[] triangles;
        private bool isMesh;




        private bool _skewed;
        private UIDragonBones _proxy;
		public Vector3[] finalVertices;
		public Vector2[] finalUvs;
		public Color32[] finalColors;
		public bool isVisible = true;


		/// <summary>
		/// Set by every write to localPosition, localEulerRotation or localScale;
		/// getLocalTransformMatrix rebuilds the matrix only while it is set.
		/// </summary>
		private bool localIsDirty = true;
		public Matrix4x4 localTransformMatrix;
		public Matrix4x4 getLocalTransformMatrix(){
			if (localIsDirty) {
				localTransformMatrix = Matrix4x4.TRS (localPosition, Quaternion.Euler (localEulerRotation), localScale);
				localIsDirty = false;
			}
			return localTransformMatrix;
		}
		private Vector3 localPosition;
		private Vector3 localEulerRotation;
		private Vector3 localScale = Vector3.one;

		/// <summary>
		/// Scratch arrays shared by all UISlot instances; quad UVs are written here and then copied
		/// into finalUvs, so no slot keeps a reference to them.
		/// </summary>
		static readonly Vector2[] _helpVector2s = new Vector2[4] { new Vector2(), new Vector2(), new Vector2(), new Vector2() };
		/// <summary>
		/// Vector3 is a struct, so assigning this scratch value to a field copies it and the
		/// scratch can be reused at once.
		/// </summary>
		static Vector3 _helpVector3 = new Vector3();
        protected override void _OnClear()
        {
            base._OnClear();


            _skewed = false;
            _proxy = null;


            _uvs = null;
            _vertices = null;
            _vertices2 = null;
            _colors = null;
        }

        protected override void _OnUpdateDisplay()
        {
            // _UpdateZOrder and _UpdateColor use _proxy without a null check, so the armature's
            // proxy must be a UIDragonBones.
            _proxy = _armature.proxy as UIDragonBones;
        }

        /// <summary>
        /// Display add, replace and remove do nothing; geometry is handed over only through the
        /// final arrays.
        /// </summary>
        override protected void _AddDisplay()
        {
        }
        
        protected override void _ReplaceDisplay(object value)
        {
        }

        override protected void _RemoveDisplay()
        {
        }
        
        override protected void _UpdateZOrder()
        {
            _proxy.zOrderDirty = true;
        }

        internal override void _UpdateVisible()
        {
			// Visibility follows the parent bone; _UpdateFrame can still force it false when there
			// is no usable texture.
			isVisible = _parent.visible;
        }

        internal override void _UpdateBlendMode()
        {

        }

        protected override void _UpdateColor()
        {
            // Child armatures, and slots with no geometry yet, get no colors.
            if (_childArmature == null)
            {
                if (finalVertices != null)
                {
                    // The color array is reallocated only when the vertex count changes and is
                    // otherwise rewritten in place.
                    if (_colors == null || _colors.Length != finalVertices.Length)
                    {
                        _colors = new Color32[finalVertices.Length];
                    }
                    
                    Color sharedColor = _proxy.color;

                    for (int i = 0, l = finalVertices.Length; i < l; ++i)
                    {
                        // Each channel is slot multiplier times component tint times 255,
                        // truncated: a red multiplier of 0.5 with tint red 1.0 gives 127.5, stored
                        // as 127.
                        _colors[i].r = (byte)(this._colorTransform.redMultiplier *  sharedColor.r * 255f);
						_colors[i].g = (byte)(this._colorTransform.greenMultiplier  * sharedColor.g * 255f);
						_colors[i].b = (byte)(this._colorTransform.blueMultiplier  * sharedColor.b * 255f);
						_colors[i].a = (byte)(this._colorTransform.alphaMultiplier  * sharedColor.a * 255f);
                    }

                    // Every entry gets the same color, and finalColors refers to _colors itself,
                    // not a copy.
                    finalColors = _colors;
                   
                }
            }
        }
        protected override void _UpdateFrame()
        {
			var uITextureData = _textureData as UITextureData;
			// A negative display index, or texture data that is not UITextureData, takes the
			// hidden branch below.
			if (_displayIndex >= 0 && uITextureData != null) {
                var texture = uITextureData.atlasTexture;
                var textureWidth = texture.width;
                var textureHeight = texture.height;
                finalUvs = null;
                finalVertices = null;
                // textureScale maps texture pixels to armature units: armature scale 0.01 and
                // texture scale 1 make a 100-pixel edge one unit long.
                var textureScale = _armature.armatureData.scale * uITextureData.scale;
                var regionX = uITextureData.region.x;
                var regionY = uITextureData.region.y;
                var regionWidth = uITextureData.region.width;
                var regionHeight = uITextureData.region.height;

                if (_meshData != null)
                {
                    // The mesh offset in intArray holds the vertex count, the triangle count and
                    // the vertex float offset, and triangle indices start four entries in.
                    var intArray = _meshData.parent.parent.parent.intArray;
                    var floatArray = _meshData.parent.parent.parent.floatArray;

                    var vertexCount = intArray[_meshData.offset];

                    var triangleCount = intArray[_meshData.offset + 1];
                    


                    int vertexOffset = intArray[_meshData.offset + 2];
                    if (vertexOffset < 0) {
                        // A negative offset is shifted up by 65536, so -1 becomes 65535.
                        vertexOffset += 65536;
                    }

                    // UVs follow the vertex block directly, two floats per vertex.
                    var uvOffset = vertexOffset + vertexCount * 2;
                    if (_uvs == null || _uvs.Length != vertexCount)
                    {
                        _uvs = new Vector2[vertexCount];
                    }
                    if (_vertices == null || _vertices.Length != vertexCount)
                    {
                        _vertices = new Vector3[vertexCount];
                        _vertices2 = new Vector3[vertexCount];
                    }
                    if (triangles == null || triangles.Length != triangleCount * 3)
                    {
                        triangles = new int[triangleCount * 3];
                    }
                    
                    isMesh = true;
                    
                    for (int i = 0, iV = vertexOffset, iU = uvOffset, l = vertexCount; i < l; i += 1)
                    {
                        _vertices[i].x = floatArray[iV++] * textureScale;
                        _vertices[i].y = floatArray[iV++] * textureScale;

                        _uvs[i].x = (regionX + floatArray[iU++] * regionWidth) / textureWidth;
                        // V is flipped inside the region: region y 100, height 50 and stored v 0.2
                        // give (100 + 50 - 10) / textureHeight, which is 140 / textureHeight.
                        _uvs[i].y = (regionY + (regionHeight - floatArray[iU++] * regionHeight)) / textureHeight;
                        _vertices2[i] = _vertices[i];
                    }

                    for (int i = 0; i < triangleCount * 3; i += 1)
                    {
                        triangles[i] = intArray[_meshData.offset + 4 + i];
                    }

                    // Each triangle takes four final entries, so three triangles need twelve.
                    if (finalVertices == null || finalVertices.Length != triangleCount * 4)
                    {
                        finalVertices = new Vector3[triangleCount * 4];
                    }

                    if (finalUvs == null || finalUvs.Length != triangleCount * 4)
                    {
                        finalUvs = new Vector2[triangleCount * 4];
                    }

                    for (int i = 0; i < triangleCount; i += 1)
                    {
                        // Triangle (0,1,2) becomes final entries 0,1,2,2, with the third corner
                        // repeated to fill the four-entry block.
                        finalVertices[i * 4] = _vertices[triangles[i * 3]];
                        finalVertices[i * 4 + 1] = _vertices[triangles[i * 3 + 1]];
                        finalVertices[i * 4 + 2] = _vertices[triangles[i * 3 + 2]];
                        finalVertices[i * 4 + 3] = _vertices[triangles[i * 3 + 2]];

                        finalUvs[i * 4] = _uvs[triangles[i * 3]];
                        finalUvs[i * 4 + 1] = _uvs[triangles[i * 3 + 1]];
                        finalUvs[i * 4 + 2] = _uvs[triangles[i * 3 + 2]];
                        finalUvs[i * 4 + 3] = _uvs[triangles[i * 3 + 2]];
                    }
                }
                else
                {
                    if (_vertices == null || _vertices.Length != 4)
                    {
                        _vertices = new Vector3[4];
                        _vertices2 = new Vector3[4];
                    }
                    // Corners run (0,0), (1,0), (1,1), (0,1) in region-relative u and v.
                    for (int i = 0, l = 4; i < l; ++i)
                    {
                        var u = 0.0f;
                        var v = 0.0f;
                        switch (i)
                        {
                            case 0:
                                break;

                            case 1:
                                u = 1.0f;
                                break;

                            case 2:
                                u = 1.0f;
                                v = 1.0f;
                                break;

                            case 3:
                                v = 1.0f;
                                break;
                        }
                        
                        var w = regionWidth * textureScale;
                        var h = regionHeight * textureScale;

                        var pX = this._pivotX;
                        var pY = this._pivotY;;

                        // Quad V is taken straight from regionY, without the flip used for mesh
                        // UVs.
                        _helpVector2s[i].x = (regionX + u * regionWidth) / textureWidth;
                        _helpVector2s[i].y = (regionY + v * regionHeight) / textureHeight;

                        // Positions are offset by the pivot: a 100x50 region, textureScale 0.01
                        // and pivot (0.5, 0.25) put corner 2 at (0.5, 0.25) and corner 0 at (-0.5,
                        // -0.25).
                        _vertices[i].x = u * w - pX;
                        _vertices[i].y = v * h - pY;
                        _vertices[i].z = 0.0f;
                        _vertices2[i] = _vertices[i];
			
                    }

                    // copyArr reuses final arrays that already hold four entries, so finalUvs
                    // never points at the shared scratch array.
                    this.finalVertices = this.copyArr(this.finalVertices,this._vertices);
                    this.finalUvs = this.copyArr(this.finalUvs, _helpVector2s);
                }

				// _UpdateColor sizes colors from finalVertices, whose length may just have
				// changed, so color is marked dirty along with blend mode and visibility.
				_blendModeDirty = true;
                _colorDirty = true; 
				_visibleDirty = true;
			}else{
				// With no usable texture, the slot is hidden and moved to the origin, keeping its
				// z.
				isVisible = false;
                _helpVector3.x = 0;
                _helpVector3.y = 0;
                _helpVector3.z = localPosition.z;
                
                localPosition = _helpVector3;
				localIsDirty = true;
			}
        }

        private void setFinalVertices( Vector3[] vertices)
        {
           
            // Mesh slots re-expand the given vertices by triangle into four entries each; quad
            // slots just point finalVertices at the given array, so later writes to that array
            // show through.
            if(isMesh && triangles != null)
            {
                int count = triangles.Length / 3;
                if(finalVertices == null || finalVertices.Length != count * 4)
                {
                    finalVertices = new Vector3[count * 4];
                }

                for(int i = 0; i < count; i += 1)
                {
                    finalVertices[i * 4] = vertices[triangles[i * 3]];
                    finalVertices[i * 4 + 1] = vertices[triangles[i * 3 + 1]];
                    finalVertices[i * 4 + 2] = vertices[triangles[i * 3 + 2]];
                    finalVertices[i * 4 + 3] = vertices[triangles[i * 3 + 2]];
                }
                
            }
            else
            {
                finalVertices = vertices;
            }
        }
        /// <summary>
        /// Reuses current when its length already matches newVec, otherwise allocates, and returns
        /// whichever array now holds the copy.
        /// </summary>
        private T[] copyArr<T>(T[] current, T[] newVec){

            if(current == null || current.Length != newVec.Length){
                current = new T[newVec.Length];
            }
            
            for (int i = 0; i < newVec.Length; i++)
            {
                current[i] = newVec[i];
            }
            return current;
        }

        protected override void _UpdateMesh()
        {
            // Deform offsets are applied only when _ffdVertices has any entries.
            var hasFFD = _ffdVertices.Count > 0;
            var scale = _armature.armatureData.scale;
			var meshData =_meshData;
			var weightData =meshData.weight;
			var meshDataParent = meshData.parent.parent.parent;
			var intArray = meshDataParent.intArray;
           
			var floatArray =meshDataParent.floatArray;
			var vertexCount = intArray[meshData.offset];

            // With neither weights nor deform offsets, the vertices built by _UpdateFrame are left
            // unchanged.
            if (weightData != null)
            {
                // In the weight block, offset + 1 holds the float offset, and the per-vertex bone
                // lists start after bones.Count entries from offset + 2.
                int vertexOffset = intArray[weightData.offset + 1];
                if (vertexOffset < 0)
                {
                    vertexOffset += 65536;
                }
                
				var weightBoneIndices = weightData.offset + 2 + weightData.bones.Count;
				var weightBoneIndex = vertexOffset;
                var iF = 0;
                for (int i = 0; i < vertexCount; i++)
                {
                    // Each vertex lists its bone count and then that many indices into _meshBones;
                    // floatArray supplies a weight, x and y for each of those bones.
                    var boneCount = intArray[weightBoneIndices++];
                    var xG = 0.0f;
                    var yG = 0.0f;
                    for (int j = 0; j < boneCount; j++)
                    {
						var boneIndex = intArray[weightBoneIndices++];
                        var bone = _meshBones [boneIndex];
                        if (bone != null)
                        {

                            var matrix = bone.globalTransformMatrix;
                            var weight = floatArray[weightBoneIndex++];
                            var xL = floatArray[weightBoneIndex++] * scale;
                            var yL = floatArray[weightBoneIndex++] * scale;

                            if (hasFFD)
                            {
                                // Deform offsets are consumed two per bone influence, not two per
                                // vertex.
                                xL += _ffdVertices[iF++];
                                yL += _ffdVertices[iF++];
                            }

                            // The global position is the weight-blended sum of each bone's matrix
                            // applied to its local point: weights 0.7 and 0.3 mapping the point to
                            // (10, 0) and (20, 0) give (13, 0).
                            xG += (matrix.a * xL + matrix.c * yL + matrix.tx) * weight;
                            yG += (matrix.b * xL + matrix.d * yL + matrix.ty) * weight;
                        }
                    }

                    this._vertices[i].x = xG;
                    this._vertices[i].y = yG;

                    this._vertices2[i].x = this._vertices[i].x;
                    this._vertices2[i].y = this._vertices[i].y;
                }

                setFinalVertices(_vertices);

            }
            else if (hasFFD)
            {
                // Without weights, base vertices are read from the mesh's own offset, scaled, and
                // shifted by their deform pair.
                int vertexOffset = intArray [meshData.offset + 2];

                if (vertexOffset < 0)
                {
                    vertexOffset += 65536;
                }

                for (int i = 0, iV = 0, iF = 0; i < vertexCount; ++i)
                {
                    this._vertices[i].x = floatArray[vertexOffset+(iV++)] * scale + _ffdVertices[iF++];
                    // Y keeps its sign for unweighted deformed vertices, as the weighted path does.
                    this._vertices[i].y = floatArray[vertexOffset+(iV++)] * scale + _ffdVertices[iF++];
                    this._vertices2[i].x = _vertices[i].x;
                    this._vertices2[i].y = _vertices[i].y;
                }
				setFinalVertices(_vertices);
            }
        }

        protected override void _UpdateTransform(bool isSkinnedMesh)
        {
            // Skinned vertices were placed with bone global matrices, so the local transform goes
            // back to identity, keeping only z.
            if (isSkinnedMesh)
            {
                localPosition = new Vector3(0f, 0f, localPosition.z);
                localEulerRotation = Vector3.zero;
                localScale = Vector3.one;
                localIsDirty = true;
            }
            else
            {
                this.UpdateGlobalTransform();
				bool flipX = _armature.flipX;
				bool flipY = _armature.flipY;

				// Only x and y follow the global transform; z is carried over from the previous
				// localPosition.
				_helpVector3.x = this.global.x;
				_helpVector3.y = this.global.y;
				_helpVector3.z = localPosition.z;
				localPosition = _helpVector3;
				localIsDirty = true;

				if (_childArmature == null)
                {

					// flipY becomes a 180-degree turn about X and flipX a turn about Y, with the
					// bone rotation converted to degrees on Z.
					_helpVector3.x = flipY ? 180 : 0;
					_helpVector3.y = flipX ? 180 : 0;
					_helpVector3.z = this.global.rotation *  Transform.RAD_DEG;
					
                }
                else // nested armatures
                {
					_helpVector3.x = 0;
                    _helpVector3.y = 0;
					_helpVector3.z = this.global.rotation *  Transform.RAD_DEG;

					// Nested armatures skip the axis turns, and with exactly one flip their Z
					// angle is negated first.
					if (flipX != flipY) {
						_helpVector3.z = -_helpVector3.z;
					}
                }


				// Z is then adjusted per flip: both flips add 180, flipX alone gives 180 minus Z,
				// and flipY alone negates it, so a 30-degree plain slot with flipX ends at (0,
				// 180, 150).
				if (flipX || flipY)
				{
					if (flipX && flipY)
					{
						_helpVector3.z += 180;
					}
					else if (flipX)
					{
						_helpVector3.z = 180 - _helpVector3.z;
					}
					else
					{
						_helpVector3.z = - _helpVector3.z;
					}
				}

				localEulerRotation = _helpVector3;
				localIsDirty = true;
				if (this._meshData != null)
				{
					// With both flips, skew becomes pi minus the raw skew; with neither, it is
					// minus the raw skew minus pi; with one flip, it stays raw.
					float _initialSkew = global.skew;
					float skew = _initialSkew;
					if (flipX && flipY)
					{
						skew = -_initialSkew + Transform.PI;
					}
					else if (!flipX && !flipY)
					{
						skew = -_initialSkew - Transform.PI;
					}

					// Skew within 0.01 radians of zero counts as none, but a slot skewed on the
					// previous pass is recomputed once more so its stale skewed copy is rewritten.
					bool isSkewed = skew < -0.01f || 0.01f < skew;

					if (this._skewed || isSkewed)
                    {
                        this._skewed = isSkewed;
						bool isSkewedDirection =  global.scaleX >= 0;

						float cosV = Mathf.Cos(skew);
						float sinV = Mathf.Sin(skew);
						float currX;
						float currY;
                        for (int i = 0, l = this._vertices.Length; i < l; ++i)
                        {
							currX = this._vertices[i].x;
							currY = this._vertices[i].y;

							if (isSkewedDirection) {
								// Each vertex shears along x by y times sin(skew), with x negated
								// when global scaleX is negative, and y is scaled by cos(skew).
								_vertices2[i].x = currX + currY * sinV;
							} else {
								_vertices2[i].x = - currX + currY * sinV;
							}
							_vertices2[i].y = currY * cosV;
						}

						setFinalVertices(_vertices2);
                    }
                }

				// Scale comes straight from the global transform, with z fixed at 1.
				_helpVector3.x = global.scaleX;
				_helpVector3.y = global.scaleY;
				_helpVector3.z = 1;
				localScale = _helpVector3;
				localIsDirty = true;
            }

            UpdateNormal();
        }

        public void UpdateNormal(){
            
        }

        /// <summary>
        /// Hides the base proxy with the UIDragonBones cached in _OnUpdateDisplay; it is null until
        /// the first display update and after clearing.
        /// </summary>
        new public UIDragonBones proxy
        {
            get
            {
                return _proxy;
            }
        }
    }
}
