using System;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// An attribute that tells the ChangedEntity framework that this entity is referenced, rather than contained,
  /// and to use the appropriate methods for proper behavior when dealing with these entities.
  ///
  /// For back-references, this attribute is about as useful as it is with basic entity relations.
  /// For many-to-many relations, this attribute must be defined and should only be used for entity relations that are many-to-many.
  ///
  /// It may also be noted that the EntityCollection property needs to be named [whatevername]Ids, and the IEnumerable property
  /// that it applies as [whatevername].  There must also be a _[whatevername] field for this to function correctly.
  /// </summary>
  [AttributeUsage( AttributeTargets.Field, AllowMultiple = false )]
  public class SharedEntityAttribute : Attribute
  {
    private readonly string _idField;

    public string IdField
    {
      get { return _idField; }
    }


    /// <summary>
    /// Creates an instance of a SharedEntityAttribute.
    /// This will work nicely to copy many-to-many relations.
    /// 
    /// NOTE: Will *not* be saved!
    /// </summary>
    public SharedEntityAttribute( string idField )
    {
      _idField = idField;
    }


    /// <summary>
    /// Creates an instance of a SharedEntityAttribute.
    /// Works nicely for simple back-references.
    /// 
    /// For many-to-many relations, will *not* be copied!
    /// </summary>
    public SharedEntityAttribute()
      : this( string.Empty )
    {
    }
  }
}
