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
    }
}
