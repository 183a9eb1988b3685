namespace Daldaren.ServiceInterfaces.Messages
{
    /// <summary>
    /// Makes the message of a message type that an entity or a member problem is given (part
    /// 204's walls and headers: a stud spacing over its span, overlapping headers, a header above
    /// the top plate).
    /// </summary>
    public static class MessageFactory
    {
        public static IMessage CreateMessage(MessageType type)
        {
            return new TypedMessage(type);
        }

        /// <summary>A message that carries its type alone.</summary>
        private sealed class TypedMessage : IMessage
        {
            public TypedMessage(MessageType type)
            {
                Type = type;
            }

            public MessageType Type { get; }
        }
    }
}
