/*
 * Holds a perimeter as a settable list of line segments, which stays null until assigned.
 */
namespace LormeNix.PlugIn.PanelObjects
{
	using System.Collections.Generic;
	using Daldaren.Geometry;

	public class CassettePerimeterObj
	{
		public List<LineSeg> Segments
		{
			get;
			set;
		}

		public CassettePerimeterObj()
		{
		}
	}
}
