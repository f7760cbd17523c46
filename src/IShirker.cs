/// <summary>
/// Something that takes cover.
/// </summary>
public interface IShirker
{
    IBlindage CurrentBlindage { get; set; }
}
