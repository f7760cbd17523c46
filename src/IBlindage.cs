/// <summary>
/// A cover point: one shirker at a time goes to it, arrives and leaves.
/// </summary>
public interface IBlindage
{
    bool IsAvailable { get; }

    void OnPreArrive(IShirker shirker);

    void OnGoto(IShirker shirker);

    void OnArrive(IShirker shirker);

    void OnLeave(IShirker shirker);
}
