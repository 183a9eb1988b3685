namespace LormeNix.Foundation.UI.Validation
{
   /// <summary>
   /// Provides common values used to define what type of validation should be executed.
   /// </summary>
   public enum ValidationType
   {
      /// <summary>
      /// Validate only the specified path and validated a broken property
      /// </summary>
      Auto,

      /// <summary>
      ///  Validate only the specified path when saving and validate all related snapshot properties
      /// </summary>
      SavingTime

   }
}
