using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using System;
using System.Runtime.InteropServices;
namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    [PersistentlySerializable]
    [Guid("4AA9976D-04E0-4A31-A905-9D9D4827E5D8")]
    public sealed class MessengerServiceSettings : CacheableEntity
    {
        /// <summary>
        /// The type's own Guid attribute gives a fixed identity to the base class. Every instance
        /// of these settings shares that one identity.
        /// </summary>
        public MessengerServiceSettings()
            : base(typeof(MessengerServiceSettings).GUID)
        {
        }

        private string _serviceHostName;
		/// <summary>
		/// Gets or sets the name of the service host.
		/// </summary>
		/// <value>The name of the service host.</value>
		public string ServiceHostName
        {
            get { return _serviceHostName; }
            // Blank or whitespace input is stored as null and other input is trimmed. For example,
            // "  " becomes null and " host " becomes "host".
            set { Set(ref _serviceHostName, NullIfEmptyTrimmed(value)); }
        }

        private int _servicePort;
		/// <summary>
		/// Gets or sets the service port.
		/// </summary>
		/// <value>The service port.</value>
		public int ServicePort
        {
            get { return _servicePort; }
            set { Set(ref _servicePort, value); }
        }
        private string _certSubjectName;
		/// <summary>
		/// Gets or sets the name of the Certificate subject name.
		/// </summary>
		/// <value>The name of the certsubject.</value>
		public string CertSubjectName
        {
            get { return _certSubjectName; }
            set { Set(ref _certSubjectName, NullIfEmptyTrimmed(value)); }
        }

        /// <summary>
        /// Normalises text so that callers only need to test for null. Null, empty and
        /// whitespace-only input all give null.
        /// </summary>
        private string NullIfEmptyTrimmed(string value)
        {
            value = value?.Trim();

            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
