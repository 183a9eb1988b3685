using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Xunit;

namespace Suite.Tests
{
    public partial class EntityWoodWallTests
    {
        [Fact]
        public void ACopiedTiePlateComponentKeepsItsPlateSettings()
        {
            var component = new MetalTiePlateComponent(true) { MetalTiePlateProps = new MetalTiePlateProperties { Application = PlateFaceApplication.Both } };

            var copy = (MetalTiePlateComponent)component.CreateCopy();

            Assert.Equal(PlateFaceApplication.Both, copy.MetalTiePlateProps.Application);
        }

        private static System.Type WoodWallType => typeof(MetalTiePlateComponent).Assembly.GetType("Daldaren.Entity.WoodWall");

        private static NailingLine SeamLine(float x) => new NailingLine(new LineSeg(new FPoint(x, 0), new FPoint(x, 48)), null,
            new NailingLineProperties { DesiredRowCount = 1, FastenerEndGap = 1f, MaxNailSpacing = 6f }, false, NailingLineRegionType.SingleMember, null, null, default);

        [Fact]
        public void OfTwoMatchingSeamLinesOnlyOneIsStaggered()
        {
            NailingLine one = SeamLine(0f), two = SeamLine(1f);
            var lines = new NailingLineCollection();
            lines.Add(one);
            lines.Add(two);

            WoodWallType.GetMethod("SetStaggeredSeamLines", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(NailingLineCollection) }, null)
                .Invoke(FormatterServices.GetUninitializedObject(WoodWallType), new object[] { lines });

            Assert.True(one.StaggerSeamLine && two.IsPartnerOfStaggeredSeamLine);
            Assert.False(two.StaggerSeamLine || one.IsPartnerOfStaggeredSeamLine);
        }

        [Fact]
        public void AHorizontalLeaderCarriesItsDimensionTextToItsEnd()
        {
            MethodInfo adjust = WoodWallType.GetMethod("AdjustDimensionTextToLeader", BindingFlags.Static | BindingFlags.NonPublic);
            var leader = new Line(default(Mask), new PointF(10, 5), new PointF(16, 5));
            var text = new TextString(default(Mask), 1f, default(PointF), "6", 0f, FontStyle.Regular, TextJustificationStyles.Center);

            adjust.Invoke(null, new object[] { leader, text, System.Enum.Parse(adjust.GetParameters()[2].ParameterType, "cBottomPlate") });

            Assert.Equal(new PointF(16, 5), text.Location);
        }
    }
}
