/*
 * Holds the saved state of a truss member and implements ITrussMember and IPiece. It reports its
 * own type through the Type property. Values arrive either through the parameterless constructor
 * plus setters, or all at once through the full constructor.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// A serializable container for the state of a <see cref="TrussMember"/> object.
    /// </summary>
    /// <remarks>This type is intended to be used by the serialization library only.</remarks>
    public sealed class TrussMember : ITrussMember, IPiece
    {
        #region Constructors

        public TrussMember() { }

        /// <summary>
        /// Sets all six properties, including the private PFromToJntsSerializationLocation. This
        /// constructor is the only way code outside the class can give that property a value.
        /// </summary>
        public TrussMember(
            EndCutTypeEnum? endCutType,
            PosiInfo posi,
            Member overlapsPosi,
            int? whichEnd,
            bool? trimmableEnd,
            List<int?> pFromToJntsSerializationLocation)
        {
            EndCutType = endCutType;
            Posi = posi;
            OverlapsPosi = overlapsPosi;
            WhichEnd = whichEnd;
            TrimmableEnd = trimmableEnd;
            PFromToJntsSerializationLocation = pFromToJntsSerializationLocation;
        }

        #endregion Constructors

        #region IPiece Implementation

        /// <summary>
        /// Returns typeof(TrussMember) for every instance, independent of any property values.
        /// </summary>
        public Type Type => typeof(TrussMember);

        #endregion IPiece Implementation

        #region Properties

        public EndCutTypeEnum? EndCutType { get; set; }
        public PosiInfo Posi { get; set; }
        public Member OverlapsPosi { get; set; }
        public int? WhichEnd { get; set; }
        public bool? TrimmableEnd { get; set; }
        /// <summary>
        /// This property is private, so code outside this class can neither read nor write it. Its
        /// element type is int?, so individual entries in the list may be null.
        /// </summary>
        private List<int?> PFromToJntsSerializationLocation { get; set; }

        #endregion Properties
    }
}
