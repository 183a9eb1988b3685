using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.ASCE;
using Color = System.Drawing.Color;

namespace Daldaren.LoadingStandards.ASCE
{
    /// <summary>
    /// The snow case of one roof polygon: balanced (or eave overhang), or unbalanced for a wind
    /// direction, of one zone kind.
    /// </summary>
    [Serializable]
    internal sealed class ASCESnowPressureCase : PressureCase
    {
        private readonly ASCEZoneIndicator indicator;
        private readonly Direction windDirection;

        public ASCESnowPressureCase(Polygon3DImmutable polygon, ASCEProperties properties, ASCEZoneIndicator indicator, Direction windDirection)
            : base(polygon, properties)
        {
            this.indicator = indicator;
            this.windDirection = windDirection;
        }

        private ASCESnowPressureCase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            indicator = (ASCEZoneIndicator)info.GetValue("indicator", typeof(ASCEZoneIndicator));
            windDirection = (Direction)info.GetValue("windDirection", typeof(Direction));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("indicator", indicator);
            info.AddValue("windDirection", windDirection);
        }

        private bool IsBalanced
        {
            get { return indicator == ASCEZoneIndicator.BalancedSnow || indicator == ASCEZoneIndicator.OverhangSnow; }
        }

        public override IPressureCaseType PressureCaseType
        {
            get { return IsBalanced ? (IPressureCaseType)ASCEBalancedSnowPressureCaseType.GetInstance() : ASCEUnbalancedSnowPressureCaseType.GetInstance(windDirection); }
        }

        public override IPressureZoneType PressureZoneType
        {
            get { return ASCEZoneType.GetInstance(indicator); }
        }

        protected override IEnumerable<IPressureZoneDivision> CreatePressureZoneDivisions()
        {
            var calculator = new ASCEPressureCalculator((ASCEProperties)LoadingStandardProperties);
            IPressure pressure;
            if (indicator == ASCEZoneIndicator.BalancedSnow)
                pressure = calculator.CalcBalancedSnowPressure(Polygon);
            else if (indicator == ASCEZoneIndicator.OverhangSnow)
                pressure = calculator.CalcOverhangSnowPressure(Polygon);
            else
                pressure = calculator.CalcUnbalancedSnowPressure(windDirection, Polygon, indicator);
            return new[] { PressureZoneDivisionFactory.CreateSingleDivision(Polygon, new[] { pressure }) };
        }
    }

    /// <summary>
    /// The wind (or tornado) case of one roof polygon for one wind direction, of one kind of load
    /// and zone kind.
    /// </summary>
    [Serializable]
    internal sealed class ASCEWindPressureCase : PressureCase
    {
        private readonly Direction windDirection;
        private readonly ASCEWindLoadKind kind;
        private readonly ASCEZoneIndicator indicator;
        private readonly bool tornado;

        public ASCEWindPressureCase(Polygon3DImmutable polygon, ASCEProperties properties, Direction windDirection, ASCEWindLoadKind kind, ASCEZoneIndicator indicator, bool tornado)
            : base(polygon, properties)
        {
            this.windDirection = windDirection;
            this.kind = kind;
            this.indicator = indicator;
            this.tornado = tornado;
        }

        private ASCEWindPressureCase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            windDirection = (Direction)info.GetValue("windDirection", typeof(Direction));
            kind = (ASCEWindLoadKind)info.GetValue("kind", typeof(ASCEWindLoadKind));
            indicator = (ASCEZoneIndicator)info.GetValue("indicator", typeof(ASCEZoneIndicator));
            tornado = info.GetBoolean("tornado");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("windDirection", windDirection);
            info.AddValue("kind", kind);
            info.AddValue("indicator", indicator);
            info.AddValue("tornado", tornado);
        }

        public override IPressureCaseType PressureCaseType
        {
            get { return ASCEWindPressureCaseType.GetInstance(windDirection); }
        }

        public override IPressureZoneType PressureZoneType
        {
            get { return ASCEZoneType.GetInstance(indicator); }
        }

        protected override IEnumerable<IPressureZoneDivision> CreatePressureZoneDivisions()
        {
            var calculator = new ASCEPressureCalculator((ASCEProperties)LoadingStandardProperties);
            return new[] { PressureZoneDivisionFactory.CreateSingleDivision(Polygon, calculator.CalcWindPressures(windDirection, Polygon, kind, indicator, tornado)) };
        }
    }

    /// <summary>
    /// An ASCE snow zone on one roof polygon.
    /// </summary>
    [Serializable]
    internal sealed class ASCESnowZoneEntity : SnowZoneEntity
    {
        private readonly ASCEProperties properties;

        public ASCESnowZoneEntity(Polygon3DImmutable polygon, ASCEProperties properties, IPressureCase[] pressureCases, EntityCollection supporters)
            : base(polygon, pressureCases, supporters)
        {
            if (properties == null)
                throw new ArgumentNullException("properties");
            this.properties = properties;
        }

        private ASCESnowZoneEntity(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            properties = (ASCEProperties)info.GetValue("properties", typeof(ASCEProperties));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("properties", properties);
        }

        /// <summary>
        /// The zone kind of the case the snow mode shows, and the zone's area; none when the
        /// zone has no such case.
        /// </summary>
        public override DisplayPropertiesBase GetDisplayProperties()
        {
            return ASCEZoneDisplay.Of(PressureCases, properties.GetPressureModeConfiguration().SnowPressureCaseType(properties), Polygon);
        }

        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.SnowZone, typeof(ASCESnowZoneLineID));
            Types.RegisterDefaultColorStyle(FamilyType.SnowZone, ASCESnowZoneLineID.Balanced, Color.DarkBlue, Color.LightBlue, null);
            Types.RegisterDefaultColorStyle(FamilyType.SnowZone, ASCESnowZoneLineID.Overhang, Color.DarkBlue, Color.SteelBlue, null);
            Types.RegisterDefaultColorStyle(FamilyType.SnowZone, ASCESnowZoneLineID.UnbalancedWindward, Color.DarkBlue, Color.LightCyan, null);
            Types.RegisterDefaultColorStyle(FamilyType.SnowZone, ASCESnowZoneLineID.UnbalancedLeeward, Color.DarkBlue, Color.CornflowerBlue, null);
            Types.RegisterDefaultColorStyle(FamilyType.SnowZone, ASCESnowZoneLineID.UnbalancedParallel, Color.DarkBlue, Color.PowderBlue, null);
            return true;
        }
    }

    /// <summary>
    /// An ASCE wind or tornado zone on one roof polygon: its cases, one a wind direction. The
    /// tornado zones are made by their own factories, so no zone holds its counterpart.
    /// </summary>
    [Serializable]
    internal sealed class ASCEWindZoneEntity : WindZoneEntity
    {
        private readonly ASCEProperties properties;

        public ASCEWindZoneEntity(Polygon3DImmutable polygon, ASCEProperties properties, IPressureCase[] pressureCases, EntityCollection supporters)
            : base(polygon, pressureCases, supporters)
        {
            if (properties == null)
                throw new ArgumentNullException("properties");
            this.properties = properties;
        }

        private ASCEWindZoneEntity(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            properties = (ASCEProperties)info.GetValue("properties", typeof(ASCEProperties));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("properties", properties);
        }

        public override PressureZoneEntity GetCorrespondingTornadoZoneEntity()
        {
            return null;
        }

        public override DisplayPropertiesBase GetDisplayProperties()
        {
            return ASCEZoneDisplay.Of(PressureCases, properties.GetPressureModeConfiguration().WindPressureCaseType, Polygon);
        }

        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.WindZone, typeof(ASCEWindZoneLineID));
            Types.RegisterDefaultColorStyle(FamilyType.WindZone, ASCEWindZoneLineID.RoofWindward, Color.DarkGreen, Color.PaleGreen, null);
            Types.RegisterDefaultColorStyle(FamilyType.WindZone, ASCEWindZoneLineID.RoofLeeward, Color.DarkGreen, Color.LightSeaGreen, null);
            Types.RegisterDefaultColorStyle(FamilyType.WindZone, ASCEWindZoneLineID.RoofParallel, Color.DarkGreen, Color.Khaki, null);
            return true;
        }
    }

    internal static class ASCEZoneDisplay
    {
        public static DisplayPropertiesBase Of(IEnumerable<IPressureCase> pressureCases, IPressureCaseType shown, Polygon3DImmutable polygon)
        {
            foreach (IPressureCase pressureCase in pressureCases)
            {
                if (pressureCase != null && pressureCase.PressureCaseType.IsEqual(shown))
                    return new DisplayASCEZoneProperties(pressureCase.PressureZoneType, polygon.Area);
            }
            return null;
        }
    }
}
