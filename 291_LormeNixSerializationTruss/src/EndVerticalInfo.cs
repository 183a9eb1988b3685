namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Encapsulates all the information needed to define how a system created end vertical should be placed
    /// </summary>
    public sealed class EndVerticalInfo
    {
        /// <summary>
        /// Instantiate a new instance of <see cref="EndVerticalInfo"/>
        /// </summary>
        public EndVerticalInfo()
        {
        }

        /// <summary>
        /// Instantiate a new instance of <see cref="EndVerticalInfo"/>
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="reference"></param>
        public EndVerticalInfo(float? offset, OffsetReference? reference)
        {
            // The offset is meaningful only together with the reference, which states how the
            // offset is applied; an offset without a reference leaves the placement ambiguous.
            this.Offset = offset;
            this.Reference = reference;
        }

        /// <summary>
        /// Gets or sets the value used to adjust the horizontal placement of the system created vertical
        /// </summary>
        public float? Offset { get; set; }

        /// <summary>
        /// Gets or sets the type (action) to use in conjunction with the offset property when adjusting the horizontal placement of the system created vertical
        /// </summary>
        public OffsetReference? Reference { get; set; }
    }
}
