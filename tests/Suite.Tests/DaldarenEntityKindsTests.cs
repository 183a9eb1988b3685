using System;
using System.Linq;
using Daldaren.DisplayProperties;
using Daldaren.Entity;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Xunit;

namespace Suite.Tests
{
    // Daldaren entity kinds (issue 67): the web-bracing legend list (part 199, EntityMaterialList.dll)
    // and the CAD interface (part 192, EntityCADInterface.dll).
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
    }
}
