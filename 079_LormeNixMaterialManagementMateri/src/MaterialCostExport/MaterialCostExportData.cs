/*
 * Holds a material cost export in memory and moves it between the live material data and XML. The
 * list constructor walks cost categories, their dates, material categories and materials, keeping
 * only branches with at least one in-inventory cost, and records each cost as a linear
 * (stock-length) or non-linear item. ReadXml fills the same collections from a document keyed by
 * local ids, setting aside unidentified and stray entries and attaching IdChanged handlers.
 * LoadDataIntoSystem resolves descriptors to real objects, parents before children, inserts or
 * updates them, and returns true when any datum was dropped. CreateXmlSchema builds an XSD whose
 * root sequence follows WriteXml's order.
 */
using LormeNix.Common;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Units;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.MaterialManagement.V5Adapter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;

namespace LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport
{
    #region MaterialCostExportData

    internal partial class MaterialCostExportData : IMaterialCostExportData
    {
        #region Constants

        /// <summary>
        /// XSD built-in type names, passed to the three-argument CreateAttribute, which qualifies
        /// them with the XML Schema namespace.
        /// </summary>
        private const string _date = "date";
        private const string _string = "string";
        private const string _float = "float";
        private const string _boolean = "boolean";

        #endregion Constants


        #region Member data

        /// <summary>
        /// Both stay empty for an object made by the parameterless constructor until ReadXml sets
        /// them from the root's Version and UnitScheme attributes; GetAttribute gives null when an
        /// attribute is absent.
        /// </summary>
        private string _version = string.Empty;
        private string _unitScheme = string.Empty;
        /// <summary>
        /// Descriptor maps. The list constructor keys them by the real object's Id as a string,
        /// while ReadXml keys them by each descriptor's LocalId, which the local references held by
        /// dates, materials and items point at.
        /// </summary>
        private readonly Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory> _costCategories = new Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory>();
        private readonly Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate> _costEffectiveDates = new Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate>();
        private readonly Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory> _materialCategories = new Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory>();
        private readonly Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material> _materials = new Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material>();
        /// <summary>
        /// Cost items at a date for a material. Stock-length costs go only into _linearItems and
        /// all others into _nonLinearItems, although a LinearItem is also a NonLinearItem.
        /// </summary>
        private LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem[] _linearItems = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem[0];
        private LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem[] _nonLinearItems = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem[0];
        /// <summary>
        /// Descriptors read by ReadXml with a null or empty LocalId; nothing can reference them, so
        /// they are kept apart and take no part in loading or writing.
        /// </summary>
        private LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory[] _unidentifiedCostCategories = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory[0];
        private LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate[] _unidentifiedCostEffectiveDates = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate[0];
        private LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory[] _unidentifiedMaterialCategories = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory[0];
        private LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material[] _unidentifiedMaterials = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material[0];
        /// <summary>
        /// Entries dropped by ReadXml's filtering because the parent named by their local reference
        /// is not among the kept descriptors; they are exposed through the Stray properties but
        /// never loaded or written.
        /// </summary>
        private readonly Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate> _strayCostEffectiveDates = new Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate>();
        private readonly Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material> _strayMaterials = new Dictionary<string, LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material>();

        /// <summary>
        /// Items whose local date or local material reference was not found once dates and
        /// materials had been filtered.
        /// </summary>
        private LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem[]
        _strayLinearItems = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem[0];
        private LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem[]
        _strayNonLinearItems = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem[0];

        #endregion Member data


        #region Constructor

        /// <summary>
        /// Leaves every collection empty and Version and UnitScheme empty, the state ReadXml starts
        /// from.
        /// </summary>
        public MaterialCostExportData()
        {
        }

        /// <summary>
        /// Builds export descriptors from live objects. A null effectiveDates means every date of
        /// each cost category; otherwise only dates whose EffectiveDate is listed. A null
        /// costCategories or materialCategories throws ArgumentNullException, while effectiveDates
        /// may be null.
        /// </summary>
        public MaterialCostExportData(IEnumerable<MaterialCostCategory> costCategories,
        IEnumerable<MaterialCategory> materialCategories, IEnumerable<DateTime> effectiveDates)
        {
            if (costCategories == null)
            {
                throw new ArgumentNullException(nameof(costCategories));
            }

            if (materialCategories == null)
            {
                throw new ArgumentNullException(nameof(materialCategories));
            }

            // The export is stamped with format version 2.0 and the name of the unit scheme active
            // now; ReadXml reads both back as plain strings.
            this._version = "2.0";
            this._unitScheme = LormeNix.Foundation.Units.UnitsAPI.Instance.CurrentUnitScheme.Name;

            List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem> nonLinearItemsList = new List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem>();
            List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem> linearItemsList = new List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem>();

            // The found flags bubble upward: a material counts when it has an in-inventory cost at
            // the date, a material category when any of its materials counted, a date when any
            // material category counted, and a cost category when any of its dates did. Only
            // counted entries get descriptors, so the export lists no empty parent.
            foreach (MaterialCostCategory costCategory in costCategories)
            {
                Boolean foundOneInCostCategory = false;
                IEnumerable<CostEffectiveDate> costEffectiveDates;
                if (effectiveDates == null)
                {
                    costEffectiveDates = costCategory.CostEffectiveDates;
                }
                else
                {
                    // Deferred query, run by the foreach below; Contains compares DateTime values
                    // exactly, so a date differing by a single tick is left out.
                    costEffectiveDates = from ced in costCategory.CostEffectiveDates
                                         where effectiveDates.Contains(ced.EffectiveDate)
                                         select ced;
                }

                // Dates are visited per cost category, and the date descriptor built below records
                // that cost category's Id as its parent.
                foreach (CostEffectiveDate costEffectiveDate in costEffectiveDates)
                {
                    Boolean foundOneInCostEffectiveDate = false;
                    // Every material category is scanned under every selected date, so
                    // GetMaterialCosts is called once per material for each date.
                    foreach (MaterialCategory materialCategory in materialCategories)
                    {
                        Boolean foundOneInMaterialCategory = false;
                        foreach (IMaterial material in materialCategory.Materials)
                        {
                            // Only costs that MaterialApi reports as in inventory are kept; OfType
                            // drops anything returned that is not a MaterialCost.
                            IEnumerable<MaterialCost> costsWithSameEffectiveDate = from cost in MaterialCostManagerBC.GetMaterialCosts(material, costEffectiveDate).OfType<MaterialCost>()
                                                                                   where MaterialApi.Instance.IsMaterialInInventory(cost)
                                                                                   select cost;
                            if (costsWithSameEffectiveDate.Any())
                            {
                                foreach (MaterialCost cost in costsWithSameEffectiveDate)
                                {
                                    LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem newItem;
                                    // The category, not the cost, decides the kind. In a
                                    // stock-length category each cost is cast to
                                    // IStockLengthMaterialCost, which throws InvalidCastException
                                    // for a cost not implementing it; the linear item also carries
                                    // LengthUsage and StockLength, and the shared fields are then
                                    // set through newItem.
                                    if (materialCategory.IsStockLength)
                                    {
                                        var stockLengthCost = (IStockLengthMaterialCost)cost;
                                        LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem linearItem = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem(cost.Id, costEffectiveDate.Id, material.Id, stockLengthCost.LengthUsage, stockLengthCost.StockLength);
                                        linearItemsList.Add(linearItem);
                                        newItem = linearItem;
                                    }
                                    else
                                    {
                                        newItem = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem(cost.Id, costEffectiveDate.Id, material.Id);
                                        nonLinearItemsList.Add(newItem);
                                    }
                                    // External cost and price, unit base and the stock and costing
                                    // flags go onto either kind of item; the unit base is
                                    // converted with ToUnitBaseType here, and on load
                                    // UpdateActualMaterialCost converts it back with
                                    // ToCostingUnit.
                                    newItem.Cost = cost.ExternalCost;
                                    newItem.Price = cost.ExternalPrice;
                                    newItem.UnitBase = cost.BasedUnitsType.ToUnitBaseType();
                                    newItem.InStock = cost.IsStocked;
                                    newItem.UseForCosting = cost.IsUsedForCosting;
                                }
                                // The same material, or material category, may be met again under
                                // a second effective date or cost category, so the entry is
                                // replaced when already present.
                                _materials[material.Id.ToString()] = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material(material.Id, materialCategory.Id, material.OriginalName);
                                foundOneInMaterialCategory = true;
                            }
                        }

                        if (foundOneInMaterialCategory)
                        {
                            LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory materialCategoryItem = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory(materialCategory.Id, materialCategory.Name);
                            // Indexer assignment, like the material entry, so a material category
                            // met under several dates or cost categories is kept once.
                            _materialCategories[materialCategory.Id.ToString()] = materialCategoryItem;
                            foundOneInCostEffectiveDate = true;
                        }
                    }

                    if (foundOneInCostEffectiveDate)
                    {
                        // Dates are added with Add, unlike the indexer assignments above, so a
                        // date Id met a second time throws ArgumentException.
                        _costEffectiveDates.Add(costEffectiveDate.Id.ToString(), new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate(costEffectiveDate.Id, costCategory.Id, costEffectiveDate.EffectiveDate));
                        foundOneInCostCategory = true;
                    }
                }

                if (foundOneInCostCategory)
                {
                    LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory costCategoryItem = new LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory(costCategory.Id, costCategory.Name);
                    // OwnerName is set only when the cost category has a configuration block with
                    // an organization; otherwise the descriptor leaves it unset.
                    var blockPropertyMgr = costCategory.ConfigurationBlock;
                    if ((blockPropertyMgr != null) && (blockPropertyMgr.Organization != null))
                    {
                        costCategoryItem.OwnerName = blockPropertyMgr.Organization.Name;
                    }
                    _costCategories.Add(costCategory.Id.ToString(), costCategoryItem);
                }
            }

            // The item lists become arrays only at the end, replacing the empty arrays the fields
            // start with.
            this._nonLinearItems = nonLinearItemsList.ToArray();
            this._linearItems = linearItemsList.ToArray();
        }

        #endregion Constructor


        #region External Methods

        /// <summary>
        /// Set to 2.0 by the list constructor or taken from the root's Version attribute by
        /// ReadXml, which may give null.
        /// </summary>
        public String Version
        {
            get
            {
                return _version;
            }
        }

        public String UnitScheme
        {
            get
            {
                return _unitScheme;
            }
        }

        /// <summary>
        /// True when ReadXml set aside any date, material or item whose local parent reference was
        /// missing; nothing in the stray collections is loaded by LoadDataIntoSystem.
        /// </summary>
        public Boolean HasStrayData
        {
            get
            {
                return (_strayCostEffectiveDates.Count > 0) ||
                       (_strayMaterials.Count > 0) ||
                       (_strayLinearItems.Length > 0) ||
                       (_strayNonLinearItems.Length > 0);
            }
        }

        /// <summary>
        /// True when ReadXml met a category, date or material without a LocalId; items never count
        /// here, since ReadXml does not check their LocalId.
        /// </summary>
        public Boolean HasUnidentifiedData
        {
            get
            {
                return (_unidentifiedCostCategories.Length > 0) ||
                       (_unidentifiedMaterialCategories.Length > 0) ||
                       (_unidentifiedCostEffectiveDates.Length > 0) ||
                       (_unidentifiedMaterials.Length > 0);
            }
        }

        /// <summary>
        /// Dictionary value views rather than copies, so they follow later changes such as ReadXml
        /// clearing and refilling the maps.
        /// </summary>
        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory> CostCategories
        {
            get
            {
                return _costCategories.Values;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory> MaterialCategories
        {
            get
            {
                return _materialCategories.Values;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate> CostEffectiveDates
        {
            get
            {
                return _costEffectiveDates.Values;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material> Materials
        {
            get
            {
                return _materials.Values;
            }
        }

        /// <summary>
        /// Returns the field's array itself; ReadXml replaces the field with a new array rather
        /// than changing this one.
        /// </summary>
        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem> NonLinearItems
        {
            get
            {
                return _nonLinearItems;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem> LinearItems
        {
            get
            {
                return _linearItems;
            }
        }

        /// <summary>
        /// Filled only by ReadXml; the list constructor leaves all stray and unidentified
        /// collections empty.
        /// </summary>
        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate> StrayCostEffectiveDates
        {
            get
            {
                return _strayCostEffectiveDates.Values;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material> StrayMaterials
        {
            get
            {
                return _strayMaterials.Values;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem> StrayLinearItems
        {
            get
            {
                return _strayLinearItems;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem> StrayNonLinearItems
        {
            get
            {
                return _strayNonLinearItems;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory> UnidentifiedCostCategories
        {
            get
            {
                return _unidentifiedCostCategories;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory> UnidentifiedMaterialCategories
        {
            get
            {
                return _unidentifiedMaterialCategories;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate> UnidentifiedCostEffectiveDates
        {
            get
            {
                return _unidentifiedCostEffectiveDates;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material> UnidentifiedMaterials
        {
            get
            {
                return _unidentifiedMaterials;
            }
        }


        /// <summary>
        /// Resolves descriptors to real objects in dependency order: cost categories, then dates
        /// under them, material categories, then materials under them, and last the cost items,
        /// which need both dates and materials. All resolution ends before the first write, and
        /// writing goes ahead whatever was dropped; the return value only tells the caller that
        /// something was lost.
        /// </summary>
        public Boolean LoadDataIntoSystem()
        {
            // Starts false and turns true once any step reports a dropped datum; it is never
            // reset.
            Boolean datumLost = false;

            Dictionary<Guid, Tuple<Boolean, MaterialCostCategory>> actualCostCategories;
            // Each step fills a map from real Id to a tuple whose Item1 is true only for an object
            // newly created in memory; the commit loops below use it to choose Insert or Update.
            datumLost |= GetActualCostCategories(out actualCostCategories);

            Dictionary<Guid, Tuple<Boolean, CostEffectiveDate>> actualCostEffectiveDates;
            datumLost |= GetActualCostEffectiveDates(actualCostCategories, out actualCostEffectiveDates);

            Dictionary<Guid, Tuple<Boolean, MaterialCategory>> actualMaterialCategories;
            datumLost |= GetActualMaterialCategories(out actualMaterialCategories);

            Dictionary<Guid, Tuple<Boolean, IMaterial>> actualMaterials;
            datumLost |= GetActualMaterials(actualMaterialCategories, out actualMaterials);

            List<Tuple<Boolean, NonStockLengthMaterialCost>> actualNonLinearMaterialCosts;
            // Items come last because they look up both actualCostEffectiveDates and
            // actualMaterials; run earlier they would find empty maps and drop every item.
            datumLost |= GetActualNonLinearMaterialCosts(actualCostEffectiveDates, actualMaterials, out actualNonLinearMaterialCosts);

            List<Tuple<Boolean, StockLengthMaterialCost>> actualLinearMaterialCosts;
            datumLost |= GetActualLinearMaterialCosts(actualCostEffectiveDates, actualMaterials, out actualLinearMaterialCosts);

            // Now, at this point, we can commit to the database...
            foreach (Tuple<Boolean, MaterialCostCategory> costCategoryItem in actualCostCategories.Values)
            {
                // Cost categories are written before any cost. Dates have no loop of their own:
                // GetActualCostEffectiveDates added new and matched dates to their category's
                // CostEffectiveDates collection, and the category is written here with it.
                if (costCategoryItem.Item1)
                {
                    MaterialCostCategoryManagerBC.Insert(costCategoryItem.Item2);
                }
                else
                {
                    MaterialCostCategoryManagerBC.Update(costCategoryItem.Item2);
                }
            }

            // Materials likewise have no loop; GetActualMaterials added materials found outside
            // their category to its Materials collection before the category is written here.
            foreach (Tuple<Boolean, MaterialCategory> materialCategoryItem in actualMaterialCategories.Values)
            {
                if (materialCategoryItem.Item1)
                {
                    MaterialCategoryManagerBC.Insert(materialCategoryItem.Item2);
                }
                else
                {
                    MaterialCategoryManagerBC.Update(materialCategoryItem.Item2);
                }
            }

            // Non-linear costs are written before linear ones, and Item1 from
            // GetActualMaterialCost picks Insert for a cost made by the create factory.
            foreach (Tuple<Boolean, NonStockLengthMaterialCost> nonLinearMaterialCostItem in actualNonLinearMaterialCosts)
            {
                if (nonLinearMaterialCostItem.Item1)
                {
                    MaterialCostManagerBC.Insert(nonLinearMaterialCostItem.Item2);
                }
                else
                {
                    MaterialCostManagerBC.Update(nonLinearMaterialCostItem.Item2);
                }
            }

            foreach (Tuple<Boolean, StockLengthMaterialCost> linearMaterialCostItem in actualLinearMaterialCosts)
            {
                if (linearMaterialCostItem.Item1)
                {
                    MaterialCostManagerBC.Insert(linearMaterialCostItem.Item2);
                }
                else
                {
                    MaterialCostManagerBC.Update(linearMaterialCostItem.Item2);
                }
            }

            return datumLost;
        }

        /// <summary>
        /// Expects the reader on the root element's start tag: Version and UnitScheme are read as
        /// its attributes before Read moves inside. Children may come in any order, each kind with
        /// one XmlSerializer made once and reused. The maps are then filtered, parents before
        /// children, and IdChanged handlers are attached where a parent descriptor has no Id.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            _version = reader.GetAttribute("Version");
            _unitScheme = reader.GetAttribute("UnitScheme");

            reader.Read();  // Read past the root node.

            XmlSerializer costCategorySerializer = new XmlSerializer(typeof(LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory));
            XmlSerializer materialCategorySerializer = new XmlSerializer(typeof(LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory));
            XmlSerializer costEffectiveDateSerializer = new XmlSerializer(typeof(LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate));
            XmlSerializer materialSerializer = new XmlSerializer(typeof(LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material));
            XmlSerializer nonLinearItemSerializer = new XmlSerializer(typeof(LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem));
            XmlSerializer linearItemSerializer = new XmlSerializer(typeof(LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem));

            // Only the maps are cleared here; every array field and the stray maps are replaced or
            // cleared further down, so a second ReadXml keeps nothing from the first.
            _costCategories.Clear();
            _materialCategories.Clear();
            _costEffectiveDates.Clear();
            _materials.Clear();

            // Items are gathered as candidates first, since they can only be checked against dates
            // and materials once those are filtered; FilterMaterialCosts later splits them into
            // kept and stray.
            List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem> unidentifiedNonLinearItemsList = new List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem>();
            List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem> unidentifiedLinearItemsList = new List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem>();

            List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory> unidentifiedCostCategoriesList = new List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory>();
            List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory> unidentifiedMaterialCategoriesList = new List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory>();
            List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate> unidentifiedCostEffectiveDatesList = new List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate>();
            List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material> unidentifiedMaterialsList = new List<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material>();

            // Get rid of any other nodes, and accumulate the items into the lists.
            while (reader.IsStartElement())
            {
                // IsStartElement skips whitespace and comments and the loop ends at the root's end
                // tag; each Deserialize consumes its whole element and leaves the reader on the
                // next node. Any start element other than the six known names throws
                // NotSupportedException.
                switch (reader.Name)
                {
                    case "CostCategory":
                        var costCategoryItem = (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory)costCategorySerializer.Deserialize(reader);
                        // AddToDictionary keys by LocalId, so a second CostCategory with the same
                        // LocalId makes Dictionary.Add throw ArgumentException.
                        AddToDictionary(costCategoryItem, _costCategories, unidentifiedCostCategoriesList);
                        break;
                    case "MaterialCategory":
                        var materialCategoryItem = (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory)materialCategorySerializer.Deserialize(reader);
                        AddToDictionary(materialCategoryItem, _materialCategories, unidentifiedMaterialCategoriesList);

                        break;
                    case "CostEffectiveDate":
                        var costEffectiveDateItem = (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate)costEffectiveDateSerializer.Deserialize(reader);
                        AddToDictionary(costEffectiveDateItem, _costEffectiveDates, unidentifiedCostEffectiveDatesList);
                        break;
                    case "Material":
                        var materialItem = (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material)materialSerializer.Deserialize(reader);
                        AddToDictionary(materialItem, _materials, unidentifiedMaterialsList);
                        break;
                    case "NonLinearItem":
                        // Items are not checked for a LocalId; they are matched later through
                        // their local date and material references.
                        unidentifiedNonLinearItemsList.Add((LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem)nonLinearItemSerializer.Deserialize(reader));
                        break;
                    case "LinearItem":
                        unidentifiedLinearItemsList.Add((LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem)linearItemSerializer.Deserialize(reader));
                        break;
                    default:
                        throw new NotSupportedException(string.Format("There is no support for a data node of type{0}", reader.Name));
                }
            }

            _unidentifiedCostCategories = unidentifiedCostCategoriesList.ToArray();
            _unidentifiedMaterialCategories = unidentifiedMaterialCategoriesList.ToArray();
            _unidentifiedCostEffectiveDates = unidentifiedCostEffectiveDatesList.ToArray();
            _unidentifiedMaterials = unidentifiedMaterialsList.ToArray();

            // Order matters: dates and materials are filtered against their categories first, and
            // items then against the surviving dates and materials, so an item under a stray date
            // or material becomes stray too. Example: a Material whose LocalMaterialCategoryId
            // names no kept MaterialCategory goes to _strayMaterials, and each item whose
            // LocalMaterialId names that material lands in a stray item array.
            FilterLookupDictionary(_costCategories, _costEffectiveDates,
                ced => ced.LocalCostCategoryId, _strayCostEffectiveDates);
            FilterLookupDictionary(_materialCategories, _materials,
                mat => mat.LocalMaterialCategoryId, _strayMaterials);
            // FilterMaterialCosts reads _costEffectiveDates and _materials, so it must run after
            // the two filters above.
            _nonLinearItems = FilterMaterialCosts(unidentifiedNonLinearItemsList, out _strayNonLinearItems);
            _linearItems = FilterMaterialCosts(unidentifiedLinearItemsList, out _strayLinearItems);

            // Now, for the objects yet to be identified, hook these datum into the process that identifies objects that are realized in the system.
            foreach (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate ced in _costEffectiveDates.Values)
            {
                // This indexer cannot miss: FilterLookupDictionary removed every date whose
                // LocalCostCategoryId is not a key of _costCategories. The date's handler is
                // attached only when that cost category descriptor has no Id.
                LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory cost = _costCategories[ced.LocalCostCategoryId];
                if (cost.Id == null)
                {
                    cost.IdChanged += ced.OnCostCategoryIdChanged;
                }
            }

            foreach (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material mat in _materials.Values)
            {
                // FilterLookupDictionary likewise left only materials whose
                // LocalMaterialCategoryId is a key of _materialCategories, and the handler goes
                // only on an Id-less category.
                LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory cat = _materialCategories[mat.LocalMaterialCategoryId];
                if (cat.Id == null)
                {
                    cat.IdChanged += mat.OnMaterialCategoryIdChanged;
                }
            }

            // Each kept item listens to both parents it references, and FilterMaterialCosts made
            // sure both local keys exist; linear items go through the same handlers in the next
            // loop.
            foreach (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem item in _nonLinearItems)
            {
                LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate ced = _costEffectiveDates[item.LocalCostEffectiveDateId];
                if (ced.Id == null)
                {
                    ced.IdChanged += item.OnCostEffectiveDateIdChanged;
                }

                LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material mat = _materials[item.LocalMaterialId];
                if (mat.Id == null)
                {
                    mat.IdChanged += item.OnMaterialIdChanged;
                }
            }

            foreach (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem item in _linearItems)
            {
                LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate ced = _costEffectiveDates[item.LocalCostEffectiveDateId];
                if (ced.Id == null)
                {
                    ced.IdChanged += item.OnCostEffectiveDateIdChanged;
                }

                LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material mat = _materials[item.LocalMaterialId];
                if (mat.Id == null)
                {
                    mat.IdChanged += item.OnMaterialIdChanged;
                }
            }
        }

        /// <summary>
        /// Writes Version and UnitScheme as attributes of the element the caller has already
        /// opened, then each kept collection in the order of the schema's root sequence. Stray and
        /// unidentified data are not written, so reading and writing a document back drops them.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Version", _version);
            writer.WriteAttributeString("UnitScheme", _unitScheme);

            SerializeEnumerableToXml(writer, _costCategories.Values);
            SerializeEnumerableToXml(writer, _costEffectiveDates.Values);
            SerializeEnumerableToXml(writer, _materialCategories.Values);
            SerializeEnumerableToXml(writer, _materials.Values);
            SerializeEnumerableToXml(writer, _nonLinearItems);
            SerializeEnumerableToXml(writer, _linearItems);
        }

        /// <summary>
        /// Resolves cost category descriptors by Id through MaterialApi only: the Name branch does
        /// nothing, so an Id-less descriptor, like one whose Id finds nothing, is logged and sets
        /// the lost flag. Found categories are mapped with Item1 false, since they already exist,
        /// and any date or material cost under a dropped category is dropped later.
        /// </summary>
        private Boolean GetActualCostCategories(out Dictionary<Guid, Tuple<Boolean, MaterialCostCategory>> actualCostCategories)
        {
            Boolean datumLost = false;
            actualCostCategories = new Dictionary<Guid, Tuple<Boolean, MaterialCostCategory>>();

            foreach (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory costCategoryDescriptor in _costCategories.Values)
            {
                MaterialCostCategory realCostCategory = null;

                if (costCategoryDescriptor.Id != null)
                {
                    realCostCategory = MaterialApi.Instance.GetMaterialCostCategory((Guid)costCategoryDescriptor.Id);
                }
                else if (!String.IsNullOrEmpty(costCategoryDescriptor.Name))
                {
                    // Not another good way of identifying it, as there could be multiple cost categories with the same name...and the OwnerName may not be defined...yet...
                }

                if (realCostCategory != null)
                {
                    // Add throws ArgumentException when two descriptors resolve to the same
                    // category Id.
                    actualCostCategories.Add(realCostCategory.Id, new Tuple<Boolean, MaterialCostCategory>(false, realCostCategory));
                }
                else
                {
                    // The warning carries the descriptor's identifying fields so the dropped entry
                    // can be told apart in the log.
                    var dict = new Dictionary<string, object>();
                    dict["LocalId"] = costCategoryDescriptor.LocalId;
                    dict["Name"] = costCategoryDescriptor.Name;
                    dict["OwnerName"] = costCategoryDescriptor.OwnerName;
                    SuiteLogger.Instance.WriteWarning("Could not determine which Cost Category was being specified.  Material Costs associated with this cost category cannot be loaded.", dict);
                    datumLost = true;
                }
            }

            return datumLost;
        }

        /// <summary>
        /// Resolves date descriptors under cost categories resolved already; a null CostCategoryId
        /// or one not in actualCostCategories is logged and skipped. A match is tried by Id, else
        /// by the category's nearest date when Id is absent; if nothing is found a new date is made
        /// from Date, and with no Date the descriptor is dropped.
        /// </summary>
        private Boolean GetActualCostEffectiveDates(Dictionary<Guid, Tuple<Boolean, MaterialCostCategory>> actualCostCategories,
        out Dictionary<Guid, Tuple<Boolean, CostEffectiveDate>> actualCostEffectiveDates)
        {
            Boolean datumLost = false;
            actualCostEffectiveDates = new Dictionary<Guid, Tuple<Boolean, CostEffectiveDate>>();

            foreach (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate costEffectiveDateDescriptor in _costEffectiveDates.Values)
            {
                Boolean isNew = false;

                Tuple<Boolean, MaterialCostCategory> costCategoryTuple = null;
                CostEffectiveDate realCostEffectiveDate = null;

                // The Guid cast runs only once CostCategoryId is known to have a value, because ||
                // stops at the first true test.
                if ((costEffectiveDateDescriptor.CostCategoryId == null) || !actualCostCategories.TryGetValue((Guid)costEffectiveDateDescriptor.CostCategoryId, out costCategoryTuple))
                {
                    var dict = new Dictionary<string, object>();
                    dict["LocalId"] = costEffectiveDateDescriptor.LocalId;
                    dict["CostCategoryId"] = costEffectiveDateDescriptor.CostCategoryId;
                    dict["Date"] = costEffectiveDateDescriptor.Date;
                    SuiteLogger.Instance.WriteWarning("Could not load Cost Effective Date data because its Cost Category was undefined.", dict);
                    datumLost = true;
                    continue;
                }

                // If we got this far, we found the costCategory item was found.
                // Now, see if the costEffective date item exists (or know how it can be created)
                if (costEffectiveDateDescriptor.Id != null)
                {
                    // A date found by Id is added to the resolved category's collection if it is
                    // not there yet, so the category written in LoadDataIntoSystem holds it.
                    realCostEffectiveDate = MaterialApi.Instance.GetCostEffectiveDate((Guid)costEffectiveDateDescriptor.Id);
                    if ((realCostEffectiveDate != null) && !costCategoryTuple.Item2.CostEffectiveDates.Contains(realCostEffectiveDate))
                    {
                        costCategoryTuple.Item2.CostEffectiveDates.Add(realCostEffectiveDate);
                    }
                }
                else if (costEffectiveDateDescriptor.Date != null)
                {
                    // Not the best key, but if we don't have the Id...here's what we got...
                    realCostEffectiveDate = MaterialApi.Instance.GetNearestCostEffectiveDate(costCategoryTuple.Item2, costEffectiveDateDescriptor.Date.Value);
                }

                // When nothing is found, a new date is created from Date. A date with neither an
                // Id match nor a Date is logged and skipped.
                if ((realCostEffectiveDate == null) && (costEffectiveDateDescriptor.Date == null))
                {
                    var dict = new Dictionary<string, object>();
                    dict["LocalId"] = costEffectiveDateDescriptor.LocalId;
                    dict["Id"] = costEffectiveDateDescriptor.Id;
                    dict["CostCategoryId"] = costEffectiveDateDescriptor.CostCategoryId;
                    SuiteLogger.Instance.WriteWarning("Could not load Cost Effective Date data because it was not found and has no date.", dict);
                    datumLost = true;
                    continue;
                }

                // Worked cases: Id found gives the existing date with Item1 false, its
                // EffectiveDate replaced by Date when given; Id not found with Date D gives a new
                // date D in the category, Item1 true; no Id with Date D gives the category's
                // nearest date, now set to D, or a new date D when none is returned.
                if (realCostEffectiveDate == null)
                {
                    // The new date is added to its category's collection, which is how it reaches
                    // storage when the category is written.
                    realCostEffectiveDate = new CostEffectiveDate(costCategoryTuple.Item2, costEffectiveDateDescriptor.Date.Value);
                    costCategoryTuple.Item2.CostEffectiveDates.Add(realCostEffectiveDate);
                    isNew = true;
                }
                else if (costEffectiveDateDescriptor.Date != null)
                {
                    realCostEffectiveDate.EffectiveDate = costEffectiveDateDescriptor.Date.Value;
                }

                // An Id-less descriptor is given the real date's Id; ReadXml subscribed the items
                // under such a descriptor to its IdChanged event.
                if (costEffectiveDateDescriptor.Id == null)
                {
                    costEffectiveDateDescriptor.Id = realCostEffectiveDate.Id;
                }

                // Two descriptors that resolve to the same real date share one entry.
                actualCostEffectiveDates[realCostEffectiveDate.Id] = new Tuple<Boolean, CostEffectiveDate>(isNew, realCostEffectiveDate);
            }

            return datumLost;
        }

        /// <summary>
        /// Material categories resolve only by Id, through MaterialCategoryAD.Get; an Id-less or
        /// unmatched descriptor is logged and sets the lost flag, and its materials then fail their
        /// category lookup in GetActualMaterials.
        /// </summary>
        private Boolean GetActualMaterialCategories(out Dictionary<Guid, Tuple<Boolean, MaterialCategory>> actualMaterialCategories)
        {
            Boolean datumLost = false;
            actualMaterialCategories = new Dictionary<Guid, Tuple<Boolean, MaterialCategory>>();

            foreach (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory materialCategoryDescriptor in _materialCategories.Values)
            {
                MaterialCategory realMaterialCategory = null;

                if (materialCategoryDescriptor.Id != null)
                {
                    realMaterialCategory = MaterialCategoryAD.Get((Guid)materialCategoryDescriptor.Id);
                }
                else if (!String.IsNullOrEmpty(materialCategoryDescriptor.Name))
                {
                    // Not another good way of identifying it, as there could be multiple maerial categories with the same name...
                    // Or it could have changed its name even.
                }

                if (realMaterialCategory != null)
                {
                    actualMaterialCategories.Add(realMaterialCategory.Id, new Tuple<Boolean, MaterialCategory>(false, realMaterialCategory));
                }
                else
                {
                    var dict = new Dictionary<string, object>();
                    dict["LocalId"] = materialCategoryDescriptor.LocalId;
                    dict["Name"] = materialCategoryDescriptor.Name;
                    SuiteLogger.Instance.WriteWarning("Could not determine which Material Category was being specified.  Material Costs associated with this material category cannot be loaded.", dict);
                    datumLost = true;
                }
            }

            return datumLost;
        }

        /// <summary>
        /// Resolves materials under resolved material categories; a null or unknown
        /// MaterialCategoryId is logged and skipped. With an Id, the category's own materials are
        /// searched first and then any material by Id; without one, the first material of the
        /// category whose OriginalName equals Name, ignoring case, is taken. Materials are never
        /// created here, so Item1 is always false.
        /// </summary>
        private Boolean GetActualMaterials(Dictionary<Guid, Tuple<Boolean, MaterialCategory>> actualMaterialCategories, out Dictionary<Guid, Tuple<Boolean, IMaterial>> actualMaterials)
        {
            Boolean datumLost = false;
            actualMaterials = new Dictionary<Guid, Tuple<Boolean, IMaterial>>();

            foreach (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material mat in _materials.Values)
            {
                Tuple<Boolean, MaterialCategory> materialCategoryTuple = null;
                IMaterial realMaterial = null;

                if ((mat.MaterialCategoryId == null) || !actualMaterialCategories.TryGetValue((Guid)mat.MaterialCategoryId, out materialCategoryTuple))
                {
                    var dict = new Dictionary<string, object>();
                    dict["LocalId"] = mat.LocalId;
                    dict["MaterialCategoryId"] = mat.MaterialCategoryId;
                    dict["Name"] = mat.Name;
                    SuiteLogger.Instance.WriteWarning("Could not load Material data because its Material Category was undefined.", dict);
                    datumLost = true;
                    continue;
                }

                // If we got this far, we found the material category item was found.
                // Now, see if the material item exists (or know how it can be created)
                if (mat.Id != null)
                {
                    // First, look for it in the materials collection
                    realMaterial = MaterialCategoryManagerBC.GetMaterial((Guid)mat.Id, materialCategoryTuple.Item2.Id);

                    // If that failed, check the catalog partitions...
                    if (realMaterial == null)
                    {
                        // Lookup by Id alone; a material found this way is added to the resolved
                        // category's collection below, so the category written in
                        // LoadDataIntoSystem contains it.
                        realMaterial = MaterialCategoryManagerBC.GetMaterial((Guid)mat.Id);
                    }

                    if ((realMaterial != null) && !materialCategoryTuple.Item2.Materials.Contains(realMaterial))
                    {
                        materialCategoryTuple.Item2.Materials.Add(realMaterial);
                    }
                }
                else if (!String.IsNullOrEmpty(mat.Name))
                {
                    // Not the best key, but if we don't have the Id...here's what we got...
                    realMaterial = materialCategoryTuple.Item2.Materials.Where(m => String.Compare(m.OriginalName, mat.Name, true) == 0).FirstOrDefault();
                }

                if (realMaterial != null)
                {
                    if (mat.Id == null)
                    {
                        // A material matched by name takes the real Id; ReadXml subscribed the
                        // items under an Id-less material to its IdChanged event.
                        mat.Id = realMaterial.Id;
                    }

                    // Add throws ArgumentException if two descriptors resolve to the same
                    // material.
                    actualMaterials.Add(realMaterial.Id, new Tuple<Boolean, IMaterial>(false, realMaterial));
                }
                else
                {
                    var dict = new Dictionary<string, object>();
                    dict["LocalId"] = mat.LocalId;
                    dict["MaterialCategoryId"] = mat.MaterialCategoryId;
                    dict["Name"] = mat.Name;
                    SuiteLogger.Instance.WriteWarning("Could not determine which Material was being specified.  Material Costs associated with this material cannot be loaded.", dict);
                    datumLost = true;
                }
            }

            return datumLost;
        }

        /// <summary>
        /// Each non-linear item goes through GetActualMaterialCost with the non-stock-length
        /// factory and no filter, so an Id-less item takes the first cost of that type for its
        /// material at its date. Resolved costs get the item's present values copied on; unresolved
        /// items only set the lost flag.
        /// </summary>
        private Boolean GetActualNonLinearMaterialCosts(Dictionary<Guid, Tuple<Boolean, CostEffectiveDate>> actualCostEffectiveDates,
         Dictionary<Guid, Tuple<Boolean, IMaterial>> actualMaterials, out List<Tuple<Boolean, NonStockLengthMaterialCost>> actualNonLinearMaterialCosts)
        {
            Boolean datumLost = false;

            actualNonLinearMaterialCosts = new List<Tuple<Boolean, NonStockLengthMaterialCost>>();

            foreach (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem nonLinearItem in _nonLinearItems)
            {
                Tuple<Boolean, NonStockLengthMaterialCost> tuple;
                datumLost |= GetActualMaterialCost(nonLinearItem, MaterialCostManagerBC.CreateNonStockLengthMaterialCostByParent, null, actualCostEffectiveDates, actualMaterials, out tuple);

                if (tuple != null)
                {
                    UpdateActualMaterialCost(nonLinearItem, tuple.Item2);
                    actualNonLinearMaterialCosts.Add(tuple);
                }
            }

            return datumLost;
        }

        /// <summary>
        /// Linear items need a StockLength, and one without it is logged and skipped before any
        /// lookup. An Id-less item is matched only among costs of the same stock length: an item
        /// with StockLength 12 takes the first existing stock-length cost at its date whose
        /// StockLength is 12, or a new one. Usage, when given, is then written to LengthUsage.
        /// </summary>
        private Boolean GetActualLinearMaterialCosts(Dictionary<Guid, Tuple<Boolean, CostEffectiveDate>> actualCostEffectiveDates,
        Dictionary<Guid, Tuple<Boolean, IMaterial>> actualMaterials, out List<Tuple<Boolean, StockLengthMaterialCost>> actualLinearMaterialCosts)
        {
            Boolean datumLost = false;

            actualLinearMaterialCosts = new List<Tuple<Boolean, StockLengthMaterialCost>>();
            foreach (LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem li in _linearItems)
            {
                if (li.StockLength == null)
                {
                    var dict = new Dictionary<string, object>();
                    dict["LocalId"] = li.LocalId;
                    dict["CostEffectiveDateId"] = li.CostEffectiveDateId;
                    dict["MaterialId"] = li.MaterialId;
                    SuiteLogger.Instance.WriteWarning("A material cost for a linear stock item lacks a stocklength specification and cannot be loaded.", dict);
                    datumLost = true;
                    continue;
                }

                Tuple<Boolean, StockLengthMaterialCost> tuple;
                // The filter lambda captures li and is called inside GetActualMaterialCost during
                // this same iteration, so it compares against this item's stock length.
                datumLost |= GetActualMaterialCost(li, MaterialCostManagerBC.CreateStockLengthMaterialCostByParent,
                    collection => collection.Where(item => item.StockLength == li.StockLength.Value), actualCostEffectiveDates, actualMaterials, out tuple);

                if (tuple == null)
                {
                    continue;
                }

                UpdateActualMaterialCost(li, tuple.Item2);
                // UpdateActualMaterialCost has already set the shared fields; only the length
                // usage is specific to stock-length costs.
                if (li.Usage != null)
                {
                    tuple.Item2.LengthUsage = li.Usage.Value;
                }

                actualLinearMaterialCosts.Add(tuple);
            }

            return datumLost;
        }

        /// <summary>
        /// The real cost of an item at its resolved date and material: the cost of the item's id,
        /// else (for an item without id) the first of the material's costs at that date that the
        /// filter keeps (null keeps all), else a new cost from the factory, marked new in Item1.
        /// An item whose date or material was not resolved is logged and gives a null tuple.
        /// </summary>
        private Boolean GetActualMaterialCost<T>(LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem item,
            Func<CostEffectiveDate, Material, MaterialCost> createCost, Func<IEnumerable<T>, IEnumerable<T>> filter,
            Dictionary<Guid, Tuple<Boolean, CostEffectiveDate>> actualCostEffectiveDates,
            Dictionary<Guid, Tuple<Boolean, IMaterial>> actualMaterials, out Tuple<Boolean, T> tuple) where T : MaterialCost
        {
            tuple = null;
            Tuple<Boolean, CostEffectiveDate> dateTuple = null;
            Tuple<Boolean, IMaterial> materialTuple = null;
            // Both references must hold a real Id found in the maps, so an item whose date or
            // material was dropped earlier is dropped here too and reported as lost through the
            // true return.
            if ((item.CostEffectiveDateId == null) || !actualCostEffectiveDates.TryGetValue((Guid)item.CostEffectiveDateId, out dateTuple)
                || (item.MaterialId == null) || !actualMaterials.TryGetValue((Guid)item.MaterialId, out materialTuple))
            {
                var dict = new Dictionary<string, object>();
                dict["LocalId"] = item.LocalId;
                dict["CostEffectiveDateId"] = item.CostEffectiveDateId;
                dict["MaterialId"] = item.MaterialId;
                SuiteLogger.Instance.WriteWarning("Could not load Material Cost data because its Cost Effective Date or Material was undefined.", dict);
                return true;
            }

            // A date created during this load has no stored costs yet.
            IEnumerable<T> existing = dateTuple.Item1
                ? Enumerable.Empty<T>()
                : MaterialCostManagerBC.GetMaterialCosts(materialTuple.Item2, dateTuple.Item2).OfType<T>().ToList();
            // An item with an Id is matched by Id only, ignoring the filter, and a new cost is
            // made when no cost has that Id even if a filtered one would fit; ToList above makes
            // the fetch run once for both paths.
            T cost = (item.Id != null)
                ? existing.FirstOrDefault(c => c.Id == (Guid)item.Id)
                : (filter == null ? existing : filter(existing)).FirstOrDefault();
            Boolean isNew = false;
            if (cost == null)
            {
                // The factory result is cast to T and the material to Material; either cast throws
                // InvalidCastException for an object of another type.
                cost = (T)createCost(dateTuple.Item2, (Material)materialTuple.Item2);
                isNew = true;
            }

            if (item.Id == null)
            {
                item.Id = cost.Id;
            }
            tuple = new Tuple<Boolean, T>(isNew, cost);
            return false;
        }

        /// <summary>
        /// Copies only the values the item carries, so each null field keeps the cost's current
        /// value and a partial document changes only what it names. A UnitBase of zero counts as
        /// absent and leaves BasedUnitsType unchanged.
        /// </summary>
        private void UpdateActualMaterialCost(LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem item, MaterialCost materialCost)
        {
            if (item.Cost != null)
            {
                materialCost.ExternalCost = item.Cost.Value;
            }

            if (item.Price != null)
            {
                materialCost.ExternalPrice = item.Price.Value;
            }

            if (item.InStock != null)
            {
                materialCost.IsStocked = item.InStock.Value;
            }

            if (item.UseForCosting != null)
            {
                materialCost.IsUsedForCosting = item.UseForCosting.Value;
            }

            if ((item.UnitBase != null) && (item.UnitBase != 0))
            {
                materialCost.BasedUnitsType = item.UnitBase.Value.ToCostingUnit();
            }
        }

        #endregion External Methods


        #region Internal Methods

        /// <summary>
        /// One serializer for type T writes each object as its own element in sequence; the empty
        /// prefix-to-namespace mapping stops XmlSerializer from adding its xsi and xsd namespace
        /// declarations to every element.
        /// </summary>
        private static void SerializeEnumerableToXml<T>(XmlWriter writer, IEnumerable<T> data)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            foreach (T obj in data)
            {
                serializer.Serialize(writer, obj, ns);
            }
        }

        /// <summary>
        /// A descriptor with a LocalId goes into the map under it, so a repeated LocalId throws
        /// ArgumentException from Dictionary.Add; one with a null or empty LocalId goes to the
        /// unidentified list.
        /// </summary>
        private static void AddToDictionary<T>(T item, Dictionary<string, T> dictionary, IList<T> unidentifiedItems) where T : LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.IdentifiedObject
        {
            String localId = item.LocalId;
            if (!String.IsNullOrEmpty(localId))
            {
                dictionary.Add(localId, item);
            }
            else
            {
                unidentifiedItems.Add(item);
            }
        }

        /// <summary>
        /// Moves from dictionaryToFilter to badValues every entry whose key from keyFunc is not in
        /// referenceDictionary. Keys are gathered first and removed after the loop, because a
        /// Dictionary cannot change while its Values are being enumerated; badValues is cleared
        /// first, so it holds only this call's rejects.
        /// </summary>
        private static void FilterLookupDictionary<S, T>(Dictionary<string, S> referenceDictionary, Dictionary<string, T> dictionaryToFilter, Func<T, string> keyFunc,
        Dictionary<string, T> badValues) where T : LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.IdentifiedObject
        {
            badValues.Clear();
            List<string> badKeys = new List<string>();
            foreach (T item in dictionaryToFilter.Values)
            {
                if (!referenceDictionary.ContainsKey(keyFunc(item)))
                {
                    badKeys.Add(item.LocalId);
                    badValues.Add(item.LocalId, item);
                }
            }

            foreach (string key in badKeys)
            {
                dictionaryToFilter.Remove(key);
            }
        }

        /// <summary>
        /// Splits items into those whose local date and local material both exist in the kept maps,
        /// which are returned, and the rest, given through badCosts; both keep the input order.
        /// </summary>
        private T[] FilterMaterialCosts<T>(IEnumerable<T> originalList, out T[] badCosts) where T : LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem
        {
            List<T> badMaterialCosts = new List<T>();
            List<T> goodMaterialCosts = new List<T>();
            foreach (T materialCost in originalList)
            {
                // The keys are the items' local references, matching the LocalId keys ReadXml gave
                // dates and materials.
                if (_costEffectiveDates.ContainsKey(materialCost.LocalCostEffectiveDateId)
                    && _materials.ContainsKey(materialCost.LocalMaterialId))
                {
                    goodMaterialCosts.Add(materialCost);
                }
                else
                {
                    badMaterialCosts.Add(materialCost);
                }
            }

            badCosts = badMaterialCosts.ToArray();
            return goodMaterialCosts.ToArray();
        }

        #endregion Internal Methods


        #region Xml Schema

        /// <summary>
        /// Builds an XSD with the root MaterialCost element, one complex type per descriptor kind,
        /// and simple types for the CostingUnitBaseType and Usage enums. The schema sets no target
        /// namespace, so attributes typed by these enums name them unqualified.
        /// </summary>
        public static XmlSchema CreateXmlSchema()
        {
            XmlSchema schema = new XmlSchema();
            schema.Items.Add(CreateMaterialCostElement());
            schema.Items.Add(CreateCostCategoryType());
            schema.Items.Add(CreateCostEffectiveDateType());
            schema.Items.Add(CreateMaterialCategoryType());
            schema.Items.Add(CreateMaterialType());
            schema.Items.Add(CreateNonLinearItemType());
            schema.Items.Add(CreateLinearItemType());
            schema.Items.Add(CreateEnumeration<CostingUnitBaseType>());
            schema.Items.Add(CreateEnumeration<Usage>());
            return schema;
        }

        /// <summary>
        /// The root sequence asks for at least one cost category, date, material category and
        /// material, in that order, followed by any number of non-linear and then linear items;
        /// both root attributes are required.
        /// </summary>
        private static XmlSchemaElement CreateMaterialCostElement()
        {
            XmlSchemaElement root = new XmlSchemaElement();
            root.Name = "MaterialCost";
            XmlSchemaComplexType rootType = new XmlSchemaComplexType();
            XmlSchemaSequence rootSequence = new XmlSchemaSequence();
            rootSequence.Items.Add(CreateElement<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory>(1));
            rootSequence.Items.Add(CreateElement<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate>(1));
            rootSequence.Items.Add(CreateElement<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory>(1));
            rootSequence.Items.Add(CreateElement<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material>(1));
            rootSequence.Items.Add(CreateElement<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem>(0));
            rootSequence.Items.Add(CreateElement<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem>(0));
            rootType.Particle = rootSequence;
            rootType.Attributes.Add(CreateAttribute("Version", _string, XmlSchemaUse.Required));
            rootType.Attributes.Add(CreateAttribute("UnitScheme", _string, XmlSchemaUse.Required));
            root.SchemaType = rootType;
            return root;
        }

        private static XmlSchemaComplexType CreateCostCategoryType()
        {
            XmlSchemaComplexType costCategoryType = new XmlSchemaComplexType();
            costCategoryType.Name = CreateTypeName<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostCategory>();
            costCategoryType.Attributes.Add(CreateAttribute("Id", _string, XmlSchemaUse.Required));
            costCategoryType.Attributes.Add(CreateAttribute("Name", _string, XmlSchemaUse.Optional));
            costCategoryType.Attributes.Add(CreateAttribute("OwnerName", _string, XmlSchemaUse.Optional));
            return costCategoryType;
        }

        private static XmlSchemaComplexType CreateCostEffectiveDateType()
        {
            XmlSchemaComplexType costEffectiveDateType = new XmlSchemaComplexType();
            costEffectiveDateType.Name = CreateTypeName<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.CostEffectiveDate>();
            costEffectiveDateType.Attributes.Add(CreateAttribute("Id", _string, XmlSchemaUse.Required));
            // Date uses xs:date, a calendar date without time of day, and is optional, matching
            // the null checks on Date in GetActualCostEffectiveDates.
            costEffectiveDateType.Attributes.Add(CreateAttribute("Date", _date, XmlSchemaUse.Optional));
            costEffectiveDateType.Attributes.Add(CreateAttribute("CostCategoryId", _string, XmlSchemaUse.Required));
            return costEffectiveDateType;
        }

        private static XmlSchemaComplexType CreateMaterialCategoryType()
        {
            XmlSchemaComplexType materialCategoryType = new XmlSchemaComplexType();
            materialCategoryType.Name = CreateTypeName<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.MaterialCategory>();
            materialCategoryType.Attributes.Add(CreateAttribute("Id", _string, XmlSchemaUse.Required));
            materialCategoryType.Attributes.Add(CreateAttribute("Name", _string, XmlSchemaUse.Optional));
            return materialCategoryType;
        }

        private static XmlSchemaComplexType CreateMaterialType()
        {
            XmlSchemaComplexType materialType = new XmlSchemaComplexType();
            materialType.Name = CreateTypeName<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.Material>();
            materialType.Attributes.Add(CreateAttribute("Id", _string, XmlSchemaUse.Required));
            materialType.Attributes.Add(CreateAttribute("Name", _string, XmlSchemaUse.Optional));
            materialType.Attributes.Add(CreateAttribute("MaterialCategoryId", _string, XmlSchemaUse.Required));
            return materialType;
        }

        private static XmlSchemaComplexType CreateNonLinearItemType()
        {
            XmlSchemaComplexType nonLinearItemType = new XmlSchemaComplexType();
            nonLinearItemType.Name = CreateTypeName<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem>();
            // XmlSchemaUse.None leaves use unstated, which XSD treats as optional, so every item
            // attribute may be missing, matching the null checks in UpdateActualMaterialCost.
            nonLinearItemType.Attributes.Add(CreateAttribute("CostEffectiveDateId", _string, XmlSchemaUse.None));
            nonLinearItemType.Attributes.Add(CreateAttribute("MaterialId", _string, XmlSchemaUse.None));
            nonLinearItemType.Attributes.Add(CreateAttribute("Id", _string, XmlSchemaUse.None));
            nonLinearItemType.Attributes.Add(CreateAttribute("Cost", _float, XmlSchemaUse.None));
            nonLinearItemType.Attributes.Add(CreateAttribute("Price", _float, XmlSchemaUse.None));
            // UnitBase is typed by the enumeration built from CostingUnitBaseType, named
            // CostingUnitBaseTypeType by CreateTypeName.
            nonLinearItemType.Attributes.Add(CreateAttribute("UnitBase", CreateTypeName<CostingUnitBaseType>()));
            nonLinearItemType.Attributes.Add(CreateAttribute("InStock", _boolean, XmlSchemaUse.None));
            nonLinearItemType.Attributes.Add(CreateAttribute("UseForCosting", _boolean, XmlSchemaUse.None));
            return nonLinearItemType;
        }

        /// <summary>
        /// LinearItemType extends NonLinearItemType through complex content, adding Usage and
        /// StockLength to the inherited attributes.
        /// </summary>
        private static XmlSchemaComplexType CreateLinearItemType()
        {
            XmlSchemaComplexType linearItemType = new XmlSchemaComplexType();
            linearItemType.Name = CreateTypeName<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.LinearItem>();
            XmlSchemaComplexContent content = new XmlSchemaComplexContent();
            XmlSchemaComplexContentExtension extension = new XmlSchemaComplexContentExtension();
            extension.BaseTypeName = new XmlQualifiedName(CreateTypeName<LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data.NonLinearItem>());
            extension.Attributes.Add(CreateAttribute("Usage", CreateTypeName<Usage>()));
            extension.Attributes.Add(CreateAttribute("StockLength", _float, XmlSchemaUse.None));
            content.Content = extension;
            linearItemType.ContentModel = content;
            return linearItemType;
        }

        /// <summary>
        /// Builds a simple type restricting xs:normalizedString to the enum's member names; for an
        /// enum with members A and B only the strings A and B are allowed.
        /// </summary>
        private static XmlSchemaSimpleType CreateEnumeration<T>()
        {
            XmlSchemaSimpleType resultType = new XmlSchemaSimpleType();
            resultType.Name = CreateTypeName<T>();

            XmlSchemaSimpleTypeRestriction restriction = new XmlSchemaSimpleTypeRestriction();
            // The XML Schema namespace makes the base the built-in normalizedString type.
            restriction.BaseTypeName = new XmlQualifiedName("normalizedString", "http://www.w3.org/2001/XMLSchema");

            Array facetNames = Enum.GetNames(typeof(T));
            foreach (string name in facetNames)
            {
                XmlSchemaEnumerationFacet facet = new XmlSchemaEnumerationFacet();
                facet.Value = name;
                restriction.Facets.Add(facet);
            }

            resultType.Content = restriction;
            return resultType;
        }

        /// <summary>
        /// The element takes the class name, such as CostCategory, and the type name
        /// CostCategoryType; maxOccurs is always unbounded and only minOccurs varies.
        /// </summary>
        private static XmlSchemaElement CreateElement<T>(int minOccurs)
        {
            XmlSchemaElement element = new XmlSchemaElement();
            element.Name = typeof(T).Name;
            element.SchemaTypeName = new XmlQualifiedName(CreateTypeName<T>());
            element.MaxOccursString = "unbounded";
            element.MinOccurs = minOccurs;
            return element;
        }

        /// <summary>
        /// For built-in XSD types: the type name is qualified with the XML Schema namespace.
        /// </summary>
        private static XmlSchemaAttribute CreateAttribute(String name, String type, XmlSchemaUse usage)
        {
            XmlSchemaAttribute attrib = new XmlSchemaAttribute();
            attrib.Name = name;
            attrib.SchemaTypeName = new XmlQualifiedName(type, "http://www.w3.org/2001/XMLSchema");
            attrib.Use = usage;
            return attrib;
        }

        /// <summary>
        /// For types defined in this schema: the type name stays unqualified and use is left
        /// unstated, so the attribute is optional.
        /// </summary>
        private static XmlSchemaAttribute CreateAttribute(String name, String type)
        {
            XmlSchemaAttribute attrib = new XmlSchemaAttribute();
            attrib.Name = name;
            attrib.SchemaTypeName = new XmlQualifiedName(type);
            attrib.Use = XmlSchemaUse.None;
            return attrib;
        }

        /// <summary>
        /// Appends Type to the class name, so Usage gives UsageType, keeping schema type names
        /// apart from the element names CreateElement uses.
        /// </summary>
        private static String CreateTypeName<T>()
        {
            return typeof(T).Name + "Type";
        }

        #endregion Xml Schema
    }

    #endregion MaterialCostExportData
}
