/// <summary>
/// A change to one of an item's values; messages tell what caused it (the hit, the skill...).
/// </summary>
public abstract class AbsOperator
{
    public object[] messages;

    public abstract void Operate(AbsItem item);
}
