using System;

using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// The line ids for sheet zone snap points entity.
    /// </summary>
    [Flags]
    public enum SheetZoneSnapPointsLineID : int
    {
        /// <summary>
        /// The line id for sheet zone snap points.
        /// </summary>
        [NoColor, NoSwitch]
        SheetZoneSnapPoints = 1
    }

    /// <summary>
    /// Interface required for sheet zone snap points entity.
    /// </summary>
	public interface ISheetZoneSnapPointsEntity : IEntity, IEntityID
	{
		/// <summary>
		/// The property state snap point driven by Plan. To be express in plan view coordinates.
		/// </summary>
		FPointArray PlanSnapPoints { get; set; }

		/// <summary>
		/// The property state snap point driven by Elevation. To be express in elevation view coordinates.
		/// </summary>
		FPointArray ElevationSnapPoints { get; set; }
	}
}
