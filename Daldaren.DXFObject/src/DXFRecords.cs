using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.DXFObject
{
	/// <summary>
	/// A linetype read from a drawing: its dash lengths and their scale, or one of the two plain
	/// kinds (follow the layer, solid).
	/// </summary>
	public class ACLinetype
	{
		public static readonly ACLinetype LayerLinetype = new ACLinetype(new float[0], 1) { ByLayer = true };
		public static readonly ACLinetype SolidLinetype = new ACLinetype(new float[0], 1);

		public ACLinetype(float[] dashes, float scale)
		{
			Dashes = dashes;
			Scale = scale;
		}

		public float[] Dashes { get; }
		public float Scale { get; }
		public bool ByLayer { get; private set; }
		public bool IsSolid { get { return !ByLayer && Dashes.Length == 0; } }
	}

	/// <summary>A layer read from a drawing.</summary>
	public interface IDXFLayerRecord
	{
		string Name { get; }
		bool IsOn { get; }
		bool IsFrozen { get; }
		int Color { get; }
		ACLinetype LineType { get; }
		float LineWeight { get; }
	}

	public class DXFLayerRecord : IDXFLayerRecord
	{
		public DXFLayerRecord(string name, bool isOn, bool isFrozen, int color, ACLinetype lineType, float lineWeight)
		{
			Name = name;
			IsOn = isOn;
			IsFrozen = isFrozen;
			Color = color;
			LineType = lineType;
			LineWeight = lineWeight;
		}

		public string Name { get; }
		public bool IsOn { get; }
		public bool IsFrozen { get; }
		public int Color { get; }
		public ACLinetype LineType { get; }
		public float LineWeight { get; }
	}

	/// <summary>An entity read from a drawing, in the program's units, with its layer and pen.</summary>
	public interface IDXFBaseRecord
	{
		string Layer { get; }
		int Color { get; }
		ACLinetype LineType { get; }
		float LineWeight { get; }
	}

	public abstract class DXFBaseRecord : IDXFBaseRecord
	{
		protected DXFBaseRecord(string layer, int color, ACLinetype lineType, float lineWeight)
		{
			Layer = layer;
			Color = color;
			LineType = lineType;
			LineWeight = lineWeight;
		}

		public string Layer { get; }
		public int Color { get; }
		public ACLinetype LineType { get; }
		public float LineWeight { get; }
	}

	public class DXFLineRecord : DXFBaseRecord
	{
		public DXFLineRecord(float x1, float y1, float x2, float y2, string layer, int color, ACLinetype lineType, float lineWeight)
			: base(layer, color, lineType, lineWeight)
		{
			Start = new FPoint(x1, y1);
			End = new FPoint(x2, y2);
		}

		public FPoint Start { get; }
		public FPoint End { get; }
	}

	public class DXFTextRecord : DXFBaseRecord
	{
		public DXFTextRecord(float x, float y, string layer, float height, float rotation, string text, int color, ACLinetype lineType, float lineWeight)
			: base(layer, color, lineType, lineWeight)
		{
			Location = new FPoint(x, y);
			Height = height;
			Rotation = rotation;
			Text = text;
		}

		public FPoint Location { get; }
		public float Height { get; }
		public float Rotation { get; }
		public string Text { get; }
	}

	public class DXFMtextRecord : DXFTextRecord
	{
		public DXFMtextRecord(float x, float y, float width, float height, float rotation, int attachment, string text, string style, string layer, int color, ACLinetype lineType, float lineWeight)
			: base(x, y, layer, height, rotation, text, color, lineType, lineWeight)
		{
			Width = width;
			Attachment = attachment;
			Style = style;
		}

		public float Width { get; }
		public int Attachment { get; }
		public string Style { get; }
	}

	public class DXFCircleRecord : DXFBaseRecord
	{
		public DXFCircleRecord(float x, float y, float radius, string layer, int color, ACLinetype lineType, float lineWeight)
			: base(layer, color, lineType, lineWeight)
		{
			Center = new FPoint(x, y);
			Radius = radius;
		}

		public FPoint Center { get; }
		public float Radius { get; }
	}

	public class DXFArcRecord : DXFCircleRecord
	{
		public DXFArcRecord(float x, float y, float radius, float startAngle, float endAngle, string layer, int color, ACLinetype lineType, float lineWeight)
			: base(x, y, radius, layer, color, lineType, lineWeight)
		{
			StartAngle = startAngle;
			EndAngle = endAngle;
		}

		public float StartAngle { get; }
		public float EndAngle { get; }
	}

	public class DXFEllipseRecord : DXFBaseRecord
	{
		public DXFEllipseRecord(float x, float y, float majorX, float majorY, float minorX, float minorY, string layer, int color, ACLinetype lineType, float lineWeight)
			: base(layer, color, lineType, lineWeight)
		{
			Center = new FPoint(x, y);
			MajorAxis = new FPoint(majorX, majorY);
			MinorAxis = new FPoint(minorX, minorY);
		}

		public FPoint Center { get; }
		public FPoint MajorAxis { get; }
		public FPoint MinorAxis { get; }
	}

	public class DXFPolyLineRecord : DXFBaseRecord
	{
		public DXFPolyLineRecord(FPoint[] points, bool closed, string layer, int color, ACLinetype lineType, float lineWeight)
			: base(layer, color, lineType, lineWeight)
		{
			Points = points;
			Closed = closed;
		}

		public FPoint[] Points { get; }
		public bool Closed { get; }
	}

	public class DXFSplineRecord : DXFPolyLineRecord
	{
		public DXFSplineRecord(FPoint[] fitPoints, float tension, string layer, int color, ACLinetype lineType, float lineWeight)
			: base(fitPoints, false, layer, color, lineType, lineWeight)
		{
			Tension = tension;
		}

		public float Tension { get; }
	}

	/// <summary>The records read from a drawing, and whether it held 3D objects that were left out.</summary>
	public class DXFRecordCollection
	{
		public DXFRecordCollection(List<IDXFBaseRecord> records, bool contains3DObjects)
		{
			Records = records;
			Contains3DObjects = contains3DObjects;
		}

		public List<IDXFBaseRecord> Records { get; }
		public bool Contains3DObjects { get; }
	}
}
