using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// The grid's text editor that records its value on focus entry and exit, so that a change can
    /// be detected when focus leaves, as <see cref="AlmedexTextBox"/> does for a text box.
    /// </summary>
    public class AlmedexTextEdit : TextEdit, IAlmedexTextControl
    {
        private bool _mouseDown;

        public object[] OldBindingValues { get; set; }

        public object[] NewBindingValues { get; set; }

        public DependencyProperty BindingProperty => EditValueProperty;

        public bool HasTextValueChanged => !System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(OldBindingValues, NewBindingValues);

        public bool SelectAllTextOnDoubleClick { get; set; }

        public bool IsMouseDown => _mouseDown;

        public void ExecuteLostFocusCommand()
        {
            var command = AlmedexTextBox.GetLostFocusCommand(this);
            var parameter = AlmedexTextBox.GetLostFocusCommandParameter(this);
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        public void DeselectAll()
        {
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            AlmedexTextControlHelper.OnGotFocus(this, e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            AlmedexTextControlHelper.OnLostFocus(this, e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            AlmedexTextControlHelper.OnLostKeyboardFocus(this, e);
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            _mouseDown = true;
            base.OnPreviewMouseDown(e);
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            _mouseDown = false;
            base.OnPreviewMouseUp(e);
        }
    }
}
