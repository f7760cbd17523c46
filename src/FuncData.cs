using System;

/// <summary>
/// A value read when it is needed.
/// </summary>
public class FuncData<T>
{
    public Func<T> func;
}
