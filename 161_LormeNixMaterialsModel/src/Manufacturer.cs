using System;

using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.Model
{
  /// <summary>
  /// Represents a material manufacturer.
  /// </summary>
  public class Manufacturer
  {
    #region Private Fields

    private readonly Guid _id;
    private readonly string _name;

    #endregion

    #region Public Properties

    /// <summary>
    /// A unique identifier for this instance.
    /// </summary>
    public Guid Id 
    { 
      get 
      { 
        return _id; 
      } 
    }
    
    /// <summary>
    /// A name for this instance.
    /// </summary>
    public string Name 
    { 
      get 
      { 
        return _name; 
      } 
    }
    
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Manufacturer"/> class.
    /// </summary>
    /// <param name="id">A unique identifier for this instance.</param>
    /// <param name="name">A name for this instance.</param>
    public Manufacturer(Guid id, string name)
    {
      _id = id;
      _name = name;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns a value indicating whether the specified <see cref="Manufacturer"/> is same as this one.
    /// </summary>
    /// <param name="item">The <see cref="Manufacturer"/> to compare against.</param>
    public bool Same(Manufacturer item)
    {
      // Same does not replace Equals, which is not overridden, so Equals and collections still use
      // reference identity.
      if (ReferenceEquals(this, item))
        return true;

      if (ReferenceEquals(item, null))
        return false;

      // Id and name must both match. String == is ordinal and case-sensitive, so a name differing
      // only in case is not the same, and two null names count as equal.
      return (_id == item._id && _name == item._name);
    }
    #endregion
  }
}
