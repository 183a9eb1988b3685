using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessLogic.FilterConfiguration;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Auditing
{
    /// <summary>
    /// Base of the providers of the tracking points' dynamic objects: a derived provider turns the
    /// tracking points' definitions into the dynamic objects of its business objects.
    /// </summary>
    public abstract class TrackingPointDataProvider : IDynamicObjectDataProvider
    {
        public abstract Guid BusinessObjectId { get; }

        public abstract IEnumerable<DynamicObjectData> GetDynamicObjectData();

        /// <summary>
        /// The tracking points' definitions, read from the database as the dynamic attributes of
        /// the tracking point kind.
        /// </summary>
        protected IEnumerable<TrackingPointDynamicData> GetDynamicData()
        {
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<DynamicData>, DynamicAttributesBC>(
                DynamicAttributesBC.CustomFunction.GetDynamicData,
                ((int)CommonBusinessObjectType.TrackingPoint).ToString(CultureInfo.InvariantCulture)).OfType<TrackingPointDynamicData>();
        }
    }
}
