using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using Daldaren.LocalizedStrings;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Contains a HoistZoneProperties object as well as information used when displayed in the DisplayProperties' window.
	/// </summary>
	public class DisplayHoistZoneProperties : DisplayPropertiesBase
	{
		private List<string> _schemeNames;
		private HoistZoneProperties _containedProperties;
		private HoistZoneUsage _usage;
		 
		/// <summary>
		/// The list of display friendly scheme names. Should be translated.
		/// </summary>
		[Browsable(false)]
		public List<string> SchemeNames
		{
			get { return _schemeNames; }
			set { _schemeNames = value; }
		}
		/// <summary>
		/// The properties contained in this display class.
		/// </summary>
		[Browsable(false)]
		public HoistZoneProperties ContainedProperties
		{
			get { return _containedProperties; }
		}
		/// <summary>
		/// BDS-required constructor. Should not be used by developers.
		/// </summary>
		[Browsable(false)]
		public DisplayHoistZoneProperties() : base()
		{
			// This constructor leaves the usage at Unknown, so every usage-driven show and
			// read-only test is false.
			_containedProperties = new HoistZoneProperties();
		}
		/// <summary>
		/// Constructor that allows developers to create a properties object for specific use cases.
		/// </summary>
		public DisplayHoistZoneProperties(HoistZoneProperties props, HoistZoneUsage usage)
		{
			if ( props != null )
			{
				// The incoming properties are cloned with their id kept, so edits in the grid do
				// not reach the caller's object until they are copied back.
				_containedProperties = new HoistZoneProperties(props, false);
			}
			else
			{
				_containedProperties = new HoistZoneProperties();
			}
			_usage = usage;
		}


		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return DisplayPropertyTypeName; }
		}

		/// <summary>
		/// A string describing the type of display properties contained within the object.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.HoistZoneString); }
		}

		/// <summary>
		/// Contains the contained display properties boject.
		/// </summary>
		[Browsable(false)]
		public HoistZoneProperties Properties
		{
			get { return _containedProperties; }
			set { _containedProperties = value; }
		}

		// Only show if a hoist zone is currently being viewed in an individual truss view
		private bool OnlyShowForTruss
		{
			get
			{
				// Both truss-view modes are tested separately, because a combined flag value would
				// match neither check.
				return _usage == HoistZoneUsage.TrussView || _usage == HoistZoneUsage.TrussElevationInput;
			}
		}
		// Only show for shape-based trusses input
		private bool OnlyShowForNewShapeTruss
		{
			get
			{
				return _usage == HoistZoneUsage.TrussElevationHiddenLocation;
			}
		}

		// Only show when the plan view is active
		private bool OnlyShowForPlanView
		{
			get
			{
				return _usage == HoistZoneUsage.PlanView;
			}
		}

		// Only read only for Truss Elevation
		private bool ReadOnlyForTrussElevation
		{
			get
			{
				// Only TrussView is read-only, while TrussElevationInput stays editable.
				return _usage == HoistZoneUsage.TrussView;
			}
		}

		#region Displayed Properties
		/// <summary>
		/// Snap-to grid scheme name
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((ushort)LocalizedStrings.Strings.ID.HoistZoneSchemeCategory, 5)]
		[SortHint(1)]
		[LocDisplayName((ushort)LocalizedStrings.Strings.ID.HoistZoneSchemeTitle)]
		[LocDescription((ushort) LocalizedStrings.Strings.ID.HoistZoneSchemeDescription)]
		[DynamicBrowsable("OnlyShowForPlanView")]
		public StringPicker DisplaySchemes
		{
			get
			{
				// SchemeNames must be set before this getter runs, because building the list from
				// null throws.
				List<string> names = new List<string>(SchemeNames);
				if (!names.Contains(ContainedProperties.SchemeUsed))
				{
					// This catches the case where the hoist zone has a scheme applied but the truss/hip 
					// does not. The scheme applied to it needs to be available to be selected.
					names.Insert(0, ContainedProperties.SchemeUsed);
				}
				return new StringPicker(names, ContainedProperties.SchemeUsed);
			}
			set
			{
				// A picked value that is not a string stores null as the scheme name.
				ContainedProperties.SchemeUsed = value.CurrentData as string;
			}
		}

		/// <summary>
		/// The capacity of the hoist zone.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((ushort)LocalizedStrings.Strings.ID.HoistZone, 10)]
		[SortHint(20)]
		[LocDisplayName((ushort)Strings.ID.HoistZoneCapacityTitle)]
		[LocDescription((ushort)Strings.ID.HoistZoneCapacityDescription)]
		[DynamicReadOnly("ReadOnlyForTrussElevation")]
		public Mass DisplayHoistCapacity
		{
			get
			{
				// The picker limits capacity to 100 to 500 kg, converted to internal units. The
				// setter stores the value without checking this range.
				float lower = UnitsFactory.DefaultInstance.MassToInternal(100.0f, MassUnits.kg);
				float upper = UnitsFactory.DefaultInstance.MassToInternal(500.0f, MassUnits.kg);
				return new Mass(ContainedProperties.HoistCapacity, lower, upper);
			}
			set
			{
				ContainedProperties.HoistCapacity = value.Value;
			}
		}

		/// <summary>
		/// Turns the group breakout option for labesl applied to the hoist area on or off.
		/// </summary>
		[CategorySortHint((ushort)LocalizedStrings.Strings.ID.HoistZone, 10)]
		[SortHint(25)]
		[LocDisplayName((ushort)Strings.ID.HoistZoneLabelBreakoutOptionTitle)]
		[LocDescription((ushort)Strings.ID.HoistZoneLabelBreakoutOptionDescription)]
		[RefreshProperties(RefreshProperties.All)]
		[DynamicReadOnly("ReadOnlyForTrussElevation")]
		public EnumPicker DisplayLabelBreakoutOption
		{
			get
			{
				return new EnumPicker(ContainedProperties.LabelBreakoutOption);
			}
			set
			{
				// The cast assumes the picker holds a LabelGroupBreakoutOption and throws if it
				// does not.
				ContainedProperties.LabelBreakoutOption = (LabelGroupBreakoutOption)value.CurrentData;
			}
		}

		#endregion
	}

}
