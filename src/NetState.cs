using System;
using System.Collections;
using com.veltevia.gameserver.shooter;
using Jalrinor.UI;

/// <summary>
/// Waits on the game server: sends the request it is given and calls back with the reply. With
/// no network it tells so and goes back.
/// </summary>
public class NetState : AbsShooterDialogCoroutineUIState
{
    public override ShowType GetShowType()
    {
        return ShowType.Immediately;
    }

    public override IEnumerator Usurp(AbsUIState state, params object[] messages)
    {
        IEnumerator coroutine = base.Usurp(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
        if (!Platform.IsNetworkOk())
        {
            UIToaster.Instance.Toast("Check your network");
            ShooterUIManager.Instance.Last();
            yield break;
        }
        ShooterClientPool.Instance.SendRequest((ShooterRequest)messages[0], (Action<ShooterResponse>)messages[1]);
    }

    public override string Key()
    {
        return "STATE_NET";
    }

    public override string GoName()
    {
        return "net_01panel";
    }
}
