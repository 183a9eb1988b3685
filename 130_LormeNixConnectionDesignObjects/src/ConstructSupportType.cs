namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// ConstructSupportType describes the support space of a construct.
    /// </summary>
    public enum ConstructSupportType
    {
        /// <summary>
        /// None describes that there is no support applied during design.
        /// </summary>
        None,
        /// <summary>
        /// SupportingUsingHanger describes that the construct is supporting
        /// another one using a hanger.
        /// </summary>
        SupportingUsingHanger,
        /// <summary>
        /// SupportingUsingHoldDown describes that the construct is supporting
        /// another one using a hold down.
        /// </summary>
        SupportingUsingHoldDown,
        /// <summary>
        /// SupportedByHanger describes that the construct is supported
        /// by another one using a hanger.
        /// </summary>
        SupportedByHanger,
        /// <summary>
        /// SupportedByHoldDown describes that the construct is supported
        /// by another one using a hold down.
        /// </summary>
        SupportedByHoldDown,
        /// <summary>
        /// Last describes the last type when the construct is supporting
        /// another one using a hold down.
        /// </summary>
        Last
    }
}
