// The roof decking's battens as part 088's outlooker fabricator reads them (the decking's roof
// material settings and the battens laid on it), which no part declares: written from that caller,
// with only what it calls.
namespace Daldaren.Entity
{
    using System.Collections;

    public partial interface IAddinRoofDecking
    {
        /// <summary>
        /// The roof material settings the decking is laid with (its batten material among them).
        /// </summary>
        Daldaren.Shared.DisplayProperties.RoofMaterialProperties RoofMaterialProps { get; }

        /// <summary>
        /// What lays out the decking's battens.
        /// </summary>
        IBattensController BattensController { get; }
    }

    /// <summary>
    /// Lays out the battens of a roof decking.
    /// </summary>
    public partial interface IBattensController
    {
        /// <summary>
        /// The decking's normal battens (not the extra ones at its edges), each a member info of
        /// part 080 (Daldaren.Member.MemberInfo, above this assembly) with its reference segment in
        /// plan.
        /// </summary>
        IEnumerable GetNormalBattens();
    }
}
