/*
 * Leeward roof wind zone, not an overhang zone, drawn with the RoofLeeward component mask. Its
 * divisions are built one of two ways. With user wind loading enabled, the supplied magnitude
 * becomes a single external pressure. Otherwise the wind calculator supplies the downwind roof
 * pressure. Either way, the one pressure is wrapped in a single division spanning the whole
 * polygon.
 */
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.NBCC;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.LoadingStandards.NBCC.Wind
{
    internal class NBCCRoofLeewardWindZoneType : NBCCExternalRoofWindZoneType
    {
        public override bool IsOverhangPressureZoneType
        {
            get { return false; }
        }

        public override string Description
        {
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.NBCC_ZoneDesc_Roof_Leeward); }
        }

        public override Mask ZoneFillMask
        {
            get
            {
                Mask mask = Daldaren.ServiceInterfaces.Types.MaskDetail(FamilyType.Component, NBCCWindZoneLineID.RoofLeeward);
                return mask;
            }
        }

        public override IEnumerable<IPressureZoneDivision> CreatePressureZoneDivisions(LoadingStandardPropertiesNBCC loadingStandardProperties, Geometry.Polygon3DImmutable polygon, Direction windDirection, float pressureMagnitude = 0)
        {
            var calculator = NBCCWindPressureCalculator.Create(loadingStandardProperties);
            var pressures = new List<NBCCWindPressure>();

            if (loadingStandardProperties.IsUserWindLoadingEnabled)
            {
                Engineering.LoadCaseComponent loadCaseComponentType;
                // The sign picks the load case component: only a magnitude strictly above zero is
                // positive, and zero or negative values take the negative component.
                if (pressureMagnitude > 0)
                {
                    loadCaseComponentType = Engineering.LoadCaseTypeUtilities.GetPositiveExternalWindLoadCaseComponentType(windDirection);
                }
                else
                {
                    loadCaseComponentType = Engineering.LoadCaseTypeUtilities.GetNegativeExternalWindLoadCaseComponentType(windDirection);
                }

                // The user's value is used unchanged, with an empty debug table, because no
                // factors were computed for it.
                var magnitude = pressureMagnitude;

                var debugInfo = new System.Collections.Hashtable();

                var pressure = new NBCCWindPressure(loadCaseComponentType, magnitude, new PressureGeometry(polygon), debugInfo);
                pressures.Add(pressure);
            }
            else
            {
                // The calculator obtained above is used only on this branch.
                pressures.Add(calculator.CalcDownwindRoofPressure(windDirection, polygon));
            }

            return new[] { PressureZoneDivisionFactory.CreateSingleDivision(polygon, pressures.Cast<IPressure>()) };
        }
    }
}
