using System;
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces.Importing.IFCImportParameters
{
    // What an IFC file holds, as the IFC reader (part 082's IFCImportArgsFactory) hands it on: the
    // project, its sites, buildings, storeys and spaces, and the elements in them with their
    // geometry, materials, properties, openings and connections, in internal units.

    /// <summary>
    /// The kind of suite object an IFC element is read as.
    /// </summary>
    public enum ElementTypeCategory
    {
        Component,
        Beam,
        Column,
        Opening,
        Wall,
        Mesh,
        Covering,
        Roof,
        Furniture,
        ElectricalFixture,
        PlumbingFixture,
        MechanicalFixture,
        Assembly,
        CurtainWallPanel
    }

    [Serializable]
    public class Point3DArgs
    {
        public Point3DArgs(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    /// <summary>
    /// One face of a mesh: the indices of its vertices, in order.
    /// </summary>
    [Serializable]
    public class Solid3DFaceData
    {
        public Solid3DFaceData(List<int> indices)
        {
            Indices = indices;
        }

        public List<int> Indices { get; }
    }

    [Serializable]
    public class Geometry3DImportArgs
    {
        public Geometry3DImportArgs(List<Point3DArgs> vertices, List<Solid3DFaceData> faces)
        {
            Vertices = vertices;
            Faces = faces;
        }

        public List<Point3DArgs> Vertices { get; }
        public List<Solid3DFaceData> Faces { get; }
    }

    [Serializable]
    public class IFCPlacementImportArgs
    {
        public IFCPlacementImportArgs(Point3DArgs location, Point3DArgs start, Point3DArgs xAxis, Point3DArgs yAxis)
        {
            Location = location;
            Start = start;
            XAxis = xAxis;
            YAxis = yAxis;
        }

        public Point3DArgs Location { get; }
        public Point3DArgs Start { get; }
        public Point3DArgs XAxis { get; }
        public Point3DArgs YAxis { get; }
    }

    [Serializable]
    public class IFCReferenceLineImportArgs
    {
        public IFCReferenceLineImportArgs(IFCPlacementImportArgs placement, float width, float height, float length)
        {
            Placement = placement;
            Width = width;
            Height = height;
            Length = length;
        }

        public IFCPlacementImportArgs Placement { get; }
        public float Width { get; }
        public float Height { get; }
        public float Length { get; }
    }

    [Serializable]
    public class IFCPropertyBaseImportArgs
    {
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>The name of the property set the property is in.</summary>
        public string Category { get; set; }
    }

    [Serializable]
    public class IFCPropertySingleValueImportArgs : IFCPropertyBaseImportArgs
    {
        public object Value { get; set; }
        public Type ValueType { get; set; }
        public string Unit { get; set; }
    }

    [Serializable]
    public class IFCMaterialLayerImportArgs
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public float LayerThickness { get; set; }
    }

    [Serializable]
    public class IFCMaterialLayerImportArgsContainer : List<IFCMaterialLayerImportArgs>
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public float TotalThickness { get; set; }
        public float OffsetFromReferenceLine { get; set; }
        public bool PositiveDirection { get; set; }
    }

    /// <summary>
    /// An IFC object read from the file, known by its entity label, with the objects under it.
    /// </summary>
    [Serializable]
    public class IFCImportArgsBase
    {
        public IFCImportArgsBase(int entityLabel)
        {
            EntityLabel = entityLabel;
        }

        public int EntityLabel { get; }
        public string EntityName { get; set; }
        public string Description { get; set; }
        public List<IFCImportArgsBase> Children { get; } = new List<IFCImportArgsBase>();

        public void Add(IFCImportArgsBase child)
        {
            Children.Add(child);
        }

        public void AddRange(IEnumerable<IFCImportArgsBase> children)
        {
            Children.AddRange(children);
        }
    }

    /// <summary>
    /// The project and its spatial elements: a long name and the custom property sets.
    /// </summary>
    [Serializable]
    public class IFCSpatialImportArgs : IFCImportArgsBase
    {
        public IFCSpatialImportArgs(int entityLabel) : base(entityLabel) { }

        public string LongName { get; set; }
        public List<IFCPropertyBaseImportArgs> CustomProperties { get; } = new List<IFCPropertyBaseImportArgs>();
    }

    [Serializable]
    public class IFCProjectImportArgs : IFCSpatialImportArgs
    {
        public IFCProjectImportArgs(int entityLabel) : base(entityLabel) { }

        public string FileName { get; set; }
        public string OriginatingSystem { get; set; }
        public string TimeStamp { get; set; }
        public string FileSchema { get; set; }
    }

    [Serializable]
    public class IFCSiteImportArgs : IFCSpatialImportArgs
    {
        public IFCSiteImportArgs(int entityLabel) : base(entityLabel) { }

        public float RefElevation { get; set; }
    }

    [Serializable]
    public class IFCBuildingImportArgs : IFCSpatialImportArgs
    {
        public IFCBuildingImportArgs(int entityLabel) : base(entityLabel) { }

        public float ElevationOfRefHeight { get; set; }
        public float ElevationOfTerrain { get; set; }
    }

    [Serializable]
    public class IFCBuildingStoreyImportArgs : IFCSpatialImportArgs
    {
        public IFCBuildingStoreyImportArgs(int entityLabel) : base(entityLabel) { }

        public float Elevation { get; set; }
    }

    [Serializable]
    public class IFCSpaceImportArgs : IFCSpatialImportArgs
    {
        public IFCSpaceImportArgs(int entityLabel) : base(entityLabel) { }

        public float ElevationWithFlooring { get; set; }
    }

    [Serializable]
    public class IFCTypedByImportArgs : IFCImportArgsBase
    {
        public IFCTypedByImportArgs(int entityLabel) : base(entityLabel) { }

        public string Name { get; set; }
        public string TypeName { get; set; }
        public string ElementTypeName { get; set; }
        public List<IFCPropertyBaseImportArgs> Properties { get; } = new List<IFCPropertyBaseImportArgs>();
    }

    /// <summary>
    /// An opening in an element: its geometry and the elements (doors, windows) that fill it.
    /// </summary>
    [Serializable]
    public class IFCVoidImportArgs : IFCImportArgsBase
    {
        public IFCVoidImportArgs(int entityLabel) : base(entityLabel) { }

        public List<Geometry3DImportArgs> GeomImportArgs { get; } = new List<Geometry3DImportArgs>();
        public List<IFCElementImportArgs> ContainedElements { get; } = new List<IFCElementImportArgs>();
    }

    [Serializable]
    public class IFCElementImportArgs : IFCImportArgsBase
    {
        public IFCElementImportArgs(int entityLabel, string ifcTypeName, IFCReferenceLineImportArgs refLineArgs = null) : base(entityLabel)
        {
            IFCTypeName = ifcTypeName;
            RefLineArgs = refLineArgs;
        }

        /// <summary>The class name of the IFC element, e.g. "IfcWall".</summary>
        public string IFCTypeName { get; }
        public string Tag { get; set; }
        public ElementTypeCategory IFCCategory { get; set; }
        public string IFCMaterial { get; set; }
        public Dictionary<string, string> IFCComponentMaterials { get; set; }
        public IFCMaterialLayerImportArgsContainer MaterialLayersContainer { get; set; }
        public IFCReferenceLineImportArgs RefLineArgs { get; set; }
        public List<Geometry3DImportArgs> GeomImportArgs { get; } = new List<Geometry3DImportArgs>();
        public List<IFCTypedByImportArgs> TypedBy { get; } = new List<IFCTypedByImportArgs>();
        public List<IFCPropertyBaseImportArgs> Properties { get; } = new List<IFCPropertyBaseImportArgs>();
        public List<IFCVoidImportArgs> Voids { get; } = new List<IFCVoidImportArgs>();
        public List<IFCElementImportArgs> ConnectedTo { get; } = new List<IFCElementImportArgs>();
    }

    [Serializable]
    public class IFCBeamImportArgs : IFCElementImportArgs
    {
        public IFCBeamImportArgs(int entityLabel, string ifcTypeName) : base(entityLabel, ifcTypeName) { }

        public bool? IsExternal { get; set; }
        public bool? LoadBearing { get; set; }
    }

    [Serializable]
    public class IFCColumnImportArgs : IFCElementImportArgs
    {
        public IFCColumnImportArgs(int entityLabel, string ifcTypeName) : base(entityLabel, ifcTypeName) { }

        public bool? IsExternal { get; set; }
        public bool? LoadBearing { get; set; }
    }

    [Serializable]
    public class IFCWallImportArgs : IFCElementImportArgs
    {
        public IFCWallImportArgs(int entityLabel, string ifcTypeName) : base(entityLabel, ifcTypeName) { }

        public bool? IsExternal { get; set; }
        public bool? LoadBearing { get; set; }
        public bool? ExtendToStructure { get; set; }
    }

    /// <summary>
    /// A window or a door, with its overall size in internal units when the file gives it.
    /// </summary>
    [Serializable]
    public class IFCOpeningImportArgs : IFCElementImportArgs
    {
        public IFCOpeningImportArgs(int entityLabel, string ifcTypeName) : base(entityLabel, ifcTypeName) { }

        public bool? IsExternal { get; set; }
        public float? OverallWidth { get; set; }
        public float? OverallHeight { get; set; }
    }

    [Serializable]
    public class IFCSlabImportArgs : IFCElementImportArgs
    {
        public IFCSlabImportArgs(int entityLabel, string ifcTypeName) : base(entityLabel, ifcTypeName) { }

        public float? PitchAngle { get; set; }
    }
}
