using System;
using System.Linq;
using Daldaren.DisplayProperties;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Shared.BillOfMaterials.ElementsSettings;
using Daldaren.Shared.DisplayProperties.ObjectJustification;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;
using Xunit;

namespace Suite.Tests
{
    // Daldaren entity kinds: the web-bracing legend list (part 199, EntityMaterialList.dll),
    // the CAD interface (part 192, EntityCADInterface.dll) and the CAD prism (part 193, EntityCADTool.dll).
    public sealed class DaldarenEntityKindsTests
    {
        // A legend entry as the bracing manager (part 211) hands it in: Copy gives a new object.
        private sealed class LegendEntry : ITrussWebBracingLegendData
        {
            public LegendEntry(string planLabel, string description)
            {
                PlanLabel = planLabel;
                Description = description;
            }

            public string PlanLabel { get; }

            public string Description { get; }

            public ITrussWebBracingLegendData Copy() => new LegendEntry(PlanLabel, Description);
        }

        [Fact]
        public void BracingLegendUpdateHoldsTwoEntriesAndHandsOutCopies()
        {
            ITrussWebBracingLegendList list = TrussWebBracingLegendListFactory.NewInstance(ViewType.Plan, Guid.NewGuid());
            var given = new ITrussWebBracingLegendData[] { new LegendEntry("W1", "CLR"), new LegendEntry("W2", "T-brace") };

            list.Update(given, new MaterialListProperties());

            ITrussWebBracingLegendData[] first = list.BracingLegendData;
            ITrussWebBracingLegendData[] second = list.BracingLegendData;
            Assert.Equal(new[] { "W1", "W2" }, first.Select(d => d.PlanLabel));
            Assert.Equal(new[] { "CLR", "T-brace" }, first.Select(d => d.Description));
            Assert.NotSame(given[0], first[0]);
            Assert.NotSame(first[0], second[0]);
            Assert.Equal("W2", TrussWebBracingLegendListDataExtractor.GetStringData(first[1], LayoutTrussWebBracingLegendListHeaderType.PlanLabel));
            Assert.Equal("T-brace", TrussWebBracingLegendListDataExtractor.GetStringData(first[1], LayoutTrussWebBracingLegendListHeaderType.Description));
        }

        [Fact]
        public void BracingLegendNeverFilledIsEmptyAndUnknownColumnIsBlank()
        {
            ITrussWebBracingLegendList list = TrussWebBracingLegendListFactory.NewInstance(ViewType.Plan, Guid.NewGuid());

            Assert.Empty(list.BracingLegendData);
            Assert.Equal(string.Empty, TrussWebBracingLegendListDataExtractor.GetStringData(new LegendEntry("W1", "CLR"), (LayoutTrussWebBracingLegendListHeaderType)7));
        }

        [Fact]
        public void BracingLegendUpdateWithoutEntriesThrowsAfterTakingTheProperties()
        {
            ITrussWebBracingLegendList list = TrussWebBracingLegendListFactory.NewInstance(ViewType.Plan, Guid.NewGuid());
            var props = new MaterialListProperties { Font = new OptiFont("Arial", 6f) };

            Assert.Throws<NullReferenceException>(() => list.Update(null, props));
            Assert.Equal("Arial", list.Properties.Font.Name);
            Assert.NotSame(props, list.Properties);
        }

        [Fact]
        public void CadInterfaceIsNamelessAndDrawsAnEmptyBufferInEveryView()
        {
            ICADInterface cad = CADInterfaceFactory.NewInstance();

            Assert.Equal("CADInterface", cad.EntityTypeName);
            Assert.Equal("", cad.EntityName);
            Assert.Null(cad.Properties);
            var entity = (Daldaren.ServiceInterfaces.EntityBase)cad;
            foreach (ViewType view in new[] { ViewType.Elevation, ViewType.TOP, ViewType.Graphics3D, ViewType.Plan })
            {
                DrawingBuffer buffer = entity.GetDrawingBuffer(view, DrawingBufferArgs.Default);
                Assert.NotNull(buffer);
                Assert.Empty(buffer.Primitives);
            }
        }

        // The CAD prism (part 193, EntityCADTool.dll), found among the entity components as the
        // job reader finds its types. Trimming splits a prism through CADToolFactory.NewCADPrism:
        // the copy lies on the new segment and keeps the profile, so as a wall's panel obstruction
        // it reports the profile's size and shape and cuts holes.
        [Fact]
        public void CadPrismCopiedOntoANewSegmentKeepsItsProfileAsAPanelObstruction()
        {
            Type prismType = Daldaren.Reflection.ReflectionHelper.EntityComponents.FindType("Daldaren.Entity.CADPrismEntity");
            var outline = new PolygonN(new[] { new FPoint(0, 0), new FPoint(6, 0), new FPoint(6, 4), new FPoint(0, 4) });
            var profile = new global::Properties.Shape.CADShapeProfile(global::Properties.Shape.CADShapeProfile.CircleShapeID, "Duct", outline, new FPoint(3, 2),
                new global::Properties.Shape.CADShapeJustification(LateralPosition.Center, MedialPosition.Center));
            var properties = global::Properties.CADPrismProperties.New(new ElementPrismProperties { Profile = profile, CausesObstruction = true });
            var prism = (ICADPrism)Activator.CreateInstance(prismType, ViewType.Plan,
                new LineSeg3D(new Point3D(0, 0, 0), new Point3D(120, 0, 0)), new Vector3D(0, 0, 1), properties);

            ICADPrism copy = CADToolFactory.NewCADPrism(prism, new LineSeg3D(new Point3D(0, 48, 10), new Point3D(96, 48, 10)));

            var obstruction = (IPanelObstruction)copy;
            Assert.NotSame(prism, copy);
            Assert.Equal("Duct", ((IEntity)copy).EntityName);
            Assert.Equal(PanelObstructionCrossSection.Circle, obstruction.PanelObstructionShape);
            Assert.Equal(6f, obstruction.Width);
            Assert.Equal(4f, obstruction.Depth);
            Assert.True(obstruction.CreateHoles);
            Assert.Equal(new[] { 0f, 48f, 96f, 48f }, new[] { copy.Segment.StartPoint.X, copy.Segment.StartPoint.Y, copy.Segment.EndPoint.X, copy.Segment.EndPoint.Y });
            Assert.Equal(120f, prism.Segment.EndPoint.X);
        }
    }
}
