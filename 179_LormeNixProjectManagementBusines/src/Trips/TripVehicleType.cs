/*
 * Lists the kinds of vehicle a trip can name: truck or trailer.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.Trips
{
    public enum TripVehicleType
    {
        /// <summary>
        /// Value 0, so an unset field of this type reads as Truck.
        /// </summary>
        Truck,
        Trailer
    }
}
