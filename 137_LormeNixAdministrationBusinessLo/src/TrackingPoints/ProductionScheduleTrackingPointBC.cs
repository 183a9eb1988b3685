/*
 * Business component for production schedule tracking points, handled as child entities placed
 * under a Facility.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.DataAccess.TrackingPoints;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using System;

namespace LormeNix.Administration.BusinessLogic.TrackingPoints
{
  public class ProductionScheduleTrackingPointBC : ChildEntityBC<ProductionScheduleTrackingPoint>
  {
    public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
    {
      // The master container type is ignored, so every caller gets the same answer.
      return new Type[] { typeof(Facility) };
    }
  }
}
