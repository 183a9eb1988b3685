/*
 * Root-entity business component for trip vehicles, with a static factory that turns a
 * TripVehicleType into a new Truck or Trailer.
 */
#region Usings

using System;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.DataAccess.Trips;
#endregion Usings

namespace LormeNix.ProjectManagement.BusinessLogic.Trips
    {
    public class TripVehiclesBC : RootEntityBC<TripVehicle>
        {
        #region Public Methods

        public static TripVehicle CreateNewTripVehicle( TripVehicleType type )
            {
            switch ( type )
                {
                case TripVehicleType.Truck:
                    return new Truck();

                case TripVehicleType.Trailer:
                    return new Trailer();

                default:
                    // Any other TripVehicleType value, including an undefined integer cast to the
                    // enum, throws ArgumentOutOfRangeException naming the type parameter.
                    throw new ArgumentOutOfRangeException( "type", type, null );
                }
            }

        #endregion Public Methods

        #region Private Properties

        private TripVehicleDAC MyDAC
            {
            get
                {
                // Casts the base DAC to TripVehicleDAC.
                return ( TripVehicleDAC )DAC;
                }
            }

        #endregion Private Properties
        }
    }
