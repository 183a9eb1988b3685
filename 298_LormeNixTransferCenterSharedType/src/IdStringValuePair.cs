using System;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Has an "ID" string member and a "Value" string member.
    /// </summary>
    /// <remarks>
    /// This has exactly the same members as <see cref="IdValuePair{T}"/> where <c>T</c> is
    /// <c>string</c>, but the normal "data contract" 
    /// includes the type. We cannot include the type here because then it fails to find the 
    /// corresponding ws method when executed. The ws method
    /// requires this object to not include the specific type it refers to
    /// (we cannot use interfaces since they give WCF fits).
    /// </remarks>
    [Serializable]
    [DataContract]
    public sealed class IdStringValuePair : IdValuePair<string>
    {
        /// <summary>
        /// Creates a clone from this instance.
        /// </summary>
        /// <returns>A new instance with the same members as this instance.</returns>
        public IdStringValuePair Clone()
        {
            // Makes a shallow copy with the same Id and Value references. Strings cannot be
            // changed, so the clone is independent in practice.
            return new IdStringValuePair()
            {
                Id = this.Id,
                Value = this.Value
            };
        }
    }
}
