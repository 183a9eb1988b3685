using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using LormeNix.Engineering.BuildingCode;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The base of a loading standard's pressure cases on one polygon: the kind of case and zone
    /// come from the derived class, the divisions from its CreatePressureZoneDivisions.
    /// </summary>
    [Serializable]
    public abstract class PressureCase : IPressureCase, ISerializable
    {
        private readonly Polygon3DImmutable polygon;
        private readonly LoadingStandardProperties loadingStandardProperties;

        protected PressureCase(Polygon3DImmutable polygon, LoadingStandardProperties loadingStandardProperties)
        {
            if (polygon == null)
                throw new ArgumentNullException("polygon");
            this.polygon = polygon;
            this.loadingStandardProperties = loadingStandardProperties;
        }

        protected PressureCase(SerializationInfo info, StreamingContext context)
        {
            polygon = (Polygon3DImmutable)info.GetValue("polygon", typeof(Polygon3DImmutable));
            loadingStandardProperties = (LoadingStandardProperties)info.GetValue("loadingStandardProperties", typeof(LoadingStandardProperties));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("polygon", polygon);
            info.AddValue("loadingStandardProperties", loadingStandardProperties);
        }

        public Polygon3DImmutable Polygon
        {
            get { return polygon; }
        }

        protected LoadingStandardProperties LoadingStandardProperties
        {
            get { return loadingStandardProperties; }
        }

        public abstract IPressureCaseType PressureCaseType { get; }

        public abstract IPressureZoneType PressureZoneType { get; }

        protected abstract IEnumerable<IPressureZoneDivision> CreatePressureZoneDivisions();

        /// <summary>
        /// The magnitude is the user's wind pressure; the cases built from the standard's own
        /// calculation do not read it.
        /// </summary>
        public IPressureZoneDivision[] GetPressureZoneDivisions(float pressureMagnitude = 0)
        {
            return CreatePressureZoneDivisions().ToArray();
        }
    }

    /// <summary>
    /// Builds zone divisions.
    /// </summary>
    public static class PressureZoneDivisionFactory
    {
        /// <summary>
        /// One division over the whole polygon carrying all the pressures.
        /// </summary>
        public static IPressureZoneDivision CreateSingleDivision(Polygon3DImmutable polygon, IEnumerable<IPressure> pressures)
        {
            return new SingleDivision(polygon, pressures.ToArray());
        }

        [Serializable]
        private sealed class SingleDivision : IPressureZoneDivision
        {
            private readonly IPressure[] pressures;

            public SingleDivision(Polygon3DImmutable polygon, IPressure[] pressures)
            {
                if (polygon == null)
                    throw new ArgumentNullException("polygon");
                Polygon = polygon;
                this.pressures = pressures;
            }

            public Polygon3DImmutable Polygon { get; }

            public ushort RelativeOrder
            {
                get { return 0; }
            }

            public IPressure[] GetPressures()
            {
                return (IPressure[])pressures.Clone();
            }
        }
    }
}
