using Daldaren.Geometry;

namespace LormeNix.PlugIn.PanelObjects
{
	/// <summary>
	/// Describes an "Opening" for a floor or roof panel; equivalent to an OPEN ObR.
	/// </summary>
	public class ObstructionObj
	{
		public ObstructionType ObstructionType { get; set; }
		public ObstructionShape Shape { get; set; }
		public string Label { get; set; }
		public PolygonN Polygon { get; set; }
		public float Diameter { get; set; }
		public float Depth { get; set; }

		/// <summary>
		/// Defaults describe a horizontal circular opening with zero diameter and depth, so a
		/// caller must set size before the opening means anything.
		/// </summary>
		public ObstructionObj()
		{
			ObstructionType = ObstructionType.Horizontal;
			Shape = ObstructionShape.Circular;
			Label = "";
			// Polygon starts empty rather than null, even for the circular default shape.
			Polygon = new PolygonN();
			Diameter = 0F;
			Depth = 0F;
		}
	}
}
