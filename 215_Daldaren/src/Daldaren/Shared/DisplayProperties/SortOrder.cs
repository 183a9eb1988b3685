// The sort hints part 215's repair scab display properties order their grid rows by (their
// SortHint attributes take the number).
namespace Daldaren.Shared.DisplayProperties
{
    internal static class SortOrder
    {
        internal const ushort Ten = 10;
        internal const ushort Fifteen = 15;
        internal const ushort Twenty = 20;
        internal const ushort Twentyfive = 25;
        internal const ushort Thirty = 30;
        internal const ushort Forty = 40;
        internal const ushort Fifty = 50;
        internal const ushort Seventy = 70;
        internal const ushort Ninetynine = 99;
        internal const ushort Onehundred = 100;
    }
}
