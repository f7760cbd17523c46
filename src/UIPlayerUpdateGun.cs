using UnityEngine;

public class UIPlayerUpdateGun : AbsShooterNormalTask
{
    string current;
    string other;

    public UIPlayerUpdateGun(string current, string other)
    {
        this.current = current;
        this.other = other;
    }

    public override void OnProccess()
    {
    }
}
