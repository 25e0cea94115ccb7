/*
 * Bounding box shapes numbered from zero; None borrows DisplayType.None, which is -1.
 */
namespace DragonBones
{
    public enum BoundingBoxType
    {
        None = DisplayType.None,
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2
    }
}
