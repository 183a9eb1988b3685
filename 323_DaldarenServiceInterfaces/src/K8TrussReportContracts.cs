// What the truss reports of part 186 read of a truss through the member problem contracts: the
// truss's overhangs (the classes that expose a truss's member problem, the roof truss of part 202 and
// the truss header of part 204, have them), and the truss's member problem as its design data (the
// truss header reads its member problem as ITrussDesignData; the design state both give is one).
namespace Daldaren.ServiceInterfaces
{
    public partial interface IExposesMemberProblemTruss
    {
        /// <summary>How far the truss runs past its heel at the left, and at the right.</summary>
        float LeftOverHang { get; }

        float RightOverHang { get; }
    }

    public partial interface IMemberProblemTruss : ITrussDesignData
    {
    }
}
