public class PlayerTag : AbsUITag
{
    public ComboTag combo = new ComboTag();

    public PlayerTag(AbsCombatantController owner, Jalrinor.Excel.CharacterInfo characterInfo)
    {
    }
}
