namespace Daldaren.ServiceInterfaces.Packages
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using Shared.DrawingPrimitives;
    using Truss;

    #endregion Usings

    /// <summary>
    /// Interface containing the collection directory of all packages
    /// </summary>
    public interface IPackageCollection : IEntityParent
    {
        /// <summary>
        /// This method is designed to to after the job is loaded and persistence has succeeded.  Much like the options interface, this
        /// interface attached Trusses to the package truss task objects.  After a job is loaded, the only way to refer to a truss is via
        /// the ID property (only a structural copy is made) which this API service locates the adorner in the job and associates it with
        /// the task object.
        /// </summary>
        void CleanUpAfterJobLoad();

        /// <summary>
        /// Retrieves the IDs of all the entities associated with the given column
        /// </summary>
        /// <param name="grouping">The column to get entities for</param>
        /// <returns>A list of entity IDs representing entities associated with the given column</returns>
        List<Guid> GetAllEntitiesAssociatedToPackage(Guid grouping);
    }
}
