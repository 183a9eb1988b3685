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

        /// <summary>The header's settings as shown; its depth; its label and held entities.</summary>
        Daldaren.Shared.DisplayProperties.IDisplayHeaderProperties GetDisplayProperties();

        float Depth { get; }

        ILabel Label { get; set; }

        System.Collections.Generic.IEnumerable<Daldaren.ServiceInterfaces.IEntity> Entities { get; }

        void ResetLabelPositions(Daldaren.Shared.ViewType view);

        /// <summary>The header's member problem (what its design works on).</summary>
        Daldaren.ServiceInterfaces.IMemberProblem MemberProblem { get; }
    }
}
