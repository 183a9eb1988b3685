// Stand-in for Xbim.Common's geometry types (xBIM toolkit), which no registry serves: points,
// vectors and transforms, and the shape store that a geometry engine fills with the triangulated
// shapes of a model's products, as the IFC import (part 082) reads them. The store is held in
// memory; no engine fills it here (see Xbim.ModelGeometry.Scene).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xbim.Common
{
    /// <summary>
    /// Reports progress of a long step in percent, with a state (a text) for the user.
    /// </summary>
    public delegate void ReportProgressDelegate(int percentProgress, object userState);
}

namespace Xbim.Common.Geometry
{
    public struct XbimPoint3D
    {
        public XbimPoint3D(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public struct XbimVector3D
    {
        public XbimVector3D(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public XbimVector3D Normalized()
        {
            double length = Math.Sqrt(X * X + Y * Y + Z * Z);
            return length == 0 ? this : new XbimVector3D(X / length, Y / length, Z / length);
        }

        public XbimVector3D CrossProduct(XbimVector3D v)
        {
            return new XbimVector3D(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        }
    }

    /// <summary>
    /// An affine transform: rows of the 3 by 3 part, then the offset (points are rows, as in xBIM).
    /// </summary>
    public struct XbimMatrix3D
    {
        private readonly double[] _m;

        public XbimMatrix3D(double m11, double m12, double m13, double m21, double m22, double m23,
            double m31, double m32, double m33, double offsetX, double offsetY, double offsetZ)
        {
            _m = new[] { m11, m12, m13, m21, m22, m23, m31, m32, m33, offsetX, offsetY, offsetZ };
        }

        public static XbimMatrix3D Identity => new XbimMatrix3D(1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0);

        public XbimPoint3D Transform(XbimPoint3D p)
        {
            double[] m = _m ?? Identity._m;
            return new XbimPoint3D(
                p.X * m[0] + p.Y * m[3] + p.Z * m[6] + m[9],
                p.X * m[1] + p.Y * m[4] + p.Z * m[7] + m[10],
                p.X * m[2] + p.Y * m[5] + p.Z * m[8] + m[11]);
        }
    }

    public enum XbimGeometryRepresentationType
    {
        OpeningsAndAdditionsExcluded,
        OpeningsAndAdditionsIncludedSubtracted,
        OpeningsAndAdditionsIncludedNotSubtracted,
        OpeningsAndAdditionsOnly
    }

    /// <summary>
    /// One placed use of a shape by a product.
    /// </summary>
    public class XbimShapeInstance
    {
        public int InstanceLabel { get; set; }
        public int IfcProductLabel { get; set; }
        public int ShapeGeometryLabel { get; set; }
        public XbimGeometryRepresentationType RepresentationType { get; set; }
        public XbimMatrix3D Transformation { get; set; }
    }

    /// <summary>
    /// A shape's triangulation, in the binary form ReadShapeTriangulation reads.
    /// </summary>
    public class XbimShapeGeometry
    {
        public int ShapeLabel { get; set; }
        public byte[] ShapeData { get; set; }
    }

    public class XbimFaceTriangulation
    {
        public XbimFaceTriangulation(IList<int> indices) { Indices = indices; }

        /// <summary>Vertex indices, three per triangle.</summary>
        public IList<int> Indices { get; }
    }

    public class XbimShapeTriangulation
    {
        public XbimShapeTriangulation(IEnumerable<XbimPoint3D> vertices, IEnumerable<XbimFaceTriangulation> faces)
        {
            Vertices = vertices;
            Faces = faces;
        }

        public IEnumerable<XbimPoint3D> Vertices { get; }
        public IEnumerable<XbimFaceTriangulation> Faces { get; }
    }

    public interface IGeometryStoreReader : IDisposable
    {
        IEnumerable<XbimShapeInstance> ShapeInstancesOfEntity(IPersistEntity entity);

        XbimShapeGeometry ShapeGeometry(int shapeGeometryLabel);
    }

    public interface IGeometryStore : IDisposable
    {
        bool IsEmpty { get; }

        IGeometryStoreReader BeginRead();
    }

    /// <summary>
    /// The shapes of a model, held in memory.
    /// </summary>
    public class InMemoryGeometryStore : IGeometryStore, IGeometryStoreReader
    {
        public List<XbimShapeInstance> ShapeInstances { get; } = new List<XbimShapeInstance>();

        public List<XbimShapeGeometry> ShapeGeometries { get; } = new List<XbimShapeGeometry>();

        public bool IsEmpty => ShapeGeometries.Count == 0;

        public IGeometryStoreReader BeginRead() => this;

        public IEnumerable<XbimShapeInstance> ShapeInstancesOfEntity(IPersistEntity entity)
        {
            return ShapeInstances.Where(s => s.IfcProductLabel == entity.EntityLabel);
        }

        public XbimShapeGeometry ShapeGeometry(int shapeGeometryLabel)
        {
            return ShapeGeometries.First(g => g.ShapeLabel == shapeGeometryLabel);
        }

        public void Dispose()
        {
        }
    }
}

namespace Xbim.Common.XbimExtensions
{
    using Xbim.Common.Geometry;

    public static class BinaryReaderExtensions
    {
        /// <summary>
        /// Reads a triangulated shape: the vertex count and each vertex's x, y and z (doubles), then
        /// the face count and, for each face, its index count and the indices (ints).
        /// </summary>
        public static XbimShapeTriangulation ReadShapeTriangulation(this BinaryReader reader)
        {
            var vertices = new List<XbimPoint3D>();
            for (int i = reader.ReadInt32(); i > 0; i--)
                vertices.Add(new XbimPoint3D(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble()));
            var faces = new List<XbimFaceTriangulation>();
            for (int i = reader.ReadInt32(); i > 0; i--)
            {
                var indices = new List<int>();
                for (int j = reader.ReadInt32(); j > 0; j--)
                    indices.Add(reader.ReadInt32());
                faces.Add(new XbimFaceTriangulation(indices));
            }
            return new XbimShapeTriangulation(vertices, faces);
        }
    }
}
