/*
 * Builds the unbalanced snow zone entities for a roof. For each roof envelope polygon it creates
 * four pressure cases, one each for east, south, north and west wind. Each case classifies the
 * polygon as leeward, parallel or windward by comparing the wind vector with the polygon normal
 * against 45° and 135° limits. The four cases and the polygon's supporters are then wrapped in one
 * zone entity. A polygon whose cases or entity cannot be built is left out, and the remaining
 * polygons are still processed.
 */
using System;
using System.Collections.Generic;
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Daldaren.Drawing.Types;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.DisplayProperties;

namespace Daldaren.LoadingStandards.NBCC.Snow.Unbalanced
{
    public sealed class NBCCUnbalancedSnowZoneFactory: NBCCPressureZoneFactory<SnowZoneEntity>
    {
        public NBCCUnbalancedSnowZoneFactory(LoadingStandardPropertiesNBCC properties) : base(properties) { }

        /// <summary>
        ///     Angle in radians for the lower limit of the parallel zone type.
        /// </summary>
        private static float ZoneTypeLowerAngleInRadians
        {
            get { return zoneTypeLowerAngle; }
        }

        /// <summary>
        ///     Angle in radians for the upper limit of the parallel zone type.
        /// </summary>
        private static float ZoneTypeUpperAngleInRadians
        {
            get { return zoneTypeUpperAngle; }
        }

        protected override IEnumerable<SnowZoneEntity> CreateRoofZones(IEnumerable<IRoofEnvelopePolygon> envelopePolygons)
        {
            List<SnowZoneEntity> roofZones = new List<SnowZoneEntity>();
            foreach (IRoofEnvelopePolygon envelopePolygon in envelopePolygons)
            {
                // Any exception here, including an unhandled surface classification, drops only
                // this polygon; nothing is logged or rethrown.
                try
                {
                    Polygon3DImmutable polygon3D = envelopePolygon.Polygon;

                    // The cases are stored in east, south, north, west order. Each holds its own
                    // zone type, because one face can be leeward for one wind and windward for
                    // another.
                    var pressureCases = new NBCCUnbalancedSnowPressureCase[4];
                    {
                        pressureCases[0] = CreateRoofPressureCase(polygon3D, Direction.East);
                        pressureCases[1] = CreateRoofPressureCase(polygon3D, Direction.South);
                        pressureCases[2] = CreateRoofPressureCase(polygon3D, Direction.North);
                        pressureCases[3] = CreateRoofPressureCase(polygon3D, Direction.West);
                    }

                    var zoneEntity = new NBCCUnbalancedSnowZoneEntity(polygon3D, LoadingStandardProperties, pressureCases, envelopePolygon.Supporters);
                    roofZones.Add(zoneEntity);
                }
                catch (Exception)
                {
                }
            }
            return roofZones;
        }

        private NBCCUnbalancedSnowPressureCase CreateRoofPressureCase(Polygon3DImmutable polygon3D, Direction windDirection)
        {
            return new NBCCUnbalancedSnowPressureCase(
                polygon3D,
                LoadingStandardProperties,
                NBCCUnbalancedSnowPressureCaseType.GetInstance(windDirection),
                GetRoofZoneType(windDirection, polygon3D));
        }

        /// <summary>
        /// Each classification result maps to one zone indicator, and any other result throws. In
        /// NBCCSnowPressureCalculator, only the leeward indicator later yields a nonzero load.
        /// </summary>
        private UnbalancedZoneTypeIndicator GetRoofZoneType(Direction windDirection, Polygon3DImmutable polygon3D)
        {
            switch (ServiceInterfaces.LoadingStandardUtilities.GetDirectionalSurfaceType(
                        ServiceInterfaces.LoadingStandardUtilities.GetWindDirectionVector(windDirection, 0.0f), polygon3D.Normal,
                        ZoneTypeLowerAngleInRadians, ZoneTypeUpperAngleInRadians))
            {
                case DirectionalSurfaceType.Leeward:
                    return UnbalancedZoneTypeIndicator.RoofLeeward;
                case DirectionalSurfaceType.Parallel:
                    return UnbalancedZoneTypeIndicator.RoofParallel;
                case DirectionalSurfaceType.Windward:
                    return UnbalancedZoneTypeIndicator.RoofWindward;
                default:
                {
                    throw new Exception("Unhandled case.");
                }
            }
        }

        private static readonly float zoneTypeLowerAngle = (float)(Math.PI * (1.0f / 4.0f));     // 45 degrees.
        private static readonly float zoneTypeUpperAngle = (float)(Math.PI * (3.0f / 4.0f));     // 135 degrees.
    }
}
