/*
 * Adds linear-element display state on top of DisplayCADBaseProperties: a length, an input-mode
 * flag, a selected line input method and a flag that allows that method to be shown. The input
 * method picker is shown only when BrowsableInputMethod and InInputMode are both true, and the
 * length's read-only state is tied to InInputMode. These values are plain fields with no link to
 * the wrapped CADBaseProperties.
 */
using System;
using System.ComponentModel;
using DisplayPropertiesStrings = LormeNix.DisplayProperties.Strings;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.LibraryItemPreferences;
using static Daldaren.Shared.Units;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.GripEditing;
using Daldaren.Shared.Properties.CADTools;
using Daldaren.Shared.DisplayProperties.Toolbox;
using Daldaren.Shared.Services;
using Daldaren.Shared.Services.OSGrip;
using Daldaren.Shared.Services.OSGrip.OSGripViewModels;
using Daldaren.Shared.Settings.Branding;
using Daldaren.Shared.Utility;
using Daldaren.Shared.Components.Panels.PanelOptions;
using Daldaren.Shared.Licensing;
using Daldaren.Shared.Services.OSGrip.Messages;
using Daldaren.Shared.Services.OSGrip.WebRequestFramework;
using Daldaren.Shared.Services.GetSpanServices;
using Daldaren.Shared.Services.GetSpanServices.FetchGetSpanItems;
using Daldaren.Shared.Services.GetSpanServices.FetchServices;
using Daldaren.Shared.Services.GetSpanServices.RequestServices;
using Daldaren.Shared.Services.GetSpanServices.ResponseServices;
using Daldaren.Shared.DisplayProperties.Preferences;
using Daldaren.Shared.Services.Logging.ServiceLoggers;

namespace Properties
{
	/// <summary>
	/// DisplayCADLinearBaseProperties
	/// Properties used to display (in the preferences UI or Properties Palette) Linear Properties
	/// </summary>
	public abstract class DisplayCADLinearBaseProperties : DisplayCADBaseProperties
	{
		/// <summary>
		/// Kept here rather than in the wrapped base properties, so only this class's copy
		/// constructor carries it over.
		/// </summary>
		private Single _length;
		private bool _inInputMode;
		private CADLineInputType _selectedInputMethod;
		private bool _browsableInputMethod;

		[Browsable(false)]
		public Single Length
		{
			get { return _length; }
			set { _length = value; }
		}

		[Browsable(false)]
		public bool InInputMode
		{
			get { return _inInputMode; }
			set { _inInputMode = value; }
		}

		[Browsable(false)]
		public CADLineInputType SelectedInputMethod
		{
			get { return _selectedInputMethod; }
			set { _selectedInputMethod = value; }
		}

		[Browsable(false)]
		public bool BrowsableInputMethod
		{
			get { return _browsableInputMethod; }
			set { _browsableInputMethod = value; }
		}

		/// <summary>
		/// Private, but named as a string by the DynamicBrowsable attribute on DisplayInputMethod,
		/// so the two names must stay in step.
		/// </summary>
		private bool InputMethodBrowsable
		{
			get { return BrowsableInputMethod && InInputMode; }
		}

		/// <summary>
		/// Copies the four linear fields after the base copy. The constructor below leaves them at
		/// 0, false and the enum's zero value.
		/// </summary>
		public DisplayCADLinearBaseProperties(DisplayCADLinearBaseProperties otherProps)
			: base(otherProps)
		{
			_length = otherProps._length;
			_inInputMode = otherProps._inInputMode;
			_browsableInputMethod = otherProps._browsableInputMethod;
			_selectedInputMethod = otherProps._selectedInputMethod;
		}

		public DisplayCADLinearBaseProperties(CADBaseProperties properties, ProductSpecificationCollection additionalProducts, bool isEditing)
			: base(properties, additionalProducts, isEditing)
		{
		}

		#region Index: 0 - CommonAttributes

		[DynamicBrowsable("InputMethodBrowsable")]
		[CategorySortHint(Strings.ID.CommonAttributes, 0)]
		[SortHint(0)]
		[LocDisplayName(Strings.ID.SelectedInputType)]
		[LocDescription(Strings.ID.SelectedInputType_Description)]
		public EnumPicker DisplayInputMethod
		{
			get { return new EnumPicker(_selectedInputMethod); }
			// Casts the picker's current data back to CADLineInputType.
			set { _selectedInputMethod = (CADLineInputType)value.CurrentData; }
		}

		#endregion

		#region Index: 5 - Dimensions

		[DynamicReadOnly("InInputMode")]
		[CategorySortHint(Strings.ID.InputAttributes, 5)]
		[LocDisplayName(Strings.ID.InputAttributes_CADLines_DisplayLength)]
		[LocDescription(Strings.ID.InputAttributes_CADLines_DisplayLength_Description)]
		public Distance DisplayLength
		{
			get
			{
				// Wraps Length together with two further values, 0.0625 inches and 1000 feet, each
				// converted to internal units by the default UnitsFactory.
				return new Distance(Length,
					UnitsFactory.DefaultInstance.DistanceToInternal(0.0625f, LengthUnits.Inches),
					UnitsFactory.DefaultInstance.DistanceToInternal(1000f, LengthUnits.Feet));
			}
			set
			{
				// Only value.Value is kept.
				Length = value.Value;
			}
		}

		#endregion
	}
}
