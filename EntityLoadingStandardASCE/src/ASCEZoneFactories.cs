using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.ASCE;

namespace Daldaren.LoadingStandards.ASCE
{
    /// <summary>
    /// The base of the ASCE zone factories: the ASCE properties the zones are computed from.
    /// </summary>
    public abstract class ASCEPressureZoneFactory<T> : PressureZoneEntityFactory<T> where T : PressureZoneEntity
    {
        private readonly ASCEProperties loadingStandardProperties;

        protected ASCEPressureZoneFactory(ASCEProperties properties)
        {
            if (properties == null)
                throw new ArgumentNullException("properties");
            loadingStandardProperties = properties;
        }

        protected ASCEProperties LoadingStandardProperties
        {
            get { return loadingStandardProperties; }
        }
    }

    /// <summary>
    /// The base of the ASCE wind and tornado zone factories: one zone a roof polygon, with a case
    /// for each wind direction (the four cardinal ones, and the four diagonal ones too when the
    /// properties consider eight or two directions).
    /// </summary>
    public abstract class ASCEWindZoneFactory : ASCEPressureZoneFactory<WindZoneEntity>
    {
        private static readonly Direction[] cardinal = { Direction.North, Direction.South, Direction.East, Direction.West };
        private static readonly Direction[] all = { Direction.North, Direction.South, Direction.East, Direction.West, Direction.NorthEast, Direction.NorthWest, Direction.SouthEast, Direction.SouthWest };

        private readonly ASCEWindLoadKind kind;
        private readonly bool tornado;

        protected ASCEWindZoneFactory(ASCEProperties properties, ASCEWindLoadKind kind, bool tornado) : base(properties)
        {
            this.kind = kind;
            this.tornado = tornado;
        }

        protected override IEnumerable<WindZoneEntity> CreateRoofZones(IEnumerable<IRoofEnvelopePolygon> envelopePolygons)
        {
            var zones = new List<WindZoneEntity>();
            NumberOfWindDirections count = LoadingStandardProperties.Directions;
            Direction[] directions = count == NumberOfWindDirections.Eight || count == NumberOfWindDirections.Two ? all : cardinal;
            foreach (IRoofEnvelopePolygon envelopePolygon in envelopePolygons)
            {
                Polygon3DImmutable polygon = envelopePolygon.Polygon;
                var cases = new List<IPressureCase>();
                foreach (Direction direction in directions)
                    cases.Add(new ASCEWindPressureCase(polygon, LoadingStandardProperties, direction, kind, GetZoneIndicator(direction, polygon), tornado));
                zones.Add(new ASCEWindZoneEntity(polygon, LoadingStandardProperties, cases.ToArray(), envelopePolygon.Supporters));
            }
            return zones;
        }

        private ASCEZoneIndicator GetZoneIndicator(Direction direction, Polygon3DImmutable polygon)
        {
            if (kind == ASCEWindLoadKind.Internal)
                return ASCEZoneIndicator.Internal;
            switch (ASCEPressureCalculator.GetSurfaceType(direction, polygon))
            {
                case DirectionalSurfaceType.Windward: return ASCEZoneIndicator.RoofWindward;
                case DirectionalSurfaceType.Leeward: return ASCEZoneIndicator.RoofLeeward;
                default: return ASCEZoneIndicator.RoofParallel;
            }
        }
    }
}

namespace Daldaren.LoadingStandards.ASCE.BalancedSnow
{
    /// <summary>
    /// Makes the balanced snow zone of each roof plane.
    /// </summary>
    public sealed class BalancedSnowZoneFactory : ASCEPressureZoneFactory<SnowZoneEntity>
    {
        public BalancedSnowZoneFactory(ASCEProperties properties) : base(properties) { }

        protected override IEnumerable<SnowZoneEntity> CreateRoofZones(IEnumerable<IRoofEnvelopePolygon> envelopePolygons)
        {
            var zones = new List<SnowZoneEntity>();
            foreach (IRoofEnvelopePolygon envelopePolygon in envelopePolygons)
            {
                var pressureCase = new ASCESnowPressureCase(envelopePolygon.Polygon, LoadingStandardProperties, ASCEZoneIndicator.BalancedSnow, Direction.North);
                zones.Add(new ASCESnowZoneEntity(envelopePolygon.Polygon, LoadingStandardProperties, new IPressureCase[] { pressureCase }, envelopePolygon.Supporters));
            }
            return zones;
        }
    }

    /// <summary>
    /// Makes the eave overhang snow zone of each roof plane (the overhang carries the eave
    /// overhang factor times the flat roof load); none when the factor is 0.
    /// </summary>
    public sealed class BalancedOverhangSnowFactory : ASCEPressureZoneFactory<SnowZoneEntity>
    {
        public BalancedOverhangSnowFactory(ASCEProperties properties) : base(properties) { }

        protected override IEnumerable<SnowZoneEntity> CreateRoofZones(IEnumerable<IRoofEnvelopePolygon> envelopePolygons)
        {
            var zones = new List<SnowZoneEntity>();
            if (LoadingStandardProperties.EaveOverhangFactor <= 0f)
                return zones;
            foreach (IRoofEnvelopePolygon envelopePolygon in envelopePolygons)
            {
                var pressureCase = new ASCESnowPressureCase(envelopePolygon.Polygon, LoadingStandardProperties, ASCEZoneIndicator.OverhangSnow, Direction.North);
                zones.Add(new ASCESnowZoneEntity(envelopePolygon.Polygon, LoadingStandardProperties, new IPressureCase[] { pressureCase }, envelopePolygon.Supporters));
            }
            return zones;
        }
    }
}

namespace Daldaren.LoadingStandards.ASCE.UnbalancedSnow
{
    /// <summary>
    /// Makes the unbalanced snow zone of each roof plane whose slope asks for one: a case for each
    /// cardinal wind direction, the plane windward, leeward or along the wind.
    /// </summary>
    public sealed class UnbalancedSnowZoneFactory : ASCEPressureZoneFactory<SnowZoneEntity>
    {
        private static readonly Direction[] directions = { Direction.North, Direction.South, Direction.East, Direction.West };

        public UnbalancedSnowZoneFactory(ASCEProperties properties) : base(properties) { }

        protected override IEnumerable<SnowZoneEntity> CreateRoofZones(IEnumerable<IRoofEnvelopePolygon> envelopePolygons)
        {
            var zones = new List<SnowZoneEntity>();
            var calculator = new ASCEPressureCalculator(LoadingStandardProperties);
            foreach (IRoofEnvelopePolygon envelopePolygon in envelopePolygons)
            {
                Polygon3DImmutable polygon = envelopePolygon.Polygon;
                if (!calculator.IsUnbalancedRequired(polygon))
                    continue;
                var cases = new List<IPressureCase>();
                foreach (Direction direction in directions)
                {
                    ASCEZoneIndicator indicator;
                    switch (ASCEPressureCalculator.GetSurfaceType(direction, polygon))
                    {
                        case DirectionalSurfaceType.Windward: indicator = ASCEZoneIndicator.UnbalancedWindward; break;
                        case DirectionalSurfaceType.Leeward: indicator = ASCEZoneIndicator.UnbalancedLeeward; break;
                        default: indicator = ASCEZoneIndicator.UnbalancedParallel; break;
                    }
                    cases.Add(new ASCESnowPressureCase(polygon, LoadingStandardProperties, indicator, direction));
                }
                zones.Add(new ASCESnowZoneEntity(polygon, LoadingStandardProperties, cases.ToArray(), envelopePolygon.Supporters));
            }
            return zones;
        }
    }
}

namespace Daldaren.LoadingStandards.ASCE.ComponentsAndCladding
{
    /// <summary>
    /// Makes the components and cladding wind zone of each roof plane.
    /// </summary>
    public sealed class CCWindZoneFactory : ASCEWindZoneFactory
    {
        public CCWindZoneFactory(ASCEProperties properties) : base(properties, ASCEWindLoadKind.ComponentsAndCladding, false) { }
    }
}

namespace Daldaren.LoadingStandards.ASCE.MWFRS
{
    /// <summary>
    /// Makes the main wind force resisting system zone of each roof plane.
    /// </summary>
    public sealed class MWFRSWindZoneFactory : ASCEWindZoneFactory
    {
        public MWFRSWindZoneFactory(ASCEProperties properties) : base(properties, ASCEWindLoadKind.MWFRS, false) { }
    }
}

namespace Daldaren.LoadingStandards.ASCE.Internal
{
    /// <summary>
    /// Makes the internal wind zone of each roof plane.
    /// </summary>
    public sealed class InternalWindZoneFactory : ASCEWindZoneFactory
    {
        public InternalWindZoneFactory(ASCEProperties properties) : base(properties, ASCEWindLoadKind.Internal, false) { }
    }
}

namespace Daldaren.LoadingStandards.ASCE.TornadoCC
{
    /// <summary>
    /// Makes the tornado components and cladding zone of each roof plane (ASCE 7-22 properties).
    /// </summary>
    public sealed class TornadoCCWindZoneFactory : ASCEWindZoneFactory
    {
        public TornadoCCWindZoneFactory(ASCEProperties properties) : base(properties, ASCEWindLoadKind.ComponentsAndCladding, true) { }
    }
}

namespace Daldaren.LoadingStandards.ASCE.TornadoMWFRS
{
    /// <summary>
    /// Makes the tornado main wind force resisting system zone of each roof plane.
    /// </summary>
    public sealed class TornadoMWFRSWindZoneFactory : ASCEWindZoneFactory
    {
        public TornadoMWFRSWindZoneFactory(ASCEProperties properties) : base(properties, ASCEWindLoadKind.MWFRS, true) { }
    }
}

namespace Daldaren.LoadingStandards.ASCE.TornadoInternal
{
    /// <summary>
    /// Makes the tornado internal zone of each roof plane.
    /// </summary>
    public sealed class TornadoInternalWindZoneFactory : ASCEWindZoneFactory
    {
        public TornadoInternalWindZoneFactory(ASCEProperties properties) : base(properties, ASCEWindLoadKind.Internal, true) { }
    }
}
