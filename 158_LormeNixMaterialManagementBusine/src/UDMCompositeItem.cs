/*
 * Defines the XML-serializable data objects for user-defined materials, block material and
 * application categories, material lists, cost categories with dated cost lists, substitution
 * categories and wastage rules. Nearly every value is a private field behind a plain get/set
 * property, most marked XmlAttribute so the serializer writes them as attributes. Array properties
 * turn a null assignment into an empty array, so the query methods can always enumerate them. A
 * few classes gather the IDs they refer to. UDMCompositeItem also rewrites formula and
 * selection-list IDs through an old-to-new map, reading from the same sources its matching Get
 * methods use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Materials.Common;
using static LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A composite material built from member items and configurations. It extends the base type's
    /// formula-ID handling with the member items' length and quantity formulas.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMCompositeItem : UDMItemType
    {
        /// <summary>
        /// Starts as an empty array and the setter keeps it non-null, so the LINQ queries and loops
        /// below never enumerate a null array.
        /// </summary>
        private MatCompositeMemberItem[] _compositeMemberItems = new MatCompositeMemberItem[] {};
        private MatCompositeConfigurationItem[] _compositeConfigurations = new MatCompositeConfigurationItem[] { };
        private bool _isConsumerModifiable;

        [XmlAttribute]
        public bool IsConsumerModifiable
        {
            get { return _isConsumerModifiable; }
            set { _isConsumerModifiable = value; }
        }

        /// <summary>
        /// Has no XmlAttribute, so XmlSerializer writes the array as a child element that wraps one
        /// element per member item.
        /// </summary>
        public MatCompositeMemberItem[] CompositeMemberItems
        {
            get { return _compositeMemberItems; }
            // A null assignment stores a new empty array, so reading the property straight after
            // setting null gives a length-0 array, not null.
            set { _compositeMemberItems = value ?? new MatCompositeMemberItem[] {}; }
        }

        public MatCompositeConfigurationItem[] CompositeConfigurations
        {
            get { return _compositeConfigurations; }
            set { _compositeConfigurations = value ?? new MatCompositeConfigurationItem[] {}; }
        }

        /// <summary>
        /// Retrieves the IDs of the associated materials.
        /// </summary>
        public override IEnumerable<Guid> GetAssociatedMaterialIds(bool getFullDependencies)
        {
            // Ignores getFullDependencies and yields one MatID per member, keeping duplicates and
            // Guid.Empty. The query is deferred. It walks the array held when the method is
            // called, but it reads each MatID only at enumeration time.
            return _compositeMemberItems.Select(item => item.MatID);
        }
        public IEnumerable<Guid> GetAssociatedCategoryIds()
        {
            // Distinct runs before the Empty filter, so unset categories drop out and repeated
            // ones appear once. Example: member CategoryIDs A, A, Empty, B yield A and B.
            return _compositeMemberItems.Select(item => item.CategoryID).Distinct().Where(id => id != Guid.Empty);
        }
        /// <summary>
        /// Retrieves the IDs of the associated formulas.
        /// </summary>
        public override IEnumerable<Guid> GetAssociatedFormulaIds()
        {
            // Seeding a HashSet with the base IDs lets duplicates collapse across the base
            // formulas and the member formulas alike.
            var formulaIds = new HashSet<Guid>(base.GetAssociatedFormulaIds());

            formulaIds.UnionWith(_compositeMemberItems.Select(item => item.LengthFormulaID));
            formulaIds.UnionWith(_compositeMemberItems.Select(item => item.QuantityFormulaID));
            // Guid.Empty is removed only after both unions, so an unset length or quantity formula
            // never shows up, whatever its source. Example: base {F1}, with one member whose
            // Length is F1 and whose Quantity is Empty, gives {F1}.
            formulaIds.Remove(Guid.Empty);

            return formulaIds;
        }
        /// <summary>
        /// Remaps in place. The base type's formulas go first, then each member's length and
        /// quantity formula IDs, the same sources GetAssociatedFormulaIds reads.
        /// </summary>
        public override void UpdateAssociatedFormulaIds(IDictionary<Guid, Guid> idMap)
        {
            base.UpdateAssociatedFormulaIds(idMap);

            foreach (MatCompositeMemberItem item in _compositeMemberItems)
            {
                // One variable serves both lookups. An ID is written back only when TryGetValue
                // returns true, so a value from the first lookup never leaks into the second
                // assignment.
                Guid id;

                // Empty IDs are not looked up, and IDs missing from the map stay as they are.
                // Example: with map {F1→F2}, a member with Length F1 and Quantity F3 ends with
                // Length F2 and Quantity F3.
                if (item.LengthFormulaID != Guid.Empty && idMap.TryGetValue(item.LengthFormulaID, out id))
                {
                    item.LengthFormulaID = id;
                }

                if (item.QuantityFormulaID != Guid.Empty && idMap.TryGetValue(item.QuantityFormulaID, out id))
                {
                    item.QuantityFormulaID = id;
                }
            }
        }

        /// <summary>
        /// Retrieves the IDs of the associated MatSelLists.
        /// </summary>
        public IEnumerable<Guid> GetAssociatedSelectionListIds()
        {
            // Flattens every configuration's category-to-item map and keeps only the values,
            // ignoring the keys. It then drops repeats and Guid.Empty.
            return _compositeConfigurations.SelectMany(item => item.ConfigurationCategoryIdItemIdMap.Select(x => x.Value))
                .Distinct()
                .Where(id => id != Guid.Empty);
        }

        /// <summary>
        /// Updates the IDs of the associated MatSelLists.
        /// </summary>
        public void UpdateAssociatedSelectionListIds(IDictionary<Guid, Guid> idMap)
        {
            // Rejects a null map before any configuration is touched, so a bad call leaves every
            // ID unchanged.
            if (idMap == null)
            {
                throw new ArgumentNullException(nameof(idMap));
            }

            foreach (MatCompositeConfigurationItem configItem in _compositeConfigurations)
            {
                // Assigning through the foreach variable means MapItem is a reference type. The
                // new value therefore lands in the configuration's own map, with no copy to write
                // back.
                foreach (MapItem mapItem in configItem.ConfigurationCategoryIdItemIdMap)
                {
                    Guid id;
                    // Same rule as the formula remap: Empty values and values absent from idMap
                    // are left alone.
                    if (mapItem.Value != Guid.Empty && idMap.TryGetValue(mapItem.Value, out id))
                    {
                        mapItem.Value = id;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A user-defined material derived from one parent material, carrying a unit of measure and
    /// whole-number quantities.
    /// </summary>
    [PersistentlySerializable]
    public sealed class AggregateMaterialItem : IUserDefinedMaterialItem, IHasID, IHasName, IHasDescription
    {
        /// <summary>
        /// Each new instance gets a fresh random ID. Deserializing an ID attribute replaces it
        /// through the setter.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Guid _parentMaterialID = Guid.Empty;
        private Guid _materialCategoriesID;
        private string _name;
        private string _description;
        private string _unitOfMeasure;
        private int _quantity;
        private int _activationQuantity;
        private bool _isObsolete;
        private int _materialType;

        [XmlAttribute]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [XmlAttribute]
        public string Descr
        {
            get { return _description; }
            set { _description = value; }
        }
        [XmlAttribute]
        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set { _unitOfMeasure = value; }
        }
        [XmlAttribute]
        public Guid ParentMaterialID
        {
            get { return _parentMaterialID; }
            set { _parentMaterialID = value; }
        }
        [XmlAttribute]
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        [XmlAttribute]
        public int ActivationQuantity
        {
            // A stored 0 means "use Quantity". Example: with Quantity 12 and ActivationQuantity
            // never set, the getter returns 12; after setting 5 it returns 5. The serializer reads
            // this getter, so an item saved with 0 is written with the Quantity value instead.
            get { return (_activationQuantity != 0) ? _activationQuantity : Quantity; }
            set { _activationQuantity = value; }
        }
        [XmlAttribute]
        public int MaterialType
        {
            get { return _materialType; }
            set { _materialType = value; }
        }
        [XmlAttribute]
        public Guid MatCatID
        {
            get { return _materialCategoriesID; }
            set { _materialCategoriesID = value; }
        }
        /// <summary>
        /// XmlIgnore keeps this flag out of the XML, so after deserialization it is false until
        /// code sets it.
        /// </summary>
        [XmlIgnore]
        public bool IsObsolete
        {
            get { return _isObsolete; }
            set { _isObsolete = value; }
        }

        /// <summary>
        /// Retrieves the IDs of the associated materials.
        /// </summary>
        public IEnumerable<Guid> GetAssociatedMaterialIds(bool getFullDependencies)
        {
            // Returns the parent ID whatever getFullDependencies says, unlike the two lumber types
            // below. Guid.Empty, the field's starting value, is not filtered out.
            return _parentMaterialID.ToEnumerable();
        }

    }

    /// <summary>
    /// A user-defined lumber item that groups member lumber IDs.
    /// </summary>
    [PersistentlySerializable]
    public sealed class AlternateLumberItem : IUserDefinedMaterialItem, IHasID, IHasName, IHasDescription
    {
        private Guid _id = Guid.NewGuid();
        private string _name;
        private string _description;
        private int _materialType;
        private Guid _materialCategoriesID;
        private bool _isObsolete;

        private Guid[] _memberLumberIDCollection = new Guid[] {};

        /// <summary>
        /// XmlElement on an array writes each ID as its own repeated MemberLumberID element
        /// directly under the item, with no wrapping element.
        /// </summary>
        [XmlElement("MemberLumberID")]
        public Guid[] MemberLumberIDCollection
        {
            get { return _memberLumberIDCollection; }
            set { _memberLumberIDCollection = value ?? new Guid[] {}; }
        }
        [XmlAttribute]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [XmlAttribute]
        public string Descr
        {
            get { return _description; }
            set { _description = value; }
        }
        [XmlAttribute]
        public int MaterialType
        {
            get { return _materialType; }
            set { _materialType = value; }
        }
        [XmlAttribute]
        public Guid MatCatID
        {
            get { return _materialCategoriesID; }
            set { _materialCategoriesID = value; }
        }
        [XmlIgnore]
        public bool IsObsolete
        {
            get { return _isObsolete; }
            set { _isObsolete = value; }
        }

        /// <summary>
        /// Retrieves the IDs of the associated materials.
        /// </summary>
        public IEnumerable<Guid> GetAssociatedMaterialIds(bool getFullDependencies)
        {
            // Member lumber counts as a dependency only when full dependencies are requested.
            // Otherwise the result is empty.
            if (!getFullDependencies)
            {
                return Enumerable.Empty<Guid>();
            }
            
            // Returns the stored array itself, so duplicates and Guid.Empty pass through. If the
            // setter later replaces the array, an enumerable already returned still refers to the
            // old one.
            IEnumerable<Guid> collection = _memberLumberIDCollection;

            return collection;
        }

    }

    /// <summary>
    /// A user-defined lumber size based on a parent lumber, described by actual and nominal
    /// undersize amounts, treatment, camber and maximum length.
    /// </summary>
    [PersistentlySerializable]
    public sealed class OddSizeLumberItem : IUserDefinedMaterialItem, IHasID, IHasName, IHasDescription
    {
        private Guid _id = Guid.NewGuid();
        private string _name;
        private string _description;
        private string _size;
        private Guid _parentLumberID;
        private float _widthUndersize;
        private float _depthUndersize;
        private float _nominalWidthUndersize;
        private float _nominalDepthUndersize;
        private int _materialType;
        private Guid _materialCategoriesID;
        private OddSizeTreatmentType _treatmentType;
        private string _treatmentCode;
        private bool _isCambered;
        private float _camberRadius;
        private float _maxLength;
        /// <summary>
        /// Like the other IsObsolete flags, this field is excluded from XML by the XmlIgnore on its
        /// property.
        /// </summary>
        private bool _isObsolete;

        [XmlAttribute]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [XmlAttribute]
        public string Descr
        {
            get { return _description; }
            set { _description = value; }
        }
        [XmlAttribute]
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }
        [XmlAttribute]
        public Guid ParentLumberID
        {
            get { return _parentLumberID; }
            set { _parentLumberID = value; }
        }
        [XmlAttribute]
        public float WidthUndersize
        {
            get { return _widthUndersize; }
            set { _widthUndersize = value; }
        }
        [XmlAttribute]
        public float DepthUndersize
        {
            get { return _depthUndersize; }
            set { _depthUndersize = value; }
        }
        [XmlAttribute]
        public float NominalWidthUndersize
        {
            get { return _nominalWidthUndersize; }
            set { _nominalWidthUndersize = value; }
        }

        [XmlAttribute]
        public float NominalDepthUndersize
        {
            get { return _nominalDepthUndersize; }
            set { _nominalDepthUndersize = value; }
        }

        [XmlAttribute]
        public int MaterialType
        {
            get { return _materialType; }
            set { _materialType = value; }
        }

        [XmlAttribute]
        public Guid MatCatID
        {
            get { return _materialCategoriesID; }
            set { _materialCategoriesID = value; }
        }

        [XmlAttribute]
        public OddSizeTreatmentType TreatmentType
        {
            get { return _treatmentType; }
            set { _treatmentType = value; }
        }

        [XmlAttribute]
        public string TreatmentCode
        {
            get { return _treatmentCode; }
            set { _treatmentCode = value; }
        }

        [XmlAttribute]
        public bool IsCambered
        {
            get { return _isCambered; }
            set { _isCambered = value; }
        }

        [XmlAttribute]
        public float CamberRadius
        {
            get { return _camberRadius; }
            set { _camberRadius = value; }
        }

        [XmlAttribute]
        public float MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        [XmlIgnore]
        public bool IsObsolete
        {
            get { return _isObsolete; }
            set { _isObsolete = value; }
        }

        /// <summary>
        /// Retrieves the IDs of the associated materials.
        /// </summary>
        public IEnumerable<Guid> GetAssociatedMaterialIds(bool getFullDependencies)
        {
            // The parent lumber is reported only for full dependency requests. A plain request
            // yields an empty sequence.
            if (!getFullDependencies)
            {
                return Enumerable.Empty<Guid>();
            }
            
            return _parentLumberID.ToEnumerable();
        }
    }

    /// <summary>
    /// A block entry that adds a collection of block materials to BlockItem.
    /// </summary>
    [PersistentlySerializable]
    public sealed class BlockMatCatItem : BlockItem
    {
        /// <summary>
        /// Starts empty, and the setter maps null to an empty array, so callers can enumerate it
        /// without a null check.
        /// </summary>
        private BlockMatItem[] _blockMatItemCollection = new BlockMatItem[] {};

        public BlockMatItem[] BlockMatItemCollection
        {
            get { return _blockMatItemCollection; }
            set { _blockMatItemCollection = value ?? new BlockMatItem[] {}; }
        }
    }

    /// <summary>
    /// Unlike the user-defined material items, this ID is not generated on construction. It stays
    /// Guid.Empty until set or deserialized.
    /// </summary>
    [PersistentlySerializable]
    public sealed class BlockMatItem : IHasID
    {
        private Guid _id;
        private Guid _originalMaterialsID;
        private string _color;

        [XmlAttribute]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlAttribute]
        public Guid OrigMatID
        {
            get { return _originalMaterialsID; }
            set { _originalMaterialsID = value; }
        }
        [XmlAttribute]
        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    /// <summary>
    /// An application category with an optional parent category and the materials assigned to it.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDAppCatItem : IHasID, IHasName, IHasDescription
    {
        private Guid _id;
        private string _name;
        private string _description;
        private Guid _parentApplicationCategoriesID;
        private bool _isLormenixDefined;

        /// <summary>
        /// Kept non-null through the same empty-array default and null-to-empty setter as the other
        /// collections.
        /// </summary>
        private AppMatItem[] _appMatItemCollection = new AppMatItem[] {};

        [XmlAttribute]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [XmlAttribute]
        public string Descr
        {
            get { return _description; }
            set { _description = value; }
        }
        [XmlAttribute]
        public bool IsLormenixDefined
        {
            get { return _isLormenixDefined; }
            set { _isLormenixDefined = value; }
        }
        [XmlAttribute]
        public Guid ParentAppCatID
        {
            get { return _parentApplicationCategoriesID; }
            set { _parentApplicationCategoriesID = value; }
        }
        public AppMatItem[] AppMatItemCollection
        {
            get { return _appMatItemCollection; }
            set { _appMatItemCollection = value ?? new AppMatItem[] {}; }
        }
    }

    /// <summary>
    /// A single material reference inside an application category, serialized as one MatID
    /// attribute.
    /// </summary>
    [PersistentlySerializable]
    public sealed class AppMatItem
    {
        private Guid _materialsID;

        [XmlAttribute]
        public Guid MatID
        {
            get { return _materialsID; }
            set { _materialsID = value; }
        }
    }

    /// <summary>
    /// A named material list tied to an application category, holding consumer-ordered and internal
    /// material references.
    /// </summary>
    [PersistentlySerializable]
    public sealed class MatListItem : BlockItem, IHasID, IHasName
    {
        private Guid _id;
        private string _name;
        private bool _isDefault;
        private bool _isSeals;
        private Guid _applicationCategoriesID;
        private Guid _defaultCostCategoriesID;
        private string _rootApplicationCategoryName;
        private bool _isAutoManaged;

        /// <summary>
        /// Both collections start empty and their setters turn null into empty arrays, which
        /// GetMaterialIds depends on.
        /// </summary>
        private ConsMatItem[] _consMatItemCollection = new ConsMatItem[] {};
        private InternalMatItem[] _internalMatItemCollection = new InternalMatItem[] {};

        [XmlAttribute]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [XmlAttribute]
        public bool IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }
        [XmlAttribute]
        public bool IsSeals
        {
            get { return _isSeals; }
            set { _isSeals = value; }
        }
        [XmlAttribute]
        public Guid AppCatID
        {
            get { return _applicationCategoriesID; }
            set { _applicationCategoriesID = value; }
        }
        [XmlAttribute]
        public Guid DefaultCostCategoriesID
        {
            get { return _defaultCostCategoriesID; }
            set { _defaultCostCategoriesID = value; }
        }
        [XmlAttribute]
        public string RootAppCatName
        {
            get { return _rootApplicationCategoryName; }
            set { _rootApplicationCategoryName = value; }
        }
        [XmlAttribute]
        public bool IsAutoManaged
        {
            get { return _isAutoManaged; }
            set { _isAutoManaged = value; }
        }
        public ConsMatItem[] ConsMatItemCollection
        {
            get { return _consMatItemCollection; }
            set { _consMatItemCollection = value ?? new ConsMatItem[] {}; }
        }
        public InternalMatItem[] InternalMatItemCollection
        {
            get { return _internalMatItemCollection; }
            set { _internalMatItemCollection = value ?? new InternalMatItem[] {}; }
        }

        /// <summary>
        /// Combines both collections in a set, so a material listed as both consumer and internal
        /// appears once. Guid.Empty is not removed. Example: consumer {M1, M2} and internal {M2,
        /// M3} give {M1, M2, M3}.
        /// </summary>
        public IEnumerable<Guid> GetMaterialIds()
        {
            var ids = new HashSet<Guid>(_consMatItemCollection.Select(item => item.MatID));
            ids.UnionWith(_internalMatItemCollection.Select(item => item.MatID));

            return ids;
        }
    }

    /// <summary>
    /// A material reference in a list together with its position. The Order value is stored as
    /// given; nothing here sorts by it or checks it for uniqueness.
    /// </summary>
    [PersistentlySerializable]
    public sealed class ConsMatItem
    {
        private Guid _materialsID;
        private int _order;

        [XmlAttribute]
        public Guid MatID
        {
            get { return _materialsID; }
            set { _materialsID = value; }
        }
        [XmlAttribute]
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }
    }

    [PersistentlySerializable]
    public sealed class InternalMatItem
    {
        private Guid _materialsID;

        [XmlAttribute]
        public Guid MatID
        {
            get { return _materialsID; }
            set { _materialsID = value; }
        }
    }

    /// <summary>
    /// A cost category holding dated cost sets. GetBlockMaterialIds collects the block material IDs
    /// priced across all of them.
    /// </summary>
    [PersistentlySerializable]
    public sealed class MatCostCategoryItem : BlockItem, IHasID, IHasName, IHasDescription
    {
        private Guid _id;
        private string _name;
        private string _description;
        private bool _isDefault;

        private CostEffectiveDateItem[] _costEffDateItemCollection = new CostEffectiveDateItem[] {};

        [XmlAttribute]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [XmlAttribute]
        public string Descr
        {
            get { return _description; }
            set { _description = value; }
        }
        [XmlAttribute]
        public bool IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }
        public CostEffectiveDateItem[] CostEffDateItemCollection
        {
            get { return _costEffDateItemCollection; }
            set { _costEffDateItemCollection = value ?? new CostEffectiveDateItem[] {}; }
        }
        /// <summary>
        /// Retrieves the collection of MaterialIDs used by the Cost Category.
        /// </summary>
        public IEnumerable<Guid> GetBlockMaterialIds()
        {
            // Uses a set so a block material priced on several dates, or in both cost lists, is
            // returned once.
            var ids = new HashSet<Guid>();

            foreach (CostEffectiveDateItem costEffDateItem in _costEffDateItemCollection)
            {
                // Non-stock-length and stock-length costs are both read for every effective date.
                // An empty date collection yields an empty set.
                ids.UnionWith(costEffDateItem.NSLMatCostItemCollection.Select(cost => cost.BlockMatID));
                ids.UnionWith(costEffDateItem.SLMatCostItemCollection.Select(cost => cost.BlockMatID));
            }

            return ids;
        }

    }

    /// <summary>
    /// One dated set of material costs, split into stock-length and non-stock-length cost items.
    /// </summary>
    [PersistentlySerializable]
    public sealed class CostEffectiveDateItem : IHasID
    {
        private Guid _id;
        private DateTime _effectiveDate;

        private SLMatCostItem[] _slMatCostItemCollection = new SLMatCostItem[] {};
        /// <summary>
        /// A zero-length array, the same as the {} initializers used elsewhere. The setter keeps it
        /// non-null.
        /// </summary>
        private NSLMatCostItem[] _nslMatCostItemCollection = new NSLMatCostItem[0];

        [XmlAttribute]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// DataType "date" makes XmlSerializer write only the calendar date, so any time of day is
        /// lost on a save and reload.
        /// </summary>
        [XmlAttribute(DataType = "date")]
        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { _effectiveDate = value; }
        }
        public SLMatCostItem[] SLMatCostItemCollection
        {
            get { return _slMatCostItemCollection; }
            set { _slMatCostItemCollection = value ?? new SLMatCostItem[] {}; }
        }
        public NSLMatCostItem[] NSLMatCostItemCollection
        {
            get { return _nslMatCostItemCollection; }
            set { _nslMatCostItemCollection = value ?? new NSLMatCostItem[] {}; }
        }
    }

    /// <summary>
    /// A cost entry for material bought in stock lengths, adding the length, a usage string and an
    /// over-length option string to MaterialCostItem.
    /// </summary>
    [PersistentlySerializable]
    public sealed class SLMatCostItem : MaterialCostItem
    {
        private float _stockLength;
        private string _usage;
        private string _overLengthOption;
        
        [XmlAttribute]
        public float StockLength
        {
            get { return _stockLength; }
            set { _stockLength = value; }
        }
        [XmlAttribute]
        public string Usage
        {
            get { return _usage; }
            set { _usage = value; }
        }
        [XmlAttribute]
        public string OverLengthOption
        {
            get { return _overLengthOption; }
            set { _overLengthOption = value; }
        }
    }

    /// <summary>
    /// Adds nothing to MaterialCostItem. Non-stock-length costs are told apart by type and by which
    /// collection of CostEffectiveDateItem holds them.
    /// </summary>
    [PersistentlySerializable]
    public sealed class NSLMatCostItem : MaterialCostItem
    {}

    /// <summary>
    /// A substitution category whose rules each carry an order and an active flag. IsCheckStock is
    /// a stored flag with no logic in this class.
    /// </summary>
    [PersistentlySerializable]
    public sealed class SubstitutionCategoryItem : BlockItem, IHasID
    {
        private Guid _id;
        private bool _isCheckStock;

        /// <summary>
        /// Null assignments become an empty array, so Rules is always safe to enumerate.
        /// </summary>
        private SubstitutionCategoryRuleItem[] _rules = new SubstitutionCategoryRuleItem[] {};

        [XmlAttribute]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlAttribute]
        public bool IsCheckStock
        {
            get { return _isCheckStock; }
            set { _isCheckStock = value; }
        }
        public SubstitutionCategoryRuleItem[] Rules
        {
            get { return _rules; }
            set { _rules = value ?? new SubstitutionCategoryRuleItem[] {}; }
        }
    }

    /// <summary>
    /// A substitution rule identified by ID. Order and IsActive are plain stored values with no
    /// checks here.
    /// </summary>
    [PersistentlySerializable]
    public sealed class SubstitutionCategoryRuleItem : IHasID
    {
        private Guid _id;
        private int _order;
        private bool _isActive;

        [XmlAttribute]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlAttribute]
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }
        [XmlAttribute]
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }
    }

    /// <summary>
    /// A block entry that links a consider-list ID to an engineering list code string.
    /// </summary>
    [PersistentlySerializable]
    public sealed class EngConsListItem : BlockItem
    {
        private Guid _considerListsId;
        private string _engineeringListCode;

        [XmlAttribute]
        public Guid ConsListId
        {
            get { return _considerListsId; }
            set { _considerListsId = value; }
        }
        [XmlAttribute]
        public string EngListCode
        {
            get { return _engineeringListCode; }
            set { _engineeringListCode = value; }
        }
    }

    /// <summary>
    /// Base for the wastage rule kinds. KnownType names the subclasses for DataContractSerializer;
    /// XmlSerializer does not read KnownType.
    /// </summary>
    [PersistentlySerializable]
    [KnownType(typeof(LengthWastageRuleItem))]
    [KnownType(typeof(QuantityWastageRuleItem))]
    [KnownType(typeof(CostWastageRuleItem))]
    public abstract class WastageRuleItem : IHasID
    {
        private Guid _id;

        [XmlAttribute]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
    }

    /// <summary>
    /// A length-based wastage rule scoped by entity sub-group, member type, application category
    /// and material category. It holds a maximum length and type/value pairs for wastage, stock and
    /// cost.
    /// </summary>
    [PersistentlySerializable]
    public sealed class LengthWastageRuleItem : WastageRuleItem, IHasApplicationCategoriesID, IHasMaterialCategoriesID
    {
        private Guid _entityTypeSubGroupId;
        private int _entityMemberType;
        private Guid _applicationCategoriesId;
        private Guid _materialCategoriesId;
        private float _maxLength;
        /// <summary>
        /// The type fields are plain ints with no mapping here. Each is stored and serialized
        /// exactly as set.
        /// </summary>
        private int _wastageType;
        private float _wastageValue;
        private int _stockType;
        private float _stockValue;
        private int _costType;

        [XmlAttribute]
        public Guid EntityTypeSubGroupID
        {
            get { return _entityTypeSubGroupId; }
            set { _entityTypeSubGroupId = value; }
        }
        [XmlAttribute]
        public int EntityMemberType
        {
            get { return _entityMemberType; }
            set { _entityMemberType = value; }
        }
        [XmlAttribute]
        public Guid ApplicationCategoriesID
        {
            get { return _applicationCategoriesId; }
            set { _applicationCategoriesId = value; }
        }
        [XmlAttribute]
        public Guid MaterialCategoriesID
        {
            get { return _materialCategoriesId; }
            set { _materialCategoriesId = value; }
        }
        [XmlAttribute]
        public float MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }
        [XmlAttribute]
        public int WastageType
        {
            get { return _wastageType; }
            set { _wastageType = value; }
        }
        [XmlAttribute]
        public float WastageValue
        {
            get { return _wastageValue; }
            set { _wastageValue = value; }
        }
        [XmlAttribute]
        public int StockType
        {
            get { return _stockType; }
            set { _stockType = value; }
        }
        [XmlAttribute]
        public float StockValue
        {
            get { return _stockValue; }
            set { _stockValue = value; }
        }
        [XmlAttribute]
        public int CostType
        {
            get { return _costType; }
            set { _costType = value; }
        }
    }
}
