using System.Windows.Input;

namespace LormeNix.Foundation.UI.Behaviors
{
   /// <summary>
   /// A delegate object used to wrap the invocation of a command
   /// </summary>
   /// <param name="command">The command</param>
   /// <param name="parameter">The command parameter</param>
   public delegate void ExecuteCommandDelegate(ICommand command, object parameter);
}
