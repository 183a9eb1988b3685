/*
 * Describes one builder of personnel detail wrappers. CanCreate tells whether it handles a
 * business-object type, and Create builds wrappers from a simple personnel input.
 */
namespace LormeNix.Management.Projects.UI.Shell.PersonnelDetails
{
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Projects.UI.Shared.PersonnelDetails;
    using System.Collections.Generic;

    public interface IPersonnelDetailBuilder
    {
        bool CanCreate(BusinessObjectType businessObjectType);

        IEnumerable<PersonnelDetailWrapper> Create(SimplePersonnelInput input);
    }
}
