namespace LormeNix.Foundation.UI.Interfaces
{
   /// <summary>
   /// Provides common behavior that an object can execute to discard/undo changes that have been made to that object.
   /// </summary>
   public interface IChangesDiscardable
   {
      /// <summary>
      /// Discards any changes that have been made to an object.
      /// </summary>
      void DiscardChanges();
   }
}
