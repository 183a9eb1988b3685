/*
 * Shared division builder for the roof-parallel wind zones; subclasses supply the ZoneType
 * indicator along with their description and mask. With user wind loading enabled, it turns the
 * supplied magnitude into one external pressure. Otherwise it asks the calculator for the external
 * parallel roof pressure of the subclass's zone. Either way, the single pressure is wrapped in one
 * division covering the polygon.
 */
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.NBCC;
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.LoadingStandards.NBCC.Wind
{
    internal abstract class NBCCRoofParallelWindZoneTypeBase : NBCCExternalRoofWindZoneType
    {
        /// <summary>
        /// Passed to CalcExternalParallelRoofPressure to choose which parallel zone the calculator
        /// evaluates.
        /// </summary>
        protected abstract NBCCWindZoneTypeIndicator ZoneType { get; }

        public override bool IsOverhangPressureZoneType
        {
            get { return false; }
        }

        public override IEnumerable<IPressureZoneDivision> CreatePressureZoneDivisions(LoadingStandardPropertiesNBCC loadingStandardProperties, Geometry.Polygon3DImmutable polygon, Direction windDirection, float pressureMagnitude = 0)
        {
            var calculator = NBCCWindPressureCalculator.Create(loadingStandardProperties);

            var pressures = new List<NBCCWindPressure>();

            if (loadingStandardProperties.IsUserWindLoadingEnabled)
            {
                Engineering.LoadCaseComponent loadCaseComponentType;
                // A magnitude of zero takes the negative component; only values above zero count
                // as positive.
                if (pressureMagnitude > 0)
                {
                    loadCaseComponentType = Engineering.LoadCaseTypeUtilities.GetPositiveExternalWindLoadCaseComponentType(windDirection);
                }
                else
                {
                    loadCaseComponentType = Engineering.LoadCaseTypeUtilities.GetNegativeExternalWindLoadCaseComponentType(windDirection);
                }

                var magnitude = pressureMagnitude;

                var debugInfo = new System.Collections.Hashtable();

                var pressure = new NBCCWindPressure(loadCaseComponentType, magnitude, new PressureGeometry(polygon), debugInfo);
                pressures.Add(pressure);
            }
            else
            {
                pressures.Add(calculator.CalcExternalParallelRoofPressure(ZoneType, windDirection, polygon));
            }
            return new[] { PressureZoneDivisionFactory.CreateSingleDivision(polygon, pressures.Cast<IPressure>()) };
        }
    }
}
