// Stand-in for more of the Actipro ribbon (ActiproSoftware.Ribbon.Wpf), as the projects screens
// (part 182) use it: the label of a contextual tab group, and a gallery's command, run with the
// item chosen.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public partial class ContextualTabGroup
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(ContextualTabGroup), new PropertyMetadata(string.Empty));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }

    public partial class RibbonGallery
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(RibbonGallery));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>Choosing an item runs the command with that item, where the command can run.</summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            var item = SelectedItem;
            if (item != null && Command != null && Command.CanExecute(item))
            {
                Command.Execute(item);
            }
        }
    }
}
