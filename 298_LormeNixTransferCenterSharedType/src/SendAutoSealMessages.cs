/*
 * A request and response for an automatic seal submission: the request carries an AutoSealInfo and
 * the response a tracking number string. Both setters replace null, so after Init the request
 * holds a new AutoSealInfo and the response an empty string.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public sealed class SendAutoSealRequest : DataContractBase
    {
        private AutoSealInfo _autoSealInformation;

        [DataMember]
        public AutoSealInfo AutoSealInformation
        {
            get { return _autoSealInformation; }
            set { SetObject(ref _autoSealInformation, value ?? new AutoSealInfo()); }
        }

        protected override void Init()
        {
            base.Init();
            AutoSealInformation = null;
        }
    }

    [Serializable]
    [DataContract]
    public sealed class SendAutoSealResponse : DataResponseBase
    {
        /// <summary>
        /// Holds an empty string rather than null when no number was set, so callers can test for
        /// an empty string.
        /// </summary>
        private string _trackingNumber;

        [DataMember]
        public string TrackingNumber
        {
            get { return _trackingNumber; }
            set { Set(ref _trackingNumber, value ?? string.Empty); }
        }

        protected override void Init()
        {
            base.Init();
            TrackingNumber = null;
        }
    }
}
