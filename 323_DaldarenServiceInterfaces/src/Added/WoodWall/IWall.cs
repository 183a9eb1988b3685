using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>
    /// A wall of the model (the common wall and the wood wall built on it). The engineering process
    /// (part 134) finds the job's walls by this type; the members come with the common wall entity:
    /// so far its plan geometry, which the wall's components read through it.
    /// </summary>
    public interface IWall
    {
        LineSeg RefSegment { get; }

        float Length { get; }

        float Thickness { get; }

        LineSeg LeftSegment { get; }

        LineSeg RightSegment { get; }

        LineSeg StartSegment { get; }

        LineSeg EndSegment { get; }

        PlanViewTransformer PlanViewTransformer { get; }

        void ResetPlanViewTransformer();

        bool IsParallel(IWall other);
    }
}
