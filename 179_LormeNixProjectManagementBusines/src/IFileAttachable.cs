/*
 * Declares an entity that owns an attachment directory and can collect its descendants' attachment
 * paths. The collection is filtered by a path predicate and by a map from permissions to
 * privileges.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using System;

namespace LormeNix.ProjectManagement.BusinessEntities
{
    public interface IFileAttachable
    {
        DirectoryPath AttachmentPath { get; set; }

        IEnumerable<string> GetChildrenAttachmentPaths(Func<string, bool> isValidAttachmentPath, Dictionary<ProjectManagementPermission, Privilege> privileges);
    }
}
