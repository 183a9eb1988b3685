/*
 * Message contract whose two members travel as message headers: ReferenceNumber, stored as empty
 * when null, and the GetCombined flag.
 */
using System;
using System.ServiceModel;

namespace LormeNix.TransferCenter.SharedTypes.Search
{
    [Serializable]
    [MessageContract]
    public sealed class ArtifactsRequest : MessageContractBase
    {
        private string _referenceNumber;
        private bool _getCombined;

        [MessageHeader]
        public string ReferenceNumber
        {
            get { return _referenceNumber; }
            set { Set(ref _referenceNumber, value ?? string.Empty, nameof(ReferenceNumber)); }
        }
        
        [MessageHeader]
        public bool GetCombined { get => _getCombined; set => _getCombined = value; }

        #region Observable

        protected override void Init()
        {
            base.Init();

            ReferenceNumber = null;
        }

        #endregion Observable
    }
}
