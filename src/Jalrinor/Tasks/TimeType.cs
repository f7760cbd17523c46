namespace Jalrinor.Tasks
{
    /// <summary>
    /// Game: the round's time; Normal: scaled engine time; Real: wall time.
    /// </summary>
    public enum TimeType
    {
        Game,
        Normal,
        Real
    }
}
