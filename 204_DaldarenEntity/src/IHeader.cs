using Daldaren.Geometry;
using Daldaren.Materials;
using Lormenix.Design;

namespace Daldaren.Entity
{
    /// <summary>
    /// The header over a wood wall opening (or standing alone): its design material, style, facing,
    /// fastener and the lintel end cuts.
    /// </summary>
    public interface IHeader : Daldaren.ServiceInterfaces.IEntityContainer, Daldaren.ServiceInterfaces.IEntity
    {
        bool BuildOnPrimary { get; set; }

        /// <summary>Whether the header is passive (its opening sets its own flag and the header's together).</summary>
        bool Passive { get; set; }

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

        /// <summary>The header's outline in the wall's elevation.</summary>
        FPoint[] HeaderPoly { get; }

        /// <summary>The header's length as cut (its width over the opening).</summary>
        float CutLength { get; }

        bool HasEngineeringResults();

        string EntityName { get; }

        string LabelProductName { get; }

        int LabelPly { get; }

        /// <summary>The members the header holds.</summary>
        Daldaren.ServiceInterfaces.EntityCollection InternalEntities { get; }

        /// <summary>What holds the header: its opening assembly or portal.</summary>
        Daldaren.ServiceInterfaces.IEntityParent Parent { get; set; }

        /// <summary>The number of plies the header is made of.</summary>
        int Ply { get; }

        /// <summary>The wall the header stands in.</summary>
        IWall ParentWall { get; }

        /// <summary>The header's labels shown in the view.</summary>
        System.Collections.Generic.IList<ILabel> GetLabelsForView(Daldaren.Shared.ViewType view);
    }
}
