using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Has an "ID" string member and a "Value" instance of <see cref="IdStringValuePair"/>.
    /// </summary>
    /// <remarks>
    /// Meant for storing a state's name and id.
    /// </remarks>
    [Serializable]
    [DataContract]
    public sealed class IdStateValuePair : IdValuePair<IdStringValuePair>
    {}
}
