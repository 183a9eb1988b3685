using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using FloorSystems.FEMFloorSystems;
using Xunit;

namespace Suite.Tests
{
    // Part 066 (FloorSystems.dll): the assemblers that 323's factory loads by name, the floor
    // costs that the recommendation dialog and the floor performance report show, and the
    // obstruction sizes the OAF export writes.
    public class FloorSystemsTests
    {
        [Fact]
        public void FactoryFindsTheFloorSystemAssemblersByName()
        {
            IFEMSystemsAssembler fem = FloorSystemsAssemblersFactory.GetFEMAssembler;
            IOAFSystemAssembler oaf = FloorSystemsAssemblersFactory.GetOAFAssembler;

            Assert.Equal("FloorSystems.FloorSystemAssemblers.FEMSystemsAssembler, FloorSystems", fem.GetType().FullName + ", " + fem.GetType().Assembly.GetName().Name);
            Assert.Equal("FloorSystems.FloorSystemAssemblers.OAFSystemAssembler", oaf.GetType().FullName);
            Assert.Same(fem, FloorSystemsAssemblersFactory.GetFEMAssembler);
        }

        // A rounded rectangular obstruction exports the depth, width and radius of its parts,
        // which give inches already, without converting them again.
        [Fact]
        public void ARoundedRectangularObstructionExportsItsPartsInInches()
        {
            Assembly floorSystems = typeof(RecommendationDialog).Assembly;
            object Make(string name, params object[] args) => Activator.CreateInstance(floorSystems.GetType("FloorSystems.OAFFloorSystems." + name, true),
                BindingFlags.NonPublic | BindingFlags.Instance, null, args, null);
            float Internal(float inches) => UnitsFactory.DefaultInstance.DistanceToInternal(inches, Units.LengthUnits.Inches);

            var rounded = (IOAFRoundedRectangularObstruction)Make("OAFRoundedRectangularObstruction", "Duct", OAFObstructionType.RoundedRectangle,
                OAFObstructionOrientation.Horizontal, null, null, 0f, Make("OAFRectangularObstruction", Internal(12f), Internal(8f)), Make("OAFCircularObstruction", Internal(2f)));
            Assert.Equal(12f, rounded.Depth, 3);
            Assert.Equal(8f, rounded.Width, 3);
            Assert.Equal(2f, rounded.Radius, 3);
        }

        [Fact]
        public void FloorCostsShowTheDifferenceOrNotApplicable()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                Assert.Equal("$20.00", RecommendationDialog.GetPriceDiff(120, 100));
                // "N/A" as the string table names it (the table itself is not in the first commit).
                string notApplicable = Strings.Text(Strings.ID.NA);
                Assert.Equal(notApplicable, RecommendationDialog.GetPriceDiff(120, 0));
                Assert.Equal(notApplicable, RecommendationDialog.GetPriceDiff(DisplayFloorPerformanceProperties.OneOrMoreUncostedSystems, 100));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }
    }
}
