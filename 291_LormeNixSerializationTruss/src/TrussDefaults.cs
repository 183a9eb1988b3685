/*
 * Groups the default settings for a truss into one object. Each property points to a settings
 * object or holds a simple value, and the class neither builds missing parts nor checks them. The
 * parameterless constructor leaves all twenty-two properties at their default values. The long
 * constructor fills every property from its arguments, in the same order as the properties are
 * declared. Lists and other reference-type arguments are stored as references, so the caller and
 * this object share them.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class TrussDefaults
    {
        public GeneralSettings GeneralSettings { get; set; }

        public Basics Basics { get; set; }

        public DesignInfo DesignInfo { get; set; }

        public IBCBuildingCodeSettings BuildingCodeSettings { get; set; }

        public HeelOptions HeelOptions { get; set; }

        public CantiLeverOptions CantiLeverOptions { get; set; }

        public LevelMaterialSetting MaterialOptions { get; set; }

        public PlatingOptions PlatingOptions { get; set; }

        public StructuralAssemblyInfo StructuralAssemblyInfo { get; set; }

        public FastenerSettings FastenerOptions { get; set; }

        public SpliceDefaults SpliceDefaults { get; set; }

        /// <summary>
        /// TurbOWebDefaults and WebOptimisationOptions have the same type but are separate
        /// properties assigned independently, and nothing here keeps them in step.
        /// </summary>
        public TurbOWeb TurbOWebDefaults { get; set; }

        public List<ExternalConnectionOptions> ExternalConnectionOptionsCollection { get; set; }

        public TurbOWeb WebOptimisationOptions { get; set; }

        public bool? IsMaintainSplices { get; set; }

        /// <summary>
        /// LumberSchemeName is kept apart from LumberSchemeDefaults, and this class never looks one
        /// up from the other.
        /// </summary>
        public string LumberSchemeName { get; set; }

        public bool? SwapFlatLumberDimensions { get; set; }

        public string DefaultPlateDescription { get; set; }

        public Guid? FacilityId { get; set; }

        public SpecialQuantities SpecialQuantities { get; set; }

        public EndVerticalsInfo EndVerticalInformation { get; set; }

        public TrussLumberDefaults LumberSchemeDefaults { get; set; }

        public TrussDefaults() { }

        /// <summary>
        /// Takes two TurbOWeb arguments in different positions of a long list, so passing them the
        /// wrong way round compiles without error and swaps the two settings.
        /// </summary>
        public TrussDefaults(GeneralSettings generalSettings, Basics basics, DesignInfo designInfo, IBCBuildingCodeSettings buildingCodeSettings, HeelOptions heelOptions, CantiLeverOptions cantiLeverOptions, LevelMaterialSetting materialOptions, PlatingOptions platingOptions, StructuralAssemblyInfo structuralAssemblyInfo, FastenerSettings fastenerOptions, SpliceDefaults spliceDefaults, TurbOWeb turbOWebDefaults, List<ExternalConnectionOptions> externalConnectionOptionsCollection, TurbOWeb webOptimisationOptions, bool? isMaintainSplices, string lumberSchemeName, bool? swapFlatLumberDimensions, string defaultPlateDescription, Guid? facilityId, SpecialQuantities specialQuantities, EndVerticalsInfo endVerticalInformation, TrussLumberDefaults lumberSchemeDefaults)
        {
            GeneralSettings = generalSettings;
            Basics = basics;
            DesignInfo = designInfo;
            BuildingCodeSettings = buildingCodeSettings;
            HeelOptions = heelOptions;
            CantiLeverOptions = cantiLeverOptions;
            MaterialOptions = materialOptions;
            PlatingOptions = platingOptions;
            StructuralAssemblyInfo = structuralAssemblyInfo;
            FastenerOptions = fastenerOptions;
            SpliceDefaults = spliceDefaults;
            TurbOWebDefaults = turbOWebDefaults;
            ExternalConnectionOptionsCollection = externalConnectionOptionsCollection;
            WebOptimisationOptions = webOptimisationOptions;
            IsMaintainSplices = isMaintainSplices;
            LumberSchemeName = lumberSchemeName;
            SwapFlatLumberDimensions = swapFlatLumberDimensions;
            DefaultPlateDescription = defaultPlateDescription;
            FacilityId = facilityId;
            SpecialQuantities = specialQuantities;
            EndVerticalInformation = endVerticalInformation;
            LumberSchemeDefaults = lumberSchemeDefaults;
        }
    }
}
