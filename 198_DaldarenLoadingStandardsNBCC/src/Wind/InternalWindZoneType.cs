/*
 * Represents the roof zone for internal wind pressure: it has no fill mask, is not drawn above
 * roof planes and is not an overhang zone. GetInstance hands out one shared instance. The division
 * builder asks the wind calculator for internal pressures for the given direction and polygon and
 * wraps them in one division covering the whole polygon.
 */
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.LoadingStandards.NBCC;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.NBCC;

namespace Daldaren.LoadingStandards.NBCC.Wind
{
    internal class InternalWindZoneType : NBCCWindZoneType
    {
        private static readonly InternalWindZoneType pressureZoneType = new InternalWindZoneType();
        public static InternalWindZoneType GetInstance()
        {
            return pressureZoneType;
        }

        public override bool IsOverhangPressureZoneType
        {
            get { return false; }
        }

        public override string Description
        {
            get { return Strings.Text(Strings.ID.NBCC_ZoneDesc_Roof_Internal); }
        }

        public override Mask ZoneFillMask
        {
            get
            {
                // None
                return new Mask(0);
            }
        }

        protected override bool ShouldDrawAboveRoofPlanes
        {
            get { return false; }
        }

        /// <summary>
        /// pressureMagnitude is not read here, so a user-supplied magnitude does not change
        /// internal pressures. Every pressure the calculator returns is kept.
        /// </summary>
        public override IEnumerable<IPressureZoneDivision> CreatePressureZoneDivisions(LoadingStandardPropertiesNBCC loadingStandardProperties, Polygon3DImmutable polygon, Direction windDirection, float pressureMagnitude = 0)
        {
            var calculator = NBCCWindPressureCalculator.Create(loadingStandardProperties);
            var pressures = new List<NBCCWindPressure>();
            pressures.AddRange(calculator.CalcInternalPressures(windDirection, polygon));
            return new[] { PressureZoneDivisionFactory.CreateSingleDivision(polygon, pressures.Cast<IPressure>()) };
        }
    }
}
