using System;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    /// <summary>
    /// A role held by a user or a group, optionally limited to one facility.
    /// </summary>
    public interface IAssociationWithRole
    {
        Guid RoleId { get; }

        Guid? FacilitiesId { get; set; }
    }
}
