using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.ServiceInterfaces.Importing;

// The arguments of each kind of entity the IFC export (part 035) writes, with the members it reads.
namespace Daldaren.ServiceInterfaces.IFCExporter.Beams
{
    public class BeamIFCExportArgs : IFCExportArgs
    {
        public BeamType Type { get; set; }

        /// <summary>
        /// The meshes of the beam's plies; null gives a beam without shape.
        /// </summary>
        public List<Mesh> MemberMeshes { get; set; }

        public MaterialIfcExportArgs CappingPlateMaterial { get; set; }
    }

    public class BeamCollectionIFCExportArgs : IFCExportArgs
    {
        public List<BeamIFCExportArgs> Members { get; } = new List<BeamIFCExportArgs>();

        protected override IEnumerable<IFCExportArgs> Parts
        {
            get { return Members; }
        }
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.Complex
{
    /// <summary>
    /// A truss (or other assembly) and its members.
    /// </summary>
    public class ComplexIfcExportArgs : IFCExportArgs
    {
        public ComplexType Type { get; set; }

        public int Ply { get; set; }

        /// <summary>
        /// The placement of the assembly's primary side (its left end).
        /// </summary>
        public Transform3D PrimarySide { get; set; }

        public List<ComponentIfcExportArgs> Members { get; } = new List<ComponentIfcExportArgs>();

        protected override IEnumerable<IFCExportArgs> Parts
        {
            get { return Members; }
        }
    }

    /// <summary>
    /// A member of an assembly.
    /// </summary>
    public class ComponentIfcExportArgs : IFCExportArgs
    {
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.Decking
{
    public class DeckingIfcExportArgs : IFCExportArgs
    {
    }

    public class DeckingCollectionIfcExportArgs : IFCExportArgsCollection<DeckingIfcExportArgs>
    {
        public DeckingType Type { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.Floors
{
    /// <summary>
    /// A floor panel: its members, member groups, beams, trusses and decking.
    /// </summary>
    public class FloorPanelCollectionIfcExportArgs : IFCExportArgsCollection<IFCExportArgs>
    {
        public SlabTypeEnum Type { get; set; }
    }

    public class FloorPanelMemberIfcExportArgs : IFCExportArgs
    {
    }

    public class FloorPanelMemberCollectionIfcExportArgs : IFCExportArgsCollection<FloorPanelMemberIfcExportArgs>
    {
    }

    /// <summary>
    /// A floor container: its layers and the trusses, beams and proxies it holds.
    /// </summary>
    public class FloorContainerCollectionIFCExportArgs : IFCExportArgsCollection<IFCExportArgs>
    {
        public MaterialLayerIFCExportArgsCollection MaterialLayerCollection { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.GangBox
{
    /// <summary>
    /// A gang box (receptacle) and its settings, as texts.
    /// </summary>
    public class GangBoxIFCExportArgs : IFCExportArgs
    {
        public string MaterialName { get; set; }
        public string WallSide { get; set; }
        public string Justification { get; set; }
        public string VerticalOffset { get; set; }
        public string AdjacentMemberPlacement { get; set; }
        public string ShiftToNearestMember { get; set; }
        public string ShiftTolerance { get; set; }
        public string Attachment { get; set; }
        public string ColorAndLineStyle { get; set; }
        public string LayoutSymbol { get; set; }
        public string StudMarkingText { get; set; }
        public string RoutingTolerance { get; set; }
        public string VerticalTolerance { get; set; }
        public string HorizontalTolerance { get; set; }
        public string ToleranceVerticalOffset { get; set; }
        public string ToleranceHorizontalOffset { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.Obstructions
{
    public class ObstructionsIFCExportArgs : IFCExportArgs
    {
        public BuildingElementProxyTypeEnum Type { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.Planes
{
    public enum PlaneType
    {
        Roof,
        Ceiling,
        Piggyback
    }

    /// <summary>
    /// A roof or ceiling plane; ConnectsTo names the element it bears on, if any.
    /// </summary>
    public class PlaneIFCExportArgs : IFCExportArgs
    {
        public PlaneType Type { get; set; }

        public Guid ConnectsTo { get; set; }

        public MaterialLayerIFCExportArgsCollection MaterialLayerCollection { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.Posts
{
    public class PostIfcExportArgs : IFCExportArgs
    {
    }

    /// <summary>
    /// Posts that share a type and material.
    /// </summary>
    public class PostCollectionIfcExportArgs : IFCExportArgs
    {
        public ColumnTypeEnum Type { get; set; }

        public List<PostIfcExportArgs> Members { get; } = new List<PostIfcExportArgs>();

        protected override IEnumerable<IFCExportArgs> Parts
        {
            get { return Members; }
        }
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.Proxy
{
    public class ProxyIfcExportArgs : IFCExportArgs
    {
        public BuildingElementProxyTypeEnum Type { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.Walls
{
    /// <summary>
    /// A wall: its kind, layers, primary side and components (openings and sub-assemblies).
    /// </summary>
    public class WallCollectionIFCExportArgs : IFCExportArgsCollection<WallComponentIFCExportArgs>
    {
        public WallTypeEnum Type { get; set; }

        public bool IsLoadBearing { get; set; }

        public Transform3D PrimarySide { get; set; }

        public MaterialLayerIFCExportArgsCollection MaterialLayerCollection { get; set; }
    }

    /// <summary>
    /// A component of a wall and the members and plates it is built of.
    /// </summary>
    public partial class WallComponentIFCExportArgs : IFCExportArgs
    {
        public List<BuildingElementExportArgs> BuildingElements { get; } = new List<BuildingElementExportArgs>();

        public bool HasBuildingElements
        {
            get { return BuildingElements.Count > 0; }
        }

        /// <summary>The components this component holds (a wall component's sub components).</summary>
        public List<WallComponentIFCExportArgs> SubComponents { get; } = new List<WallComponentIFCExportArgs>();

        /// <summary>Adds a member, plate or obstruction the component is built of, or a component it holds.</summary>
        public void Add(IFCExportArgs part)
        {
            if (part is BuildingElementExportArgs element)
                BuildingElements.Add(element);
            else if (part is WallComponentIFCExportArgs component)
                SubComponents.Add(component);
        }

        protected override IEnumerable<IFCExportArgs> Parts
        {
            get { return BuildingElements.Cast<IFCExportArgs>().Concat(SubComponents); }
        }
    }

    /// <summary>
    /// A window or door of a wall, and the wall components that go with it.
    /// </summary>
    public class OpeningIFCExportArgs : WallComponentIFCExportArgs
    {
        public IfcOpeningType OpeningType { get; set; }

        public float OverallHeight { get; set; }

        public float OverallWidth { get; set; }

        public List<IFCExportArgs> WallComponents { get; } = new List<IFCExportArgs>();
    }

    /// <summary>
    /// A member, plate or obstruction a wall component is built of.
    /// </summary>
    public abstract class BuildingElementExportArgs : IFCExportArgs
    {
    }

    public class WallMemberIFCExportArgs : BuildingElementExportArgs
    {
        public MemberTypeEnum Type { get; set; }

        /// <summary>
        /// The member's kind as the wall names it ("Sheet Member" for sheathing).
        /// </summary>
        public string MemberType { get; set; }
    }

    public class WallBlockingMemberIFCExportArgs : WallMemberIFCExportArgs
    {
        public string FullMaterialDisplayName { get; set; }

        public string ConsiderList { get; set; }

        public bool IsFlat { get; set; }

        public string BoardMaterial { get; set; }
    }

    public class PlateIFCExportArgs : BuildingElementExportArgs
    {
        public PlateTypeEnum Type { get; set; }
    }

    public class PanelObstructionIFCExportArgs : BuildingElementExportArgs
    {
        public PanelObstructionIFCExportArgs(string name, Mask mask, Guid id, Mesh mesh, System.Drawing.Color color, Transform3D transform)
        {
            Name = name;
            Mask = mask;
            ID = id;
            Mesh = mesh;
            Color = color;
            Transform = transform;
        }
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.MetalTiePlates
{
    /// <summary>
    /// A metal tie plate of a wall; ConnectsTo names the element it ties to, if any.
    /// </summary>
    public class MetalTiePlateIFCExportArgs : Walls.PlateIFCExportArgs
    {
        public string PlateFaceApplication { get; set; }

        public string AttachedPlate { get; set; }

        public string Orientation { get; set; }

        public string Attachment { get; set; }

        public Guid ConnectsTo { get; set; }
    }
}
