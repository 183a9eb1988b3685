namespace LormeNix.Administration.BusinessEntities.Scheduling
{
    /// <summary>
    /// Specifies how Unit Size is calculated.
    /// </summary>
    public enum SchedulingUnitSizeCalculationType
    {
        /// <summary>
		/// Unit Size was calculated using SchedulingUnitSizeType instructions.
		/// </summary>
		Automatic,
		/// <summary>
		/// Unit Size was manually set.
		/// </summary>
		Overridden,
        /// <summary>
        /// Unit Size was set from an external system.
        /// </summary>
        ExternallyControlled,
        Additional,
        Minimum,
        Override
    }
}
