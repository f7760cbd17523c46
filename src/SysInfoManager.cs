/// <summary>
/// Hardware tier: high unless the setting SHOOTER_SYS_LEVEL is "low".
/// </summary>
public static class SysInfoManager
{
    public static bool IsSysLevelHigh
    {
        get { return !"low".Equals(System.Environment.GetEnvironmentVariable("SHOOTER_SYS_LEVEL")); }
    }
}
