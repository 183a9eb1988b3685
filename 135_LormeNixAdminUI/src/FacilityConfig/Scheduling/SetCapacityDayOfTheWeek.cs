/*
 * Holds one weekday's capacity as an observable pair of a total and a per-work-station share, kept
 * in step by dividing or multiplying by the number of selected work stations. Setting the total
 * recomputes the share only while distribution is on. Setting the share always recomputes the
 * total and raises a change for it. Switching distribution on recomputes the share from the
 * current total. Both conversions round to two decimals and pass null through.
 */
using System;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// Defines the <see cref="SetCapacityDayOfTheWeek"/> class that holds the day of the week, total capacity, distributed capacity, and the number of selected work stations for the day.
    /// </summary>
    public class SetCapacityDayOfTheWeek : ObservableObject
    {
        #region Fields

        private readonly DayOfWeek _dayOfTheWeek;
        private decimal? _totalCapacity;
        private decimal? _distributedCapacity;
        /// <summary>
        /// Divisor and multiplier for both conversions; only the constructor sets it.
        /// </summary>
        private int _numberOfSelectedWorkStations;
        private bool _isCapacityDistributed;
        #endregion Fields

        #region Properties

        public DayOfWeek DayOfTheWeek
        {
            get { return _dayOfTheWeek; }
        }

        public decimal? TotalCapacity
        {
            get { return _totalCapacity; }
            set
            {
                // When Set reports a change: with distribution on and 3 stations, a total of 10
                // gives a share of 3.33, and the share's setter then rewrites the total to 9.99.
                if (Set(ref _totalCapacity, value, () => TotalCapacity))
                {
                    if (_isCapacityDistributed)
                    {
                        DistributedCapacity = GetDistributedCapacity(_totalCapacity);
                    }
                }
            }
        }

        public decimal? DistributedCapacity
        {
            get { return _distributedCapacity; }
            set
            {
                if (Set(ref _distributedCapacity, value, () => DistributedCapacity))
                {
                    // Writes the field directly instead of going through TotalCapacity, so the
                    // total setter does not call back into this one; the next line raises the
                    // notification by hand.
                    _totalCapacity = GetTotalCapacity(_distributedCapacity);
                    OnPropertyChanged(() => TotalCapacity);
                }
            }
        }

        public bool IsCapacityDistributed
        {
            get { return _isCapacityDistributed; }
            set
            {
                // Only turning distribution on recomputes the share; turning it off keeps the last
                // share.
                if (Set(ref _isCapacityDistributed, value, () => IsCapacityDistributed) && value)
                {
                    DistributedCapacity = GetDistributedCapacity(_totalCapacity);
                }
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SetCapacityDayOfTheWeek" /> class.
        /// </summary>
        /// <param name="dayOfTheWeek">The day of the week.</param>
        /// <param name="totalCapacity">The total capacity.</param>
        /// <param name="distributedCapacity">The distributed capacity.</param>
        /// <param name="numberOfSelectedWorkStations">The number of selected work stations.</param>
        /// <param name="isCapacityDistributed">The is capacity distributed.</param>
        public SetCapacityDayOfTheWeek(DayOfWeek dayOfTheWeek, decimal? totalCapacity, decimal? distributedCapacity, int numberOfSelectedWorkStations, bool isCapacityDistributed)
        {
            // Values are stored as given, without reconciling the total and the share.
            _dayOfTheWeek = dayOfTheWeek;
            _totalCapacity = totalCapacity;
            _distributedCapacity = distributedCapacity;
            _numberOfSelectedWorkStations = numberOfSelectedWorkStations;
            _isCapacityDistributed = isCapacityDistributed;
        }

        #endregion Constructors

        #region Methods

        private decimal? GetDistributedCapacity(decimal? capacity)
        {
            if (capacity.HasValue)
            {
                // Rounds to two decimal places; with zero selected work stations, the decimal
                // division throws DivideByZeroException.
                return Math.Round(capacity.Value / _numberOfSelectedWorkStations, 2);
            }

            return null;
        }

        private decimal? GetTotalCapacity(decimal? distributedCapacity)
        {
            if (distributedCapacity.HasValue)
            {
                // For example, a share of 2.5 with 4 stations gives 10.00.
                return Math.Round(distributedCapacity.Value * _numberOfSelectedWorkStations, 2);
            }

            return null;
        }

        #endregion Methods
    }
}
