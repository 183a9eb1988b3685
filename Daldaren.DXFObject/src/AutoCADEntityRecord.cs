using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.DXFObject
{
	/// <summary>What a record to be written to a drawing draws or starts.</summary>
	public enum AutoCADEntityType
	{
		Layer,
		Line,
		Text,
		MText,
		PolylineStart,
		PolylineZPoint,
		PolylineEnd,
		PolylineMesh,
		SolidMesh,
		BlockBegin,
		BlockEnd,
		BlockRef,
		ArcCenter,
		Picture
	}

	/// <summary>One record to be written to a drawing: its kind, points, values and pen.</summary>
	public interface IAutoCADEntityRecord
	{
		AutoCADEntityType Type { get; }
		string FirstValue { get; }
		string SecondValue { get; }
		FPoint[] FirstSeg { get; }
		double Angle { get; }
		double Height { get; }
		double Width { get; }
		int FirstFlag { get; }
		int SecondFlag { get; }
		Mesh Mesh { get; }
		string Layer { get; }
		int Color { get; }
		bool ColorByLayer { get; }
		double LineScale { get; }
	}

	/// <summary>A block reference record, placed at its insertion point.</summary>
	public interface IBlockReferenceEntityRecord : IAutoCADEntityRecord
	{
		Point3D InsertionPoint { get; }
	}
}
