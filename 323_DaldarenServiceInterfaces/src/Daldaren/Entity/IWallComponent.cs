using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A component of a wall (part 204's studs, plates, junctions, openings, sheet zones, ...): its
    /// kind, display properties, whether the user changed it, its drawing masks, its fabrication, and
    /// what it does when the wall's ends change or when it is carried into another wall on a break
    /// or merge (the common wall's distributors move it through this contract). It holds its
    /// members and parts (the wall finds a component's members through it).
    /// </summary>
    public interface IWallComponent : Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IEntityParent
    {
        WoodWallComponent ComponentTypeName { get; }

        /// <summary>The wall the component stands in.</summary>
        Daldaren.Entity.IWall ParentWall { get; }

        LormeNix.DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties { get; set; }

        bool UserModified { get; }

        void Fabricate();

        Mask GetColorMask(ViewType viewType);

        Mask GetSwitchMask(ViewType viewType);

        void UpdateForWallStartChange(float extendLength);

        void UpdateForWallEndChange(float extendLength);

        void TranslatePositionIntoNewWall(float distance, bool reversed);
    }
}
