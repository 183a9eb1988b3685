/*
 * Roof zone entity for unbalanced snow that holds one pressure case per wind direction. Its
 * display properties come from the case that matches the snow pressure case type currently
 * configured. When that case is an unbalanced snow case, its polygon and zone type go to the base
 * display builder with the unbalanced loading case; otherwise nothing is shown. It also registers
 * the line IDs and default colours for the three unbalanced roof zone kinds under the unbalanced
 * snow zone family.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Drawing.Displayers;
using Daldaren.Drawing.Types;
using Daldaren.Geometry;
using Daldaren.LoadingStandards.NBCC.Snow;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.GenericMasks;
using LormeNix.Engineering.BuildingCode.NBCC;
using Color = System.Drawing.Color;

namespace Daldaren.LoadingStandards.NBCC.Snow.Unbalanced
{
    [Serializable]
    internal sealed class NBCCUnbalancedSnowZoneEntity: NBCCSnowZoneEntity
    {
        public NBCCUnbalancedSnowZoneEntity(Polygon3DImmutable polygon, LoadingStandardPropertiesNBCC loadingStandardProperties, IPressureCase[] pressureCases, EntityCollection supporters)
            : base(polygon, loadingStandardProperties, pressureCases, supporters)
        {
        }

        private NBCCUnbalancedSnowZoneEntity(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public override LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplayProperties()
        {
            IPressureCase wpc = GetPressureCase(LoadingStandardProperties.GetPressureModeConfiguration().SnowPressureCaseType);
            NBCCUnbalancedSnowPressureCase pc = wpc as NBCCUnbalancedSnowPressureCase;
            if (pc != null)
            {
                Polygon3DImmutable debugPoly = pc.Polygon;
                PressureZoneType zType = pc.NBCCUnbalancedSnowZoneType;
                return GetDisplayProperties(LoadingCaseType.Unbalanced, debugPoly, zType);
            }

            // A missing case, or a case of another type, yields null instead of an exception.
            return null;
        }

        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.UnbalancedSnowZone, typeof(NBCCUnbalancedSnowZoneLineID));
            Types.RegisterDefaultColorStyle(FamilyType.UnbalancedSnowZone, NBCCUnbalancedSnowZoneLineID.RoofWindward, Color.DarkBlue,  Color.PapayaWhip, null);
            Types.RegisterDefaultColorStyle(FamilyType.UnbalancedSnowZone, NBCCUnbalancedSnowZoneLineID.RoofParallel,  Color.DarkBlue,  Color.Peru, null );
            Types.RegisterDefaultColorStyle(FamilyType.UnbalancedSnowZone, NBCCUnbalancedSnowZoneLineID.RoofLeeward,  Color.DarkBlue,  Color.RosyBrown, null );

            return true;
        }
    }
}
