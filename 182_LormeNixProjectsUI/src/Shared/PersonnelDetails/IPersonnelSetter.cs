/*
 * Applies a personnel entry to the implementer, given only its Guid identifier.
 */
using System;

namespace LormeNix.Projects.UI.Shared.PersonnelDetails
{
    public interface IPersonnelSetter
    {
        void SetPersonnel(Guid personnelId);
    }
}
