namespace Jalrinor.Events
{
    /// <summary>
    /// A step of a mission round, with what came with it.
    /// </summary>
    public class GameEvent
    {
        public enum GameEventType
        {
            GameInit,
            GameStart,
            GamePause,
            GameContinue,
            GameOver,
            PlayerKilled
        }

        public GameEventType gameEventType;
        public object[] messages;
    }
}
