namespace Lormenix.Design
{
    /// <summary>
    /// The ply-to-ply connection of a product's design, as the member problem report (part 186)
    /// reads it of any product solution: a spanning horizontal member's (the only solution that
    /// designs one); none for another kind of solution.
    /// </summary>
    public static class ProductDesignSolutionMembers
    {
        extension(IProductDesignSolution solution)
        {
            public IPlyToPlySolution PlyToPlySolution
            {
                get
                {
                    HorizontalSpanningSolution spanning = solution as HorizontalSpanningSolution;
                    return spanning == null ? null : spanning.PlyToPlySolution;
                }
            }
        }
    }
}
