using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ConnectionDesign.Interfaces;

namespace LormeNix.ConnectionDesign.Objects
{
  /// <summary>
  /// Contains information about possible usage for entity types.
  /// </summary>
  [Serializable]
  public class EntityTypeUsage : ICloneable
  {
    #region Members
    private Guid _entityTypeID;
    private bool _isSelected;
    private float _maxSpan;
    private float _maxReaction;
    private bool _doesSupportTopChord;
    private bool _doesSupportBotChord;
    private bool _doesSupportHeel;
    #endregion

    #region Constructors
    public EntityTypeUsage()
    {
      // Every default is permissive: selected, unlimited span and reaction, and all chord and heel
      // positions supported.
      this.Initialize(System.Guid.Empty);
    }

    public EntityTypeUsage(Guid entityTypeID)
      : this()
    {
      // Initialise runs twice, through this() and then here; the second call only replaces the id.
      this.Initialize(entityTypeID);
    }

    private void Initialize(Guid entityTypeID)
    {
      _entityTypeID = entityTypeID;
      _isSelected = true;
      // float.MaxValue stands for "no limit"; IsMaxSpan checks for this exact value.
      _maxSpan = float.MaxValue;
      _maxReaction = float.MaxValue;
      _doesSupportTopChord = true;
      _doesSupportBotChord = true;
      _doesSupportHeel = true;
    }
    #endregion

    #region Properties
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

    /// <summary>
    /// The maximum span this entity type can handle.
    /// </summary>
    /// <value>Max span (defaults to "Max" (float.MaxValue).</value>
    public float MaxSpan
    {
      get { return _maxSpan; }
      set { _maxSpan = value; }
    }
    /// <summary>
    /// The maximum reaction this entity type can handle.
    /// </summary>
    /// <value>Max reaction (defaults to "Max" (float.MaxValue).</value>
    public float MaxReaction
    {
      get { return _maxReaction; }
      set { _maxReaction = value; }
    }

    public bool DoesSupportTopChord
    {
      get { return _doesSupportTopChord; }
      set { _doesSupportTopChord = value; }
    }

    public bool DoesSupportBotChord
    {
      get { return _doesSupportBotChord; }
      set { _doesSupportBotChord = value; }
    }

    public bool DoesSupportHeel
    {
      get { return _doesSupportHeel; }
      set { _doesSupportHeel = value; }
    }

    public bool IsMaxSpan
    {
      // Exact equality is on purpose: only the untouched default counts as unlimited, and any
      // stored limit, however large, does not.
      get { return (_maxSpan == System.Single.MaxValue); }
    }

    public bool IsMaxReaction
    {
      get { return (_maxReaction == System.Single.MaxValue); }
    }
    #endregion

    #region Methods
    public void Copy(EntityTypeUsage from)
    {
      this.Copy(from, false);
    } // Copy().

    /// <summary>
    /// skipEntityTypeID lets an entry take another's settings while keeping its own id.
    /// </summary>
    public void Copy(EntityTypeUsage from, bool skipEntityTypeID)
    {
      if (from != null && (object)this != (object)from)
      {
        _isSelected = from.IsSelected;
        _maxSpan = from.MaxSpan;
        _maxReaction = from.MaxReaction;
        _doesSupportTopChord = from.DoesSupportTopChord;
        _doesSupportBotChord = from.DoesSupportBotChord;
        _doesSupportHeel = from.DoesSupportHeel;

        if (skipEntityTypeID == false)
        {
          _entityTypeID = from.EntityTypeID;
        }
      }
    } // Copy().

    /// <summary>
    /// Create a copy of this.
    /// </summary>
    /// <returns>A copy of this.</returns>
    public object Clone()
    {
      // Return a shallow copy - this is all we need.
      return this.MemberwiseClone();
    } // Clone()
    #endregion
  } // EntityTypeUsage.

  /// <summary>
  /// Provides a list of entity type definitions that are tied to product types (hangers or hold downs).
  /// </summary>
  [Serializable]
  public class EntityTypeUsageCollection : System.Collections.Generic.List<EntityTypeUsage>, System.ICloneable
  {
    #region Constructor
    public EntityTypeUsageCollection()
    {
    } // EntityTypeUsageCollection().
    #endregion

    #region Properties
    /// <summary>
    /// This hides List's indexer: out-of-range reads give null instead of throwing, and writes
    /// still throw.
    /// </summary>
    public EntityTypeUsage this[int index]
    {
      get
      {
        // Check if this is a valid index, if so return the EntityTypeDefinition at index.
        if ((0 <= index) && (index < this.Count))
        {
          return (base[index]);
        }
        else
        {
          return (null);
        }
      }
      set
      {
        // Check if this is a valid index, if so set the EntityTypeDefinition at index to value.
        if ((0 <= index) && (index < this.Count))
        {
          base[index] = value;
        }
        else
        {
          throw (new IndexOutOfRangeException("EntityTypeUsageCollection index is out of range."));
        } //else.
      }
    }

    /// <summary>
    /// This indexer is called using the ID value of the entity type usage item you wish to retrieve.
    /// </summary>
    public EntityTypeUsage this[Guid entityTypeID]
    {
      // An unknown id reads as null, because GetIndex returns -1, and writing to it throws
      // IndexOutOfRangeException.
      get { return (this[this.GetIndex(entityTypeID)]); }
      set { this[this.GetIndex(entityTypeID)] = value; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Linear scan that returns the first match; with duplicate ids, later entries cannot be
    /// reached by id.
    /// </summary>
    private int GetIndex(System.Guid entityTypeID)
    {
      int index = -1;

      // Iterate through the list to find the entity type guid.
      for (int i = 0; i < this.Count; i++)
      {
        // If the entity type usage has the desired guid, set the index to i (break out of the loop).
        if (this[i].EntityTypeID == entityTypeID)
        {
          index = i;
          break;
        } // if
      } // for

      return (index);
    } // GetIndex().

    public bool Contains(Guid entityTypeID)
    {
      return this.GetIndex(entityTypeID) >= 0;
    }

    /// <summary>
    /// Copy the first EntityTypeUsageCollection into this one.
    /// </summary>
    /// <param name="from">The EntityTypeUsageCollection to copy into this EntityTypeUsageCollection</param>
    public virtual void Copy(EntityTypeUsageCollection from)
    {
      // Leaves a self-copy alone, since Clear would otherwise empty the source before it is read.
      if (from == null || (object)this == (object)from)
      {
        return;
      }

      this.Clear();

      int size = from.Count;

      for (int i = 0; i < size; i++)
      {
        // Each entry is copied into a new object, so the two collections share no EntityTypeUsage
        // instances.
        EntityTypeUsage etu = new EntityTypeUsage();
        etu.Copy(from[i]);
        this.Add(etu);
      }
    } // Copy().

    /// <summary>
    /// Create a copy of this.
    /// </summary>
    /// <returns>A copy of this.</returns>
    public virtual object Clone()
    {
      // C# List cloning code: http://msdn.microsoft.com/en-us/library/aa479345.aspx

      // Create a new, empty list.
      EntityTypeUsageCollection etuc = new EntityTypeUsageCollection();

      // Iterate through the base list to get a deep copy of its contents.
      for (int i = 0; i < this.Count; i++)
      {
        // Each entry is cloned into the new list, so the original's entries are left untouched.
        etuc.Add((EntityTypeUsage)this[i].Clone());
      }

      return etuc;
    } // Clone()
    #endregion
  } // EntityTypeUsageCollection.

  /// <summary>
  /// Contains information about possible usage for product types and entity types (e.g. which hangers are suitable for what trusses)
  /// </summary>
  [Serializable]
  public class ProductTypeUsage : IProductTypeUsage, ICloneable
  {
    #region Members
    private Guid _productTypeID;
    private int _productTypeNumID;
    private EntityTypeUsageCollection _hangerEntityTypeUsageCollection;
    private EntityTypeUsageCollection _holdDownEntityTypeUsageCollection;
    #endregion

    #region Constructor

    public ProductTypeUsage()
    {
      this.Initialize(System.Guid.Empty, 0);
    }

    /// <summary>
    /// this() already set up the empty collections; only the ids are replaced.
    /// </summary>
    public ProductTypeUsage(Guid productTypeID, int productTypeNumID)
      : this()
    {
      _productTypeID = productTypeID;
      _productTypeNumID = productTypeNumID;
    }

    /// <summary>
    /// Initializes this ProductTypeUsage instance with the default values.
    /// </summary>
    /// <param name="productTypeID">The guid identifier of the product type that this usage instance applies to.</param>
    /// <param name="productTypeNumID">The integer identifier of the product type that this usage instance applies to.</param>
    private void Initialize(Guid productTypeID, int productTypeNumID)
    {
      _productTypeID = productTypeID;
      _productTypeNumID = productTypeNumID;
      _hangerEntityTypeUsageCollection = new EntityTypeUsageCollection();
      _holdDownEntityTypeUsageCollection = new EntityTypeUsageCollection();
    }
    #endregion

    #region Properties
    public Guid ProductTypeID
    {
      get
      {
        return _productTypeID;
      }
      set
      {
        _productTypeID = value;
      }
    }

    public int ProductTypeNumID
    {
      get
      {
        return _productTypeNumID;
      }
      set
      {
        _productTypeNumID = value;
      }
    }

    public EntityTypeUsageCollection HangerEntityTypeUsageCollection
    {
      get
      {
        return _hangerEntityTypeUsageCollection;
      }
      set
      {
        _hangerEntityTypeUsageCollection = value;
      }
    }

    public EntityTypeUsageCollection HoldDownEntityTypeUsageCollection
    {
      get
      {
        return _holdDownEntityTypeUsageCollection;
      }
      set
      {
        _holdDownEntityTypeUsageCollection = value;
      }
    }
    #endregion


    #region Methods
    /// <summary>
    /// Copy the first ProductTypeUsage into the following one.
    /// </summary>
    /// <param name="from">The ProductTypeUsage to copy into this ProductTypeUsage</param>
    public void Copy(ProductTypeUsage from)
    {
      if (from != null && (object)this != (object)from)
      {
        _productTypeID = from.ProductTypeID;
        _productTypeNumID = from.ProductTypeNumID;
        // Copies into the existing collections, so a null collection on either side, set through
        // its property, throws here.
        _hangerEntityTypeUsageCollection.Copy(from.HangerEntityTypeUsageCollection);
        _holdDownEntityTypeUsageCollection.Copy(from.HoldDownEntityTypeUsageCollection);
      }
    } // Copy()

    /// <summary>
    /// Create a copy of this.
    /// </summary>
    /// <returns>A copy of this.</returns>
    public object Clone()
    {
      // Copy the fields, then give the copy its own collections.
      ProductTypeUsage ptu = (ProductTypeUsage)this.MemberwiseClone();
      if (_hangerEntityTypeUsageCollection != null)
      {
        ptu._hangerEntityTypeUsageCollection = (EntityTypeUsageCollection)_hangerEntityTypeUsageCollection.Clone();
      }
      if (_holdDownEntityTypeUsageCollection != null)
      {
        ptu._holdDownEntityTypeUsageCollection = (EntityTypeUsageCollection)_holdDownEntityTypeUsageCollection.Clone();
      }
      return ptu;
    } // Clone()

    #endregion
  } // ProductTypeUsage
}
