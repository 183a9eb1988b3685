using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.NBCC;
using Color = System.Drawing.Color;

namespace Daldaren.LoadingStandards.NBCC.Wind
{
    /// <summary>
    /// The wind pressure case of one roof polygon for one wind direction, of one zone kind.
    /// </summary>
    [Serializable]
    internal sealed class NBCCWindPressureCase : PressureCase
    {
        private readonly Direction windDirection;
        private readonly NBCCWindZoneTypeIndicator zoneType;

        public NBCCWindPressureCase(Polygon3DImmutable polygon, LoadingStandardPropertiesNBCC loadingStandardProperties, Direction windDirection, NBCCWindZoneTypeIndicator zoneType)
            : base(polygon, loadingStandardProperties)
        {
            this.windDirection = windDirection;
            this.zoneType = zoneType;
        }

        private NBCCWindPressureCase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            windDirection = (Direction)info.GetValue("windDirection", typeof(Direction));
            zoneType = (NBCCWindZoneTypeIndicator)info.GetValue("zoneType", typeof(NBCCWindZoneTypeIndicator));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("windDirection", windDirection);
            info.AddValue("zoneType", zoneType);
        }

        public override IPressureCaseType PressureCaseType
        {
            get { return NBCCWindPressureCaseType.GetInstance(windDirection); }
        }

        public override IPressureZoneType PressureZoneType
        {
            get { return NBCCWindZoneType.GetZoneType(zoneType); }
        }

        protected override IEnumerable<IPressureZoneDivision> CreatePressureZoneDivisions()
        {
            return NBCCWindZoneType.GetZoneType(zoneType).CreatePressureZoneDivisions((LoadingStandardPropertiesNBCC)LoadingStandardProperties, Polygon, windDirection);
        }
    }

    /// <summary>
    /// An NBCC wind zone on one roof polygon: its cases, one a wind direction. The NBCC standard
    /// has no tornado loading, so no zone has a tornado counterpart.
    /// </summary>
    [Serializable]
    internal sealed class NBCCWindZoneEntity : WindZoneEntity
    {
        private readonly LoadingStandardPropertiesNBCC loadingStandardProperties;

        public NBCCWindZoneEntity(Polygon3DImmutable polygon, LoadingStandardPropertiesNBCC loadingStandardProperties, IPressureCase[] pressureCases, EntityCollection supporters)
            : base(polygon, pressureCases, supporters)
        {
            if (loadingStandardProperties == null)
                throw new ArgumentNullException("loadingStandardProperties");
            this.loadingStandardProperties = loadingStandardProperties;
        }

        private NBCCWindZoneEntity(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            loadingStandardProperties = (LoadingStandardPropertiesNBCC)info.GetValue("loadingStandardProperties", typeof(LoadingStandardPropertiesNBCC));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("loadingStandardProperties", loadingStandardProperties);
        }

        public override PressureZoneEntity GetCorrespondingTornadoZoneEntity()
        {
            return null;
        }

        /// <summary>
        /// The zone kind of the case the wind mode shows (its wind direction); the grid shows the
        /// kind alone, as it does for a snow zone that carries no load.
        /// </summary>
        public override DisplayPropertiesBase GetDisplayProperties()
        {
            IPressureCaseType shown = loadingStandardProperties.GetPressureModeConfiguration().WindPressureCaseType;
            foreach (IPressureCase pressureCase in PressureCases)
            {
                if (pressureCase != null && pressureCase.PressureCaseType.IsEqual(shown))
                    return new Snow.DisplayNBCCSnowZoneProperties(pressureCase.PressureZoneType);
            }
            return null;
        }

        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.WindZone, typeof(NBCCWindZoneLineID));
            Types.RegisterDefaultColorStyle(FamilyType.WindZone, NBCCWindZoneLineID.RoofWindward, Color.DarkGreen, Color.PaleGreen, null);
            Types.RegisterDefaultColorStyle(FamilyType.WindZone, NBCCWindZoneLineID.RoofLeeward, Color.DarkGreen, Color.LightSeaGreen, null);
            Types.RegisterDefaultColorStyle(FamilyType.WindZone, NBCCWindZoneLineID.RoofParallel2e, Color.DarkGreen, Color.Khaki, null);
            Types.RegisterDefaultColorStyle(FamilyType.WindZone, NBCCWindZoneLineID.RoofParallel3e, Color.DarkGreen, Color.Tan, null);
            return true;
        }
    }
}
