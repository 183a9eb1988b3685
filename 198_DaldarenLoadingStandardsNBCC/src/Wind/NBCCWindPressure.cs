using System.Collections;
using Daldaren.Engineering;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;

namespace Daldaren.LoadingStandards.NBCC.Wind
{
    /// <summary>
    /// An NBCC wind pressure on a roof polygon: positive towards the surface, negative away from it
    /// (suction).
    /// </summary>
    internal class NBCCWindPressure : LoadingStandardPressure
    {
        private static PressureDisplayData displayData = PressureDisplayData.GetInstance(
            Strings.ID.MRWallApplyWindArea, 0xFFFF,
            Strings.Text(Strings.ID.MRWallApplyWindArea),
            Strings.Text(Strings.ID.MRWallApplyWindArea),
            null, null);

        public NBCCWindPressure(LoadCaseComponent loadCaseComponent, float pressure, PressureGeometry pressureGeometry, Hashtable debugInfo)
            : base(loadCaseComponent, pressure, displayData, pressureGeometry, debugInfo)
        {
        }

        /// <summary>
        /// A roof pressure pushes down, a suction lifts.
        /// </summary>
        public override PressureDirection Direction
        {
            get { return PressureValue < 0 ? PressureDirection.PRESSURE_DIRECTION_UP : PressureDirection.PRESSURE_DIRECTION_DOWN; }
        }
    }
}
