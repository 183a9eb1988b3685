using Daldaren.Geometry;
using Daldaren.Materials;
using Lormenix.Design;

namespace Daldaren.Entity
{
    /// <summary>
    /// The header over a wood wall opening (or standing alone): its design material, style, facing,
    /// fastener and the lintel end cuts.
    /// </summary>
    public interface IHeader
    {
        bool BuildOnPrimary { get; set; }

        DesignMaterialSelection DesignMaterialForHeader { get; set; }

        string HeaderStyle { get; }

        PreferredFastener Fastener { get; }

        PreferredManufacturer FastenerManufacturer { get; }

        LineSeg[] LintelStartCutToSegs { get; set; }

        LineSeg[] LintelEndCutToSegs { get; set; }
    }
}
