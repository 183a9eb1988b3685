/*
 * Holds unit cost settings. UnitCostInformation has a list of CostUnit entries, a list of CostInfo
 * entries, markup and per-unit-of-measure figures, three switches and a nested MiscCost object,
 * plus a persisted setting name and flags. All three classes share one pattern: the constructor
 * calls Initialize, Clone returns a copy, and Copy overwrites an existing object from another.
 * UnitCostInformation's Clone replaces both lists and clones MiscCost. Its Copy refills its own
 * lists with item clones and copies into the existing MiscCost rather than replacing it.
 */
using System;
using System.Collections.Generic;

using LormeNix.Defaults;
using LormeNix.DisplayProperties;

namespace LormeNix.JobManSettings
{
    /// <summary>
    /// A description paired with a float cost. As with DeliveryZone, a member-wise clone of it
    /// shares nothing that can be changed.
    /// </summary>
    [Serializable]
    public class CostUnit : ICloneable
    {
        #region Constructors

        public CostUnit()
        {
            Initialize();
        }

        #endregion

        #region Methods (public)

        /// <summary>
        /// Initializes an object to default values, or resets values to default values.
        /// </summary>
        public virtual void Initialize()
        {
            Description = "";
            // The int literal 0 converts to the float property, so this is the same as 0.0f.
            Cost = 0;
        }

        /// <summary>
        /// Clones the current object.
        /// </summary>
        /// <returns>
        /// Member wise clone.
        /// </returns>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Copies the "from" object into the "this" object.
        /// </summary>
        /// <param name="from">
        /// The object from which to copy.
        /// </param>
        public virtual void Copy(CostUnit from)
        {
            if ((from == null) || (this == from))
            {
                return;
            }

            Description = from.Description;
            Cost = from.Cost;
        }

        #endregion

        #region Properties

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public float Cost
        {
            get { return _cost; }
            set { _cost = value; }
        }

        #endregion

        private string _description;
        private float _cost;        
    }

    /// <summary>
    /// One cost line: a description, a float quantity, int group and labor type numbers, and a
    /// UnitType.
    /// </summary>
    [Serializable]
    public class CostInfo : ICloneable
    {
        #region Constructors

        public CostInfo()
        {
            Initialize();
        }

        #endregion

        #region Methods (public)

        /// <summary>
        /// Initializes an object to default values, or resets values to default values.
        /// </summary>
        public virtual void Initialize()
        {
            Description = "";
            Quantity = 0;
            Group = 0;
            LaborType = 0;
            // Unlike the other members, which start empty or zero, the unit type starts as
            // UnitType.PerTruss.
            UnitType = UnitType.PerTruss;
        }

        /// <summary>
        /// Clones the current object.
        /// </summary>
        /// <returns>
        /// Member wise clone.
        /// </returns>
        public virtual object Clone()
        {
            // The string and numeric members need no deeper copy than MemberwiseClone gives.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Copies the "from" object into the "this" object.
        /// </summary>
        /// <param name="from">
        /// The object from which to copy.
        /// </param>
        public virtual void Copy(CostInfo from)
        {
            if ((from == null) || (this == from))
            {
                return;
            }

            Description = from.Description;
            Quantity = from.Quantity;
            Group = from.Group;
            LaborType = from.LaborType;
            UnitType = from.UnitType;
        }

        #endregion

        #region Properties

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public float Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        public int Group
        {
            get { return _group; }
            set { _group = value; }
        }
        public int LaborType
        {
            get { return _laborType; }
            set { _laborType = value; }
        }
        public UnitType UnitType
        {
            get { return _unitType; }
            set { _unitType = value; }
        }

        #endregion

        private string _description;
        private float _quantity;
        private int _group;
        private int _laborType;
        private UnitType _unitType;

    }

    /// <summary>
    /// Exposes SettingName and SettingFlags as plain stored values alongside its cost data.
    /// </summary>
    [Serializable]
    public class UnitCostInformation : ISettingsPluginProperties, IPersistedProperties, ICloneable
    {
        #region Constructors

        public UnitCostInformation()
        {
            Initialize();
        }

        #endregion

        #region Methods (public)

        /// <summary>
        /// Initializes an object to default values, or resets values to default values.
        /// </summary>
        public virtual void Initialize()
        {
            // Creates empty lists and a fresh MiscCost, so Clone and Copy can use them without
            // null checks. PricingOption, SettingName and SettingFlags are not reset here and keep
            // whatever they held.
            CostFactors = new List<CostUnit>();
            CostInfos = new List<CostInfo>();
            PctMarkup = 0.0f;
            CostPerUM = 0.0f;
            UnitMeasure = "";
            IncludeHangerCosts = false;
            UseSetupTrusses = false;
            UseMaxSetupTrusses = false;
            MiscCost = new MiscCost();
        }

        /// <summary>
        /// Clones the current object.
        /// </summary>
        /// <returns>
        /// Member wise clone.
        /// </returns>
        public virtual object Clone()
        {
            // MemberwiseClone leaves the clone sharing both lists and the MiscCost object with
            // this instance, while PricingOption and the setting name and flags are copied as they
            // are. The next three lines replace the shared references.
            UnitCostInformation clone = (UnitCostInformation)this.MemberwiseClone();
            clone.CostFactors = CloneHelper.DeepClone<CostUnit>(CostFactors);
            clone.CostInfos = CloneHelper.DeepClone<CostInfo>(CostInfos);
            // Reads the backing field directly, so MiscCost must be non-null here; Initialize
            // provides one.
            clone.MiscCost = (MiscCost)_miscCost.Clone();
            return clone;
        }

        /// <summary>
        /// Copies the "from" object into the "this" object.
        /// </summary>
        /// <param name="from">
        /// The object from which to copy.
        /// </param>
        public virtual void Copy(UnitCostInformation from)
        {
            // The self check stops Clear from emptying the very lists that would then be read,
            // which would lose every cost factor and cost info.
            if ((from == null) || (this == from))
            {
                return;
            }

            // Only these scalar settings, the two lists and MiscCost are copied. PricingOption,
            // SettingName and SettingFlags on this object stay as they were.
            PctMarkup = from.PctMarkup;
            CostPerUM = from.CostPerUM;
            UnitMeasure = from.UnitMeasure;
            IncludeHangerCosts = from.IncludeHangerCosts;
            UseSetupTrusses = from.UseSetupTrusses;
            UseMaxSetupTrusses = from.UseMaxSetupTrusses;
            
            // Keeps this object's list instances and fills them with clones of the source's items.
            // Code holding CostFactors or CostInfos sees the new contents, and later edits to the
            // source items do not reach here.
            CostFactors.Clear();
            from.CostFactors.ForEach(item => CostFactors.Add((CostUnit)item.Clone()));

            CostInfos.Clear();
            from.CostInfos.ForEach(item => CostInfos.Add((CostInfo)item.Clone()));

            // Copies into the existing nested MiscCost rather than replacing it, so its identity
            // is kept. A null source MiscCost leaves it unchanged, because MiscCost.Copy returns
            // early on null.
            _miscCost.Copy(from.MiscCost);
        }

        #endregion

        #region Properties

        public List<CostUnit> CostFactors
        {
            get { return _costFactors; }
            set { _costFactors = value; }
        }
        public List<CostInfo> CostInfos
        {
            get { return _costInfos; }
            set { _costInfos = value; }
        }
        public float PctMarkup
        {
            get { return _pctMarkup; }
            set { _pctMarkup = value; }
        }
        public float CostPerUM
        {
            get { return _costPerUM; }
            set { _costPerUM = value; }
        }
        public string UnitMeasure
        {
            get { return _unitMeasure; }
            set { _unitMeasure = value; }
        }
        public bool IncludeHangerCosts
        {
            get { return _includeHangerCosts; }
            set { _includeHangerCosts = value; }
        }
        public bool UseSetupTrusses
        {
            get { return _useSetupTrusses; }
            set { _useSetupTrusses = value; }
        }
        public bool UseMaxSetupTrusses
        {
            get { return _useMaxSetupTrusses; }
            set { _useMaxSetupTrusses = value; }
        }
        public MiscCost MiscCost
        {
            get { return _miscCost; }
            set { _miscCost = value; }
        }
        /// <summary>
        /// Read-only from outside, with no setter. Its value comes only through the protected
        /// internal _pricingOption field, so it can be set within this assembly or by subclasses.
        /// Clone carries it over, but Copy does not.
        /// </summary>
        public PricingOption PricingOption 
        {
            get { return _pricingOption; }
        }

        #endregion
      
        private List<CostUnit> _costFactors;
        private List<CostInfo> _costInfos;
        private float _pctMarkup;
        private float _costPerUM;
        private string _unitMeasure;
        private bool _includeHangerCosts;
        private bool _useSetupTrusses;
        private bool _useMaxSetupTrusses;
        private MiscCost _miscCost;
        protected internal PricingOption _pricingOption;

        private PersistedPropertiesFlags _settingFlags;

        public PersistedPropertiesFlags SettingFlags
        {
            get { return _settingFlags; }
            set { _settingFlags = value; }
        }

        private string _settingName;

        public string SettingName
        {
            get { return _settingName; }
            set { _settingName = value; }
        }
    }
}
