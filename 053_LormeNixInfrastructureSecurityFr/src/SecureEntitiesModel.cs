using System;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    /// <summary>
    /// A manager whose entities can each be secured by a permission (a report definition, for
    /// one): it describes those entities for the permission screens.
    /// </summary>
    public interface ISecureEntitiesModelProvider
    {
        SecureEntitiesModel GetModelForSecureEntitiesDisplay(IList<Guid> secureEntitiesId);
    }

    /// <summary>
    /// The secured entities by id, with the headers of their name and group columns.
    /// </summary>
    public class SecureEntitiesModel
    {
        public SecureEntitiesModel(IDictionary<Guid, SecureEntityInfo> secureEntities, string headerName, string groupHeaderName)
        {
            SecureEntities = secureEntities;
            HeaderName = headerName;
            GroupHeaderName = groupHeaderName;
        }

        public IDictionary<Guid, SecureEntityInfo> SecureEntities { get; }

        public string HeaderName { get; }

        public string GroupHeaderName { get; }
    }

    /// <summary>
    /// The name, group and description under which a secured entity is shown.
    /// </summary>
    public class SecureEntityInfo
    {
        public SecureEntityInfo(string name, string groupName, string description)
        {
            Name = name;
            GroupName = groupName;
            Description = description;
        }

        public string Name { get; }

        public string GroupName { get; }

        public string Description { get; }
    }
}
