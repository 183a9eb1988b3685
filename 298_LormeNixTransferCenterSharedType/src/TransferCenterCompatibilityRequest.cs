using System;
using System.Runtime.Serialization;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Defines the data contract for and Transfer Center communications substems compatibility request.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class TransferCenterCompatibilityRequest : DataContractBase
    {
    }
}
