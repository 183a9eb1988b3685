using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.NBCC;

namespace Daldaren.LoadingStandards.NBCC.Wind
{
    /// <summary>
    /// The base of the NBCC wind zone kinds: each makes the divisions of one roof polygon for a
    /// wind direction (with the user's pressure when user wind loading is on).
    /// </summary>
    internal abstract class NBCCWindZoneType : PressureZoneType
    {
        public abstract IEnumerable<IPressureZoneDivision> CreatePressureZoneDivisions(LoadingStandardPropertiesNBCC loadingStandardProperties, Polygon3DImmutable polygon, Direction windDirection, float pressureMagnitude = 0);

        /// <summary>
        /// The zone kind of an indicator; each call gives a new (stateless) kind.
        /// </summary>
        public static NBCCWindZoneType GetZoneType(NBCCWindZoneTypeIndicator indicator)
        {
            switch (indicator)
            {
                case NBCCWindZoneTypeIndicator.RoofWindward:
                    return new NBCCRoofWindwardWindZoneType();
                case NBCCWindZoneTypeIndicator.RoofLeeward:
                    return new NBCCRoofLeewardWindZoneType();
                case NBCCWindZoneTypeIndicator.RoofParallel2e:
                    return new NBCCRoof2eParallelWindZoneType();
                case NBCCWindZoneTypeIndicator.RoofParallel3e:
                    return new NBCCRoof3eParallelWindZoneType();
                default:
                    return InternalWindZoneType.GetInstance();
            }
        }
    }

    /// <summary>
    /// The base of the zone kinds on the outside of the roof, drawn above the roof planes.
    /// </summary>
    internal abstract class NBCCExternalRoofWindZoneType : NBCCWindZoneType
    {
        protected override bool ShouldDrawAboveRoofPlanes
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Windward roof zone: one division over the whole polygon, with the user's pressure or the
    /// calculated upwind roof pressure.
    /// </summary>
    internal class NBCCRoofWindwardWindZoneType : NBCCExternalRoofWindZoneType
    {
        public override bool IsOverhangPressureZoneType
        {
            get { return false; }
        }

        public override string Description
        {
            get { return Strings.Text(Strings.ID.LoadingStandardsNBCCWindZone_RoofWindward); }
        }

        public override Mask ZoneFillMask
        {
            get { return Types.MaskDetail(FamilyType.Component, NBCCWindZoneLineID.RoofWindward); }
        }

        public override IEnumerable<IPressureZoneDivision> CreatePressureZoneDivisions(LoadingStandardPropertiesNBCC loadingStandardProperties, Polygon3DImmutable polygon, Direction windDirection, float pressureMagnitude = 0)
        {
            IPressure pressure;
            if (loadingStandardProperties.IsUserWindLoadingEnabled)
            {
                var component = pressureMagnitude > 0
                    ? Engineering.LoadCaseTypeUtilities.GetPositiveExternalWindLoadCaseComponentType(windDirection)
                    : Engineering.LoadCaseTypeUtilities.GetNegativeExternalWindLoadCaseComponentType(windDirection);
                pressure = new NBCCWindPressure(component, pressureMagnitude, new PressureGeometry(polygon), new System.Collections.Hashtable());
            }
            else
            {
                pressure = NBCCWindPressureCalculator.Create(loadingStandardProperties).CalcUpwindRoofPressure(windDirection, polygon);
            }
            return new[] { PressureZoneDivisionFactory.CreateSingleDivision(polygon, new[] { pressure }) };
        }
    }
}
