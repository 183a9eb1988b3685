/*
 * Defines unbalanced snow zone types that compute their pressures for a roof polygon and wind
 * direction and turn them into one division covering the whole polygon. The leeward type describes
 * itself with the leeward label and fill mask and never reports an always-zero load. It hands the
 * calculation to the 2025 calculator when the properties are NBCC 2025 or later, and to
 * NBCCSnowPressureCalculator otherwise.
 */
using Daldaren.Drawing.Types;
using Daldaren.Drawing.Types.Drawables;
using Daldaren.Geometry;
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;
using Daldaren.Localization;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.Engineering.BuildingCode.NBCC;

namespace Daldaren.LoadingStandards.NBCC.Snow.Unbalanced
{
    internal abstract class NBCCUnbalancedSnowZoneType : NBCCSnowZoneType
    {
        protected abstract IPressure[] CalcPressures(LoadingStandardPropertiesNBCC loadingStandardProperties, Polygon3DImmutable polygon, LormeNix.DisplayProperties.Direction windDirection);

        public IPressureZoneDivision[] CreatePressureZoneDivisions(LoadingStandardPropertiesNBCC loadingStandardProperties, Polygon3DImmutable polygon, LormeNix.DisplayProperties.Direction windDirection)
        {
            IPressure[] pressures = CalcPressures(loadingStandardProperties, polygon, windDirection);
            IPressureZoneDivision pzDivider = PressureZoneDivisionFactory.CreateSingleDivision(polygon, pressures);

            // The result always has one element; the polygon is not subdivided.
            return new IPressureZoneDivision[] { pzDivider };
        }
    }

    internal class NBCCUnbalancedRoofLeewardZoneType : NBCCUnbalancedSnowZoneType
    {
        public override string Description
        {
            get { return Strings.Text(Strings.ID.NBCCUnbalanedSnowRoofLeeward); }
        }

        public override Mask ZoneFillMask
        {
            get { return Types.MaskDetail(FamilyType.UnbalancedSnowZone, NBCCUnbalancedSnowZoneLineID.RoofLeeward); }
        }

        public override bool IsAlwaysZeroLoad
        {
            get { return false; }
        }

        protected override IPressure[] CalcPressures(LoadingStandardPropertiesNBCC loadingStandardProperties, Polygon3DImmutable polygon, LormeNix.DisplayProperties.Direction windDirection)
        {
            // Passing RoofLeeward keeps NBCCSnowPressureCalculator from zeroing the magnitude, so
            // this zone carries the computed unbalanced load.
            var zoneType = UnbalancedZoneTypeIndicator.RoofLeeward;
            if (loadingStandardProperties.IsNBCC2025OrLater)
            {
                var calculator2025 = NBCC2025SnowPressureCalculator.Create(loadingStandardProperties);
                return calculator2025.CalcUnbalancedRoofPressures(windDirection, zoneType, polygon);
            }

            var snowPressureCalculator = NBCCSnowPressureCalculator.Create(loadingStandardProperties);
            return snowPressureCalculator.CalcUnbalancedRoofPressures(windDirection, zoneType, polygon);
        }
    }
}
