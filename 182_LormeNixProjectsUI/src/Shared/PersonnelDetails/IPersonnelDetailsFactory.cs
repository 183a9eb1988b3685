/*
 * Factory contract that yields personnel detail wrappers for a given business object type, using
 * an audit manager.
 */
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.AuditTracking;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Shared.PersonnelDetails
{
    public interface IPersonnelDetailsFactory
    {
        IEnumerable<PersonnelDetailWrapper> Create(BusinessObjectType businessObjectType, AuditManager auditManager);
    }
}
