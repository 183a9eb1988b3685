using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Controls.Commands
{
    /// <summary>
    /// A text box that runs its command when Enter is pressed in it, as a command source does; the
    /// scheduling trip details (part 183) place one for the trip reference. The parameter is
    /// CommandParameter where one is set, else the text typed.
    /// </summary>
    public class CommandTextBox : TextBox
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandTextBox));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(CommandTextBox));

        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(CommandTextBox));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter && !e.Handled)
            {
                CommandHelper.ExecuteCommand(this, Command, CommandTarget, CommandParameter ?? Text, e);
            }
        }
    }
}
