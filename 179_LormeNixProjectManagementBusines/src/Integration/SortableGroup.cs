using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.SortEngine.Shared;

namespace LormeNix.ProjectManagement.BusinessEntities.Integration
{
  /// <summary>
  /// Sortable version of a Group.
  /// </summary>
  public class SortableGroup : ISortable
  {
    #region Construction
    /// <summary>
    /// Initialize the instance of <see cref="SortableGroup"/>
    /// </summary>
    /// <param name="group">The instance of <see cref="StructureProductionGroup"/> to sort against.</param>
    public SortableGroup(StructureProductionGroup group)
    #endregion
    {
      // Only production and delivery structure groups can be wrapped, because the constructors
      // accept no other type.
      _group = group;
    }

    #region Construction
    /// <summary>
    /// Initialize the instance of <see cref="SortableGroup"/>
    /// </summary>
    /// <param name="group">The instance of <see cref="StructureDeliveryGroup"/> to sort against.</param>
    public SortableGroup(StructureDeliveryGroup group)
    #endregion
    {
      _group = group;
    }

    #region ISortable Members

    /// <see cref="ISortable.SortableItemId"/>
    public string SortableItemId
    {
      // The sort id is the group's database id as text, and the parent id is its container's
      // database id as text.
      get { return ((BaseEntity)_group).DatabaseId.ToString(); }
    }

    /// <see cref="ISortable.SortableItemParentId"/>
    public string SortableItemParentId
    {
      get { return _group.GroupContainerDbId.ToString(); }
    }

    /// <see cref="ISortable.SortProductTypeId"/>
    public Guid SortProductTypeId
    {
      // Every wrapped group reports an empty product type and null sort values.
      get { return Guid.Empty; }
    }

    /// <see cref="ISortable.Values"/>
    public KeyValueContainer Values
    {
      get { return null; }
    }
    #endregion

    #region Properties
    /// <summary>
    /// The instance of the Group this represents.
    /// </summary>
    public Group Group
    {
      get { return _group; }
    }

    /// <summary>
    /// The Name of the Group this instance has.
    /// </summary>
    public string Name
    {
      // The display name is the group's Reference, not its description.
      get { return _group.Reference; }
    }
    #endregion

    #region Instance Variables
    /// <summary>
    /// Backing store for the Group this class represents.
    /// </summary>
    private Group _group;
    #endregion
  }
}
