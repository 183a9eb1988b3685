/*
 * Gathers the element and attribute names used to read and write the frame settings XML document,
 * along with fixed entity IDs and the data-access profile of each frame settings object type. Most
 * names come in pairs: a plural tag for a collection element and a singular tag for each entry in
 * it, while the shared Id, Name, Description and IsUserDefined names are declared further down.
 * The string and integer members are compile-time constants, so other assemblies get their values
 * copied in and must be rebuilt after a change. The Guid and profile members are static read-only
 * fields, set once when the class is first initialized.
 */
using System;
using System.Xml.Serialization;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess
{
    /// <summary>
    /// Defines well known tag names and ID values for Frame Image settings entities
    /// </summary>
    public static class FrameImageConstants
    {
        /// <summary>
        /// RootSettingsXmlTag names the document's root element, and RootStructureVesrionAttrib
        /// names the attribute that holds the structure version.
        /// </summary>
        public const string RootSettingsXmlTag = "FrameSettings";
        public const string RootStructureVesrionAttrib = "Version";
        public const int CurrentFrameSettingsStructureVersion = 10; // Current structure version of the Frame Settings XML document.

        public const string NamedColoursXmlTag = "NamedColours";
        public const string NamedColourXmlTag = "NamedColour";

        public const string ColourSchemesXmlTag = "ColourSchemes";
        public const string ColourSchemeXmlTag = "ColourScheme";
        /// <summary>
        /// This has the same "Id" text as ColourDefinitionIdXmlAttrib, RemovedDimensionIdXmlAttrib,
        /// EntityIdXmlAttrib and PropertyNameXmlAttrib, but each is a separate constant, so editing
        /// one leaves the others unchanged.
        /// </summary>
        public const string ColourIdXmlAttrib = "Id";

        public const string ColourDefinitionsXmlTag = "EntityColours";
        public const string ColourDefinitionXmlTag = "EntityColour";
        public const string ColourDefinitionIdXmlAttrib = "Id";

        public const string MemberTextStylesXmlTag = "MemberTextStyles";
        public const string MemberTextStyleXmlTag = "MemberTextStyle";

        public const string MemberTypeStylesXmlTag = "MemberTypeStyles";
        public const string MemberTypeTextStyleXmlTag = "MemberTypeTextStyle";
        public const string MemberTypeXmlAttrib = "MemberType";
        public const string MemberTypeSpecializationXmlAttrib = "MemberTypeSpecialization";

        public const string DimensionDefinitionsXmlTag = "DimensionDefinitions";
        public const string DimensionDefinitionXmlTag = "DimensionDefinition";

        public const string DimensionPointsXmlTag = "DimensionPoints";
        public const string DimensionPointXmlTag = "DimensionPoint";

        public const string DiagramStylesXmlTag = "DiagramStyles";
        public const string DiagramStyleXmlTag = "DiagramStyle";
        public const string DiagramStyleParentStyleXmlTag = "ParentStyle";
        public const string DiagramStyleStylePropertiesXmlTag = "StyleProperties";

        /// <summary>
        /// The Guid is parsed from its string once, during type initialization. A malformed literal
        /// would make the Guid constructor throw, and then the whole class would fail to
        /// initialize, including its unrelated members.
        /// </summary>
        public static readonly Guid DefaultDimensionDefinitionId = new Guid("2DF69B9D-8E2C-4640-A4CA-8717FC44918C");

        public const string DimensionSetsXmlTag = "DimensionSets";
        public const string DimensionSetXmlTag = "DimensionSet";
        public const string DimensionSetSetTypeXmlAttrib = "SetType";
        public const string DimensionSetTrussTypeXmlTag = "TrussType";
        public const string DimensionSetTrussAppXmlTag = "TrussApplication";
        public const string DimensionSetTrussPartXmlTag = "PartId";

        public const string DimensionInstancesXmlTag = "Dimensions";
        public const string DimensionInstanceXmlTag = "DimensionInstance";
        public const string DimensionInstanceDimensionIdXmlTag = "DefinitionId";

        public const string RemovedDimensionsXmlTag = "RemovedDimensions";
        public const string RemovedDimensionXmlTag = "RemovedDimension";
        public const string RemovedDimensionIdXmlAttrib = "Id";

        public const string ViewportDefinitionsXmlTag = "ViewportDefinitions";
        public const string ViewportDefinitionXmlTag = "ViewportDefinition";
        public const string ViewportDefinitionDiagramStyleIdTag = "StyleId";

        public const string EntityIdXmlAttrib = "Id";
        public const string EntityNameXmlTag = "Name";
        public const string EntityDescriptionXmlTag = "Description";
        public const string EntityIsUserDefinedXmlTag = "IsUserDefined";

        /// <summary>
        /// PropertyNameXmlAttrib holds "Id", so a property's name attribute has the same text as an
        /// entity's ID attribute.
        /// </summary>
        public const string PropertyValueXmlTag = "Property";
        public const string PropertyNameXmlAttrib = "Id";

        public const string LoggingOptionsXmlTag = "LoggingOptions";

        /// <summary>
        /// Like DefaultDimensionDefinitionId, this is parsed once when the class is initialized.
        /// </summary>
        public static readonly Guid DefaultDiagramStyleId = new Guid("0D4CA3D1-C2E9-4870-87F5-DC398B44B02A");

        /// <summary>
        /// These two are property names rather than XML names, and their text matches the singular
        /// tags MemberTextStyleXmlTag and ColourSchemeXmlTag.
        /// </summary>
        public const string MemberTextStyleIdPropertyName = "MemberTextStyle";
        public const string ColourSchemeIdPropertyName = "ColourScheme";

        /// <summary>
        /// The value is taken from LoggingOptionsObjectDac instead of being declared here, so that
        /// class is the one place the ID is defined.
        /// </summary>
        public static readonly Guid LormeNixLoggingOptionsId = LoggingOptionsObjectDac.LormeNixOptionsId;

        /// <summary>
        /// Each profile field reads its object type's Descriptor.Profile when this class is
        /// initialized, which also triggers that object type's own static initialization. The field
        /// then keeps whatever value was read at that moment.
        /// </summary>
        public static readonly DacProfile DiagramStyleObjectProfile = DiagramStyleObjectDac.Descriptor.Profile;
        public static readonly DacProfile DimensionSetObjectProfile = DimensionSetObjectDac.Descriptor.Profile;
        public static readonly DacProfile DimensionInstanceObjectProfile = DimensionInstanceObjectDac.Descriptor.Profile;
        public static readonly DacProfile RemovedDimensionObjectProfile = RemovedDimensionObjectDac.Descriptor.Profile;
        public static readonly DacProfile NamedColourObjectProfile = NamedColourObjectDac.Descriptor.Profile; 
        public static readonly DacProfile ColourSchemeObjectProfile = ColourSchemeObjectDac.Descriptor.Profile;
        public static readonly DacProfile ColourDefinitionObjectProfile = ColourDefinitionObjectDac.Descriptor.Profile;
        public static readonly DacProfile MemberTextStyleObjectProfile = MemberTextStyleObjectDac.Descriptor.Profile;
        public static readonly DacProfile MemberTypeStyleObjectProfile = MemberTypeStyleObjectDac.Descriptor.Profile;
        public static readonly DacProfile DimensionDefinitionObjectProfile = DimensionDefinitionObjectDac.Descriptor.Profile;
        public static readonly DacProfile LoggingOptionsObjectProfile = LoggingOptionsObjectDac.Descriptor.Profile;
        public static readonly DacProfile ViewportDefinitionObjectProfile = ViewportDefinitionObjectDac.Descriptor.Profile;
    }


}
