using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Controls.Commands
{
    /// <summary>
    /// A check box that runs its command when clicked; the query builder (part 109) and the
    /// reporting views (part 100) know their command check boxes by this type. Checking it runs
    /// CheckCommand, unchecking it UnCheckCommand, each with its parameter where it can run.
    /// </summary>
    public class CommandCheckBox : CheckBox
    {
        public static readonly DependencyProperty CheckCommandProperty =
            DependencyProperty.Register("CheckCommand", typeof(ICommand), typeof(CommandCheckBox));

        public static readonly DependencyProperty CheckCommandParameterProperty =
            DependencyProperty.Register("CheckCommandParameter", typeof(object), typeof(CommandCheckBox));

        public static readonly DependencyProperty UnCheckCommandProperty =
            DependencyProperty.Register("UnCheckCommand", typeof(ICommand), typeof(CommandCheckBox));

        public static readonly DependencyProperty UnCheckCommandParameterProperty =
            DependencyProperty.Register("UnCheckCommandParameter", typeof(object), typeof(CommandCheckBox));

        public ICommand CheckCommand
        {
            get { return (ICommand)GetValue(CheckCommandProperty); }
            set { SetValue(CheckCommandProperty, value); }
        }

        public object CheckCommandParameter
        {
            get { return GetValue(CheckCommandParameterProperty); }
            set { SetValue(CheckCommandParameterProperty, value); }
        }

        public ICommand UnCheckCommand
        {
            get { return (ICommand)GetValue(UnCheckCommandProperty); }
            set { SetValue(UnCheckCommandProperty, value); }
        }

        public object UnCheckCommandParameter
        {
            get { return GetValue(UnCheckCommandParameterProperty); }
            set { SetValue(UnCheckCommandParameterProperty, value); }
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            Run(CheckCommand, CheckCommandParameter);
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            Run(UnCheckCommand, UnCheckCommandParameter);
        }

        private static void Run(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
