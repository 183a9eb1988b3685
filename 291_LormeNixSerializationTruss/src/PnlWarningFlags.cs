/*
 * Carries two nullable warning flags, floor length then roof length; since both are bool?, a call
 * with the two swapped still compiles.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class PnlWarningFlags
    {
        public bool? IsPnlFloorLengthExceeded { get; set; }
        public bool? IsPnlRoofLengthExceeded { get; set; }

        public PnlWarningFlags()
        {
        }

        public PnlWarningFlags(bool? isPnlFloorLengthExceeded, bool? isPnlRoofLengthExceeded)
        {
            this.IsPnlFloorLengthExceeded = isPnlFloorLengthExceeded;
            this.IsPnlRoofLengthExceeded = isPnlRoofLengthExceeded;
        }
    }
}
