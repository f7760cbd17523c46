/// <summary>
/// The states a cover can be in: None, Idle or Die.
/// </summary>
public enum BlindageStateType
{
    None,
    Idle,
    Die
}
