/*
 * Read-only organization tree node: parent by id and reference, children, configuration blocks,
 * facility and operating-company flags, and an optional database id.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Common
{
    public interface IOrganization
    {
        Guid Id { get; }

        Guid ParentId { get; }

        string Name { get; }

        IList<IOrganization> ChildOrganizations { get; }

        IList<IConfigurationBlock> Blocks { get; }

        bool IsFacility { get; }

        long? ProductionRegistrationDatabaseID { get; }

        bool IsOperatingCompany { get; }

        IOrganization Parent { get; }
    }
}
