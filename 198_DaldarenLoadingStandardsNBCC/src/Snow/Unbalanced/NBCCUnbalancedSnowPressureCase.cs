/*
 * Unbalanced snow pressure case for one roof polygon and one wind direction. It stores the case
 * type, which supplies the wind direction, and the zone indicator chosen by the zone factory. The
 * zone type is looked up from the indicator on each access. That zone type produces the pressure
 * zone divisions from the NBCC properties, the polygon and the wind direction.
 */
using System;
using System.Collections.Generic;
using Daldaren.Drawing.Types;
using Daldaren.Drawing.Types.Drawables;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using System.Runtime.Serialization;
using LormeNix.Engineering.BuildingCode.NBCC;

namespace Daldaren.LoadingStandards.NBCC.Snow.Unbalanced
{
    [Serializable]
    internal sealed class NBCCUnbalancedSnowPressureCase: PressureCase
    {
        private NBCCUnbalancedSnowPressureCaseType pressureCaseType;
        private UnbalancedZoneTypeIndicator zoneType;

        public NBCCUnbalancedSnowPressureCase(Polygon3DImmutable polygon, LoadingStandardPropertiesNBCC loadingStandardProperties, NBCCUnbalancedSnowPressureCaseType pressureCaseType, UnbalancedZoneTypeIndicator zoneType):
            base(polygon, loadingStandardProperties)
        {
            // The case type is required because division creation reads its wind direction; the
            // zone indicator is an enum value and is not checked.
            if (pressureCaseType == null)
            {
                throw new ArgumentNullException("pressureCaseType");
            }
            this.zoneType = zoneType;
            this.pressureCaseType = pressureCaseType;
        }

        private NBCCUnbalancedSnowPressureCase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public override IPressureCaseType PressureCaseType
        {
            get { return NBCCPressureCaseType; }
        }

        public override IPressureZoneType PressureZoneType
        {
            get { return NBCCUnbalancedSnowZoneType; }
        }

        public PressureCaseType NBCCPressureCaseType
        {
            get { return pressureCaseType; }
        }

        public NBCCUnbalancedSnowZoneType NBCCUnbalancedSnowZoneType
        {
            // An indicator other than leeward, parallel or windward makes this null.
            get { return NBCCUnbalancedSnowZoneTypeFactory.GetZoneType(zoneType); }
        }

        protected override IEnumerable<IPressureZoneDivision> CreatePressureZoneDivisions()
        {
            return NBCCUnbalancedSnowZoneType.CreatePressureZoneDivisions(
                NBCCLoadingStandardProps,
                Polygon,
                NBCCPressureCaseType.WindDirection);
        }

        private LoadingStandardPropertiesNBCC NBCCLoadingStandardProps
        {
            // Null when the base properties are not NBCC properties.
            get { return LoadingStandardProperties as LoadingStandardPropertiesNBCC; }
        }
    }
}
