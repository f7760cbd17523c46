public class Constants
{
    /// <summary>
    /// The weapon parts that can be upgraded.
    /// </summary>
    public static class Part
    {
        public const string PART_ATT = "ATT";
        public const string PART_CRI = "CRI";
        public const string PART_RLD = "RLD";
        public const string PART_ACC = "ACC";
    }
}
