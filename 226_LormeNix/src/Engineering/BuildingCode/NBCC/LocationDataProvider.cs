/*
 * Looks up engineering location data in a table that each concrete provider supplies as a
 * two-dimensional object array, with one row per location and one column per LocationFields value.
 * Every query is a linear scan in row order. For lookups that return a single value, the first
 * matching row wins, so a duplicate row after it is never reached. Province names go through
 * ProvinceToString and StringToProvince. Lookups by location id first pass through
 * ConvertOldLocationIDToNewID, so older saved ids still resolve. Matching rows are turned into
 * LocationData, whose constructor treats the pressure cells as kilopascals.
 */
using System.Collections.Generic;
using ResourceStrings = LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
   public abstract class LocationDataProvider
   {
      public abstract string DefaultProvinceName { get; }

      /// <summary>
      /// Rows are indexed by position and columns by the LocationFields values cast to int. Cells
      /// are read with unboxing casts, so the province, location and id cells must hold strings,
      /// the three pressure cells boxed floats and the defined cell a boxed bool, or the casts
      /// throw InvalidCastException.
      /// </summary>
      protected abstract object[,] LocationDataArray { get; }

      /// <summary>
      /// Gets the engineering location id for a specified location.
      /// </summary>
      public string GetLocationID(string prov, string loc)
      {
         // Stays null when either argument is null or when no row has both the province and the
         // location.
         string ret = null;
         if (prov != null && loc != null)
         {
            for (int i = 0; i < LocationDataArray.GetLength(0); i++)
            {
               if (prov == (string)LocationDataArray[i, (int)LocationFields.Province] && loc == (string)LocationDataArray[i, (int)LocationFields.Location])
               {
                  ret = (string)LocationDataArray[i, (int)LocationFields.LocationID];
                  return ret;
               }
            }
         }
         return ret;
      }

      public IList<string> GetProvinceNames()
      {
         List<string> list = new List<string>();
         // The scan starts at row 1, so a province that appears only in row 0 is left out. The
         // list keeps first-appearance order and adds each province once.
         for (int i = 1; i < LocationDataArray.GetLength(0); i++)
         {
            string t = (string)LocationDataArray[i, (int)LocationFields.Province];
            if (!list.Contains(t))
            {
               list.Add(t);
            }
         }
         return list;
      }

      public IList<string> GetLocationNames(ProvinceType provinceName)
      {
         // An enum value without a name in ProvinceToString becomes Unknown, which matches only
         // rows whose province cell is Unknown.
         return GetLocationNames(ProvinceToString(provinceName));
      }

      public IList<string> GetLocationNames(string provinceName)
      {
         List<string> list = new List<string>();

         if (provinceName != null)
         {
            // The localized select-city prompt always comes first, so the list has one more entry
            // than there are matching rows. A null province returns an empty list without the
            // prompt.
            list.Add(Strings.Text(ResourceStrings.SelectCity));
            for (int i = 0; i < LocationDataArray.GetLength(0); i++)
            {
               if (LocationDataArray[i, (int)LocationFields.Province].Equals(provinceName))
               {
                  list.Add((string)LocationDataArray[i, (int)LocationFields.Location] );
               }
            }
         }

         return list;
      }

      public LocationData GetLocationData(string provinceName, string locationName)
      {
         if (provinceName != null && locationName != null)
         {
            for (int i = 0; i < LocationDataArray.GetLength(0); i++)
            {
               // When locationName is the select-city prompt, the province test is skipped, and a
               // row is then returned only if its location cell equals the prompt text itself.
               if (LocationDataArray[i, (int)LocationFields.Province].Equals(provinceName) || locationName == Strings.Text(ResourceStrings.SelectCity))
               {
                  if (LocationDataArray[i, (int)LocationFields.Location].Equals(locationName))
                  {
                     return new LocationData((string)LocationDataArray[i, (int)LocationFields.LocationID],
                        (float)LocationDataArray[i, (int)LocationFields.GroundSnowLoad],
                        (float)LocationDataArray[i, (int)LocationFields.RainOnSnowSurcharge],
                        (float)LocationDataArray[i, (int)LocationFields.WindVelocityPressure],
                        (bool)LocationDataArray[i, (int)LocationFields.IsLocationDefined]);
                  }
               }
            }
         }

         // Unmatched or null input yields an UNKNOWN location with zero pressures and the defined
         // flag false, never null.
         return new LocationData("UNKNOWN", 0, 0, 0, false);
      }

      public string GetProvinceNameByEngineeringLocationID(string locationID)
      {

         // locationID must not be null, since it is trimmed first. For example, " QC_CHIC " is
         // trimmed, renamed to QC_SAGUE and then searched for in the id column.
         string ret = locationID.Trim();
         ret = ConvertOldLocationIDToNewID(ret);
         string s = null;
         if (ret != null)
         {
            for (int i = 0; i < LocationDataArray.GetLength(0); i++)
            {
               if (LocationDataArray[i, (int)LocationFields.LocationID].Equals(ret))
               {
                  s = (string)LocationDataArray[i, (int)LocationFields.Province];
                  return s;
               }
            }
         }
         return s;
      }

      /// <summary>
      /// The returned names must match the table's province cells exactly, since GetLocationNames
      /// compares them with Equals.
      /// </summary>
      internal string ProvinceToString(ProvinceType province)
      {
         switch (province)
         {
            case ProvinceType.Alberta:
               return "Alberta";
            case ProvinceType.BritishColumbia:
               return "British Columbia";
            case ProvinceType.Manitoba:
               return "Manitoba";
            case ProvinceType.NewBrunswick:
               return "New Brunswick";
            case ProvinceType.Newfoundland:
               return "Newfoundland";
            case ProvinceType.NorthwestTerritories:
               return "Northwest Territories";
            case ProvinceType.NovaScotia:
               return "Nova Scotia";
            case ProvinceType.Nunavut:
               return "Nunavut";
            case ProvinceType.Ontario:
               return "Ontario";
            case ProvinceType.PEI:
               return "Prince Edward Island";
            case ProvinceType.Quebec:
               return "Quebec";
            case ProvinceType.Saskatchewan:
               return "Saskatchewan";
            case ProvinceType.Yukon:
               return "Yukon";
            default:
               return "Unknown";
         }
      }

      /// <summary>
      /// Must stay the exact inverse of ProvinceToString; unmatched strings, including null, give
      /// ProvinceType.None.
      /// </summary>
      internal ProvinceType StringToProvince(string province)
      {
         switch (province)
         {
            case "Alberta":
               return ProvinceType.Alberta;
            case "British Columbia":
               return ProvinceType.BritishColumbia;
            case "Manitoba":
               return ProvinceType.Manitoba;
            case "New Brunswick":
               return ProvinceType.NewBrunswick;
            case "Newfoundland":
               return ProvinceType.Newfoundland;
            case "Northwest Territories":
               return ProvinceType.NorthwestTerritories;
            case "Nova Scotia":
               return ProvinceType.NovaScotia;
            case "Nunavut":
               return ProvinceType.Nunavut;
            case "Ontario":
               return ProvinceType.Ontario;
            case "Prince Edward Island":
               return ProvinceType.PEI;
            case "Quebec":
               return ProvinceType.Quebec;
            case "Saskatchewan":
               return ProvinceType.Saskatchewan;
            case "Yukon":
               return ProvinceType.Yukon;
            default:
               return ProvinceType.None;

         }
      }

      /// <summary>
      /// Used for Backwards Compatibility as locations were renamed in NBCC 2020
      /// </summary>
      internal string ConvertOldLocationIDToNewID(string OldLocationID)
      {
         switch (OldLocationID)
         {
            case "QC_POVU":
               return "QC_PUVI";
            case "QC_CHIC":
               return "QC_SAGUE";
            case "QC_CHICB":
               return "QC_SAGBA";
            case "QC_CHICK":
               return "QC_SAGKE";
            case "ON_TIMMS":
               return "ON_TIMMP";
            case "ON_GRAVH":
               return "ON_GRAVM";
            default:
               // Ids without a rename come back trimmed; a null id also reaches this branch and
               // throws on Trim.
               return OldLocationID.Trim();
         }
      }

      public string GetLocationNameByEngineeringLocationID(string locationID)
      {

         // Uses the same trim, rename and scan as GetProvinceNameByEngineeringLocationID, but
         // returns the location cell of the first row with that id, or null.
         string ret = locationID.Trim();
         ret = ConvertOldLocationIDToNewID(ret);
         string s = null;
         if (ret != null)
         {
            for (int i = 0; i < LocationDataArray.GetLength(0); i++)
            {
               if (LocationDataArray[i, (int)LocationFields.LocationID].Equals(ret))
               {
                  s = (string)LocationDataArray[i, (int)LocationFields.Location];
                  return s;
               }
            }
         }
         return s;
      }
   }
}
