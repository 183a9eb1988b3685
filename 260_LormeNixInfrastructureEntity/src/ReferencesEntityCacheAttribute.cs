using System;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// References the type of <see cref="EntityCache"/> that is used to store <see cref="BaseEntity"/> objects of a specific type.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
  public class ReferencesEntityCacheAttribute : Attribute
  {
    /// <summary>
    /// Because AllowMultiple is true, a class can carry one of these for each entity type it refers
    /// to.
    /// </summary>
    private readonly Type _entityType;

    public ReferencesEntityCacheAttribute(Type type)
    {
      if (type == null)
      {
        throw new ArgumentNullException("type");
      }

      // IsSubclassOf is false for BaseEntity itself, so only strictly derived types are accepted.
      if (!type.IsSubclassOf(typeof(BaseEntity)))
      {
        // Rejected when the attribute is constructed, which for an attribute happens when it is
        // read through reflection.
        throw new ArgumentException(string.Format("ReferencesEntityCache needs to be specified with types that derive from '{0}'.  '{1}' does not derive from '{0}'.",
          typeof(BaseEntity).Name, type.FullName));
      }

      _entityType = type;
    }

    public Type EntityType
    {
      get { return _entityType; }
    }
  }
}
