// The depth of a horizontal solid's member problem (a floor joist's, a beam's), which part 185's
// framing model draws the joist's outline with: the actual depth of the design material its member
// is made of (as part 186's design report reads a member's depth).
namespace Daldaren.ServiceInterfaces
{
    public static class HorizontalSolidMemberProblemDepth
    {
        extension(IMemberProblemHorizontalSolid memberProblem)
        {
            /// <summary>The actual depth of the member's design material; 0 without one.</summary>
            public float Depth
            {
                get
                {
                    var member = memberProblem?.Parent as IExposesMemberProblemSolid;
                    var material = member?.SolidDesignMaterial?.SelectedInstanceMaterial;
                    return material == null ? 0f : material.ActualDepth;
                }
            }
        }
    }
}
