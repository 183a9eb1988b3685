using System;

using LormeNix.Camber;
using LormeNix.Common;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Information;
using LormeNix.MaterialManagement.ObjectModel;
using LormeNix.ModeledTruss;
using LormeNix.Objects.Information;
using LormeNix.Objects.Parts;
using LormeNix.TrussBase.Objects;
using LormeNix.Truss;
using LormeNix.Utilities.DeserializeMaterials;


namespace LormeNix.JobManSettings
{
    /// <summary>
    /// Interface for programs that use the Job definition.
    /// </summary>
    public interface IJob
    {
        IJobDefaultsContainer Defaults { get; }
        int Version { get; }
        string JobDescription { get; }
        string JobNumber { get; }
    
        float JobDiffFactor { get; }
        bool TurboWebAuthorized { get; } // whether or not turbo web is authorized to be used at all.
  
        /// <summary>
        /// Gets the facility id.
        /// </summary>
        Guid FacilityId { get; }
        /// <summary>
        /// Job-specific files such as the camber file are saved under this folder.
        /// </summary>
        string JobFolder { get; } // used for saving job specific files such as camber file.
        IOrganization Facility { get; }
        DesignInfo GetDesignInfoFloor();
        DesignInfo GetDesignInfoRoof();
        CAMdeflection Camber { get; }
        LevelMaterialSetting MaterialOptions { get; }
        ExternalConnectionOptionsCollection ExternalConnectionOptionsCollection { get; }
        Guid StructureId { get; } //Reference to the structure the trss were made from
    }

    /// <summary>
    /// These are job level non truss-specific constraints and options that can be adjusted.
    /// </summary>
    public interface IJobDefaultsContainer
    {
        GeneralSettings GeneralSettings { get; }
        Basics BasicsShapeRoof { get; }
        Basics BasicsShapeFloor { get; }
        Basics BasicsDetailRoof { get; }
        Basics BasicsDetailFloor { get; }
        NotesList Notes { get; }
        GeneralPreferences GeneralPreferencesRoof { get; }
        GeneralPreferences GeneralPreferencesFloor { get; }
        BracingOptions BracingOptionsRoof { get; }
        BracingOptions BracingOptionsFloor { get; }
        BearingOptions BearingOptionsRoof { get; }
        ProfessionalOptions ProfessionalOptionsFloor { get; }
        ProfessionalOptions ProfessionalOptionsRoof { get; }
        BearingOptions BearingOptionsFloor { get; }
        IBCBuildingCodeSettings BuildingCodeSettings { get; }
        StructuralAssemblyInfo StructuralAssemblyInfo { get; }
        FixityModel FixityModel { get; }
        GussetRepairOptions GussetRepairOptionsRoof { get; }
        GussetRepairOptions GussetRepairOptionsFloor { get; }
        RepairOptions RepairOptionsRoof { get; }
        RepairOptions RepairOptionsFloor { get; }
        FastenerSettings FastenerOptionsRoof { get; }
        FastenerSettings FastenerOptionsFloor { get; }
        PlatingOptions RoofPlatingSettings { get; }
        PlatingOptions FloorPlatingSettings { get; }
        HeelOptions HeelOptions { get; }
        SpecialQuantities SpecialQuantities { get; }
        FloorDefinitions FloorDefs { get; }
        MasterVariantSettings MVSettings { get; }
        TurboWeb TurboWebSettings { get; }
        DropTopSettings DropTopChordSettings { get; }
        /// <summary>
        /// Kept only for existing callers. It raises a compiler warning rather than an error, so
        /// code still builds while using it.
        /// </summary>
        [System.Obsolete("This property should be eliminated.  Its usage at the job level is nonsensical as job can contain many types of trusses simultaneously!",false)]
        bool IsPosiOnRoof { get; }
        /// <summary>
        /// 'IsPosiOnRoof' should be obsoleted as soon as possible, and replaced with this combined roof-floor Posi property.
        /// </summary>
        [System.Obsolete("This property should be eliminated.  Its usage at the job level is nonsensical as job can contain many types of trusses simultaneously!",false)]
        bool IsRoofFloorPosi { get; }

        /// <summary>
        /// Gets a collection containing of plating options based on truss type.
        /// </summary>
        PlatingOptions[] PlatingOptions { get; }

        /// <summary>
        /// Gets Truss To Truss connection options
        /// </summary>
        ExternalConnectionOptions TrussToTrussConnectionOptions { get; }

        /// <summary>
        /// Gets Truss to Wall connection options
        /// </summary>
        ExternalConnectionOptions TrussToWallConnectionOptions { get; }

        /// <summary>
        /// Gets Level Material setting which contains a set of material control options.
        /// </summary>
        LevelMaterialSetting MaterialOptions { get; }
    }

    public interface IJobProductionTrusses
    {
        /// <summary>
        /// Production trusses can be looked up by label or by Guid. Both overloads return the same
        /// Truss type.
        /// </summary>
        Truss.Truss GetProductionTruss(string trussLabel);
        Truss.Truss GetProductionTruss(Guid trussGuid);
    }

    /// <summary>
    /// Interface to get facility settings
    /// </summary>
    public interface IFacilitySettingsHelper
    {
        /// <summary>
        /// Facility settings can be found either from a modeled truss or directly from a facility
        /// id.
        /// </summary>
        FacilitySettings GetFacilitySettingsForTruss(IModeledTrussFrame modeledTruss);
        FacilitySettings GetFacilitySettingsForFacilityId(Guid facilityId);
    }
}
