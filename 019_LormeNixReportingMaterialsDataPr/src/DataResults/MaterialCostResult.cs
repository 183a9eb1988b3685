/*
 * Builds a flat material-cost table for the report engine. The constructor declares 28 fields, and
 * each static Create then runs ProcessCommand, which pulls costs through ResultsHelper, turns them
 * into MaterialCostData rows and finally attaches part codes. Rows come from one of two paths.
 * Without both delegates, every cost is mapped by its material handle type in
 * ProcessFullMaterialList. With both delegates, costs are filtered by reportability and the
 * category test, optionally limited to the materials of selected lists, and then mapped by the
 * caller's delegate. GetRecordData then serves the collected rows one at a time in the declared
 * field order.
 */
using LormeNix.Materials.API;
using LormeNix.MaterialManagement.BusinessModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Common;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessModel.Ex;
using LormeNix.Reporting.MaterialsDataProvider.DataItems;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.MaterialsDataProvider.DataResults
{
    public class MaterialCostResult : LormeNixDataResult
    {
        /// <summary>
        /// Decides whether a cost belongs in this report. It is only consulted on the delegate
        /// path, and only after ResultsHelper.IsReportable has passed.
        /// </summary>
        public delegate bool MaterialCategoryTestDelegate(MaterialCost cost);

        /// <summary>
        /// Maps one cost to a row; returning null drops that cost from the report.
        /// </summary>
        public delegate MaterialCostData MaterialCostDataDelegate(MaterialCost materialCost);

        private const int FIELDSNUMBER = 22;
        /// <summary>
        /// Rows collected by ProcessCommand and later given part codes by FillPartCodeFields;
        /// GetRecordData reads them by CurrentRecord.
        /// </summary>
        private readonly List<MaterialCostData> _materialCosts = new List<MaterialCostData>();
        
        /// <summary>
        /// Both delegates must be non-null for the filtered path; if either is null, ProcessCommand
        /// ignores both and maps every cost itself.
        /// </summary>
        private MaterialCategoryTestDelegate _materialCategoryTestDelegate;
        private MaterialCostDataDelegate _materialCostDataDelegate;

        /// <summary>
        /// The constructor declares the fields before ProcessCommand runs, so the schema exists
        /// even when schemaOnly is true.
        /// </summary>
        public static MaterialCostResult Create(MaterialsOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            MaterialCostResult dataResult = new MaterialCostResult(dataProvider, command);
            dataResult.ProcessCommand(command, schemaOnly, currentDataSelection);

            return dataResult;
        }

        /// <summary>
        /// ProcessCommand is called here rather than from the constructor, so both delegates are
        /// already stored when it checks them.
        /// </summary>
        public static MaterialCostResult Create(MaterialsOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection, MaterialCategoryTestDelegate materialCategoryTestDelegate, MaterialCostDataDelegate materialCostDataDelegate)
        {
            MaterialCostResult dataResult = new MaterialCostResult(dataProvider, materialCategoryTestDelegate, materialCostDataDelegate, command);
            dataResult.ProcessCommand(command, schemaOnly, currentDataSelection);

            return dataResult;
        }

        private MaterialCostResult(MaterialsOutputDataProvider dataProvider, LormeNixOutputCommand command) : base(dataProvider)
        {
            DefineFields(command);
        }

        /// <summary>
        /// Chains to the other constructor, so DefineFields runs before the delegates are assigned;
        /// neither delegate is read until ProcessCommand.
        /// </summary>
        private MaterialCostResult(MaterialsOutputDataProvider dataProvider, 
            MaterialCategoryTestDelegate materialCategoryTestDelegate,
            MaterialCostDataDelegate materialCostDataDelegate, 
            LormeNixOutputCommand command)
            : this(dataProvider, command)
        {
            _materialCategoryTestDelegate = materialCategoryTestDelegate;
            _materialCostDataDelegate = materialCostDataDelegate;
        }

        /// <summary>
        /// Advances the cursor first, then copies the row at that index into FieldData in exactly
        /// the order DefineFields declares. Returns false without touching FieldData once the
        /// cursor passes the last row. A new field needs a matching Add here at the same position
        /// as in DefineFields, or values land under the wrong names.
        /// </summary>
        public override bool GetRecordData()
        {
            CurrentRecord++;

            if (CurrentRecord < _materialCosts.Count)
            {
                MaterialCostData row = _materialCosts[CurrentRecord];
                FieldData.Clear();
                FieldData.Add(row.Name);
                FieldData.Add(row.Description);
                FieldData.Add(row.MaterialCategory);
                FieldData.Add(row.MaterialSubCategory);
                // DisplayedUsage is reported under the field name Usage.
                FieldData.Add(row.DisplayedUsage);
                FieldData.Add(row.Length);
                FieldData.Add(row.Cost);
                FieldData.Add(row.Price);
                FieldData.Add(row.CostPer);
                FieldData.Add(row.CostPerUnitWeight);
                FieldData.Add(row.InStock);
                FieldData.Add(row.IsUsedForCosting);
                FieldData.Add(row.Size);
                FieldData.Add(row.IsPlate);
                FieldData.Add(row.IsOverLength);
                FieldData.Add(row.IsRandom);
                FieldData.Add(row.Width);
                FieldData.Add(row.Depth);
                FieldData.Add(row.Group);
                FieldData.Add(row.Manufacturer);
                FieldData.Add(row.Product);
                FieldData.Add(row.CostType);
                FieldData.Add(row.CostTypeHint);
                FieldData.Add(row.Species);
                FieldData.Add(row.Grade);
                FieldData.Add(row.PlateType);
                FieldData.Add(row.SystemPartCode);
                FieldData.Add(row.FacilityPartCode);
                return true;
            }
            return false;
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Schema-only requests stop right after this, so _materialCosts stays empty and
            // GetRecordData returns false on its first call.
            CreateEmptyData();

            if (schemaOnly) { return; }

            IEnumerable<MaterialCost> materialCosts = ResultsHelper.GetMaterialCosts(command);
            // Without both delegates, every cost is mapped by ProcessFullMaterialList, which never
            // calls ResultsHelper.IsReportable or any category test.
            if (_materialCategoryTestDelegate == null || _materialCostDataDelegate == null)
            {
                ProcessFullMaterialList(materialCosts);
            }
            else if (materialCosts != null)
            {
                // When the command names material lists, only costs whose material EntityID
                // appears in them are processed. They are grouped by key in the set's enumeration
                // order. For example, with costs for materials A, B and C and a list holding A and
                // C, only the A and C costs are considered.
                HashSet<MaterialKey> materials = GetMaterialList(command);
                if (materials.Any())
                {
                    foreach (MaterialKey mat in materials)
                    {
                        // Matching is by EntityID only, so a cost is processed once for each key
                        // in the set that carries its EntityID.
                        foreach (var materialCost in materialCosts.Where(c => c.Key.MaterialKey.EntityID == mat.EntityID))
                        {
                            GetMaterialCosts(materialCost);
                        }
                    }
                }
                else
                {
                    foreach (var materialCost in materialCosts)
                    {
                        GetMaterialCosts(materialCost);
                    }
                }
            }

            // Runs on both paths after all rows exist, because it looks up codes for the whole set
            // of row Ids at once.
            FillPartCodeFields(command);
        }

        /// <summary>
        /// Checks reportability first and the category test second; only a cost passing both
        /// reaches the row delegate, and a null row is skipped.
        /// </summary>
        private void GetMaterialCosts(MaterialCost materialCost)
        {
            if (ResultsHelper.IsReportable(materialCost) && _materialCategoryTestDelegate(materialCost))
            {
                MaterialCostData row = _materialCostDataDelegate(materialCost);
                if (row != null)
                {
                    _materialCosts.Add(row);
                }
            }
        }

        private HashSet<MaterialKey> GetMaterialList(LormeNixOutputCommand command)
        {
            var entityIDs = new HashSet<MaterialKey>();

            if (command.Parameters.Contains("@Organization"))
            {
                LormeNixOutputParameter orgParam = (LormeNixOutputParameter)command.Parameters["@Organization"];
                if (orgParam != null)
                {
                    // The @Organization value must be a Guid string, or the Guid constructor
                    // throws.
                    Guid orgItemID = new Guid((string)orgParam.Value);
                    IOrganization org = ResultsHelper.GetOrganizationFromParameter(command);

                    IEnumerable<ConsiderListModel> considerList = MaterialApi.MaterialLists.GetAllConsiderListModels(org);

                    if (command.Parameters.Contains("@MaterialList"))
                    {
                        LormeNixOutputParameter mListParam = (LormeNixOutputParameter)command.Parameters["@MaterialList"];
                        if (mListParam.Value.ToString() != string.Empty)
                        {
                            // A value that passes the check is cast to string[], so the parameter
                            // must carry an array of list Id strings.
                            string[] paramValue = (string[])mListParam.Value;
                            for (int selectedMaterials = 0; selectedMaterials < paramValue.Length; selectedMaterials++)
                            {
                                string mList = paramValue[selectedMaterials];
                                // Ids are compared as strings, so each value must match the list
                                // Id's ToString output exactly.
                                foreach (var list in considerList.Where(c => c.Id.ToString() == mList))
                                {
                                    foreach (var material in list.MaterialKeys)
                                    {
                                        entityIDs.Add(material);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return entityIDs;
        }

        /// <summary>
        /// Looks up part codes for all row Ids in one or two API calls. It then writes
        /// SystemPartCode on each row and, when facility codes were fetched, FacilityPartCode too.
        /// Without an organization, only system-level codes are fetched and FacilityPartCode keeps
        /// its prior value.
        /// </summary>
        private void FillPartCodeFields(LormeNixOutputCommand command)
        {
            IEnumerable<FacilityPartCodeModel> sysPartCodes = null;
            IEnumerable<FacilityPartCodeModel> facPartCodes = null;

            // Ids are deduplicated, so several rows for one material share a single lookup entry.
            var entityIDs = new HashSet<Guid>(_materialCosts.Select(mcd => mcd.Id));
            Guid? org = null;

            if (command.Parameters.Contains("@Organization"))
            {
                LormeNixOutputParameter orgParam = (LormeNixOutputParameter)command.Parameters["@Organization"];
                if (orgParam != null)
                {
                    org = new Guid((string)orgParam.Value);
                }
            }

            if (org.HasValue)
            {
                // With an organization, codes are first fetched for that organization; the set is
                // later searched for facility codes.
                facPartCodes = MaterialApi.PartCode.GetPartCodeModelsForMaterials(entityIDs, org);
                if (facPartCodes != null && facPartCodes.Any())
                {
                    // Only the first model's FacilityID is checked, and it decides for the whole
                    // set. With a facility, system codes are fetched separately with a null
                    // organization. Without one, the fetched set itself serves as the system
                    // codes.
                    Guid? facID = facPartCodes.ElementAt(0).FacilityID;
                    if (facID.HasValue)
                    {
                        sysPartCodes = MaterialApi.PartCode.GetPartCodeModelsForMaterials(entityIDs, null);
                    }
                    else
                    {
                        sysPartCodes = facPartCodes;
                    }
                }
            }
            else
            {
                sysPartCodes = MaterialApi.PartCode.GetPartCodeModelsForMaterials(entityIDs, null);
            }

            // If neither lookup returned anything, rows keep their existing part code values
            // instead of being set to empty strings. When an organization's lookup came back
            // empty, sysPartCodes is still null here, so this branch returns.
            if ((facPartCodes == null || !facPartCodes.Any()) && (sysPartCodes == null || !sysPartCodes.Any()))
            {
                return;
            }

            foreach (var mcd in _materialCosts)
            {
                var scpc = GetPartCode(sysPartCodes, mcd);
                // A row with no matching code gets an empty string, not null; only the code text
                // in Item1 is used, and the unit in Item2 is ignored.
                mcd.SystemPartCode = scpc == null ? string.Empty : scpc.Item1; 
                if (facPartCodes != null)
                {
                    var fcpc = GetPartCode(facPartCodes, mcd);
                    mcd.FacilityPartCode = fcpc == null ? string.Empty : fcpc.Item1;
                }
            }
        }

        /// <summary>
        /// Picks the part code for one row. A row with a positive Length needs a code whose stock
        /// length equals it exactly; a row without length needs a code with no stock length or a
        /// zero one. If nothing matched and the row's category is not stock-length, any code for
        /// the material is taken. Example: Length 12 with codes at 10 and 12 picks the 12 code.
        /// Length 14 falls back to the first code for the Id only when IsStockLength is false;
        /// otherwise the result is null.
        /// </summary>
        private Tuple<string, string> GetPartCode(IEnumerable<FacilityPartCodeModel> partCodes, MaterialCostData materialCostData)
        {
            FacilityPartCodeModel facPartCode;

            if (materialCostData.Length > 0)
            {
                facPartCode = partCodes.FirstOrDefault(pc => pc.MaterialKey.EntityID == materialCostData.Id
                                                             && pc.StockLength != null
                                                             && pc.StockLength.Length == materialCostData.Length);
            }
            else
            {
                facPartCode = partCodes.FirstOrDefault(pc => pc.MaterialKey.EntityID == materialCostData.Id
                                                             && (pc.StockLength == null || pc.StockLength.Length == 0));
            }

            if (facPartCode == null && !materialCostData.IsStockLength)
            {
                facPartCode = partCodes.FirstOrDefault(pc => pc.MaterialKey.EntityID == materialCostData.Id);
            }

            Tuple<string, string> partCode = null;
            if (facPartCode != null)
            {
                // The tuple pairs the code text with its inventory unit, resolved through the part
                // code API.
                string unit = MaterialApi.PartCode.GetValueOfFormulaUnit(facPartCode.PartCode.InventoryUnitId);
                partCode = new Tuple<string, string>(facPartCode.PartCode.Text, unit);
            }

            return partCode;
        }

        private bool ShouldIncludePartCodes(LormeNixOutputCommand command)
        {
            LormeNixOutputParameter param = DataProviderHelper.FindParameterByName(command.Parameters, @"IncludePartCodes");
            var value = (param != null ? param.Value as string : null);
            return value != null && string.Equals(value, "True", StringComparison.InvariantCultureIgnoreCase);

        }

        /// <summary>
        /// Maps every cost without filtering, choosing fields by type. StockLengthMaterialCost is
        /// checked first, so a stock-length cost is mapped as stock length whatever its handle.
        /// Other costs are mapped by handle as plate, fastener, sheet or generic.
        /// </summary>
        private void ProcessFullMaterialList(IEnumerable<MaterialCost> materialCosts)
        {
            foreach (MaterialCost materialCost in materialCosts)
            {
                MaterialCostData data = null;
                // The category model supplies the category name and the IsStockLength flag, which
                // later decides GetPartCode's fallback match.
                MaterialCategoryModel categoryModel = MaterialApi.Definitions.GetMaterialCategoryModel(materialCost.Key.MaterialKey.MaterialCategoryKey);

                if (materialCost is StockLengthMaterialCost)
                {
                    // Cost, price, length and usage come from the stock-length cost itself rather
                    // than the base cost properties.
                    StockLengthMaterialCost  mat = (StockLengthMaterialCost)materialCost;
                    data = new MaterialCostData
                           {
                                MaterialCategory = categoryModel.Name,
                                Name = materialCost.Material.Name,
                                Description = materialCost.Material.Description,
                                Cost = ResultsHelper.SetCost(mat.Cost, materialCost.CostingBasedUnit),
                                Price = ResultsHelper.SetCost(mat.Price, materialCost.CostingBasedUnit),
                                CostPer = materialCost.CostingBasedUnit.ToString(),
                                InStock = materialCost.IsStocked,
                                IsStockLength = categoryModel.IsStockLength,
                                IsUsedForCosting = materialCost.IsUsedForCosting,
                                Length = mat.StockLength,
                                DisplayedUsage = ResultsHelper.UsageString(mat.LengthUsage),
                                IsOverLength = mat.IsOverLength,
                                IsRandom = mat.IsRandomLength,
                                CostType = ResultsHelper.SetCostType(materialCost.CostingBasedUnit),
                                CostTypeHint = ResultsHelper.SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material)

                           };
                    // Dimensions, species and grade are filled only for the four handle types
                    // below; other stock-length handles leave them unset. Timber handles give
                    // nominal sizes, EWP handles give manufactured sizes, and the I-shape EWP sets
                    // no species.
                    if (materialCost.Material.Handle is TimberHandle)
                    {
                        TimberHandle handle = (TimberHandle)materialCost.Material.Handle;
                        data.Size = handle.Size;
                        data.Width = handle.NominalWidth;
                        data.Depth = handle.NominalDepth;
                        data.Species = handle.SpeciesAbbr;
                        data.Grade = handle.Grade;
                    }
                    else if (materialCost.Material.Handle is UDMRectangularTimberHandle)
                    {
                        UDMRectangularTimberHandle handle = (UDMRectangularTimberHandle)materialCost.Material.Handle;
                        data.Size = handle.Size;
                        data.Width = handle.NominalWidth;
                        data.Depth = handle.NominalDepth;
                        data.Species = handle.SpeciesAbbr;
                        data.Grade = handle.Grade;
                    }
                    else if (materialCost.Material.Handle is IShapeEWPHandle)
                    {
                        IShapeEWPHandle handle = (IShapeEWPHandle)materialCost.Material.Handle;
                        data.Size = handle.Size;
                        data.Width = handle.ManufactureWidth;
                        data.Depth = handle.ManufactureDepth;
                        data.Grade = handle.Grade;
                    }
                    else if (materialCost.Material.Handle is RectangularEWPHandle)
                    {
                        RectangularEWPHandle handle = (RectangularEWPHandle)materialCost.Material.Handle;
                        data.Size = handle.Size;
                        data.Width = handle.ManufactureWidth;
                        data.Depth = handle.ManufactureDepth;
                        // This handle reports Species rather than the abbreviated species the
                        // timber handles use.
                        data.Species = handle.Species;
                        data.Grade = handle.Grade;
                    }
                }
                else if (materialCost.Material.Handle is PlateHandle)
                {
                    PlateHandle handle = (PlateHandle)materialCost.Material.Handle;
                    float costPerUnitWeight = ResultsHelper.CostPerWeight(materialCost);
                    // Blank descriptions fall back to the plate type. Area-based costs and prices
                    // are taken unchanged, while other units go through ResultsHelper.SetCost. The
                    // plate's Length is reported as Depth, and IsPlate is set.
                    data = new MaterialCostData
                           {
                                MaterialCategory = categoryModel.Name,
                                Name = materialCost.Material.Name,
                                Description = string.IsNullOrWhiteSpace(materialCost.Material.Description) ? handle.Type : materialCost.Material.Description,
                                Cost = materialCost.CostingBasedUnit == CostingUnitBaseType.Area ? materialCost.Cost : ResultsHelper.SetCost(materialCost.Cost, materialCost.CostingBasedUnit),
                                Price = materialCost.CostingBasedUnit == CostingUnitBaseType.Area ? materialCost.Price : ResultsHelper.SetCost(materialCost.Price, materialCost.CostingBasedUnit),
                                CostPer = materialCost.CostingBasedUnit.ToString(),
                                InStock = materialCost.IsStocked,
                                IsStockLength = categoryModel.IsStockLength,
                                IsUsedForCosting = materialCost.IsUsedForCosting,
                                Size = handle.Size,
                                CostPerUnitWeight = costPerUnitWeight,
                                IsPlate = true,
                                Width = handle.Width,
                                Depth = handle.Length,
                                CostType = ResultsHelper.SetCostType(materialCost.CostingBasedUnit),
                                CostTypeHint = ResultsHelper.SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material),
                                PlateType = handle.Type
                           };
                }
                else if (materialCost.Material.Handle is FastenerHandle)
                {
                    FastenerHandle handle = (FastenerHandle)materialCost.Material.Handle;
                    // The fastener type goes into MaterialSubCategory; no dimensions are set.
                    data = new MaterialCostData
                           {
                                MaterialCategory = categoryModel.Name,
                                Name = materialCost.Material.Name,
                                Description = materialCost.Material.Description,
                                Cost = ResultsHelper.SetCost(materialCost.Cost, materialCost.CostingBasedUnit),
                                Price = ResultsHelper.SetCost(materialCost.Price, materialCost.CostingBasedUnit),
                                CostPer = materialCost.CostingBasedUnit.ToString(),
                                InStock = materialCost.IsStocked,
                                IsStockLength = categoryModel.IsStockLength,
                                IsUsedForCosting = materialCost.IsUsedForCosting,
                                MaterialSubCategory = handle.FastenerType.ToString(),
                                CostType = ResultsHelper.SetCostType(materialCost.CostingBasedUnit),
                                CostTypeHint = ResultsHelper.SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material)
                           };
                }
                else if (materialCost.Material.Handle is SheetHandle)
                {
                    SheetHandle handle = (SheetHandle)materialCost.Material.Handle;
                    // Sheet length, width and thickness fill Length, Width and Depth, so a
                    // positive sheet Length makes GetPartCode require an exact stock-length match.
                    data = new MaterialCostData
                           {
                                MaterialCategory = categoryModel.Name,
                                Name = materialCost.Material.Name,
                                Id = handle.Id,
                                Description = materialCost.Material.Description,
                                Cost = ResultsHelper.SetCost(materialCost.Cost, materialCost.CostingBasedUnit),
                                Price = ResultsHelper.SetCost(materialCost.Price, materialCost.CostingBasedUnit),
                                CostPer = materialCost.CostingBasedUnit.ToString(),
                                InStock = materialCost.IsStocked,
                                IsStockLength = categoryModel.IsStockLength,
                                IsUsedForCosting = materialCost.IsUsedForCosting,
                                Product = handle.ProductType.ToString(),
                                Width = handle.Width,
                                Depth = handle.Thickness,
                                Length = handle.Length,
                                CostType = ResultsHelper.SetCostType(materialCost.CostingBasedUnit),
                                CostTypeHint = ResultsHelper.SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material)
                           };
                }
                else
                {
                    // Any other handle type gets only the common cost, category and stock fields.
                    data = new MaterialCostData
                           {
                                MaterialCategory = categoryModel.Name,
                                Name = materialCost.Material.Name,
                                Description = materialCost.Material.Description,
                                Cost = ResultsHelper.SetCost(materialCost.Cost, materialCost.CostingBasedUnit),
                                Price = ResultsHelper.SetCost(materialCost.Price, materialCost.CostingBasedUnit),
                                CostPer = materialCost.CostingBasedUnit.ToString(),
                                InStock = materialCost.IsStocked,
                                IsStockLength = categoryModel.IsStockLength,
                                IsUsedForCosting = materialCost.IsUsedForCosting,
                                CostType = ResultsHelper.SetCostType(materialCost.CostingBasedUnit),
                                CostTypeHint = ResultsHelper.SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material)
                           };
                }

                // Set last in every branch, so it replaces the sheet handle Id; FillPartCodeFields
                // collects and matches part codes on this value.
                data.Id = materialCost.Material.Id;
                _materialCosts.Add(data);
            }
        }

        /// <summary>
        /// Adds each name and type as a pair, so FieldNames and FieldTypes stay aligned; this order
        /// is the column order GetRecordData must follow.
        /// </summary>
        private void DefineFields(LormeNixOutputCommand command)
        {
            FieldNames.Add("Name");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("Description");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("MaterialCategory");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("MaterialSubCategory");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("Usage");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("Length");
            FieldTypes.Add(typeof(float));
            FieldNames.Add("Cost");
            FieldTypes.Add(typeof(float));
            FieldNames.Add("Price");
            FieldTypes.Add(typeof(float));
            FieldNames.Add("CostPer");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("CostPerUnitWeight");
            FieldTypes.Add(typeof(float));
            FieldNames.Add("InStock");
            FieldTypes.Add(typeof(bool));
            FieldNames.Add("IsUsedForCosting");
            FieldTypes.Add(typeof(bool));
            FieldNames.Add("Size");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("IsPlate");
            FieldTypes.Add(typeof(bool));
            FieldNames.Add("IsOverLength");
            FieldTypes.Add(typeof(bool));
            FieldNames.Add("IsRandom");
            FieldTypes.Add(typeof(bool));
            FieldNames.Add("Width");
            FieldTypes.Add(typeof(float));
            FieldNames.Add("Depth");
            FieldTypes.Add(typeof(float));
            FieldNames.Add("Group");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("Manufacturer");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("Product");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("CostType");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("CostTypeHint");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("Species");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("Grade");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("PlateType");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("SystemPartCode");
            FieldTypes.Add(typeof(String));
            FieldNames.Add("FacilityPartCode");
            FieldTypes.Add(typeof(String));
        }
    }
}
