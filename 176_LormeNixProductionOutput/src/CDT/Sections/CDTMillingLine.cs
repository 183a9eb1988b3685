/*
 * Writes one vertex of a milling path as an ML record, converting its coordinates into output
 * units in place first.
 */
using LormeNix.Production.Output.CDT.Helpers;

namespace LormeNix.Production.Output.CDT.Sections
{
    /// <summary>
    /// Cut line in a milling board
    /// </summary>
    public class CDTMillingLine
	{
		private const string MARKER = "ML";
		private double _minX;          //	X
		private double _minY;          //	Y
		private double _minZ;          //	Z

		public CDTMillingLine() { }

		public CDTMillingLine(double minX, double minY, double minZ)
		{
			Init(minX, minY, minZ);
		}

		public double MinX
		{
			get { return _minX; }
			set { _minX = value; }

		}

		public double MinY
		{
			get { return _minY; }
			set { _minY = value; }
		}

		public double MinZ
		{
			get { return _minZ; }
			set { _minZ = value; }
		}

		private void Init(double minX, double minY, double minZ)
		{
			MinX = minX;
			MinY = minY;
			MinZ = minZ;
		}

		/// <summary>
		/// After this call the coordinates hold converted values, so a second call would convert
		/// them again.
		/// </summary>
		public void Write(CDTWriter writer)
		{
			MinX = writer.ConvertValue(MinX);
			MinY = writer.ConvertValue(MinY);
			MinZ = writer.ConvertValue(MinZ);

			writer.Write(MARKER + ":");
			writer.Write(string.Format("{0,8}:", MinX));
			writer.Write(string.Format("{0,8}:", MinY));
			writer.Write(string.Format("{0,8};", MinZ));
			writer.WriteLine("");
		}
	}
}
