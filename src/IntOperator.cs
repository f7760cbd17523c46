using System;

/// <summary>
/// Adds an amount to an item's integer value. The item sees the change (and may alter it) before
/// the value is stored.
/// </summary>
public class IntOperator : AbsOperator
{
    public string key;
    public int value;

    public IntOperator(string key, int value, ValueType valueType, params object[] messages)
    {
        this.key = key;
        this.value = value;
        this.messages = messages;
    }

    public override void Operate(AbsItem item)
    {
        int oldValue = item.Get<int>(key);
        int newValue = oldValue + value;
        item.OnValueDictChange<int>(key, ref newValue, oldValue, this);
        item.Set<int>(key, newValue);
    }
}
