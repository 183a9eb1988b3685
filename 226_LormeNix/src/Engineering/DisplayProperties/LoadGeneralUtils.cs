/*
 * Static helpers that set up building code display settings for general loading. They recognise
 * dead-load names, build a DOL category of three pseudo-properties, and attach editors, converters
 * and validation to DOL and manual man-load list settings. Each DOL pseudo-property reads and
 * writes a field of LoadingOptions on the BuildingCodePropertiesNA through a getter and setter
 * delegate. SetDOLSettings then hooks in the DOL editor, DOLConverter and ValidateDOL.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;

using LormeNix.Engineering.BuildingCode;
using BC = LormeNix.Engineering.BuildingCode.BuildingCodeNA;

using LormeNix.Engineering.BuildSettings;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.DisplayProperties.UnitDisplayTypes;

using ML = LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Defaults;

namespace LormeNix.Engineering.DisplayProperties
{
	internal class LoadGeneralUtils
	{
		/// <summary>
		/// The body is empty, so calling this adds nothing to the categories list.
		/// </summary>
		public static void SetUpGeneral( IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, List<DisplayCategory> categories )
		{
		}
		
		/// <summary>
		/// Matches by substring, ordinal and case-sensitive, so any name containing "TopDead"
		/// counts. A null string throws.
		/// </summary>
		public static bool isTopChordDeadLoad(string s)
		{
			return s.Contains( _topDead);
		}

		public static bool isBottomChordDeadLoad(string s)
		{
			return s.Contains( _bottomDead );
		}
		
		/// <summary>
		/// Unlike the chord checks, this one needs the exact name.
		/// </summary>
		public static bool isAtticDeadLoad( string s )
		{
			return ( s == "AtticFloorDeadLoad" );
		}
		
		internal static readonly double MinPressure = 0;
		internal static readonly double MaxPressure = 10000;
		private static readonly string _topDead = "TopDead";
		private static readonly string _bottomDead = "BottomDead";

		/// <summary>
		/// The getter and setter delegates point straight at LoadingOptions, so a value accepted in
		/// the editor is written onto the properties object. The three entries appear in the
		/// category in the order they are added.
		/// </summary>
		private static DisplayCategory SetUpDOLs( IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings )
		{
			//-- Building Code Properties - Loading - General - DOL
			//
			DisplayCategory cat_DOLs = new DisplayCategory("Loading General - DOL");
			
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA,DOL> prop_DeadOnlyDOL = displaySettings.RegisterPseudoProperty<DOL>( "DeadOnlyDOL",
				delegate( BuildingCodePropertiesNA bcnp ) { return bcnp.LoadingOptions.DeadOnlyDOL; },
				delegate( BuildingCodePropertiesNA bcnp, DOL value ) { bcnp.LoadingOptions.DeadOnlyDOL = value; } );
			
			SetDOLSettings( prop_DeadOnlyDOL );
			cat_DOLs.Properties.Add( prop_DeadOnlyDOL );

			
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA,DOL> prop_ConstructionDOL = displaySettings.RegisterPseudoProperty<DOL>( "ConstructionDOL",
				delegate( BuildingCodePropertiesNA bcnp ) { return bcnp.LoadingOptions.ConstrDOL; },
				delegate( BuildingCodePropertiesNA bcnp, DOL value ) { bcnp.LoadingOptions.ConstrDOL= value; } );
			
			SetDOLSettings( prop_ConstructionDOL );
			cat_DOLs.Properties.Add( prop_ConstructionDOL );

			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA,ML.DOL> prop_FloorDOL = displaySettings.RegisterPseudoProperty<DOL>( "FloorDOL",
				delegate( BuildingCodePropertiesNA bcnp ) { return bcnp.LoadingOptions.FloorDOL; },
				delegate( BuildingCodePropertiesNA bcnp, DOL value ) { bcnp.LoadingOptions.FloorDOL = value; } );
			
			SetDOLSettings( prop_FloorDOL );
			cat_DOLs.Properties.Add( prop_FloorDOL );
			
			return cat_DOLs;
		}

		/// <summary>
		/// Gives one DOL setting the custom editor, DOLConverter for its text form, and ValidateDOL
		/// as its check.
		/// </summary>
		internal static void SetDOLSettings( PseudoPropertyDisplaySetting<BuildingCodePropertiesNA,DOL> dol )
		{
			dol.Editor(  typeof( EngineeringDisplayEditor<DOLControl,DOL> ), typeof( UITypeEditor ) );
			dol.TypeConverter( typeof( DOLConverter ) );
			dol.Validate( ValidateDOL );
		}

		internal static void SetManualManLoadListSettings(PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, LormeNix.Defaults.ManualManLoadList> manualManLoadList)
		{
			manualManLoadList.Editor(typeof(EngineeringDisplayEditor<ManLoadEntriesControl, LormeNix.Defaults.ManualManLoadList>), typeof(UITypeEditor));
			manualManLoadList.TypeConverter(typeof(ManualLoadListConverter));
		}

		/// <summary>
		/// True only when at least one load combination reduction is available for these
		/// properties.
		/// </summary>
		private static bool ShowLoadCombinationReductions( BuildingCodePropertiesNA bcs )
		{
			LoadingItem<Int32>[] items = LoadingIniUtilsNA.GetAvailableLoadCombinationReductionsEx(bcs);
			return items.Length > 0;
		}

		/// <summary>
		/// Both ends are inclusive: 0.5 and 2.0 pass, while 2.01 fails.
		/// </summary>
		private static bool DOLValueInRange( double value )
		{
			return (value >= 0.5 && value <= 2.0);
		}
		
		/// <summary>
		/// Checks dry lumber, plate grip and plate metal in that order and throws on the first
		/// value out of range. Example: WoodDry 1.15 passes, then Nail 2.5 throws for plate grip,
		/// so Plate is never examined.
		/// </summary>
		private static void ValidateDOL( object sender, PropertyValidationEventArgs<DOL> e )
		{
			string rangeErrorMessage = " value is out of range, enter a value between 0.5 and 2.0";
			DOL dol = e.Value;
			
			if( !DOLValueInRange( dol.WoodDry ) )
			{
				throw new ArgumentOutOfRangeException( "DOL Dry Lumber", ( "Dry lumber" + rangeErrorMessage ) );
			}
			
			if( !DOLValueInRange( dol.Nail ) )
			{
				throw new ArgumentOutOfRangeException( "DOL Plate Grip", ( "Plate grip" + rangeErrorMessage) );
			}
			
			if( !DOLValueInRange( dol.Plate ) )
			{
				throw new ArgumentOutOfRangeException( "DOL Plate Metal", ( "Plate metal" + rangeErrorMessage ) );
			}
		}
	}
}
