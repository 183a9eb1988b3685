/*
 * Internal contract for trimming and breaking plates in one parameterless call.
 */
namespace EntityWoodWall.Interfaces
{
    internal interface IBreakAndTrimPlates
    {
        void TrimAndBreakPlates();
    }
}
