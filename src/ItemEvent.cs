/// <summary>
/// Told when an item's state starts.
/// </summary>
public delegate void ItemEvent<T>(AbsItemController<T> item, T itemStateType) where T : struct;
