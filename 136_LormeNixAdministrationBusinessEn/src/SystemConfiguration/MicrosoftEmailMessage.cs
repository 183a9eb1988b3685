using Microsoft.Exchange.WebServices.Data;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Infrastructure.BusinessEntities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    /// <summary>
    /// Wraps an Exchange or Graph email message for unified access within the application.
    /// </summary>
    public sealed class MicrosoftEmailMessage
    {
        /// <summary>
        /// Hold the source message instance.
        /// </summary>
        private readonly object _sourceMessage;

        /// <summary>
        /// Caches the lazily loaded body text.
        /// </summary>
        private readonly Lazy<string> _bodyText;

        /// <summary>
        /// Initializes a new instance of the <see cref="MicrosoftEmailMessage"/> class from an Exchange email message.
        /// </summary>
        /// <param name="emailMessage">The source Exchange email message.</param>
        public MicrosoftEmailMessage(EmailMessage emailMessage)
        {
            // A null message is rejected right away, because every line below reads from it.
            if (emailMessage == null) throw new NotSupportedException();

            _sourceMessage = emailMessage;

            IsOffice365 = false;

            // Exchange ids are objects, so their UniqueId strings are stored. This makes Exchange
            // and Graph ids compare the same way.
            ConversationId = emailMessage.ConversationId.UniqueId;
            Id = emailMessage.Id.UniqueId;
            _bodyText = new Lazy<string>(() =>
            {
                // The server is called only on the first read of Body, and the result is cached by
                // Lazy. The text body type is requested so that Body holds plain text for
                // Exchange.
                emailMessage.Load(new PropertySet(BasePropertySet.FirstClassProperties,
                    new PropertyDefinitionBase[] { ItemSchema.ConversationId, ItemSchema.Attachments })
                {
                    RequestedBodyType = BodyType.Text
                });
                return emailMessage.Body.Text;
            });
            Subject = emailMessage.Subject;
            Received = emailMessage.DateTimeReceived;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicrosoftEmailMessage"/> class from a Graph email message.
        /// </summary>
        /// <param name="message">The source Graph email message.</param>
        public MicrosoftEmailMessage(Microsoft.Graph.Message message)
        {
            _sourceMessage = message;
            IsOffice365 = true;

            ConversationId = message.ConversationId;
            Id = message.Id;
            // Graph content is returned in whatever body type the message was fetched with. No
            // extra request is made.
            _bodyText = new Lazy<string>(() =>
            {
                return message.Body.Content;
            });
            Subject = message.Subject;

            // A missing received time falls back to the local current time. Taking DateTime from
            // the offset value drops the offset.
            if (message.ReceivedDateTime != null)
                Received = message.ReceivedDateTime.Value.DateTime;
            else
                Received = DateTime.Now;
        }

        /// <summary>
        /// Retrieves a value indicating whether the message originated from Office 365.
        /// </summary>
        public bool IsOffice365 { get; }

        /// <summary>
        /// Retrieves the conversation group value.
        /// </summary>
        public string ConversationId { get; }

        /// <summary>
        /// Retrieves the unique identifier of the message.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Retrieves the body text of the message.
        /// </summary>
        public string Body => _bodyText.Value;

        /// <summary>
        /// Retrieves the subject line of the message.
        /// </summary>
        public string Subject { get; }

        /// <summary>
        /// Retrieves the sender email address.
        /// </summary>
        public MicrosoftEmailAddress From => GetFromEmailAddress();

        /// <summary>
        /// Retrieves the received timestamp.
        /// </summary>
        public DateTime Received { get; }

        /// <summary>
        /// Retrieves the CC recipient list.
        /// </summary>
        public IEnumerable<MicrosoftEmailAddress> CCRecipients => GetCCRecipients();

        /// <summary>
        /// Retrieves the To recipient list.
        /// </summary>
        public IEnumerable<MicrosoftEmailAddress> ToRecipients => GetToRecipients();

        /// <summary>
        /// Expose the source message instance.
        /// </summary>
        public object SourceMessage => _sourceMessage;

        /// <summary>
        /// Gets the sender email address for the source message.
        /// </summary>
        /// <returns>The sender email address.</returns>
        private MicrosoftEmailAddress GetFromEmailAddress()
        {
            // The type of the source message decides which service's fields are read. Each call to
            // From builds a new address object.
            if (_sourceMessage is EmailMessage exchangeEmail)
            {
                return new MicrosoftEmailAddress(exchangeEmail.From);
            }

            // If a Graph message has no sender, Empty is returned rather than null.
            if (_sourceMessage is Microsoft.Graph.Message graphEmail)
            {
                if (graphEmail.From?.EmailAddress != null)
                {
                    return new MicrosoftEmailAddress(graphEmail.From.EmailAddress);
                }
            }

            return MicrosoftEmailAddress.Empty;
        }

        /// <summary>
        /// Gets the CC recipient list for the source message.
        /// </summary>
        /// <returns>A sequence of CC recipient email addresses.</returns>
        private IEnumerable<MicrosoftEmailAddress> GetCCRecipients()
        {
            if (_sourceMessage is EmailMessage exchangeEmail)
            {
                // Select is deferred, so wrappers are built again on each enumeration and reflect
                // the source list at that time.
                return exchangeEmail.CcRecipients.Select(x => new MicrosoftEmailAddress(x));
            }

            if (_sourceMessage is Microsoft.Graph.Message graphEmail)
            {
                return graphEmail.CcRecipients.Select(x => new MicrosoftEmailAddress(x.EmailAddress));
            }

            // Only reached if the source is neither type; the constructors always store one of the
            // two.
            return Enumerable.Empty<MicrosoftEmailAddress>();
        }

        /// <summary>
        /// Gets the To recipient list for the source message.
        /// </summary>
        /// <returns>A sequence of To recipient email addresses.</returns>
        private IEnumerable<MicrosoftEmailAddress> GetToRecipients()
        {
            if (_sourceMessage is EmailMessage exchangeEmail)
            {
                return exchangeEmail.ToRecipients.Select(x => new MicrosoftEmailAddress(x));
            }

            if (_sourceMessage is Microsoft.Graph.Message graphEmail)
            {
                return graphEmail.ToRecipients.Select(x => new MicrosoftEmailAddress(x.EmailAddress));
            }

            return Enumerable.Empty<MicrosoftEmailAddress>();
        }
    }
}
