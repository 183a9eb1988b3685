using System;
using System.Runtime.Serialization;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// UpdateDeliveryAddressResponse
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class UpdateDeliveryAddressResponse : DataResponseBase
    {
    }
}
