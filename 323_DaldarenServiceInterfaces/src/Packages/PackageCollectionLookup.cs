using System;

namespace Daldaren.ServiceInterfaces.Packages
{
    /// <summary>
    /// Finding an entity of the job's package collection by its ID (the framing model export, part
    /// 185, finds a package truss group's package so).
    /// </summary>
    public static class PackageCollectionLookup
    {
        /// <summary>
        /// The entity of the ID among the collection's entities and theirs; null when there is none.
        /// </summary>
        public static IEntity FindChildEntity(this IPackageCollection packages, Guid id)
        {
            return packages?.Entities.FindChildEntity(id, true);
        }
    }
}
