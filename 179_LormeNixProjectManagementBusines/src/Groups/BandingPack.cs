/*
 * BandingPack is a group that keeps its child items in an ordered collection and can itself be
 * placed in a container as a group item. Its container id properties read and write the base
 * group's GroupContainerId and GroupContainerDbId. When it is copied, CopyContentsTo copies
 * nothing of its own, and ResolveDependencies then gives the copy newly copied child items, using
 * the id dictionary to remap ids.
 */
using System;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;
using System.Collections.Generic;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
  [Serializable]
  public class BandingPack : Group, IGroupItem, IOrderable, ICopyable
  {
    #region Construction

    /// <see cref="Group(GroupType)"/>
    public BandingPack()
      : base(GroupType.BandingPack)
    { }

    /// <see cref="Group(Guid,GroupType)"/>
    public BandingPack(Guid id)
      : base(id, GroupType.BandingPack)
    { }

    /// <see cref="Group(Guid,Int64,Guid,Int64,GroupType,String,String,String,Int32,Int64,SqlBinary)"/>
    public BandingPack(Guid id, Int64 databaseId, Guid containerId, Int64 containerDbId, String reference, String description, String note, Int32 order, Int64 createdTime, SqlBinary timestamp)
      : base(id, databaseId, containerId, containerDbId, GroupType.BandingPack, reference, description, note, order, createdTime, timestamp)
    {
      TimeStamp = timestamp;
    }
    #endregion

    #region BaseEntity overrides

    /// <see cref="BaseEntity.CopyContentsTo(CopyToEntityContext, BaseEntity)"/>
    protected override Boolean? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
    {
      // This clears the flag on this instance, not on the target, and returns null, the default of
      // Boolean?.
      _hasGroupContainerChanges = false;
      return default;
    }

    /// <see cref="BaseEntity.ResolveDependencies(BaseEntity,IDictionary{Guid,Guid})"/>
    protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
    {
      base.ResolveDependencies(copy, idDictionary);

      // The cast throws if the copy is not a BandingPack.
      var groupPackCopy = (BandingPack)copy;

      // The check runs before anything is copied, so any item that cannot be copied stops the
      // operation before the copy's collection is replaced.
      if (_groupItems.Any(item => !(item is ICopyable)))
        throw new NotImplementedException(
          "Item in BandingPack is not ICopyable. Please implement copy for this new type");

      // Each item is copied through GetCopy with the same id dictionary and added in the source's
      // enumeration order, replacing the copy's collection.
      groupPackCopy._groupItems = new OrderedEntityCollection<IOrderable>(
        _groupItems.OfType<ICopyable>()
        .Select(gi => (IOrderable)gi.GetCopy(idDictionary)).ToArray());
    }
    #endregion

    #region Group Overrides

    /// <see cref="Group.GroupItems"/>
    public override IEntityCollection GroupItems
    { get { return _groupItems; } }

    /// <see cref="Group.BusinessObjectType"/>
    public override BusinessObjectType BusinessObjectType
    { get { return BusinessObjectType.BandingPack; } }
    #endregion

    #region ICopyable/IGroupItem/IOrderable Members

    /// <summary>
    /// Indicates if the <see cref="GroupContainerId"/> has been changed.
    /// </summary>
    public Boolean HasGroupContainerChanges
    {
      get { return _hasGroupContainerChanges; }
      internal set { _hasGroupContainerChanges = value; }
    }

    /// <see cref="IGroupItem.ContainerId"/>
    public Guid ContainerId
    {
      get { return GroupContainerId; }
      // Setting ContainerId here does not set HasGroupContainerChanges.
      set { GroupContainerId = value; }
    }

    /// <see cref="IGroupItem.EntityId"/>
    public Guid EntityId
    {
      get { return _id; }
    }

    /// <see cref="IGroupItem.ContainerDbId"/>
    public Int64 ContainerDbId
    {
      get { return GroupContainerDbId; }
      set { GroupContainerDbId = value; }
    }

    /// <see cref="IGroupItem.EntityDbId"/>
    public Int64 EntityDbId
    {
      // This needs a database id; reading Value throws when none is set.
      get { return _databaseId.Value; }
    }
    #endregion

    #region Instance Variables
    private Boolean _hasGroupContainerChanges;

    /// <summary>
    /// The collection starts empty, and ResolveDependencies replaces it on copies.
    /// </summary>
    private OrderedEntityCollection<IOrderable> _groupItems = new OrderedEntityCollection<IOrderable>();
    #endregion
  }
}
