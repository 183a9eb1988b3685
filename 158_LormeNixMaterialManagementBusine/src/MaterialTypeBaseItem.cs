/*
 * Defines a class hierarchy of material items. UDMItemType holds the identity, the category Guid,
 * an obsolete flag and an array of MatPropertyValueItem, and each derived class adds the
 * dimension, mass, grade and treatment attributes of one kind of item. The two formula methods of
 * UDMItemType work on each property value's FormulaID: one lists the distinct non-empty IDs, and
 * the other rewrites them in place through a Guid map. GetAssociatedMaterialIds is virtual and
 * returns nothing at this level, and no class in this file overrides any member.
 * UDMRectangularItemBase is the abstract base of UDMRectangularItem, which UDMLumberItem and
 * UDMRectangularEWPItem extend, and UDMIShapeEWPItem extends UDMIShapeItem; every other kind
 * derives directly from UDMItemType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using LormeNix.Materials.Common;
using LormeNix.Common;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// The class is not abstract, so a bare UDMItemType can be created and serialized. Each
    /// construction assigns a fresh Guid to its ID.
    /// </summary>
    [PersistentlySerializable]
    public class UDMItemType : MaterialDataSets.IUserDefinedMaterialItem, MaterialDataSets.IHasID, 
                               MaterialDataSets.IHasName, MaterialDataSets.IHasDescription
    {
        /// <summary>
        /// Serialized as a child element because it has no XmlAttribute; null becomes an empty
        /// array. The array and its items are held by reference, so UpdateAssociatedFormulaIds
        /// changes items that other holders of the same objects also see.
        /// </summary>
        public MatPropertyValueItem[] MaterialPropertyValueCollection 
        { 
            get { return _materialPropertyValueCollection; }
            set { _materialPropertyValueCollection = (value ?? new MatPropertyValueItem[0]); }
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

        /// <summary>
        /// Raw int; nothing here checks it against the runtime class, so a UDMSheetItem can carry
        /// any MatType value.
        /// </summary>
        [XmlAttribute]
        public int MatType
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
        /// XmlIgnore keeps this flag out of the XML, so every item read back starts with IsObsolete
        /// false, whatever value it had when it was written.
        /// </summary>
        [XmlIgnore]
        public bool IsObsolete
        {
            get { return _isObsolete; }
            set { _isObsolete = value; }
        }

        /// <summary>
        /// Returns an empty sequence at this level whatever getFullDependencies is, so only an
        /// override can make the flag matter.
        /// </summary>
        public virtual IEnumerable<Guid>  GetAssociatedMaterialIds(bool getFullDependencies) { return Enumerable.Empty<Guid>(); }

        /// <summary>
        /// The source array is taken when the method is called, but each FormulaID is read only
        /// when the result is enumerated, so edits made in between show up. Example: FormulaIDs A,
        /// Empty, A, B give A, Empty, B after Distinct and then A, B after the Where filter, in
        /// order of first appearance.
        /// </summary>
        public virtual IEnumerable<Guid>  GetAssociatedFormulaIds()
        {
            return _materialPropertyValueCollection.Select(item => item.FormulaID).Distinct().Where(id => (id != Guid.Empty));
        }

        public virtual void  UpdateAssociatedFormulaIds(IDictionary<Guid,Guid> idMap)
        {
            // Check arguments.
            if (idMap == null)
                throw new ArgumentNullException("idMap");

            // Rewrites the items in place in one pass, so mappings are not chained. With map
            // {A→C}, items A, B, Empty become C, B, Empty. With map {A→B, B→C}, an item holding A
            // becomes B, not C.
            foreach (var property in _materialPropertyValueCollection)
            {
                Guid id;

                // Empty IDs are tested first, so an unset formula stays Empty even if the map has
                // Guid.Empty as a key. IDs missing from the map are left unchanged.
                if ((property.FormulaID != Guid.Empty) && idMap.TryGetValue(property.FormulaID, out id))
                    property.FormulaID = id;
            }
        }

        private string  _name;
        private string  _description;
        private int     _materialType;
        private Guid    _materialCategoriesID;
        private bool    _isObsolete;

        private MatPropertyValueItem[]  _materialPropertyValueCollection = new MatPropertyValueItem[0];
        /// <summary>
        /// This initializer also runs when XmlSerializer creates an instance. XML with no ID
        /// attribute therefore gives the item a new Guid, and reading that XML twice gives two
        /// different IDs.
        /// </summary>
        private Guid    _id = Guid.NewGuid();
    }

    /// <summary>
    /// Diameter, Length and Weight are independent floats with no unit or range stated, and all
    /// start at zero.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMFastenerItem : UDMItemType
    {
        [XmlAttribute]
        public float Diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }

        [XmlAttribute]
        public float Length
        {
            get { return _length; }
            set { _length = value; }
        }

        [XmlAttribute]
        public float Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        private float _diameter;
        private float _length;
        private float _weight;
    }

    /// <summary>
    /// Coverage is stored as its own value and is not computed from Width, Length or Depth, so it
    /// can disagree with them.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMInsulationItem : UDMItemType
    {
        [XmlAttribute]
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [XmlAttribute]
        public float Length
        {
            get { return _length; }
            set { _length = value; }
        }

        [XmlAttribute]
        public float MassPerUnitArea
        {
            get { return _massPerUnitArea; }
            set { _massPerUnitArea = value; }
        }

        [XmlAttribute]
        public float Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        [XmlAttribute]
        public float Coverage
        {
            get { return _coverage; }
            set { _coverage = value; }
        }

        private float _width;
        private float _length;
        private float _massPerUnitArea;
        private float _depth;
        private float _coverage;
    }

    /// <summary>
    /// Area is stored separately and not derived: setting Width 4 and Length 8 leaves Area at
    /// whatever was last assigned, zero by default.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMSheetItem : UDMItemType
    {
        [XmlAttribute]
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [XmlAttribute]
        public float Length
        {
            get { return _length; }
            set { _length = value; }
        }

        [XmlAttribute]
        public float MassPerUnitArea
        {
            get { return _massPerUnitArea; }
            set { _massPerUnitArea = value; }
        }

        [XmlAttribute]
        public float Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        [XmlAttribute]
        public float Area
        {
            get { return _area; }
            set { _area = value; }
        }

        [XmlAttribute]
        public string Grade
        {
            get { return _grade; }
            set { _grade = value; }
        }

        [XmlAttribute]
        public string ProductType
        {
            get { return _productType; }
            set { _productType = value; }
        }

        private float  _width;
        private float  _length;
        private float  _massPerUnitArea;
        private float  _depth;
        private float  _area;
        private string _grade;
        private string _productType;
    }

    /// <summary>
    /// Abstract with a protected constructor, so it only carries the shared rectangular section
    /// fields for UDMRectangularItem and the classes below it.
    /// </summary>
    [PersistentlySerializable]
    public abstract class UDMRectangularItemBase : UDMItemType
    {
        #region Public Properties - UDMRectangularItemBase

        [XmlAttribute]
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [XmlAttribute]
        public float Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        /// <summary>
        /// The property is MassPerLength in code, but its XML attribute is named Density. Renaming
        /// the property does not change the XML, and existing XML must use Density.
        /// </summary>
        [XmlAttribute("Density")]
        public float MassPerLength
        {
            get { return _massPerLength; }
            set { _massPerLength = value; }
        }

        [XmlAttribute]
        public string Grade
        {
            get { return _grade; }
            set { _grade = value; }
        }


        [XmlAttribute]
        public string Treatment
        {
            get { return _treatment; }
            set { _treatment = value; }
        }

        [XmlAttribute]
        public string Condition
        {
            get { return _condition; }
            set { _condition = value; }
        }

        [XmlAttribute]
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// Raw int with no range check.
        /// </summary>
        [XmlAttribute]
        public int DesignUsage
        {
            get { return _designUsage; }
            set { _designUsage = value; }
        }

        [XmlAttribute]
        public float MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        /// <summary>
        /// Defaults to false, so items read from XML without this attribute cannot be rotated.
        /// </summary>
        [XmlAttribute]
        public bool CanBeRotated
        {
            get { return _canBeRotated; }
            set { _canBeRotated = value; }
        }
        #endregion

        #region Private Fields -
        private float  _width;
        private float  _depth;
        private string _grade;
        private float  _massPerLength;
        private string _treatment;
        private string _condition;
        private string _size;
        private int    _designUsage;
        private float  _maxLength;
        private bool   _canBeRotated;
        #endregion

        #region Constructors -
        /// <summary>
        /// Native constructor.
        /// </summary>
        protected UDMRectangularItemBase()
        {
        }
        #endregion
    }

    /// <summary>
    /// Concrete and unsealed. Its nominal sizes are stored apart from the inherited Width and Depth
    /// and are not kept in step with them.
    /// </summary>
    [PersistentlySerializable]
    public class UDMRectangularItem : UDMRectangularItemBase
    {
        [XmlAttribute]
        public float NominalWidth
        {
            get { return _nominalWidth; }
            set { _nominalWidth = value; }
        }

        [XmlAttribute]
        public float NominalDepth
        {
            get { return _nominalDepth; }
            set { _nominalDepth = value; }
        }

        private float _nominalWidth;
        private float _nominalDepth;
    }

    /// <summary>
    /// Adds species fields and design dimensions that fall back to the actual section size when
    /// they have not been set.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMLumberItem : UDMRectangularItem
    {
        [XmlAttribute]
        public string SpeciesLongName
        {
            get { return _speciesLongName; }
            set { _speciesLongName = value; }
        }

        [XmlAttribute]
        public string Species
        {
            get { return _species; }
            set { _species = value; }
        }

        /// <summary>
        /// Any negative stored value makes the getter return Width. Unset (-1) with Width 3.5 gives
        /// 3.5, while a set value of 3.0 or even 0 is returned as it is. XmlSerializer writes the
        /// resolved value, so an item read back holds a fixed number and no longer follows later
        /// changes to Width.
        /// </summary>
        [XmlAttribute]
        public float DesignWidth
        {   
            get 
            { 
                if(_designWidth < 0)
                    return Width;
                return _designWidth; 
            }
            set { _designWidth = value; }
        }

        /// <summary>
        /// Same fallback as DesignWidth, using Depth.
        /// </summary>
        [XmlAttribute]
        public float DesignDepth
        {
            get 
            { 
                if(_designDepth < 0)
                    return Depth;
                return _designDepth; 
            }
            set { _designDepth = value; }
        }

        private string _speciesLongName;
        private string _species;
        /// <summary>
        /// -1 marks the field as unset. Assigning any negative number brings back the fallback to
        /// Width or Depth.
        /// </summary>
        private float  _designWidth = -1f;
        private float  _designDepth = -1f;
    }

    /// <summary>
    /// Declares its own Species, separate from UDMLumberItem's, because the two classes share no
    /// base that defines it.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMRectangularEWPItem : UDMRectangularItem
    {
        [XmlAttribute]
        public string Species
        {
            get { return _species; }
            set { _species = value; }
        }

        [XmlAttribute]
        public string Series
        {
            get { return _series; }
            set { _series = value; }
        }

        private string _species;
        private string _series;
    }

    /// <summary>
    /// Unsealed so that UDMIShapeEWPItem can add a Series field. An instance of the subclass still
    /// passes a type check for UDMIShapeItem.
    /// </summary>
    [PersistentlySerializable]
    public class UDMIShapeItem : UDMItemType
    {
        [XmlAttribute]
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [XmlAttribute]
        public float Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        [XmlAttribute]
        public float MassPerUnitLength
        {
            get { return _massPerUnitLength; }
            set { _massPerUnitLength = value; }
        }

        [XmlAttribute]
        public string Grade
        {
            get { return _grade; }
            set { _grade = value; }
        }

        [XmlAttribute]
        public float FlangeDepth
        {
            get { return _flangeDepth; }
            set { _flangeDepth = value; }
        }

        [XmlAttribute]
        public float WebThickness
        {
            get { return _webThickness; }
            set { _webThickness = value; }
        }

        [XmlAttribute]
        public string Treatment
        {
            get { return _treatment; }
            set { _treatment = value; }
        }

        [XmlAttribute]
        public float MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        private float  _width;
        private float  _depth;
        private float  _massPerUnitLength;
        private string _grade;
        private float  _flangeDepth;
        private float  _webThickness;
        private string _treatment;
        private float  _maxLength;
    }

    [PersistentlySerializable]
    public sealed class UDMIShapeEWPItem : UDMIShapeItem
    {
        [XmlAttribute]
        public string Series
        {
            get { return _series; }
            set { _series = value; }
        }

        private string _series;
    }

    /// <summary>
    /// Has the same members as UDMIShapeItem but does not derive from it, so code that tests for
    /// UDMIShapeItem does not match a UDMCShapeItem.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMCShapeItem : UDMItemType
    {
        [XmlAttribute]
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [XmlAttribute]
        public float Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        [XmlAttribute]
        public float MassPerUnitLength
        {
            get { return _massPerUnitLength; }
            set { _massPerUnitLength = value; }
        }

        [XmlAttribute]
        public string Grade
        {
            get { return _grade; }
            set { _grade = value; }
        }

        [XmlAttribute]
        public float FlangeDepth
        {
            get { return _flangeDepth; }
            set { _flangeDepth = value; }
        }

        [XmlAttribute]
        public float WebThickness
        {
            get { return _webThickness; }
            set { _webThickness = value; }
        }

        [XmlAttribute]
        public string Treatment
        {
            get { return _treatment; }
            set { _treatment = value; }
        }

        [XmlAttribute]
        public float MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        private float  _width;
        private float  _depth;
        private float  _massPerUnitLength;
        private string _grade;
        private float  _flangeDepth;
        private float  _webThickness;
        private string _treatment;
        private float  _maxLength;
    }

    /// <summary>
    /// Also repeats the UDMIShapeItem members without inheriting them, so each of the three shape
    /// classes must be changed on its own.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMTShapeItem : UDMItemType
    {
        [XmlAttribute]
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [XmlAttribute]
        public float Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        [XmlAttribute]
        public float MassPerUnitLength
        {
            get { return _massPerUnitLength; }
            set { _massPerUnitLength = value; }
        }

        [XmlAttribute]
        public string Grade
        {
            get { return _grade; }
            set { _grade = value; }
        }

        [XmlAttribute]
        public float FlangeDepth
        {
            get { return _flangeDepth; }
            set { _flangeDepth = value; }
        }

        [XmlAttribute]
        public float WebThickness
        {
            get { return _webThickness; }
            set { _webThickness = value; }
        }

        [XmlAttribute]
        public string Treatment
        {
            get { return _treatment; }
            set { _treatment = value; }
        }

        [XmlAttribute]
        public float MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        private float  _width;
        private float  _depth;
        private float  _massPerUnitLength;
        private string _grade;
        private float  _flangeDepth;
        private float  _webThickness;
        private string _treatment;
        private float  _maxLength;
    }


    /// <summary>
    /// Shape is a raw int. Length, Width, Depth and Diameter are all kept whatever Shape holds, and
    /// setting one of them does not clear the others.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMReceptacleItem : UDMItemType
    {
        [XmlAttribute]
        public int Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        [XmlAttribute]
        public float Length
        {
            get { return _length; }
            set { _length = value; }
        }

        [XmlAttribute]
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [XmlAttribute]
        public float Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        [XmlAttribute]
        public float Diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }

        [XmlAttribute]
        public float Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        private int   _shape;
        private float _length;
        private float _width;
        private float _depth;
        private float _diameter;
        private float _weight;
    }

    /// <summary>
    /// A smaller section type with Width, Depth, MassPerUnitLength and Grade, but with no Treatment
    /// or MaxLength.
    /// </summary>
    [PersistentlySerializable]
    public sealed class UDMStripItem : UDMItemType
    {
        [XmlAttribute]
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [XmlAttribute]
        public float Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        [XmlAttribute]
        public float MassPerUnitLength
        {
            get { return _massPerUnitLength; }
            set { _massPerUnitLength = value; }
        }

        [XmlAttribute]
        public string Grade
        {
            get { return _grade; }
            set { _grade = value; }
        }

        private float  _width;
        private float  _depth;
        private float  _massPerUnitLength;
        private string _grade;
    }
}
