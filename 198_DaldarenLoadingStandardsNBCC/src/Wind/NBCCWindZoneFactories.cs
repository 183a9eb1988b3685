using System;
using System.Collections.Generic;
using Daldaren.Drawing.Types;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;

namespace Daldaren.LoadingStandards.NBCC.Wind
{
    /// <summary>
    /// The wind directions the NBCC zones are made for: the four cardinal ones, and the four
    /// diagonal ones too when the properties consider eight directions.
    /// </summary>
    internal static class NBCCWindDirections
    {
        private static readonly Direction[] cardinal = { Direction.North, Direction.South, Direction.East, Direction.West };
        private static readonly Direction[] all = { Direction.North, Direction.South, Direction.East, Direction.West, Direction.NorthEast, Direction.NorthWest, Direction.SouthEast, Direction.SouthWest };

        public static Direction[] Of(LoadingStandardPropertiesNBCC properties)
        {
            return properties.WindDirectionCount == NumberOfWindDirections.Eight ? all : cardinal;
        }
    }

    /// <summary>
    /// Makes the external (main wind force resisting system) wind zone of each roof plane: for each
    /// wind direction the plane is windward, leeward or parallel to the wind.
    /// </summary>
    public sealed class External_MWF_WindZoneFactory : NBCCPressureZoneFactory<WindZoneEntity>
    {
        // A plane facing the wind within 45 degrees is windward, away from it leeward.
        private static readonly float lowerAngle = (float)(Math.PI / 4.0);
        private static readonly float upperAngle = (float)(Math.PI * 3.0 / 4.0);

        public External_MWF_WindZoneFactory(LoadingStandardPropertiesNBCC properties) : base(properties) { }

        /// <summary>
        /// One zone a roof polygon; a polygon whose cases throw is left out.
        /// </summary>
        protected override IEnumerable<WindZoneEntity> CreateRoofZones(IEnumerable<IRoofEnvelopePolygon> envelopePolygons)
        {
            var zones = new List<WindZoneEntity>();
            foreach (IRoofEnvelopePolygon envelopePolygon in envelopePolygons)
            {
                try
                {
                    Polygon3DImmutable polygon = envelopePolygon.Polygon;
                    var cases = new List<IPressureCase>();
                    foreach (Direction direction in NBCCWindDirections.Of(LoadingStandardProperties))
                        cases.Add(new NBCCWindPressureCase(polygon, LoadingStandardProperties, direction, GetRoofZoneType(direction, polygon)));
                    zones.Add(new NBCCWindZoneEntity(polygon, LoadingStandardProperties, cases.ToArray(), envelopePolygon.Supporters));
                }
                catch (Exception)
                {
                }
            }
            return zones;
        }

        /// <summary>
        /// A plane parallel to the wind is zone 2e when it faces to the right of the wind, 3e when
        /// to the left (or is flat).
        /// </summary>
        private static NBCCWindZoneTypeIndicator GetRoofZoneType(Direction windDirection, Polygon3DImmutable polygon)
        {
            Vector3D wind = LoadingStandardUtilities.GetWindDirectionVector(windDirection, 0.0f);
            switch (LoadingStandardUtilities.GetDirectionalSurfaceType(wind, polygon.Normal, lowerAngle, upperAngle))
            {
                case DirectionalSurfaceType.Windward:
                    return NBCCWindZoneTypeIndicator.RoofWindward;
                case DirectionalSurfaceType.Leeward:
                    return NBCCWindZoneTypeIndicator.RoofLeeward;
                case DirectionalSurfaceType.Parallel:
                    return wind.A * polygon.Normal.B - wind.B * polygon.Normal.A < 0 ? NBCCWindZoneTypeIndicator.RoofParallel2e : NBCCWindZoneTypeIndicator.RoofParallel3e;
                default:
                    throw new Exception("Unhandled case.");
            }
        }
    }

    /// <summary>
    /// Makes the internal wind zone of each roof plane: the internal pressures of each wind
    /// direction.
    /// </summary>
    public sealed class Internal_MWF_WindZoneFactory : NBCCPressureZoneFactory<WindZoneEntity>
    {
        public Internal_MWF_WindZoneFactory(LoadingStandardPropertiesNBCC properties) : base(properties) { }

        protected override IEnumerable<WindZoneEntity> CreateRoofZones(IEnumerable<IRoofEnvelopePolygon> envelopePolygons)
        {
            var zones = new List<WindZoneEntity>();
            foreach (IRoofEnvelopePolygon envelopePolygon in envelopePolygons)
            {
                try
                {
                    Polygon3DImmutable polygon = envelopePolygon.Polygon;
                    var cases = new List<IPressureCase>();
                    foreach (Direction direction in NBCCWindDirections.Of(LoadingStandardProperties))
                        cases.Add(new NBCCWindPressureCase(polygon, LoadingStandardProperties, direction, NBCCWindZoneTypeIndicator.Internal));
                    zones.Add(new NBCCWindZoneEntity(polygon, LoadingStandardProperties, cases.ToArray(), envelopePolygon.Supporters));
                }
                catch (Exception)
                {
                }
            }
            return zones;
        }
    }
}
