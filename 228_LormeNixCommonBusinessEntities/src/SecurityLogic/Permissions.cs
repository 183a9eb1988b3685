namespace LormeNix.Common.BusinessEntities.SecurityLogic
{
   /// <summary>
   /// Functional areas group the permissions below.
   /// </summary>
   public enum CommonFunctionalArea
   {
      CustomQueries
   }

   /// <summary>
   /// Values are implicit, so any stored permission number depends on this order.
   /// </summary>
   public enum CommonPermission
   {
      CustomQuery,
      CustomQueryPublic,
      CustomQueryPrivate,
      CustomQueryPublicSearch,
      CustomQueryRefreshRate,
      // The common permission whose read lets a user list the system gadgets (part 028), appended.
      CommonPermission_Common
   }

   /// <summary>
   /// Any enum field defaults to this first member, numbered 0.
   /// </summary>
   public enum DualModePermission
   {
      AllowDualModeConfiguration,
   }
}
