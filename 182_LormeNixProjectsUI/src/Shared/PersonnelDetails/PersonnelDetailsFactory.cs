using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.AuditTracking;

namespace LormeNix.Projects.UI.Shared.PersonnelDetails
{
    /// <summary>
    /// Picks the single personnel detail builder (of those registered by name) that handles the
    /// business object type, and lets it build the details from the audit manager.
    /// </summary>
    public sealed class PersonnelDetailsFactory : IPersonnelDetailsFactory
    {
        private readonly IEnumerable<IPersonnelDetailBuilder> _personnelDetailBuilders;

        public PersonnelDetailsFactory(IEnumerable<IPersonnelDetailBuilder> personnelDetailBuilders)
        {
            _personnelDetailBuilders = personnelDetailBuilders ?? throw new ArgumentNullException(nameof(personnelDetailBuilders));
        }

        /// <summary>
        /// At most one builder may claim a type (SingleOrDefault throws otherwise); a type that no
        /// builder accepts is reported as not supported.
        /// </summary>
        public IEnumerable<PersonnelDetailWrapper> Create(BusinessObjectType businessObjectType, AuditManager auditManager)
        {
            var personnelDetailBuilder = _personnelDetailBuilders.SingleOrDefault(x => x.CanCreate(businessObjectType));
            if (personnelDetailBuilder == null)
            {
                throw new NotSupportedException($"BusinessObjectType: {businessObjectType} is not supported for this operation.");
            }

            return personnelDetailBuilder.Create(auditManager);
        }
    }
}
