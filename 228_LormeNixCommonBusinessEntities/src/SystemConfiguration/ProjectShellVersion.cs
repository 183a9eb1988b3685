namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
   /// <summary>
   /// This value indicates whether a given project shell supports advanced task management
   /// </summary>
   public enum ProjectShellVersion
   {
      /// <summary>
      /// Full is 0, so an unset value reads as Full.
      /// </summary>
      Full,
      Simple,
      Version2021
   }
}
