public class ComboTag
{
    public void ComboTrigger()
    {
    }
}
