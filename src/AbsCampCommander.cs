using System.Collections.Generic;
using Jalrinor.Shooter.Messages;
using UnityEngine;

/// <summary>
/// Commands the fighters of one camp.
/// </summary>
public abstract class AbsCampCommander : MonoBehaviour
{
    public CampType camp;
    public List<AbsCombatantController> combatants = new List<AbsCombatantController>();

    /// <summary>
    /// Adding a fighter twice keeps it once.
    /// </summary>
    public void AddCombatant(AbsCombatantController combatant)
    {
        if (!combatants.Contains(combatant))
        {
            combatants.Add(combatant);
        }
    }

    /// <summary>
    /// A message to the camp from an item of another camp.
    /// </summary>
    public virtual T Handle<T>(IMessageHandler source, MessageType messageType, params object[] messages)
    {
        return default(T);
    }
}
