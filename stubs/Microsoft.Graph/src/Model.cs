// Stand-in for the Microsoft Graph client library (see GraphServiceClient.cs): the mail entities
// that part 136 reads and writes.
using System;
using System.Collections.Generic;

namespace Microsoft.Graph
{
    public enum BodyType
    {
        Text,
        Html
    }

    public class Entity
    {
        public string Id { get; set; }
    }

    public class User : Entity
    {
    }

    public class EmailAddress
    {
        public string Address { get; set; }

        public string Name { get; set; }
    }

    public class Recipient
    {
        public EmailAddress EmailAddress { get; set; }
    }

    public class ItemBody
    {
        public BodyType? ContentType { get; set; }

        public string Content { get; set; }
    }

    public class Message : Entity
    {
        public string Subject { get; set; }

        public ItemBody Body { get; set; }

        public Recipient From { get; set; }

        public IEnumerable<Recipient> ToRecipients { get; set; }

        public IEnumerable<Recipient> CcRecipients { get; set; }

        public bool? IsRead { get; set; }

        public bool? HasAttachments { get; set; }

        public string ConversationId { get; set; }

        public DateTimeOffset? ReceivedDateTime { get; set; }
    }

    public class Attachment : Entity
    {
        public string Name { get; set; }
    }

    public class FileAttachment : Attachment
    {
        public byte[] ContentBytes { get; set; }
    }
}
