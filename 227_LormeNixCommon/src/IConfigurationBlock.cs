/*
 * Configuration block contract: identity, read-only block type, owning organization by id and
 * reference, and elements.
 */
using System;

namespace LormeNix.Common
{
    public interface IConfigurationBlock
    {
        Guid Id { get; set; }   
        
        Guid BlockTypeId { get; }

        Guid OrganizationId { get; set; }

        IConfigurationBlockElement[] Elements { get; set; }

        IOrganization Organization { get; set; }
    }
}
