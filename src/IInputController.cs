using Jalrinor.Shooter.Messages;
using UnityEngine;

/// <summary>
/// The player's controller, which the player's input reaches.
/// </summary>
public interface IInputController : IMessageHandler
{
    bool CanDrag { get; set; }

    bool Attacking { get; set; }

    void OnComboTrigger();

    void OnDrag(GameObject go, Vector2 delta);
}
