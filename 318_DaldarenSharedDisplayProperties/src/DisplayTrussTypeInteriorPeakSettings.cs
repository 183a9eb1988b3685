using System;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// A detail type settings that applies to a truss type.
	/// </summary>
	[Serializable]

	public class DisplayTrussTypeInteriorPeakSettings : DisplayInteriorPeakSettingsBase
	{
		private int         categorySortHint;
		private DisplayRoofTrussInteriorPeakSettings    _parentDisplayProps;
		/// <summary>
		/// Each instance holds its own copy of the settings, so edits here reach the parent only
		/// through UpdateLocalProperties.
		/// </summary>
		private TrussTypeInteriorPeakSettings          _properties;
		/// <summary>
		/// Default constructor.
		/// </summary>
		public DisplayTrussTypeInteriorPeakSettings()
		{
			_properties = new TrussTypeInteriorPeakSettings();
		}
		/// <summary>
		/// The constructor that takes display properties.
		/// </summary>
		/// <param name="settings"></param>
		public DisplayTrussTypeInteriorPeakSettings(InteriorPeakSettings settings) : base(settings)
		{
			_properties = new TrussTypeInteriorPeakSettings();
		}

		/// <summary>
		/// This is the constructor you want to call.
		/// </summary>
		/// <param name="settings"></param>
		public DisplayTrussTypeInteriorPeakSettings(TrussTypeInteriorPeakSettings settings)
			: base(settings)
		{
			// Copies the incoming settings, so later edits never change the caller's object.
			_properties = new TrussTypeInteriorPeakSettings(settings);
		}

		/// <summary>
		/// This is the constructor you really want to call.
		/// </summary>
		/// <param name="settings"></param>
		public DisplayTrussTypeInteriorPeakSettings(TrussTypeInteriorPeakSettings settings, DisplayRoofTrussInteriorPeakSettings dispMgr) : this (settings)
		{
			// dispMgr must not be null here; its FacilityAccessor is read on the next line.
			_parentDisplayProps = dispMgr;
			// Passes the parent's facility accessor down so this child resolves settings the same
			// way the parent does.
			RecursivelySetFacilityAccessor(dispMgr.FacilityAccessor);
		}


   		// IDisplayProperties properties
		[System.ComponentModel.Browsable(false)]
		public override string 	CategoryName				{ get{ return Properties.TrussTypeEndDetailIdentifier.EntityTypeName;} }
   		[System.ComponentModel.Browsable(false)]
		public override int 	CategorySortHint			{ get{ return categorySortHint;} set { categorySortHint = value; }}
		[System.ComponentModel.Browsable(false)]
		public override string 	DisplayPropertyName			{ get{ return Properties != null ? Properties.TrussTypeEndDetailIdentifier.EntityTypeName : base.DisplayPropertyName;} }
   		[System.ComponentModel.Browsable(false)]
		public override string 	DisplayPropertyTypeName		{ get{ return Strings.Text(Strings.ID.TRUSSDETAILTYPEOVERRIDE);} }

		/// <summary>
		/// The displayed description of this display property.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string DisplayHelpText  
		{ 
			get 
			{ 
				return Strings.Text(Strings.ID.ENDDETAILHELPTEXT);
			} 
		}

		/// <summary>
		/// Ignores local state and hands the edited settings to the parent, which swaps in a new
		/// container for this type by name. Without a parent the edit stays local only.
		/// </summary>
		public override void UpdateLocalProperties(PropertiesBase settings)
		{
			 if (_parentDisplayProps != null)
				_parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings);
		}


		/// <summary>
		/// The parent display properties object
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public DisplayPropertiesBase ParentDisplayProps
		{
			get { return _parentDisplayProps; }
		}

		/// <summary>
		/// The underlying settings properties.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TrussTypeInteriorPeakSettings Properties
		{
			get  { return _properties; }
			set  { _properties = value; }
		}
	}
}
