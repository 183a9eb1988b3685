/*
 * Supplies a downward, uniform snow pressure over a roof polygon, and hands out one shared
 * instance through a static cache keyed on the last polygon and value. GetInstance compares the
 * requested polygon and value with the cached ones and builds a new object only when either
 * differs. The constructor wraps the value in a UniformPressureValue and the polygon in a
 * PressureGeometry. The pressure properties delegate to those two objects. Effective-area scaling
 * is switched off, and every instance returns the same display data.
 */
using Daldaren.LocalizedStrings;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Generation;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Solver;
using Daldaren.Engineering;
using System.Xml;
using System.Collections;

namespace Daldaren.LoadingStandards.UnfactoredSnow
{
    #region UnfactoredSnowPressure

    internal sealed class UnfactoredSnowPressure : IPressure
    {
        /// <summary>
        /// One instance is shared across every caller, so the polygon of the most recent creation
        /// is kept until the polygon or the pressure value changes.
        /// </summary>
        private static UnfactoredSnowPressure cachedPressure;

        /// <summary>
        /// Holds the polygon given at the last creation. It is compared with object.Equals, which
        /// returns true for the same reference and otherwise calls the polygon type's own Equals,
        /// so that override decides whether a cached instance is reused.
        /// </summary>
        private static Polygon3DImmutable cachedPoly;

        /// <summary>
        /// Built once when the type is first used and returned by DisplayData for every instance,
        /// whatever its polygon or value.
        /// </summary>
        private static PressureDisplayData displayData = PressureDisplayData.GetInstance(Strings.ID.PressureCase_UNFACTORED_SNOW, 0xffff, Strings.Text(Strings.ID.Pressure_UNFACTORED_SNOW), Strings.Text(Strings.ID.Pressure_Desc_UNFACTORED_SNOW), null, null);

        /// <summary>
        /// Answers point, average and gradient queries; the constructor always sets it to a uniform
        /// value.
        /// </summary>
        private IPressureValues pressureValues;

        /// <summary>
        /// Wraps the polygon; its Poly3D is the area that PressureValue averages over.
        /// </summary>
        private PressureGeometry pressureGeometry;

        /// <summary>
        /// Returns the cached instance of this pressure, creating a new one when the polygon or pressure value changes
        /// </summary>

        public static UnfactoredSnowPressure GetInstance(Polygon3DImmutable poly, float pressureValue)
        {
            // Both the polygon and the value are compared before the cached instance is reused.
            if (cachedPressure == null || cachedPressure.PressureValue != pressureValue || !object.Equals(cachedPoly, poly))
            {
                // Replaces the cached object; callers that already hold the previous instance keep
                // it and are not updated.
                cachedPressure = new UnfactoredSnowPressure(poly, pressureValue);
                // Updated together with the instance so that the next call compares against this
                // polygon.
                cachedPoly = poly;
            }

            return cachedPressure;
        }

        private UnfactoredSnowPressure(Polygon3DImmutable poly, float pressureValue)
        {
            pressureValues = new UniformPressureValue(pressureValue);
            pressureGeometry = new PressureGeometry(poly);
        }

        #region properties
        public PressureDirection Direction
        {
            get
            {
                return PressureDirection.PRESSURE_DIRECTION_DOWN;
            }
        }

        public float PressureValue
        {
            get
            {
                // Not stored: the values object averages over the geometry's polygon on each read,
                // and GetInstance compares this computed figure with the requested value.
                return pressureValues.AveragePressure(PressureGeometry.Poly3D);
            }
        }

        public float PressureValueAtPoint(Point3D p3D)
        {
            return pressureValues.CalculatePressure(p3D);
        }

        public LineSeg3D DirectionPressureIncrease
        {
            get
            {
                return pressureValues.DirectionPressureIncrease;
            }
        }

        public LoadCaseComponent LoadCaseComponentType
        {
            get
            {
                return LoadCaseComponent.LOADCASE_COMPONENT_OTHER;
            }
        }

        #endregion properties

        #region methods
        /// <summary>
        /// False tells callers not to apply effective-area scaling to this pressure.
        /// </summary>
        public bool ShouldScaleUsingEffectiveArea()
        {
            return false;
        }

        /// <summary>
        /// Any area gives a factor of 1.0, so a pressure of 1.5 stays 1.5 after scaling.
        /// </summary>
        public float CalcEffectiveAreaScalingFactor(float effectiveArea)
        {
            return 1.0f;
        }

        public void DebugDump(XmlTextWriter writer)
        {
            writer.WriteStartElement("SnowPressureCalculations");

            // Writes the averaged value with float.ToString(), so the decimal separator follows
            // the current culture.
            writer.WriteElementString("Pressure_Value", PressureValue.ToString());
            writer.WriteEndElement();
        }
        #endregion

        #region IPressure Members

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
            // A new empty Hashtable on each call, so no creation parameters are reported and edits
            // to it are not kept.
            get { return new Hashtable(); }
        }

        #endregion
    }
    #endregion UnfactoredSnowPressure

}
