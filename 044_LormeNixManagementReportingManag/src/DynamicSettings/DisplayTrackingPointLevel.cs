using System;
using System.Collections.Generic;

using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// A class that stores tracking point level information
	/// </summary>
	public class DisplayTrackingPointLevel : ObservableObject, IDisplayTrackingPointGrouping
	{
		private readonly BusinessObjectType										_businessObjectType;
		private readonly String													_name;
		/// <summary>
		/// Only the top groups of this level; deeper groups hang off each group's SubGroups.
		/// </summary>
		private readonly List<DisplayTrackingPointGroup>						_groups = new List<DisplayTrackingPointGroup>();

		/// <summary>
		/// The level's type
		/// </summary>
		public BusinessObjectType BusinessObjectType
		{
			get { return _businessObjectType; }
		}

		/// <summary>
		/// The display name of the level
		/// </summary>
		public String Name
		{
			get { return _name; }
		}

		/// <summary>
		/// The groups for this level
		/// </summary>
		public IList<DisplayTrackingPointGroup> Groups
		{
			get { return _groups; }
		}

		/// <summary>
		/// Standard ctor
		/// </summary>
		/// <param name="businessObjectType">The level's type</param>
		/// <param name="name">The display name of the level</param>
		public DisplayTrackingPointLevel(BusinessObjectType businessObjectType, String name)
		{
			_businessObjectType = businessObjectType;
			// A level has no selection state of its own; selection lives on the tracking points
			// below it.
			_name = name;
		}
	}
}
