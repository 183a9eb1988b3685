namespace Daldaren.Shared.DisplayProperties
{
    // The tokens of the beam, multi-family beam and capping plate labels (part 307).
    public static partial class InternalLabelingConstants
    {
        public const string ReferenceUnitName = "%ReferenceUnitName%";
        public const string ObjectLabel = "%ObjectLabel%";
        public const string BaseUnitName = "%BaseUnitName%";
        public const string LevelFromReference = "%LevelFromReference%";
        public const string AssociatedBeam = "%AssociatedBeam%";
    }

    public static partial class ExternalLabelingConstants
    {
        public const string ReferenceUnitName = "<ReferenceUnitName>";
        public const string ObjectLabel = "<ObjectLabel>";
        public const string BaseUnitName = "<BaseUnitName>";
        public const string LevelFromReference = "<LevelFromReference>";
        public const string AssociatedBeam = "<AssociatedBeam>";
    }
}
