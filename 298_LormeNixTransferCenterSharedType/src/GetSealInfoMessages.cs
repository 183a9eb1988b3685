/*
 * A request and response pair for fetching seal information by a reference number. Both setters
 * replace null, the request's with an empty string and the response's with a new SealInfo.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public sealed class GetSealInfoRequest : DataContractBase
    {
        private string _referenceNumber;

        [DataMember]
        public string ReferenceNumber
        {
            get { return _referenceNumber; }
            set { Set(ref _referenceNumber, value ?? string.Empty); }
        }

        protected override void Init()
        {
            base.Init();
            ReferenceNumber = null;
        }
    }

    [Serializable]
    [DataContract]
    public sealed class GetSealInfoResponse : DataResponseBase
    {
        private SealInfo _sealInfo;

        [DataMember]
        public SealInfo SealInfo
        {
            get { return _sealInfo; }
            set { SetObject(ref _sealInfo, value ?? new SealInfo()); }
        }

        /// <summary>
        /// Assigning null makes the setter create a fresh SealInfo, so the response holds an object
        /// to fill rather than a null.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            SealInfo = null;
        }
    }
}
