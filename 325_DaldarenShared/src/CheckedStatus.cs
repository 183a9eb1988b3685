// The states of a visibility switch (RuntimeDrawingData.CheckedStatus) under the names part 186's
// elevation report compares them by; the values are SwitchInfo's (written from that caller).
namespace Daldaren.Shared
{
    /// <summary>The states a visibility switch's CheckedStatus holds.</summary>
    public static class CheckedStatus
    {
        /// <summary>The switch is off: all of its lines are hidden.</summary>
        public const int Off = SwitchInfo.OFF;

        /// <summary>The switch is on.</summary>
        public const int On = SwitchInfo.ON;

        /// <summary>The switch is neither: its state depends on the switches under it (SubTypes).</summary>
        public const int Dependent = SwitchInfo.INDET;
    }

    public partial class RuntimeDrawingData
    {
        /// <summary>
        /// The lines that follow this switch without being its own (the slave switches' mask, as
        /// the program's switch tree holds it); the elevation report hides them with the switch.
        /// </summary>
        public Mask SlaveMask { get; set; }
    }
}
