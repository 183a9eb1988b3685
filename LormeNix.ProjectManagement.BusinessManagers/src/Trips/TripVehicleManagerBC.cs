using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Trips;

namespace LormeNix.ProjectManagement.BusinessManagers.Trips
{
    /// <summary>
    /// The manager controller of trip vehicles (trucks and trailers).
    /// </summary>
    public class TripVehicleManagerBC : RootEntityManagerBC<TripVehicle, TripVehicleManagerBC>
    {
        protected override bool Realize(TripVehicle entity)
        {
            return true;
        }

        /// <summary>
        /// The stored vehicles of the kind.
        /// </summary>
        public IList<TripVehicle> GetTripVehiclesByType(TripVehicleType vehicleType)
        {
            return GetAllItems().Cast<TripVehicle>().Where(vehicle => vehicle.GetVehicleType() == vehicleType).ToList();
        }
    }
}
