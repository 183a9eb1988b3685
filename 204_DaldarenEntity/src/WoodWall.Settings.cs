using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.Entity
{
    /// <summary>The job's settings that the wood wall reads as its own.</summary>
    internal partial class WoodWall
    {
        /// <summary>How the wall's elevation is dimensioned: the job's wall auto-dimension settings.</summary>
        public WallAutoDimensionProperties AutoDimensionProps
        {
            get { return ((IPropertiesContainer<ICommonJobSettings>)ContainingJob).CreatePropertiesType<DisplayWallAutoDimensionProperties>().Properties; }
        }
    }
}
