/*
 * Reads, checks and writes an XML cost import. The import is a tree: cost categories hold
 * effective dates, effective dates hold material categories, and material categories hold
 * materials. Deserialize reads a file and passes the text to DeserializeXml. That method parses
 * it, rejects a Version outside MinSupportedVersion..CurrentVersion, and then walks the tree
 * top-down through ValidateCostCategories, ValidateEffectiveDates, ValidateMaterialCategories and
 * ValidateMaterials. At each level the child list is replaced by the kept items, which drops
 * blank, invalid or duplicate entries in place. Every kind of problem is reported once through one
 * shared ValidationIssueTracker.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.Resources;
using Units = LormeNix.Foundation.Units;

namespace LormeNix.Materials.Model.Costing
{
    /// <summary>
    /// Root of the import document. The XmlRoot, XmlAttribute and XmlElement names fix the element
    /// and attribute names XmlSerializer uses, so renaming them changes the file format.
    /// </summary>
    [PersistentlySerializable]
    [System.Xml.Serialization.XmlRoot("MatCost")]
    public sealed class CostImportModel
    {
        #region Public Static Properties

        /// <summary>
        /// Highest version DeserializeXml accepts, and the value Serialize stamps into every file
        /// it writes.
        /// </summary>
        public static int CurrentVersion
        {
            get { return 1; }
        }

        /// <summary>
        /// Lowest version accepted. A parsed object whose Version was never set keeps the field
        /// default 0 and fails this check. With both bounds at 1, only Version 1 loads.
        /// </summary>
        public static int MinSupportedVersion
        {
            get { return 1; }
        }

        #endregion

        #region Public Properties

        [System.Xml.Serialization.XmlAttribute]
        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [System.Xml.Serialization.XmlElement("CostCategory")]
        public List<CostCategoryModel> CostCategories
        {
            get { return _costCategories; }
            // The setter swaps null for an empty list. Because the field is written only here,
            // CostCategories is never null after construction and can be enumerated without a
            // check.
            set { _costCategories = value ?? new List<CostCategoryModel>(); }
        }

        #endregion

        #region Constructors

        public CostImportModel()
        {
            // Assigning null through the setter is what gives a new instance its empty list.
            CostCategories = null;
        }

        #endregion

        #region Other Public Methods

        /// <summary>
        /// Returns null when parsing yields nothing or the version is out of range. Otherwise it
        /// returns the model after pruning. The out tracker is always a new one. A non-null result
        /// can still carry warnings, including an empty collection left after pruning.
        /// </summary>
        internal static CostImportModel DeserializeXml(string xml, out ValidationIssueTracker issues)
        {
            issues = new ValidationIssueTracker();

            CostImportModel costCatImportFile = SerializationHelper.StringToObject<CostImportModel>(xml);
            if (costCatImportFile != null)
            {
                // Example with both bounds at 1: Version 0 gets the too-old warning and Version 2
                // gets the future-version warning. Either way the result becomes null.
                if (costCatImportFile.Version < MinSupportedVersion)
                {
                    issues.SetVersionTooOld(costCatImportFile.Version);
                    costCatImportFile = null;
                }
                else if (costCatImportFile.Version > CurrentVersion)
                {
                    issues.SetFutureVersion(costCatImportFile.Version);
                    costCatImportFile = null;
                }
            }
            else
            {
                // A null parse result is reported as an empty cost category collection, not as a
                // separate parse error.
                issues.SetHasEmptyCostCategoryCollection();
            }

            // Validation runs only on a model that passed the version check, and it rewrites that
            // model's lists in place.
            if (costCatImportFile != null)
            {
                ValidateCostCategories(costCatImportFile, issues);
            }

            return costCatImportFile;
        }

        /// <summary>
        /// Any exception from reading or parsing, including one raised inside validation, is
        /// caught. The result is then null, and the tracker holds one warning formatted with the
        /// path and the exception. Callers must test for null and read issues.Warnings in every
        /// case.
        /// </summary>
        public static CostImportModel Deserialize(string filePath, out ValidationIssueTracker issues)
        {
            CostImportModel catImportFile;

            try
            {
                catImportFile = DeserializeXml(File.ReadAllText(filePath), out issues);
            }
            catch (Exception ex)
            {
                catImportFile = null;
                // Needed because an out parameter must be assigned before returning and
                // ReadAllText may throw first. It also replaces any tracker DeserializeXml had
                // begun filling, so warnings recorded before the throw are lost.
                issues = new ValidationIssueTracker();
                issues.AddWarning(string.Format(Resource.ImportFile_Failure, filePath, ex));
            }

            return catImportFile;
        }

        public void Serialize(string filePath)
        {
            // This changes this instance's Version as a side effect. The lists are written as they
            // stand, with no validation first.
            Version = CurrentVersion;
            SerializationHelper.XmlSerializeObject(this, filePath);
        }

        /// <summary>
        /// Keeps the first cost category for each distinct Name, in order, and drops those whose
        /// Name is null, empty or whitespace. Each kept category is checked further down. Names are
        /// compared with the HashSet's default case-sensitive string equality. Example: names [A,
        /// "", A, B] keep [A, B] and raise one blank and one duplicate warning. Dropped duplicates
        /// are not checked further.
        /// </summary>
        private static void ValidateCostCategories(CostImportModel model, ValidationIssueTracker issueTracker)
        {
            HashSet<string> names = new HashSet<string>();
            List<CostCategoryModel> costCats = new List<CostCategoryModel>();

            foreach (var costCat in model.CostCategories)
            {
                if (string.IsNullOrWhiteSpace(costCat.Name))
                {
                    issueTracker.SetHasBlankCostCategories();
                    continue;
                }

                if (names.Add(costCat.Name))
                {
                    costCats.Add(costCat);
                    ValidateEffectiveDates(costCat, issueTracker);
                }
                else
                {
                    issueTracker.SetHasDuplicateCostCategories();
                }
            }

            // Replacing the list is what removes the dropped items.
            model.CostCategories = costCats;

            // Checked after pruning, so a file whose categories are all blank still counts as
            // empty.
            if (!costCats.Any())
            {
                issueTracker.SetHasEmptyCostCategoryCollection();
            }
        }

        /// <summary>
        /// Same pattern as ValidateCostCategories, keyed on Date. Because the
        /// EffectiveDateModel.Date setter strips the time of day, two entries on the same day at
        /// different times count as duplicates.
        /// </summary>
        private static void ValidateEffectiveDates(CostCategoryModel costCategory, ValidationIssueTracker issueTracker)
        {
            HashSet<DateTime> eddates = new HashSet<DateTime>();
            List<EffectiveDateModel> effectiveDates = new List<EffectiveDateModel>();

            foreach (var effectiveDate in costCategory.EffectiveDates)
            {
                // MinValue is EffectiveDateModel's initial Date, so an entry whose date was never
                // set is treated as blank.
                if (effectiveDate.Date == DateTime.MinValue)
                {
                    issueTracker.SetHasBlankEffectiveDates();
                    continue;
                }

                if (eddates.Add(effectiveDate.Date))
                {
                    effectiveDates.Add(effectiveDate);
                    ValidateMaterialCategories(effectiveDate, issueTracker);
                }
                else
                {
                    issueTracker.SetHasDuplicateEffectiveDates();
                }
            }

            costCategory.EffectiveDates = effectiveDates;

            if (!effectiveDates.Any())
            {
                issueTracker.SetHasEmptyEffectiveDateCollection();
            }
        }

        /// <summary>
        /// Same pattern keyed on Name. MaterialCategoryModel's Name setter maps null to empty, so a
        /// missing name reaches the blank check, not a null reference.
        /// </summary>
        private static void ValidateMaterialCategories(EffectiveDateModel effectiveDate, ValidationIssueTracker issueTracker)
        {
            HashSet<string> names = new HashSet<string>();
            List<MaterialCategoryModel> matCats = new List<MaterialCategoryModel>();

            foreach (var matCat in effectiveDate.MaterialCategories)
            {
                if (string.IsNullOrWhiteSpace(matCat.Name))
                {
                    issueTracker.SetHasBlankMaterialCategories();
                    continue;
                }

                if (names.Add(matCat.Name))
                {
                    matCats.Add(matCat);
                    ValidateMaterials(matCat, issueTracker);
                }
                else
                {
                    issueTracker.SetHasDuplicateMaterialCategories();
                }
            }

            effectiveDate.MaterialCategories = matCats;

            if (!matCats.Any())
            {
                issueTracker.SetHasEmptyMaterialCategoryCollection();
            }
        }

        /// <summary>
        /// A material is invalid when its PartCode is blank, its UnitBaseType is None, or it has a
        /// non-null StockLength while its Usage is None. Valid materials are deduplicated per
        /// material category on part code, trimmed stock length and usage.
        /// </summary>
        private static void ValidateMaterials(MaterialCategoryModel matCat, ValidationIssueTracker issueTracker)
        {
            HashSet<PartCodeKey> keys = new HashSet<PartCodeKey>();
            List<MaterialModel> materials = new List<MaterialModel>();

            foreach (var material in matCat.Materials)
            {
                // Only null is tested here, not blank. So StockLength="" with Usage None is
                // rejected, while an absent StockLength with any Usage passes.
                bool hasNoUsageAndLength = (material.RawStockLength != null && material.Usage == StockLengthUsageTypes.None);
                if (string.IsNullOrWhiteSpace(material.PartCode) || material.UnitBaseType == CostingUnitBaseType.None || hasNoUsageAndLength)
                {
                    issueTracker.SetHasInvalidMaterials();
                    continue;
                }

                // Example: {P1, " 12 ", X} and {P1, "12", X} make equal keys. {P1, null, X} and
                // {P1, "", Y} also match, because without a stock length the key reports Usage as
                // None.
                var key = new PartCodeKey
                {
                    PartCode = material.PartCode,
                    StockLength = material.RawStockLength,
                    Usage = material.Usage
                };

                if (keys.Add(key))
                {
                    materials.Add(material);
                }
                else
                {
                    issueTracker.SetHasDuplicateMaterials();
                }
            }

            matCat.Materials = materials;

            if (!materials.Any())
            {
                issueTracker.SetHasEmptyMaterialCollection();
            }
        }

        /// <summary>
        /// Deduplication key for ValidateMaterials. Equals and GetHashCode both delegate to one
        /// EqualityBuilder configured with the PartCode, StockLength and Usage properties. Because
        /// those are read through the properties, the setter trimming and the Usage getter apply to
        /// comparisons.
        /// </summary>
        private class PartCodeKey
        {
            private string _partCode;
            private StockLengthUsageTypes _usage;
            /// <summary>
            /// Starts empty, and the setter maps null to empty, so this field is never null.
            /// </summary>
            private string _stockLength = string.Empty;

            private readonly EqualityBuilder<PartCodeKey> _equalityBuilder = new EqualityBuilder<PartCodeKey>()
                .With(c => c.PartCode)
                .With(c => c.StockLength)
                .With(c => c.Usage);

            public string PartCode
            {
                get { return _partCode; }
                set { _partCode = value; }
            }

            public string StockLength
            {
                get { return _stockLength; }
                // Trims surrounding whitespace, so "12 " and "12" compare equal.
                set { _stockLength = value?.Trim() ?? string.Empty; }
            }

            public StockLengthUsageTypes Usage
            {
                // Usage counts only when a stock length is present. Otherwise it reads as None
                // whatever was set.
                get { return !string.IsNullOrEmpty(_stockLength) ? _usage : StockLengthUsageTypes.None; }
                set { _usage = value; }
            }

            public override bool Equals(object obj)
            {
                // obj as PartCodeKey gives null for an object of another type.
                return _equalityBuilder.Equals(this, obj as PartCodeKey);
            }

            public override int GetHashCode()
            {
                return _equalityBuilder.GetHashCode(this);
            }
        }

        /// <summary>
        /// Collects warning text during an import. Each SetXxx method adds its Resource message at
        /// most once per tracker, through its own flag, no matter how many items trip it. The
        /// public AddWarning(string) adds every time. The SetIsMissing methods take a name or date,
        /// but they share one flag per kind, so only the first call's arguments appear in the text.
        /// </summary>
        public sealed class ValidationIssueTracker
        {
            #region Public Properties

            /// <summary>
            /// Exposes the live list in the order each kind of problem was first found.
            /// </summary>
            public IEnumerable<string> Warnings
            {
                get { return _warnings; }
            }

            #endregion

            #region Constructors

            public ValidationIssueTracker()
            {
            }

            #endregion

            #region Other Public Methods

            public void SetVersionTooOld(int dataVersion)
            {
                // The message is formatted with the file's version and MinSupportedVersion.
                AddWarning(ref _isVersionTooOld, string.Format(Resource.ImportFile_VersionTooOld, dataVersion, MinSupportedVersion));
            }

            public void SetFutureVersion(int dataVersion)
            {
                // The message is formatted with the file's version and CurrentVersion.
                AddWarning(ref _isFutureVersion, string.Format(Resource.ImportFile_FutureVersion, dataVersion, CurrentVersion));
            }

            public void SetHasEmptyCostCategoryCollection()
            {
                AddWarning(ref _hasEmptyCostCategoryCollection, Resource.ImportFile_NoCostCategories);
            }

            public void SetHasBlankCostCategories()
            {
                AddWarning(ref _hasBlankCostCategories, Resource.ImportFile_BlankCostCategories);
            }

            public void SetHasDuplicateCostCategories()
            {
                AddWarning(ref _hasDuplicateCostCategories, Resource.ImportFile_DuplicateCostCategories);
            }

            public void SetHasEmptyEffectiveDateCollection()
            {
                AddWarning(ref _hasEmptyEffectiveDateCollection, Resource.ImportFile_NoEffectiveDates);
            }

            public void SetHasBlankEffectiveDates()
            {
                AddWarning(ref _hasBlankEffectiveDates, Resource.ImportFile_BlankEffectiveDates);
            }

            public void SetHasDuplicateEffectiveDates()
            {
                AddWarning(ref _hasDuplicateEffectiveDates, Resource.ImportFile_DuplicateEffectiveDates);
            }

            public void SetHasEmptyMaterialCategoryCollection()
            {
                AddWarning(ref _hasEmptyMaterialCategoryCollection, Resource.ImportFile_NoMaterialCategories);
            }

            public void SetHasBlankMaterialCategories()
            {
                AddWarning(ref _hasBlankMaterialCategories, Resource.ImportFile_BlankMaterialCategories);
            }

            public void SetHasDuplicateMaterialCategories()
            {
                AddWarning(ref _hasDuplicateMaterialCategories, Resource.ImportFile_DuplicateMaterialCategories);
            }

            public void SetHasEmptyMaterialCollection()
            {
                AddWarning(ref _hasEmptyMaterialCollection, Resource.ImportFile_NoMaterials);
            }

            public void SetHasInvalidMaterials()
            {
                // This one sets the _hasBlankMaterials flag.
                AddWarning(ref _hasBlankMaterials, Resource.ImportFile_InvalidMaterials);
            }

            public void SetHasDuplicateMaterials()
            {
                AddWarning(ref _hasDuplicateMaterials, Resource.ImportFile_DuplicateMaterials);
            }

            /// <summary>
            /// Has no flag, so Deserialize's failure text and any other caller text can repeat.
            /// </summary>
            public void AddWarning(string warning)
            {
                _warnings.Add(warning);
            }

            public void SetIsMissingCostCategories(string costCatName)
            {
                AddWarning(ref _isMissingCostCategories, string.Format(Resource.ImportFile_MissingCostCategories, costCatName));
            }

            public void SetIsMissingEffectiveDates(string costCatName, DateTime effectiveDate)
            {
                // Later calls with a different category or date add nothing once the flag is set.
                AddWarning(ref _isMissingEffectiveDates, string.Format(Resource.ImportFile_MissingEffectiveDates, costCatName, effectiveDate));
            }

            public void SetIsMissingMaterialCategories(string matCatName)
            {
                AddWarning(ref _isMissingMaterialCategories, string.Format(Resource.ImportFile_MissingMaterialCategories, matCatName));
            }

            public void SetIsMissingPartCodes(string partCodeName)
            {
                AddWarning(ref _isMissingPartCodes, string.Format(Resource.ImportFile_MissingPartCodes, partCodeName));
            }

            /// <summary>
            /// Tests and sets the flag before adding, so the first call for a flag wins and later
            /// calls do nothing.
            /// </summary>
            private void AddWarning(ref bool flag, string warning)
            {
                if (!flag)
                {
                    flag = true;
                    AddWarning(warning);
                }
            }

            #endregion

            #region Private Fields

            /// <summary>
            /// All flags start false and nothing here resets them, so reusing a tracker suppresses
            /// repeated warnings from later imports.
            /// </summary>
            private readonly List<string> _warnings = new List<string>();
            private bool _isVersionTooOld;
            private bool _isFutureVersion;
            private bool _hasEmptyCostCategoryCollection;
            private bool _hasBlankCostCategories;
            private bool _hasDuplicateCostCategories;
            private bool _hasEmptyEffectiveDateCollection;
            private bool _hasBlankEffectiveDates;
            private bool _hasDuplicateEffectiveDates;
            private bool _hasEmptyMaterialCategoryCollection;
            private bool _hasBlankMaterialCategories;
            private bool _hasDuplicateMaterialCategories;
            private bool _hasEmptyMaterialCollection;
            private bool _hasBlankMaterials;
            private bool _hasDuplicateMaterials;
            private bool _isMissingCostCategories;
            private bool _isMissingEffectiveDates;
            private bool _isMissingMaterialCategories;
            private bool _isMissingPartCodes;

            #endregion
        }

        #endregion

        #region Fields

        private int _version;
        private List<CostCategoryModel> _costCategories;

        #endregion
    }

    /// <summary>
    /// One effective date in the tree. Date is read from an XML attribute, and each
    /// MaterialCategory element becomes one list entry.
    /// </summary>
    [PersistentlySerializable]
    public sealed class EffectiveDateModel
    {
        #region Public Properties

        [System.Xml.Serialization.XmlAttribute]
        public DateTime Date
        {
            get { return _date; }
            // Keeps only the date part, which makes duplicate detection in ValidateEffectiveDates
            // work per calendar day.
            set { _date = value.Date; }
        }

        [System.Xml.Serialization.XmlElement("MaterialCategory")]
        public List<MaterialCategoryModel> MaterialCategories
        {
            get { return _materialCategories; }
            // Null becomes an empty list, so ValidateMaterialCategories can enumerate it without a
            // check.
            set { _materialCategories = value ?? new List<MaterialCategoryModel>(); }
        }

        #endregion

        #region Constructors

        public EffectiveDateModel()
        {
            MaterialCategories = null;
        }

        #endregion

        #region Fields

        private List<MaterialCategoryModel> _materialCategories;
        /// <summary>
        /// MinValue is the "not set" value that ValidateEffectiveDates reports as blank.
        /// </summary>
        private DateTime _date = DateTime.MinValue;

        #endregion
    }

    [PersistentlySerializable]
    public sealed class MaterialCategoryModel
    {
        #region Public Properties

        [System.Xml.Serialization.XmlAttribute]
        public string Name
        {
            get { return _name; }
            // Null becomes empty, so Name is never null.
            set { _name = value ?? string.Empty; }
        }

        [System.Xml.Serialization.XmlElement("Material")]
        public List<MaterialModel> Materials
        {
            get { return _materials; }
            set { _materials = value ?? new List<MaterialModel>(); }
        }

        #endregion

        #region Constructors

        public MaterialCategoryModel()
        {
            // Both assignments go through the setters to get an empty list and an empty name.
            Materials = null;
            Name = null;
        }

        #endregion

        #region Fields

        private string _name;
        private List<MaterialModel> _materials;

        #endregion
    }

    /// <summary>
    /// One priced material. StockLength is kept as the raw file text and is converted to internal
    /// units only on request.
    /// </summary>
    [PersistentlySerializable]
    public sealed class MaterialModel
    {
        #region Public Properties

        [System.Xml.Serialization.XmlAttribute]
        public string PartCode
        {
            get { return _partCode; }
            // Null becomes empty, so a missing part code reaches the blank check in
            // ValidateMaterials.
            set { _partCode = value ?? string.Empty; }
        }

        [System.Xml.Serialization.XmlAttribute("CostPer")]
        public CostingUnitBaseType UnitBaseType
        {
            get { return _unitBaseType; }
            set { _unitBaseType = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public float Price
        {
            get { return _price; }
            set { _price = value; }
        }

        /// <summary>
        /// Kept as text so the unit converter can parse it. It is null until set, and
        /// ValidateMaterials treats null differently from empty.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("StockLength")]
        public string RawStockLength
        {
            get { return _stockLength; }
            set { _stockLength = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public StockLengthUsageTypes Usage
        {
            get { return _usage; }
            set { _usage = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public float Cost
        {
            get { return _cost; }
            set { _cost = value; }
        }

        #endregion

        #region Constructors

        public MaterialModel()
        {
            PartCode = null;
        }

        #endregion

        #region Other Public Methods

        /// <summary>
        /// Text that parses as exactly 999999 or 0 is returned as that number without unit
        /// conversion. Other text goes through the converter for the current scheme's default
        /// external length unit, and the result is converted to float. Returns -1 when the text is
        /// null or blank, or when the converter rejects it.
        /// </summary>
        public float ConvertStockLengthToInternal()
        {
            // NumberStyles.None allows digits only, with no sign, spaces or decimal point. So "0"
            // returns 0 here, while "0.0" skips this branch and goes to the converter.
            if (float.TryParse(_stockLength, NumberStyles.None, CultureInfo.InvariantCulture, out float len))
            {
                if (len == 999999f ||
                    len == 0f)
                {
                    return len;
                }
            }

            Units.IExternalUnit extUnit;
            Units.IUnitConverter converter;
            // The unit and converter are looked up on every call, so a change of the current unit
            // scheme affects later conversions.
            PrepareStockLengthConversion(out extUnit, out converter);
            // Blank text is filtered out before the converter is reached.
            if (!string.IsNullOrWhiteSpace(_stockLength) && converter.ConvertToInternal(_stockLength, extUnit, out object result))
            {
                return Convert.ToSingle(result);
            }

            return -1f;
        }

        /// <summary>
        /// The reverse direction: 999999 and 0 come back as invariant-culture text, for example
        /// "999999". Any other value is formatted by the converter in the current default external
        /// length unit.
        /// </summary>
        public static string ConvertStockLengthToExternal(float stockLength)
        {
            if (stockLength == 999999f ||
                stockLength == 0f)
            {
                return stockLength.ToString(CultureInfo.InvariantCulture);
            }

            Units.IExternalUnit extUnit;
            Units.IUnitConverter converter;
            PrepareStockLengthConversion(out extUnit, out converter);
            return converter.ConvertToExternal(stockLength, extUnit);
        }

        /// <summary>
        /// Shared by both conversions so that they use the same external unit and converter.
        /// </summary>
        private static void PrepareStockLengthConversion(out Units.IExternalUnit externalUnit, out Units.IUnitConverter converter)
        {
            externalUnit = Units.UnitsAPI.Instance.CurrentUnitScheme.GetDefaultExternalUnit<Units.LengthMeasurementUnit>();
            converter = Units.UnitsAPI.Instance.GetConverter(externalUnit.MeasurementType);
        }

        #endregion

        #region Fields

        private string _partCode;
        private CostingUnitBaseType _unitBaseType;
        private float _cost;
        private float _price;
        private string _stockLength;
        private StockLengthUsageTypes _usage;

        #endregion
    }
}
