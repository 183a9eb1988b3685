using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The manager controller of a facility's production schedule tracking points (the tracking
    /// point whose date a business level's production file delivery takes).
    /// </summary>
    public class ProductionScheduleTrackingPointManagerBC : ChildEntityManagerBC<ProductionScheduleTrackingPoint, ProductionScheduleTrackingPointManagerBC>
    {
        protected override bool Realize(ProductionScheduleTrackingPoint entity)
        {
            return true;
        }

        /// <summary>
        /// A new production schedule tracking point of the level joins the facility (stored with
        /// the facility's next update).
        /// </summary>
        public ProductionScheduleTrackingPoint CreateProductionScheduleTrackingPoint(Facility facility, BusinessObjectType businessObjectType, Guid trackingPointDefinitionId)
        {
            var productionScheduleTrackingPoint = new ProductionScheduleTrackingPoint(Guid.NewGuid(), businessObjectType, trackingPointDefinitionId, facility.Id, new System.Data.SqlTypes.SqlBinary(new byte[8]));
            facility.ProductionScheduleTrackingPointsCollection.Add(productionScheduleTrackingPoint);
            return productionScheduleTrackingPoint;
        }
    }
}
