namespace LormeNix.ModeledTruss.DescriptiveTruss
{
    /// <summary>
    /// Converts DescriptiveCreationMethod enum values to LormeNix.Defaults.TrussCreationMethod enum values. The two enums should have
    /// identical values at this point.
    /// </summary>
    public static class TrussCreationMethodConverter
    {
        /// <summary>
        /// Converts DescriptiveCreationMethod enum values to LormeNix.Defaults.TrussCreationMethod enum values
        /// </summary>
        /// <param name="creationMethod">
        /// DescriptiveCreationMethod enum value to convert.
        /// </param>
        /// <returns>
        /// LormeNix.Defaults.TrussCreationMethod enum value corresponding to the passed DescriptiveCreationMethod enum value.
        /// </returns>
        public static LormeNix.Defaults.TrussCreationMethod ConvertToTrussCreationMethod(DescriptiveCreationMethod creationMethod)
        {
            // The four named methods map by name, so adding a member to either enum needs a new
            // case here.
            switch (creationMethod)
            {
                case DescriptiveCreationMethod.Detail:
                    return Defaults.TrussCreationMethod.Detail;
                case DescriptiveCreationMethod.Shape:
                    return Defaults.TrussCreationMethod.Shape;
                case DescriptiveCreationMethod.Template:
                    return Defaults.TrussCreationMethod.Template;
                case DescriptiveCreationMethod.Profile:
                    return Defaults.TrussCreationMethod.Profile;

                // An unmapped value becomes Shape without any error.
                default:
                    return Defaults.TrussCreationMethod.Shape;
            };
        }
    }
}
