using System;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    // This row is base on the date column. Work stations and capacities are dynamic columns.
    // for a given a date the sum of work station capacities is calculated by work station
    // the whole point here is a) calculate how total capacity for a day (left of matrix);
    // b) keeping total work station capacity (header of matrix) in sync given user adjustments
    // to the scheduled capacity, e.g., the other pieces get their properties updated
    public class WorkStationCapacityTotal : ObservableObject
    {
        private readonly DateTime _date;
        private decimal _totalCapacity;

        public WorkStationCapacityTotal(decimal totalCapacity, DateTime date)
        {
            _totalCapacity = totalCapacity;
            _date = date;
        }

        public DateTime Date => _date;

        public decimal TotalCapacity
        {
            get { return _totalCapacity; }
            set { Set(ref _totalCapacity, value); }
        }
    }
}
