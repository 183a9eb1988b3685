/*
 * Holds one permission record as a cacheable entity: its resource keys, description, entity type
 * name, valid facility ids and a Privilege value. Every setter passes its backing field by
 * reference, together with the property's name, to the inherited Set helper. PermissionID is not a
 * separate field but the entity's own Id.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data.SqlTypes;
using System.Xml.Serialization;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// PermissionEntity.
  /// </summary>
  [Serializable()]
  public sealed class PermissionEntity : CacheableEntity, IPermission
  {
    #region Private Field Members
    private string _permissionResourceKey = null;
    private string _description = null;
    private string _functionalAreaResourceKey = null;
    private string _entityTypeName = null;
    private IEnumerable<Guid> _validFacilitiesIds = null;
    private Privilege _validPrivileges;
    #endregion Private Field Members

    #region Public Properties - Bindable

    public Guid PermissionID
    {
      get { return Id; }
      set
      {
        // Writes the inherited _id directly, so PermissionID and Id always hold the same value;
        // the name passed to Set is "PermissionID", not "Id".
        Set(ref _id, value, "PermissionID");
      }
    }

    public string PermissionResourceKey
    {
      get { return _permissionResourceKey; }
      set
      {        
        Set(ref _permissionResourceKey, value, "PermissionResourceKey");
      }
    }

    public string Description
    {
      get { return _description; }
      set
      {
        Set(ref _description, value, "Description");
      }
    }

    public string FunctionalAreaResourceKey
    {
      get { return _functionalAreaResourceKey; }
      set
      {
        Set(ref _functionalAreaResourceKey, value, "FunctionalAreaResourceKey");
      }
    }

    public string EntityTypeName
    {
      get { return _entityTypeName; }
      set
      {
        Set(ref _entityTypeName, value, "EntityTypeName");
      }
    }

    public IEnumerable<Guid> ValidFacilitiesIds
    {
      get { return _validFacilitiesIds; }
      set
      {
        Set(ref _validFacilitiesIds, value, "ValidFacilitiesIds");
      }
    }

    public Privilege ValidPrivileges
    {
      get { return _validPrivileges; }
      set
      {
        Set(ref _validPrivileges, value, "ValidPrivileges");
      }
    }
    #endregion Public Properties

    #region Constructors
    /// <summary>
    /// Leaves every field at its initializer: the strings and facility ids are null, and
    /// ValidPrivileges is the enum's zero value.
    /// </summary>
    public PermissionEntity()
    {
    }

    public PermissionEntity(Guid id, SqlBinary timeStamp, string entityTypeName)
      : base(id)
    {
      TimeStamp = timeStamp;
      // Assigned through the property, so this first value also goes through Set, just as any
      // later assignment would.
      EntityTypeName = entityTypeName;
    }
    #endregion Constructors
  }
}
