/*
 * Shows the warningpanel UI panel, restarts its alpha tween from the beginning, and disables both
 * again after five seconds through a delayed callback.
 */
using UnityEngine;
using Jalrinor.Tasks;
using Jalrinor.Cs;

public class UIBossComingTask : AbsTask
{
    public UIBossComingTask() { }

    public override void Proccess(System.Action<ITask> onStart, System.Action<ITask> onFinish)
    {
        UIPanel panel = GameObjectPool.Instance.FindComponent<UIPanel>("warningpanel");

        TweenAlpha ta = GameObjectPool.Instance.FindComponent<TweenAlpha>("warningpanel");
        panel.enabled = true;
        ta.ResetToBeginning();
        ta.enabled = true;

        SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message message) 
        {
            panel.enabled = false;
            ta.enabled = false;
        }, 5.0f);

    }
}
