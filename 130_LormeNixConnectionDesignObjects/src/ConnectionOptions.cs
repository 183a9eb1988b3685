/*
 * Holds the option objects for connection design: factory-fit selections per product type, hanger
 * editor preferences, edited connection details and design settings for each connection type. A
 * FactoryFitProductCollection holds FactoryFitProducts, each owning a hanger and a hold-down
 * FactoryFitEntityTypeCollection of FactoryFitEntityType entries, and ConnectionDesignOptions owns
 * one FactoryFitProductCollection plus a ProductTypeUsageCollection. Copy in the factory-fit tree
 * works top-down: each level clears its own contents and rebuilds fresh child objects from the
 * source, so the copied tree shares no lists with the source. Clone varies by type between a plain
 * memberwise copy and a deep clone item by item. ConnectionOptions pairs each non-serialized
 * cached consider list with a serialized Guid that its setter keeps in step, and it applies
 * defaults for the connection type when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Settings;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Selection state for one entity type, plus an optional list of excluded connector IDs; a null
    /// list means nothing is excluded.
    /// </summary>
    [Serializable]
    public class FactoryFitEntityType : ICloneable
    {
        private Guid _entityTypeID;
        private bool _isSelected;
        /// <summary>
        /// Null when nothing is excluded; Copy turns an empty source list into null, so after Copy
        /// this list is either null or non-empty.
        /// </summary>
        private List<Guid> _excludedConnectors;

        public FactoryFitEntityType()
        {
            Initialize(Guid.Empty);
        }

        /// <summary>
        /// Chains to the parameterless constructor, which resets every field using Guid.Empty, and
        /// then resets them again with the given ID; the result is an unselected entry with no
        /// exclusions.
        /// </summary>
        public FactoryFitEntityType(Guid entityTypeID) : this()
        {
            Initialize(entityTypeID);
        }

        private void Initialize(Guid entityTypeID)
        {
            _entityTypeID = entityTypeID;
            _isSelected = false;
            _excludedConnectors = null;
        }

        public Guid EntityTypeID
        {
            get { return _entityTypeID; }
            set { _entityTypeID = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        public List<Guid> ExcludedConnectors
        {
            get { return _excludedConnectors; }
            set { _excludedConnectors = value; }
        }

        /// <summary>
        /// Returns false when the list is null, so callers need not check ExcludedConnectors for
        /// null first; the lookup is a linear List.Contains.
        /// </summary>
        public bool GetIsConnectorExcluded(Guid connectorId)
        {
            return (_excludedConnectors != null && _excludedConnectors.Contains(connectorId));
        } // IsConnectorExcluded

        /// <summary>
        /// copies an instance of FactoryFitEntityType to this. 
        /// </summary>
        public void Copy(FactoryFitEntityType from)
        {
            // A null source leaves this unchanged. The self-copy check matters because clearing
            // _excludedConnectors before reading from._excludedConnectors would otherwise lose the
            // list when both are the same object.
            if (from != null && this != from)
            {
                _entityTypeID = from.EntityTypeID;
                _isSelected = from.IsSelected;
                _excludedConnectors = null;

                // Worked case: a source with an empty list leaves this with null, while a source
                // with {A, B} gives this a new list {A, B}, so later changes to the source list do
                // not reach this object.
                if (from._excludedConnectors != null && from._excludedConnectors.Count > 0)
                {
                    _excludedConnectors = new List<Guid>(from._excludedConnectors);
                }
            }
        } // Copy

        ///Clone this member 
        public object Clone()
        {
            // The clone gets its own excluded-connector list, as Copy does.
            FactoryFitEntityType clone = (FactoryFitEntityType)MemberwiseClone();
            // Unlike Copy, an empty list stays an empty list here rather than becoming null, and a
            // null list stays null.
            if (_excludedConnectors != null)
            {
                clone._excludedConnectors = new List<Guid>(_excludedConnectors);
            }
            return clone;
        } //Clone
    } // FactoryFitEntityType

    /// <summary>
    /// List of FactoryFitEntityType that adds lookup by entity type ID and returns null on reads
    /// that would make List throw.
    /// </summary>
    [Serializable]
    public class FactoryFitEntityTypeCollection : List<FactoryFitEntityType>, ICloneable
    {
        public FactoryFitEntityTypeCollection()
        {
        }

        /// <summary>
        /// Hides the List indexer: a read outside 0..Count-1 returns null, and a write outside that
        /// range throws IndexOutOfRangeException rather than List's ArgumentOutOfRangeException.
        /// The hiding only applies through this static type; code holding the object as
        /// List&lt;FactoryFitEntityType&gt; gets List's behaviour.
        /// </summary>
        public new FactoryFitEntityType this[int index]
        {
            get
            {
                if (0 <= index && index < this.Count)
                    return base[index];
                else
                    return null;
            }
            set
            {
                if (0 <= index && index < this.Count)
                {
                    base[index] = value;
                }
                else
                    throw (new IndexOutOfRangeException("FactoryFitEntityTypeCollection index is out of range."));
            }
        }

        /// <summary>
        /// Resolves the ID with GetIndex and then goes through the int indexer. An unknown ID gives
        /// -1, so a read returns null and a write throws IndexOutOfRangeException; a write never
        /// appends. For example, with entries for IDs X and Y, this[Y] returns the second entry and
        /// this[Z] returns null.
        /// </summary>
        public FactoryFitEntityType this[Guid entityTypeID]
        {
            get
            {
                return this[this.GetIndex(entityTypeID)];
            }
            set
            {
                this[this.GetIndex(entityTypeID)] = value;
            }
        }

        /// <summary>
        /// Linear scan that returns the first match, or -1 when there is none; with duplicate IDs,
        /// later entries are never found by ID. Each entry is dereferenced, so the collection must
        /// hold no null entries.
        /// </summary>
        private int GetIndex(Guid entityTypeID)
        {
            int index = -1;
            for (int j = 0; j < this.Count; ++j)
            {
                if (this[j].EntityTypeID == entityTypeID)
                {
                    index = j;
                    break;
                }
            }
            return index;
        } // GetIndex

        /// <summary>
        /// This overload takes a Guid, so List's Contains(FactoryFitEntityType) stays available;
        /// that one uses the type's Equals, which is reference equality because
        /// FactoryFitEntityType does not override it.
        /// </summary>
        public bool Contains(Guid entityTypeID)
        {
            return (this.GetIndex(entityTypeID) >= 0);
        }

        /// <summary>
        /// copies an instance of FactoryFitEntityTypeCollection to this. 
        /// </summary>
        public virtual void Copy(FactoryFitEntityTypeCollection from)
        {
            // Returns early for a null source or for self; copying from self would otherwise Clear
            // this list before reading it and leave it empty.
            if (from == null || this == from)
            {
                return;
            }

            // Existing entries are dropped, not merged. Each source entry is rebuilt as a new
            // FactoryFitEntityType, so this collection and the source share no entries or
            // exclusion lists.
            this.Clear();
            int count = from.Count;
            for (int i = 0; i < count; ++i)
            {
                FactoryFitEntityType option = new FactoryFitEntityType();
                option.Copy(from[i]);
                this.Add(option);
            }
        } // Copy

        /// <summary>
        /// Deep clone: each entry is cloned with its own exclusion list. The result differs from a
        /// Copy only in that empty exclusion lists stay empty lists instead of becoming null.
        /// </summary>
        public virtual object Clone()
        {
            FactoryFitEntityTypeCollection clone = new FactoryFitEntityTypeCollection();
            for (int i = 0; i < this.Count; ++i)
            {
                clone.Add((FactoryFitEntityType)this[i].Clone());
            }

            return clone;
        } // Clone
    } // FactoryFitEntityTypeCollection

    /// <summary>
    /// One product type, identified by both a Guid and an int ID, with separate entity type
    /// selections for hangers and hold-downs.
    /// </summary>
    [Serializable]
    public class FactoryFitProduct : IFactoryFitProduct
    {
        private Guid _productTypeID;
        private int _productTypeNumID;
        private FactoryFitEntityTypeCollection _hangerFactoryFitEntityTypeCollection;
        private FactoryFitEntityTypeCollection _holdDownFactoryFitEntityTypeCollection;

        public FactoryFitProduct()
        {
            Initialize(Guid.Empty, 0);
        }

        /// <summary>
        /// The chained constructor creates both collections first and only the IDs are then
        /// replaced, so a product made here always starts with two empty collections.
        /// </summary>
        public FactoryFitProduct(Guid productTypeID, int productTypeNumID) : this()
        {
            _productTypeID = productTypeID;
            _productTypeNumID = productTypeNumID;
        }

        /// <summary>
        /// Used only by the parameterless constructor; it is the one place where the two
        /// collections are created, apart from Clone.
        /// </summary>
        private void Initialize(Guid productTypeID, int productTypeNumID)
        {
            _productTypeID = productTypeID;
            _productTypeNumID = productTypeNumID;
            _hangerFactoryFitEntityTypeCollection = new FactoryFitEntityTypeCollection();
            _holdDownFactoryFitEntityTypeCollection = new FactoryFitEntityTypeCollection();
        }

        public Guid ProductTypeID
        {
            get { return _productTypeID; }
            set { _productTypeID = value; }
        }

        public int ProductTypeNumID
        {
            get { return _productTypeNumID; }
            set { _productTypeNumID = value; }
        }

        public FactoryFitEntityTypeCollection HangerFactoryFitEntityTypeCollection
        {
            get { return _hangerFactoryFitEntityTypeCollection; }
            set { _hangerFactoryFitEntityTypeCollection = value; }
        }

        public FactoryFitEntityTypeCollection HoldDownFactoryFitEntityTypeCollection
        {
            get { return _holdDownFactoryFitEntityTypeCollection; }
            set { _holdDownFactoryFitEntityTypeCollection = value; }
        }

        /// <summary>
        /// copies an instance of FactoryFitProduct to this. 
        /// </summary>
        public void Copy(FactoryFitProduct from)
        {
            // Copy writes into this product's existing collections, so both must be non-null here.
            // A source collection that is null is passed to the collection Copy, which returns
            // without change, so this object keeps its previous entries for that collection.
            if (from != null && this != from)
            {
                _productTypeID = from.ProductTypeID;
                _productTypeNumID = from.ProductTypeNumID;

                _hangerFactoryFitEntityTypeCollection.Copy(from.HangerFactoryFitEntityTypeCollection);
                _holdDownFactoryFitEntityTypeCollection.Copy(from.HoldDownFactoryFitEntityTypeCollection);
            }
        } // Copy

        ///Clone this member 
        public object Clone()
        {
            // Copy the fields, then give the copy its own hanger and hold-down collections.
            FactoryFitProduct clone = (FactoryFitProduct)MemberwiseClone();
            // The null checks let a product whose collection was set to null still clone; the
            // clone then keeps null for that collection.
            if (_hangerFactoryFitEntityTypeCollection != null)
            {
                clone._hangerFactoryFitEntityTypeCollection = (FactoryFitEntityTypeCollection)_hangerFactoryFitEntityTypeCollection.Clone();
            }
            if (_holdDownFactoryFitEntityTypeCollection != null)
            {
                clone._holdDownFactoryFitEntityTypeCollection = (FactoryFitEntityTypeCollection)_holdDownFactoryFitEntityTypeCollection.Clone();
            }
            return clone;
        } //Clone
    } // FactoryFitProduct

    /// <summary>
    /// List of FactoryFitProduct that also exposes its items as IFactoryFitProduct through the
    /// interface, with lookup by product type Guid.
    /// </summary>
    [Serializable]
    public class FactoryFitProductCollection : List<FactoryFitProduct>, IFactoryFitProductCollection
    {
        public FactoryFitProductCollection()
        {
        }

        /// <summary>
        /// This explicit interface indexer reads base directly, so through
        /// IFactoryFitProductCollection an out-of-range index throws ArgumentOutOfRangeException,
        /// while the public indexer below returns null for the same index.
        /// </summary>
        IFactoryFitProduct IFactoryFitProductCollection.this[int index]
        {
            get
            {
                return base[index];
            }
        }

        /// <summary>
        /// GetIEnumerator to implement IEnumerable.
        /// </summary>
        /// <returns></returns>
        IEnumerator<IFactoryFitProduct> IEnumerable<IFactoryFitProduct>.GetEnumerator()
        {
            // Walks by index through the public indexer, yielding each FactoryFitProduct typed as
            // IFactoryFitProduct; foreach on the concrete type still uses List's own enumerator.
            for (int index = 0; index < this.Count; index++)
            {
                yield return this[index];
            }
        }

        /// <summary>
        /// Same rule as FactoryFitEntityTypeCollection's indexer: a read out of range gives null,
        /// and a write out of range throws IndexOutOfRangeException.
        /// </summary>
        public new FactoryFitProduct this[int index]
        {
            get
            {
                if (0 <= index && index < this.Count)
                    return base[index];
                else
                    return null;
            }
            set
            {
                if (0 <= index && index < this.Count)
                {
                    base[index] = value;
                }
                else
                    throw (new IndexOutOfRangeException("FactoryFitProductCollection index is out of range."));
            }
        }

        /// <summary>
        /// For an unknown product type ID, a read gives null and a write throws
        /// IndexOutOfRangeException; a write never appends a product.
        /// </summary>
        public FactoryFitProduct this[Guid productTypeID]
        {
            get
            {
                return this[this.GetIndex(productTypeID)];
            }
            set
            {
                this[this.GetIndex(productTypeID)] = value;
            }
        }

        /// <summary>
        /// Matches on ProductTypeID only and returns the first hit or -1; ProductTypeNumID is not
        /// consulted, and null entries would throw.
        /// </summary>
        private int GetIndex(Guid productTypeID)
        {
            int index = -1;
            for (int j = 0; j < this.Count; ++j)
            {
                if (this[j].ProductTypeID == productTypeID)
                {
                    index = j;
                    break;
                }
            }
            return index;
        } // GetIndex

        public bool Contains(Guid productTypeID)
        {
            return (this.GetIndex(productTypeID) >= 0);
        }

        /// <summary>
        /// copies an instance of FactoryFitProductCollection to this. 
        /// </summary>
        public virtual void Copy(FactoryFitProductCollection from)
        {
            if (from == null || this == from)
            {
                return;
            }

            // Clears and rebuilds. FactoryFitProduct.Copy then fills each new product's two empty
            // collections with fresh copies of the source entries, so the whole tree is duplicated
            // down to the exclusion lists.
            this.Clear();
            int count = from.Count;
            for (int i = 0; i < count; ++i)
            {
                FactoryFitProduct option = new FactoryFitProduct();
                option.Copy(from[i]);
                this.Add(option);
            }
        } // Copy

        /// <summary>
        /// Clones each product, which in turn clones both of its collections and their entries; the
        /// source and the result share no mutable objects from this tree.
        /// </summary>
        public virtual object Clone()
        {
            FactoryFitProductCollection clone = new FactoryFitProductCollection();
            for (int i = 0; i < this.Count; ++i)
            {
                clone.Add((FactoryFitProduct)this[i].Clone());
            }

            return clone;
        } // Clone
    } // FactoryFitProductCollection

    /// <summary>
    /// contains the edited connection information which is used by trussview.
    /// </summary>
    [Serializable]
    public class EditedConnectionInfo : ICloneable
    {
        private IMaterial _material;
        private string _selectedHanger;
        private string _selectedFixingTitle;
        private LormeNix.Pieces.IExternalConnectionInfo _externalConnectionInfo;

        /// <summary>
        /// The only constructor; it takes everything except the fixing title, which starts as an
        /// empty string.
        /// </summary>
        public EditedConnectionInfo(LormeNix.Pieces.IExternalConnectionInfo externalConnectionInfo, IMaterial connectorMaterial, string selectedHanger)
        {
            _externalConnectionInfo = externalConnectionInfo;
            _material = connectorMaterial;
            _selectedHanger = selectedHanger;
            _selectedFixingTitle = string.Empty;
        }

        public LormeNix.Pieces.IExternalConnectionInfo ExternalConnectionInfo
        {
            get { return _externalConnectionInfo; }
            set { _externalConnectionInfo = value; }
        }

        public IMaterial Material
        {
            get { return _material; }
            set { _material = value; }
        }

        public string SelectedHanger
        {
            get { return _selectedHanger; }
            set { _selectedHanger = value; }
        }

        public string SelectedFixingTitle
        {
            get { return _selectedFixingTitle; }
            set { _selectedFixingTitle = value; }
        }

        /// <summary>
        /// copies an instance of EditedConnectionInfo to this. 
        /// </summary>
        public void Copy(EditedConnectionInfo from)
        {
            // Copies references only, so this object and the source end up sharing the material
            // and external connection info objects.
            if (from == null || this == from)
            {
                return;
            }

            this._selectedHanger = from.SelectedHanger;
            this._material = from.Material;
            this._selectedFixingTitle = from.SelectedFixingTitle;
            this._externalConnectionInfo = from.ExternalConnectionInfo;
        } // Copy

        /// <summary>
        /// deep copies are implemented in the derived
        /// </summary>
        public virtual object Clone()
        {
            // MemberwiseClone leaves the material and external connection info shared with this
            // instance; the strings are immutable, so sharing them has no effect. The as cast
            // always succeeds because MemberwiseClone keeps the run-time type.
            return this.MemberwiseClone() as EditedConnectionInfo;
        } // Clone	
    } // EditedConnectionInfo

    /// <summary>
    /// HangerEditorOptions class
    /// contains user options for the hanger editor
    /// </summary>
    [Serializable]
    public class HangerEditorOptions : IHangerEditorOptions
    {
        /// <summary>
        /// Set by every user option setter below, but only when the value actually changes; it is
        /// cleared only through the IsModified setter.
        /// </summary>
        bool isModified;

        /// <summary>
        /// Not given a starting value, so it begins at the default Point (0, 0).
        /// </summary>
        private System.Drawing.Point dialogPosition;

        // User Options
        private bool orderByDesignStatus = true;
        private bool showFailedHangers = true;
        private bool showMultipleFixings = true;
        private bool showUnstockedHangers = true;
        private bool showStockStatus = true;

        /// <summary>
        /// The default dialog size is 600 by 380.
        /// </summary>
        private System.Drawing.Size dialogSize = new System.Drawing.Size(600, 380);
        /// <summary>
        /// Empty by default; the setter counts a change from empty to null as a modification,
        /// because string inequality treats them as different.
        /// </summary>
        private string hangerBitmapFolder = string.Empty;

        public HangerEditorOptions()
        {
        }

        #region ICloneable Members

        /// <summary>
        /// Shallow copy of every field, including isModified, so a clone of modified options is
        /// also marked modified. All fields are value types or strings, so the clone shares nothing
        /// mutable with this object.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        #endregion

        #region IHangerEditorOptions Members

        public bool IsModified
        {
            get { return isModified; }
            set { isModified = value; }
        }

        public bool OrderByDesignStatus
        {
            get { return orderByDesignStatus; }
            set
            {
                // Assigning the current value leaves isModified untouched; only a real change
                // flags the options.
                if (orderByDesignStatus != value)
                {
                    orderByDesignStatus = value;
                    isModified = true;
                }
            }
        }

        public bool ShowFailedHangers
        {
            get { return showFailedHangers; }
            set
            {
                if (showFailedHangers != value)
                {
                    showFailedHangers = value;
                    isModified = true;
                }
            }
        }

        public bool ShowMultipleFixings
        {
            get { return showMultipleFixings; }
            set
            {
                if (showMultipleFixings != value)
                {
                    showMultipleFixings = value;
                    isModified = true;
                }
            }
        }

        public bool ShowUnstockedHangers
        {
            get { return showUnstockedHangers; }
            set
            {
                if (showUnstockedHangers != value)
                {
                    showUnstockedHangers = value;
                    isModified = true;
                }
            }
        }

        public bool ShowStockStatus
        {
            get { return showStockStatus; }
            set
            {
                if (showStockStatus != value)
                {
                    showStockStatus = value;
                    isModified = true;
                }
            }
        }
        
        public System.Drawing.Point DialogPosition
        {
            get { return dialogPosition; }
            set
            {
                // Point and Size compare by value, so only an actual move or resize marks the
                // options as modified.
                if (dialogPosition != value)
                {
                    dialogPosition = value;
                    isModified = true;
                }
            }
        }

        public System.Drawing.Size DialogSize
        {
            get { return this.dialogSize; }
            set
            {
                if (this.dialogSize != value)
                {
                    this.dialogSize = value;
                    this.isModified = true;
                }
            }
        }

        public string HangerBitmapFolder
        {
            get { return this.hangerBitmapFolder; }
            set
            {
                if (this.hangerBitmapFolder != value)
                {
                    this.hangerBitmapFolder = value;
                    this.isModified = true;
                }
            }
        }
        #endregion
    } // HangerEditorOptions


    /// <summary>
    /// Top-level connection design options: factory-fit product selections and product type usage,
    /// plus the name and flags used when the setting is persisted.
    /// </summary>
    [Serializable]
    public class ConnectionDesignOptions : IConnectionDesignOptions
    {
        private FactoryFitProductCollection _factoryFitProductCollection;
        private ProductTypeUsageCollection _productTypeUsageCollection;
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName = "ConnectionDesignOptions";

        /// <summary>
        /// Both collections start null, and the interface-typed properties below return null until
        /// the collections are assigned or filled by Copy.
        /// </summary>
        public ConnectionDesignOptions()
        {
            _factoryFitProductCollection = null;
            _productTypeUsageCollection = null;
        }

        public FactoryFitProductCollection FactoryFitProductCollection
        {
            get { return _factoryFitProductCollection; }
            set { _factoryFitProductCollection = value; }
        }

        public ProductTypeUsageCollection ProductTypeUsageCollection
        {
            get { return _productTypeUsageCollection; }
            set { _productTypeUsageCollection = value; }
        }

        /// <summary>
        /// Cast with as; because FactoryFitProductCollection implements
        /// IFactoryFitProductCollection, this is null only when the collection itself is null.
        /// </summary>
        public IFactoryFitProductCollection IFactoryFitProductCollection { get { return _factoryFitProductCollection as IFactoryFitProductCollection; } }

        public IProductTypeUsageCollection IProductTypeUsageCollection { get { return _productTypeUsageCollection as IProductTypeUsageCollection; } }

        /// <summary>
        /// copies an instance of ConnectionDesignOptions to this. 
        /// </summary>
        public void Copy(ConnectionDesignOptions from)
        {
            if (from != null && this != from)
            {
                // A null source collection sets this side to null. Otherwise an existing
                // collection is reused with its contents replaced, or a new one is created first.
                // For example, copying from options with three products into options with none
                // leaves this object with a new collection of three freshly copied products.
                if (from.FactoryFitProductCollection != null)
                {
                    if (_factoryFitProductCollection == null)
                    {
                        _factoryFitProductCollection = new FactoryFitProductCollection();
                    }

                    _factoryFitProductCollection.Copy(from.FactoryFitProductCollection);
                }
                else
                {
                    _factoryFitProductCollection = null;
                }

                // Same rule for the product type usage collection: null follows null, and a
                // non-null source is copied into an existing or newly created collection.
                if (from.ProductTypeUsageCollection != null)
                {
                    if (this._productTypeUsageCollection == null)
                    {
                        this._productTypeUsageCollection = new ProductTypeUsageCollection();
                    }

                    this._productTypeUsageCollection.Copy(from.ProductTypeUsageCollection);
                }
                else
                {
                    this._productTypeUsageCollection = null;
                }
            }
        } // Copy

        ///Clone this member 
        public object Clone()
        {
            // MemberwiseClone only, so the clone shares both collection instances with this object
            // and a product change made through either is seen by both; Copy into a new instance
            // gives separate collections.
            object clone = MemberwiseClone();
            return clone;
        } //Clone


        #region IPersistedProperties Members

        [Browsable(false)]
        public PersistedPropertiesFlags SettingFlags
        {
            get { return this._settingFlags; }
            set { this._settingFlags = value; }
        }

        [Browsable(false)]
        public string SettingName
        {
            get { return this._settingName; }
            set { this._settingName = value; }
        }
        #endregion
    } // ConnectionDesignOptions

    /// <summary>
    /// Design settings for one connection type. Serialization is custom through ISerializable, with
    /// SerializationHelper reading and writing the fields in both directions.
    /// </summary>
    [Serializable]
    public class ConnectionOptions : PropertiesBase, IConnectionOptions, ISerializable
    {
        #region Private Members
        private ConnectionType _connectionType;
        [NonSerialized] private IConsiderList _considerList; // Stores transient relationship between a connection and the IConsiderList in Library. This is a cached value.
        /// <summary>
        /// Serialized identity of _considerList. The ConsiderList setter keeps the two in step;
        /// after deserialization only this ID is restored, and the cached list stays null until it
        /// is set again.
        /// </summary>
        private Guid _considerListId;
        private bool _autoDesign;
        private bool _useNonStockHangers;
        private bool _calculateConnectorZeroUplift;
        private bool _designOverStressed;
        private bool _blockReducedHeel;
        private bool _allowNail;
        private bool _allowAntiSplitPlateUsage;
        private bool _designForGeometricalFitOnly;
        private float _maxNailForce;
        private bool _createMultiConnection;
        private float _minMultiConnectionLoad;
        private bool _useHeldDownTrussActualJointGroup;
        private int _heldDownTrussAssumedJointGroup;
        private float _wallAssumedTopPlateDepth;
        private int _wallAssumedJointGroup;
        private bool _minimiseStrapLength;
        [NonSerialized] private IConsiderList _roofConsiderList; // Stores relationship between a connection and the IConsiderList for the roof in Library. This is a cached value since this object can also be referenced by Allocations and the materials list
        /// <summary>
        /// Serialized counterpart of _roofConsiderList, kept in step by the RoofConsiderList
        /// setter.
        /// </summary>
        private Guid _roofConsiderListId;
        [NonSerialized] private IConsiderList _floorConsiderList; // Stores relationship between a connection and the IConsiderList for the floor in Library. This is a cached value since this object can also be referenced by Allocations and the materials list
        /// <summary>
        /// Serialized counterpart of _floorConsiderList, kept in step by the FloorConsiderList
        /// setter.
        /// </summary>
        private Guid _floorConsiderListId;
        private string _jointGroup;

        /// <summary>
        /// Set together with _maxNailForce in the defaults: both are 10000 for TrussToTruss and 0
        /// otherwise.
        /// </summary>
        private float _maxNailForceLimit; 
        /// <summary>
        /// Used to determine if Non-IJoist hangers should fail if attached to IJoist. Only applies to hangers not connected to an IJoist.
        /// </summary>
        private bool _failNonIJoistHangersOnIJoistConnections;

        #endregion Private Members

        #region Constructors
        public ConnectionOptions()
        {
            Initialize();
        }

        /// <summary>
        /// Applies the general defaults and then the ones for the given type; the parameterless
        /// constructor gives ConnectionType.None with only the general defaults.
        /// </summary>
        public ConnectionOptions(ConnectionType connectionType)
        {
            Initialize(connectionType);
        }

        /// <summary>
        /// This constructor creates a new conenction options object using the specified "copy from" values.
        /// </summary>
        /// <param name="options"></param>
        public ConnectionOptions(ConnectionOptions options)
        {
            // A null source falls back to defaults. Otherwise Copy sets every field, including the
            // cached consider lists, which are then shared with the source.
            if (options != null)
            {
                Copy(options);
            }
            else
            {
                Initialize();
            }
        } // ConnectionOptions(ConnectionOptions options)

        /// <summary>
        /// This constructor is called by .NET when the object is serialized in.
        /// </summary>
        /// <param name="info">serializationInfo</param>
        /// <param name="context">streamingContext</param>
        protected ConnectionOptions(SerializationInfo info, StreamingContext context)
        {
            // Defaults are set first, so any field the stored data does not provide keeps its
            // Initialize value. The empty catch means a failure inside the helper leaves the
            // object partly filled instead of stopping deserialization.
            Initialize();

            try
            {
                SerializationHelper.SetFields(this, info, context);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resets every field to the ConnectionType.None defaults, including the cached consider
        /// lists and their IDs. It is virtual, so an override in a subclass also runs from the
        /// constructors and from InitializeDefaultValues.
        /// </summary>
        public virtual void Initialize()
        {
            _connectionType = ConnectionType.None;
            _considerList = null;
            _considerListId = Guid.Empty;
            _autoDesign = true;
            _useNonStockHangers = false;
            _calculateConnectorZeroUplift = false;
            _designOverStressed = false;
            _blockReducedHeel = false;
            _allowNail = false;
            _allowAntiSplitPlateUsage = false;
            _designForGeometricalFitOnly = false;
            _maxNailForce = 0;
            _createMultiConnection = false;
            _minMultiConnectionLoad = 0;
            _useHeldDownTrussActualJointGroup = true;
            _heldDownTrussAssumedJointGroup = 0;
            _wallAssumedTopPlateDepth = 0;
            _wallAssumedJointGroup = 0;
            _minimiseStrapLength = false;
            _roofConsiderList = null;
            _roofConsiderListId = Guid.Empty;
            _floorConsiderList = null;
            _floorConsiderListId = Guid.Empty;
            _jointGroup = string.Empty;
            _maxNailForceLimit = 0;
            _failNonIJoistHangersOnIJoistConnections = false;
        }

        private void Initialize(ConnectionType connectionType)
        {
            this.Initialize();

            _connectionType = connectionType;

            // Worked values: TrussToTruss allows nailing with a maximum and limit of 10000 and
            // creates multi-connections from a load of 2000. Cross turns nailing off, sets the
            // wall top plate depth from 35 mm through Tolerance.ConvertFromMilliMetres, picks the
            // wall joint group by Tolerance.IsMetric and turns on strap length minimising. Any
            // other type keeps the general defaults apart from the type itself.
            if (_connectionType == ConnectionType.TrussToTruss)
            {
                _allowNail = true;
                _maxNailForce = 10000;
                _maxNailForceLimit = 10000;
                _createMultiConnection = true;
                _minMultiConnectionLoad = 2000;
            }
            else if (_connectionType == ConnectionType.Cross)
            {
                _allowNail = false;
                _maxNailForce = 0;
                _maxNailForceLimit = 0;
                _wallAssumedTopPlateDepth = (float)Tolerance.ConvertFromMilliMetres(35.0D);
                _wallAssumedJointGroup = Tolerance.IsMetric ? 16384 : 8;
                _minimiseStrapLength = true;
            }
        }
        #endregion Constructors

        #region Serialization Methods

        /// <summary>
        /// The explicit implementation forwards to the protected virtual method, which subclasses
        /// may override to change what is written.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectData(info, context);
        }

        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                // Any exception from the helper is swallowed, so serialization goes on with
                // whatever the helper had already added to info.
                SerializationHelper.GetFieldData(this, info, context);
            }
            catch
            {
            }
        }
        #endregion Serialization Methods

        #region IConnectionOptions Members

        public ConnectionType ConnectionType
        {
            get { return _connectionType; }
            set { _connectionType = value; }
        }

        /// <summary>
        /// XmlIgnore keeps the cached list out of XML; XmlSerializer also skips the getter-only ID
        /// properties, since they have no setter.
        /// </summary>
        [XmlIgnore]
        public IConsiderList ConsiderList
        {
            get { return _considerList; }
            set
            {
                // A null value also resets the ID to Guid.Empty, so clearing the list leaves no
                // stale ID behind.
                if (value != null)
                {
                    _considerList = value;
                    _considerListId = _considerList.Id;
                }
                else
                {
                    _considerList = null;
                    _considerListId = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Read-only; it changes by assigning ConsiderList, or through Initialize, Copy or
        /// deserialization.
        /// </summary>
        public Guid ConsiderListId
        {
            get { return _considerListId; }
        }

        [XmlIgnore]
        public IConsiderList RoofConsiderList
        {
            get { return _roofConsiderList; }
            set
            {
                // Same pairing rule as ConsiderList: a non-null list supplies the ID, and null
                // clears it.
                if (value != null)
                {
                    _roofConsiderList = value;
                    _roofConsiderListId = _roofConsiderList.Id;
                }
                else
                {
                    _roofConsiderList = null;
                    _roofConsiderListId = Guid.Empty;
                }
            }
        }

        public Guid RoofConsiderListId
        {
            get { return _roofConsiderListId; }
        }

        [XmlIgnore]
        public IConsiderList FloorConsiderList
        {
            get { return _floorConsiderList; }
            set
            {
                // Same pairing rule as ConsiderList, applied to the floor list and its ID.
                if (value != null)
                {
                    _floorConsiderList = value;
                    _floorConsiderListId = _floorConsiderList.Id;
                }
                else
                {
                    _floorConsiderList = null;
                    _floorConsiderListId = Guid.Empty;
                }
            }
        }

        public Guid FloorConsiderListId
        {
            get { return _floorConsiderListId; }
        }

        public bool AutoDesign
        {
            get { return _autoDesign; }
            set { _autoDesign = value; }
        }

        public bool UseNonStockHangers
        {
            get { return _useNonStockHangers; }
            set { _useNonStockHangers = value; }
        }

        public bool CalculateConnectorZeroUplift
        {
            get { return _calculateConnectorZeroUplift; }
            set { _calculateConnectorZeroUplift = value; }
        }

        public bool DesignOverStressed
        {
            get { return _designOverStressed; }
            set { _designOverStressed = value; }
        }

        public bool BlockReducedHeel
        {
            get { return _blockReducedHeel; }
            set { _blockReducedHeel = value; }
        }

        public bool AllowNail
        {
            get { return _allowNail; }
            set { _allowNail = value; }
        }

        public bool AllowAntiSplitPlateUsage
        {
            get { return _allowAntiSplitPlateUsage; }
            set { _allowAntiSplitPlateUsage = value; }
        }
        public bool DesignForGeometricalFitOnly
        {
            get { return _designForGeometricalFitOnly; }
            set { _designForGeometricalFitOnly = value; }
        }

        /// <summary>
        /// gets or sets the maximum nail force which is applicable to trrss to truss connection only.
        /// </summary>
        public float MaxNailForce
        {
            get { return _maxNailForce; }
            set { _maxNailForce = value; }
        }

        public bool CreateMultiConnection
        {
            get { return _createMultiConnection; }
            set { _createMultiConnection = value; }
        }

        public float MinMultiConnectionLoad
        {
            get { return _minMultiConnectionLoad; }
            set { _minMultiConnectionLoad = value; }
        }

        public bool UseHeldDownTrussActualJointGroup
        {
            get { return _useHeldDownTrussActualJointGroup; }
            set { _useHeldDownTrussActualJointGroup = value; }
        }

        public int HeldDownTrussAssumedJointGroup
        {
            get { return _heldDownTrussAssumedJointGroup; }
            set { _heldDownTrussAssumedJointGroup = value; }
        }

        public float WallAssumedTopPlateDepth
        {
            get { return _wallAssumedTopPlateDepth; }
            set { _wallAssumedTopPlateDepth = value; }
        }

        public int WallAssumedJointGroup
        {
            get { return _wallAssumedJointGroup; }
            set { _wallAssumedJointGroup = value; }
        }

        public bool MinimiseStrapLength
        {
            get { return _minimiseStrapLength; }
            set { _minimiseStrapLength = value; }
        }

        public string JointGroup
        {
            get { return _jointGroup; }
            set { _jointGroup = value; }
        }

        /// <summary>
        /// gets or sest the max nail force limit which is applicable to trrss to truss connection only.
        /// </summary>
        public float MaxNailForceLimit
        {
            get { return _maxNailForceLimit; }
            set { _maxNailForceLimit = value; }
        }

        public bool FailNonIJoistHangersOnIJoistConnections
        {
            get { return _failNonIJoistHangersOnIJoistConnections; }
            set { _failNonIJoistHangersOnIJoistConnections = value; }
        }
        #endregion IConnectionOptions Members

        /// <summary>
        /// Exact comparison of every field: the cached consider lists by reference, their IDs by
        /// value and floats with ==. Two options with the same consider list ID compare unequal if
        /// only one has the cached list loaded, as after deserialization. Run-time types must
        /// match, so a subclass instance never equals a base instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Check for null values and compare run-time types.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            ConnectionOptions p = (ConnectionOptions)obj;

            // Check indivdual properties
            if (_connectionType == p.ConnectionType &&
                _considerList == p.ConsiderList &&
                _roofConsiderList == p.RoofConsiderList &&
                _floorConsiderList == p.FloorConsiderList &&
                _autoDesign == p.AutoDesign &&
                _useNonStockHangers == p.UseNonStockHangers &&
                _calculateConnectorZeroUplift == p.CalculateConnectorZeroUplift &&
                _designOverStressed == p.DesignOverStressed &&
                _blockReducedHeel == p.BlockReducedHeel &&
                _allowNail == p.AllowNail &&
                _allowAntiSplitPlateUsage == p.AllowAntiSplitPlateUsage &&
                _designForGeometricalFitOnly == p.DesignForGeometricalFitOnly &&
                _maxNailForce == p.MaxNailForce &&
                _createMultiConnection == p.CreateMultiConnection &&
                _minMultiConnectionLoad == p.MinMultiConnectionLoad &&
                _useHeldDownTrussActualJointGroup == p.UseHeldDownTrussActualJointGroup &&
                _heldDownTrussAssumedJointGroup == p.HeldDownTrussAssumedJointGroup &&
                _wallAssumedTopPlateDepth == p.WallAssumedTopPlateDepth &&
                _wallAssumedJointGroup == p.WallAssumedJointGroup &&
                _minimiseStrapLength == p.MinimiseStrapLength &&
                _considerListId == p.ConsiderListId &&
                _roofConsiderListId == p.RoofConsiderListId &&
                _floorConsiderListId == p.FloorConsiderListId &&
                _jointGroup == p.JointGroup &&
                _maxNailForceLimit == p.MaxNailForceLimit &&
                _failNonIJoistHangersOnIJoistConnections == p.FailNonIJoistHangersOnIJoistConnections)
            {
                // All match
                return true;
            }
            // Otherwise values do not all match
            return false;
        }

        public override int GetHashCode()
        {
            // Return the default base object hashcode.
            return base.GetHashCode();
        }



        /// <summary>
        /// copies an instance of ConnectionOptions to this. 
        /// </summary>
        public void Copy(ConnectionOptions from)
        {
            // Copies field for field everything that Equals compares, so afterwards Equals(from)
            // is true when the run-time types match and no float field is NaN; the cached consider
            // lists are shared, not duplicated.
            if (from != null && this != from)
            {
                _connectionType = from.ConnectionType;
                _considerList = from.ConsiderList;
                _considerListId = from.ConsiderListId;
                _autoDesign = from.AutoDesign;
                _useNonStockHangers = from.UseNonStockHangers;
                _calculateConnectorZeroUplift = from.CalculateConnectorZeroUplift;
                _designOverStressed = from.DesignOverStressed;
                _blockReducedHeel = from.BlockReducedHeel;
                _allowNail = from.AllowNail;
                _allowAntiSplitPlateUsage = from.AllowAntiSplitPlateUsage;
                _designForGeometricalFitOnly = from.DesignForGeometricalFitOnly;
                _maxNailForce = from.MaxNailForce;
                _createMultiConnection = from.CreateMultiConnection;
                _minMultiConnectionLoad = from.MinMultiConnectionLoad;
                _useHeldDownTrussActualJointGroup = from.UseHeldDownTrussActualJointGroup;
                _heldDownTrussAssumedJointGroup = from.HeldDownTrussAssumedJointGroup;
                _wallAssumedTopPlateDepth = from.WallAssumedTopPlateDepth;
                _wallAssumedJointGroup = from.WallAssumedJointGroup;
                _minimiseStrapLength = from.MinimiseStrapLength;
                _roofConsiderList = from.RoofConsiderList;
                _roofConsiderListId = from.RoofConsiderListId;
                _floorConsiderList = from.FloorConsiderList;
                _floorConsiderListId = from.FloorConsiderListId;
                _jointGroup = from.JointGroup;
                _maxNailForceLimit = from.MaxNailForceLimit;
                _failNonIJoistHangersOnIJoistConnections = from.FailNonIJoistHangersOnIJoistConnections;
            }
        } // Copy

        /// <summary>
        /// Resets to the ConnectionType.None defaults, not to those of the current type: a
        /// TrussToTruss options object afterwards has ConnectionType None, AllowNail false and
        /// MaxNailForce 0.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            this.Initialize();
        } // InitializeDefaultValues
    } // ConnectionOptions

    /// <summary>
    /// Base class for defining connection design settings
    /// </summary>
    public abstract class DisplayConnectionDesignSettings : CompositeDisplayProperties, ICommonJobSettings, IModelInstantiatedSettings, IConnectionDesignSettings
    {
        #region Implementation

        [Browsable(false)]
        public abstract Guid SettingsID { get; }

        /// <summary>
        /// Each of these four abstract accessors returns one connection type's options as an
        /// interface; derived classes decide where the objects come from.
        /// </summary>
        [Browsable(false)]
        public abstract IConnectionOptions IButtConnectionOptions { get; }

        [Browsable(false)]
        public abstract IConnectionOptions ICrossConnectionOptions { get; }

        [Browsable(false)]
        public abstract IConnectionOptions ITrussToTrussConnectionOptions { get; }
        
        [Browsable(false)]
        public abstract IConnectionOptions ITrussToWallConnectionOptions { get; }

        /// <summary>
        /// Derived classes build a new settings object from the truss-to-truss and truss-to-wall
        /// option sets passed in; the butt and cross options are not parameters.
        /// </summary>
        public abstract DisplayConnectionDesignSettings CreateNewInstance(IConnectionOptions engTrussToTrussConnectionOptions, IConnectionOptions engTrussToWallConnectionOptions);

        /// <summary>
        /// Concrete PropertiesBase with nothing to initialise; its only use in this class is as the
        /// parameter type of the second constructor.
        /// </summary>
        public class PropertiesBaseDummy : PropertiesBase
        {
            public override void InitializeDefaultValues()
            { }
        } // PropertiesBaseDummy 

        // this class is abstract
        public DisplayConnectionDesignSettings()
        { }

        /// <summary>
        /// Ignores its argument and chains to the parameterless constructor, giving derived classes
        /// a second constructor signature to chain to.
        /// </summary>
        public DisplayConnectionDesignSettings(PropertiesBaseDummy dummy): this()
        { }

        /// <summary>
        /// Both display strings are fixed and identical here, so derived classes report this text
        /// unless they override it.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName { get { return "Display Connection Design Settins Base"; } }

        [Browsable(false)]
        public override string DisplayPropertyTypeName { get { return "Display Connection Design Settins Base"; } }

        #endregion
    } // DisplayConnectionDesignSettings
} // LormeNix.ConnectionDesign.Objects
