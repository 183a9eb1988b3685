/*
 * Builds two Canadian building-code settings pages for the display grid: general floor loading,
 * and floor truss options. Each page is a DisplayCategory numbered by pre-incrementing the shared
 * _categoryCounter, so the order of calls sets each page's position. Every entry is a pseudo
 * property registered with a getter and setter lambda. Most of them reach
 * LoadingStandardProperties through MappingHelperGet/MappingHelperSet, which are typed to a
 * particular properties class and given a default for the getter. The floor truss entries change
 * visibility and editability based on the current truss application type.
 */
using System;
using System.Linq;
using System.ComponentModel;

using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.Loading;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Engineering.Enums;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Infrastructure.Utilities;
using LormeNix.MaterialManagement.BusinessEntities.Fasteners;
using L = LormeNix.DisplayProperties.UnitDisplayTypes;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA	
    {
        #region loading

        /// <summary>
        /// Set up general floor loading page
        /// </summary>
		protected override DisplayCategory SetupGeneralFloorLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
            #region create
            string displayText = "Loading General - Floor Load";
            // The counter is incremented before use, so this page takes the next number after any
            // category built earlier.
            DisplayCategory category = new DisplayCategory(displayText, ++_categoryCounter);
            // The getter wraps the stored load in an AreaLoad bounded by MinPressure and
            // MaxPressure, with NaN as the default passed to the helper. The setter never stores
            // less than the allowed minimum. For example, with an allowed minimum of 1.9, an entry
            // of 1.4 is stored as 1.9, while 2.4 is kept as entered.
            var floorTopChordLiveNA = displaySettings.RegisterPseudoProperty<L.AreaLoad>("FloorTopChordLiveLoadNA",
                    c => new L.AreaLoad(MappingHelperGet<Single, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, d => d.FloorTopChordLiveLoad, Single.NaN), MinPressure, MaxPressure),
                    (c, value) => MappingHelperSet<Single, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d, v) => d.FloorTopChordLiveLoad = v >= d.AllowedMinFloorTopChordLiveLoad ? v : d.AllowedMinFloorTopChordLiveLoad, value.Value));
            category.AddAndUpdateProperty(floorTopChordLiveNA);

            // Same read and clamp pattern as the live load, applied to the top chord dead load and
            // its own allowed minimum.
            var floorTopChordDeadNA = displaySettings.RegisterPseudoProperty<L.AreaLoad>("FloorTopChordDeadLoadNA",
                    c => new L.AreaLoad(MappingHelperGet<Single, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, d => d.FloorTopChordDeadLoad, Single.NaN), MinPressure, MaxPressure),
                    (c, value) => MappingHelperSet<Single, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d, v) => d.FloorTopChordDeadLoad = v >= d.AllowedMinFloorTopChordDeadLoad ? v : d.AllowedMinFloorTopChordDeadLoad, value.Value));
            category.AddAndUpdateProperty(floorTopChordDeadNA);

            // Bottom chord values follow the same pattern, each clamped against its own AllowedMin
            // field.
            var floorBottomChordLiveNA = displaySettings.RegisterPseudoProperty<L.AreaLoad>("FloorBottomChordLiveLoadNA",
                    c => new L.AreaLoad(MappingHelperGet<Single, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, d => d.FloorBottomChordLiveLoad, Single.NaN), MinPressure, MaxPressure),
                    (c, value) => MappingHelperSet<Single, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d, v) => d.FloorBottomChordLiveLoad = v >= d.AllowedMinFloorBottomChordLiveLoad ? v : d.AllowedMinFloorBottomChordLiveLoad, value.Value));
            category.AddAndUpdateProperty(floorBottomChordLiveNA);

            var floorBottomChordDeadNA = displaySettings.RegisterPseudoProperty<L.AreaLoad>("FloorBottomChordDeadLoadNA",
                    c => new L.AreaLoad(MappingHelperGet<Single, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, d => d.FloorBottomChordDeadLoad, Single.NaN), MinPressure, MaxPressure),
                    (c, value) => MappingHelperSet<Single, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d, v) => d.FloorBottomChordDeadLoad = v >= d.AllowedMinFloorBottomChordDeadLoad ? (Single)v : d.AllowedMinFloorBottomChordDeadLoad, value.Value));
            category.AddAndUpdateProperty(floorBottomChordDeadNA);
            #endregion create
            #region NBCC
            // Unlike the loads above, this helper is typed to LoadingStandardPropertiesNBCC. The
            // getter is given No as its default, and the setter writes the flag through the same
            // typed mapping.
            var considerFloorLiveLongTermNA = displaySettings.RegisterPseudoProperty<YesNo>("ConsiderFloorLiveLongTerm",
                c => MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, d => new YesNo(d.ConsiderFloorLiveLongTerm), new YesNo(false)),
                (c, value) => MappingHelperSet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (d, v) => d.ConsiderFloorLiveLongTerm = v.Value, value));
            category.AddAndUpdateProperty(considerFloorLiveLongTermNA);
            #endregion NBCC

            return category;
			
		}

        #endregion Loading

        #region floor truss

        /// <summary>
        /// Set up floor truss page
        /// </summary>
		protected override DisplayCategory SetupFloorTruss(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			// Read once, so every visibility and read-only decision on this page uses the same
			// application type.
			TrussApplicationType appType = GetTrussApplicationType;
			string displayText = "Floor Truss Options";
			DisplayCategory category = new DisplayCategory(displayText, ++_categoryCounter);

			//Changing the name to avoid conflicts with existing display order id's coming from regular bc		
			var floorCeilingType = displaySettings.RegisterPseudoProperty<CeilingState>("CeilingTypeFloorNA", c => (CeilingState)c.CeilingTypeFloor, (c, value) => c.CeilingTypeFloor = (Int32)value);
            // Shown only for floor trusses or when the application type's integer value is -1.
            floorCeilingType.Browsable(appType == TrussApplicationType.Floor || (Int32)appType == -1);
            floorCeilingType.TypeConverter(typeof(EnumToDisplayTypeConverter<CeilingState>));
			category.AddAndUpdateProperty(floorCeilingType);

            // The two branches register the same property name, so only one definition exists per
            // page.
            if (appType == TrussApplicationType.Floor)
            {
                // For floor trusses the getter always reports Yes, whatever is stored. The
                // ReadOnly condition is always true inside this branch, so the grid locks the
                // field.
                var consUnbalancedFloorLL = displaySettings.RegisterPseudoProperty<YesNo>("ConsiderUnbalancedFloorLL", c => new YesNo(true), (c, value) => c.ConsiderUnbalancedFloorLiveLoad = value.Value);
                consUnbalancedFloorLL.ReadOnly(appType == TrussApplicationType.Floor);
                category.AddAndUpdateProperty(consUnbalancedFloorLL);
            }
            else
            {
                // For other application types, the getter reads the stored flag and the user can
                // edit it.
                var consUnbalancedFloorLL = displaySettings.RegisterPseudoProperty<YesNo>("ConsiderUnbalancedFloorLL",
                    c => new YesNo(c.ConsiderUnbalancedFloorLiveLoad),
                    (c, value) => c.ConsiderUnbalancedFloorLiveLoad = value.Value);
                category.AddAndUpdateProperty(consUnbalancedFloorLL);
            }
            // The vibration flag lives on the NBCC loading properties; when the helper falls back,
            // it shows No. It uses the same visibility rule as the ceiling type.
            var vibrationCheck = displaySettings.RegisterPseudoProperty<YesNo>("VibrationCheck",
                                    c => MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, d => new YesNo(d.IsVibrationCheck), new YesNo(false)),
                                (c, value) => MappingHelperSet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (d, v) => d.IsVibrationCheck = v.Value, value));
            vibrationCheck.Browsable(appType == TrussApplicationType.Floor || (Int32)appType == -1);
            category.AddAndUpdateProperty(vibrationCheck);
           
            return category;
		}
        #endregion

    }
}
