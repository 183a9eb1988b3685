using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.IntegrationMessaging.Endpoints;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity
{
    /// <summary>
    /// This fixed GUID is also the entity id passed to the base constructor, so changing it would
    /// orphan the stored settings record.
    /// </summary>
    [PersistentlySerializable]
    [Guid("8BAC1F05-1EAB-49FC-973F-24CCDF707EC1")]
    public sealed class BusConfigurationSettings : CacheableEntity
    {
        #region Fields

        private string _suiteQueueHumanReadableIdentifier = string.Empty;
        private BrokerType _brokerType;
        private string _brokerAddress = string.Empty;
        private string _userName = string.Empty;
        private string _password = string.Empty;
        private string _vhost = string.Empty;
        private string _sslServerName = string.Empty;
        private string _sslCertPath = string.Empty;
        private string _sslCertPassword = string.Empty;
        private string _sslCertSubjectName = string.Empty;
        private string _azureConnectionString = string.Empty;
        private string _certificatePayloadString = string.Empty;
        private string _certificatePassword = string.Empty;
        private Guid _suiteQueueUniqueIdentifier;
        private int _port;
        private bool _isDisabled;
        private bool _sslEnabled;
        private int _sslAuthenticationDevice;

        #endregion

        #region Constructor

        /// <summary>
        /// Every instance shares the same id, which is what makes this a single global settings
        /// record.
        /// </summary>
        public BusConfigurationSettings()
            : base(typeof(BusConfigurationSettings).GUID)
        {

        }

        #endregion

        #region Properties

        [DefaultValue("")]
        public string SuiteQueueHumanReadableIdentifier
        {
            get { return _suiteQueueHumanReadableIdentifier; }
            // Spaces are removed and null becomes empty, so "Line 1" is stored as "Line1"; the
            // value is used in the queue name.
            set { _suiteQueueHumanReadableIdentifier = value?.Replace(" ", string.Empty) ?? string.Empty; }
        }

        /// <summary>
        /// Has no DefaultValue attribute and starts as Guid.Empty; freshly created defaults get a
        /// new GUID.
        /// </summary>
        public Guid SuiteQueueUniqueIdentifier
        {
            get { return _suiteQueueUniqueIdentifier; }
            set { _suiteQueueUniqueIdentifier = value; }
        }

        [DefaultValue(default(BrokerType))]
        public BrokerType BrokerType
        {
            get { return _brokerType; }
            set { _brokerType = value; }
        }

        [DefaultValue("")]
        public string BrokerAddress
        {
            get { return _brokerAddress; }
            set { _brokerAddress = value ?? string.Empty; }
        }

        [DefaultValue(0)]
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        [DefaultValue("")]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value ?? string.Empty; }
        }

        [DefaultValue("")]
        public string Password
        {
            get { return _password; }
            set { _password = value ?? string.Empty; }
        }

        /// <summary>
        /// Combines both identifiers as "&lt;readable&gt;_&lt;guid&gt;", for example "Line1_"
        /// followed by the GUID; with an empty readable part it begins with "_".
        /// </summary>
        public string SuiteQueueIdentifier
        {
            get { return $"{SuiteQueueHumanReadableIdentifier}_{SuiteQueueUniqueIdentifier}"; }
        }

        [DefaultValue(false)]
        public bool IsDisabled
        {
            get { return _isDisabled; }
            set { _isDisabled = value; }
        }

        [DefaultValue("")]
        public string VHost
        {
            get { return _vhost; }
            set { _vhost = value ?? string.Empty; }
        }

        [DefaultValue(false)]
        public bool SslEnabled
        {
            get { return _sslEnabled; }
            set { _sslEnabled = value; }
        }

        /// <summary>
        /// Kept as an int here and cast to the SslAuthenticationDevice enum when the bus
        /// configuration is built.
        /// </summary>
        [DefaultValue(0)]
        public int SslAuthenticationDevice
        {
            get { return _sslAuthenticationDevice; }
            set { _sslAuthenticationDevice = value; }
        }

        [DefaultValue("")]
        public string SslServerName
        {
            get { return _sslServerName; }
            set { _sslServerName = value ?? string.Empty; }
        }

        [DefaultValue("")]
        public string SslCertSubjectName
        {
            get { return _sslCertSubjectName; }
            set { _sslCertSubjectName = value ?? string.Empty; }
        }

        [DefaultValue("")]
        public string SslCertPath
        {
            get { return _sslCertPath; }
            set { _sslCertPath = value ?? string.Empty; }
        }

        [DefaultValue("")]
        public string SslCertPassword
        {
            get { return _sslCertPassword; }
            set { _sslCertPassword = value ?? string.Empty; }
        }

        [DefaultValue("")]
        public string AzureConnectionString
        {
            get { return _azureConnectionString; }
            set { _azureConnectionString = value ?? string.Empty; }
        }

        [DefaultValue("")]
        public string CertificatePayloadString
        {
            get { return _certificatePayloadString; }
            set { _certificatePayloadString = value ?? string.Empty; }
        }

        [DefaultValue("")]
        public string CertificatePassword
        {
            get { return _certificatePassword; }
            set { _certificatePassword = value ?? string.Empty; }
        }

        #endregion
    }
}
