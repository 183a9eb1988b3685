/*
 * Builds the geometry category of loading display settings, registering a transverse pitch toggle
 * and the transverse roof pitch as pseudo-properties on BuildingCodePropertiesNA.
 */
using System.Drawing.Design;

using LormeNix.Engineering.BuildingCode;
using BC = LormeNix.Engineering.BuildingCode.BuildingCodeNA;

using LormeNix.Engineering.BuildSettings;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.DisplayProperties.UnitDisplayTypes;

namespace LormeNix.Engineering.DisplayProperties
{
	internal class LoadGeometryUtils
	{
		public static DisplayCategory SetUpGeometry( IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings )
		{
			DisplayCategory cat_Geometry = new DisplayCategory("Loading - Geometry");
			
			// The toggle is stored on ManualProfileInfo, while the pitch it goes with is stored
			// directly on LoadingOptions.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA,bool> prop_ActivateTransversePitch = displaySettings.RegisterPseudoProperty<bool>( "ActivateTransversePitch",
				delegate( BuildingCodePropertiesNA bcnp ) { return bcnp.LoadingOptions.ManualProfileInfo.ActivateTransversePitch; },
				delegate( BuildingCodePropertiesNA bcnp, bool value ) { bcnp.LoadingOptions.ManualProfileInfo.ActivateTransversePitch = value; } );
			
			cat_Geometry.Properties.Add( prop_ActivateTransversePitch );
			
			// Each read wraps the stored pitch, cast to float, in a new Slope with the fixed
			// bounds -688 and 688. The setter writes back only value.Value.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA,Slope> prop_TransversePitch = displaySettings.RegisterPseudoProperty<Slope>( "TransversePitch",
				delegate( BuildingCodePropertiesNA bcnp ) { return new Slope( (float)bcnp.LoadingOptions.SnowTransverseRoofPitch, -688, 688 ); },
				delegate( BuildingCodePropertiesNA bcnp, Slope value ) { bcnp.LoadingOptions.SnowTransverseRoofPitch = value.Value; } );
			// Displayed with the angle measurement type and the "AngleSpecial" argument.
			prop_TransversePitch.Units( Foundation.Units.MeasurementType.Angle, "AngleSpecial" );
			cat_Geometry.Properties.Add(prop_TransversePitch);
			
			return cat_Geometry;

		}
	}
}
