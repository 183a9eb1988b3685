using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Defines the data contract for an Transfer Center communications substems version compatibility response.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class TransferCenterCompatibilityResponse : DataResponseBase
    {
        #region Private Fields
        private bool _isCompatible;
        private Uri _installLocation;
        private string _systemMaintenanceMessage;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets whether the Transfer Center communications substems is compatible with the master service.
        /// </summary>
        [DataMember]
        public bool IsCompatible
        {
            get => _isCompatible;
            set => Set(ref _isCompatible, value);
        }

        /// <summary>
        /// Gets or sets the install location.
        /// </summary>
        [DataMember]
        public Uri InstallLocation
        {
            get => _installLocation;
            // A Uri is a reference type, so a new but equal Uri still raises a change; null stays
            // null here.
            set => SetObject(ref _installLocation, value);
        }

        /// <summary>
        /// Gets or sets the system maintenance message.
        /// </summary>
        [DataMember]
        public string SystemMaintenanceMessage
        {
            get => _systemMaintenanceMessage;
            set => Set(ref _systemMaintenanceMessage, value == null ? string.Empty : value);
        }
        #endregion

        #region Overrides of DataContractBase

        /// <summary>
        /// Only the message is reset; InstallLocation may stay null and IsCompatible starts false.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            SystemMaintenanceMessage = null;
        }
        #endregion
    }
}
