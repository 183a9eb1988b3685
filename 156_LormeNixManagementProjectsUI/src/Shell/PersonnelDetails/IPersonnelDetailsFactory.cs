/*
 * Produces personnel detail wrappers from a simple personnel input, using the same Create
 * signature as IPersonnelDetailBuilder.
 */
namespace LormeNix.Management.Projects.UI.Shell.PersonnelDetails
{
    using LormeNix.Projects.UI.Shared.PersonnelDetails;
    using System.Collections.Generic;

    public interface IPersonnelDetailsFactory
    {
        IEnumerable<PersonnelDetailWrapper> Create(SimplePersonnelInput input);
    }
}
