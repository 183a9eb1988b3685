using Daldaren.ConstructionXML.WallData;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;


namespace Daldaren.Entity
{ 
    /// <summary>
    /// An interface to be implemented by all portal components.
    /// </summary>
    public interface IPortalWoodComponent : IPortalComponent, IShearComponent,IWoodWallComponent, IDistributableOnWoodWallBreak, IDistributableOnWoodWallMerge,IWallPlanViewEditComponent, IModify, IContainHeaderInfo,IMaterialSubstitutionShearComponent
    {
        /// <summary>
        /// Material list entries for this portal, given as a fixed-length array.
        /// </summary>
        MaterialListItem[] MaterialListEntry { get; }
    }
}
