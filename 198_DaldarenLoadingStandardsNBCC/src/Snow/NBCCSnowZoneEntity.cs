using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.NBCC;

namespace Daldaren.LoadingStandards.NBCC.Snow
{
    /// <summary>
    /// A balanced NBCC snow zone: the interface the reports read its uniform pressure through.
    /// </summary>
    public interface INBCCBalancedSnowZoneEntity : IBalancedSnowZone
    {
    }

    /// <summary>
    /// The base of the NBCC snow zones: the NBCC properties they are computed from, their case of
    /// a given kind, and the zone's snow values for the property grid.
    /// </summary>
    [Serializable]
    internal abstract class NBCCSnowZoneEntity : SnowZoneEntity
    {
        private readonly LoadingStandardPropertiesNBCC loadingStandardProperties;

        protected NBCCSnowZoneEntity(Polygon3DImmutable polygon, LoadingStandardPropertiesNBCC loadingStandardProperties, IPressureCase[] pressureCases, EntityCollection supporters)
            : base(polygon, pressureCases, supporters)
        {
            if (loadingStandardProperties == null)
                throw new ArgumentNullException("loadingStandardProperties");
            this.loadingStandardProperties = loadingStandardProperties;
        }

        protected NBCCSnowZoneEntity(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            loadingStandardProperties = (LoadingStandardPropertiesNBCC)info.GetValue("loadingStandardProperties", typeof(LoadingStandardPropertiesNBCC));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("loadingStandardProperties", loadingStandardProperties);
        }

        protected LoadingStandardPropertiesNBCC LoadingStandardProperties
        {
            get { return loadingStandardProperties; }
        }

        /// <summary>
        /// The zone's case of the given kind, or null when it has none.
        /// </summary>
        protected IPressureCase GetPressureCase(IPressureCaseType pressureCaseType)
        {
            foreach (IPressureCase pressureCase in PressureCases)
            {
                if (pressureCase != null && pressureCase.PressureCaseType.IsEqual(pressureCaseType))
                    return pressureCase;
            }
            return null;
        }

        /// <summary>
        /// The snow values of one zone polygon, computed by the calculator of the properties'
        /// edition; a zone kind that never carries load shows none.
        /// </summary>
        protected DisplayPropertiesBase GetDisplayProperties(LoadingCaseType snowLoadingCase, Polygon3DImmutable polygon, PressureZoneType zoneType)
        {
            if (zoneType is NBCCSnowZoneType snowZoneType && snowZoneType.IsAlwaysZeroLoad)
                return new DisplayNBCCSnowZoneProperties(zoneType);

            LoadingStandardPropertiesNBCC properties = LoadingStandardProperties;
            NBCCSnowPressureCoefficients coefficients;
            float calculated;
            float adjusted;
            if (properties.IsNBCC2025OrLater)
            {
                var calculator = NBCC2025SnowPressureCalculator.Create(properties);
                UnbalancedZoneTypeIndicator indicator = zoneType is NBCCUnbalancedRoofLeewardZoneType ? UnbalancedZoneTypeIndicator.RoofLeeward : UnbalancedZoneTypeIndicator.RoofParallel;
                coefficients = calculator.CalculatePressureCoefficients(snowLoadingCase, indicator, properties.IsPart4, polygon);
                calculated = calculator.CalculateSnowPressure(coefficients);
                adjusted = calculator.AdjustSnowPressure(calculated);
            }
            else
            {
                var calculator = NBCCSnowPressureCalculator.Create(properties);
                coefficients = calculator.CalculatePressureCoefficients(snowLoadingCase, properties.IsPart4, properties.IsPart4Commercial2015, polygon);
                calculated = calculator.CalculateSnowPressure(coefficients);
                adjusted = calculator.AdjustSnowPressure(calculated);
            }

            return new DisplayNBCCSnowZoneProperties(zoneType, coefficients.Cs, coefficients.Ca, properties.IsPart4Farm, properties.IsPart4Commercial,
                coefficients.CalculatedSr, coefficients.Sr, calculated, adjusted);
        }
    }
}
