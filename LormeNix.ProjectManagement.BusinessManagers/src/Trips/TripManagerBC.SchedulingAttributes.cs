using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Trips;

namespace LormeNix.ProjectManagement.BusinessManagers.Trips
{
    public partial class TripManagerBC
    {
        /// <summary>
        /// Brings the trip's shown attribute values (its calendar entry's attributes of the trip
        /// business object: reference, delivery date, truck, trailer and driver) in line with the
        /// trip as edited, before it is saved (the trip details screen, part 183). Attributes of
        /// other business objects, and the calendar's name, are left as read.
        /// </summary>
        public void UpdateSchedulingAttributesInfo(Trip trip)
        {
            if (trip == null)
            {
                throw new ArgumentNullException(nameof(trip));
            }

            List<SchedulingAttributesInfo> tripAttributes = trip.AttributesInfoList
                .Where(info => info.MetaDataObjectID == Metadata.BusinessObjectTrip || info.MetaDataObjectID == Metadata.BusinessObjectDynamicTripByCalendar)
                .ToList();
            foreach (SchedulingAttributesInfo info in tripAttributes)
            {
                Guid propertyId = info.MetaDataPropertyID;
                if (propertyId == Metadata.TripBusinessPropertyReferenceNumber)
                {
                    info.Value = trip.ReferenceNumber;
                }
                else if (propertyId == Metadata.TripBusinessPropertyDeliveryDate)
                {
                    info.Value = trip.ScheduledDate.ToShortDateString();
                }
                else if (propertyId == Metadata.TripBusinessPropertyTruck)
                {
                    info.Value = trip.Truck?.Name;
                }
                else if (propertyId == Metadata.TripBusinessPropertyTrailer)
                {
                    info.Value = trip.Trailer?.Name;
                }
                else if (propertyId == Metadata.TripBusinessPropertyDriverName)
                {
                    info.Value = trip.Driver?.FullName;
                }
                else
                {
                    continue;
                }

                trip.AddOrUpdateAttributeInfo(info);
            }
        }
    }
}
