/*
 * Base for scene handlers: OnHandleAction handles nothing unless overridden, while ChangeState,
 * BackState and Submit forward to the UI manager's Next and Last and to the task manager.
 */
using Jalrinor.Tasks;
using Jalrinor.UI;
using UnityEngine;

/// <summary>
/// Receives the scene's UI clicks (through UIEvent) and changes screens.
/// </summary>
public class ShooterUIHandler : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual bool OnHandleAction(UIAction uiAction, string actionValue, UIEvent uiEvent)
    {
        return false;
    }

    public void ChangeState(string key, params object[] messages)
    {
        ShooterUIManager.Instance.Next(key, messages);
    }

    public virtual void BackState()
    {
        ShooterUIManager.Instance.Last();
    }

    public void Submit(ITask task)
    {
        TaskManager.Instance.Submit(task);
    }
}
