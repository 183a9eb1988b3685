using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.TrussDesignEngine.Commands;
using Xunit;
using Direction = LormeNix.TrussDesignEngine.Commands.OptimizeMemberByDirectionCommand.Direction;

namespace Suite.Tests
{
    // Part 273 (LormeNix.TrussDesignEngine.dll): the engine's commands as the loaded design engine
    // implements them; the steps below are the part's own.
    public class TrussDesignEngineTests
    {
        // The engine's one-sided check: a member end moves right only, from 24 in between 12 and 36.
        private sealed class EngineOptimizeMember : OptimizeMemberByDirectionCommand
        {
            public override bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member, bool start, Direction direction,
                out bool canApplyDetachToMemberOptimization, out float optimizedLength, out float minLength, out float maxLength)
            {
                bool right = direction == Direction.Right;
                canApplyDetachToMemberOptimization = right;
                optimizedLength = right ? 24f : 0f;
                minLength = right ? 12f : 0f;
                maxLength = right ? 36f : 0f;
                return right;
            }

            public override bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, bool start, Direction direction, bool detach)
            {
                return false;
            }
        }

        [Fact]
        public void OptimizingAMemberChecksBothDirectionsAndReportsEachSide()
        {
            bool any = new EngineOptimizeMember().CanExecute(null, null, true, false,
                out bool canMoveLeft, out bool detachLeft, out float lengthLeft, out float minLeft, out float maxLeft,
                out bool canMoveRight, out bool detachRight, out float lengthRight, out float minRight, out float maxRight);

            Assert.True(any);
            Assert.False(canMoveLeft);
            Assert.False(detachLeft);
            Assert.Equal(0f, lengthLeft);
            Assert.True(canMoveRight);
            Assert.True(detachRight);
            Assert.Equal(new[] { 24f, 12f, 36f }, new[] { lengthRight, minRight, maxRight });
        }
    }
}
