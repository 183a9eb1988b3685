using System.Drawing;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// What part 193's CAD prism hands the IFC and MCAD exporters: its solid as one mesh in the
// parent's space (written from its callers; no part declares them).
namespace Daldaren.ServiceInterfaces.IFCExporter
{
    public static partial class IFCExportArgsUtilities
    {
        /// <summary>
        /// The faces of every solid in the primitive (a group is walked through), their vertices
        /// moved by transform, as one mesh.
        /// </summary>
        public static Mesh ProcessPrimitive(Primitive primitive, Matrix3D transform)
        {
            Mesh mesh = new Mesh();
            AddSolids(mesh, primitive, transform);
            return mesh;
        }

        private static void AddSolids(Mesh mesh, Primitive primitive, Matrix3D transform)
        {
            GroupPrimitive group = primitive as GroupPrimitive;
            if (group != null)
            {
                foreach (Primitive child in group.Primitives)
                    AddSolids(mesh, child, transform);
                return;
            }
            Solid3D solid = primitive as Solid3D;
            if (solid == null)
                return;
            foreach (Mesh.Face face in solid.Mesh.Faces)
            {
                Vector3DStruct[] vertices = new Vector3DStruct[face.Count];
                for (int i = 0; i < face.Count; i++)
                    vertices[i] = (Vector3DStruct)(transform * solid.Mesh.Vertices[face.Start + i]);
                mesh.AddFaceRange(mesh.AddVertices(vertices), face.Count).Normal = face.Normal;
            }
        }
    }
}

namespace Daldaren.ServiceInterfaces.MCADExporter
{
    public static partial class MCADExportArgsUtilities
    {
        public static Mesh ProcessPrimitive(Primitive primitive, Matrix3D transform)
        {
            return IFCExporter.IFCExportArgsUtilities.ProcessPrimitive(primitive, transform);
        }
    }

    /// <summary>
    /// A panel obstruction for the MCAD export: its name, id, mesh, colour and the parent's transform.
    /// </summary>
    public class PanelObstructionMCADExportArgs
    {
        public PanelObstructionMCADExportArgs(string name, System.Guid id, Mesh mesh, Color color, Transform3D transform)
        {
            Name = name;
            ID = id;
            Mesh = mesh;
            Color = color;
            Transform = transform;
        }

        public string Name { get; }

        public System.Guid ID { get; }

        public Mesh Mesh { get; }

        public Color Color { get; }

        public Transform3D Transform { get; }
    }
}
