using Jalrinor.Excel;

/// <summary>
/// Something run by an AI row.
/// </summary>
public interface IAIInfo
{
    AIInfo Info { get; set; }
}
