using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The view of a header's settings that a header holder hands out (part 204's
    /// IContainHeaderInfo.GetHeaderDisplayProperties): its style and the materials of its
    /// header, cap, filler and sill members and of its supports. Written from part 204's callers;
    /// the grid's view that implements it comes with the header settings it shows.
    /// </summary>
    public interface IDisplayHeaderProperties
    {
        HeaderStylePropertiesBase HeaderStyleProps { get; }

        DesignMaterialSelection HeaderMaterial { get; }

        NonDesignMaterialSelection HeaderCapMaterial { get; }

        NonDesignMaterialSelection HeaderFillerMaterial { get; }

        NonDesignMaterialSelection HeaderSillMaterial { get; }

        NonDesignMaterialSelection LeftSupportMaterial { get; }

        NonDesignMaterialSelection RightSupportMaterial { get; }
    }
}
