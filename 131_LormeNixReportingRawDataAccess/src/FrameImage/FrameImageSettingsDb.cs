/*
 * Holds the type identifiers of the frame image settings store, and the list of them that each DAC
 * built over a DatabaseAccessor passes to its base.
 */
namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
    /// <summary>
    /// Only constants and a static array live here; there is no instance state.
    /// </summary>
    public class FrameImageSettingsDb
    {
        public const string FrameImageSettingsTypeId = "FrameImageSettings";
        public const string DiagramStyleTypeId = "FrameImageDiagramStyle";
        public const string DimensionSetTypeId = "FrameImageDimensionSet";
        public const string RemovedDimensionTypeId = "FrameImageRemovedDimension";
        public const string DimensionInstanceTypeId = "FrameImageDimensionInstance";
        public const string DimensionDefinitionTypeId = "FrameImageDimensionDefinition";
        public const string MemberTextStyleTypeId = "FrameImageMemberTextStyle";
        public const string MemberTypeTextStyleTypeId = "FrameImageMemberTypeTextStyle";
        public const string ColourSchemeTypeId = "FrameImageColourScheme";
        public const string ColourDefinitionTypeId = "FrameImageColourDefinition";
        public const string NamedColourTypeId = "FrameImageNamedColour";
        public const string LoggingOptionsTypeId = "FrameImageLoggingOptions";
        public const string ViewportDefinitionTypeId = "FrameImageViewportDefinition";

        /// <summary>
        /// All 13 type ids in one array. Each DAC constructor in these files that takes a
        /// DatabaseAccessor passes this array to its base. Several ids equal the table names used
        /// by the schemas, such as FrameImageMemberTextStyle, FrameImageMemberTypeTextStyle and
        /// FrameImageRemovedDimension. DimensionSetTypeId is also used to build the parent schema
        /// when removed dimensions are written.
        /// </summary>
        public static readonly string[] DataTypeNames = new string[] { FrameImageSettingsTypeId,
                                                                       DiagramStyleTypeId,
                                                                       DimensionSetTypeId,
                                                                       RemovedDimensionTypeId,
                                                                       DimensionInstanceTypeId,
                                                                       DimensionDefinitionTypeId,
                                                                       MemberTextStyleTypeId,
                                                                       MemberTypeTextStyleTypeId,
                                                                       ColourSchemeTypeId,
                                                                       ColourDefinitionTypeId,
                                                                       NamedColourTypeId,
                                                                       LoggingOptionsTypeId,
                                                                       ViewportDefinitionTypeId };
    }
}
