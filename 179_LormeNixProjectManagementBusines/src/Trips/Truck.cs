/*
 * Truck kind of trip vehicle: it adds no data, passes the stored values to TripVehicle, and
 * reports TripVehicleType.Truck so callers can tell it from a trailer.
 */
using System;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.Trips
{
    public class Truck : TripVehicle
    {
        public Truck(Guid id, long? dbId, short vehicleYear, string make, string model, string name, string licensePlateNumber, string licenseState, string notes, bool isActive, SqlBinary timeStamp)
            : base(id, dbId, vehicleYear, make, model, name, licensePlateNumber, licenseState, notes, isActive, timeStamp)
        { }

        public Truck()
        { }
        public override TripVehicleType GetVehicleType()
        {
            return TripVehicleType.Truck;
        }
    }
}
