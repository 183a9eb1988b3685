/*
 * Links a joint to a member, with an optional ratio.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type of VerticalTransferItem
    /// </summary>
    public sealed class VerticalTransferItem
    {
        #region Properties

        public EngrJoint Node { get; set; }
        public Member Mbr { get; set; }
        public float? Ratio { get; set; }

        #endregion Properties

        #region Constructors

        public VerticalTransferItem() { }

        /// <summary>
        /// Stores all three arguments unchanged; a null ratio stays null.
        /// </summary>
        public VerticalTransferItem(
            EngrJoint node,
            Member mbr,
            float? ratio)
        {
            Node = node;
            Mbr = mbr;
            Ratio = ratio;
        }

        #endregion Constructors
    }
}
