using LormeNix.ModeledTruss;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A truss profile's modeled truss and back (in the namespace of the profile contracts, which
    /// its callers in parts 107, 185, 186, 204, 215, 318, 324 and 332 all import).
    /// </summary>
    public static class TrussDesignExtensions
    {
        public static ITrussProfile TrussProfile(this IModeledTrussFrame modeledTrussFrame)
        {
            return (modeledTrussFrame as IMemberProblem)?.Parent as ITrussProfile;
        }

        /// <summary>
        /// The modeled truss of a profile: the profile itself when it is one (a truss designed on
        /// its own), else the member problem it holds.
        /// </summary>
        public static IModeledTrussFrame ModeledTrussFrame(this ITrussProfile trussProfile)
        {
            return trussProfile as IModeledTrussFrame ?? (trussProfile as IExposesMemberProblem)?.MemberProblem as IModeledTrussFrame;
        }
    }
}
