// Stand-in for Prism.Interactivity.InvokeCommandAction (Prism.Wpf): a trigger action that runs a
// command, with its parameter or else the trigger's event arguments.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Interactivity")]

namespace Prism.Interactivity
{
    public class InvokeCommandAction : System.Windows.Interactivity.InvokeCommandAction
    {
        protected override object GetCommandArgument(object parameter)
        {
            return ReadLocalValue(CommandParameterProperty) != DependencyProperty.UnsetValue ? CommandParameter : parameter;
        }
    }
}
