/*
 * Request contract with no members of its own beyond DataRequestBase.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public sealed class UserOptionsRequest : DataRequestBase
    {
    }
}
