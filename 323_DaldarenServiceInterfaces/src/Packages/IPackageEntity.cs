namespace Daldaren.ServiceInterfaces.Packages
{
    using System;
    using System.Collections.Generic;
    using ServiceInterfaces.Truss;

    /// <summary>
    /// Interface for a package instance stored inside a job container
    /// </summary>
    public interface IPackageEntity
    {
        /// <summary>
        /// ID of the package - stays constant between jobs
        /// </summary>
        Guid ID { get; }

        /// <summary>
        /// ID of the type of package (aka plan level), for example FirstLevelFooting, FirstLevelWall, FirstLevelFloor, SecondLevelWall, SecondLevelFloor, etc.
        /// </summary>
        Guid PackageTypeID { get; }

        /// <summary>
        /// Name of the package
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Returns an enumerable collection of all trusses associated with this package
        /// </summary>
        IEnumerable<IGroupedTruss> ContainedTrusses { get; }

        /// <summary>
        /// Removes the given truss from this package
        /// </summary>
        /// <param name="truss">The truss to remove</param>
        void Remove(IGroupedTruss truss);
    }
}
