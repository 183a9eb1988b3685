namespace LormeNix.Foundation.UI.Helpers
{
   /// <summary>
   /// Provides command functionality for source-target method calls 
   /// </summary>
   public interface ISourceTargetCommand
   {
      /// <summary>
      /// Executes the command.
      /// </summary>
      /// <param name="Destination">The destination object.</param>
      /// <param name="Data">The data to drop on the destination object.</param>
      void Execute(object Destination, object Data);

      /// <summary>
      /// Determines if the command can execute
      /// </summary>
      /// <param name="Destination">The destination object.</param>
      /// <param name="Data">The data to drop on the destination object.</param>
      /// <returns>A value indicating whether the command can execute.</returns>
      bool CanExecute(object Destination, object Data);
   }
}
