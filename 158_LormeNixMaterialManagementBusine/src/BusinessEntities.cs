/*
 * Defines plain data holders for material records whose scalar properties map to XML attributes,
 * so an XmlSerializer writes each one as an attribute and each array property as a nested element.
 * The types connect only through Guid values: MatCatPropertyItem pairs a category Guid with a
 * property-list Guid, MatPropertyValueItem pairs a property-list Guid with a material Guid and a
 * formula Guid, and MatCompositeConfigurationItem holds MapItem Guid pairs plus a Guid array.
 * Every setter stores its value directly and checks nothing. Array properties never return null,
 * because their initializers and setters put an empty array in place of null.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using LormeNix.Materials.Common;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    // Materials: buildup related types.
    [PersistentlySerializable]
    public abstract class BlockItem : MaterialDataSets.IBlockItem
    {
        /// <summary>
        /// Guid.Empty is also a Guid field's default, so this initializer only makes the starting
        /// state explicit.
        /// </summary>
        private Guid  _configurationBlocksId = Guid.Empty;

        [XmlAttribute]
        public Guid  BlocksID { get { return _configurationBlocksId; } set { _configurationBlocksId = value; } }

        #region Constructors -
        /// <summary>
        /// Protected on an abstract class, so instances exist only through derived types, and those
        /// types need their own parameterless constructor for XmlSerializer to create them.
        /// </summary>
        protected BlockItem() 
        { 
        }
        #endregion
    }

    // This type encapsulates a single part code value.
    [PersistentlySerializable]
    public sealed class PartCodeItem : MaterialDataSets.IHasID
    {
        #region Public Properties -

        /// <summary>
        /// Like every scalar property in these types, the ID is written as an attribute named after
        /// the property, and it stays Guid.Empty until something assigns it.
        /// </summary>
        [XmlAttribute]
        public Guid  ID
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute]
        public string  Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute]
        public Guid  MaterialId
        {
            get { return _materialId; }
            set { _materialId = value; }
        }

        /// <summary>
        /// Float with no range check, so zero or negative stock lengths are stored and serialized
        /// unchanged.
        /// </summary>
        [XmlAttribute]
        public float  StockLen
        {
            get { return _stockLen; }
            set { _stockLen = value; }
        }

        /// <summary>
        /// Usage and Level are raw ints; nothing here limits their range or links them to other
        /// records.
        /// </summary>
        [XmlAttribute]
        public int  Usage
        {
            get { return _usage; }
            set { _usage = value; }
        }

        [XmlAttribute]
        public int  Level
        {
            get { return _level; }
            set { _level = value; }
        }

        [XmlAttribute]
        public Guid  InventoryUnitId
        {
            get { return _inventoryUnitId; }
            set { _inventoryUnitId = value; }
        }

        /// <summary>
        /// Defaults to false, which XmlSerializer writes as "false" in the element's attributes.
        /// </summary>
        [XmlAttribute]
        public bool  IsSpecialOrder
        {
            get { return _isSpecialOrder; }
            set { _isSpecialOrder = value; }
        }
        #endregion

        #region Private Fields -
        /// <summary>
        /// Until set, these fields hold their language defaults: Guid.Empty, a null name, zero
        /// numbers and false.
        /// </summary>
        private Guid   _id;
        private string _name;
        private Guid   _materialId;
        private float  _stockLen;
        private int    _usage;
        private int    _level;
        private Guid   _inventoryUnitId;
        private bool   _isSpecialOrder;
        #endregion

        #region Constructors -
        /// <summary>
        /// Native constructor.
        /// </summary>
        public PartCodeItem()
        {
        }
        #endregion
    }

    /// <summary>
    /// Declares no constructor, so the compiler supplies the public parameterless one that
    /// XmlSerializer needs.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMPropertyItem : MaterialDataSets.IHasID, MaterialDataSets.IHasName, 
                                                                   MaterialDataSets.IHasDescription
    {
        [XmlAttribute]
        public Guid  ID
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute]
        public string  Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The XML attribute takes the property name Descr, while the value is kept in
        /// _description.
        /// </summary>
        [XmlAttribute]
        public string  Descr
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// PropertyDataType and MeasurementType are stored as plain ints; no check ties them to any
        /// defined set of codes.
        /// </summary>
        [XmlAttribute]
        public int  PropertyDataType
        {
            get { return _propertyDataType; }
            set { _propertyDataType = value; }
        }

        [XmlAttribute]
        public int  MeasurementType
        {
            get { return _measurementType; }
            set { _measurementType = value; }
        }

        [XmlAttribute]
        public string  EnumType
        {
            get { return _enumType; }
            set { _enumType = value; }
        }

        #region Private Fields -

        private Guid   _id;
        private string _name;
        private string _description;
        private int    _propertyDataType;
        private int    _measurementType;
        private string _enumType;

        #endregion
    }

    /// <summary>
    /// Holds a category's scalar attributes together with its category-to-property-list links.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMCategoryItem : MaterialDataSets.IHasID, MaterialDataSets.IHasName, 
                                          MaterialDataSets.IHasDescription
    {
        #region Public Properties -

        [XmlAttribute]
        public Guid  ID
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute]
        public string  Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute]
        public string  Descr
        {
            get { return _description; }
            set { _description = value; }
        }

        [XmlAttribute]
        public string  Shape 
        { 
            get { return _shape; }
            set { _shape = value; }
        }

        [XmlAttribute]
        public bool  IsStockLength 
        { 
            get { return _isStockLength; }
            set { _isStockLength = value; }
        }

        [XmlAttribute]
        public bool  IsLormenixDefined 
        { 
            get { return _isLormenixDefined; }
            set { _isLormenixDefined = value; }
        }

        [XmlAttribute]
        public string  UnitBaseType 
        { 
            get { return _unitBaseType; }
            set { _unitBaseType = value; }
        }

        /// <summary>
        /// Without XmlAttribute, XmlSerializer writes this array as a child element with one
        /// element per item. A null assignment stores an empty array instead, and any other array
        /// is kept by reference, so later changes to the caller's array show through here.
        /// </summary>
        public MatCatPropertyItem[]  MatCatPropertyItemCollection 
        { 
            get { return _materialCategoryPropertyItemCollection; }
            set { _materialCategoryPropertyItemCollection = (value ?? new MatCatPropertyItem[0]); }
        }

        #endregion

        #region Private Fields -
        private Guid    _id;
        private string  _name;
        private string  _description;
        private string  _shape;
        private bool    _isStockLength;
        private bool    _isLormenixDefined;
        private string  _unitBaseType;

        /// <summary>
        /// Starting with an empty array means the getter returns a non-null value even when the
        /// property is never assigned.
        /// </summary>
        private MatCatPropertyItem[]  _materialCategoryPropertyItemCollection = new MatCatPropertyItem[0];
        #endregion
    }

    /// <summary>
    /// Joins a category Guid to a property-list Guid, with an int display unit code. It has no ID
    /// of its own, and nothing stops the same pair from appearing twice in one collection.
    /// </summary>
    [PersistentlySerializable]
    public sealed class MatCatPropertyItem
    {
        [XmlAttribute]
        public Guid  MatCatID
        {
            get { return _materialCategoriesID; }
            set { _materialCategoriesID = value; }
        }

        [XmlAttribute]
        public Guid  MatPropertyListsID
        {
            get { return _materialPropertyListsID; }
            set { _materialPropertyListsID = value; }
        }

        [XmlAttribute]
        public int  DisplayUnitType
        {
            get { return _displayUnitType; }
            set { _displayUnitType = value; }
        }

        #region Private Fields -
        private Guid  _materialCategoriesID;
        private Guid  _materialPropertyListsID;
        private int   _displayUnitType;
        #endregion
    }

    /// <summary>
    /// FormulaID stays Guid.Empty when no formula is attached; UDMItemType's formula methods skip
    /// Empty IDs.
    /// </summary>
    [PersistentlySerializable]
    public sealed class MatPropertyValueItem
    {
        [XmlAttribute]
        public Guid  MatPropertyListsID
        {
            get { return _materialPropertyListsID; }
            set { _materialPropertyListsID = value; }
        }

        [XmlAttribute]
        public Guid  MatID
        {
            get { return _materialID; }
            set { _materialID = value; }
        }

        [XmlAttribute]
        public string  Value
        {
            get { return _value; }
            set { _value = value; }
        }

        [XmlAttribute]
        public bool  IsConsumerModifiable
        {
            get { return _isConsumerModifiable; }
            set { _isConsumerModifiable = value; }
        }

        [XmlAttribute]
        public Guid  FormulaID
        {
            get { return _formulaID; }
            set { _formulaID = value; }
        }

        #region Private Fields -

        private Guid    _materialPropertyListsID;
        private Guid    _materialID;
        private string  _value;
        private bool    _isConsumerModifiable;
        private Guid    _formulaID;

        #endregion
    }

    /// <summary>
    /// Links an owning material Guid to a member material Guid or category Guid, with a fixed
    /// Quantity and Length and optional formula Guids for each.
    /// </summary>
    [PersistentlySerializable]
    public sealed class MatCompositeMemberItem : MaterialDataSets.IHasID
    {
        [XmlAttribute]
        public Guid  ID
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute]
        public Guid  OwnerMaterialID
        {
            get { return _ownerMaterialId; }
            set { _ownerMaterialId = value; }
        }

        [XmlAttribute]
        public Guid  MatID
        {
            get { return _materialId; }
            set { _materialId = value; }
        }

        [XmlAttribute]
        public Guid  CategoryID
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        [XmlAttribute]
        public string  Label
        {
            get { return _label; }
            set { _label = value; }
        }

        [XmlAttribute]
        public int  Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        [XmlAttribute]
        public Guid  QuantityFormulaID
        {
            get { return _quantityFormulaId; }
            set { _quantityFormulaId = value; }
        }

        [XmlAttribute]
        public float  Length
        {
            get { return _length; }
            set { _length = value; }
        }

        [XmlAttribute]
        public Guid  LengthFormulaID
        {
            get { return _lengthFormulaId; }
            set { _lengthFormulaId = value; }
        }

        #region Private Fields -
        private Guid    _id;
        private Guid    _ownerMaterialId;
        private Guid    _materialId;
        private Guid    _categoryId;
        private string  _label;
        /// <summary>
        /// Unlike the other numeric fields this starts at 1, so a member read from XML that has no
        /// Quantity attribute counts once, not zero times.
        /// </summary>
        private int     _quantity = 1;
        private float   _length;
        private Guid    _quantityFormulaId;
        private Guid    _lengthFormulaId;
        #endregion
    }

    /// <summary>
    /// Ties one material Guid to a list of Guid key/value pairs and an array of Guids.
    /// </summary>
    [PersistentlySerializable]
    public sealed class MatCompositeConfigurationItem : MaterialDataSets.IHasID
    {
        [XmlAttribute]
        public Guid  ID
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute]
        public Guid  MatID
        {
            get { return _materialId; }
            set { _materialId = value; }
        }

        /// <summary>
        /// Stored as an array of MapItem rather than a dictionary, so duplicate keys are kept in
        /// order and not merged; null becomes an empty array.
        /// </summary>
        public MapItem[]  ConfigurationCategoryIdItemIdMap
        {
            get { return _configurationCategoryIdItemIdMap; }
            set { _configurationCategoryIdItemIdMap = (value ?? new MapItem[0]); }
        }

        public Guid[]  CompositeMemberItemIds
        {
            get { return _compositeMemberItemIds; }
            set { _compositeMemberItemIds = (value ?? new Guid[0]); }
        }

        #region Private Fields -
        private Guid   _id;
        private Guid   _materialId;

        private MapItem[]  _configurationCategoryIdItemIdMap = new MapItem[0];
        private Guid[]     _compositeMemberItemIds = new Guid[0];
        #endregion
    }

    /// <summary>
    /// A single Guid-to-Guid pair. XmlSerializer cannot serialize IDictionary types directly, but
    /// it can serialize arrays of this class as key/value lists.
    /// </summary>
    [PersistentlySerializable]
    public sealed class MapItem
    {
        [XmlAttribute]
        public Guid  Key
        {
            get { return _key; }
            set { _key = value; }
        }

        [XmlAttribute]
        public Guid  Value
        {
            get { return _value; }
            set { _value = value; }
        }

        // Members.
        private Guid  _key;
        private Guid  _value;
    }
}
