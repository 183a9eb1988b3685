/*
 * Builds the rows of a panel cutting-list report from the job's walls and from takeoff members
 * that are reported outside walls. The reporting engine gets an empty table from CreateTable and
 * fills it through DoQuery. DoQuery collects entities, picks a filter from the "Context" script
 * parameter, and creates rows for accepted wall members and takeoff members through the Fill
 * methods, which write dimensions, material, costing, part codes and hole data. Script switches
 * are re-read from Parameters on each access. The settings map, the volume setting and the two
 * hole consolidators are cached on the instance, so consolidation numbers are shared by every row
 * it produces.
 */
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Holes;
using Daldaren.ServiceInterfaces.WallNotching;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Settings;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using SystemSettings = LormeNix.Administration.BusinessEntities.SystemConfiguration.SystemSettings;

namespace LormeNix.Structure.Reporting.Panel.Cutting
{
	// Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
	using Configuration = LormeNix.Settings.Configuration;
    /// <summary>
    /// Overrides the reporting hooks of BasePanelQuery; because its fields cache settings and
    /// consolidation groups, a single instance numbers holes consistently across all rows it
    /// builds.
    /// </summary>
    public class CuttingQuery : BasePanelQuery
    {
        #region Member Variables

        /// <summary>
        /// Backing field for VolumeSetting; stays null until the lookup returns a SystemSettings
        /// entity.
        /// </summary>
        private SystemSettings manVolumeSystemSetting;
        /// <summary>
        /// Backing field for MbrTypeSettingsMap, built once per instance and then shared by the
        /// default cutting filter and GetPartTypeDisplayName.
        /// </summary>
        private Dictionary<Daldaren.Member.MemberType, MemberTypeMaterialTakeoffSettings> mbrTypeSettingsMap;
        /// <summary>
        /// Backing field for RowHoleConsolidator, created on first use so hole groups accumulate
        /// over the whole query.
        /// </summary>
        private HoleConsolidator rowHoleConsolidator;
        /// <summary>
        /// Backing field for RowMemberHoleConsolidator, created on first use so member-with-holes
        /// groups accumulate over the whole query.
        /// </summary>
        private MemberHoleConsolidator rowMemberHoleConsolidator;
        #endregion

        #region IDataQuery implementation

        /// <summary>
        /// Key under which the reporting engine identifies this query.
        /// </summary>
        public override string ReportingEngineKey => "Cutting";

        /// <summary>
        /// Yields the supported data context kinds in order, ItemCollection first and TrussSet
        /// second.
        /// </summary>
        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                yield return DataContextType.ItemCollection;
                yield return DataContextType.TrussSet;
            }
        }

        /// <summary>
        /// Tells the comparison logic which row fields to compare; newJob does not affect the
        /// answer.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            // The row instance only supplies property names through nameof, so the check is a
            // plain string comparison; any field other than the two IDs returns true.
            var row = new PanelCuttingRow();
            if (fieldName == nameof(row.BundleUniqueID) || fieldName == nameof(row.EntityUniqueID))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Loads the global system settings used for volume calculation on first read and caches
        /// them.
        /// </summary>
        private SystemSettings VolumeSetting
        {
            get
            {
                if (manVolumeSystemSetting == null)
                {
                    // The Id of a newly constructed SystemSettings serves as the key passed to the
                    // lookup.
                    Guid ID = new SystemSettings().Id;
                    BaseEntity baseEntity = new ManagementGlobalSystemSettingBC().Get(ID, null);
                    // Only a SystemSettings result is cached; any other result leaves the field
                    // null, so the lookup runs again on the next read.
                    if (baseEntity is SystemSettings)
                        manVolumeSystemSetting = baseEntity as SystemSettings;
                }

                return manVolumeSystemSetting;
            }
        }

        /// <summary>
        /// IsLicensed - OVERRIDEN FROM BASE CLASS
        /// Returns true if the query does not include panel information, if the base class is licensed, or if the current user is a supplier.
        /// </summary>
        public override bool IsLicensed
        {
            get
            {
                // IncludePanelInformation defaults to true, so a script without that parameter
                // needs the base licence or supplier status.
                return (!IncludePanelInformation || base.IsLicensed || SecurityChecker.IsSupplier);
            }
        }

        #endregion

        #region Parameters

        /// <summary>
        /// An attribute on the script that indicates if multi-ply studs should be considered
        /// wall components and listed as such on the cut list.
        /// </summary>
        private bool TreatMultiPlyStudsAsSubcomponents
        {
            // Re-reads the script parameter on each access; FillWoodWallMemberData passes the
            // value to WallUtils.IsLooseStud when deciding IsLoose.
            get
            {
                // Defaults to true when the script does not define the parameter.
                var retVal = true;
                if (Parameters.Contains((ReportConstStrings.GetParameterString("MultiPlyStudsAreSubcomponents"))))
                {
                    retVal = Parameters.GetBoolParameterValue(ReportConstStrings.GetParameterString("MultiPlyStudsAreSubcomponents"));
                }
                return retVal;
            }
        }

        /// <summary>
        /// Sort order used to derive bundle names and sort hints; DoQuery reads it once and passes
        /// it to WallUtils.GetBundleInfo for every wall.
        /// </summary>
        private PanelSortOrder PanelSort
        {
            get
            {
                // AlphaNumeric is used unless the script supplies a "GroupByBundle" string, which
                // WallUtils.GetPanelSortOrder maps to an order.
                var retVal = PanelSortOrder.AlphaNumeric;
                if (Parameters.Contains(ReportConstStrings.GetParameterString("GroupByBundle")))
                {
                    retVal = WallUtils.GetPanelSortOrder(Parameters.GetStringParameterValue(ReportConstStrings.GetParameterString("GroupByBundle")));
                }
                return retVal;
            }
        }

        /// <summary>
        /// An attribute on the script that indicates if the query should include wall-specific information for each entity.
        /// </summary>
        private bool IncludePanelInformation
        {
            get
            {
                // Defaults to true; DoQuery reads this property several times for each member, and
                // every read queries Parameters again.
                var retVal = true;
                if (Parameters.Contains(ReportConstStrings.GetParameterString("IncludePanelInformation")))
                {
                    retVal = Parameters.GetBoolParameterValue(ReportConstStrings.GetParameterString("IncludePanelInformation"));
                }
                return retVal;
            }
        }

        /// <summary>
        /// An attribute on the script that indicates if the query should include information about entities (such as non-wall plates)
        /// that is not wall-specific.
        /// </summary>
        private bool IncludeNonPanelInformation
        {
            get
            {
                // Defaults to true; when false, DoQuery skips every takeoff member and reports
                // only wall data.
                var retVal = true;
                if (Parameters.Contains(ReportConstStrings.GetParameterString("IncludeNonPanelInformation")))
                {
                    retVal = Parameters.GetBoolParameterValue(ReportConstStrings.GetParameterString("IncludeNonPanelInformation"));
                }
                return retVal;
            }
        }

        /// <summary>
        /// An attribute on the script that indicates if the query should include information about headers on openings.
        /// </summary>
        private bool IncludeHeaderInformation
        {
            get
            {
                // Defaults to true; with panel information switched off, this flag still lets
                // header members of walls produce rows.
                var retVal = true;
                if (Parameters.Contains(ReportConstStrings.GetParameterString("IncludeHeaderInformation")))
                {
                    retVal = Parameters.GetBoolParameterValue(ReportConstStrings.GetParameterString("IncludeHeaderInformation"));
                }
                return retVal;
            }
        }

        /// <summary>
        /// An attribute on the script that indicates if the query should include information about holes in members.
        /// </summary>
        private bool IncludeHoleInformation
        {
            get
            {
                // Unlike the other switches this defaults to false, so hole rows appear only when
                // the script turns them on.
                var retVal = false;
                if (Parameters.Contains(ReportConstStrings.GetParameterString("IncludeHoleInformation")))
                {
                    retVal = Parameters.GetBoolParameterValue(ReportConstStrings.GetParameterString("IncludeHoleInformation"));
                }
                return retVal;
            }
        }

        /// <summary>
        /// Costing type taken from the parameters, possibly null, and passed to every
        /// WallUtils.PopulateBoardFootage call.
        /// </summary>
        private CostingType? CostType => Parameters.GetCostingType();

        /// <summary>
        /// Member-type consolidation settings from the job's material takeoff settings library,
        /// built on first access.
        /// </summary>
        private Dictionary<Daldaren.Member.MemberType, MemberTypeMaterialTakeoffSettings> MbrTypeSettingsMap
        {
            get
            {
                if (mbrTypeSettingsMap == null)
                {
                    IJob job;
                    string jobInfo;
                    IJobPortalEx jp;
                    JobUtils.GetJobInfo(out jp, out job, out jobInfo);

                    var settingsLibrary = job.CreateFromLibrary(typeof(DisplayMaterialTakeoffReportSettingsLibrary)) as MaterialTakeoffReportSettingsLibrary;
                    // Uses the "reportSettings" environment value as a settings name only when the
                    // environment lists that name.
                    string setting = ReportEnvironmentService.AvailableReportSettingNames.Contains("reportSettings") ? ReportEnvironmentService.GetSettingValueAsString("reportSettings") : null;
                    var selectedSettings = setting != null ? settingsLibrary.Find(setting) : null;
                    // Falls back to the library defaults when no name is set or Find returns null.
                    if (selectedSettings == null)
                        selectedSettings = settingsLibrary.GetDefaultSettings();

                    // The Dictionary constructor copies the entries, so this instance holds its
                    // own map built from the selected settings.
                    mbrTypeSettingsMap = new Dictionary<Daldaren.Member.MemberType, MemberTypeMaterialTakeoffSettings>(selectedSettings.ConsolidationSettings.MbrTypeSettingsMap);
                }
                return mbrTypeSettingsMap;
            }
        }

        #endregion

        #region Query simulation

        /// <summary>
        /// The table type must be PanelCuttingTable, because DoQuery casts its table argument to
        /// that type.
        /// </summary>
        public override IReportingTable CreateTable()
        {
            return new PanelCuttingTable();
        }

        /// <summary>
        /// Walks every entity once. Accepted walls give one row per qualifying cut-list member,
        /// plus at most one rebate row for the whole query. Accepted takeoff members give one row
        /// per ply and one extra row per design hole.
        /// </summary>
        protected override void DoQuery(IReportingTable dataTable, IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> allParts)
        {
            // The table comes from CreateTable, so the cast yields a PanelCuttingTable.
            var table = dataTable as PanelCuttingTable;

            IJob job;
            string jobInfo;
            IJobPortalEx jp;
            JobUtils.GetJobInfo(out jp, out job, out jobInfo);

            // The selected entities are copied into a list before the loop starts.
            var reportEntities = new List<IEntity>(GetReportEntities(jp, job, allParts));

            // The filter is built once per query; the same filter is applied to walls and to each
            // member inside them.
            IDataFilter filter = GetFilter();
            PanelSortOrder panelSort = PanelSort;
            // Keeps the rebate row unique: it is created for the first wall with a positive rebate
            // thickness while panel information is on, and never again in this query.
            bool rebateRowCreated = false;
            foreach (var entity in reportEntities)
            {
                if (filter.Accept(entity))
                {
                    if (entity is IWoodWall)
                    {
                        // When both panel and header information are off, a wall contributes no
                        // rows at all.
                        if (IncludePanelInformation || IncludeHeaderInformation)
                        {
                            IWoodWall wall = entity as IWoodWall;

                            // Loose studs known to not be notched must have notch data explicitly fetched.
                            if (!WallNotchingGenerator.GatherAllNotchData(wall, out var notchDatas))
                                notchDatas = new List<NotchData>();

                            // Generates the wall's elevation view identifiers before any of its
                            // rows are built.
                            wall.GenerateElevationViewIdentifiers();

                            string wallBundleName;
                            string bundleSortHint;
                            string bundleID;

                            // Bundle name, sort hint and bundle ID computed once here are copied
                            // onto every row created for this wall.
                            WallUtils.GetBundleInfo(wall, out wallBundleName, out bundleSortHint, panelSort, units, out bundleID);
                            // A wall counts as raked when either call finds a sloped rake segment;
                            // the two calls differ only in their boolean argument.
                            bool wallIsRaked = wall.ContainsSlopedRakeSeg(true) || wall.ContainsSlopedRakeSeg(false);

                            if (!rebateRowCreated && IncludePanelInformation)
                            {
                                var rebateDistance = WallUtils.GetRebateThickness(wall);
                                if (rebateDistance > 0)
                                {
                                    // The rebate row carries only the common wall values,
                                    // IsPanelData and RebateDistance; no member data is written to
                                    // it.
                                    PanelCuttingRow rebateRow = CreateRow(table, entity, jobInfo, wallBundleName, bundleSortHint, wallIsRaked, bundleID);
                                    rebateRow.IsPanelData = IncludePanelInformation;
                                    rebateRow.RebateDistance = rebateDistance;
                                    rebateRowCreated = true;
                                }
                            }

                            // Collects wood wall members and strip braces in cut-list order; the
                            // MFTablet configuration adds stud ties and sheet members, so those
                            // two branches below are reached only under that configuration.
                            var entityCollection = wall.GetAllEntitiesInCutlistOfType(true, typeof(IWoodWallMember), typeof(IStripBraceMember));

                            if (ProgramConfiguration.IsCurrentConfiguration(Configuration.MFTablet))
                            {
                                entityCollection.Add(wall.GetAllEntitiesInCutlistOfType(true, typeof(IStudTieMember)));
                                entityCollection.Add(wall.GetAllEntitiesOfType(typeof(ISheetMember), true));
                            }

                            foreach (IEntity mbr in entityCollection)
                            {
                                // A member qualifies when panel information is on, or when header
                                // information is on and it is a Header wood wall member. For
                                // example, with panel information off and header information on, a
                                // stud gets no row but a header does.
                                bool rowCreationBasedOnAdditionalCriteria = IncludePanelInformation ||
                                                                            (IncludeHeaderInformation &&
                                                                             mbr is IWoodWallMember &&
                                                                             (mbr as IWoodWallMember).Type == Daldaren.Member.MemberType.Header);
                                // Two separate filter checks: a member accepted only by
                                // AcceptStudsSection still gets a row, but ShowInCutList is false
                                // for it.
                                bool include = filter.Accept(mbr);
                                bool includeStud = filter.AcceptStudsSection(mbr);
                                if (rowCreationBasedOnAdditionalCriteria && (include || includeStud))
                                {
                                    PanelCuttingRow row = CreateRow(table, entity, jobInfo, wallBundleName, bundleSortHint, wallIsRaked, bundleID);
                                    row.ShowInCutList = include;

                                    // These stay null and zero unless a branch below sets them,
                                    // and in that case no material, costing or volume data is
                                    // written.
                                    MaterialSelectionBase materialSelection = null;
                                    float actualLength = 0;
                                    row.IsPanelData = IncludePanelInformation;
                                    // True only when the member sits inside an OpeningAssembly
                                    // whose Header is set.
                                    row.IsPartOfOpeningWithLintel = mbr.FindParent<OpeningAssembly>() is OpeningAssembly openingAssembly && openingAssembly.Header != null;

                                    if (mbr is IWoodWallMember)
                                    {
                                        var wwMbr = mbr as IWoodWallMember;
                                        // Loose wood wall members keep only the common values and
                                        // component fields; no material, notch or ripped stud data
                                        // is written for them.
                                        if (!wwMbr.IsLooseMember)
                                        {
                                            FillWoodWallMemberData(row, wall, wwMbr, job);
                                            // Adds notch rows from the wall's gathered notch data;
                                            // the list is empty when gathering returned false.
                                            WallUtils.CreateNotchRows(notchDatas, wwMbr, row, table, wall);
                                            WallUtils.AddRippedStudInfo(wwMbr, row);

                                            materialSelection = wwMbr.Properties.MaterialPicker;
                                            // The member's longest length drives material, costing
                                            // and volume calculations below.
                                            actualLength = wwMbr.LongestLength();
                                        }
                                    }
                                    else if (mbr is IStripBraceMember)
                                    {
                                        var stripMbr = mbr as IStripBraceMember;
                                        // The member data is always filled, but material selection
                                        // and length are set only inside the check below, so other
                                        // braces get no material or volume data.
                                        FillStripBraceMemberData(row, wall, stripMbr, job);

                                        //Right now only MF 8.0 strip braces get printed, so the check here is so 9.1 ones don't print when we share all assemblies
                                        if (ProgramConfiguration.IsCurrentConfiguration(Configuration.MFTablet) || stripMbr.Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.Timber)
                                        {
                                            materialSelection = stripMbr.Properties.StripMaterialSelector;
                                            actualLength = stripMbr.GetStripLength();
                                        }
                                    }
                                    else if (mbr is ISheetMember)
                                    {
                                        var panelMbr = mbr as ISheetMember;
                                        FillSheetMemberData(row, wall, panelMbr, job);
                                        materialSelection = panelMbr.MaterialSelection;
                                        // Sheet members reach this branch only under MFTablet,
                                        // because only that configuration adds them to the
                                        // collection.
                                        actualLength = ((ILooseMemberReporting)panelMbr).GetLongestLength();
                                    }
                                    else if (mbr is IStudTieMember)
                                    {
                                        var studTieMbr = mbr as IStudTieMember;
                                        FillStudTieMemberData(row, wall, studTieMbr, job);
                                        materialSelection = studTieMbr.Properties.StudTieMaterialSelector;
                                        // Length comes from the loose-member reporting interface,
                                        // as it does for sheet members.
                                        actualLength = ((ILooseMemberReporting)studTieMbr).GetLongestLength();
                                    }

                                    // Requires a selection and a length above
                                    // Units.ToleranceDistance; for example, a zero-length member
                                    // skips material info, costing and volume, and those fields
                                    // keep their defaults.
                                    if (materialSelection != null && actualLength > Units.ToleranceDistance)
                                    {
                                        WallUtils.PopulateMaterialInfo(row, actualLength, wall, materialSelection, wall.ContainingJob);
                                        // The row is passed as its costing interface so the
                                        // costing fields are filled from the same length and
                                        // material selection.
                                        IReportOnWallMemberMaterialCostingInfoRow costInfoRow = row;
                                        if (costInfoRow != null)
                                        {
                                            WallUtils.PopulateMaterialCostingInfo(costInfoRow, actualLength, wall, materialSelection, wall.ContainingJob);
                                        }

                                        PanelCuttingRow costInfoCuttingRow = row;
                                        if (costInfoCuttingRow != null)
                                        {
                                            // Three flags from VolumeSetting choose whether stock
                                            // length is used for the actual and nominal volumes
                                            // and whether nominal sizes are rounded; the computed
                                            // volume is stored in MaterialInfo_Volume.
                                            WallUtils.CalculateActualAndNominalVolumes(materialSelection, actualLength, wall, job, VolumeSetting.IsStockLengthUsedForActualVolumeCalculation, VolumeSetting.IsStockLengthUsedForNominalVolumeCalculation, VolumeSetting.IsRoundedNominalSizesUsedForNominalVolumeCalculation, out float volume);
                                            costInfoCuttingRow.MaterialInfo_Volume = volume;
                                        }
                                    }

                                    // The nearest IWoodWallComponent ancestor names the component;
                                    // members without one are reported under the wall's own name
                                    // and entity type name.
                                    var containingComp = mbr.FindParent<IWoodWallComponent>();
                                    if (containingComp != null)
                                    {
                                        row.ComponentName = containingComp.EntityName;
                                        row.ComponentTypeID = ((IWoodWallComponent)containingComp).ComponentTypeName.ToString();
                                    }
                                    else
                                    {
                                        row.ComponentName = wall.EntityName;
                                        row.ComponentTypeID = wall.EntityTypeName;
                                    }
                                }
                            }
                        }
                    }
                    else if (entity is IReportInMaterialTakeoffLinear)
                    {
                        // Entities that are not walls are reported only when non-panel information
                        // is enabled.
                        if (IncludeNonPanelInformation)
                        {
                            IReportInMaterialTakeoff material = entity as IReportInMaterialTakeoff;
                            //We don't use the linear material takeoff interface, because we want the flexibility to publicly share the material takeoff
                            //Reporting interfaces while minimizing the public interface surface area. We use IReportInMaterialTakeoff because it gives
                            //us everything we need to distinguish between members that are reported in our linear or area areas without publicly exposing
                            //an implementation detail interface.

                            IReportInMaterialTakeoffLinear linearMaterial = null;
                            IReportInMaterialTakeoffArea areaMaterial = null;
                            // Entities that implement IReportInMaterialTakeoff are sorted by
                            // IsLinear first and then IsArea; one that reports neither gets no
                            // row.
                            if (material != null)
                            {
                                if (material.IsLinear)
                                {
                                    linearMaterial = entity as IReportInMaterialTakeoffLinear;
                                }
                                else if (material.IsArea)
                                {
                                    areaMaterial = entity as IReportInMaterialTakeoffArea;
                                }
                            }
                            else
                            {
                                // Entities without IReportInMaterialTakeoff were selected as
                                // linear takeoff members, so they are treated as linear.
                                linearMaterial = entity as IReportInMaterialTakeoffLinear;
                            }

                            if (areaMaterial != null || linearMaterial != null)
                            {
                                // Non-wall rows get fixed placeholder bundle values, a fixed sort
                                // hint and a raked flag of false.
                                PanelCuttingRow row = CreateRow(table, entity, jobInfo, "<None>", "0000000000", false, "<None>");
                                row.ShowInCutList = filter.Accept(entity);

                                if (linearMaterial != null)
                                {
                                    FillLinearMemberData(row, linearMaterial, table, job);

                                    // Copies are taken after the row is filled, so each copy
                                    // carries the full member data; for example, Ply 3 produces
                                    // the original row plus two copies.
                                    for (int i = 1; i < linearMaterial.Ply; i++)
                                    {
                                        table.GetNewCopiedRow(row);
                                    }
                                }
                                else if (areaMaterial != null)
                                {
                                    // Area members produce data only when they also implement
                                    // ICustomLinearMember; otherwise the row keeps only the common
                                    // values.
                                    FillAreaMemberData(row, areaMaterial, table, job);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the data filter for the report.
        /// </summary>
        /// <returns>A data filter. </returns>
        private IDataFilter GetFilter()
        {
            // Reads the "Context" parameter; a missing parameter or a non-string value gives an
            // empty context, which falls through to the default filter.
            string Context = null;
            if (Parameters.Contains(ReportConstStrings.GetParameterString("Context")))
            {
                Context = ((LormeNixOutputParameter)Parameters[ReportConstStrings.GetParameterString("Context")]).Value as string;
            }
            if (Context == null)
                Context = String.Empty;

            IDataFilter filter;
            // The match ignores case; for example, "componentCutting" selects ComponentDataFilter,
            // and any other value selects CuttingDataFilter with the member-type settings map.
            switch (Context.ToUpper())
            {
                case "PLATECUTTING":
                    filter = new PlateDataFilter();
                    break;
                case "COMPONENTCUTTING":
                    filter = new ComponentDataFilter();
                    break;
                default:
                    filter = new CuttingDataFilter(MbrTypeSettingsMap);
                    break;
            }
            return filter;
        }

        /// <summary>
        /// Selects the report entities from the allParts parameter.
        /// </summary>
        /// <param name="jobPortal">The job portal.</param>
        /// <param name="job">The job.</param>
        /// <param name="allParts">All parts.</param>
        /// <returns>An EntityCollection. </returns>
        private EntityCollection GetReportEntities(IJobPortalEx jobPortal, IJob job, IEnumerable<DataContextPart> allParts)
        {
            // Includes all wall types unless the script narrows them with "IncludeWallTypes".
            string includeWallTypes = "all";
            if (Parameters.Contains(ReportConstStrings.GetParameterString("IncludeWallTypes")))
            {
                includeWallTypes = Parameters.GetStringParameterValue(ReportConstStrings.GetParameterString("IncludeWallTypes"));
            }

            // Keeps walls and linear takeoff members from the data context parts, filtered by wall
            // type; only the entity item of each returned tuple is used.
            return new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, includeWallTypes, typeof(IWoodWall), typeof(IReportInMaterialTakeoffLinear)).Select(e => e.Item1));
        }

        /// <summary>
        /// Creates a row, adds it to the table, and initializes common values.
        /// </summary>
        /// <param name="table">       The table in which the created row will be inserted.</param>
        /// <param name="entity">      The wall associated with the row being created.</param>
        /// <param name="jobName">     Name of the job.</param>
        /// <param name="bundleName">  Name of the wall bundle.</param>
        /// <param name="wallIsRaked"> true if the wall is raked, false if not.</param>
        /// <returns> The newly created and initialized row of data. </returns>
        private PanelCuttingRow CreateRow(PanelCuttingTable table, IEntity entity, string jobName, string bundleName, string bundleSortHint, bool wallIsRaked, string bundleID)
        {
            // The row is added to the table before it is filled, so every row returned here is
            // already in the report even if later steps leave fields unset.
            PanelCuttingRow row = new PanelCuttingRow();
            table.Add(row);
            row.JobName = jobName;
            // The entity must have a containing level; its name becomes LevelName.
            row.LevelName = entity.ContainingLevel.EntityName;
            row.WallName = entity.EntityName;
            // Base and reference unit names come from WallUtils for the entity.
            row.MFBaseUnit = WallUtils.MFBaseUnitName(entity);
            row.MFRefUnit = WallUtils.MFReferenceUnitName(entity);
            row.BundleName = bundleName;
            row.BundleSortHint = bundleSortHint;
            row.WallIsRaked = wallIsRaked;
            // The entity and bundle IDs are the two fields ShouldFieldBeCompared excludes from
            // comparison.
            row.EntityUniqueID = entity.ID.ToString();
            row.BundleUniqueID = bundleID;

            return row;
        }

        /// <summary>
        /// Fills in the row data related to the wood wall member.
        /// </summary>
        /// <param name="row">   The row to be filled.</param>
        /// <param name="wall">  The wall containing the member.</param>
        /// <param name="member">The member being described.</param>
        /// <param name="job">   The job in which the reporting is occurring.</param>
        private void FillWoodWallMemberData(PanelCuttingRow row, IWoodWall wall, IWoodWallMember member, IJob job)
        {
            // Sets PartLength first; FillPartCodeData at the end depends on it when computing the
            // part code.
            FillMaterialListEntryData(row, member.MaterialListEntry, member.Properties.MaterialPicker, job);
            // Whether a stud counts as loose depends on the multi-ply stud script setting.
            row.IsLoose = WallUtils.IsLooseStud(member, TreatMultiPlyStudsAsSubcomponents);

            row.PartLabel = wall.GetCutListMemberLabel(member);
            row.MaterialType = member.Properties.MaterialPicker.SelectedInventoryMaterial.MaterialType.ToString();
            // Replaces the name written by FillMaterialListEntryData with the name of the selected
            // inventory material.
            row.OriginalMaterialName = (member.Properties.MaterialPicker.SelectedInventoryMaterial).GetMaterialName();
            // Checks stock for a precut length that matches the list entry length, using the
            // selector's consider list and the wall's facility accessor.
            row.IsPrecutLength = member.Properties.MaterialPicker.SelectedInstanceMaterial.IsPrecutInStock(member.MaterialListEntry.length,
                                                                                                            member.Properties.MaterialPicker.SelectedInventoryConsiderList,
                                                                                                            wall.FacilityAccessor);
            FillPartCodeData(member.ContainingJob, row, member.Properties.MaterialPicker);

            // Plies is set only for members whose direct parent is an IHeader, and takes that
            // header's ply count.
            if (member.Parent is IHeader)
                row.Plies = ((IHeader)member.Parent).Ply;
        }

        /// <summary>
        /// Fills in the row data related to the strip brace member.
        /// </summary>
        /// <param name="row">The row to be filled.</param>
        /// <param name="wall">The wall containing the member.</param>
        /// <param name="member">The member being described.</param>
        /// <param name="job">The job in which the reporting is occurring.</param>
        private void FillStripBraceMemberData(PanelCuttingRow row, IWoodWall wall, IStripBraceMember member, IJob job)
        {
            FillMaterialListEntryData(row, member.MaterialListEntry, member.Properties.StripMaterialSelector, job);
            // Strip braces default to loose; under MFTablet they are loose only when attached
            // WithToekick.
            row.IsLoose = true;

            if (ProgramConfiguration.IsCurrentConfiguration(Configuration.MFTablet))
            {
                row.IsLoose = member.Properties.Attachment == Attachment.WithToekick;
            }

            row.PartLabel = wall.GetCutListMemberLabel(member);
            row.MaterialType = member.Properties.StripMaterialSelector.SelectedInventoryMaterial.MaterialType.ToString();
            row.OriginalMaterialName = (member.Properties.StripMaterialSelector.SelectedInventoryMaterial).GetMaterialName();
            // The precut check uses the member's StripMaterial rather than the selector's instance
            // material.
            row.IsPrecutLength = member.StripMaterial.IsPrecutInStock(member.MaterialListEntry.length,
                                                                      member.Properties.StripMaterialSelector.SelectedInventoryConsiderList,
                                                                      wall.FacilityAccessor);
            FillPartCodeData(member.ContainingJob, row, member.Properties.StripMaterialSelector);
        }

        /// <summary>
        /// Fills in the row data related to the sheet member.
        /// </summary>
        /// <param name="row">  The row to be filled.</param>
        /// <param name="wall"> The wall containing the member.</param>
        /// <param name="member">The member being described.</param>
        /// <param name="job">  The job in which the reporting is occurring.</param>
        private void FillSheetMemberData(PanelCuttingRow row, IWoodWall wall, ISheetMember member, IJob job)
        {
            FillMaterialListEntryData(row, member.MaterialListEntry, member.MaterialSelection, job);
            // Looseness of a sheet comes from the attachment recorded on its material list entry.
            row.IsLoose = member.MaterialListEntry.attachment == Attachment.WithToekick;

            row.PartLabel = wall.GetCutListMemberLabel(member);
            row.MaterialType = member.MaterialSelection.SelectedInventoryMaterial.MaterialType.ToString();
            row.OriginalMaterialName = (member.MaterialSelection.SelectedInventoryMaterial).GetMaterialName();
            row.IsPrecutLength = member.SheetMaterial.IsPrecutInStock(member.MaterialListEntry.length,
                                  member.MaterialSelection.SelectedInventoryConsiderList,
                                  wall.FacilityAccessor);
            FillPartCodeData(member.ContainingJob, row, member.MaterialSelection);
        }

        /// <summary>
        /// Fills stud tie rows like the other member Fill methods; the material name comes from the
        /// stud tie material's inventory material and overwrites the one set by
        /// FillMaterialListEntryData.
        /// </summary>
        private void FillStudTieMemberData(PanelCuttingRow row, IWoodWall wall, IStudTieMember member, IJob job)
        {
            FillMaterialListEntryData(row, member.MaterialListEntry, member.Properties.StudTieMaterialSelector, job);

            row.IsLoose = member.Properties.Attachment == Attachment.WithToekick;
            row.PartLabel = wall.GetCutListMemberLabel(member);
            row.OriginalMaterialName = member.StudTieMaterial.InventoryMaterial.GetMaterialName();
            row.MaterialType = member.Properties.StudTieMaterialSelector.SelectedInventoryMaterial.MaterialType.ToString();
            row.IsPrecutLength = member.StudTieMaterial.IsPrecutInStock(member.MaterialListEntry.length,
                                                    member.Properties.StudTieMaterialSelector.SelectedInventoryConsiderList,
                                                    wall.FacilityAccessor);
            FillPartCodeData(member.ContainingJob, row, member.Properties.StudTieMaterialSelector);
        }

        /// <summary>
        /// Looks up the part code of the selected inventory material for the row's length in the
        /// job's facility.
        /// </summary>
        private void FillPartCodeData(IJob job, PanelCuttingRow row, MaterialSelectionBase materialSelection)
        {
            FacilityAccessor fa = job.FacilityAccessor;
            // PartLength is converted back from report units to a distance, so it must already be
            // set; every caller fills it before calling here.
            row.PartCode = materialSelection.SelectedInventoryMaterial.GetPartCode(fa, ConvertUtils.ConvertReportInternalToDistance(units, row.PartLength));
        }

        /// <summary>
        /// Fills in the row data related to wall members defined with MaterialListEntry.
        /// </summary>
        /// <param name="row">    The row to be filled.</param>
        /// <param name="matItem">The material list item related to the wall member.</param>
        /// <param name="matBase">The material selection attached to the member.</param>
        /// <param name="job">    The job in which the reporting is occurring.</param>
        private void FillMaterialListEntryData(PanelCuttingRow row, MaterialListItem matItem, MaterialSelectionBase matBase, IJob job)
        {
            // GetPartTypeID returns the member type unchanged, so PartTypeName is the type's enum
            // text.
            row.PartTypeName = GetPartTypeID(matItem.type).ToString();
            row.OriginalMaterialName = (matBase.SelectedInstanceMaterial.InventoryMaterial).GetMaterialName();
            // The display name includes the reductions when the settings map knows the type.
            row.PartTypeDisplayName = GetPartTypeDisplayName(matItem.type, matItem.reductions);
            // Length, width and depth are stored in report-internal units based on the units
            // field.
            row.PartLength = ConvertUtils.ConvertDistanceToReportInternal(units, matItem.length);
            row.PartWidth = ConvertUtils.ConvertDistanceToReportInternal(units, matItem.width);
            row.PartDepth = ConvertUtils.ConvertDistanceToReportInternal(units, matItem.depth);

            // Flat members swap the axes; for example, a flat entry with width 3.5 and depth 1.5
            // gets actual width 1.5 and actual depth 3.5.
            if (matItem.orientation == MemberOrientation.Flat)
            {
                row.MaterialActualWidth = row.PartDepth;
                row.MaterialActualDepth = row.PartWidth;
            }
            else
            {
                row.MaterialActualWidth = row.PartWidth;
                row.MaterialActualDepth = row.PartDepth;
            }

            // A bit test on the reductions flags; any combination that includes Thinned marks the
            // row thinned.
            row.IsThinned = (matItem.reductions & Daldaren.Member.MemberReduction.Thinned) != 0;
            row.PartMaterial = matItem.DisplayName;
            // A cut string equal to the literal text "EmptyString" is reported as an empty string,
            // and any other text is kept; the cut strings must not be null because CompareTo is
            // called on them.
            row.PartLeftMiter = matItem.startAngleCuts.CompareTo("EmptyString") == 0 ? string.Empty : matItem.startAngleCuts;
            row.PartRightMiter = matItem.endAngleCuts.CompareTo("EmptyString") == 0 ? string.Empty : matItem.endAngleCuts;
            row.PartLeftBevel = matItem.startBevelCuts.CompareTo("EmptyString") == 0 ? string.Empty : matItem.startBevelCuts;
            row.PartRightBevel = matItem.endBevelCuts.CompareTo("EmptyString") == 0 ? string.Empty : matItem.endBevelCuts;

            // Board footage uses the material selection, the entry length and the query's costing
            // type.
            WallUtils.PopulateBoardFootage(row, matBase, matItem.length, job, CostType);
        }

        /// <summary>
        /// Fills a row for an area takeoff member; only members that also implement
        /// ICustomLinearMember are filled, with the same steps as linear members.
        /// </summary>
        private void FillAreaMemberData(PanelCuttingRow row, IReportInMaterialTakeoffArea areaMember, PanelCuttingTable table, IJob job)
        {
            var customMember = areaMember as ICustomLinearMember;
            if (customMember != null)
            {
                row.PartTypeName = GetPartTypeID(customMember.Type).ToString();
                row.PartTypeDisplayName = GetPartTypeDisplayName(customMember.Type, Daldaren.Member.MemberReduction.None);
                row.PartLength = ConvertUtils.ConvertDistanceToReportInternal(units, customMember.Length);

                // Depth and width come from the selected instance material rather than from the
                // member.
                IMaterial mbrMaterial = customMember.Material.SelectedInstanceMaterial;
                row.OriginalMaterialName = (mbrMaterial.InventoryMaterial).GetMaterialName();

                row.PartDepth = ConvertUtils.ConvertDistanceToReportInternal(units, mbrMaterial.ActualDepth);
                row.PartWidth = ConvertUtils.ConvertDistanceToReportInternal(units, mbrMaterial.ActualWidth);
                // Rotated material swaps width and depth in the same way as the flat orientation
                // does for wall members.
                if (mbrMaterial.IsRotated)
                {
                    row.MaterialActualWidth = row.PartDepth;
                    row.MaterialActualDepth = row.PartWidth;
                }
                else
                {
                    row.MaterialActualWidth = row.PartWidth;
                    row.MaterialActualDepth = row.PartDepth;
                }
                row.MaterialType = customMember.Material.SelectedInventoryMaterial.MaterialType.ToString();
              
                row.IsThinned = false;
                row.PartMaterial = customMember.Material.SelectedMaterialName;
                row.IsLoose = true;
                row.PartLabel = customMember.EntityName;

                // A null wall is passed because the member does not belong to any wall.
                WallUtils.PopulateMaterialInfo(row, customMember.Length, null, customMember.Material, job);
                WallUtils.PopulateBoardFootage(row, customMember.Material, customMember.Length, job, CostType);
                FillPartCodeData(customMember.ContainingJob, row, customMember.Material);

                // Hole rows are built only when the member reports holes and the script enables
                // hole information.
                if (customMember is IContainMemberHoles memberHoles && IncludeHoleInformation)
                {
                    var designHoles = memberHoles.MemberProblem.GetDesignHoles();
                    if (designHoles.Count > 0)
                    {
                        List<PanelCuttingRow> holeRows = new List<PanelCuttingRow>();
                        foreach (DesignHole hole in designHoles)
                        {
                            // Each copy is taken before MemberContainsHoles is set on the parent
                            // row, so hole rows do not carry that flag.
                            PanelCuttingRow holeRow = table.GetNewCopiedRow(row) as PanelCuttingRow;

                            holeRows.Add(holeRow);
                            holeRow.RowContainsHoleInfo = true;
                            holeRow.HoleName = hole.NameImpactingMember;
                            holeRow.HoleType = hole.ActualHoleProperties.Type.ToString();
                            holeRow.HoleLocationFromLeft = ConvertUtils.ConvertDistanceToReportInternal(units, hole.LocationOnMember.X);
                            holeRow.HoleLocationFromBottom = ConvertUtils.ConvertDistanceToReportInternal(units, hole.LocationOnMember.Y);
                            holeRow.HoleWidth = ConvertUtils.ConvertDistanceToReportInternal(units, hole.ActualHoleProperties.Width);
                            holeRow.HoleHeight = ConvertUtils.ConvertDistanceToReportInternal(units, hole.ActualHoleProperties.Height);
                            // Holes with the same name and type and matching dimensions share a
                            // number across the whole query.
                            holeRow.HoleConsolidation = RowHoleConsolidator.GetConsolidationNumber(holeRow);
                        }

                        row.MemberContainsHoles = true;
                        // The member's number depends on its part data and its complete set of
                        // holes; that number is then copied onto each of its hole rows.
                        row.MemberHoleConsolidation = RowMemberHoleConsolidator.GetConsolidationNumber(row, holeRows);
                        foreach (var holeRow in holeRows)
                        {
                            holeRow.MemberHoleConsolidation = row.MemberHoleConsolidation;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a row for a linear takeoff member from its own length, material, cut strings and
        /// ply count, then adds hole rows when enabled; DoQuery duplicates the row for extra plies
        /// afterwards.
        /// </summary>
        private void FillLinearMemberData(PanelCuttingRow row, IReportInMaterialTakeoffLinear member, PanelCuttingTable table, IJob job)
        {

            // Takeoff members carry no reductions, so the display name uses MemberReduction.None.
            row.PartTypeName = GetPartTypeID(member.Type).ToString();
            row.PartTypeDisplayName = GetPartTypeDisplayName(member.Type, Daldaren.Member.MemberReduction.None);
            row.PartLength = ConvertUtils.ConvertDistanceToReportInternal(units, member.Length);

            IMaterial mbrMaterial = member.Material.SelectedInstanceMaterial;
            row.OriginalMaterialName = (mbrMaterial.InventoryMaterial).GetMaterialName();

            row.PartDepth = ConvertUtils.ConvertDistanceToReportInternal(units, mbrMaterial.ActualDepth);
            row.PartWidth = ConvertUtils.ConvertDistanceToReportInternal(units, mbrMaterial.ActualWidth);
            // Rotated material swaps reported width and depth.
            if (mbrMaterial.IsRotated)
            {
                row.MaterialActualWidth = row.PartDepth;
                row.MaterialActualDepth = row.PartWidth;
            }
            else
            {
                row.MaterialActualWidth = row.PartWidth;
                row.MaterialActualDepth = row.PartDepth;
            }
            row.MaterialType = member.Material.SelectedInventoryMaterial.MaterialType.ToString();
            row.IsThinned = false;
            row.PartMaterial = member.Material.SelectedMaterialName;
            row.PartLeftMiter = member.LeftMiter;
            row.PartRightMiter = member.RightMiter;
            row.PartLeftBevel = member.LeftBevel;
            row.PartRightBevel = member.RightBevel;

            // Looseness comes from IReportInMaterialTakeoff when the member implements it and is
            // false otherwise.
            if (member is IReportInMaterialTakeoff)
            {
                row.IsLoose = (member as IReportInMaterialTakeoff).IsLoose;
            }
            else
            {
                row.IsLoose = false;
            }

            // The precut check uses the member's own facility accessor, since no wall is involved.
            row.IsPrecutLength = member.Material.SelectedInstanceMaterial.IsPrecutInStock(member.Length,
                                                                                          member.Material.SelectedInventoryConsiderList,
                                                                                          member.FacilityAccessor);
            row.PartLabel = member.EntityName;
            // Plies records the ply count on the row, while DoQuery also adds one copied row per
            // extra ply.
            row.Plies = member.Ply;
            WallUtils.PopulateMaterialInfo(row, member.Length, null, member.Material, job);
            WallUtils.PopulateBoardFootage(row, member.Material, member.Length, job, CostType);
            FillPartCodeData(member.ContainingJob, row, member.Material);

            // Same hole handling as for area members: one copied row per design hole, then one
            // member consolidation number shared by the parent row and its hole rows.
            if (member is IContainMemberHoles memberHoles && IncludeHoleInformation)
            {
                var designHoles = memberHoles.MemberProblem.GetDesignHoles();
                if (designHoles.Count > 0)
                {
                    List<PanelCuttingRow> holeRows = new List<PanelCuttingRow>();
                    foreach (DesignHole hole in designHoles)
                    {
                        PanelCuttingRow holeRow = table.GetNewCopiedRow(row) as PanelCuttingRow;

                        holeRows.Add(holeRow);
                        holeRow.RowContainsHoleInfo = true;
                        holeRow.HoleName = hole.NameImpactingMember;
                        holeRow.HoleType = hole.ActualHoleProperties.Type.ToString();
                        holeRow.HoleLocationFromLeft = ConvertUtils.ConvertDistanceToReportInternal(units, hole.LocationOnMember.X);
                        holeRow.HoleLocationFromBottom = ConvertUtils.ConvertDistanceToReportInternal(units, hole.LocationOnMember.Y);
                        holeRow.HoleWidth = ConvertUtils.ConvertDistanceToReportInternal(units, hole.ActualHoleProperties.Width);
                        holeRow.HoleHeight = ConvertUtils.ConvertDistanceToReportInternal(units, hole.ActualHoleProperties.Height);
                        holeRow.HoleConsolidation = RowHoleConsolidator.GetConsolidationNumber(holeRow);
                    }

                    row.MemberContainsHoles = true;
                    // Hole rows must be complete before this call, because the member grouping
                    // compares them hole by hole.
                    row.MemberHoleConsolidation = RowMemberHoleConsolidator.GetConsolidationNumber(row, holeRows);
                    foreach (var holeRow in holeRows)
                    {
                        holeRow.MemberHoleConsolidation = row.MemberHoleConsolidation;
                    }
                }
            }
        }

        /// <summary>
        /// Created on first use and kept for the rest of the query.
        /// </summary>
        private HoleConsolidator RowHoleConsolidator
        {
            get
            {
                if (rowHoleConsolidator == null)
                {
                    rowHoleConsolidator = new HoleConsolidator();
                }
                return rowHoleConsolidator;
            }
        }

        /// <summary>
        /// Assigns group numbers to hole rows. The first row of each group is kept as its
        /// representative, and a row's number is the index of the first representative it matches;
        /// for example, holes A, B, A get 0, 1, 0.
        /// </summary>
        private class HoleConsolidator
        {
            List<PanelCuttingRow> consolidationGroups = new List<PanelCuttingRow>();

            public int GetConsolidationNumber(PanelCuttingRow row)
            {
                bool foundGroup = false;
                int number = -1;
                for (int i = 0; i < consolidationGroups.Count; i++)
                {
                    if (RowsContainSameHoleInfo(consolidationGroups[i], row))
                    {
                        number = i;
                        foundGroup = true;
                        break;
                    }
                }

                if (!foundGroup)
                {
                    consolidationGroups.Add(row);
                    // The new group's number is its position in the list, found through IndexOf.
                    number = consolidationGroups.IndexOf(row);
                }

                return number;
            }

            /// <summary>
            /// Name and type must match exactly, while position and size match within
            /// Units.ToleranceDistance; MemberHoleConsolidator reuses this to compare holes.
            /// </summary>
            internal static bool RowsContainSameHoleInfo(PanelCuttingRow row1, PanelCuttingRow row2)
            {
                bool match = true;

                match &= row1.HoleName == row2.HoleName;
                match &= row1.HoleType == row2.HoleType;

                // Check location & height
                match &= Math.Abs(row1.HoleLocationFromLeft - row2.HoleLocationFromLeft) < Daldaren.Shared.Units.ToleranceDistance;
                match &= Math.Abs(row1.HoleLocationFromBottom - row2.HoleLocationFromBottom) < Daldaren.Shared.Units.ToleranceDistance;
                match &= Math.Abs(row1.HoleWidth - row2.HoleWidth) < Daldaren.Shared.Units.ToleranceDistance;
                match &= Math.Abs(row1.HoleHeight - row2.HoleHeight) < Daldaren.Shared.Units.ToleranceDistance;

                return match;
            }
        }

        /// <summary>
        /// Created on first use and kept for the rest of the query.
        /// </summary>
        private MemberHoleConsolidator RowMemberHoleConsolidator
        {
            get
            {
                if (rowMemberHoleConsolidator == null)
                {
                    rowMemberHoleConsolidator = new MemberHoleConsolidator();
                }
                return rowMemberHoleConsolidator;
            }
        }

        /// <summary>
        /// Groups members with holes. Each group keeps its first parent row and that row's hole
        /// list, and a member gets the index of the first group whose part data and holes match.
        /// </summary>
        private class MemberHoleConsolidator
        {
            List<Tuple<PanelCuttingRow, List<PanelCuttingRow>>> consolidationGroups = new List<Tuple<PanelCuttingRow, List<PanelCuttingRow>>>();

            public int GetConsolidationNumber(PanelCuttingRow parentRow, List<PanelCuttingRow> holeRows)
            {
                bool foundGroup = false;
                int number = -1;
                for (int i = 0; i < consolidationGroups.Count; i++)
                {
                    var group = consolidationGroups[i];

                    if (ShouldConsolidate(group, parentRow, holeRows))
                    {
                        number = i;
                        foundGroup = true;
                        break;
                    }
                }

                if (!foundGroup)
                {
                    var tuple = new Tuple<PanelCuttingRow, List<PanelCuttingRow>>(parentRow, holeRows);
                    consolidationGroups.Add(tuple);
                    // The new group's number is the index of the tuple just added.
                    number = consolidationGroups.IndexOf(tuple);
                }

                return number;
            }

            /// <summary>
            /// Needs matching part data and the same hole count, and every new hole must match some
            /// existing hole. The check runs only from the new side, so new holes {A, A} against
            /// existing {A, B} count as matching.
            /// </summary>
            private bool ShouldConsolidate(Tuple<PanelCuttingRow, List<PanelCuttingRow>> tuple, PanelCuttingRow parentRow, List<PanelCuttingRow> holeRows)
            {
                if (RowsContainSameInfo(tuple.Item1, parentRow) && tuple.Item2.Count == holeRows.Count)
                {
                    // Check holes
                    bool areHolesConsolidatable = true;
                    foreach (var holeRow in holeRows)
                    {
                        bool foundMatchingHoleRow = false;
                        foreach (var existingRow in tuple.Item2)
                        {
                            if (HoleConsolidator.RowsContainSameHoleInfo(holeRow, existingRow))
                            {
                                foundMatchingHoleRow = true;
                                break;
                            }
                        }

                        if (!foundMatchingHoleRow)
                        {
                            areHolesConsolidatable = false;
                            break;
                        }
                    }

                    return areHolesConsolidatable;
                }

                return false;
            }

            /// <summary>
            /// Label, bevels, miters and material must match exactly, while length matches within
            /// Units.ToleranceDistance.
            /// </summary>
            private static bool RowsContainSameInfo(PanelCuttingRow row1, PanelCuttingRow row2)
            {
                bool match = true;

                match &= row1.PartLabel == row2.PartLabel;
                match &= Math.Abs(row1.PartLength - row2.PartLength) < Daldaren.Shared.Units.ToleranceDistance;
                match &= row1.PartLeftBevel == row2.PartLeftBevel;
                match &= row1.PartLeftMiter == row2.PartLeftMiter;
                match &= row1.PartRightBevel == row2.PartRightBevel;
                match &= row1.PartRightMiter == row2.PartRightMiter;
                match &= row1.PartMaterial == row2.PartMaterial;

                return match;
            }
        }

        #endregion

        #region Utility methods

        /// <summary>
        /// Gets the enum value of the member type that is used to drive the part type of a cut list item.
        /// </summary>
        /// <param name="mbrType">Type of the member.</param>
        /// <returns></returns>
        private MemberType GetPartTypeID(MemberType mbrType)
        {
            // Returns the member type unchanged.
            return mbrType;
        }

        /// <summary>
        /// Gets the report display name of a member type including its reductions, taken from the material takeoff settings when available.
        /// </summary>
        /// <param name="mbrType">Type of the member.</param>
        /// <param name="reductions">The reductions applied to the member.</param>
        /// <returns>The display name.</returns>
        private string GetPartTypeDisplayName(MemberType mbrType, MemberReduction reductions)
        {
            // Uses the report display name from the settings map plus the reductions when the type
            // is configured; otherwise ExtractDisplayName is used and the reductions are not
            // added.
            if (MbrTypeSettingsMap.ContainsKey(mbrType))
            {
                return WoodWallUtilities.AddReductionsToMemberName(MbrTypeSettingsMap[mbrType].DisplayName_Report, reductions);
            }
            else
            {
                return mbrType.ExtractDisplayName();
            }
        }

        #endregion
        /// <summary>
        /// Default units instance, set when the query is constructed and used for every conversion
        /// between distances and report-internal values.
        /// </summary>
        private Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;
    };
}
