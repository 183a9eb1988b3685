using System;
using System.Globalization;
using System.Threading;
using LormeNix.Scheduling.UI;
using LormeNix.Scheduling.UI.Converters;
using Unity;
using Xunit;

namespace Suite.Tests
{
    // Part 183: the scheduling module as Management.exe's bootstrapper initializes it, and the
    // percentage its screens show.
    public class SchedulingUITests
    {
        [Fact]
        public void SchedulingModule_StartsOnlyWithAContainer()
        {
            Assert.Throws<ArgumentNullException>(() => new SchedulingModule(new UnityContainer()).OnInitialized(null));
        }

        [Fact]
        public void PercentageConverter_ShowsTwoDecimalsOfAPercentAndNothingForText()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("12.50 %", new PercentageConverter().Convert("0.125", typeof(string), null, CultureInfo.InvariantCulture));
                Assert.Null(new PercentageConverter().Convert("abc", typeof(string), null, CultureInfo.InvariantCulture));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
