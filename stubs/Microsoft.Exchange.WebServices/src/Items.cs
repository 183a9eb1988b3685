// Stand-in for the Exchange Web Services managed API: items, e-mail messages, their recipients,
// bodies and attachments (see ExchangeService.cs). A message is composed here; sending, saving,
// binding and loading need the server and are refused.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum BodyType
    {
        HTML,
        Text
    }

    public sealed class MessageBody
    {
        public MessageBody(BodyType bodyType, string text)
        {
            BodyType = bodyType;
            Text = text;
        }

        public BodyType BodyType { get; }

        public string Text { get; }
    }

    public sealed class ItemId
    {
        public ItemId(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        public string UniqueId { get; }
    }

    public sealed class ConversationId
    {
        public ConversationId(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        public string UniqueId { get; }
    }

    public class EmailAddress
    {
        public EmailAddress(string address) : this(null, address)
        {
        }

        public EmailAddress(string name, string address)
        {
            Name = name;
            Address = address;
        }

        public string Name { get; }

        public string Address { get; }
    }

    public sealed class EmailAddressCollection : IEnumerable<EmailAddress>
    {
        private readonly List<EmailAddress> _addresses = new List<EmailAddress>();

        public void Add(string smtpAddress)
        {
            _addresses.Add(new EmailAddress(smtpAddress));
        }

        public void AddRange(IEnumerable<string> smtpAddresses)
        {
            foreach (var address in smtpAddresses)
            {
                Add(address);
            }
        }

        public IEnumerator<EmailAddress> GetEnumerator()
        {
            return _addresses.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public abstract class Attachment
    {
        public string Name { get; protected set; }
    }

    /// <summary>A file attached to a message; one added here holds the file's bytes.</summary>
    public sealed class FileAttachment : Attachment
    {
        private readonly byte[] _content;

        internal FileAttachment(string name, byte[] content)
        {
            Name = name;
            _content = content;
        }

        /// <summary>Writes the attachment's content to a file.</summary>
        public void Load(string fileName)
        {
            File.WriteAllBytes(fileName, _content);
        }
    }

    public sealed class AttachmentCollection : IEnumerable<Attachment>
    {
        private readonly List<Attachment> _attachments = new List<Attachment>();

        public FileAttachment AddFileAttachment(string fileName)
        {
            var attachment = new FileAttachment(Path.GetFileName(fileName), File.ReadAllBytes(fileName));
            _attachments.Add(attachment);
            return attachment;
        }

        public IEnumerator<Attachment> GetEnumerator()
        {
            return _attachments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public abstract class Item
    {
        protected Item(ExchangeService service)
        {
            Service = service;
            Attachments = new AttachmentCollection();
        }

        public ExchangeService Service { get; }

        public ItemId Id { get; protected set; }

        public ConversationId ConversationId { get; protected set; }

        public string Subject { get; set; }

        public MessageBody Body { get; set; }

        public DateTime DateTimeReceived { get; protected set; }

        public AttachmentCollection Attachments { get; }

        public void Load(PropertySet propertySet)
        {
            Service.Refuse("Load of item " + Id?.UniqueId);
        }
    }

    public class EmailMessage : Item
    {
        public EmailMessage(ExchangeService service) : base(service)
        {
            ToRecipients = new EmailAddressCollection();
            CcRecipients = new EmailAddressCollection();
        }

        public EmailAddressCollection ToRecipients { get; }

        public EmailAddressCollection CcRecipients { get; }

        public EmailAddress From { get; protected set; }

        public bool IsRead { get; set; }

        public static EmailMessage Bind(ExchangeService service, string id, PropertySet propertySet)
        {
            service.Refuse("Bind to message " + id);
            return null;
        }

        public void Send()
        {
            Service.Refuse("Send of \"" + Subject + "\"");
        }

        public void SendAndSaveCopy()
        {
            Service.Refuse("SendAndSaveCopy of \"" + Subject + "\"");
        }

        /// <summary>A reply to this message, to its sender (and, for all, its other recipients).</summary>
        public ResponseMessage CreateReply(bool replyAll)
        {
            var reply = new ResponseMessage(this);
            if (From != null)
            {
                reply.ToRecipients.Add(From.Address);
            }

            if (replyAll)
            {
                reply.ToRecipients.AddRange(ToRecipients.Select(x => x.Address));
                reply.CcRecipients.AddRange(CcRecipients.Select(x => x.Address));
            }

            return reply;
        }
    }

    public sealed class ResponseMessage
    {
        private readonly EmailMessage _original;

        internal ResponseMessage(EmailMessage original)
        {
            _original = original;
            ToRecipients = new EmailAddressCollection();
            CcRecipients = new EmailAddressCollection();
        }

        public EmailAddressCollection ToRecipients { get; }

        public EmailAddressCollection CcRecipients { get; }

        public MessageBody Body { get; set; }

        /// <summary>Saves the reply as a draft on the server.</summary>
        public EmailMessage Save()
        {
            _original.Service.Refuse("Save of a reply to " + _original.Id?.UniqueId);
            return null;
        }

        public void SendAndSaveCopy()
        {
            _original.Service.Refuse("SendAndSaveCopy of a reply to " + _original.Id?.UniqueId);
        }
    }
}
