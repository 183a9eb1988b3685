using System.Collections;
using Daldaren.Engineering;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;

namespace Daldaren.LoadingStandards.ASCE
{
    /// <summary>
    /// An ASCE snow or wind pressure on a roof polygon: positive towards the surface (down),
    /// negative away from it (suction, up).
    /// </summary>
    internal class ASCEPressure : LoadingStandardPressure
    {
        private static readonly PressureDisplayData snowDisplayData = PressureDisplayData.GetInstance(
            Strings.ID.GSMenu_Snow_UnfactoredZone, 0xFFFF,
            Strings.Text(Strings.ID.LoadingStandardsNBCCBalancedSnowZone_Zone),
            Strings.Text(Strings.ID.LoadingStandardsNBCCBalancedSnowZone_Zone),
            null, null);

        private static readonly PressureDisplayData windDisplayData = PressureDisplayData.GetInstance(
            Strings.ID.MRWallApplyWindArea, 0xFFFF,
            Strings.Text(Strings.ID.MRWallApplyWindArea),
            Strings.Text(Strings.ID.MRWallApplyWindArea),
            null, null);

        public ASCEPressure(LoadCaseComponent loadCaseComponent, float pressure, bool isSnow, PressureGeometry pressureGeometry, Hashtable debugInfo)
            : base(loadCaseComponent, pressure, isSnow ? snowDisplayData : windDisplayData, pressureGeometry, debugInfo)
        {
        }

        public override PressureDirection Direction
        {
            get { return PressureValue < 0 ? PressureDirection.PRESSURE_DIRECTION_UP : PressureDirection.PRESSURE_DIRECTION_DOWN; }
        }
    }
}
