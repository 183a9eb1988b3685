// Stand-in for RealDWG's Autodesk.AutoCAD.Colors: only the members part 113 calls.
namespace Autodesk.AutoCAD.Colors
{
	public enum ColorMethod { ByLayer = 0xC0, ByBlock = 0xC1, ByAci = 0xC3 }

	public sealed class Color
	{
		private Color(ColorMethod method, short index) { ColorMethod = method; ColorIndex = index; }

		public ColorMethod ColorMethod { get; }

		/// <summary>The palette index; 256 is by layer, 0 by block.</summary>
		public short ColorIndex { get; }

		public static Color FromColorIndex(ColorMethod method, short index)
		{
			return new Color(method, method == ColorMethod.ByLayer ? (short)256 : method == ColorMethod.ByBlock ? (short)0 : index);
		}
	}
}
