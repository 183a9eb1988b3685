using System;
using Daldaren.Geometry;
using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Contains methods used to query a hoist zone's objects.
	/// </summary>
	public interface IHoistZoneEntityData: IHoistZoneBasics
	{
		/// <summary>
		/// The unique identifier indicating a hoist zone.
		/// </summary>
		Guid HoistZoneID { get; }

		/// <summary>
		/// Where the hoist zones are placed.
		/// </summary>
		PolygonN PlanPolygon { get; }

		/// <summary>
		/// The angle of Hoist Zone
		/// </summary>
		float Angle { get; }

		/// <summary>
		/// The scheme name's UniqueName used for the hoist zone.
		/// </summary>
		string SchemeUsed { get; }

		/// <summary>
		/// The bottom height for the hoist zone.
		/// </summary>
		float BottomHeight { get; }
	}
}
