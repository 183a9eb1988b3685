// The one-step length conversions that part 215's repair gusset display properties call on a float:
// a suite (internal) length to the length the grid shows and edits, and back, in the suite's
// distance unit (part 328's Units.DistanceFromSuite/DistanceToSuite).
namespace Daldaren.Shared
{
    internal static class SuiteDistanceExtensions
    {
        /// <summary>A suite length as the grid shows it.</summary>
        internal static float ConvertToExternal(this float distance)
        {
            return UnitsFactory.DefaultInstance.DistanceFromSuite(distance);
        }

        /// <summary>A length entered in the grid as a suite length.</summary>
        internal static float ConvertToInternal(this float distance)
        {
            return UnitsFactory.DefaultInstance.DistanceToSuite(distance);
        }
    }
}
