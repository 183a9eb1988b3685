using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Defines the base data contract for an Transfer Center data response.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class DataResponseBase : DataContractBase
    {
        /// <summary>
        /// Gets or sets the business validation messages.
        /// </summary>
        [DataMember]
        public List<string> BusinessValidationMessageList { get; set; }
    }
}
