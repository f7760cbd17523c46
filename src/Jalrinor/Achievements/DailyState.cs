/*
 * One day's reward state, saved and parsed back by its name.
 */
namespace Jalrinor.Achievements
{
    public enum DailyState
    {
        UNAVAILABLE,
        AVAILABLE,
        REWARDED
    }
}
