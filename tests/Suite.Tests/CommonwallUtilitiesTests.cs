using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    // Part 194 (EntityCommonwallUtilities.dll): the wall utilities: relocating a place and a face
    // from the assembly view to the elevation, the member length reduction a job's rounding
    // settings give each member type, and a member's plan outline.
    public sealed class CommonwallUtilitiesTests
    {
        // The job as the wall utilities reach its settings.
        private sealed class JobSettings : IPropertiesContainer<ICommonJobSettings>
        {
            public readonly LengthRoundingSettings Rounding = new LengthRoundingSettings();

            public T CreatePropertiesType<T>()
            {
                return (T)(object)new DisplayLengthRoundingSettings(Rounding);
            }
        }

        private static ElevViewTransformer Transformer(bool endIsLeft)
        {
            // The engineering view reaches 3 past each end of the 100 long wall.
            return new ElevViewTransformer(new LineSeg(new FPoint(0, 0), new FPoint(100, 0)),
                new LineSeg(new FPoint(-3, 5), new FPoint(103, 5)), new LineSeg(new FPoint(-2, -5), new FPoint(102, -5)), endIsLeft);
        }

        [Fact]
        public void APlaceMovesByTheOverhangAndMirrorsWhenBackwards()
        {
            Assert.Equal(7f, Transformer(false).Move(10f), 3);
            Assert.Equal(10f, Transformer(false).Reverse(7f), 3);
            Assert.Equal(93f, Transformer(true).Move(10f), 3);
            Assert.Equal(ComponentJustification.Outer, Transformer(true).Move(ComponentJustification.Inner));
            Assert.Equal(ComponentJustification.Inner, Transformer(false).Move(ComponentJustification.Inner));
        }

        [Fact]
        public void EachMemberTypeReadsItsReduction()
        {
            var job = new JobSettings();
            job.Rounding.CriticalStudMemberLengthReduction = 0.5f;
            job.Rounding.TopJackMemberLengthReduction = 0.25f;
            job.Rounding.LintelMemberLengthReduction = 1f;

            Assert.Equal(0.5f, CommonWallUtilities.MemberLengthReduction(job, MemberType.King_Flattened, true));
            Assert.Equal(0.25f, CommonWallUtilities.MemberLengthReduction(job, MemberType.HJack, false));
            Assert.Equal(1f, CommonWallUtilities.MemberLengthReduction(job, MemberType.LBrace, false));
            Assert.Equal(0f, CommonWallUtilities.MemberLengthReduction(job, MemberType.Stud, true));
            Assert.Equal(0f, CommonWallUtilities.MemberLengthReduction(null, MemberType.King, true));
        }

        [Fact]
        public void ThePlanOutlineDropsHeightAndRepeatedPoints()
        {
            var points = new Point3DArray { new Point3D(0, 0, 0), new Point3D(0, 0, 96), new Point3D(10, 0, 0), new Point3D(10, 3.5f, 96) };

            var plan = CommonWallUtilities.GetPlanViewPoints(points);

            Assert.Equal(3, plan.Count);
            Assert.Equal(3.5f, ((FPoint)plan[2]).Y, 3);
        }
    }
}
