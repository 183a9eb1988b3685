/*
 * Base for trucks and trailers used on trips: keeps name, year, make, model, license plate and
 * state, notes and an active flag, each changed through Set so edits are tracked. Derived classes
 * supply their kind through GetVehicleType, which Trailer and Truck answer with fixed values.
 */
using LormeNix.Infrastructure.Entity;
using System;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.Trips
{
    public abstract class TripVehicle : BaseEntity, ICacheable
    {
        private short? _vehicleYear;
        private string _model;
        private string _make;
        private string _licensePlateNumber;
        private string _licenseState;
        private string _name;
        private string _notes;
        /// <summary>
        /// Defaults to true, so a vehicle made with the parameterless constructor starts active.
        /// </summary>
        private bool _isActive = true;

        /// <summary>
        /// Takes a nullable year, while Truck and Trailer pass a non-null short, so vehicles loaded
        /// through them always have a year.
        /// </summary>
        protected TripVehicle(Guid id, long? dbId, short? vehicleYear, string make, string model, string name, string licensePlateNumber, string licenseState, string notes, bool isActive, SqlBinary timeStamp) : base(id, dbId)
        {
            _licensePlateNumber = licensePlateNumber;
            _licenseState = licenseState;
            _vehicleYear = vehicleYear;
            _model = model;
            _make = make;
            _name = name;
            _notes = notes;
            _isActive = isActive;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Leaves every field at its default except IsActive, which starts true; id and database id
        /// come from BaseEntity's parameterless constructor.
        /// </summary>
        protected TripVehicle()
        { }

        public string Name
        {
            get { return _name; }
            set
            {
                Set(ref _name, value);
            }
        }

        public short? VehicleYear
        {
            get { return _vehicleYear; }
            set
            {
                Set(ref _vehicleYear, value);
            }
        }

        public string Model
        {
            get { return _model; }
            set
            {
                Set(ref _model, value);
            }
        }

        public string LicensePlateNumber
        {
            get { return _licensePlateNumber; }
            set
            {
                Set(ref _licensePlateNumber, value);
            }
        }

        public string LicenseState
        {
            get { return _licenseState; }
            set
            {
                Set(ref _licenseState, value);
            }
        }

        public string Make
        {
            get { return _make; }
            set
            {
                Set(ref _make, value);
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                Set(ref _isActive, value);
            }
        }

        public string Notes
        {
            get { return _notes; }
            set
            {
                Set(ref _notes, value);
            }
        }

        /// <summary>
        /// Each concrete vehicle returns its own fixed kind.
        /// </summary>
        public abstract TripVehicleType GetVehicleType();
    }
}
