using System.Xml.Serialization;
using Daldaren.Util;
using Daldaren.Plugin;
using Daldaren.Geometry;
using LormeNix.PlugIn;
using LormeNix.PlugIn.PanelUtils;

namespace LormeNix.PlugIn.PanelObjects
{
	/// <summary>
	/// Purpose of an opening or fitting cut into a panel.
	/// </summary>
	public enum ObstructionFunction
	{
		Hole,
		AccessoryItem,
		LiftingPoint
	}

	public enum ObstructionShape
	{
		Circular,
		Rectangular,
		Ellipse,
		Obround,
		// A square lifting point, which part 015 routes as a rectangle.
		Square
	}

	public enum ObstructionType
	{
		Horizontal,
		Vertical,
		// A floor panel's obstructions (FloorPanelObjectsHelpers): an upright one is written as a
		// glulam beam, any other as a tube.
		Tube,
		GlulamBeam,
		// Part 171's WUP writer cuts only these (an opening through the panel): no file gives its
		// number, so it is last. FloorPanelObjectsHelpers makes none yet.
		Hole,
	}

	/// <summary>
	/// Vertical alignment of an obstruction, ordered bottom to top.
	/// </summary>
	public enum ObstructionVerticalJustification
	{
		Bottom,
		Center,
		Top
	}

}
