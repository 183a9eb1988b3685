using System;
using Daldaren.Materials;

// The material an entity reports for the material lists and the model extract (no part declares
// it): written from its callers (part 200's adjustable post top plate; parts 004, 087, 185 and
// 204 read and fill the same fields), with only the members called.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The material of a member: its label, member kind and the list it goes to.
    /// </summary>
    [Serializable]
    public class MemberMaterialData
    {
        public string labelText;

        public Daldaren.Member.MemberType memberType;

        /// <summary>
        /// How the member is made (parts 004 and 204 set it, part 185 reads it).
        /// </summary>
        public FabricationType fabricationType;

        public MaterialMemberCategory memberCategory;

        public MaterialEntityType materialListType;

        /// <summary>The material selection the member is made of (part 204's walls, sheet zones and strip braces read it).</summary>
        public MaterialSelectionBase materialSelection;

        /// <summary>The material list category the member goes to (part 185 reads it, and sets a roof joist's to RetailRoofJoist).</summary>
        public MaterialApplicationCategory ApplicationCategory { get; set; }
    }

    /// <summary>
    /// The material of one member of one material selection.
    /// </summary>
    [Serializable]
    public class SingleMemberMaterialData : MemberMaterialData
    {
        /// <summary>The member's design material: the base's selection, as a design selection.</summary>
        public new DesignMaterialSelection materialSelection
        {
            get { return base.materialSelection as DesignMaterialSelection; }
            set { base.materialSelection = value; }
        }

        public DesignMaterialSelection SecondaryMaterialSelection { get; set; }

        public bool skewedEnds;

        public float length;

        /// <summary>The member's actual cross-section: its depth and its width (part 185 takes the larger as a tie plate's thickness).</summary>
        public float actualDepth;

        public float actualWidth;
    }

    /// <summary>
    /// The material of several members of one material selection (e.g. a roof decking's battens):
    /// one length each, with their own ids and labels where given (part 185 reads one entry of each
    /// list per length).
    /// </summary>
    [Serializable]
    public class MultipleMemberMaterialData : MemberMaterialData
    {
        public System.Collections.Generic.List<float> lengths = new System.Collections.Generic.List<float>();

        /// <summary>The members' ids, one per length; null when the members take their entity's id.</summary>
        public System.Collections.Generic.List<Guid> IDs;

        /// <summary>The members' labels, one per length; null when the members take their entity's label.</summary>
        public System.Collections.Generic.List<string> labels;
    }

    /// <summary>
    /// How a member's material is selected.
    /// </summary>
    public enum MaterialMemberCategory
    {
        SolidMaterialSelection,
        // Part 087.
        NonModeledSolid,
        // Part 004: a plain outlooker (a support of the roof's edge), and an outlooker truss.
        Support,
        OutLooker,
        // Part 197's holdowns (connectors) and part 204's sheet zones (sheathing).
        Connector,
        Sheathing
    }

    /// <summary>
    /// The kind of entity a material list entry comes from.
    /// </summary>
    public enum MaterialEntityType
    {
        AdjustablePostTopPlate,
        RoofFascia,
        // Part 087: the non-modelled solids.
        Beam,
        Joist,
        RoofBeam,
        RoofJoist,
        // Part 004: the plain outlookers' list, and the outlooker trusses'.
        Outlooker,
        OutlookerMaterial,
        // Part 197's holdowns and part 204's sheet zones.
        HoldDown,
        SheetZone,
        // Part 186's material cost tables: the wall framing kinds (header, post, stud, ledger,
        // joist and rafter materials; the wall framing beams, posts, blocking, stud framing,
        // headers and opening bracing).
        HeaderMaterial,
        PostMaterial,
        StudMaterial,
        LedgerMaterial,
        JoistMaterial,
        RafterMaterial,
        WF_Beams,
        WF_Posts,
        WF_Blocking,
        WF_StudFraming,
        WF_Headers,
        WF_OpeningBracing
    }

    /// <summary>
    /// The kind of material a material list's cost table holds (the reports include each kind by
    /// its own flag). EWP and UDM are the reports' short names.
    /// </summary>
    public enum MaterialTypeCategory
    {
        DimensionLumber,
        EngineeredWoodProduct,
        UniversalDesignMember,
        Steel,
    }
}
