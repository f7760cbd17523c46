using UnityEngine;

/// <summary>
/// A cover point: one shirker at a time reserves it on the way and holds it until it leaves.
/// Covers of a group are chained left (LastBlindage) to right (NextBlindage).
/// </summary>
public class AbsBlindage : AbsItemController<BlindageStateType>, IBlindage
{
    public Transform shirkerPosition;
    public BlindageInfo blindageInfo = new BlindageInfo();
    public AbsBlindage lastBlindage;
    public AbsBlindage nextBlindage;
    public IShirker shirker;

    public AbsBlindage LastBlindage
    {
        get { return lastBlindage; }
    }

    public AbsBlindage NextBlindage
    {
        get { return nextBlindage; }
    }

    public virtual bool IsAvailable
    {
        get { return shirker == null; }
    }

    public override void Awake()
    {
        base.Awake();
        if (shirkerPosition == null)
        {
            shirkerPosition = transform;
        }
    }

    public virtual void OnPreArrive(IShirker s)
    {
        shirker = s;
    }

    public virtual void OnGoto(IShirker s)
    {
    }

    public virtual void OnArrive(IShirker s)
    {
    }

    public virtual void OnLeave(IShirker s)
    {
        if (shirker == s)
        {
            shirker = null;
        }
    }
}
