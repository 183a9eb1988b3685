using System;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
  /// <summary>
  /// A production pack of a structure: a group of the items produced together, a structure
  /// group (so it has the shift it is produced in).
  /// </summary>
  [Serializable]
  public class ProductionPack : StructureGroup
  {
    private OrderedEntityCollection<IOrderable> _groupItems = new OrderedEntityCollection<IOrderable>();

    public ProductionPack()
      : base(GroupType.ProductionPack)
    { }

    public ProductionPack(Guid id)
      : base(id, GroupType.ProductionPack)
    { }

    public override IEntityCollection GroupItems
    { get { return _groupItems; } }

    public override BusinessObjectType BusinessObjectType
    { get { return BusinessObjectType.ProductionPack; } }
  }
}
