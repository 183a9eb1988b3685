// Stand-in for ActiproSoftware.Ribbon.Wpf's value command parameters and ribbon commands
// (ActiproSoftware.Windows.Controls.Ribbon.Input), as the report view models (part 081) and the
// projects ribbons (parts 182, 156) use them:
// the value a combo box hands its command when the user previews, cancels or picks it, and the
// command that opens the quick access toolbar's customization.
using System.Windows.Input;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>Why a value control runs its command.</summary>
    public enum ValueCommandParameterAction
    {
        /// <summary>The control asks for the value to show (its command updates UpdatedValue).</summary>
        Update,

        /// <summary>The user points at a value: it is shown for a while.</summary>
        Preview,

        /// <summary>The user moves away without picking: the preview is undone.</summary>
        CancelPreview,

        /// <summary>The user picks the value.</summary>
        Execute,
    }

    /// <summary>The value a ribbon control hands its command, and the value the command tells it to show.</summary>
    public class ValueCommandParameter<T> : ICheckableCommandParameter
    {
        public ValueCommandParameter()
        {
        }

        public ValueCommandParameter(ValueCommandParameterAction action, T value)
        {
            Action = action;
            Value = value;
        }

        public ValueCommandParameterAction Action { get; set; }

        public T Value { get; set; }

        /// <summary>The value the control shows after the command ran.</summary>
        public T UpdatedValue { get; set; }

        public bool Handled { get; set; }

        public bool? IsChecked { get; set; }

        public object Tag { get; set; }
    }

    public class DoubleValueCommandParameter : ValueCommandParameter<double>
    {
    }

    public class FontFamilyValueCommandParameter : ValueCommandParameter<FontFamily>
    {
    }

    /// <summary>The object value a gallery or menu item hands its command (the projects ribbon's shortcuts, part 182).</summary>
    public class ObjectValueCommandParameter : ValueCommandParameter<object>
    {
    }

    public static class RibbonCommands
    {
        /// <summary>Opens the customization of the quick access toolbar.</summary>
        public static readonly RoutedUICommand CustomizeQuickAccessToolBar =
            new RoutedUICommand("Customize Quick Access Toolbar...", "CustomizeQuickAccessToolBar", typeof(RibbonCommands));
    }
}
