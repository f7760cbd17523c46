/// <summary>
/// A piece of HUD kept by a combatant and refreshed from its Update.
/// </summary>
public abstract class AbsUITag
{
    bool enabled;

    public virtual bool Enabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    public virtual void Update()
    {
    }

    public virtual void OnDestroy()
    {
    }
}
