using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The names of configured tracking points (the management integration's editable API, part 153,
    /// names them in its messages).
    /// </summary>
    public partial class TrackingPointManagerBC
    {
        /// <summary>
        /// The name of each tracking point definition (configured tracking point) with the ids given,
        /// in their order; an id that names no definition gives no name.
        /// </summary>
        public IEnumerable<string> GetTrackingPointNames(IEnumerable<Guid> trackingPointDefinitionIds)
        {
            var definitionManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>();
            return (trackingPointDefinitionIds ?? Enumerable.Empty<Guid>())
                .Select(id => definitionManagerBC.Get(id))
                .Where(definition => definition != null)
                .Select(definition => definition.Name)
                .ToList();
        }
    }
}
