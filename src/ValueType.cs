/// <summary>
/// How an operator changes a value: Value adds to it.
/// </summary>
public enum ValueType
{
    Value
}
