using System;
using System.Collections;
using System.Xml;
using Daldaren.Engineering;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A pressure of one value over its geometry, as a loading standard computes it; the debug
    /// table holds the factors it was computed from.
    /// </summary>
    [Serializable]
    public abstract class LoadingStandardPressure : IPressure
    {
        private readonly LoadCaseComponent loadCaseComponent;
        private readonly float pressure;
        private readonly PressureDisplayData displayData;
        private readonly PressureGeometry pressureGeometry;
        private readonly Hashtable debugInfo;

        protected LoadingStandardPressure(LoadCaseComponent loadCaseComponent, float pressure, PressureDisplayData displayData, PressureGeometry pressureGeometry, Hashtable debugInfo)
        {
            this.loadCaseComponent = loadCaseComponent;
            this.pressure = pressure;
            this.displayData = displayData;
            this.pressureGeometry = pressureGeometry;
            this.debugInfo = debugInfo ?? new Hashtable();
        }

        public abstract PressureDirection Direction { get; }

        public float PressureValue
        {
            get { return pressure; }
        }

        public float PressureValueAtPoint(Point3D p3D)
        {
            return pressure;
        }

        public LineSeg3D DirectionPressureIncrease
        {
            get { return null; }
        }

        public LoadCaseComponent LoadCaseComponentType
        {
            get { return loadCaseComponent; }
        }

        public virtual bool ShouldScaleUsingEffectiveArea()
        {
            return false;
        }

        public virtual float CalcEffectiveAreaScalingFactor(float effectiveArea)
        {
            return 1.0f;
        }

        public void DebugDump(XmlTextWriter writer)
        {
            writer.WriteStartElement("PressureCalculations");
            foreach (DictionaryEntry entry in debugInfo)
            {
                writer.WriteStartElement("Value");
                writer.WriteAttributeString("Name", Convert.ToString(entry.Key));
                writer.WriteString(Convert.ToString(entry.Value));
                writer.WriteEndElement();
            }
            writer.WriteElementString("Pressure_Value", pressure.ToString());
            writer.WriteEndElement();
        }

        public PressureDisplayData DisplayData
        {
            get { return displayData; }
        }

        public PressureGeometry PressureGeometry
        {
            get { return pressureGeometry; }
        }

        public Hashtable CreationParameters
        {
            get { return (Hashtable)debugInfo.Clone(); }
        }
    }
}
