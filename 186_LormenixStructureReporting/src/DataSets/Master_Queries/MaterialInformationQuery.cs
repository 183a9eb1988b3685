/*
 * Builds the master material information report table for a job: CreateTable makes an empty
 * MaterialInformationMasterTable and stores three static inclusion switches read from the report
 * parameters, and DoQuery then fills it. DoQuery finds the job's material list manager, loads the
 * named material report properties and may merge job settings into them, reads plan view pricing
 * and level order, and builds lookup tables of included material types, categories and sort
 * numbers. It then gathers entities from the selected level, the selection, the current level or
 * all levels, asks the manager for report tables, and turns each included material cost, connector
 * cost or plan view print list table into one row. Each row starts from shared settings held on a
 * global row. The static switches and the units field are shared state, so CreateTable must run
 * before DoQuery, and DoQuery sets units before any Fill method runs.
 */
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Utilities;
using Daldaren.DisplayProperties;
using Daldaren.EntityManager;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.Units;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
    public class MaterialInformationQuery : BaseQuery
    {
        #region Private Members

        /// <summary>
        /// Unit converter taken from the job in DoQuery; the Fill methods use it to turn raw
        /// distances into display strings, so they only work after DoQuery has set it.
        /// </summary>
        private Units units;

        /// <summary>
        /// Static, so one value is shared by every instance of this query; CreateTable writes it
        /// from the parameters and the DoQuery loop reads it to decide whether plan view print list
        /// tables become rows.
        /// </summary>
        private static bool includePlanViewMaterialData;
        /// <summary>
        /// Shared static switch, set in CreateTable, that lets material cost tables become rows in
        /// DoQuery.
        /// </summary>
        private static bool includeMaterialCostingData;
        /// <summary>
        /// Shared static switch, set in CreateTable, that lets connector cost tables become rows in
        /// DoQuery.
        /// </summary>
        private static bool includeConnectorCostingData;

        #endregion

        #region Public Properties

        internal static bool IncludePlanViewMaterialData { get { return includePlanViewMaterialData; } set { includePlanViewMaterialData = value; } }
        internal static bool IncludeMaterialCostingData { get { return includeMaterialCostingData; } set { includeMaterialCostingData = value; } }
        internal static bool IncludeConnectorCostingData { get { return includeConnectorCostingData; } set { includeConnectorCostingData = value; } }

        #endregion

        #region Parameter Properties
        /// <summary>
        /// True only when the parameter exists, is a LormeNixOutputParameter and holds true; a
        /// missing parameter or one of another type gives false. When true, DoQuery merges job
        /// settings into the report properties.
        /// </summary>
        private bool UseJobSettings
        {
            get
            {
                string key = ReportConstStrings.GetParameterString("UseJobSettings");

                if (Parameters.Contains(key))
                {
                    LormeNixOutputParameter outputParameter = Parameters[key] as LormeNixOutputParameter;

                    if (outputParameter != null)
                        return (bool)outputParameter.Value;
                }

                return false;
            }
        }

        /// <summary>
        /// Falls back to CurrentLevelOrSelection only when the parameter is absent; when present,
        /// the parsing in DetermineOutputType decides, and that has its own default.
        /// </summary>
        private OutputType OutPutType
        {
            get
            {
                OutputType outputType = OutputType.CurrentLevelOrSelection;
                string key = ReportConstStrings.GetParameterString("OutputSetting");

                if (Parameters.Contains(key))
                {
                    // A direct cast, so a parameter stored under this key must be a
                    // LormeNixOutputParameter or the property throws.
                    LormeNixOutputParameter outputParameter = (LormeNixOutputParameter)Parameters[key];
                    string typeString = outputParameter.Value as string;
                    return DetermineOutputType(typeString);
                }

                return outputType;
            }
        }

        /// <summary>
        /// Name of the material report to look up in the library; "&lt;Default&gt;" is used when no
        /// parameter is given. A present parameter whose value is not a string gives null, which
        /// then matches no report name.
        /// </summary>
        private string MaterialListReportType
        {
            get
            {
                string reportType = "<Default>";
                string key = ReportConstStrings.GetParameterString("MaterialListReportType");

                if (Parameters.Contains(key))
                {
                    LormeNixOutputParameter outputParameter = (LormeNixOutputParameter)Parameters[key];
                    string typeString = outputParameter.Value as string;

                    return typeString;
                }

                return reportType;
            }
        }

        #endregion

        #region BaseQuery Properties

        public override string ReportingEngineKey
        {
            // Key under which the reporting engine knows this query.
            get { return "MaterialInformation_Master"; }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            // Asks for job parts as the data context; GetPlanViewTableCollection also handles
            // parts whose context type is JobViewModel.
            get { return new[] { DataContextType.JobParts }; }
        }

        #endregion

        #region BaseQuery Methods

        /// <summary>
        /// Stores the three static inclusion switches before returning the table, so they are in
        /// place for the DoQuery call that fills it.
        /// </summary>
        public override IReportingTable CreateTable()
        {
            var materialTable = new MaterialInformationMasterTable();

            IncludePlanViewMaterialData = GeneralUtils.IncludePlanViewMaterialData(Parameters);
            IncludeMaterialCostingData = GeneralUtils.IncludeMaterialCostingData(Parameters);
            IncludeConnectorCostingData = GeneralUtils.IncludeConnectorCostingData(Parameters);

            return materialTable;
        }

        /// <summary>
        /// Builds every row of the table. The order of steps matters: units must be set before the
        /// Fill methods, the plan view call must run before CreateInclusionTable so that the
        /// latter's list price visibility is the one left on the global row, and all lookup
        /// dictionaries must be filled before the loop over report tables reads them.
        /// </summary>
        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            MaterialInformationMasterTable materialTable = dataTable as MaterialInformationMasterTable;
            // Holds settings shared by every row (hidden columns, taxes, title, default level id);
            // CreateRow and CreatePlanViewRow copy from it, and it is never added to the table
            // itself.
            MaterialInformationMasterRow globalMaterialListRow = new MaterialInformationMasterRow();
            IJob job;
            string location;
            IJobPortalEx jobPortal;

            //Initialize the job variables above.
            JobUtils.GetJobInfo(out jobPortal, out job, out location);
            // Shared with the Fill methods, which convert lengths and depths through it.
            units = job.UnitConvert;

            // Determine if the job is priced by Cost or Price
            System.Nullable<Daldaren.Materials.CostingType> globalCostingType = GeneralUtils.GetCostingType(Parameters);

            //Call the Material List manager to get the reporting tables.
            IMaterialListManager materialListManager = null;

            //Setup the Material List Manager.
            foreach (EntityManagerBase manager in jobPortal.Managers)
            {
                // Every manager is checked and the last one that implements IMaterialListManager
                // is kept.
                if (manager is IMaterialListManager)
                {
                    materialListManager = (IMaterialListManager)(manager);
                }
            }

            // Check if the Material List Manager has not been initialized for the applicable design.
            //  A Null Material List Manager will occur on the Truss side when Designing By Hand.
            //  We do not want to continue with no Material List Manager.
            if (materialListManager == null)
                return;

            //Get the material list properties
            MaterialReportProperties props = null; ;

            // Returns null when no library report with this name holds MaterialReportProperties.
            props = GetMaterialListProperties(MaterialListReportType);

            //If we are supposed to use job settings, merge those properties.
            if (UseJobSettings)
            {
                // The merged object replaces the library properties, and both pricing modes are
                // then forced to the costing type from the parameters, so a null costing type
                // hides unit and total pricing in CreateRow and CreateInclusionTable.
                props = (MaterialReportProperties)materialListManager.MergeProperties(props);
                props.ShowUnitPricing = globalCostingType;
                props.ShowTotalPricing = globalCostingType;
            }

            //Get Plan View Costing Info
            System.Nullable<CostingType> showTotalPrice = null;
            System.Nullable<CostingType> showUnitPrice = null;
            Dictionary<string, int> planViewLevelSortNumbers = new Dictionary<string, int>();

            // Fills showTotalPrice, showUnitPrice and the plan view level order from the plan view
            // params and level tables, and sets the global row's list and total price visibility
            // from the same params table.
            var planViewTableCollection = GetPlanViewTableCollection(globalMaterialListRow, allParts, job, jobPortal, ref showTotalPrice, ref showUnitPrice, ref planViewLevelSortNumbers);

            //Initialize the selected levels, category types and material types.
            List<BribeLio> selectedLevels = new List<BribeLio>();
            // Only AllLevelsConsolidated counts as all levels for the manager's data, while
            // GetReportingEntities below takes any type other than CurrentLevelOrSelection as all
            // levels; AllLevelsSeperated therefore collects every level's entities but is passed
            // to the manager as not consolidated.
            bool outputAllLevels = OutPutType == OutputType.AllLevelsConsolidated;
            // Keyed by material entity type: which material categories each included type may
            // show. Every key added here also gets an entry in entityCategories and
            // entityTypeSortNumbers, which the loop relies on when it indexes entityCategories
            // directly.
            Dictionary<MaterialEntityType, MaterialTypeInclusionFlag> inclusionData = new Dictionary<MaterialEntityType, MaterialTypeInclusionFlag>();
            Dictionary<MaterialEntityType, string> entityCategories = new Dictionary<MaterialEntityType, string>();
            Dictionary<MaterialEntityType, int> entityTypeSortNumbers = new Dictionary<MaterialEntityType, int>();
            Dictionary<string, int> levelSortNumbers = new Dictionary<string, int>();
            Dictionary<string, int> categorySortNumbers = new Dictionary<string, int>();

            //Create the table of included types.
            CreateInclusionTable(globalMaterialListRow, allParts, props, ref selectedLevels, ref inclusionData, ref entityCategories, ref entityTypeSortNumbers, ref levelSortNumbers, ref categorySortNumbers);

            //Get the parent entities to pull material lists from
            EntityCollection entityCollection = GetReportingEntities(jobPortal, OutPutType != OutputType.CurrentLevelOrSelection, selectedLevels);

            //Get the reporting collection from the material list manager.
            var reportTableCollection = materialListManager.GetReportingDataForEntities(entityCollection, outputAllLevels, props.Consolidate, (LormeNix.DisplayProperties.IPropertiesBase)props);

            // Add in the Plan View table.
            var EntitiesWithoutTempLevel = from e in JobUtils.GetEntitiesFromParent(allParts, typeof(BribeLio))
                                               select e.Item1;

            // Create a level list from the level parts.
            var levelList = new EntityCollection(EntitiesWithoutTempLevel);

            // The plan view tables are added after the manager's data for the chosen entities.
            reportTableCollection.Add(planViewTableCollection);

            //Output Materials lists for each table.
            foreach (IReportTable table in reportTableCollection)
            {
                // A row is only added to the table through CreateRow or CreatePlanViewRow, never
                // by constructing it here.
                MaterialInformationMasterRow materialListRow = new MaterialInformationMasterRow();

                // Each table matches at most one branch; a table whose type is switched off by the
                // static flags, or that matches none, produces no row.
                if (table is MaterialCostTable && IncludeMaterialCostingData)
                {
                    MaterialCostTable materialCostTable = table as MaterialCostTable;

                    // Both inclusion checks run before CreateRow, because CreateRow adds the row
                    // to the table at once and a later skip would leave an empty row behind.
                    if (!inclusionData.ContainsKey(materialCostTable.TypeID))
                        continue;

                    // Example: a type whose inclusion flags are DimensionLumber | Steel (1 | 8 =
                    // 9) passes for a Steel material (9 & 8 = 8) but is skipped for an engineered
                    // wood product (9 & 2 = 0).
                    if (!VerifyMaterialTypeInclusion(materialCostTable.TypeID, materialCostTable.MaterialTypeID, inclusionData))
                        continue;

                    MaterialInformationMasterRow materialRow = CreateRow(materialTable, globalMaterialListRow, props);

                    //Populate the row with level sort numbers and Names
                    foreach (BribeLio level in levelList)
                    {
                        // The first level whose name equals the table's level name supplies the
                        // id; when none matches, the row keeps the level id copied from the global
                        // row.
                        if (level.Name == materialCostTable.Level)
                        {
                            materialRow.LevelID = level.ID;
                            break;
                        }
                    }
                    // Safe to index because inclusionData and entityCategories are filled with the
                    // same keys, and the key was checked above.
                    materialRow.Category = entityCategories[materialCostTable.TypeID];

                    if (entityTypeSortNumbers.ContainsKey(materialCostTable.TypeID))
                        materialRow.EntityTypeSortNumber = entityTypeSortNumbers[materialCostTable.TypeID].ToString();

                    materialRow.Level = materialCostTable.Level;
                    // Sets the row's level sort number from the order in which level names are
                    // first seen across all cost rows.
                    GetLevelSortOrder(materialRow, levelSortNumbers);

                    // Wall Framing rows get no category sort number; instead they get a ply column
                    // and a length header that depend on the wall framing type.
                    if (!materialRow.Category.Equals("Wall Framing"))
                    {
                        //Populate the row with a sort number for the category (used to pull the category sort into nested tables.)
                        if (categorySortNumbers.ContainsKey(materialRow.Category))
                            materialRow.CategorySortNumber = categorySortNumbers[materialRow.Category].ToString();
                    }
                    else
                    {
                        // Only beams and posts make the ply column visible; other wall framing
                        // types leave the row's default.
                        if (materialCostTable.TypeID == MaterialEntityType.WF_Beams ||
                             materialCostTable.TypeID == MaterialEntityType.WF_Posts)
                            materialRow.HideWallFramingPlyColumn = false;

                        // Types not listed here keep the row's default length header.
                        switch (materialCostTable.TypeID)
                        {
                            case MaterialEntityType.WF_Blocking:
                                materialRow.WallFramingLengthColumnHeader = "Total Length";
                                break;
                            case MaterialEntityType.WF_StudFraming:
                                materialRow.WallFramingLengthColumnHeader = "Size";
                                break;
                            case MaterialEntityType.WF_Headers:
                            case MaterialEntityType.WF_OpeningBracing:
                                materialRow.WallFramingLengthColumnHeader = "Nominal Length";
                                break;
                        }
                    }

                    //Populate the WF_Framing info into the material row.
                    FillMaterialCostInfo(materialRow, materialCostTable);
                }
                else if (table is ConnectorCostTable && IncludeConnectorCostingData)
                {
                    ConnectorCostTable connectorCostTable = table as ConnectorCostTable;

                    // Connector tables are checked only for presence in the inclusion data, not
                    // against the material category flags.
                    if (!inclusionData.ContainsKey(connectorCostTable.TypeID))
                        continue;

                    MaterialInformationMasterRow connectorRow = CreateRow(materialTable, globalMaterialListRow, props);

                    //Populate the row with level Name
                    foreach (BribeLio level in levelList)
                    {
                        if (level.Name == connectorCostTable.Level)
                        {
                            connectorRow.LevelID = level.ID;
                            break;
                        }
                    }
                    // Connector rows get level and category but no category or entity type sort
                    // numbers.
                    connectorRow.Category = entityCategories[connectorCostTable.TypeID];
                    connectorRow.Level = connectorCostTable.Level;
                    GetLevelSortOrder(connectorRow, levelSortNumbers);

                    FillConnectorCostInfo(connectorRow, connectorCostTable);
                }
                else if (table is Daldaren.Shared.DisplayProperties.PrintListsDataTable && IncludePlanViewMaterialData)
                {
                    var pvMaterialList = table as Daldaren.Shared.DisplayProperties.PrintListsDataTable;
                    // Plan view rows copy only the list price and total price visibility and the
                    // level id from the global row, not the tax or title settings.
                    MaterialInformationMasterRow planViewRow = CreatePlanViewRow(materialTable, globalMaterialListRow);

                    //Populate the row with level Name
                    foreach (BribeLio level in levelList)
                    {
                        if (level.Name == pvMaterialList.Level)
                        {
                            planViewRow.LevelID = level.ID;
                            break;
                        }
                    }

                    // Sort numbers for Level tabs are determined by the job level order. The above structure offsets the level id to
                    // avoid conflicting level id's when compacting tables together. This will offset the level id's without changing what we want.
                    planViewRow.Level = pvMaterialList.Level;
                    // The level name must have come from a PrintListsLevelTable, since the indexer
                    // throws for a missing key. Example: a level with sort number 0 gets "1",
                    // keeping plan view level order while moving it off zero.
                    planViewRow.LevelSortNumber = (planViewLevelSortNumbers[planViewRow.Level] + 1).ToString();

                    // Cost gives ByCost true and ByPrice false, Price the reverse; a null costing
                    // type leaves both flags at their defaults.
                    if (showTotalPrice != null)
                    {
                        planViewRow.MaterialCostingTotalByCost = showTotalPrice == CostingType.Cost;
                        planViewRow.MaterialCostingTotalByPrice = showTotalPrice == CostingType.Price;
                    }

                    if (showUnitPrice != null)
                    {
                        planViewRow.MaterialCostingUnitByCost = showUnitPrice == CostingType.Cost;
                        planViewRow.MaterialCostingUnitByPrice = showUnitPrice == CostingType.Price;
                    }

                    FillPrintListInfo(planViewRow, pvMaterialList);
                }
            }
        }
        #endregion

        #region Internal Enums

        /// <summary>
        /// Values match the lowercase strings parsed by DetermineOutputType.
        /// </summary>
        private enum OutputType
        {
            CurrentLevelOrSelection = 0,
            AllLevelsConsolidated = 1,
            AllLevelsSeperated = 2
        };

        /// <summary>
        /// Each value is a separate bit so a type can allow several material categories at once,
        /// and VerifyMaterialTypeInclusion tests one bit at a time.
        /// </summary>
        [Flags]
        private enum MaterialTypeInclusionFlag
        {
            DimensionLumber = 1,
            EWP = 2,
            UDM = 4,
            Steel = 8
        };

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the output type based on the input string passed in.  
        /// </summary>
        private OutputType DetermineOutputType(string outputType)
        {
            // The comparison ignores case, so "AllLevelsConsolidated" and "alllevelsconsolidated"
            // both match. The value must not be null, since ToLower is called on it.
            string output = outputType.ToLower();

            if (output.Equals("currentlevelorselection"))
                return OutputType.CurrentLevelOrSelection;
            else if (output.Equals("alllevelsconsolidated"))
                return OutputType.AllLevelsConsolidated;
            else if (output.Equals("alllevelsseperated"))
                return OutputType.AllLevelsSeperated;

            // Any unrecognised string falls through to AllLevelsSeperated.
            return OutputType.AllLevelsSeperated;
        }

        /// <summary>
        /// Returns the selected material list properties from the library.
        /// </summary>
        private MaterialReportProperties GetMaterialListProperties(string propertiesName)
        {
            //Pull Material Report Properties from Material Library.
            foreach (var report in LibraryManager.GetReports())
            {
                // Returns the first library report whose name matches exactly (case sensitive) and
                // whose properties are MaterialReportProperties; null report entries are skipped.
                if (report != null && report.properties is MaterialReportProperties && report.ReportName.Equals(propertiesName))
                {
                    return (MaterialReportProperties)(report.properties);
                }
            }

            return null;
        }

        /// <summary>
        /// Populate sort numbers with a string (used for ordering Levels and categories).
        /// </summary>
        private void PopulateSortNumbers(string key, Dictionary<string, int> sortNumbers)
        {
            // A key already present keeps its number, so the numbers follow the order in which
            // keys are first seen.
            if (!sortNumbers.ContainsKey(key))
            {
                int sortNum = FindNextSortNumber(sortNumbers);
                sortNumbers.Add(key, sortNum);
            }
        }

        /// <summary>
        /// Find a free sort number.
        /// </summary>
        private int FindNextSortNumber(Dictionary<string, int> sortNumbers)
        {
            // Example: values {1, 3} give 4, and an empty dictionary gives 1; numbering is max
            // plus one, not the count, so a gap is never reused.
            int maxNumberID = 0;
            foreach (string type in sortNumbers.Keys)
            {
                if (sortNumbers[type] > maxNumberID)
                    maxNumberID = sortNumbers[type];
            }

            return maxNumberID + 1;
        }


        /// <summary>
        /// Populate sort numbers with a MaterialEntityType (used for ordering material types).
        /// </summary>
        private void PopulateSortNumbers(MaterialEntityType key, Dictionary<MaterialEntityType, int> sortNumbers)
        {
            // Same first-seen numbering as the string overload, used for material entity types.
            if (!sortNumbers.ContainsKey(key))
            {
                int sortNum = FindNextSortNumber(sortNumbers);
                sortNumbers.Add(key, sortNum);
            }
        }

        /// <summary>
        /// Find a free sort number.
        /// </summary>
        private int FindNextSortNumber(Dictionary<MaterialEntityType, int> sortNumbers)
        {
            // Example: values {2, 5} give 6; an empty dictionary gives 1.
            int maxNumberID = 0;
            foreach (MaterialEntityType type in sortNumbers.Keys)
            {
                if (sortNumbers[type] > maxNumberID)
                    maxNumberID = sortNumbers[type];
            }

            return maxNumberID + 1;
        }

        /// <summary>
        /// Tests the single flag matching the material's category against the flags stored for its
        /// entity type. The entity type must be a key in inclusionData, as the indexer throws
        /// otherwise; DoQuery checks this first. A category not handled in the switch gives false.
        /// </summary>
        private bool VerifyMaterialTypeInclusion(MaterialEntityType materialEntityType,
                                                MaterialTypeCategory materialTypeCategory,
                                                Dictionary<MaterialEntityType, MaterialTypeInclusionFlag> inclusionData)
        {
            switch (materialTypeCategory)
            {
                case MaterialTypeCategory.DimensionLumber:
                    return (inclusionData[materialEntityType] & MaterialTypeInclusionFlag.DimensionLumber) != 0;
                case MaterialTypeCategory.EngineeredWoodProduct:
                    return (inclusionData[materialEntityType] & MaterialTypeInclusionFlag.EWP) != 0;
                case MaterialTypeCategory.UniversalDesignMember:
                    return (inclusionData[materialEntityType] & MaterialTypeInclusionFlag.UDM) != 0;
                case MaterialTypeCategory.Steel:
                    return (inclusionData[materialEntityType] & MaterialTypeInclusionFlag.Steel) != 0;
            }

            return false;
        }

        /// <summary>
        /// Creates a row, adds it to the table straight away, then copies the shared hide, tax,
        /// title and level id settings from the global row and sets the costing flags from the
        /// report properties.
        /// </summary>
        private MaterialInformationMasterRow CreateRow(MaterialInformationMasterTable table, MaterialInformationMasterRow globalMaterialCostingRow, MaterialListPropertiesBase props)
        {
            MaterialInformationMasterRow row = new MaterialInformationMasterRow();
            table.Add(row);

            row.HidePrice = globalMaterialCostingRow.HidePrice;
            row.HideListPrice = globalMaterialCostingRow.HideListPrice;
            row.HideTaxes = globalMaterialCostingRow.HideTaxes;
            row.ReportTitle = globalMaterialCostingRow.ReportTitle;
            row.LevelID = globalMaterialCostingRow.LevelID;
            row.TaxOneName = globalMaterialCostingRow.TaxOneName;
            row.TaxOneValue = globalMaterialCostingRow.TaxOneValue;
            row.TaxTwoName = globalMaterialCostingRow.TaxTwoName;
            row.TaxTwoValue = globalMaterialCostingRow.TaxTwoValue;
            row.TaxThreeName = globalMaterialCostingRow.TaxThreeName;
            row.TaxThreeValue = globalMaterialCostingRow.TaxThreeValue;
            row.TaxFourName = globalMaterialCostingRow.TaxFourName;
            row.TaxFourValue = globalMaterialCostingRow.TaxFourValue;
            row.HideTaxOne = globalMaterialCostingRow.HideTaxOne;
            row.HideTaxTwo = globalMaterialCostingRow.HideTaxTwo;
            row.HideTaxThree = globalMaterialCostingRow.HideTaxThree;
            row.HideTaxFour = globalMaterialCostingRow.HideTaxFour;
            row.HideCurrentSubtotal = globalMaterialCostingRow.HideCurrentSubtotal;
            row.HideHangers = globalMaterialCostingRow.HideHangers;

            // A null total pricing mode leaves both total costing flags at their defaults; Cost
            // sets ByCost true and ByPrice false, Price the reverse.
            System.Nullable<CostingType> total = props.ShowTotalPricing;
            if (total != null)
            {
                row.MaterialCostingTotalByCost = total == CostingType.Cost;
                row.MaterialCostingTotalByPrice = total == CostingType.Price;
            }

            System.Nullable<CostingType> unit = props.ShowUnitPricing;
            if (unit != null)
            {
                row.MaterialCostingUnitByCost = unit == CostingType.Cost;
                row.MaterialCostingUnitByPrice = unit == CostingType.Price;
            }
            return row;
        }

        /// <summary>
        /// Example: rows for levels "A", "B", "A" get sort numbers "1", "2", "1". The row's Level
        /// must be set before the call, and a null Level would throw as a dictionary key.
        /// </summary>
        private void GetLevelSortOrder(MaterialInformationMasterRow row, Dictionary<string, int> levelSortNumbers)
        {
            int levelSortOrder;

            if (!levelSortNumbers.ContainsKey(row.Level))
            {
                levelSortOrder = FindNextSortNumber(levelSortNumbers);
                levelSortNumbers.Add(row.Level, levelSortOrder);
                row.LevelSortNumber = levelSortOrder.ToString();
            }
            else
            {
                levelSortOrder = levelSortNumbers[row.Level];
                row.LevelSortNumber = levelSortNumbers[row.Level].ToString();
            }
        }

        /// <summary>
        /// Example: "Wall Framing" gives "2" and any name not listed gives "0". The comparison is
        /// exact and case sensitive, and listName must not be null.
        /// </summary>
        private string GetMaterialListSortNumber(string listName)
        {
            // Matches the defaults of the material list
            if (listName.Equals("Products"))
                return "1";
            else if (listName.Equals("Wall Framing"))
                return "2";
            else if (listName.Equals("Accessories"))
                return "3";
            else if (listName.Equals("Blocking"))
                return "4";
            else
                return "0";
        }

        #endregion

        #region Private Plan View Specific Methods

        /// <summary>
        /// Adds the row to the table as it is created, and copies only the plan view price
        /// visibility and the default level id.
        /// </summary>
        private MaterialInformationMasterRow CreatePlanViewRow(MaterialInformationMasterTable table, MaterialInformationMasterRow planViewMaterialListRow)
        {
            MaterialInformationMasterRow row = new MaterialInformationMasterRow();
            table.Add(row);

            row.HideListPrice = planViewMaterialListRow.HideListPrice;
            row.HideTotalPrice = planViewMaterialListRow.HideTotalPrice;
            row.LevelID = planViewMaterialListRow.LevelID;

            return row;
        }

        /// <summary>
        /// Distances go through units, so this must run after DoQuery has set that field; SubTypeID
        /// is only written when present, otherwise the row's value stays as it was.
        /// </summary>
        private void FillMaterialCostInfo(MaterialInformationMasterRow materialRow, MaterialCostTable materialCostTable)
        {
            materialRow.PlotID = materialCostTable.Label;
            materialRow.Length = units.DistanceToSuite(materialCostTable.Length);
            materialRow.Product = materialCostTable.Product;
            materialRow.Plies = materialCostTable.Ply.ToString();
            materialRow.NetQuantity = materialCostTable.Quantity.ToString();
            materialRow.ListPrice = materialCostTable.MaterialCost;
            materialRow.Price = materialCostTable.TotalCost;
            materialRow.PartCode = materialCostTable.PartCode;
            materialRow.TypeName = materialCostTable.TypeID.ExtractDisplayName();
            materialRow.Level = materialCostTable.Level;
            materialRow.Depth = units.DistanceToSuite(materialCostTable.ActualDepth);
            materialRow.NominalDepth = units.DistanceToSuite(materialCostTable.NominalDepth);
            materialRow.MaterialSortID = materialCostTable.SortID;
            materialRow.TypeID = materialCostTable.TypeID.ToString();

            if (materialCostTable.SubTypeID != null)
            {
                materialRow.SubTypeID = materialCostTable.SubTypeID.ToString();
            }
        }

        /// <summary>
        /// Marks the row as holding hanger data, then maps the table's fastener fields to the row's
        /// face and member nail columns depending on the connector product type.
        /// </summary>
        private void FillConnectorCostInfo(MaterialInformationMasterRow connectorRow, ConnectorCostTable connectorCostTable)
        {
            connectorRow.RowContainsHangerInfo = true;
            connectorRow.Product = connectorCostTable.Product;
            connectorRow.ProductType = connectorCostTable.ProductType.ExtractDisplayName();

            switch (connectorCostTable.ProductType)
            {
                // Hangers keep their face and member nail values as they are.
                case ConnectorProductType.Hanger:
                    connectorRow.FaceNails = connectorCostTable.FaceNails;
                    connectorRow.MemberNails = connectorCostTable.MemberNails;
                    break;

                // For THD products the general fasteners fill the member nail column.
                case ConnectorProductType.THD:
                    connectorRow.MemberNails = connectorCostTable.Fasteners;
                    connectorRow.FaceNails = connectorCostTable.FaceNails;
                    break;
                // For any other product type the supporting member fasteners become face nails and
                // the supported member fasteners become member nails.
                default:
                    connectorRow.FaceNails = connectorCostTable.SupportingMemberFasteners;
                    connectorRow.MemberNails = connectorCostTable.SupportedMemberFasteners;
                    break;
            }

            connectorRow.TopNails = connectorCostTable.TopNails;
            connectorRow.Flange = connectorCostTable.Flange;
            connectorRow.NetQuantity = connectorCostTable.Quantity.ToString();
            connectorRow.ListPrice = connectorCostTable.MaterialCost;
            connectorRow.Price = connectorCostTable.TotalCost;
            connectorRow.PartCode = connectorCostTable.PartCode;
            connectorRow.ConnectorManufacturer = connectorCostTable.ConnectorManufacturer;
            connectorRow.TypeName = connectorCostTable.TypeID.ExtractDisplayName();
            connectorRow.Level = connectorCostTable.Level;
            connectorRow.MaterialSortID = connectorCostTable.SortID;
            connectorRow.TypeID = connectorCostTable.TypeID.ToString();
        }

        /// <summary>
        /// Copies the print list values one for one, converting lengths, widths, heights, thickness
        /// and location through units, and derives the list sort number from the list name.
        /// </summary>
        private void FillPrintListInfo(MaterialInformationMasterRow dataRow, PrintListsDataTable printListDataTable)
        {
            dataRow.PlotID = printListDataTable.PlotID;
            dataRow.Length = units.DistanceToSuite(printListDataTable.Length);
            dataRow.Product = printListDataTable.Product;
            dataRow.Plies = printListDataTable.Ply.ToString();
            dataRow.ListPrice = printListDataTable.ListPrice;
            dataRow.TotalPrice = printListDataTable.Price;
            dataRow.Bundle = printListDataTable.BundleAssoc;
            dataRow.OpeningLabel = printListDataTable.OpeningLabel;
            dataRow.Height = printListDataTable.Height;
            dataRow.PanelThickness = units.DistanceToSuite(printListDataTable.PanelThickness);
            dataRow.StudSize = printListDataTable.StudSize;
            dataRow.LoadBearing = printListDataTable.IsPanelLoadBearing;
            dataRow.Sheathing = printListDataTable.SheathingType;
            dataRow.Header = printListDataTable.HeaderLabel;
            dataRow.Quantity = printListDataTable.Quantity.ToString();
            dataRow.Width = units.DistanceToSuite(printListDataTable.Width);
            dataRow.DoorSwing = printListDataTable.DoorSwing;
            dataRow.HeaderHeight = units.DistanceToSuite(printListDataTable.HeaderHeight);
            dataRow.HeaderMaterial = printListDataTable.HeaderMaterial;
            dataRow.KingStud = printListDataTable.KingStudQuantity;
            dataRow.Trimmers = printListDataTable.TrimmerQuantity;
            dataRow.Manufacturer = printListDataTable.Manufacturer;
            dataRow.FaceNails = printListDataTable.FaceNails;
            dataRow.TopNails = printListDataTable.TopNails;
            dataRow.MemberNails = printListDataTable.MemberNails;
            dataRow.Skew = printListDataTable.Skew;
            dataRow.Slope = printListDataTable.Slope;
            dataRow.SupportingMaterial = printListDataTable.SupportingMember;
            dataRow.BackerBlocks = printListDataTable.BackerBlocks;
            dataRow.SupportedMaterial = printListDataTable.SupportedMember;
            dataRow.WebStiffeners = printListDataTable.WebStiffeners;
            dataRow.Location = units.DistanceToSuite(printListDataTable.InternalLocation);
            dataRow.Face = printListDataTable.Face;
            dataRow.ChordType = printListDataTable.ChordType;
            dataRow.Level = printListDataTable.Level;
            dataRow.ListName = printListDataTable.ListName;
            dataRow.PanelLength = units.DistanceToSuite(printListDataTable.PanelLength);
            dataRow.PanelHeight = units.DistanceToSuite(printListDataTable.PanelHeight);
            dataRow.PanelLabel = printListDataTable.PanelLabel;
            // Must follow the ListName assignment, since the sort number is computed from it.
            dataRow.MaterialListSortNumber = GetMaterialListSortNumber(dataRow.ListName);
            dataRow.MaterialUserDefined = printListDataTable.MaterialUserDefined;
            dataRow.ConnectorUserDefined = printListDataTable.ConnectorUserDefined;
            dataRow.EstimateName = printListDataTable.EstimateName;
            dataRow.EstimateSelection = printListDataTable.EstimateSelection;
            dataRow.EstimateFormula = printListDataTable.EstimateFormula;
            dataRow.EstimateCalculation = printListDataTable.EstimateCalculation;
            dataRow.EstimateMBAItem = printListDataTable.EstimateMbaItem;
            dataRow.ShowEstimateMBAItem = printListDataTable.ShowEstimateMbaItem;
            dataRow.Flange = printListDataTable.Flange;
            dataRow.Attachment = printListDataTable.Attachment;
            dataRow.PartCode = printListDataTable.PartCode;
            dataRow.HoleScheduleMemberLabel = printListDataTable.HoleScheduleMemberLabel;
            dataRow.HoleScheduleDisplayQuantity = printListDataTable.HoleScheduleDisplayQuantity;
            dataRow.HoleScheduleObstruction = printListDataTable.HoleScheduleObstruction;
            dataRow.HoleScheduleShape = printListDataTable.HoleScheduleShape;
            dataRow.HoleScheduleWidth = printListDataTable.HoleScheduleWidth;
            dataRow.HoleScheduleHeight = printListDataTable.HoleScheduleHeight;
            dataRow.HoleScheduleStartDistance = printListDataTable.HoleScheduleStartDistance;
            dataRow.HoleScheduleTopDistance = printListDataTable.HoleScheduleTopDistance;
        }

        /// <summary>
        /// Returns the collection holding the plan view tables and, while scanning it, fills the
        /// pricing modes, the global row's price visibility and the plan view level order passed by
        /// reference. allParts must not be empty, because First is called on it.
        /// </summary>
        private ReportTableCollection GetPlanViewTableCollection(MaterialInformationMasterRow globalRow, IEnumerable<DataContextPart> allParts, IJob job, IJobPortalEx jobPortal, ref System.Nullable<Daldaren.Materials.CostingType> showTotalPrice, ref System.Nullable<Daldaren.Materials.CostingType> showUnitPrice, ref Dictionary<string, int> planViewLevelSortNumbers)
        {
            ReportTableCollection materialCollection = null;

            // Only the first part's context type is checked; when it is not JobViewModel the job's
            // own report table collection is used and the parts themselves are not read here.
            if (allParts.First().ContextType != DataContextType.JobViewModel)
                // allParts contains multiple entities
                materialCollection = job.ReportTableCollection;
            else
            {
                materialCollection = new ReportTableCollection();
                foreach (var part in allParts)
                    materialCollection.Add(jobPortal.Managers.ManagerMaterialList.GetReportingTables(part.ApplicationData as IPlanViewMaterialList));
            }

            // Interrogate the collection for the plan view material list
            foreach (IReportTable table in materialCollection)
            {
                // We only want the params and levels for the right plan view.
                if (table is Daldaren.Shared.DisplayProperties.PrintListsParamsTable)
                {
                    var bldgTable = table as Daldaren.Shared.DisplayProperties.PrintListsParamsTable;
                    // A null pricing mode means the column is hidden. When several params tables
                    // are present, the last one scanned sets these values.
                    globalRow.HideListPrice = !bldgTable.ShowUnitPrices.HasValue;
                    globalRow.HideTotalPrice = !bldgTable.ShowTotalPrices.HasValue;

                    showUnitPrice = bldgTable.ShowUnitPrices;
                    showTotalPrice = bldgTable.ShowTotalPrices;
                }
                else if (table is Daldaren.Shared.DisplayProperties.PrintListsLevelTable)
                {
                    var levelTable = table as Daldaren.Shared.DisplayProperties.PrintListsLevelTable;
                    // Add throws if two level tables carry the same level name.
                    planViewLevelSortNumbers.Add(levelTable.Level, levelTable.SortNumber);
                }
            }

            return materialCollection;
        }
        #endregion

        #region Create Inclusion Table
        /// <summary>
        /// Sets the global row's price, title and tax visibility from the report properties, fills
        /// the inclusion, category and sort number dictionaries from each MaterialInclusionTable,
        /// and records the selected level. materialReportProperties must not be null, since its
        /// members are read at once.
        /// </summary>
        private void CreateInclusionTable(MaterialInformationMasterRow globalRow, IEnumerable<DataContextPart> allParts, MaterialReportProperties materialReportProperties, ref List<BribeLio> selectedLevels, ref Dictionary<MaterialEntityType, MaterialTypeInclusionFlag> inclusionData, ref Dictionary<MaterialEntityType, string> entityCategories, ref Dictionary<MaterialEntityType, int> entityTypeSortNumbers, ref Dictionary<string, int> levelSortNumbers, ref Dictionary<string, int> categorySortNumbers)
        {
            bool showTaxes = materialReportProperties.ShowTaxes;
            bool showAdditionalCharges = materialReportProperties.ShowAdditionalCharges;
            // A null total pricing mode hides the price column; the same rule applies to unit
            // pricing and the list price column.
            bool priceHidden = !materialReportProperties.ShowTotalPricing.HasValue;

            globalRow.HidePrice = priceHidden;
            globalRow.HideListPrice = !materialReportProperties.ShowUnitPricing.HasValue;
            globalRow.ReportTitle = materialReportProperties.ReportTitle;

            // Taxes show only when the properties allow them and at least one of the four tax
            // columns is not hidden. Example: ShowTaxes true with only HideTaxOne false gives
            // visible, so HideTaxes is false.
            bool materialCostingTaxVisible = showTaxes && !(
                                                            globalRow.HideTaxOne &&
                                                            globalRow.HideTaxTwo &&
                                                            globalRow.HideTaxThree &&
                                                            globalRow.HideTaxFour
                                                            );

            globalRow.HideTaxes = (!materialCostingTaxVisible);

            foreach (IReportTable table in materialReportProperties.GetReportData())
            {
                if (table is MaterialInclusionTable)
                {
                    // Starts with no bits set and adds one bit per included material category; a
                    // table including nothing gets 0, which makes VerifyMaterialTypeInclusion
                    // reject every category for that type.
                    MaterialTypeInclusionFlag flags = 0;

                    if ((table as MaterialInclusionTable).IncludeDimensionLumber)
                        flags |= MaterialTypeInclusionFlag.DimensionLumber;
                    if ((table as MaterialInclusionTable).IncludeEWP)
                        flags |= MaterialTypeInclusionFlag.EWP;
                    if ((table as MaterialInclusionTable).IncludeUDM)
                        flags |= MaterialTypeInclusionFlag.UDM;
                    if ((table as MaterialInclusionTable).IncludeSteel)
                        flags |= MaterialTypeInclusionFlag.Steel;

                    // Add throws if two inclusion tables share a TypeID; these two dictionaries
                    // get the same key so the DoQuery loop can index entityCategories once
                    // inclusionData contains the type.
                    inclusionData.Add((table as MaterialInclusionTable).TypeID, flags);
                    entityCategories.Add((table as MaterialInclusionTable).TypeID, (table as MaterialInclusionTable).Category);

                    //Populate category sort numbers.  These are used for grouping and will be pulled into the row.  
                    //We need to keep up with this information now so that we can group levels by category and type type name.
                    PopulateSortNumbers((table as MaterialInclusionTable).Category, categorySortNumbers);

                    //Populate type names into the row.  We need to keep up with this information now so that we can group
                    //levels by category and type type name.  The values are based on the inclusion table's values.
                    PopulateSortNumbers((table as MaterialInclusionTable).TypeID, entityTypeSortNumbers);
                }
            }

            OutputType outputType = OutPutType;

            //Figure out which levels are selected.
            foreach (var part in allParts)
            {
                // Only the first part whose ApplicationData is a BribeLio is added; when no such
                // part exists the list stays empty and GetReportingEntities falls back to the
                // output type.
                if (part.ApplicationData is BribeLio)
                {
                    selectedLevels.Add(part.ApplicationData as BribeLio);
                    break;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Chooses the entities whose material lists are reported: the given levels when any are
        /// passed, otherwise the selected reportable items or the current level when
        /// outputAllLevels is false, otherwise every level in the job. In each case entities the
        /// layering container marks as model only are skipped.
        /// </summary>
        public static EntityCollection GetReportingEntities(Daldaren.ServiceInterfaces.IJobPortalEx jobPortal, bool outputAllLevels, List<BribeLio> specificLevels)
        {
            EntityCollection entityCollection = new EntityCollection();
            if (specificLevels.Count > 0)
            {
                List<IEntityContainer> repEntityCol = new List<IEntityContainer>();
                if (specificLevels != null)
                {
                    foreach (BribeLio level in specificLevels)
                    {
                        // Each level is cast to IEntityContainer, so a BribeLio must implement it
                        // or the cast throws.
                        repEntityCol.Add((IEntityContainer)level);
                    }
                }
                foreach (IEntityContainer entity in repEntityCol)
                {
                    //Get all the entities for this entity container
                    foreach (IEntity entityContent in entity.InternalEntities)
                    {
                        if (entityContent.ContainingJob != null && entityContent.ContainingJob.LayeringContainer.IsModelOnlyEntity(entityContent.ID))
                        {
                            continue;//We don't want to add this entity as it is part of the model Level Only
                        }
                        entityCollection.Add(entityContent);
                    }
                }
            }
            else if (!outputAllLevels)
            {
                // Selection wins over the current level only when at least one selected item is
                // IReportable; selected items that are not reportable are then skipped one by one.
                if (jobPortal.Job.SelectedItems.CountOf(typeof(Daldaren.Shared.IReportable)) > 0)
                {
                    foreach (HitTestDetail detail in jobPortal.Job.SelectedItems)
                    {
                        IReportable reportableEntityCheck = detail.Entity as IReportable;
                        IEntity selectedEntity = reportableEntityCheck as IEntity;

                        if (reportableEntityCheck != null)
                        {
                            if (selectedEntity.ContainingJob != null && selectedEntity.ContainingJob.LayeringContainer.IsModelOnlyEntity(selectedEntity.ID))
                            {
                                continue;//We don't want to add this entity as it is part of the model Level Only
                            }
                            entityCollection.Add(selectedEntity);
                        }

                    }
                }
                else
                {
                    //Loop through the current level and add all the entities to our collection
                    foreach (IEntity entity in jobPortal.Job.CurrentLevel.InternalEntities)
                    {
                        if (entity.ContainingJob != null && entity.ContainingJob.LayeringContainer.IsModelOnlyEntity(entity.ID))
                        {
                            continue;//We don't want to add this entity as it is part of the model Level Only
                        }
                        entityCollection.Add(entity);
                    }

                }
            }
            else
            {
                //Loop through the levels and add to our collection from each level.
                foreach (IEntity levelOrBuilding in jobPortal.Job.InternalEntities)
                {
                    // Level containers are opened one level deeper so the entities of each level
                    // they hold are collected; any other container is read directly.
                    BribeLioContainer levelContainer = levelOrBuilding as BribeLioContainer;
                    //We want to ask for the levels for both the Model and a Building level at job.Level so we don't have to ask if a level (no building)
                    //     or building with levels.
                    if (levelContainer != null)
                    {
                        foreach (IEntityContainer level in levelContainer.InternalEntities)
                        {
                            //Get all the entities for this entity container
                            foreach (IEntity entity in level.InternalEntities)
                            {
                                if (entity.ContainingJob != null && entity.ContainingJob.LayeringContainer.IsModelOnlyEntity(entity.ID))
                                {
                                    continue;//We don't want to add this entity as it is part of the model Level Only
                                }
                                entityCollection.Add(entity);
                            }
                        }
                    }
                    else //If this is the entity type is a standalone building, get all the levels and populate the list with their entities.
                    {
                        IEntityContainer entityContainer = levelOrBuilding as IEntityContainer;
                        if (entityContainer != null)
                        {
                            //Get all the entities for this entity container
                            foreach (IEntity entity in entityContainer.InternalEntities)
                            {
                                if (entity.ContainingJob != null && entity.ContainingJob.LayeringContainer.IsModelOnlyEntity(entity.ID))
                                {
                                    continue;//We don't want to add this entity as it is part of the model Level Only
                                }
                                entityCollection.Add(entity);
                            }
                        }
                    }
                }
            }

            return entityCollection;
        }

        #endregion
    }
}
