using System;
using System.ComponentModel;
using System.Linq;
using Daldaren.Utility;
using Daldaren.LocalizedStrings;

using LormeNix.DisplayProperties;
using LormeNix.Settings.Administration;
using LormeNix.Settings.Kernel;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// A detail type settings that applies to a truss type.
	/// </summary>
	[Serializable]

	public class DisplayTrussTypeNorthlightOverhangEndDetailSettings : DisplayOverhangEndDetailSettingsBase
	{
		private int categorySortHint = 0;
		private DisplayRoofTrussNorthlightOverhangEndDetailSettings parentDisplayProps;
		
		/// <summary>
		/// Return the identifier for the settings category.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public Guid SettingsID
		{
			// A fixed ID so the settings category is the same in every instance and session.
			get { return new Guid("DAE98955-3A40-461B-B2DE-9A12090846C8"); }
		}
		/// <summary>
		/// Default constructor.
		/// </summary>
		public DisplayTrussTypeNorthlightOverhangEndDetailSettings()
		{}

		/// <summary>
		/// Constructor taking underlying properties and associating them with their display manager.
		/// </summary>
		/// <param name="settings"></param>
		/// <param name="dispMgr"></param>
		public DisplayTrussTypeNorthlightOverhangEndDetailSettings(TrussTypeNorthlightOverhangEndDetailSettings settings, DisplayRoofTrussNorthlightOverhangEndDetailSettings dispMgr) : base(settings)
		{
			parentDisplayProps = dispMgr;
			RecursivelySetFacilityAccessor(dispMgr.FacilityAccessor);
			// The library accessor is taken from the parent only once a facility accessor is set.
			if (FacilityAccessor != null)
				LibrarySettingsAccessor = dispMgr.LibrarySettingsAccessor;
		}

		/// <summary>
		/// Get the EEntityTypeIdentifier name.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				if (Properties != null)
					return Properties.TrussTypeEndDetailIdentifier.EntityTypeName;
				return base.DisplayPropertyName;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.ENDDETAILTYPEOVERRIDE); }
		}
		
		/// <summary>
		/// Return this prop's category name
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string CategoryName
		{
			get {return Properties.TrussTypeEndDetailIdentifier.EntityTypeName;}
		}

		/// <summary>
		/// Return this prop's category sort hint
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override int CategorySortHint
		{
			get {return categorySortHint;}
			set { categorySortHint = value;}
		}

		/// <summary>
		/// Return the fabricated materials category rendering string.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string DisplayMaterialsCategory
		{
			get 
			{ 				
				return (Properties.TrussTypeEndDetailIdentifier.EntityTypeName + Strings.Text(Strings.ID.MATERIALGROUPPLAIN));
			}
		}

		/// <summary>
		/// The displayed description of this display property.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string DisplayHelpText
		{
			get { return Strings.Text(Strings.ID.ENDDETAILHELPTEXT); }
		}

		/// <summary>
		/// Save changes to underlying settings.
		/// </summary>
		public override void UpdateLocalProperties()
		{
			 if (parentDisplayProps != null)
				parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, ContainedProperties);
		}

		/// <summary>
		/// Save changes to underlying settings.
		/// </summary>
		public override void UpdateLocalProperties(PropertiesBase settings)
		{
			 if (parentDisplayProps != null)
				parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings as CustomizableDetailSettings);
		}

		/// <summary>
		/// The parent display properties object
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public DisplayPropertiesBase ParentDisplayProps
		{ 
			get { return parentDisplayProps; }
		}

		/// <summary>
		/// The overhang detail.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[LocDescription((Strings.ID)12005)]
		[DynamicDisplayName("OverhangEndDetailDisplayName")]
		[SortHint(0)]
		[DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID=false)]
		public EnumPicker DisplayNorthlightOverhangEndDetail
		{
			get { return DetailTypePicker(ContainedProperties.EndDetailType); }
			set
			{
				// The picker's current data holds the enum value, so it is cast straight back to
				// the detail type.
				ContainedProperties.EndDetailType = (OverhangEndDetailTypes)((StringPicker)value).CurrentData;
				// Notifies before saving so dependent fields are updated first, then the result is
				// pushed to the parent.
				OnIsCustomDetailChange(); 
				UpdateLocalProperties(ContainedProperties);
			}
		}

		/// <summary>
		/// The vertical offset of the overhang end detail.
		/// </summary>
		/// 
		[DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID=false)]
		[DynamicDisplayName("VerticalOffsetDisplayName")]
		[LocDescription((Strings.ID)12007)]
		[SortHint((ushort)5)]
		[DynamicBrowsable("ShouldDisplayVerticalOffset")]
		public Distance DisplayVerticalOffset
		{
			// Values run from 0 to the upper bound, converted from inches into internal units.
			get { return new Distance(ContainedProperties.VerticalOffset, 0f,
				Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal( 999, Daldaren.Shared.Units.LengthUnits.Inches)); }
			set
			{
				ContainedProperties.VerticalOffset = ((Distance)value).Value;
				UpdateLocalProperties(ContainedProperties);
			}
		}


		//IPPersist properties

		[System.ComponentModel.Browsable(false)]
		public TrussTypeNorthlightOverhangEndDetailSettings Properties
		{
			get  { return (TrussTypeNorthlightOverhangEndDetailSettings)_containedProperties; }
		}
	}
}
