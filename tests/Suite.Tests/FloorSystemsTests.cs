using System;
using System.Globalization;
using System.Threading;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using FloorSystems.FEMFloorSystems;
using Xunit;

namespace Suite.Tests
{
    // Part 066 (FloorSystems.dll): the assemblers that 323's factory loads by name, and the floor
    // costs that the recommendation dialog and the floor performance report show.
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
