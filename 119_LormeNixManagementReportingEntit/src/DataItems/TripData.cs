/*
 * Holds one read-only trip row for reporting. The constructor passes tripId to the IntData base
 * and copies every argument into private fields, which the getters read back without change.
 */
using System;

namespace LormeNix.Management.Reporting.Entities.DataItems
{
    /// <summary>
    /// Class representing viewable Trip data
    /// </summary>
    public class TripData : IntData
    {
        private long _tripId;
        private string _driver;
        private DateTime _deliveryDate;
        private string _referenceNumber;
        private int _scheduledPriority;
        private string _trailer;
        private string _truck;
        private Guid _facilitiesId;
        private decimal _totalContractPrice;
        private float _totalItemWeight;
        private float _maxAlternateHeight;

        /// <summary>
        /// The signature puts truck before trailer and leaves totalContractPrice last, after
        /// totalItemWeight and maxAlternateHeight, unlike the field order. Truck and trailer are
        /// both strings and the two measures are both float, so a positional swap compiles and
        /// misassigns the values.
        /// </summary>
        public TripData(long tripId, string driver, DateTime deliveryDate, string reference, int scheduledPriority, string truck, string trailer, Guid facilitiesId, float totalItemWeight, float maxAlternateHeight, decimal totalContractPrice) : base(tripId)
        {
            _tripId = tripId;
            _driver = driver;
            _deliveryDate = deliveryDate;
            _referenceNumber = reference;
            _scheduledPriority = scheduledPriority;
            _trailer = trailer;
            _truck = truck;
            _facilitiesId = facilitiesId;
            _totalContractPrice = totalContractPrice;
            _totalItemWeight = totalItemWeight;
            _maxAlternateHeight = maxAlternateHeight;
        }
        public string Driver { get { return _driver; } }
        /// <summary>
        /// DeliveryDate returns the DateTime exactly as passed, with the same Kind; no time zone
        /// conversion happens in this class.
        /// </summary>
        public DateTime DeliveryDate { get { return _deliveryDate; } }
        public string ReferenceNumber { get { return _referenceNumber; } }
        public int ScheduledPriority { get { return _scheduledPriority; } }
        public string Trailer { get { return _trailer; } }
        public string Truck { get { return _truck; } }
        public Guid FacilitiesId { get { return _facilitiesId; } }
        public decimal TotalContractPrice { get { return _totalContractPrice; } }
        public float TotalItemWeight { get { return _totalItemWeight; } }
        public float MaxAlternateHeight { get { return _maxAlternateHeight; } }

    }
}
