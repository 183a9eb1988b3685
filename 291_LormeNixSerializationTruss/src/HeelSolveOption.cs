/*
 * Which heels to solve: SolveBoth is 0, SolveLeft 1, SolveRight 2 and SolveNone 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum HeelSolveOption
    {
        SolveBoth = 0, SolveLeft, SolveRight, SolveNone
    }
}
