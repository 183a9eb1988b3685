using System;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>  
  /// Use this attribute to mark an 
  /// entity field as an "Associate" of another entity.
  /// </summary>  
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
  public sealed class AssociateAttribute : Attribute
  {
    private string _idField;
    private bool _isReadOnly;
    private bool _isVersioned;

    /// <summary>
    /// Gets the ID field of the associated entity (for default constructor this property is null). 
    /// </summary>
    public string IdField
    {
      get { return _idField; }
    }

    /// <summary>
    /// Gets a value indicating whether the associated entity is read-only (for default constructor this property is false).
    /// </summary>
    /// <value>If <c>true</c>, the associated entity is read-only.</value>
    public bool IsReadOnly
    {
      get { return _isReadOnly; }
    }

    /// <summary>
    /// Gets a value indicating whether the associated entity is referred to by a version of it.
    /// </summary>
    public bool IsVersioned
    {
      get { return _isVersioned; }
    }

    /// <summary>
    /// Passing only an id field makes the association read-only by default.
    /// </summary>
    public AssociateAttribute(string idField)
      : this(idField, true)
    {
    }

    public AssociateAttribute(string idField, bool isReadOnly = true, bool isVersioned = false)
    {
      _idField = idField;
      _isReadOnly = isReadOnly;
      _isVersioned = isVersioned;
    }

    /// <summary>
    /// The parameterless form leaves IdField null and IsReadOnly false, the opposite default to the
    /// id-field form.
    /// </summary>
    public AssociateAttribute()
      : this(false)
    {
    }

    /// <summary>
    /// IdField stays null on this path.
    /// </summary>
    public AssociateAttribute(bool isReadOnly)
    {
      _isReadOnly = isReadOnly;
    }
  }
}
