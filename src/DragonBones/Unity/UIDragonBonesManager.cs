/*
 * Builds a runtime Armature for a UIDragonBones component from a DragonBonesFile's armature data.
 * buildArmature creates a new DragonBones instance per call and adds the bones and IK constraints.
 * It then adds slots from the default skin, resolving each image or mesh display's texture from
 * the file's sprite dictionary by display path. Finally it forces an update, advances zero time
 * and registers the armature with that instance's clock. Slots are UISlot objects, and their
 * textures are UITextureData built from a Unity Sprite's rectangle in its atlas.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
namespace DragonBones.Unity {
internal class UIDragonBonesManager
{
    static public Armature buildArmature(DragonBonesFile file ,UIDragonBones parent)
    {
        ArmatureData armatureData = file.armatureData;

        
        if (armatureData == null)
        {
            // Missing file data, a null armatureId or an id absent from the data all end here with
            // a null armature.
            Debug.LogWarning("Can't create Armature");
            return null;
        }

        
        // Each armature gets its own DragonBones instance, so that instance's clock drives only
        // this armature.
        DragonBones dragonBones = new DragonBones();
        Armature armature = BaseObject.Create<Armature>();

        armature.Init(armatureData, parent, parent, dragonBones);

        buildBones(armatureData, armature);
        buildSlots( file, armature);
        
        // The forced update and zero-time advance run only after every bone and slot exists, so
        // the armature has a posed state before it joins the clock.
        armature.InvalidUpdate(null,true);
        armature.AdvanceTime(0.0f);
        dragonBones.clock.Add(armature);

        return armature;
    }

    static private void buildBones(ArmatureData armatureData, Armature armature)
    {
        // Bones are added in sortedBones order; a bone whose data names a parent attaches under
        // that name, the others are added without a parent.
        var sortedBones = armatureData.sortedBones;
        for (int i = 0, len = sortedBones.Count; i < len; ++i)
        {
            var boneData = sortedBones[i];
            var bone = BaseObject.Create<Bone>();

            bone.Init(boneData);

            if (boneData.parent != null)
            {
                armature.AddBone(bone, boneData.parent.name);
            }
            else
            {
                armature.AddBone(bone);
            }
        }

        var constraints = armatureData.constraints;
        // Each entry in the constraint dictionary is built as an IKConstraint bound to this
        // armature.
        foreach (var constraint in constraints.Values)
        {
            var ik = BaseObject.Create<IKConstraint>();
            ik.Init(constraint, armature);
            armature.AddConstraint(ik);
        }
    }


    static private void buildSlots(DragonBonesFile file,Armature armature) {

        ArmatureData armatureData = file.armatureData;
        SkinData skinData = armatureData.defaultSkin;

        // Without a default skin, no slots are built at all; other skins are never read.
        if (skinData == null)
        {
            return;
        }


        var displays = skinData.displays;
        var sortedSlots = armatureData.sortedSlots;
        for (int i = 0, len = sortedSlots.Count; i < len; ++i)
        {
            var slotData = sortedSlots[i];
            // Display lists are keyed by slot name; a slot with no entry is built with a null
            // list.
            var displayList = displays.ContainsKey(slotData.name) ? displays[slotData.name] : null;
            var slot = buildSlot(slotData, displayList);

            // slotData.parent must be set, because its name is read without a null check.
            armature.AddSlot(slot, slotData.parent.name);

            if (displayList != null)
            {
                for (int j = 0, len2 = displayList.Count; j < len2; j++)
                {
                    DisplayData displayData = (DisplayData)displayList[j];
                    if(displayData != null)
                    {

                        initSlotDisplay(file,  displayData);
                    }
                }
            }
            
            // The display index is applied only after every display of the slot has its texture
            // resolved.
            slot._SetDisplayIndex(slotData.displayIndex, true);
        }

    }


    static private void initSlotDisplay(DragonBonesFile file, DisplayData displayData ) {

        var type = displayData.type;
        switch (type)
        {
            case DisplayType.Image:
                {
                    var imageDisplayData = displayData as ImageDisplayData;
                    
                    // A texture already set on the shared display data is kept, so a later
                    // armature built from the same cached data reuses it instead of making new
                    // UITextureData.
                    if (imageDisplayData != null && imageDisplayData.texture == null)
                    {
                        imageDisplayData.texture = getTextureData(file, displayData.path );
                    }

                    break;
                }
            case DisplayType.Mesh:
                {
                    var meshDisplayData = displayData as MeshDisplayData;

                    if (meshDisplayData != null && meshDisplayData.texture == null)
                    {
                        meshDisplayData.texture = getTextureData(file, meshDisplayData.path );
                    }

                    break;
                }
            // Armature and bounding-box displays need no texture and are left alone.
            case DisplayType.Armature:

                break;
                case DisplayType.BoundingBox:

                    break;
        }
    }

    static private TextureData getTextureData(DragonBonesFile file, string textureName ) {
        // A path with no sprite entry, or a null sprite, leaves the display without texture data.
        if(file.sprites.dictionary.ContainsKey(textureName)){
            return getTextureDataFromSprite(file.sprites.dictionary[textureName]);
        }
        return null;
    }

    static private TextureData getTextureDataFromSprite(Sprite sp)
    {
        if (sp != null)
        {
            UITextureData textureData = new UITextureData();
            textureData.rotated = false;

            // textureRect is the sprite's pixel rectangle inside its atlas and becomes the region,
            // while frame has the same size at the origin; a 100x50 sprite at (64,32) gives region
            // (64,32,100,50) and frame (0,0,100,50).
            Rect rawUVs = sp.textureRect;
            Rectangle region = new Rectangle();
            region.x = rawUVs.x;
            region.y = rawUVs.y;
            region.width = rawUVs.width;
            region.height = rawUVs.height;

            Rectangle frame = new Rectangle();
            frame.x = 0;
            frame.y = 0;
            frame.width = rawUVs.width;
            frame.height = rawUVs.height;    

            textureData.frame = frame ;
            textureData.region.CopyFrom(region);
            textureData.scale = 1.0f;
            textureData.atlasTexture = sp.texture;
            return textureData;
        }
        return null;
    }
    static private Slot buildSlot(SlotData slotData, List<DisplayData> displays)
    {
        UISlot slot = BaseObject.Create<UISlot>();

        slot.Init(slotData,displays);

        return slot;
    }
}
}
