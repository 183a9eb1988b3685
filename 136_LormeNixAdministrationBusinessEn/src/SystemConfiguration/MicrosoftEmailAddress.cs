using Microsoft.Exchange.WebServices.Data;
using LormeNix.Administration.BusinessEntities;
using System.Linq;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    /// <summary>
    /// Represents an email address for Exchange or Microsoft Graph messages.
    /// </summary>
    public sealed class MicrosoftEmailAddress
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MicrosoftEmailAddress"/> class from an Exchange email address.
        /// </summary>
        /// <param name="emailAddress">The source Exchange email address.</param>
        public MicrosoftEmailAddress(EmailAddress emailAddress)
        {
            // Store the email address and name from the Exchange source.
            Address = emailAddress.Address;
            // Only Address and Name are copied, so the instance holds no reference back to the
            // Exchange object.
            Name = emailAddress.Name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicrosoftEmailAddress"/> class from a Graph email address.
        /// </summary>
        /// <param name="emailAddress">The source Graph email address.</param>
        public MicrosoftEmailAddress(Microsoft.Graph.EmailAddress emailAddress)
        {
            // Store the email address and name from the Graph source.
            Address = emailAddress.Address;
            // Graph and Exchange sources end up in the same two properties, so callers need not
            // know which service supplied the address.
            Name = emailAddress.Name;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="MicrosoftEmailAddress"/> class from being created.
        /// </summary>
        private MicrosoftEmailAddress() { }

        /// <summary>
        /// Retrieves the email address string.
        /// </summary>
        public string Address { get; }

        /// <summary>
        /// Retrieves the display name associated with the email address.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Represents an empty email address instance.
        /// </summary>
        public static readonly MicrosoftEmailAddress Empty = new MicrosoftEmailAddress();

        /// <summary>
        /// Converts the email address and name to a display string.
        /// </summary>
        /// <returns>A formatted display string containing the name and address.</returns>
        public string ToDisplayName()
        {
            // Check if the name is not empty to format the display string.
            if (!string.IsNullOrEmpty(Name))
            {
                // Format the display string as "Name <Address>".
                return Name + " <" + Address + ">";
            }
            // Otherwise, return the raw address or an empty string.
            return Address ?? "";
        }
    }
}
