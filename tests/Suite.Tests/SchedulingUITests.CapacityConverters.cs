using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Scheduling.UI.Converters;
using Xunit;

namespace Suite.Tests
{
    // Part 183: the capacity converters.
    public partial class SchedulingUITests
    {
        // The capacity converters as the scheduling views bind them, on a day with a capacity of
        // 40 set for one selected work station while the scheduled items are not bound yet.
        private static readonly DateTime Day = new DateTime(2024, 3, 6);

        private static readonly WorkStation Station = new WorkStation(Guid.NewGuid(), "Saw");

        private static Dictionary<DateTime, List<WorkStationCapacity>> Capacities()
        {
            return new Dictionary<DateTime, List<WorkStationCapacity>>
            {
                { Day, new List<WorkStationCapacity> { new WorkStationCapacity { WorkStationId = Station.Id, SetCapacity = 40 } } }
            };
        }

        // CapacityConverter: OfType on the null scheduled items threw instead of giving the capacity.
        [Fact]
        public void CapacityConverter_GivesTheDaysCapacityWhileNoScheduledItemsAreBound()
        {
            object[] values = { Day, new List<WorkStation> { Station }, Capacities(), null, new Dictionary<Guid, WorkStation> { { Station.Id, Station } }, false, false, null, null };

            Assert.Equal(40m, new CapacityConverter().Convert(values, typeof(object), null, CultureInfo.InvariantCulture));
        }

        // TotalCapacityConverter: OfType on the null scheduled items threw instead of giving the capacity.
        [Fact]
        public void TotalCapacityConverter_GivesTheRangesCapacityWhileNoScheduledItemsAreBound()
        {
            object[] values = { Day, Day, new List<WorkStation> { Station }, Capacities(), null, new Dictionary<Guid, WorkStation> { { Station.Id, Station } }, false, false, null, null };

            Assert.Equal(40m, new TotalCapacityConverter().Convert(values, typeof(object), null, CultureInfo.InvariantCulture));
        }
    }
}
