/*
 * Defines the abstract base for material entities, plus two small XML-serializable classes holding
 * a material's type, name, legacy ID and property values. Each material keeps its name, alias,
 * description, category, image reference and flags, and changes to them go through the inherited
 * Set helper. Subclasses pass stored values through the full constructor and report their own
 * MaterialClassType. A MaterialKey pairs the category ID with the entity ID; it is rebuilt when
 * the category changes and again on read whenever it is missing or no longer matches the current
 * ID.
 */
#region

using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Xml;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common.MMS35;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Utilities.Extensions;
using System.Drawing;

#endregion

namespace LormeNix.MaterialManagement.BusinessEntities
{
  /// <summary>
  /// Pairs one material property ID with its value, written as XML attributes for serialization.
  /// </summary>
  [Serializable]
  public class MaterialPropertyValueXMLData
  {
    [System.Xml.Serialization.XmlAttribute]
    public Guid MaterialPropertiesID { get; set; }
    [System.Xml.Serialization.XmlAttribute]
    public string Value { get; set; }
  }

  /// <summary>
  /// Flat XML form of a material: its properties go inside a "Properties" element, and the type,
  /// name and legacy ID become attributes.
  /// </summary>
  [Serializable]
  public class MaterialXMLData
  {
    [System.Xml.Serialization.XmlArray(ElementName = "Properties")]
    public MaterialPropertyValueXMLData[] Properties { get; set; }
    [System.Xml.Serialization.XmlAttribute]
    public int MaterialType { get; set; }
    [System.Xml.Serialization.XmlAttribute]
    public string Name { get; set; }
    [System.Xml.Serialization.XmlAttribute]
    public string LegacyID { get; set; }
  }

  [Serializable]
  [IncludeInOutputGroup("material")]
  public abstract class Material : CacheableEntity, IMaterial, IMaterialProduct {

    #region Constructor

    /// <summary>
    /// Leaves the IDs at their defaults but sets every string field to empty, so the string getters
    /// never start out null.
    /// </summary>
    protected Material()
    {
      _name = string.Empty;
      _description = string.Empty;
      _alias = string.Empty;
      _xmlExtension = string.Empty;
      _materialKey = MaterialKey.Empty;
    }

    /// <summary>
    /// Called by subclasses with values already loaded from storage; the values are stored
    /// directly, without trimming or change notification.
    /// </summary>
    protected Material(Guid materialsID, Guid materialCategoriesID, string name, string description, string alias, string extension, Guid? imagesID, object image, bool isComposite, bool isUserDefined, bool isObsolete, SqlBinary timeStamp)
      : base(materialsID)
    {
      _id = materialsID;
      _materialCategoriesId = materialCategoriesID;
      // The key is built only after both IDs are assigned, because it combines them.
      _materialKey = new MaterialKey(_materialCategoriesId, _id);
      _name = name;
      _description = description;
      _alias = alias;
      _isComposite = isComposite;
      _isUserDefined = isUserDefined;
      _isObsolete = isObsolete;
      _xmlExtension = extension;
      _imagesID = imagesID;
      _image = image;
      TimeStamp = timeStamp;
    }

    #endregion Constructors

    #region Public Properties

    [ExcludeFromOutput]
    public Guid? ImagesID
    {
      get { return _imagesID; }
      protected set { Set(ref _imagesID, value, "ImagesID"); }
    }

    [ExcludeFromOutput]
    public object Image
    {
      get { return _image; }
      internal set
      {
        // A new ImagesID is generated only when Set reports a change, so setting the same image
        // again keeps the current ID; clearing the image sets ImagesID to null.
        if (Set(ref _image, value))
        {
          ImagesID = _image != null ? (Guid?)Guid.NewGuid() : null;
        }
      }
    }

    [ExcludeFromOutput]
    public string Name
    {
      // The alias takes precedence unless it is null, empty or whitespace, so an alias of "  "
      // falls back to the original name.
      get
      {
        if(!string.IsNullOrWhiteSpace(_alias))
        {
          return _alias;
        }
        else
        {
          return _name;
        }
      }
    }
    /// <summary>
    /// Property-name string for the alias-aware Name property.
    /// </summary>
    public static readonly string NameProperty = "Name";

    public string Description
    {
      get { return _description; }
      // Null becomes empty and other values are trimmed, which keeps the field non-null for
      // callers.
      set { Set(ref _description, (value == null) ? string.Empty : value.Trim()); }
    }

    /// <summary>
    /// The stored name goes to output under "name", while the alias-resolved Name is excluded.
    /// </summary>
    [IncludeInOutput(null, "name")]
    public string OriginalName
    {
      get { return _name; }
      set { Set(ref _name, (value == null) ? string.Empty : value.Trim()); }
    }

    [ExcludeFromOutput]
    public string Alias
    {
      get { return _alias; }
      set { Set(ref _alias, (value == null) ? string.Empty : value.Trim()); }
    }


    [ExcludeFromOutput]
    public virtual string XmlExtension
    {
      get { return _xmlExtension; }
      internal set { Set(ref _xmlExtension, (value == null) ? string.Empty : value.Trim()); }
    }

    public bool IsUserdefined
    {
      get { return _isUserDefined; }
    }

    public virtual bool IsComposite
    {
      get { return _isComposite; }
    }

    public bool IsObsolete
    {
      get { return _isObsolete; }
      set { Set(ref _isObsolete, value); }
    }

    /// <summary>
    /// Gets the type of the material.
    /// </summary>
    /// <remarks>Each material class will provide they associated material type</remarks>
    [IncludeInOutput(null, "materialType")]
    public abstract MaterialClassType MaterialClassType
    {
      get;
    }

    [IncludeInOutput("materialCategory", "id", false)]
    public Guid MaterialCategoriesId
    {
      internal set
      {
        // Rebuilds the key only when the value actually changed, so the key always matches the
        // current category.
        if (Set(ref _materialCategoriesId, value))
        {
          _materialKey = new MaterialKey(_materialCategoriesId, _id);
        }
      }
      get { return _materialCategoriesId; }
    }

    [IncludeInOutput("materialCategory", "name", false)]
    public string MaterialCategoriesName
    {
      internal set
      {
        // Assigned directly rather than through Set, so this change raises no notification and
        // carries no null handling.
        _materialCategoriesName = value;
      }
      get { return _materialCategoriesName; }
    }

    [ExcludeFromOutput]
    public MaterialKey Key
    {
      get
      {
        // The key field is not serialized and _id can be reassigned by subclasses, so a null or
        // stale key is recreated here before it is returned.
        if (_materialKey == null || _materialKey.EntityID != _id)
        {
          _materialKey = new MaterialKey(_materialCategoriesId, _id);
        }
        return _materialKey;
      }
    }

    [ExcludeFromOutput]
    public virtual MaterialKey MaterialKey
    {
      get
      {
        // Virtual so that a subclass can supply a different key, while Key itself stays
        // non-virtual.
        return Key;
      }
    }

    #endregion Public Properties

    #region Public Methods

    public override object Clone()
    {
      // Shallow copy: the clone shares reference fields such as the image object and the cached
      // key.
      return MemberwiseClone();
    }

    public object DeepCopy()
    {
      // Calls the base class Clone directly and skips the shallow override above.
      return base.Clone();
    }

    #endregion Public Methods

      #region Protected Methods

    protected string GetXmlNodeValue(XmlNode rootNode, string nodeName)
    {
      string nodeValue = string.Empty;

      // nodeName is an XPath expression evaluated relative to rootNode.
      XmlNode retCodeNode = rootNode.SelectSingleNode(nodeName);

      if (retCodeNode != null)
      {
        nodeValue = retCodeNode.InnerText;
      }

      // Returns an empty string, not null, when no node matches.
      return nodeValue;
    }

    protected string GetXmlNodeAttribute(XmlNode node, string attributeName)
    {
      // Returns null when the node has no attribute with that name.
      return node.Attributes[attributeName]?.Value;
    }
    #endregion // Protected Methods

    #region Protected Fields

    /// <summary>
    /// Excluded from serialization, so after deserialization it stays null until Key rebuilds it.
    /// </summary>
    [NonSerialized]
    private MaterialKey _materialKey;

    /// <summary>
    /// Subclasses may write these fields directly, which skips the trimming and change notification
    /// done by the property setters.
    /// </summary>
    protected string _name;
    protected string _description;

    protected string _alias;
    protected bool _isUserDefined;
    protected bool _isComposite;
    private bool _isObsolete;
    protected string _xmlExtension;
    protected Guid _materialCategoriesId;
    protected string _materialCategoriesName;
    protected object _image;
    private Guid? _imagesID;
    #endregion Protected Fields
  }
}
