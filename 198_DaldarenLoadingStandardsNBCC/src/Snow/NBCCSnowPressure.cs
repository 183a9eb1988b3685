/*
 * Represents one downward roof snow pressure whose display labels depend on whether Part 4
 * commercial rules are in force. The constructor picks one of two shared display-data instances,
 * which differ only in their unbalanced and balanced label texts. It passes that instance to the
 * base class along with the load case, magnitude, geometry and debug table.
 */
using System.Collections;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Daldaren.Engineering;
using Daldaren.LocalizedStrings;

namespace Daldaren.LoadingStandards.NBCC.Snow
{
    /// <summary>
    /// Simple implementation of the IPressure interface.
    /// </summary>
    internal class NBCCSnowPressure: LoadingStandardPressure
    {
        /// <summary>
        /// Shared by every pressure created with isPart4Commercial set to true. The Part 4 label
        /// strings are looked up once, when the type initialises.
        /// </summary>
        private static PressureDisplayData part4CommercialDisplayData = PressureDisplayData.GetInstance(
            Strings.ID.RoofSnowPart4, 0xFFFF, 
            Strings.Text(Strings.ID.RoofSnowUnbalPart4),
            Strings.Text(Strings.ID.RoofSnowBalPart4),
            null, null);

        /// <summary>
        /// Used for every pressure created with isPart4Commercial false, so the Part 9 labels
        /// appear in all those cases.
        /// </summary>
        private static PressureDisplayData part4FarmOrPart9DisplayData = PressureDisplayData.GetInstance(
            Strings.ID.RoofSnowPart4, 0xFFFF, 
            Strings.Text(Strings.ID.RoofSnowUnbalPart9),
            Strings.Text(Strings.ID.RoofSnowBalPart9),
            null, null);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="loadCaseComponent">Load case name.</param>
        /// <param name="pressure">Pressure magnitude.</param>
        /// <param name="pressureGeometry">Pressure geometry.</param>
        /// <param name="isPart4Commercial">true if use NBCC Part 4 commercial.</param>
        public NBCCSnowPressure(LoadCaseComponent loadCaseComponent, float pressure, PressureGeometry pressureGeometry, Hashtable debugInfo, bool isPart4Commercial): 
            base(loadCaseComponent, pressure, SnowPressureDisplayData(isPart4Commercial), pressureGeometry, debugInfo)
        {
        }

        private static PressureDisplayData SnowPressureDisplayData(bool isPart4Commercial)
        {
            return isPart4Commercial ? part4CommercialDisplayData : part4FarmOrPart9DisplayData;
        }

        /// <summary>
        /// Snow always acts downward, whatever the geometry or magnitude.
        /// </summary>
        public override PressureDirection Direction
        {
            get { return PressureDirection.Downward; }
        }
    }
}
