/*
 * Builder contract: CanCreate reports whether a business object type is handled, and Create yields
 * personnel detail wrappers from an audit manager.
 */
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.AuditTracking;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Shared.PersonnelDetails
{
    public interface IPersonnelDetailBuilder
    {
        bool CanCreate(BusinessObjectType businessObjectType);

        IEnumerable<PersonnelDetailWrapper> Create(AuditManager auditManager);
    }
}
