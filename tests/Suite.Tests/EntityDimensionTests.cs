using System.IO;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Persistence.Utilities;
using Xunit;

namespace Suite.Tests
{
    // The dimension entities (part 196, EntityDimension.dll).
    public sealed class EntityDimensionTests
    {
        private static DimensionEntity Dimension(Point3D start, Point3D end, Point3D lineLocation)
        {
            return new DimensionEntity
            {
                Properties = new DimensionPropertiesBase { DimensionStyle = DimensionStyles.Basic },
                StartPt = start,
                EndPt = end,
                LineLocation = lineLocation
            };
        }

        [Fact]
        public void PlanDimensionIsHorizontalUnlessItsLineLiesBesideThePoints()
        {
            DimensionEntity horizontal = Dimension(new Point3D(0, 0, 0), new Point3D(120, 30, 0), new Point3D(60, 48, 0));
            Assert.Equal(120f, horizontal.DimensionSegment.Length(), 3);
            Assert.Equal(48f, horizontal.DimensionSegment[0].Y, 3);

            DimensionEntity vertical = Dimension(new Point3D(0, 0, 0), new Point3D(120, 30, 0), new Point3D(150, 15, 0));
            Assert.Equal(30f, vertical.DimensionSegment.Length(), 3);
            Assert.Equal(150f, vertical.DimensionSegment[0].X, 3);
        }

        [Fact]
        public void DimensionIn3DIsLaidOutInThePlaneOfItsPoints()
        {
            // Points in the upright plane y = 0, the line 24 above them: in the plane's frame the
            // line runs 24 from the measured points (in plan all three would lie on one line).
            DimensionEntity dimension = Dimension(new Point3D(0, 0, 0), new Point3D(120, 0, 0), new Point3D(60, 0, 24));
            dimension.ViewTypeCreatedIn = ViewType.Visible3d;

            Assert.Equal(120f, dimension.DimensionSegment.Length(), 3);
            Assert.Equal(24f, System.Math.Abs(dimension.DimensionSegment[0].Y), 3);
        }

        [Fact]
        public void SavedDimensionReadsBack()
        {
            DimensionEntity saved = Dimension(new Point3D(0, 0, 0), new Point3D(120, 30, 0), new Point3D(60, 48, 0));
            saved.ID = System.Guid.NewGuid();
            saved.DimensionFormat = DimensionFormat.Hundredths;
            MemoryStream stream = new MemoryStream();
            saved.PrimitivesOut(new MMDLPrimitiveWriter(stream));

            stream.Position = 0;
            DimensionEntity read = new DimensionEntity();
            read.PrimitivesIn(new MMDLPrimitiveReader(stream), 7);

            Assert.Equal(saved.ID, read.ID);
            Assert.Equal(DimensionFormat.Hundredths, read.DimensionFormat);
            Assert.Equal(120f, read.EndPt.X);
            Assert.Equal(48f, read.LineLocation.Y);
        }
    }
}
