/*
 * Provides shared placeholder objects for an unknown manufacturer, data source, sort option or ID.
 * All of them are built once in the static constructor from the fixed NullID string. Now is
 * captured once, when the class is first used, and never changes afterwards, so it marks type
 * initialization rather than the current time.
 */
using System;
using Daldaren.Materials.External;

using Daldaren.Materials.DAL;

namespace Daldaren.Materials
{
   public static class Repository
   {
      public const string NullID = "26207d8b-cdf1-419d-82ab-30b46f57b6f3";
      public const string Site = "www.vendor.example";
      public const string ZeroVersion = "0.0.0.0";

      public static readonly Version UnknownVersion;
      public static readonly DateTime Now;
      public static readonly Guid UnknownID;
      internal static readonly MaterialManufacturer UnknownManufacturer;

      internal static readonly MaterialSource UnknownDataSource;
      internal static readonly InventorySortOption UnknownSortOption;

      /// <summary>
      /// UnknownID and Now are assigned first because the placeholders below are built from them.
      /// </summary>
      static Repository()
      {
         UnknownVersion = new Version();
         Now = DateTime.Now;
         UnknownID = new Guid(NullID);
         UnknownManufacturer = new MaterialManufacturer(UnknownID, "Unknown", Now, Now, Site, "USD");

         UnknownDataSource = new MaterialSource(UnknownID, "Unknown", Site, MaterialSourceStatus.Inactive, Now, ConsumptionMethod.Lender, UnknownVersion, ZeroVersion, Now);
         UnknownSortOption = new InventorySortOption(UnknownID, "Unknown", SortOptionCategory.None, SortOptionCategory.None, SortOptionCategory.None, SortOptionCategory.None, Now);
      }
   }
}
