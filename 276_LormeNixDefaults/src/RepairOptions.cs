/*
 * Stores the default settings for scab and gusset truss repairs: sizes, coverage, force
 * thresholds, fastener layout, four material choices with the consider lists they are drawn from,
 * and an ordered list of gusset upgrades. Each material and consider list is held twice: once as a
 * live object that is marked not serialized, and once as a Guid that is. The getters rebuild the
 * live object from its Guid on first read and fall back to the list's first material when the
 * saved one is not in the list. InitializeConsiderLists and UpdateMaterials bring the saved
 * choices into line with what the material database offers. The deserializing constructor runs
 * Initialize first, so any field SetFields does not assign keeps its default, and then upgrades
 * data whose stored version is older than Current.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Materials.EngMaterialsAPI;
using LormeNix.Utilities;

#endregion

namespace LormeNix.Defaults
{
    /// <summary>
    /// Holds the default options for scab and gusset repairs: sizes, fasteners, materials and the order of gusset upgrades.
    /// </summary>
    [Serializable]
    public class RepairOptions : ISettingsPluginProperties, IPersistedProperties, ICloneable, ISerializable
    {
        /// <summary>
        /// Initialize sets this flag and the two below to true, and Copy copies all three.
        /// </summary>
        private bool _checkGrainDirection;

        private bool _incrementMaterial;

        private bool _doubleLayer;

        /// <summary>
        /// Ordered gusset upgrade list. Initialize fills it with IncrementMaterial, DoubleLayer and
        /// ChangeGrainDirection, the indexer and MoveUp/MoveDown read and reorder it, and Copy sets
        /// it to null when the source's list is null.
        /// </summary>
        List<GussetUpgrade> _order;

        #region Lumber Fasteners
        /// <summary>
        /// Live lumber fastener object, marked not serialized; the LumberFastener getter rebuilds
        /// it from _lumberFastenerID whenever it is null.
        /// </summary>
        [NonSerialized()]
        private IMaterial _lumberFastener;

        /// <summary>
        /// Serialized identity of the lumber fastener. The setter keeps it in step with the object,
        /// and the getter's fallback rewrites it, using Guid.Empty when no material is found.
        /// </summary>
        private Guid _lumberFastenerID;

        /// <summary>
        /// Initialize sets this to true.
        /// </summary>
        private bool _lumberFastenerFixed;

        /// <summary>
        /// Live consider list for the lumber fastener, marked not serialized and rebuilt from
        /// _lumberFastenerConsiderListID.
        /// </summary>
        [NonSerialized()]
        private IConsiderList _lumberFastenerInventoryID;

        private Guid _lumberFastenerConsiderListID;

        /// <summary>
        /// Neither Initialize nor Copy assigns this flag; Clone carries it over through
        /// MemberwiseClone.
        /// </summary>
        private bool unique;

        public bool Unique
        {
            get
            {
                return unique;
            }
            set
            {
                unique = value;
            }
        }

        /// <summary>
        /// Called only from the deserializing constructor, when the stored version differs from
        /// Current. For data at InitialVersion or older it raises ScabLength, GussetLength and
        /// GussetWidth to a floor of 6: a stored ScabLength of 0 becomes 6, while 48 stays 48. Data
        /// stored at a later version passes through unchanged.
        /// </summary>
        void CleanUpPreviousVersion()
        {
            if (version <= (sbyte) (SerializedVersion.InitialVersion))
            {
                if (this.ScabLength <= 6.0)
                {
                    this.ScabLength = 6.0F;
                }

                if (this.GussetLength <= 6.0)
                {
                    this.GussetLength = 6.0F;
                }

                if (this.GussetWidth <= 6.0)
                {
                    this.GussetWidth = 6.0F;
                }
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets whether or not we will allow stronger grades of lumber to be used if grain orientation of the member to repair differs.
        /// </summary>
        public bool CheckGrainDirection
        {
            get { return _checkGrainDirection; }
            set { _checkGrainDirection = value; }
        }

        /// <summary>
        /// Gets or sets whether or not we will allow stronger lumber thickness options to be used to meet a repair solution.
        /// </summary>
        public bool IncrementMaterial
        {
            get { return _incrementMaterial; }
            set { _incrementMaterial = value; }
        }

        public bool DoubleLayer
        {
            get { return _doubleLayer; }
            set { _doubleLayer = value; }
        }

        /// <summary>
        /// Reads or writes a gusset upgrade by position. List&lt;T&gt; throws
        /// ArgumentOutOfRangeException outside 0 to RepairOptionsCount - 1. The setter does not
        /// check for duplicates, so the same upgrade can appear twice.
        /// </summary>
        public GussetUpgrade this[int i]
        {
            get
            {
                return _order[i];
            }
            set
            {
                _order[i] = value;
            }
        }

        public IMaterial LumberFastener
        {
            get
            {
                // The lookup is lazy. The material is resolved from its saved Guid first, using
                // whatever list is cached at that moment, and only then is the consider list
                // resolved from its own Guid. The list field is read directly rather than through
                // LumberFastenerInventoryID, so no default list is created here.
                if (_lumberFastener == null)
                {
                    _lumberFastener = MaterialDeserializeUtils.GetSerializedMaterial(_lumberFastener, _lumberFastenerID, _lumberFastenerInventoryID);
                    _lumberFastenerInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_lumberFastenerInventoryID, _lumberFastenerConsiderListID, ApplicationCategoryIds.RepairsFasteners);

                    // If the resolved list does not hold the resolved material, the list's first
                    // material is used instead and the saved ID is rewritten to match; an empty
                    // list leaves the material null and the ID Guid.Empty. When the list is null
                    // the resolved material is kept as is, and if that is still null the next read
                    // repeats the whole lookup.
                    if (_lumberFastenerInventoryID != null &&
                        !_lumberFastenerInventoryID.Materials.Contains(_lumberFastener))
                    {
                        _lumberFastener = _lumberFastenerInventoryID.Materials.FirstOrDefault();
                        _lumberFastenerID = _lumberFastener != null ? _lumberFastener.Id : Guid.Empty;
                    }
                }
                return _lumberFastener;
            }
            set
            {
                // Keeps the serialized ID in step with the object so a save records the choice;
                // assigning null clears the ID to Guid.Empty.
                _lumberFastener = value;
                if (_lumberFastener != null)
                {
                    this._lumberFastenerID = _lumberFastener.Id;
                }
                else
                {
                    _lumberFastenerID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Read-only; it changes only through the LumberFastener setter or the getter's fallback.
        /// </summary>
        public Guid LumberFastenerID
        {
            get { return _lumberFastenerID; }
        }

        public bool LumberFastenerFixed
        {
            get { return _lumberFastenerFixed; }
            set { _lumberFastenerFixed = value; }
        }

        public IConsiderList LumberFastenerInventoryID
        {
            get
            {
                // First tries to resolve the cached list from its saved Guid. A default list for
                // the RepairsFasteners category is built only when that fails and no ID was ever
                // saved; a saved ID that no longer resolves returns null instead of a replacement.
                if (_lumberFastenerInventoryID == null)
                {
                    _lumberFastenerInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_lumberFastenerInventoryID, _lumberFastenerConsiderListID, ApplicationCategoryIds.RepairsFasteners);
                }

                if (_lumberFastenerInventoryID == null && _lumberFastenerConsiderListID == Guid.Empty)
                {
                    this.InitializeConsiderList(ApplicationCategoryIds.RepairsFasteners, out _lumberFastenerConsiderListID, out _lumberFastenerInventoryID);
                }

                return _lumberFastenerInventoryID;
            }
            set
            {
                // Setting the list records its Id, and null resets the saved ID to Guid.Empty,
                // which makes the getter build a default list on the next read.
                _lumberFastenerInventoryID = value;
                if (_lumberFastenerInventoryID != null)
                {
                    this._lumberFastenerConsiderListID = _lumberFastenerInventoryID.Id;
                }
                else
                {
                    _lumberFastenerConsiderListID = Guid.Empty;
                }
            }
        }

        public Guid LumberFastenerConsiderListID
        {
            get { return _lumberFastenerConsiderListID; }
        }

        #region Lumber
        /// <summary>
        /// Lumber uses the same cached-object-plus-Guid pattern as the lumber fastener, under the
        /// RepairsTrussMembers category.
        /// </summary>
        [NonSerialized()]
        private IMaterial _lumber;

        private Guid _lumberMaterialID;

        [NonSerialized()]
        private IConsiderList _lumberInventoryID;

        private Guid _lumberConsiderListID;

        public IMaterial LumberMaterial
        {
            get
            {
                // Resolves the material and then the list from their Guids, with the same
                // first-material fallback as LumberFastener.
                if (_lumber == null)
                {
                    _lumber = MaterialDeserializeUtils.GetSerializedMaterial(_lumber, _lumberMaterialID, _lumberInventoryID);
                    _lumberInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_lumberInventoryID, _lumberConsiderListID, ApplicationCategoryIds.RepairsTrussMembers);

                    if (_lumberInventoryID != null &&
                        !_lumberInventoryID.Materials.Contains(_lumber))
                    {
                        _lumber = _lumberInventoryID.Materials.FirstOrDefault();
                        _lumberMaterialID = _lumber != null ? _lumber.Id : Guid.Empty;
                    }
                }
                return _lumber;
            }
            set
            {
                _lumber = value;
                if (_lumber != null)
                {
                    this._lumberMaterialID = _lumber.Id;
                }
                else
                {
                    _lumberMaterialID = Guid.Empty;
                }
            }
        }

        public Guid LumberMaterialID
        {
            get { return _lumberMaterialID; }
        }

        public IConsiderList LumberInventoryID
        {
            get
            {
                if (_lumberInventoryID == null)
                {
                    _lumberInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_lumberInventoryID, _lumberConsiderListID, ApplicationCategoryIds.RepairsTrussMembers);
                }

                // Builds a default RepairsTrussMembers list only when nothing resolved and no ID
                // was saved.
                if (_lumberInventoryID == null && _lumberConsiderListID == Guid.Empty)
                {
                    this.InitializeConsiderList(ApplicationCategoryIds.RepairsTrussMembers, out _lumberConsiderListID, out _lumberInventoryID);
                }

                return _lumberInventoryID;
            }
            set
            {
                _lumberInventoryID = value;
                if (_lumberInventoryID != null)
                {
                    this._lumberConsiderListID = _lumberInventoryID.Id;
                }
                else
                {
                    _lumberConsiderListID = Guid.Empty;
                }
            }
        }

        public Guid LumberConsiderListID
        {
            get { return _lumberConsiderListID; }
        }
        #endregion

        #region Scabs
        /// <summary>
        /// Unlike the gusset counterpart, neither this nor ScabLineDefinition is assigned in
        /// Initialize, so a new object holds the enum's zero value for both.
        /// </summary>
        private RepairSize _scabRepairSizeDetermination;

        /// <summary>
        /// Options on how repair size is dtermined for a scab.
        /// </summary>
        public RepairSize ScabRepairSizeDetermination
        {
            get { return _scabRepairSizeDetermination; }
            set { _scabRepairSizeDetermination = value; }
        }

        private RepairLineType _scabLineType;

        /// <summary>
        /// Options for how lines run for a single side repair.
        /// </summary>
        public RepairLineType ScabLineDefinition
        {
            get { return _scabLineType; }
            set { _scabLineType = value; }
        }

        /// <summary>
        /// Initialize sets 48; data loaded from InitialVersion or older is raised to at least 6.
        /// </summary>
        private float _scabLength;

        public float ScabLength
        {
            get { return _scabLength; }
            set { _scabLength = value; }
        }

        private float _scabMinCoverage;

        public float ScabMinCoverage
        {
            get { return _scabMinCoverage; }
            set { _scabMinCoverage = value; }
        }
        #endregion

        #region Sheathing
        /// <summary>
        /// The sheathing fastener follows the same pattern and also uses the RepairsFasteners
        /// category, but it keeps its own list and IDs separate from the lumber fastener's.
        /// </summary>
        [NonSerialized()]
        private IMaterial _sheathingFastener;

        private Guid _sheathingFastenerID;

        /// <summary>
        /// Initialize sets this to true.
        /// </summary>
        private bool _sheathingFastenerFixed;

        [NonSerialized()]
        private IConsiderList _sheathingFastenerInventoryID;

        private Guid _sheathingFastenerConsiderListID;

        public IMaterial SheathingFastener
        {
            get
            {
                // Resolves the material, then the list, then replaces the material with the list's
                // first entry if the list does not contain it.
                if (_sheathingFastener == null)
                {
                    _sheathingFastener = MaterialDeserializeUtils.GetSerializedMaterial(_sheathingFastener, _sheathingFastenerID, _sheathingFastenerInventoryID);
                    _sheathingFastenerInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_sheathingFastenerInventoryID, _sheathingFastenerConsiderListID, ApplicationCategoryIds.RepairsFasteners);

                    if (_sheathingFastenerInventoryID != null && !_sheathingFastenerInventoryID.Materials.Contains(_sheathingFastener))
                    {
                        _sheathingFastener = _sheathingFastenerInventoryID.Materials.FirstOrDefault();
                        _sheathingFastenerID = _sheathingFastener != null ? _sheathingFastener.Id : Guid.Empty;
                    }
                }

                return _sheathingFastener;
            }

            set
            {
                _sheathingFastener = value;
                if (_sheathingFastener != null)
                {
                    _sheathingFastenerID = _sheathingFastener.Id;
                }
                else
                {
                    _sheathingFastenerID = Guid.Empty;
                }
            }
        }

        public bool SheathingFastenerFixed
        {
            get { return _sheathingFastenerFixed; }
            set { _sheathingFastenerFixed = value; }
        }

        public Guid SheathingFastenerID
        {
            get { return _sheathingFastenerID; }
        }

        public IConsiderList SheathingFastenerInventoryID
        {
            get
            {
                if (_sheathingFastenerInventoryID == null)
                {
                    _sheathingFastenerInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_sheathingFastenerInventoryID, _sheathingFastenerConsiderListID, ApplicationCategoryIds.RepairsFasteners);
                }

                // As with the other slots, a default list is built only when nothing resolved and
                // no ID was saved.
                if (_sheathingFastenerInventoryID == null && _sheathingFastenerConsiderListID == Guid.Empty)
                {
                    this.InitializeConsiderList(ApplicationCategoryIds.RepairsFasteners, out _sheathingFastenerConsiderListID, out _sheathingFastenerInventoryID);
                }

                return _sheathingFastenerInventoryID;
            }

            set
            {
                _sheathingFastenerInventoryID = value;
                if (_sheathingFastenerInventoryID != null)
                {
                    this._sheathingFastenerConsiderListID = _sheathingFastenerInventoryID.Id;
                }
                else
                {
                    _sheathingFastenerConsiderListID = Guid.Empty;
                }
            }
        }

        public Guid SheathingFastenerConsiderListID
        {
            get { return _sheathingFastenerConsiderListID; }
        }


        #endregion

        /// <summary>
        /// Sheathing follows the same pattern under the RepairsSheathing category.
        /// </summary>
        [NonSerialized()]
        private IMaterial _sheathing;

        private Guid _sheathingMaterialID;

        [NonSerialized()]
        private IConsiderList _sheathingInventoryID;

        private Guid _sheathingConsiderListID;

        public IMaterial Sheathing
        {
            get
            {
                // Resolves from the saved Guids, with the same first-material fallback as the
                // other slots.
                if (_sheathing == null)
                {
                    _sheathing = MaterialDeserializeUtils.GetSerializedMaterial(_sheathing, _sheathingMaterialID, _sheathingInventoryID);
                    _sheathingInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_sheathingInventoryID, _sheathingConsiderListID, ApplicationCategoryIds.RepairsSheathing);

                    if (_sheathingInventoryID != null &&
                        !_sheathingInventoryID.Materials.Contains(_sheathing))
                    {
                        _sheathing = _sheathingInventoryID.Materials.FirstOrDefault();
                        _sheathingMaterialID = _sheathing != null ? _sheathing.Id : Guid.Empty;
                    }
                }
                return _sheathing;
            }
            set
            {
                _sheathing = value;
                if (_sheathing != null)
                {
                    this._sheathingMaterialID = _sheathing.Id;
                }
                else
                {
                    _sheathingMaterialID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Read-only view of _sheathingMaterialID, kept up to date by the Sheathing setter and the
        /// getter's fallback.
        /// </summary>
        public Guid SheatingMatID
        {
            get { return _sheathingMaterialID; }
        }

        public IConsiderList SheathingInventoryID
        {
            get
            {
                if (_sheathingInventoryID == null)
                {
                    _sheathingInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_sheathingInventoryID, _sheathingConsiderListID, ApplicationCategoryIds.RepairsSheathing);
                }

                // Builds a default RepairsSheathing list only when nothing resolved and no ID was
                // saved.
                if (_sheathingInventoryID == null && _sheathingConsiderListID == Guid.Empty)
                {
                    this.InitializeConsiderList(ApplicationCategoryIds.RepairsSheathing, out _sheathingConsiderListID, out _sheathingInventoryID);
                }

                return _sheathingInventoryID;
            }
            set
            {
                _sheathingInventoryID = value;
                if (_sheathingInventoryID != null)
                {
                    this._sheathingConsiderListID = _sheathingInventoryID.Id;
                }
                else
                {
                    _sheathingConsiderListID = Guid.Empty;
                }
            }
        }

        public Guid SheathingConsiderListID
        {
            get { return _sheathingConsiderListID; }
        }

        /// <summary>
        /// Builds the default list for a category when none was saved. It looks up the application
        /// category, asks MaterialApi for a consider list with an empty ID under the facility from
        /// EngMaterialApi.Instance, and reports that list's Id, or Guid.Empty if no list came back.
        /// Only the inventory getters call it, so the first read of an inventory property can reach
        /// the material APIs.
        /// </summary>
        void InitializeConsiderList(Guid categoryId, out Guid considerListID, out IConsiderList considerList)
        {
            IApplicationCategory ac = MaterialApi.MaterialLists.GetApplicationCategory(categoryId);
            considerList = MaterialApi.MaterialLists.GetConsiderList(Guid.Empty, ac, EngMaterialApi.Instance.Facility, false);

            considerListID = considerList != null ? considerList.Id : Guid.Empty;
        }

        /// <summary>
        /// Checks each slot's saved consider list against the lists the given facility offers. All
        /// three categories are fetched first, and nothing changes unless every category has at
        /// least one list. Both fastener slots are checked against the same fastener lists. The
        /// helper's ID parameter is passed by value and only the list reference comes back, so
        /// after each call the slot's Guid is copied here from the resulting list.
        /// </summary>
        public void InitializeConsiderLists(LormeNix.Common.IOrganization facility)
        {
            IList<IConsiderList> lumberConsiderList = MaterialApi.MaterialLists.GetConsiderLists(MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryIds.RepairsTrussMembers), facility);
            IList<IConsiderList> fastenerConsiderList = MaterialApi.MaterialLists.GetConsiderLists(MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryIds.RepairsFasteners), facility);
            IList<IConsiderList> sheathingConsiderList = MaterialApi.MaterialLists.GetConsiderLists(MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryIds.RepairsSheathing), facility);

            // Systems should contain the consider lists RepairsTrussMembers, RepairsFasteners, and RepairsSheathing.  If they don't, leave the current lists unchanged.
            if (lumberConsiderList.Count < 1 || fastenerConsiderList.Count < 1 || sheathingConsiderList.Count < 1)
            {
                return;
            }

            // The count check above keeps index 0 of each list in range for the helper.
            InitializeConsiderList(lumberConsiderList, _lumberConsiderListID, ref _lumberInventoryID);
            if (_lumberInventoryID != null) _lumberConsiderListID = _lumberInventoryID.Id;
            InitializeConsiderList(fastenerConsiderList, _sheathingFastenerConsiderListID, ref _sheathingFastenerInventoryID);
            if (_sheathingFastenerInventoryID != null) _sheathingFastenerConsiderListID = _sheathingFastenerInventoryID.Id;
            InitializeConsiderList(fastenerConsiderList, _lumberFastenerConsiderListID, ref _lumberFastenerInventoryID);
            if (_lumberFastenerInventoryID != null) _lumberFastenerConsiderListID = _lumberFastenerInventoryID.Id;
            InitializeConsiderList(sheathingConsiderList, _sheathingConsiderListID, ref _sheathingInventoryID);
            if (_sheathingInventoryID != null) _sheathingConsiderListID = _sheathingInventoryID.Id;
        }

        /// <summary>
        /// Picks the list for one slot. An empty saved ID, or one not found among the available
        /// lists, selects the first available list; an ID that is found leaves the passed reference
        /// as it was. For example, with available lists [A, B], a saved ID of B changes nothing,
        /// while the ID of some list C selects A.
        /// </summary>
        static void InitializeConsiderList(IList<IConsiderList> _availableConsiderLists, Guid considerListID, ref IConsiderList considerList)
        {
            if (considerListID == Guid.Empty)
            {
                considerList = _availableConsiderLists[0];
            }
            else
            {
                bool isValid = false;

                foreach (IConsiderList dbItem in _availableConsiderLists)
                {
                    if (dbItem.Id.Equals(considerListID))
                    {
                        isValid = true;
                        break;
                    }
                }

                if (!isValid)
                {
                    considerList = _availableConsiderLists[0];
                }
            }

            if (considerList != null)
            {
                considerListID = considerList.Id;
            }
        }

        /// <summary>
        /// Reads each slot through its public getters, so lists and materials are first resolved
        /// from their Guids, and a default list may be created. Any material the database does not
        /// place in its list is then replaced with that list's first material. The results go
        /// straight into the backing fields rather than through the setters, so this method does
        /// not rewrite the saved material IDs to match a replacement.
        /// </summary>
        public void UpdateMaterials()
        {
            _lumber = this.UpdateMaterial(LumberInventoryID, LumberMaterial);
            _sheathingFastener = this.UpdateMaterial(SheathingFastenerInventoryID, SheathingFastener);
            _lumberFastener = this.UpdateMaterial(LumberFastenerInventoryID, LumberFastener);
            _sheathing = this.UpdateMaterial(SheathingInventoryID, Sheathing);
        }

        /// <summary>
        /// Asks MaterialApi whether the material belongs to the list; if it does not, the list's
        /// first material is returned instead. The original is returned unchanged when the lookup
        /// yields null or no items. For example, a material missing from a list of [X, Y] becomes
        /// X; with an empty list it is returned as it was.
        /// </summary>
        IMaterial UpdateMaterial(IConsiderList considerList, IMaterial material)
        {
            if (!MaterialApi.MaterialLists.IsMaterialInConsiderList(material, considerList))
            {
                IMaterial[] items = MaterialApi.MaterialLists.GetMaterials<IMaterial>(considerList);
                if (items != null && items.Length > 0)
                {
                    material = items[0];
                }
            }
            return material;
        }

        /// <summary>
        /// Number of entries in the gusset upgrade order, three after Initialize; the indexer,
        /// MoveUp and MoveDown accept positions below this.
        /// </summary>
        public int RepairOptionsCount
        {
            get { return _order.Count; }
        }

        #endregion Public Properties

        #region Gusset Options

        private RepairSize _gussetRepairSizeDetermination;

        /// <summary>
        /// Options on how repair size is dtermined for a gusset.
        /// </summary>
        public RepairSize GussetRepairSizeDetermination
        {
            get { return _gussetRepairSizeDetermination; }
            set { _gussetRepairSizeDetermination = value; }
        }

        /// <summary>
        /// Initialize sets 48 and the width below 24; data loaded from InitialVersion or older
        /// raises both to at least 6.
        /// </summary>
        private float _gussetLength;

        public float GussetLength
        {
            get { return _gussetLength; }
            set { _gussetLength = value; }
        }

        private float _gussetWidth;

        public float GussetWidth
        {
            get { return _gussetWidth; }
            set { _gussetWidth = value; }
        }

        private float _gussetMinCoverage;

        public float GussetMinCoverage
        {
            get { return _gussetMinCoverage; }
            set { _gussetMinCoverage = value; }
        }

        private RepairLineType _gussetLineType;

        /// <summary>
        /// Options for how lines run for a double sided repair.
        /// </summary>
        public RepairLineType GussetLineDefinition
        {
            get { return _gussetLineType; }
            set { _gussetLineType = value; }
        }

        #endregion Gusset Options

        #region Dispatcher Options

        /// <summary>
        /// Initialize sets the four dispatcher values to 1, 1000, 1 and 375 in the order they
        /// appear here.
        /// </summary>
        private float _noRepairNeededMaxCSI;

        public float NoRepairNeededMaxCSI
        {
            get { return _noRepairNeededMaxCSI; }
            set { _noRepairNeededMaxCSI = value; }
        }

        private float _oneSidedMaxForce;

        public float OneSidedMaxForce
        {
            get { return _oneSidedMaxForce; }
            set { _oneSidedMaxForce = value; }
        }

        private float _oneSidedFactor;

        public float OneSidedFactor
        {
            get { return _oneSidedFactor; }
            set { _oneSidedFactor = value; }
        }

        private float _minRepairForce;

        public float MinRepairForce
        {
            get { return _minRepairForce; }
            set { _minRepairForce = value; }
        }

        #endregion Dispatcher Options

        #region Scab Advanced

        /// <summary>
        /// Initialize gives the scab fastener settings the same defaults as the matching gusset
        /// settings below, and Copy copies each of them.
        /// </summary>
        private int _scabClusterNailCount;

        public int ScabClusterNailCount
        {
            get { return _scabClusterNailCount; }
            set { _scabClusterNailCount = value; }
        }

        private RepairFastenerPattern _scabFastenerPattern;

        public RepairFastenerPattern ScabFastenerPattern
        {
            get { return _scabFastenerPattern; }
            set { _scabFastenerPattern = value; }
        }

        private RepairFastenerStaggerPatternOption _scabFastenerStaggerPatternOption;

        public RepairFastenerStaggerPatternOption ScabFastenerStaggerPatternOption
        {
            get { return _scabFastenerStaggerPatternOption; }
            set { _scabFastenerStaggerPatternOption = value; }
        }

        private float _scabFastenerEndDistance;

        public float ScabFastenerEndDistance
        {
            get { return _scabFastenerEndDistance; }
            set { _scabFastenerEndDistance = value; }
        }

        private RepairFastenerEndDistanceMeasurementOption _scabFastenerEndDistanceMeasurementOption;

        public RepairFastenerEndDistanceMeasurementOption ScabFastenerEndDistanceMeasurementOption
        {
            get { return _scabFastenerEndDistanceMeasurementOption; }
            set { _scabFastenerEndDistanceMeasurementOption = value; }
        }

        private float _scabFastenerEdgeDistance;

        public float ScabFastenerEdgeDistance
        {
            get { return _scabFastenerEdgeDistance; }
            set { _scabFastenerEdgeDistance = value; }
        }

        private float _scabFastenerColSpacingNails;

        public float ScabFastenerColSpacingNails
        {
            get { return _scabFastenerColSpacingNails; }
            set { _scabFastenerColSpacingNails = value; }
        }

        private float _scabFastenerColSpacingScrews;

        public float ScabFastenerColSpacingScrews
        {
            get { return _scabFastenerColSpacingScrews; }
            set { _scabFastenerColSpacingScrews = value; }
        }

        private bool _scabFastenerClinchedNails;

        public bool ScabFastenerClinchedNails
        {
            get { return _scabFastenerClinchedNails; }
            set { _scabFastenerClinchedNails = value; }
        }

        private RepairFastenerZoneExcessLengthOption _scabFastenerZoneExcessLength;

        public RepairFastenerZoneExcessLengthOption ScabFastenerZoneExcessLength
        {
            get { return _scabFastenerZoneExcessLength; }
            set { _scabFastenerZoneExcessLength = value; }
        }

        private float _scabFastenerRowSpacingNails;

        public float ScabFastenerRowSpacingNails
        {
            get { return _scabFastenerRowSpacingNails; }
            set { _scabFastenerRowSpacingNails = value; }
        }

        private float _scabFastenerRowSpacingScrews;

        public float ScabFastenerRowSpacingScrews
        {
            get { return _scabFastenerRowSpacingScrews; }
            set { _scabFastenerRowSpacingScrews = value; }
        }

        #endregion Scab Advanced

        #region Gusset Advanced

        /// <summary>
        /// The gusset fastener settings mirror the scab ones field for field and start from the
        /// same defaults.
        /// </summary>
        private int _gussetClusterNailCount;

        public int GussetClusterNailCount
        {
            get { return _gussetClusterNailCount; }
            set { _gussetClusterNailCount = value; }
        }

        private RepairFastenerPattern _gussetFastenerPattern;

        public RepairFastenerPattern GussetFastenerPattern
        {
            get { return _gussetFastenerPattern; }
            set { _gussetFastenerPattern = value; }
        }

        private RepairFastenerStaggerPatternOption _gussetFastenerStaggerPatternOption;

        public RepairFastenerStaggerPatternOption GussetFastenerStaggerPatternOption
        {
            get { return _gussetFastenerStaggerPatternOption; }
            set { _gussetFastenerStaggerPatternOption = value; }
        }

        private float _gussetFastenerEndDistance;

        public float GussetFastenerEndDistance
        {
            get { return _gussetFastenerEndDistance; }
            set { _gussetFastenerEndDistance = value; }
        }

        private RepairFastenerEndDistanceMeasurementOption _gussetFastenerEndDistanceMeasurementOption;

        public RepairFastenerEndDistanceMeasurementOption GussetFastenerEndDistanceMeasurementOption
        {
            get { return _gussetFastenerEndDistanceMeasurementOption; }
            set { _gussetFastenerEndDistanceMeasurementOption = value; }
        }

        private float _gussetFastenerEdgeDistance;

        public float GussetFastenerEdgeDistance
        {
            get { return _gussetFastenerEdgeDistance; }
            set { _gussetFastenerEdgeDistance = value; }
        }

        private float _gussetFastenerColSpacingNails;

        public float GussetFastenerColSpacingNails
        {
            get { return _gussetFastenerColSpacingNails; }
            set { _gussetFastenerColSpacingNails = value; }
        }

        private float _gussetFastenerColSpacingScrews;

        public float GussetFastenerColSpacingScrews
        {
            get { return _gussetFastenerColSpacingScrews; }
            set { _gussetFastenerColSpacingScrews = value; }
        }

        private bool _gussetFastenerClinchedNails;

        public bool GussetFastenerClinchedNails
        {
            get { return _gussetFastenerClinchedNails; }
            set { _gussetFastenerClinchedNails = value; }
        }

        private RepairFastenerZoneExcessLengthOption _gussetFastenerZoneExcessLength;

        public RepairFastenerZoneExcessLengthOption GussetFastenerZoneExcessLength
        {
            get { return _gussetFastenerZoneExcessLength; }
            set { _gussetFastenerZoneExcessLength = value; }
        }

        private float _gussetFastenerRowSpacingNails;

        public float GussetFastenerRowSpacingNails
        {
            get { return _gussetFastenerRowSpacingNails; }
            set { _gussetFastenerRowSpacingNails = value; }
        }

        private float _gussetFastenerRowSpacingScrews;

        public float GussetFastenerRowSpacingScrews
        {
            get { return _gussetFastenerRowSpacingScrews; }
            set { _gussetFastenerRowSpacingScrews = value; }
        }
        #endregion Gusset Advanced 

        #region IPersistedProperties Members


        /// <summary>
        /// Initialize resets the flags to the zero value and the name to an empty string; Copy
        /// copies both.
        /// </summary>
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

        /// <summary>
        /// This initializer sets InitialVersion before either constructor's body runs. The public
        /// constructor then marks new objects Current, while the deserializing constructor keeps
        /// whatever SetFields leaves here and upgrades any older value.
        /// </summary>
        sbyte version = (sbyte)(SerializedVersion.InitialVersion);

        #endregion

        public RepairOptions()
        {
            this.Initialize();

            // Marking a freshly built object Current keeps it from being treated as old data.
            version = (sbyte)(SerializedVersion.Current);
        }

        /// <summary>
        /// Resets the object to its factory defaults. Assigning null through the material and list
        /// setters also clears their Guids. LumberMaterial, LumberInventoryID,
        /// ScabRepairSizeDetermination, ScabLineDefinition, Unique and version are not assigned
        /// here. The method is virtual and both constructors call it, so an override runs before
        /// any derived constructor body.
        /// </summary>
        public virtual void Initialize()
        {
            this.CheckGrainDirection = true;
            this.IncrementMaterial = true;
            this.DoubleLayer = true;
            // Nulling the lists leaves empty Guids, which the list getters treat as the cue to
            // build a default list on the next read.
            this.SheathingInventoryID = null;
            this.LumberFastenerInventoryID = null;

            this.LumberFastener = null;
            this.LumberFastenerFixed = true;
            this.SheathingFastener = null;
            this.SheathingFastenerFixed = true;
            this.Sheathing = null;

            this.SheathingFastenerInventoryID = null;

            this.SettingFlags = (PersistedPropertiesFlags)0;
            this.SettingName = string.Empty;

            this.GussetRepairSizeDetermination = (RepairSize)(0);
            this.GussetWidth = 24.0f;
            this.GussetLength = 48.0f;
            this.GussetMinCoverage = 8.0f;
            this._gussetLineType = (RepairLineType)(0);

            this.ScabLength = 48.0f;
            this.ScabMinCoverage = 16.0f;

            this.NoRepairNeededMaxCSI = 1.0f;
            this.OneSidedMaxForce = 1000.0f;
            this.OneSidedFactor = 1.0f;
            this.MinRepairForce = 375.0f;

            this.ScabClusterNailCount = 1;
            this.ScabFastenerPattern = (RepairFastenerPattern)(0);
            this.ScabFastenerStaggerPatternOption = (RepairFastenerStaggerPatternOption)(0);
            this.ScabFastenerEndDistance = 2.0f;
            this.ScabFastenerEndDistanceMeasurementOption = (RepairFastenerEndDistanceMeasurementOption)(1);
            this.ScabFastenerEdgeDistance = 0.75f;
            this.ScabFastenerColSpacingNails = 2.125f;
            this.ScabFastenerColSpacingScrews = 2.125f;
            this.ScabFastenerClinchedNails = false;
            this.ScabFastenerZoneExcessLength = (RepairFastenerZoneExcessLengthOption)(2);
            this.ScabFastenerRowSpacingNails = 1.0f;
            this.ScabFastenerRowSpacingScrews = 1.0f;

            this.GussetClusterNailCount = 1;
            this.GussetFastenerPattern = (RepairFastenerPattern)(0);
            this.GussetFastenerStaggerPatternOption = (RepairFastenerStaggerPatternOption)(0);
            this.GussetFastenerEndDistance = 2.0f;
            this.GussetFastenerEndDistanceMeasurementOption = (RepairFastenerEndDistanceMeasurementOption)(1);
            this.GussetFastenerEdgeDistance = 0.75f;
            this.GussetFastenerColSpacingNails = 2.125f;
            this.GussetFastenerColSpacingScrews = 2.125f;
            this.GussetFastenerClinchedNails = false;
            this.GussetFastenerZoneExcessLength = (RepairFastenerZoneExcessLengthOption)(2);
            this.GussetFastenerRowSpacingNails = 1.0f;
            this.GussetFastenerRowSpacingScrews = 1.0f;

            // A new list replaces the existing one, so calling Initialize again also discards a
            // custom order.
            this._order = new List<GussetUpgrade>();

            _order.Add(GussetUpgrade.IncrementMaterial); // default order
            _order.Add(GussetUpgrade.DoubleLayer);
            _order.Add(GussetUpgrade.ChangeGrainDirection);
        }

        /// <summary>
        /// Defaults come first, so any value SetFields does not assign still holds a default,
        /// including the three-entry _order. If the stored version differs from Current, the older
        /// data is upgraded and stamped Current, so a later save writes the new version.
        /// </summary>
        public RepairOptions(SerializationInfo info, StreamingContext context)
        {
            this.Initialize();

            SerializationHelper.SetFields(this, info, context);

            if (version != (sbyte)SerializedVersion.Current)
            {
                CleanUpPreviousVersion();
                version = (sbyte)(SerializedVersion.Current);
            }
        }

        /// <summary>
        /// Swaps the entry at curPosition with the one before it; position 0 and out-of-range
        /// positions do nothing. For example, curPosition 2 on [IncrementMaterial, DoubleLayer,
        /// ChangeGrainDirection] gives [IncrementMaterial, ChangeGrainDirection, DoubleLayer].
        /// </summary>
        public void MoveUp(int curPosition, GussetUpgrade repairOption)
        {
            int prevPosition = curPosition - 1;
            if (prevPosition >= 0 && curPosition < _order.Count)
            {
                GussetUpgrade temp = _order[prevPosition];
                _order[prevPosition] = _order[curPosition];
                _order[curPosition] = temp;
            }
        }

        /// <summary>
        /// Mirror of MoveUp: swaps with the next entry, and the last position or an out-of-range
        /// one does nothing. For example, curPosition 0 on the default order gives [DoubleLayer,
        /// IncrementMaterial, ChangeGrainDirection].
        /// </summary>
        public void MoveDown(int curPosition, GussetUpgrade repairOption)
        {
            int nextPosition = curPosition + 1;
            if (nextPosition < _order.Count && curPosition >= 0)
            {
                GussetUpgrade temp = _order[nextPosition];
                _order[nextPosition] = _order[curPosition];
                _order[curPosition] = temp;
            }
        }

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone copies every field, so the copy shares the same material and
        /// consider-list objects and carries over Unique and version. Only _order is replaced, with
        /// CloneHelper.ShallowClone's result instead of the reference MemberwiseClone copied.
        /// </summary>
        public virtual object Clone()
        {
            RepairOptions copy = (RepairOptions)this.MemberwiseClone();
            copy._order = CloneHelper.ShallowClone(this._order);
            return copy;
        }

        /// <summary>
        /// Copies the settings from another instance through the public properties; version is not
        /// copied. Reading from's properties runs its lazy getters, so from may resolve or create
        /// lists and materials along the way. Writing through this object's setters keeps each Guid
        /// in step with its object.
        /// </summary>
        public virtual void Copy(RepairOptions from)
        {
            // This function does not set the unique flag.  Each implementing class must handle that.

            // Why can't we compare with operator == to check reference?
            if (from == null || (object)this == (object)from)
                return;

            // Reaching here means from is a different instance; the object casts above compare
            // references whatever == operator applies to the type.
            this.CheckGrainDirection = from.CheckGrainDirection;
            this.IncrementMaterial = from.IncrementMaterial;
            this.DoubleLayer = from.DoubleLayer;
            // Reading from's list properties before its material properties lets a default list
            // built by a list getter take part in the material getter's membership check.
            // SheathingFastenerInventoryID is read only after SheathingFastener.
            this.SheathingInventoryID = from.SheathingInventoryID;
            this.LumberFastenerInventoryID = from.LumberFastenerInventoryID;

            this.LumberFastener = from.LumberFastener;
            this.LumberFastenerFixed = from.LumberFastenerFixed;
            this.SheathingFastener = from.SheathingFastener;
            this.SheathingFastenerFixed = from.SheathingFastenerFixed;
            this.Sheathing = from.Sheathing;

            this.SheathingFastenerInventoryID = from.SheathingFastenerInventoryID;

            this.SettingFlags = from.SettingFlags;
            this.SettingName = from.SettingName;

            this.GussetRepairSizeDetermination = from.GussetRepairSizeDetermination;
            this.GussetLength = from.GussetLength;
            this.GussetWidth = from.GussetWidth;
            this.GussetMinCoverage = from.GussetMinCoverage;
            this.GussetLineDefinition = from.GussetLineDefinition;

            this.LumberInventoryID = from.LumberInventoryID;
            this.LumberMaterial = from.LumberMaterial;
            this.ScabLineDefinition = from.ScabLineDefinition;
            this.ScabRepairSizeDetermination = from.ScabRepairSizeDetermination;
            this.ScabLength = from.ScabLength;
            this.ScabMinCoverage = from.ScabMinCoverage;

            this.NoRepairNeededMaxCSI = from.NoRepairNeededMaxCSI;
            this.OneSidedMaxForce = from.OneSidedMaxForce;
            this.OneSidedFactor = from.OneSidedFactor;
            this.MinRepairForce = from.MinRepairForce;

            this.ScabClusterNailCount = from.ScabClusterNailCount;
            this.ScabFastenerPattern = from.ScabFastenerPattern;
            this.ScabFastenerStaggerPatternOption = from.ScabFastenerStaggerPatternOption;
            this.ScabFastenerEndDistance = from.ScabFastenerEndDistance;
            this.ScabFastenerEndDistanceMeasurementOption = from.ScabFastenerEndDistanceMeasurementOption;
            this.ScabFastenerEdgeDistance = from.ScabFastenerEdgeDistance;
            this.ScabFastenerColSpacingNails = from.ScabFastenerColSpacingNails;
            this.ScabFastenerColSpacingScrews = from.ScabFastenerColSpacingScrews;
            this.ScabFastenerClinchedNails = from.ScabFastenerClinchedNails;
            this.ScabFastenerZoneExcessLength = from.ScabFastenerZoneExcessLength;
            this.ScabFastenerRowSpacingNails = from.ScabFastenerRowSpacingNails;
            this.ScabFastenerRowSpacingScrews = from.ScabFastenerRowSpacingScrews;

            this.GussetClusterNailCount = from.GussetClusterNailCount;
            this.GussetFastenerPattern = from.GussetFastenerPattern;
            this.GussetFastenerStaggerPatternOption = from.GussetFastenerStaggerPatternOption;
            this.GussetFastenerEndDistance = from.GussetFastenerEndDistance;
            this.GussetFastenerEndDistanceMeasurementOption = from.GussetFastenerEndDistanceMeasurementOption;
            this.GussetFastenerEdgeDistance = from.GussetFastenerEdgeDistance;
            this.GussetFastenerColSpacingNails = from.GussetFastenerColSpacingNails;
            this.GussetFastenerColSpacingScrews = from.GussetFastenerColSpacingScrews;
            this.GussetFastenerClinchedNails = from.GussetFastenerClinchedNails;
            this.GussetFastenerZoneExcessLength = from.GussetFastenerZoneExcessLength;
            this.GussetFastenerRowSpacingNails = from.GussetFastenerRowSpacingNails;
            this.GussetFastenerRowSpacingScrews = from.GussetFastenerRowSpacingScrews;

            // A null order in from stays null here; otherwise this object gets
            // CloneHelper.ShallowClone's result rather than from's own list reference.
            this._order = from._order == null ? null : CloneHelper.ShallowClone(from._order);
        }
        #endregion


        #region ISerializable Members

        /// <summary>
        /// Explicit implementation, so it is reached only through the ISerializable interface; it
        /// delegates to SerializationHelper.GetFieldData, the counterpart of the SetFields call in
        /// the deserializing constructor.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #region Enumeration
        /// <summary>
        /// Values stored in the version field. Implicit numbering makes InitialVersion 1 and
        /// UpdateZeroLengthes 2. Adding a version means adding a member, pointing Current at it,
        /// and having CleanUpPreviousVersion handle each older value.
        /// </summary>
        private enum SerializedVersion : sbyte
        {
            InitialVersion = 1,
            UpdateZeroLengthes,

            Current = UpdateZeroLengthes,
        }
        #endregion
    }
}
