// The dash patterns lines are registered with by default (part 006's library floor trusses), which no
// part holds: the dash and gap lengths a ColorLineStyleInfo takes.
namespace Daldaren.Shared
{
    public static class DefaultOptiDashPatterns
    {
        /// <summary>
        /// A dashed line: dashes and gaps of three units each.
        /// </summary>
        public static readonly float[] DashPattern = { 3f, 3f };
    }
}
