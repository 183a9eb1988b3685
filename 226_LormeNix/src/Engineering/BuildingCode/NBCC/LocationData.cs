/*
 * Holds the pressures for one engineering location (ground snow load, rain-on-snow surcharge and
 * wind velocity pressure) together with its id and a defined flag, all fixed once constructed. The
 * main constructor converts kilopascal inputs into the internal pressure unit, so every getter
 * returns internal units. Serialization passes the fields through SerializationHelper. The
 * deserializing constructor upgrades stored data whose entry names show the older
 * pound-per-square-foot layout.
 */
#region Using

using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Resources.Strings;

#endregion using

namespace LormeNix.Engineering.BuildingCode.NBCC
{
   [Serializable]
   public class LocationData : ISerializable
   {       
      private readonly bool isLocationDefined;
      /// <summary>
      /// These three pressures are kept in the internal pressure unit; only the main constructor
      /// takes kilopascals.
      /// </summary>
      private readonly float groundSnowLoadPressure;
      private readonly float rainOnSnowSurcharge;
      private readonly float windVelocityPressure;
      private readonly string locationID;

      public LocationData(string id,
         float groundSnowLoad_kPa, 
         float rainOnSnowSurcharge_kPa, 
         float windVelocityPressure_kPa, 
         bool isLocationDefined)
      {
         groundSnowLoadPressure = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(groundSnowLoad_kPa, PressureMeasurementUnit.KiloPascal);
         rainOnSnowSurcharge = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(rainOnSnowSurcharge_kPa, PressureMeasurementUnit.KiloPascal);
         windVelocityPressure = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(windVelocityPressure_kPa, PressureMeasurementUnit.KiloPascal);
         this.isLocationDefined = isLocationDefined;
         locationID = id;
      }

      /// <summary>
      /// Copies the already converted fields directly; sending them back through the kilopascal
      /// constructor would convert them a second time.
      /// </summary>
      public LocationData(LocationData src)
      {
         groundSnowLoadPressure = src.groundSnowLoadPressure;
         rainOnSnowSurcharge = src.rainOnSnowSurcharge;
         windVelocityPressure = src.windVelocityPressure;
         isLocationDefined = src.isLocationDefined;
         locationID = src.locationID;
      }

      #region Serialization

      protected LocationData(SerializationInfo info, StreamingContext context)
      {
         SerializationHelper.SetFields(this, info, context);
         
         // A missing id becomes the same UNKNOWN id that GetLocationData in LocationDataProvider
         // returns for an unmatched lookup.
         if (locationID == null)
         {
            locationID = "UNKNOWN";
         }

         // A stored groundSnowLoad entry marks data kept in pounds per square foot. The factor is
         // the internal value of 1 psf, so a stored 20 becomes 20 times that factor. The other two
         // pressures, as restored by SetFields, are scaled in place by the same factor.
         if (SerializationHelper.ContainsName(info, "groundSnowLoad"))
         {
            float conversionOldForteToInternalForce = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1, PressureMeasurementUnit.PoundsPerSquareFeet);
            groundSnowLoadPressure = conversionOldForteToInternalForce * info.GetSingle("groundSnowLoad");
            rainOnSnowSurcharge = rainOnSnowSurcharge * conversionOldForteToInternalForce;
            windVelocityPressure = windVelocityPressure * conversionOldForteToInternalForce;
         }
      }

      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         SerializationHelper.GetFieldData(this, info, context);
      }

      #endregion Serialization

      public bool IsLocationDefined
      {
         get { return isLocationDefined; }
      }

      public float GroundSnowLoad
      {
         get { return groundSnowLoadPressure; }
      }

      public float RainOnSnowSurcharge
      {
         get { return rainOnSnowSurcharge; }
      }

      public float WindVelocityPressure
      {
         get { return windVelocityPressure; }
      }

      public string LocationID
      {
         get { return locationID; }
      }
   }
}
