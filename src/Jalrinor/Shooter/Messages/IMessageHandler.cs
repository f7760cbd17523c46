namespace Jalrinor.Shooter.Messages
{
    /// <summary>
    /// Takes messages from other items; the generic form answers with a value.
    /// </summary>
    public interface IMessageHandler
    {
        void Handle(IMessageHandler source, MessageType messageType, params object[] messages);

        T Handle<T>(IMessageHandler source, MessageType messageType, params object[] messages);
    }
}
