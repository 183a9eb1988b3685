// Stand-in for more of DevExpress.Xpf.Editors (DevExpress.Xpf.Core.v22.1), as the projects screens
// (part 182) use it: an editor's validation event and the error it found, a text editor's spin event (the up and down
// keys), and the checked-list style of a combo box.
using System.Windows;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors
{
    public class ValidationEventArgs : RoutedEventArgs
    {
        public ValidationEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public bool IsValid { get; set; } = true;

        public object ErrorContent { get; set; }

        /// <summary>The kind of error shown where the value is not valid (Default unless the handler sets it).</summary>
        public DevExpress.XtraEditors.DXErrorProvider.ErrorType ErrorType { get; set; } = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default;
    }

    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);

    public class SpinEventArgs : RoutedEventArgs
    {
        public SpinEventArgs(bool isSpinUp)
        {
            IsSpinUp = isSpinUp;
        }

        public bool IsSpinUp { get; }
    }

    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    /// <summary>Shows a combo box's items as a list of check boxes.</summary>
    public class CheckedComboBoxStyleSettings : BaseEditStyleSettings
    {
    }

    public partial class BaseEdit
    {
        /// <summary>Raised when the editor checks its value; a handler that clears IsValid refuses it.</summary>
        public event ValidationEventHandler Validate;

        /// <summary>Validates the edit value; true when no handler refuses it.</summary>
        public bool DoValidate()
        {
            var args = new ValidationEventArgs(EditValue);
            Validate?.Invoke(this, args);
            ValidationError = args.IsValid ? null : new DevExpress.Xpf.Editors.Validation.BaseValidationError(args.ErrorContent);
            return args.IsValid;
        }

        /// <summary>The error the last validation found; null where the value passed.</summary>
        public DevExpress.Xpf.Editors.Validation.BaseValidationError ValidationError { get; private set; }

        public bool HasValidationError => ValidationError != null;
    }

    public partial class TextEditBase
    {
        /// <summary>Raised by the up and down keys; a handler that sets Handled keeps the key from the editor.</summary>
        public event SpinEventHandler Spin;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if ((e.Key == Key.Up || e.Key == Key.Down) && Spin != null)
            {
                var args = new SpinEventArgs(e.Key == Key.Up);
                Spin(this, args);
                e.Handled = args.Handled;
            }

            if (!e.Handled)
            {
                base.OnPreviewKeyDown(e);
            }
        }
    }
}

namespace DevExpress.Xpf.Editors.Validation
{
    /// <summary>An editor's validation error: what the handler that refused the value gave.</summary>
    public class BaseValidationError
    {
        public BaseValidationError(object errorContent)
        {
            ErrorContent = errorContent;
        }

        public object ErrorContent { get; }
    }
}

namespace DevExpress.Xpf.Editors
{
    using System.Collections;
    using System.Linq;

    public partial class LookUpEditBase
    {
        /// <summary>The index of the edit value among the items; -1 where it is none of them.</summary>
        public int SelectedIndex
        {
            get { return SelectionItems.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < SelectionItems.Count ? SelectionItems[value] : null; }
        }

        private IList SelectionItems => (IList)(ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new ArrayList();
    }
}

namespace DevExpress.Xpf.Editors
{
    public partial class BaseEdit
    {
        /// <summary>
        /// Whether the editor is active for editing: an in-place editor while it edits its cell, a
        /// standalone one while it holds the keyboard focus.
        /// </summary>
        public bool IsEditorActive => EditMode == EditMode.InplaceActive || (EditMode == EditMode.Standalone && IsKeyboardFocusWithin);

        /// <summary>
        /// The editor's text as a dependency property (text and combo box editors): setting it sets
        /// the edit value, which the editors' Text reads.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(BaseEdit),
                new FrameworkPropertyMetadata(null, (d, e) => ((BaseEdit)d).EditValue = e.NewValue));
    }
}
