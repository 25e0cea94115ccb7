/*
 * Contract for objects that advance by a passed time and hold a WorldClock.
 */
namespace DragonBones
{
    public interface IAnimatable
    {
        void AdvanceTime(float passedTime);
        WorldClock clock { get; set; }
    }
}
