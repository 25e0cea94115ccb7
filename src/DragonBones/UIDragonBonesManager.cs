/*
 * Turns a DragonBonesFile into a running armature for a UIDragonBones widget. buildArmature
 * creates the armature with its own DragonBones instance, then adds bones and constraints, then
 * UISlot slots with displays from the default skin. Image and mesh textures for those displays are
 * looked up by path in the file's sprite dictionary. It ends with one zero-time update and
 * registers the armature on that instance's clock, which UIDragonBones advances every frame. With
 * no armature data it logs a warning and returns null.
 */
using System.Collections.Generic;

using UnityEngine;

namespace DragonBones {
    
public class UIDragonBonesManager {
    public static Armature buildArmature( DragonBonesFile file, UIDragonBones parent ) {
        ArmatureData armatureData = file.armatureData;
        if ( armatureData == null ) {
            Debug.LogWarning( "Can't create Armature" );
            return null;
        }
        // A separate DragonBones instance per armature means a widget's clock advances only its
        // own armature.
        DragonBones dragonBonesInstance = new DragonBones();
        Armature armature = BaseObject.Create<Armature>();
        armature.Init( armatureData, parent, parent, dragonBonesInstance );
        buildBones( armatureData, armature );
        buildSlots( file, armature );
        // Marks the whole armature for update and steps it by zero seconds, so poses and slot
        // geometry exist before the first fill without moving animation time.
        armature.InvalidUpdate( null, true );
        armature.AdvanceTime( 0 );
        dragonBonesInstance.clock.Add( armature );
        return armature;
    }

    private static void buildBones( ArmatureData armatureData, Armature armature ) {
        List<BoneData> bones = armatureData.sortedBones;
        int cnt = bones.Count;
        // Bones are added in the armature data's sorted order; a bone with no parent is added
        // under the empty name.
        for ( int i = 0, _l = cnt; i < _l; ++i ) {
            BoneData boneData = bones[ i ];
            Bone bone = BaseObject.Create<Bone>();
            bone.Init( boneData );
            if ( boneData.parent != null ) {
                armature.AddBone( bone, boneData.parent.name );
            } else {
                armature.AddBone( bone, string.Empty );
            }
        }
        Dictionary<string, ConstraintData> constraints = armatureData.constraints;
        // Each constraint entry is built as an IKConstraint bound to this armature.
        foreach ( ConstraintData constraint in constraints.Values ) {
            IKConstraint constraintInstance = BaseObject.Create<IKConstraint>();
            constraintInstance.Init( constraint, armature );
            armature.AddConstraint( constraintInstance );
        }
    }
    /// <summary>
    /// Without a default skin the method returns before adding any slot, leaving an armature of
    /// bones only.
    /// </summary>
    private static void buildSlots( DragonBonesFile file, Armature armature ) {
        ArmatureData armatureData = file.armatureData;
        SkinData defaultSkin = armatureData.defaultSkin;
        if ( defaultSkin == null ) {
            return;
        }
        // Maps slot name to its display list from the default skin; a slot with no entry gets a
        // null list and so no displays.
        Dictionary<string, List<DisplayData>> tempDisplays = new Dictionary<string, List<DisplayData>>();
        foreach ( string slotName in defaultSkin.displays.Keys ) {
            List<DisplayData> displayDataList = defaultSkin.GetDisplays( slotName );
            tempDisplays[ slotName ] = displayDataList;
        }
        List<SlotData> slotDataList = armatureData.sortedSlots;
        int cnt = slotDataList.Count;
        for ( int i = 0; i < cnt; i++ ) {
            SlotData slotData = slotDataList[ i ];
            List<DisplayData> displays = tempDisplays.ContainsKey( slotData.name ) ? tempDisplays[ slotData.name ] : null;
            Slot slot = buildSlot( slotData, displays );
            // The slot is attached by its parent bone's name, so buildBones must have run before
            // this.
            armature.AddSlot( slot, slotData.parent.name );
            // Textures are resolved for every non-null display before the display index is set
            // below, so the selected display already has its texture when the slot switches to it.
            if ( displays != null ) {
                int dcnt = displays.Count;
                for ( int j = 0, _l1 = dcnt; j < _l1; ++j ) {
                    DisplayData displayData = displays[ j ];
                    if ( displayData != null ) {
                        initSlotDisplay( file, displayData );
                    }
                }
            }
            slot._SetDisplayIndex( slotData.displayIndex, true );
        }
    }

    /// <summary>
    /// Only image and mesh displays get textures, and only while none is set, so display data that
    /// already holds a texture keeps it on later builds. Armature and bounding box displays are
    /// left as they are.
    /// </summary>
    private static void initSlotDisplay( DragonBonesFile file, DisplayData displayData ) {
        switch ( displayData.type ) {
            case DisplayType.Image:
            var imageDisplayData = displayData as ImageDisplayData;
            if ( imageDisplayData != null && imageDisplayData.texture == null ) {
                imageDisplayData.texture = getTextureData( file, displayData.path );
            }
            break;

            case DisplayType.Mesh: {
                var meshDisplayData = displayData as MeshDisplayData;
                if ( meshDisplayData != null && meshDisplayData.texture == null ) {
                    meshDisplayData.texture = getTextureData( file, meshDisplayData.path );
                }
            }
            break;

            case DisplayType.Armature:
            break;

            case DisplayType.BoundingBox:
            break;
        }
    }

    /// <summary>
    /// A path with no sprite entry yields null, and UISlot._UpdateFrame then hides a slot showing
    /// that display.
    /// </summary>
    private static TextureData getTextureData( DragonBonesFile file, string textureName ) {
        if ( file.sprites.dictionary.ContainsKey( textureName ) ) {
            return getTextureDataFromSprite( file.sprites.dictionary[textureName] );
        }
        return null;
    }
    /// <summary>
    /// Region is the sprite's rectangle in atlas pixels and frame is the same size at the origin,
    /// with no rotation and scale 1. UISlot divides the region by the atlas size for uvs: a 32-wide
    /// rect at x 64 in a 256-wide atlas spans u 0.25 to 0.375.
    /// </summary>
    private static TextureData getTextureDataFromSprite( Sprite sp ) {
        if ( sp != null ) {
            UITextureData sth = new UITextureData();
            // sprites are already sliced, so the region is taken directly from the sprite
            sth.rotated = false;
            Rect r = sp.textureRect;
            Rectangle rec = new Rectangle();
            rec.x = r.x;
            rec.y = r.y;
            rec.width = r.width;
            rec.height = r.height;
            Rectangle frame = new Rectangle();
            frame.x = 0;
            frame.y = 0;
            frame.width = r.width;
            frame.height = r.height;
            sth.frame = frame;
            sth.region.CopyFrom( rec );
            sth.scale = 1;
            sth.atlasTexture = sp.texture;
            return sth;
        }
        return null;
    }
    /// <summary>
    /// Creates the UISlot and initializes it with the slot data and its display list, which may be
    /// null.
    /// </summary>
    private static Slot buildSlot( SlotData slotData, List<DisplayData> displays ) {
        UISlot uiSlot = BaseObject.Create<UISlot>();
        List<object> displayList = new List<object>();
        if (displays != null)
            Helper.ResizeList<object>( displayList, displays.Count, null );
        uiSlot.Init( slotData, displays );
        return uiSlot;
    }
}
}
