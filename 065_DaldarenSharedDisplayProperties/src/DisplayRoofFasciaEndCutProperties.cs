using System;
using System.ComponentModel;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.SecureLicense;
using Daldaren.Serialization;
using LormeNix.Settings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// This class holds the display properties to display information about
	/// roof mounted Fascia end cut data.
	/// </summary>
	[LicensedReadOnlyProperty(LicenseCategory.SiteBuilder)]
	public class DisplayRoofFasciaEndCutProperties : DisplayPropertiesBase, LormeNix.DisplayProperties.IJobSettings, LormeNix.Settings.ICommonJobSettings, LormeNix.Settings.IModelInstantiatedSettings, IDisplayPropertiesCategorized, IDisplayProperties, ISettingStorageIdentification, IEngineeringResettableDisplayProperties
	{
		#region Private Member Variables
		private RoofFasciaEndCutProperties roofFasciaEndCutProps; 
		#endregion

		#region Public Properties
		/// <summary>
		/// Returns the Underlying Properties Container.
		/// </summary>
		[Browsable(false)]
		public RoofFasciaEndCutProperties   RoofFasciaEndCutProps
		{
			get
			{
				return this.roofFasciaEndCutProps;
			}
		}

		/// <summary>
		/// Gets the lowest valid max fascia length
		/// </summary>
		private float LowestValidMaxFasciaLength
		{
			get
			{
				return UnitsFactory.DefaultInstance.DistanceToInternal(600f, Units.LengthUnits.MM);
			}
		}

		/// <summary>
		/// Gets the highest valid max fascia length
		/// </summary>
		private float HighestValidMaxFasciaLength
		{
			get
			{
				return UnitsFactory.DefaultInstance.DistanceToInternal(9144, Units.LengthUnits.MM);
			}
		}

		#endregion

		#region Construction
		/// <summary>
		/// Default CTOR
		/// </summary>
		public DisplayRoofFasciaEndCutProperties()
			: base()
		{
			this.roofFasciaEndCutProps = new RoofFasciaEndCutProperties();
		}


		/// <summary>
		/// Constructor used to create an instance of a display object that wraps an
		/// existing properties object.
		/// </summary>
		/// <param name="props"></param>
		public DisplayRoofFasciaEndCutProperties(RoofFasciaEndCutProperties props)
		{
			// The display object wraps a copy, not the caller's instance. Edits reach the original
			// only through Update on that object.
			this.roofFasciaEndCutProps = new RoofFasciaEndCutProperties(props);
		}
	
		#endregion

		#region Public Properties
		
		/// <summary>
		/// Returns Name of the Display Properties.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName 
		{
			get
			{
				return Strings.Text(Strings.ID.DEF_RoofFasciaEndCuts_Title);
			}
		}

		/// <summary>
		/// Gets the type name.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get 
			{
				return Strings.Text(Strings.ID.PAGE_Roof_Fascia_Cresting_General_End_Cut_Settings);
			}
		}

		/// <summary>
		/// Gets the underlying PropertiesBase
		/// </summary>
		/// <returns>Underlying PropertiesBase</returns>
		public override PropertiesBase GetBaseProperties()
		{
			return this.roofFasciaEndCutProps;
		}

		/// <summary>
		/// Gets an enumeration referring to the default saved property category
		/// </summary>
		public override SettingCategory SettingDefaultCategory
		{
			get
			{
				return DefaultSettingCategories.Planes;
			}
		}

		#endregion

		#region IDeterminesSetting Members

		/// <summary>
		/// Gets a Guid that is unique to this settings
		/// </summary>
		/// <returns></returns>
		[Browsable(false)] 
		public Guid SettingsID
		{
			// This identifier keys the stored settings. Changing it would detach previously saved
			// settings from this class.
			get 
			{
				return new Guid("2FADAA1B-D409-4e0d-9DF1-E479DEF916D8");
			}
		}
		#endregion

		#region Fascia EndCut Properties

		// Roof Collinear Fascia End Cut Method
		[LocDisplayName(Strings.ID.DEF_Roof_Collinear_End_Cut)]
		[LocDescription(Strings.ID.DEF_Roof_Collinear_End_Cut_Descr)] 
		[CategorySortHint(Strings.ID.DEF_Roof_End_Cuts_2, 2)]
		[SortHint((ushort) 0)]
		public EnumPicker DisplayCollinearEndCut
		{
			get
			{
				return new EnumPicker(this.roofFasciaEndCutProps.CollinearEndCut);
			}
			set
			{
				this.roofFasciaEndCutProps.CollinearEndCut = (RoofFasciaEndCutProperties.FasciaEndCutType)value.CurrentData;
			}
		}

		// Roof Non-Collinear Fascia End Cut Method
		[LocDisplayName(Strings.ID.DEF_Roof_Non_Collinear_End_Cut)]
		[LocDescription(Strings.ID.DEF_Roof_Non_Collinear_End_Cut_Descr)] 
		[CategorySortHint(Strings.ID.DEF_Roof_End_Cuts_2, 2)]
		[SortHint((ushort) 10)]
		public EnumPicker DisplayNonCollinearEndCut
		{
			get
			{
				return new EnumPicker(this.roofFasciaEndCutProps.NonCollinearEndCut);
			}
			set
			{
				this.roofFasciaEndCutProps.NonCollinearEndCut = (RoofFasciaEndCutProperties.FasciaEndCutType)value.CurrentData;
			}
		}

		[LocDisplayName(Strings.ID.DEF_Maximum_Fascia_Length)]
		[LocDescription(Strings.ID.DEF_Maximum_Fascia_Length_Descr)] 
		[CategorySortHint(Strings.ID.DEF_Roof_End_Cuts_3, 3)]
		[SortHint((ushort) 20)]
		public Distance DisplayMaximumFasciaLength
		{
			get
			{
				// The min and max passed here bound the value in the editor. The setter below
				// stores value.Value without checking it again.
				return new Distance(this.roofFasciaEndCutProps.MaxFasciaLength, this.LowestValidMaxFasciaLength, this.HighestValidMaxFasciaLength);
			}
			set
			{
				this.roofFasciaEndCutProps.MaxFasciaLength = value.Value;
			}
		}
		
		#endregion	
	}
}
