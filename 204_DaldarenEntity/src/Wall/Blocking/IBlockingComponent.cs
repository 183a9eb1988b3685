/*
 * Blocking component of a wood wall that can be distributed when the wall is broken or merged.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Entity;

namespace Daldaren.Entity.Wall.Blocking
{
    /// <summary>
    /// Interface for blocking entities.
    /// </summary>
    public interface IBlockingComponent : IWoodWallComponent, IDistributableOnWoodWallBreak, IDistributableOnWoodWallMerge
    {
        /// <summary>
        /// Hides an inherited Properties member with a settable one typed as blocking properties.
        /// </summary>
        new IBlockingProperties Properties { set; get; }

        bool SystemGenerated { get; }

    }
}
