using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Data request for requesting the schemes.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class SchemesRequest : DataRequestBase
    {}
}
