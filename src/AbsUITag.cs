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
