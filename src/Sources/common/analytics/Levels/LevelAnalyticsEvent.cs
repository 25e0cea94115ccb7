/*
 * Level analytics event codes, numbered explicitly from one up to Payment at 5.
 */
namespace Sources.common.analytics.Levels
{
    public enum LevelAnalyticsEvent
    {
        LevelOpen       = 1,
        LevelWin        = 2,
        LevelLose       = 3,
        LevelAdditionalMoves = 4,
        Payment         = 5
    }
}
