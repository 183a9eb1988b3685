using System;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// A node of the tracking point selection tree that can hold groups and tracking points: a
	/// level (DisplayTrackingPointLevel) or a group (DisplayTrackingPointGroup).
	/// </summary>
	public interface IDisplayTrackingPointGrouping
	{
		/// <summary>The display name of the level or group</summary>
		String Name { get; }
	}
}
