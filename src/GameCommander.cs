using Jalrinor.Cs;
using Jalrinor.Shooter.Messages;

/// <summary>
/// The camps of a mission and what goes between them.
/// </summary>
public class GameCommander : SingletonScript<GameCommander>
{
    public AbsCampCommander FindCampCommander(CampType camp)
    {
        foreach (AbsCampCommander commander in GetComponents<AbsCampCommander>())
        {
            if (commander.camp == camp)
            {
                return commander;
            }
        }
        return null;
    }

    /// <summary>
    /// Tells the other camps something an item of this camp did.
    /// </summary>
    public T Handle<T>(CampType camp, IMessageHandler source, MessageType messageType, params object[] messages)
    {
        T result = default(T);
        foreach (AbsCampCommander commander in GetComponents<AbsCampCommander>())
        {
            if (commander.camp != camp)
            {
                result = commander.Handle<T>(source, messageType, messages);
            }
        }
        return result;
    }

    /// <summary>
    /// Whether this shot kills the last enemy the mission waits for.
    /// </summary>
    public bool IsLastShoot(AbsCombatantController source, AbsItem target, int atk)
    {
        AbsCombatantController enemy = target as AbsCombatantController;
        if (enemy == null || enemy.camp == source.camp)
        {
            return false;
        }
        AICampCommander commander = FindCampCommander(enemy.camp) as AICampCommander;
        return commander != null && commander.IsLastEnemy(enemy) && enemy.Handle<bool>(source, MessageType.CanKill, atk);
    }
}
