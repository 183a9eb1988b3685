/*
 * Root-entity business component for Trip whose only addition is a static factory that builds a
 * Trip from a facilities id without needing a BC instance.
 */
#region Usings

using System;
using LormeNix.Infrastructure.BC;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.DataAccess.Trips;

#endregion Usings

namespace LormeNix.ProjectManagement.BusinessLogic.Trips
    {
    public class TripBC : RootEntityBC<Trip>
        {
        #region Public Methods

        public static Trip CreateNewTrip( Guid facilitiesId )
            {
            return new Trip( facilitiesId );
            }

        #endregion Public Methods
        }
    }
