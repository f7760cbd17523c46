/// <summary>
/// The collection cards.
/// </summary>
public class CardState : AbsShooterDialogCoroutineUIState
{
    public override string Key()
    {
        return "STATE_CARD";
    }

    public override string GoName()
    {
        return "card_01panel";
    }
}
