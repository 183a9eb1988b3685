using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces.BillOfMaterials;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.Packages;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;

// The members of the job, its portal and its truss grouping that the structure integration
// (part 185, the framing model and tract exports) and the structure reports (part 186) read; the
// job that implements them comes with the program's missing parts.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>
        /// The job's unit conversions (its own settings of units, for the reports' lengths, areas
        /// and forces).
        /// </summary>
        Daldaren.Shared.Units UnitConvert { get; }

        /// <summary>
        /// The units the job's values are printed in, as they were input.
        /// </summary>
        Daldaren.Shared.Units.UnitSet PrintUnitsUsedForInput { get; }

        /// <summary>
        /// The job's options (elevations and their sub-options) and the one active.
        /// </summary>
        IOptionContainer OptionContainer { get; }

        /// <summary>
        /// The truss groups of the job's options (a truss job's, from its file); null when it has
        /// none.
        /// </summary>
        IOptionGroupCollection OptionGroupCollection { get; }

        /// <summary>
        /// The job's packages (of trusses and materials sold together).
        /// </summary>
        IPackageCollection PackageContainer { get; }

        /// <summary>
        /// The cache of the job's entities by id, which drawing may hold from being cleared.
        /// </summary>
        global::Daldaren.ServiceInterfaces.EntitiesCache.IEntitiesCache EntitiesCache { get; }

        /// <summary>
        /// The tables of the job's material list reports; null when the job keeps none.
        /// </summary>
        ReportTableCollection ReportTableCollection { get; }

        /// <summary>
        /// The informational version of the program that last saved the job; empty when the job's
        /// file does not give it (then ApplicationSerializedWithVersion does).
        /// </summary>
        string ApplicationSavedWithInformationalVersion { get; }

        /// <summary>
        /// The version of the program that last saved the job.
        /// </summary>
        Version ApplicationSerializedWithVersion { get; }

        /// <summary>
        /// When the job was last saved, in ticks; 0 when it was not saved.
        /// </summary>
        long JobSerializedDate { get; }

        /// <summary>
        /// The job's settings of the given display type (as the job keeps them).
        /// </summary>
        T GetSettings<T>() where T : LormeNix.DisplayProperties.DisplayPropertiesBase;

        /// <summary>
        /// The design of each of the job's trusses, by truss ID; the extra data entities kept for
        /// them (dimensions and the like) come out beside.
        /// </summary>
        IDictionary<Guid, LormeNix.TrussBase.ITruss> GetTrussDesignLookup(out List<ExtraTrussData> extraTrussDataList);

        /// <summary>
        /// The job's class value (the value that classes the job for its framing model's job
        /// information).
        /// </summary>
        double CalculateJobClassValue();

        /// <summary>
        /// The truss groupings of the variants selected for the job; null when none are.
        /// </summary>
        IEnumerable<Daldaren.Shared.DisplayProperties.Grouping.Grouping> SelectedVariantTrussGroups { get; }

        /// <summary>
        /// The job's connectors (hangers and the like) that are to be designed.
        /// </summary>
        IList<Daldaren.ServiceInterfaces.IConnectorGeom> FilterConnectorsToBeDesigned();

        /// <summary>
        /// For each of the connectors, its connection with its design options and loads (what the
        /// connection design reads of the job).
        /// </summary>
        List<LormeNix.ConnectionDesign.Interfaces.ConnectionData> GetConnectionInformation(IList<Daldaren.ServiceInterfaces.IConnectorGeom> connectors);
    }

    public partial interface IJobPortalEx
    {
        /// <summary>
        /// The id of the program the portal serves (the one its job is closed through).
        /// </summary>
        string AppID { get; }

        /// <summary>
        /// Makes the option of the id the job's active option (an empty id: the base elevation).
        /// </summary>
        void ActivateOption(Guid optionID);

        /// <summary>
        /// Makes the option the job's active option.
        /// </summary>
        void ActivateOption(OptionDetail option);

        /// <summary>
        /// The job's options, with their sub-options.
        /// </summary>
        IList<OptionDetail> GetOptionDetails();

        /// <summary>
        /// The job's bill of materials as its report lists it.
        /// </summary>
        BomReportData BomDataForReport();

        /// <summary>
        /// Whether the feature of the given number is enabled by the job's licence (the licence
        /// check itself; nothing here passes it).
        /// </summary>
        bool IsFeatureEnabled_OCM(int featureID);
    }

    /// <summary>
    /// The container of a job's truss groupings.
    /// </summary>
    public interface ITrussGroupingContainer : IEntityParent
    {
        /// <summary>
        /// Makes the job's truss groupings those of the option group (none: they are left empty).
        /// </summary>
        void CopyFromOptionGroup(IOptionGroup optionGroup);

        /// <summary>
        /// Settles the groupings after the job's load (ties their trusses, known by id in the file,
        /// to the job's).
        /// </summary>
        void CleanUpAfterJobLoad();
    }
}

namespace Daldaren.ServiceInterfaces.EntitiesCache
{
    /// <summary>
    /// The cache of a job's entities by id. Drawing turns its clearing off while it draws and back
    /// on after, so that what it looked up stays valid meanwhile.
    /// </summary>
    public interface IEntitiesCache
    {
        /// <summary>
        /// The entity of the id among the job's, caching it and its kind; null when none is.
        /// </summary>
        IEntity FindChildEntityAndCacheTypes(Guid id, bool recursive);

        void DisableClear();

        void EnableClear();
    }
}

namespace Daldaren.ServiceInterfaces.UniversalTrussGrouping
{
    public partial interface IOptionGroupCollection
    {
        /// <summary>The collection's name.</summary>
        string EntityName { get; }

        /// <summary>The collection's groups, as entities.</summary>
        EntityCollection Entities { get; }

        /// <summary>The collection's groups.</summary>
        IEnumerable<IOptionGroup> OptionGroups { get; }
    }

    public partial interface IOptionGroup
    {
        /// <summary>The group's name.</summary>
        string Name { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial class BribeLioProperties
    {
        /// <summary>
        /// The elevation of the level's floor (what the level's walls stand on). The level keeps no
        /// floor depth beside its input elevation, so its floor lies at that elevation.
        /// </summary>
        public float FloorContainerElevation => Elevation;
    }
}
