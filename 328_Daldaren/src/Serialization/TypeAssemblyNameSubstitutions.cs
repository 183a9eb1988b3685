/*
 * Keeps one process-wide table that pairs full type-name strings with short component names such
 * as Shared, ServiceManager or LormeNix.BuildingCode.NorthAmerica. The static constructor fills
 * the table once, before the class is first used, and the TypeNames property hands out that same
 * table to every caller. A lookup succeeds only when the whole key string matches exactly. Nested
 * types are written with a plus sign between outer and inner names, and an array is written with a
 * trailing pair of brackets. A name that is not listed gives null from the Hashtable indexer, so
 * callers must handle the miss themselves.
 */
namespace Daldaren.Serialization
{
    using System.Collections;

    /// <summary>
    /// Has no instance state; everything goes through the static field and the static TypeNames
    /// property, so creating an instance gives a caller nothing extra.
    /// </summary>
    public class TypeAssemblyNameSubstitutions
    {
        /// <summary>
        /// The table is non-generic, so keys and values are stored as object and callers must cast
        /// a found value back to string. The field initializer runs before the static constructor
        /// body, so the table already exists when the first Add call runs.
        /// </summary>
        private static Hashtable names = new Hashtable();

        /// <summary>
        /// Runs once per application domain, before the first access to TypeNames. If any Add call
        /// here throws, the class fails to initialise, and every later use of it raises
        /// TypeInitializationException.
        /// </summary>
        static TypeAssemblyNameSubstitutions()
        {
            // Each Add call pairs one key, a full type name, with one value, the component name
            // returned for it. Hashtable.Add throws ArgumentException when the key is already
            // present, so a repeated key anywhere in this constructor stops initialisation. Search
            // for an existing key before adding a line.
            names.Add("Daldaren.Entity.SectionCutLineID","ServiceInterfaces");
            // The plus sign joins an outer type to a type nested inside it, as in reflection full
            // names, so this key names Offset nested in OuterPlateJobProperties. The same text
            // with a dot in place of the plus sign is a different string and would not match.
            names.Add("Daldaren.Shared.DisplayProperties.OuterPlateJobProperties+Offset","PropertiesCommonWall");
            // Many keys share one value. The table maps many type names to one component and never
            // the reverse, so it cannot be used to list the types that belong to a component.
            names.Add("Daldaren.Shared.DisplayProperties.OffsetMethods","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.ElevationReferenceStyles","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.Attachment","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.FloorContainerProperties+ContainerType","Shared");
            // This key uses the Lormenix spelling rather than LormeNix, and with case-sensitive
            // matching the two spellings never match each other.
            names.Add("Lormenix.Design.MaterialDesignStatus","DesignInterface");
            // MaterialDesignStatus appears under two different namespaces, and both keys give
            // DesignInterface. Each spelling of the full name needs its own entry because no part
            // of a key is matched separately.
            names.Add("Daldaren.Materials.MaterialDesignStatus","DesignInterface");
            // This line and the ply entries after it, up to and including
            // OuterStudProperties+AllowedFreeEndPly, all map to Utilities. They share no pattern
            // matching, so each new ply type needs its own line.
            names.Add("Daldaren.Shared.DisplayProperties.StudPly","Utilities");
            names.Add("Daldaren.Shared.DisplayProperties.NailingStudPly","Utilities");
            names.Add("Daldaren.Shared.DisplayProperties.PlyOfJoiningStud","Utilities");
            names.Add("Daldaren.Shared.DisplayProperties.PlyOfEdgeStud","Utilities");
            names.Add("Daldaren.Shared.DisplayProperties.CommonStudPly","Utilities");
            names.Add("Daldaren.Shared.DisplayProperties.AdditionalPliesForMatchPlus","Utilities");
            names.Add("Daldaren.Shared.DisplayProperties.SlopedPitchBreakPly","Utilities");
            names.Add("Daldaren.Shared.DisplayProperties.PlatePly","Utilities");
            names.Add("Daldaren.Shared.DisplayProperties.HeaderPlatePly","Utilities");
            names.Add("Daldaren.Shared.DisplayProperties.OuterStudProperties+AllowedFreeEndPly","Utilities");
            // The outer SetdownInfo and each of its three nested types have their own keys. For
            // example, a lookup of Daldaren.Entity.SetdownInfo+SetdownChord finds PropertiesTruss.
            // A nested type not listed, such as SetdownInfo+Other, returns null even though its
            // outer type is present.
            names.Add("Daldaren.Entity.SetdownInfo","PropertiesTruss");
            names.Add("Daldaren.Entity.SetdownInfo+SetdownMethod","PropertiesTruss");
            names.Add("Daldaren.Entity.SetdownInfo+SetdownChord","PropertiesTruss");
            names.Add("Daldaren.Entity.SetdownInfo+ChordExtension","PropertiesTruss");
            // MemberType sits in a different namespace from the DisplayProperties enums around it
            // but maps to the same Shared value. The namespace in a key does not decide its value.
            names.Add("Daldaren.Member.MemberType","Shared");
            names.Add("Daldaren.Materials.CostMethod","Utilities");
            // MaterialData under EntityManager maps to ServiceInterfaces, the same value as the
            // SectionCutLineID entry at the top.
            names.Add("Daldaren.EntityManager.MaterialData","ServiceInterfaces");
            names.Add("Daldaren.Shared.DisplayProperties.SetdownType","PropertiesTruss");
            // The three EntityListOptions, EntityListColumn and EntityListColumnCollection entries
            // under the UI namespace all map to Shared, each by its own key.
            names.Add("Daldaren.UI.EntityListOptions","Shared");
            names.Add("Daldaren.UI.EntityListColumn","Shared");
            names.Add("Daldaren.UI.EntityListColumnCollection","Shared");
            // Values are matched as given. "LormeNix.DisplayProperties" here is one component
            // name, not a namespace plus a type.
            names.Add("Daldaren.Shared.DisplayProperties.StringPickerNode", "LormeNix.DisplayProperties");
            // The spacing between arguments differs from line to line but sits outside the string
            // literals, so it has no effect on any key or value.
            names.Add("Daldaren.Shared.DisplayProperties.RoofAccessoryContainerProperties", "PropertiesAccessory");
            names.Add("Daldaren.Entity.FloorDetailSymbol", "EntityFloorContainer");
            // LoadCaseType under Daldaren.Engineering maps to DesignInterface, while the
            // Daldaren.Engineering roof entries further down map to
            // LormeNix.BuildingCode.NorthAmerica.
            names.Add("Daldaren.Engineering.LoadCaseType", "DesignInterface");
            names.Add("Daldaren.ServiceInterfaces.Direction", "LormeNix.DisplayProperties");
            // A key may already sit in the namespace of its target component. The entry still
            // tells a reader which component to load that full name from, so it is kept alongside
            // the older Daldaren.ServiceInterfaces.Direction key above.
            names.Add("LormeNix.DisplayProperties.Direction","LormeNix.DisplayProperties");
            // This key is matched as the literal text
            // "Daldaren.ServiceInterfaces.DirectionDictionary<float>". The default Hashtable
            // comparer uses ordinary string equality, which is case-sensitive and does no
            // normalising. Only a lookup string with exactly these characters finds it.
            names.Add("Daldaren.ServiceInterfaces.DirectionDictionary<float>", "LormeNix.DisplayProperties");
            // Hashtable matches whole strings only. This key is not found by a lookup for the
            // generic DirectionDictionary key above, and that key is not found by a lookup for
            // this one.
            names.Add("Daldaren.ServiceInterfaces.DirectionDictionaryConsideration", "LormeNix.DisplayProperties");
            names.Add("Daldaren.Shared.DisplayProperties.DirectionalEnums", "LormeNix.DisplayProperties");
            names.Add("Daldaren.Shared.DisplayProperties.DirectionalFloats", "LormeNix.DisplayProperties");
            // LibraryContainerDescriptor sits directly under Daldaren.Shared, not under
            // DisplayProperties. A lookup that puts DisplayProperties into the name would miss it.
            names.Add("Daldaren.Shared.LibraryContainerDescriptor","LormeNix.DisplayProperties");
            // Placement nested in OutlookerFramingProperties maps to ServiceInterfaces; the
            // plus-sign form is the only key listed for it.
            names.Add("Daldaren.Shared.DisplayProperties.OutlookerFramingProperties+Placement", "ServiceInterfaces");
            // These two setup entries map to LormeNix.BuildingCode like the building-code group
            // below, but they are added before the group marker. The order of Add calls has no
            // effect on lookups.
            names.Add("Daldaren.Shared.DisplayProperties.EngineeringSetupProperties", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayEngineeringSetupProperties", "LormeNix.BuildingCode");

            // BC
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeProperties","LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BearingPlateStressProperties", "LormeNix.BuildingCode");
            // LoadingStandardProperties is keyed under ServiceInterfaces, not under
            // LoadingStandards, so only a name spelled with that namespace finds it.
            names.Add("Daldaren.ServiceInterfaces.LoadingStandardProperties","LormeNix.BuildingCode");
            // Many types here come as a plain and a Display-prefixed pair. Each name of a pair is
            // a separate key, so adding one half does not cover the other.
            names.Add("Daldaren.Shared.DisplayProperties.Loading.BattenMaterialsLoadingLibrary", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.DisplayBattenMaterialsLoadingLibrary", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.MaterialLoadingPropsCollection", "LormeNix.BuildingCode");
            // MaterialLoadingPropsCollection and MaterialLoadingProperties are each listed both
            // with and without the Loading segment in the namespace. Each spelling is its own key,
            // and both lead to LormeNix.BuildingCode.
            names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingPropsCollection", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties", "LormeNix.BuildingCode");
            // The six nested types of MaterialLoadingProperties are listed only under the
            // namespace without Loading. For example, a lookup of the Loading form with
            // +PropertyType appended returns null.
            names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+PropertyType", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+FixingMethod", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+RestraintMethod", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+RestraintMethodType", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+RestraintLocation", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+BattenEdge", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.MaterialLoadingProperties", "LormeNix.BuildingCode");
            // RegionGroundSnowLoadingProperties and its five nested region and category types each
            // have their own key, all giving LormeNix.BuildingCode.
            names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties+TerrainCategoryType", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties+GeneralRegionType", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties+SnowRegionType", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties+ExposureCategoryType", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties+RegionType", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.DisplayRegionGroundSnowLoadingProperties", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.DisplayGroundSnowLoadLocationProperties", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.DisplayGroundSnowLoadLocationPropsCollection", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.GroundSnowLoadLocationProperties", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.GroundSnowLoadLocationPropsCollection", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.DisplayLoadingCategoriesLibrary", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.LoadingCategoriesLibrary", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.LoadingCategoryProperties", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.LoadingCategoryPropsCollection", "LormeNix.BuildingCode");
            // This ASCE-namespace key sits in the general building-code group and maps to
            // LormeNix.BuildingCode, unlike the ASCE method and property entries in the NA group.
            names.Add("Daldaren.LoadingStandards.ASCE.NumberOfWindDirections", "LormeNix.BuildingCode");
            // NumberOfWindDirections is listed under two older namespaces, both pointing at
            // LormeNix.BuildingCode. Removing either one breaks the data saved under that name.
            names.Add("Daldaren.ServiceInterfaces.NumberOfWindDirections", "LormeNix.BuildingCode");
            // The wind load property and collection entries close the general group; both give
            // LormeNix.BuildingCode.
            names.Add("Daldaren.Shared.DisplayProperties.Loading.WindLoadPropsCollection", "LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.Loading.WindLoadProperties", "LormeNix.BuildingCode");

            // NA
            names.Add("Daldaren.ServiceInterfaces.NBCC.NBCCImportanceCategory", "LormeNix.BuildingCode.NorthAmerica");
            // Most NBCC types in this group go to LormeNix.BuildingCode.NorthAmerica, but this one
            // goes to LormeNix.BuildingCode. Each line is independent, so the target must be
            // checked per type rather than assumed from the group.
            names.Add("Daldaren.ServiceInterfaces.NBCC.CeilingType", "LormeNix.BuildingCode");
            names.Add("Daldaren.ServiceInterfaces.NBCC.RoofSurfaceType", "LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.ServiceInterfaces.NBCC.RoofExposureType", "LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.ServiceInterfaces.NBCC.OpeningConditions", "LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.ServiceInterfaces.NBCC.TerrainType", "LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.ServiceInterfaces.NBCC.WindConsiderationOptions", "LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodePropertiesNBCC","LormeNix.BuildingCode.NorthAmerica");
            // Each code year is its own type and its own key. A year not listed here, whether
            // earlier or later, returns null and is not matched to the nearest year.
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeNBCC1995","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeNBCC2005","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeNBCC2010","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeNBCC2015","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.Wind.WindClassification","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCLoadingStandardProperties","LormeNix.BuildingCode.NorthAmerica");
            // Part 4 and Part 9 standards list their Base types and each year type separately. A
            // type name only resolves if it is spelled out here, whatever its relation to the
            // other types.
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4CommercialLoadingStandardProperties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart9ResidentialLoadingStandardProperties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart9ResidentialLoadingStandardPropertiesBase","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart9ResidentialLoadingStandard2005Properties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart9ResidentialLoadingStandard2010Properties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart9ResidentialLoadingStandard2015Properties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4CommercialLoadingStandardPropertiesBase","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4CommercialLoadingStandard2005Properties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4CommercialLoadingStandard2010Properties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4CommercialLoadingStandard2015Properties","LormeNix.BuildingCode.NorthAmerica");

            // The farm standard has a single entry with no year-specific or Base variants listed.
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4FarmLoadingStandardProperties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.NBCCLoadingProperties", "LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.NBCC.LocationData","LormeNix.BuildingCode.NorthAmerica");
            // IBC and IRC code entries share this group and the NorthAmerica value with the NBCC
            // codes. Only the years listed, 2000 to 2015 for IBC and 2009 to 2015 for IRC,
            // resolve.
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodePropertiesIBC","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2000","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2003","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2006","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2009","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIRC2009","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2012","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIRC2012","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2015","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIRC2015","LormeNix.BuildingCode.NorthAmerica");
            // Most ASCE method, factor and classification entries from here on map to the
            // NorthAmerica value. The exception is noted on ExposureCategory below.
            names.Add("Daldaren.LoadingStandards.ASCE.SnowDesignMethod","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.WindLoadingMethod","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.MWFRSMethodTypes","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.CAndCMethodTypes","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.ImportanceFactor","LormeNix.BuildingCode.NorthAmerica");
            // ExposureCategory goes to LormeNix.BuildingCode, unlike most ASCE entries around it,
            // which go to the NorthAmerica component.
            names.Add("Daldaren.LoadingStandards.ASCE.ExposureCategory","LormeNix.BuildingCode");
            names.Add("Daldaren.LoadingStandards.ASCE.EnclosureClassification","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.BuildingRigidityClassification","LormeNix.BuildingCode.NorthAmerica");
            // The ASCE WindClassification key is separate from the NBCC Wind WindClassification
            // key above. Both give the NorthAmerica value, each by its own full name.
            names.Add("Daldaren.LoadingStandards.ASCE.WindClassification","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.ASCESnowClassification","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.WallBracingProjectType","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.ASCEProperties","LormeNix.BuildingCode.NorthAmerica");
            // The numbered ASCE property entries are each a distinct key, so one revision's key
            // does not resolve another revision's name.
            names.Add("Daldaren.LoadingStandards.ASCE.ASCE702WindBuildingCodeProperties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.ASCE702LoadingStandardProperties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.ASCELoadingStandardProperties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.ASCE702Properties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.ASCE705Properties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.ASCE710Properties","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.LoadingStandards.ASCE.WallBracingChecks","LormeNix.BuildingCode.NorthAmerica");
            // SeismicDesignCategory goes to LormeNix.BuildingCode, while SoilClassification just
            // below goes to the NorthAmerica component.
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.SeismicDesignCategory","LormeNix.BuildingCode");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.SoilClassification","LormeNix.BuildingCode.NorthAmerica");
            // These Daldaren.Engineering roof and snow factor types map to NorthAmerica, while
            // LoadCaseType in the same namespace maps to DesignInterface.
            names.Add("Daldaren.Engineering.RoofSurface","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Engineering.RainOnSnowSurcharge","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Engineering.RoofVentilation","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Engineering.RoofExposure","LormeNix.BuildingCode.NorthAmerica");
            names.Add("Daldaren.Engineering.ThermalFactor","LormeNix.BuildingCode.NorthAmerica");

            //ASNZS - Australian/New Zealand Country
            names.Add("Daldaren.LoadingStandards.ASNZS.ASNZSLoadingStandardProperties+ImportanceLevelType", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.ImportanceLevelType", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.ASNZSLoadingStandardProperties+DesignWorkingLifeType", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.DesignWorkingLifeType", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.BuildingClass","LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.FloatValueDisplay", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.ASNZSLoadingStandardProperties", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.ASLoadingStandardProperties", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.NZSLoadingStandardProperties", "LormeNix.BuildingCode.AsiaPacific");
            // The snow entries use a Snow sub-namespace. A name without that segment is a
            // different string and would return null.
            names.Add("Daldaren.LoadingStandards.ASNZS.Snow.ASNZSSnowLoadingProperties", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.Snow.ASSnowLoadingProperties", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.Snow.NZSSnowLoadingProperties", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.Wind.WindRegionType", "LormeNix.BuildingCode.AsiaPacific");
            // WindRegionType is keyed in two namespaces with two different targets: the ASNZS.Wind
            // form goes to AsiaPacific and this Loading form goes to LormeNix.BuildingCode. The
            // key decides the component, not the short type name.
            names.Add("Daldaren.Shared.DisplayProperties.Loading.WindRegionType","LormeNix.BuildingCode");
            // WindClassificationType under Loading maps to LormeNix.BuildingCode, separately from
            // the two WindClassification keys in the NA group.
            names.Add("Daldaren.Shared.DisplayProperties.Loading.WindClassificationType", "LormeNix.BuildingCode");
            // The ASNZS wind property and Display entries go to AsiaPacific, while the Loading
            // WindRegionType just above goes to LormeNix.BuildingCode.
            names.Add("Daldaren.LoadingStandards.ASNZS.Wind.ASNZSWindLoadingProperties", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.LoadingStandards.ASNZS.Wind.DisplayASNZSWindLoadingProperties", "LormeNix.BuildingCode.AsiaPacific");
            // The regional building code property entries close the group. BCA2011 is the only
            // year-specific AsiaPacific code listed.
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.ASNZSBuildingCodeProperties", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.ASBuildingCodeProperties", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeBCA2011", "LormeNix.BuildingCode.AsiaPacific");
            names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.NZSBuildingCodeProperties", "LormeNix.BuildingCode.AsiaPacific");

            // End BC

            names.Add("Daldaren.Shared.DisplayProperties.CuttingReportSettingsLibrary","ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayCuttingReportSettingsLibrary","ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.CuttingReportSettings","ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayCuttingReportSettings","ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.CuttingReportConsolidationSettings","ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayCuttingReportConsolidationSettings","ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.MemberTypeCuttingSettings","ServiceManager");
            // DimensionStyles is the only entry here that maps to PropertiesDimension.
            names.Add("Daldaren.Shared.DisplayProperties.DimensionStyles","PropertiesDimension");
            // SpacingMethods nested in LayinGableTrussProperties maps to ServiceInterfaces, while
            // the LayinGable label settings map to Shared. Types related by name can still map to
            // different components.
            names.Add("Daldaren.Shared.DisplayProperties.LayinGableTrussProperties+SpacingMethods","ServiceInterfaces");
            // Label settings come in plain, Restricted and Display forms, all mapping to Shared,
            // but not every truss kind has all three. For example,
            // CeilingJoistTrussLabelSettingsRestricted is not listed, so a lookup for it returns
            // null.
            names.Add("Daldaren.Shared.DisplayProperties.CommonTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.MonoTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.HipTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.HalfHipTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.FlatTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.ScissorTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DiagonalHipGirderTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.ValleyTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.JackOpenTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.JackClosedTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.JackPartialTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.PiggybackTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.PiggybackBaseTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.SpecialTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.RafterTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.CeilingJoistTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.PosiStrutRoofTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.HangingBeamTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.CaliforniaTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.AtticTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.BlockingTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.VergeSprocketLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.FloorTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.FloorTrussBlockingPanelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.PosiStrutFloorLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.LayinGableTrussLabelSettings", "Shared");
            // This Restricted entry comes before the Label Restricted marker. Hashtable keeps no
            // order, so where a line sits among the Add calls does not affect lookups.
            names.Add("Daldaren.Shared.DisplayProperties.FloorTrussLabelSettingsRestricted","Shared");
            //Label Restricted
            names.Add("Daldaren.Shared.DisplayProperties.PosiStrutLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.LayinGableTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.CommonTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.MonoTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.HipTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.HalfHipTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.FlatTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.ScissorTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DiagonalHipGirderTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.ValleyTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.JackOpenTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.JackClosedTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.JackPartialTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.PiggybackTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.PiggybackBaseTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.SpecialTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.RafterTrussLabelSettingsRestricted", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.CaliforniaTrussLabelSettingsRestricted", "Shared");
            //Label Display
            names.Add("Daldaren.Shared.DisplayProperties.DisplayCommonTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayMonoTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayHipTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayHalfHipTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayFlatTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayScissorTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayDiagonalHipGirderTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayValleyTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayJackOpenTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayJackClosedTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayJackPartialTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayPiggybackTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayPiggybackBaseTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplaySpecialTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayRafterTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayCeilingJoistTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayPosiStrutRoofTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayHangingBeamTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayCaliforniaTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayAtticTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayBlockingTrussLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayVergeSprocketLabelSettings", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayFloorTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayFloorTrussBlockingPanelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayPosiStrutFloorLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayLayinGableTrussLabelSettings","Shared");
            names.Add("Daldaren.Shared.DisplayProperties.ArcSegmentAllocationType", "Shared");
            // ApplicationFaceEnum maps to MemberProblem even though it sits among
            // DisplayProperties types that mostly map to Shared or ServiceManager.
            names.Add("Daldaren.Shared.DisplayProperties.ApplicationFaceEnum", "MemberProblem");
            names.Add("Daldaren.Entity.CADToolID", "ServiceInterfaces");
            // The webbing, strongback and web pattern enums all map to ServiceManager.
            names.Add("Daldaren.Shared.DisplayProperties.WebbingDirectionEnum", "ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.IncludeStrongbackEnum", "ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.StrongbackVerticalLocationEnum", "ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.NumberOfWebsToDoubleEnum", "ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.WebStartLocationEnum", "ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.WebPatternTypeEnum", "ServiceManager");
            // ModVariable and TModFileNameEditor map to Shared; TModFileNameEditor is used exactly
            // as spelled.
            names.Add("Daldaren.Shared.DisplayProperties.ModVariable", "Shared");
            names.Add("Daldaren.Shared.DisplayProperties.TModFileNameEditor", "Shared");
            // The outlooker and infill property entries, with their Input and Display variants,
            // map to ServiceManager.
            names.Add("Daldaren.Shared.DisplayProperties.FakeOutlookerProperties", "ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.InfillProperties", "ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.InputInfillProperties", "ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayInfillProperties", "ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayInputInfillProperties", "ServiceManager");
            // The key and value use different prefixes: the Lormenix spelling in the key versus
            // LormeNix in the other values. Since the comparison is case-sensitive, the key is
            // kept letter for letter as saved data spells it.
            names.Add("Lormenix.Design.Product", "MemberProblem");
            // The ID entries map to ServiceInterfaces or MemberProblem, while IDimensionEntity in
            // the same Entity namespace maps to EntityDimension.
            names.Add("Daldaren.Entity.TrussDimensionLineID", "ServiceInterfaces");
            names.Add("Daldaren.Entity.IDimensionEntity", "EntityDimension");
            names.Add("Daldaren.Entity.TrussLineID", "MemberProblem");
            //Custom flow
            names.Add("LormeNix.Utilities.Trusses.CustomDetailInformation", "LormeNix.Objects.Truss");
            names.Add("LormeNix.ConnectionDesign.DisplayProperties.ConnectionDesignOptionsStorage", "LormeNix.ConnectionDesign.Objects");
            //Mod
            names.Add("Daldaren.ServiceInterfaces.IAdditionalLoadType", "LormeNix.ModeledTruss.Interface");
            names.Add("Daldaren.ServiceInterfaces.IAdditionalLoadType[]", "LormeNix.ModeledTruss.Interface");
            
            //Bearing - types for bearing management
            names.Add("LormeNix.BuildingCode.NorthAmerica.BearingMaterialChoiceTypeEnum", "LormeNix.Bearings.Interfaces");
            // ConnectorOptionsCollection maps to LormeNix.Objects.Defaults, a value no other key
            // uses.
            names.Add("LormeNix.Engineering.DisplayProperties.ConnectorOptionsCollection", "LormeNix.Objects.Defaults");

            // Legacy
            names.Add("Daldaren.Interfaces.IStatesToSupplyData", "Utilities");
            names.Add("Daldaren.EntityManager.EngineeringSetup", "EntityEngineeringProcess");
       
            //New for Wall Nailing
            names.Add("Daldaren.Shared.DisplayProperties.SheathingFastenerProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.DisplaySheathingFastenerProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.WallNailingLibraryContainer", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayWallNailingLibraryContainer", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.WallNailingLibraryPropertiesBase", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayWallNailingLibraryPropertiesBase", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.WallNailingLibraryTemplate", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayWallNailingLibraryTemplate", "PropertiesCommonWall");
            // The builder nested in WallNailingLibraryTemplate needs its own plus-sign key; the
            // outer template's entry does not cover it.
            names.Add("Daldaren.Shared.DisplayProperties.WallNailingLibraryTemplate+WallNailingLibraryContainerBuilder", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.WallPanelNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayWallPanelNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.WallSheathingNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayWallSheathingNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.WallSubcomponentNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayWallSubcomponentNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.WallHeaderNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayWallHeaderNailingProperties", "PropertiesCommonWall");
            // The Display entry that follows is named for a stud assembly rather than
            // JackKingStud. A lookup for DisplayWallJackKingStudNailingProperties, which is not
            // listed, returns null.
            names.Add("Daldaren.Shared.DisplayProperties.WallJackKingStudNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayWallStudAssemblyNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.WallJunctionNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayWallJunctionNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.WallOpeningNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayWallOpeningNailingProperties", "PropertiesCommonWall");
            names.Add("Daldaren.Shared.DisplayProperties.HoldownProperties", "ServiceManager");
            names.Add("Daldaren.Shared.DisplayProperties.DisplayHoldownProperties", "ServiceManager");
        }

        /// <summary>
        /// Reading this property first runs the static constructor if it has not yet run, so the
        /// table is always filled before it is returned.
        /// </summary>
        public static Hashtable TypeNames
        {
            get
            {
                // Returns the shared field itself. Any Add, Remove or Clear made by a caller
                // changes the table for every other caller in the process.
                return names;
            }
        }
    }
}
