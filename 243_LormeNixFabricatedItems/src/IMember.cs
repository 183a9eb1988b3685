using System.Collections.Generic;
using LormeNix.Geometry;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A member of a fabricated item: a chord, web, stud or other piece cut from one material.
	/// </summary>
	public interface IMember
	{
		IEnumerable<INotch> Notches { get; }

		Polygon2D Polygon { get; }
	}
}
