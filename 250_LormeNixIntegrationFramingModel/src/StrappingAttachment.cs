namespace LormeNix.Integration.FramingModel
{
   public enum StrappingAttachment
    {
        /// <summary>
        /// Factory is 0, the default; None is not zero, so an uninitialized value means Factory,
        /// not None.
        /// </summary>
        Factory,
        FieldApplied,
        None,
        // Part 185: a shear panel's strapping applied over strapping or over sheathing (compared by
        // name with the panel's setting).
        Strapping,
        Sheathing
    }
}
