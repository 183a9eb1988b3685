// Stand-in for RealDWG's Autodesk.AutoCAD.DatabaseServices records and entities (layers, blocks,
// text styles, linetypes, lines, texts, polylines, arcs, meshes, images): only the members part 113
// calls, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.DatabaseServices
{
	public enum LineWeight { ByLineWeightDefault = -3, ByBlock = -2, ByLayer = -1, LineWeight000 = 0, LineWeight025 = 25, LineWeight050 = 50, LineWeight100 = 100, LineWeight211 = 211 }
	public enum AttachmentPoint { TopLeft = 1, TopCenter = 2, TopRight = 3, MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6, BottomLeft = 7, BottomCenter = 8, BottomRight = 9, BaseLeft = 10 }
	public enum Poly3dType { SimplePoly = 0, QuadSplinePoly = 1, CubicSplinePoly = 2 }

	public class LayerTableRecord : SymbolTableRecord
	{
		public ObjectId LinetypeObjectId { get; set; }
		public bool IsOff { get; set; }
		public bool IsFrozen { get; set; }
		public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByAci, 7);
		public LineWeight LineWeight { get; set; } = LineWeight.ByLineWeightDefault;
	}

	public class TextStyleTableRecord : SymbolTableRecord
	{
		public string FileName { get; set; }
		public FontDescriptor Font { get; set; }
		public string BigFontFileName { get; set; }
		public double ObliquingAngle { get; set; }
		public double XScale { get; set; }
	}

	public class LinetypeTableRecord : SymbolTableRecord
	{
		public List<double> DashLengths { get; } = new List<double>();
		public List<double> ShapeScales { get; } = new List<double>();
		public int NumDashes { get { return DashLengths.Count; } }
		public double DashLengthAt(int index) { return DashLengths[index]; }
		public double ShapeScaleAt(int index) { return ShapeScales[index]; }
	}

	public class BlockTableRecord : SymbolTableRecord, IEnumerable
	{
		public const string ModelSpace = "*Model_Space";
		private readonly List<Entity> entities = new List<Entity>();
		public Point3d Origin { get; set; }
		public bool IsFromExternalReference { get; set; }
		public string PathName { get; set; }

		/// <summary>Adds the entity; one with no linetype follows its layer's, as the working database's defaults give.</summary>
		public ObjectId AppendEntity(Entity entity)
		{
			if (entity.LinetypeId.IsNull && HostApplicationServices.WorkingDatabase != null)
				entity.LinetypeId = HostApplicationServices.WorkingDatabase.ByLayerLinetype;
			entities.Add(entity);
			return entity.Register();
		}

		public IEnumerator GetEnumerator()
		{
			foreach (Entity entity in entities)
				yield return entity.ObjectId;
		}
	}

	public class Entity : DBObject
	{
		private ObjectId layerId;
		public ObjectId LayerId
		{
			get { return layerId; }
			set { layerId = value; }
		}
		public string Layer { get { return layerId.IsNull ? "0" : ((SymbolTableRecord)layerId.Target).Name; } }
		public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByLayer, 256);
		public int ColorIndex
		{
			get { return Color.ColorIndex; }
			set { Color = Color.FromColorIndex(ColorMethod.ByAci, (short)value); }
		}
		public double LinetypeScale { get; set; } = 1;
		public ObjectId LinetypeId { get; set; }
		public LineWeight LineWeight { get; set; } = LineWeight.ByLayer;

		/// <summary>A copy with its points moved by the transform.</summary>
		public Entity GetTransformedCopy(Matrix3d transform)
		{
			Entity copy = (Entity)MemberwiseClone();
			copy.ObjectId = default(ObjectId);
			copy.TransformPoints(transform);
			return copy;
		}

		protected virtual void TransformPoints(Matrix3d transform) { }
	}

	public class Line : Entity
	{
		public Line() { }
		public Line(Point3d start, Point3d end) { StartPoint = start; EndPoint = end; }
		public Point3d StartPoint { get; set; }
		public Point3d EndPoint { get; set; }

		protected override void TransformPoints(Matrix3d transform)
		{
			StartPoint = StartPoint.TransformBy(transform);
			EndPoint = EndPoint.TransformBy(transform);
		}
	}

	public class DBText : Entity
	{
		public string TextString { get; set; }
		public AttachmentPoint Justify { get; set; }
		public Point3d AlignmentPoint { get; set; }
		public Point3d Position { get; set; }
		public double Rotation { get; set; }
		public double Height { get; set; }
		public ObjectId TextStyleId { get; set; }
	}

	public class AttributeReference : DBText
	{
		public string Tag { get; set; }
	}

	public class AttributeDefinition : DBText
	{
		public string Tag { get; set; }
		public bool IsMTextAttributeDefinition { get { return MTextAttributeDefinition != null; } }
		public MText MTextAttributeDefinition { get; set; }
	}

	public class AttributeCollection : List<ObjectId> { }

	public class MText : Entity
	{
		public string Contents { get; set; }
		public string Text { get { return Contents; } }
		public Point3d Location { get; set; }
		public double Rotation { get; set; }
		public double TextHeight { get; set; }
		public double Width { get; set; }
		public ObjectId TextStyleId { get; set; }
		public string TextStyleName { get { return TextStyleId.IsNull ? "Standard" : ((SymbolTableRecord)TextStyleId.Target).Name; } }
		public AttachmentPoint Attachment { get; set; }

		/// <summary>Static columns of the given width; the text's width is one column.</summary>
		public void SetStaticColumns(double width, double gutter, short count) { Width = width; }
	}

	public class Polyline : Entity
	{
		private readonly List<Point2d> vertices = new List<Point2d>();
		public int NumberOfVertices { get { return vertices.Count; } }
		public bool Closed { get; set; }
		public void AddVertexAt(int index, Point2d point, double bulge, double startWidth, double endWidth) { vertices.Insert(index, point); }
		public Point2d GetPoint2dAt(int index) { return vertices[index]; }
		public LineSegment2d GetLineSegment2dAt(int index) { return new LineSegment2d(vertices[index], vertices[(index + 1) % vertices.Count]); }
	}

	public class Vertex2d : Entity
	{
		public Point3d Position { get; set; }
	}

	public class Polyline2d : Entity, IEnumerable
	{
		public List<Vertex2d> Vertices { get; } = new List<Vertex2d>();
		public bool Closed { get; set; }
		public Point3d VertexPosition(Vertex2d vertex) { return vertex.Position; }
		public IEnumerator GetEnumerator() { return Vertices.GetEnumerator(); }
	}

	public class Polyline3d : Entity
	{
		public Polyline3d(Poly3dType type, Point3dCollection vertices, bool closed) { Vertices = vertices; Closed = closed; }
		public Point3dCollection Vertices { get; }
		public bool Closed { get; }
	}

	public class Circle : Entity
	{
		public Point3d Center { get; set; }
		public Vector3d Normal { get; set; } = new Vector3d(0, 0, 1);
		public double Radius { get; set; }
	}

	public class Arc : Circle
	{
		public double StartAngle { get; set; }
		public double EndAngle { get; set; }
	}

	public class Ellipse : Entity
	{
		public Point3d Center { get; set; }
		public Vector3d MajorAxis { get; set; }
		public Vector3d MinorAxis { get; set; }
	}

	public class Spline : Entity
	{
		public List<Point3d> FitPoints { get; } = new List<Point3d>();
		public List<Point3d> ControlPoints { get; } = new List<Point3d>();
		public int NumFitPoints { get { return FitPoints.Count; } }
		public int NumControlPoints { get { return ControlPoints.Count; } }
		public Point3d GetFitPointAt(int index) { return FitPoints[index]; }
		public Point3d GetControlPointAt(int index) { return ControlPoints[index]; }
	}

	public class Solid : Entity
	{
		public Solid(Point3d p0, Point3d p1, Point3d p2) : this(p0, p1, p2, p2) { }
		public Solid(Point3d p0, Point3d p1, Point3d p2, Point3d p3) { Corners = new[] { p0, p1, p2, p3 }; }
		public Point3d[] Corners { get; }
	}

	public class Solid3d : Entity { }
	public class PolyFaceMesh : Entity { }
	public class PolygonMesh : Entity { }
	public class Face : Entity { }

	public class SubDMesh : Entity
	{
		public Point3dCollection Vertices { get; private set; }
		public Int32Collection FaceList { get; private set; }

		public void SetSubDMesh(Point3dCollection vertices, Int32Collection faceList, int smoothLevel)
		{
			Vertices = vertices;
			FaceList = faceList;
		}

		/// <summary>No solid modeller stands behind the stand-in: conversion is refused.</summary>
		public Solid3d ConvertToSolid(bool convertAsSmooth, bool optimize)
		{
			throw new Autodesk.AutoCAD.Runtime.Exception(Autodesk.AutoCAD.Runtime.ErrorStatus.NotImplementedYet, "No solid modeller.");
		}
	}

	public class BlockReference : Entity
	{
		public BlockReference(Point3d position, ObjectId blockTableRecord) { Position = position; BlockTableRecord = blockTableRecord; }
		public Point3d Position { get; set; }
		public ObjectId BlockTableRecord { get; }
		public double Rotation { get; set; }
		public AttributeCollection AttributeCollection { get; } = new AttributeCollection();

		/// <summary>Rotation about Z, then the move to the insertion point.</summary>
		public Matrix3d BlockTransform
		{
			get
			{
				double c = Math.Cos(Rotation), s = Math.Sin(Rotation);
				return new Matrix3d(new[] { c, -s, 0, Position.X, s, c, 0, Position.Y, 0, 0, 1, Position.Z, 0, 0, 0, 1 });
			}
		}
	}

	public class RasterImageDef : DBObject
	{
		public string SourceFileName { get; set; }
		public bool IsLoaded { get; private set; }
		public void Load() { IsLoaded = System.IO.File.Exists(SourceFileName); }

		public static ObjectId GetImageDictionary(Database database) { return database.ImageDictionaryId; }

		public static ObjectId CreateImageDictionary(Database database)
		{
			database.ImageDictionaryId = new DBDictionary().Register();
			return database.ImageDictionaryId;
		}

		/// <summary>The file's name without folder or extension.</summary>
		public static string SuggestName(DBDictionary dictionary, string fileName) { return System.IO.Path.GetFileNameWithoutExtension(fileName); }
	}

	public class RasterImage : Entity
	{
		public ObjectId ImageDefId { get; set; }
		public CoordinateSystem3d Orientation { get; set; }
		public double Rotation { get; set; }
	}
}
