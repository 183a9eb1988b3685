using Daldaren.ConstructionXML.WallData;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// Strip bracing component that can be redistributed when wood walls merge.
    /// </summary>
    public interface IStripBracingComponent : IWoodWallComponent, IDistributableOnWoodWallMerge
    {
        /// <summary>
        /// Counts the member cuts made for rebates by this component's strips.
        /// </summary>
        int CountRebateMemberCuts();
        /// <summary>
        /// Determines whether to display "(IC)" (for an InterconnectedMembers object) in the member cut list
        /// in the Properties dialog
        /// </summary>
        bool IsAnAssembly { get; }

        /// <summary>
        /// Returns the item that holds the properties for this component.
        /// </summary>
        StripBracingProperties StripBracingProps { get; set; }

        /// <summary>
        /// This is the component's shear capacity based on its material selection.
        /// If the material selection is nailed wall and a capacity cannot be determined,
        /// it will return a maximum shear capacity that will allow the structure to be
        /// determined to be fully braced.  If the material selection is engineered,
        /// and a capacity cannot be determined, it will break you out of the calculation routines
        /// and request that the user change the material selection.
        /// </summary>
        float ComponentShearResistance { get; }

        /// <summary>
        /// Hook that runs after a job has been loaded.
        /// </summary>
        void CleanUpAfterJobLoad();
    }
}
