/// <summary>
/// The state slots of an item's behaviour tree: the state before, the one now, the one whose
/// tick is running, the one asked for next, with the messages and tags that came with it.
/// </summary>
public class ItemInput<T>
{
    public T LastEnum;
    public T CurrentEnum;
    public T RunningEnum;
    public T NextEnum;
    public object[] messages;
    public object[] tags;
}
