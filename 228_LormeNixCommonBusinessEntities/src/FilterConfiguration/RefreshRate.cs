using LormeNix.Foundation.Utilities.Serialization;


namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
   /// <summary>
   /// Each value equals its interval in minutes, so FiveMinutes is 5 and OneHour is 60. NoRefresh
   /// is 0, so any arithmetic on these values must special-case it.
   /// </summary>
   [PersistentlySerializable]
   public enum RefreshRate
   {
      /// <summary>
      /// User defined queries don't support no refresh, this is for the 
      /// datacube explorer which uses an array of this enumeration
      /// just like all other queries to decide refreshing.
      /// </summary>
      NoRefresh = 0,
      FiveMinutes = 5,
      TenMinutes = 10,
      FifteenMinutes = 15,
      ThirtyMinutes = 30,
      OneHour = 60,
      TwoHours = 120,
      ThreeHours = 180,
      None
   }
}
