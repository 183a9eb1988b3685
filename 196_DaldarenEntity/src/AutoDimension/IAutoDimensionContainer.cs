/*
 * Declares an entity container that carries an auto-dimension profile, a flag for updating its
 * auto dimensions, and a cleanup hook run after loading a job.
 */
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity.AutoDimension
{
    public interface IAutoDimensionContainer : IContainAutoDimensionProfile, IEntityContainer
    {
        /// <summary>
        /// Gets or sets the auto dimension profile.
        /// </summary>
        AutoDimensionProfile AutoDimProfile { get; set; }
        bool UpdateAutoDimensionContainer { get; set; }
        void CleanUpAfterJobLoad();
    }

}
