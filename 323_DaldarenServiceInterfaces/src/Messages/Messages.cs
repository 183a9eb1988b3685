using System.Collections.Generic;
using System.Linq;

namespace Daldaren.ServiceInterfaces.Messages
{
    /// <summary>
    /// How grave an engineering message is.
    /// </summary>
    public enum Severity
    {
        Error,
        Warning
    }

    /// <summary>
    /// The process that raised a message, so that a process can find and clear its own.
    /// </summary>
    public enum MessageOrigin
    {
        AnalysisAndDesign,
        LoadDistributionChecks,
        // The members' own structure checks (part 004's outlookers, part 204's headers).
        StructureChecks,
        // Part 204: the messages of the posting (the wall's loads put on its members).
        Posting
    }

    /// <summary>
    /// The suite's own message types.
    /// </summary>
    public enum MessageTypeID
    {
        LoadSupportCheckNoDistribution,
        LoadSupportCheckExtendingBeyondOutline,
        // A member with too few bearings of full length, and one that runs too far past its last
        // bearing.
        BearingCountCheck,
        CantileverCheck,
        // Part 204: a header above the top plate, and headers that overlap.
        HeaderAboveTopPlate,
        HeadersOverlap,
        // Part 204: a wall whose studs are spaced further apart than its settings allow (the
        // wall's own check; part 204 reads the ids as InternalMessageID).
        WallStudSpacingOverspanMessageTypeID,
        // Part 134: a member whose analysis did not solve (the analyzer refused it).
        AnalysisNotSolved
    }

    /// <summary>
    /// A kind of message: its id, the process that raises it and its severity. Two types are
    /// equal when their ids are.
    /// </summary>
    public class MessageType
    {
        public MessageType(MessageTypeID id, MessageOrigin origin, Severity severity)
        {
            ID = id;
            Origin = origin;
            Severity = severity;
        }

        public MessageTypeID ID { get; }

        public MessageOrigin Origin { get; }

        public Severity Severity { get; }

        public override bool Equals(object obj) => obj is MessageType other && other.ID == ID;

        public override int GetHashCode() => ID.GetHashCode();
    }

    /// <summary>
    /// The message types of the suite's own checks, each with the process that raises it.
    /// </summary>
    public class InternalMessageType : MessageType
    {
        private InternalMessageType(MessageTypeID id, MessageOrigin origin, Severity severity)
            : base(id, origin, severity)
        {
        }

        public static InternalMessageType Create(MessageTypeID id)
        {
            switch (id)
            {
                case MessageTypeID.LoadSupportCheckNoDistribution:
                case MessageTypeID.LoadSupportCheckExtendingBeyondOutline:
                    return new InternalMessageType(id, MessageOrigin.LoadDistributionChecks, Severity.Error);
                case MessageTypeID.BearingCountCheck:
                case MessageTypeID.CantileverCheck:
                case MessageTypeID.WallStudSpacingOverspanMessageTypeID:
                    return new InternalMessageType(id, MessageOrigin.StructureChecks, Severity.Error);
                default:
                    return new InternalMessageType(id, MessageOrigin.AnalysisAndDesign, Severity.Error);
            }
        }
    }

    /// <summary>
    /// One message on an entity.
    /// </summary>
    public interface IMessage
    {
        MessageType Type { get; }
    }

    /// <summary>
    /// The messages of an entity or a member problem.
    /// </summary>
    public class MessageCollection : List<IMessage>
    {
        /// <summary>Removes every message (an entity's messages are reset so).</summary>
        public void RemoveAll()
        {
            Clear();
        }
    }

    /// <summary>
    /// Searches in a message collection.
    /// </summary>
    public static class MessageUtilities
    {
        public static bool Contains(MessageCollection messages, MessageOrigin origin)
        {
            return messages != null && messages.Any(m => m.Type.Origin == origin);
        }

        public static bool Contains(MessageCollection messages, MessageType type)
        {
            return messages != null && messages.Any(m => m.Type.Equals(type));
        }

        /// <summary>
        /// The messages of that severity (an empty collection for none).
        /// </summary>
        public static MessageCollection Find(MessageCollection messages, Severity severity)
        {
            MessageCollection found = new MessageCollection();
            if (messages != null)
                found.AddRange(messages.Where(m => m.Type != null && m.Type.Severity == severity));
            return found;
        }
    }
}
