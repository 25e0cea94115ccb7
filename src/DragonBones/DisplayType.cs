/*
 * Display kinds numbered from zero, with None set to -1 below them.
 */
namespace DragonBones
{
    public enum DisplayType
    {
        None = -1,
        Image = 0,
        Armature = 1,
        Mesh = 2,
        BoundingBox = 3
    }
}
