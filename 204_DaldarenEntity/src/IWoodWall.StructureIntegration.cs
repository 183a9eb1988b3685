using System.Collections.Generic;

namespace Daldaren.Entity
{
    /// <summary>What part 185's model extractor reads of a wood wall (part 204's WoodWall holds each
    /// under the same name).</summary>
    public partial interface IWoodWall
    {
        /// <summary>The tie plates that tie this wall to others; only those whose material this wall supplies when asked.</summary>
        List<ITiePlates> AssociatedTiePlates(bool onlyWhoseMaterialISupply);

        /// <summary>Names the wall's members for its elevation view, with or without setting up their drawing data.</summary>
        void GenerateElevationViewIdentifiers(bool initializeDrawingData = true);

        /// <summary>The fasteners of the wall's sheathing, one entry per sheet zone material.</summary>
        IEnumerable<SheetZones.SheathingFastenerInfo> GetSheathingFastenerInfo();

        /// <summary>The wall as a panel of a stacking bundle.</summary>
        LormeNix.Integration.FramingModel.IStackedPanel GetStackedPanelData();

        /// <summary>Whether the member was added by hand rather than framed by the wall.</summary>
        bool IsManuallyAddedWoodWallMember(IWallMember wallMember);

        /// <summary>The weight the wall ships at, with all it carries.</summary>
        float TotalShippingWeight();
    }
}
