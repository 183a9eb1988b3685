using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Defines the data contract for an Transfer Center user option collection request.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class UserOptionCollectionRequest : DataRequestBase
    {
    }
}
