/*
 * Binds a string property of an arbitrary object, found by reflection, to a text box through two
 * commands, tracking the box's selection so text can be spliced in or the whole field replaced.
 * The selection command's CanExecute serves as a notification hook: each call either reads the
 * box's selection, or, after the helper changed the text itself, pushes its own selection back to
 * the box, and it always returns false. While the insert command's CanExecute runs, a counter
 * makes the selection setters ignore writes. TextInsertionMode decides whether inserted text
 * replaces the whole field or is spliced into the current selection.
 */
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Input;
using LormeNix.Reporting.Controls.Behaviors;

namespace LormeNix.Reporting.Controls
{
    public class TextInputFieldHelper
    {
        #region Private Data Members

        ICommand _selectionChangedCommand;
        ICommand _insertSymbolCommand;

        object _entity;
        /// <summary>
        /// Looked up once in the constructor by public property name on the source object's runtime
        /// type.
        /// </summary>
        PropertyInfo _property;
        TextInsertionMode _mode;
        /// <summary>
        /// Raised and lowered with Interlocked around CanExecuteInsertSymbol; while it is non-zero
        /// the SelectionStart and SelectionLength setters do nothing.
        /// </summary>
        int _isInCanExecute; // basically a boolean.
        /// <summary>
        /// Set whenever the helper itself moves the selection or rewrites the text; consumed and
        /// cleared by the next CanExecuteTextSelectionChanged call.
        /// </summary>
        bool _selectionChangePending;

        int _selectionStart;
        int _selectionLength;

        #endregion Private Data Members

        #region Properties

        public string FieldValue
        {
            // A property value that is not a string reads as null.
            get { return _property.GetValue(_entity, null) as string; }
            set { _property.SetValue(_entity, value, null); }
        }

        public int SelectionStart
        {
            get { return _selectionStart; }
            set
            {
                // Ignored while CanExecuteInsertSymbol runs or when the value is unchanged;
                // otherwise the new value is flagged for pushing back to the text box.
                if (_isInCanExecute == 0 && _selectionStart != value)
                {
                    _selectionStart = value;
                    _selectionChangePending = true;
                }
            }
        }

        public int SelectionLength
        {
            get { return _selectionLength; }
            set
            {
                if (_isInCanExecute == 0 && _selectionLength != value)
                {
                    _selectionLength = value;
                    _selectionChangePending = true;
                }
            }
        }

        public ICommand SelectionChangedCommand
        {
            get { return _selectionChangedCommand; }
        }

        public ICommand InsertSymbolCommand
        {
            get { return _insertSymbolCommand; }
        }

        #endregion Properties

        #region Constructor

        public TextInputFieldHelper(object sourceObject, string propertyName, TextInsertionMode mode)
        {
            _entity = sourceObject;
            _property = sourceObject.GetType().GetProperty(propertyName);
            _isInCanExecute = 0;
            _selectionChangedCommand = new DelegateCommand(TextSelectionChanged, CanExecuteTextSelectionChanged);
            _insertSymbolCommand = new DelegateCommand(InsertSymbol, CanExecuteInsertSymbol);
            _mode = mode;
        }

        #endregion Constructor

        #region Public methods

        /// <summary>
        /// Sets the selection before the value: for "abc", InsertAtCursorAndAdvance leaves the
        /// caret at 3 with length 0, while the two select modes select 0 to 3; null or empty text
        /// gives 0 for both. A mode not listed leaves the selection alone but still writes the
        /// value.
        /// </summary>
        public void OverwriteField(string text)
        {
            switch (_mode)
            {
                case TextInsertionMode.InsertAtCursorAndAdvance:
                    _selectionStart = string.IsNullOrEmpty(text) ? 0 : text.Length;
                    _selectionLength = 0;
                    _selectionChangePending = true;
                    break;

                case TextInsertionMode.OverwriteSelectionAndSelect:
                case TextInsertionMode.OverwriteFieldAndSelect:
                    _selectionStart = 0;
                    _selectionLength = string.IsNullOrEmpty(text) ? 0 : text.Length;
                    _selectionChangePending = true;
                    break;
            }

            FieldValue = text;
        }

        public void InsertText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                string oldText = FieldValue;

                // Falls back to a full overwrite in OverwriteFieldAndSelect mode, when the field
                // is empty, or when the stored start lies outside the current text.
                if (_mode == TextInsertionMode.OverwriteFieldAndSelect ||
                    string.IsNullOrEmpty(oldText) ||
                    _selectionStart < 0 || _selectionStart > oldText.Length)
                {
                    OverwriteField(text);
                }
                else
                {
                    StringBuilder newText = new StringBuilder();
                    // Example: "Hello world" with start 6 and length 5 plus "there" gives end 11
                    // and "Hello there", with the caret then at 11; a selection running past the
                    // end is clamped, so start 6 with length 10 also ends at 11.
                    int start2 = _selectionStart + _selectionLength;
                    if (start2 > oldText.Length)
                    {
                        start2 = oldText.Length;
                    }

                    newText.Append(oldText, 0, _selectionStart);
                    newText.Append(text);
                    newText.Append(oldText, start2, oldText.Length - start2);

                    if (_mode == TextInsertionMode.OverwriteFieldAndSelect)
                    {
                        _selectionLength = text.Length;
                    }
                    else
                    {
                        _selectionStart += text.Length;
                        _selectionLength = 0;
                    }

                    _selectionChangePending = true;
                    // The new selection and pending flag are stored before the value is written.
                    FieldValue = newText.ToString();
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} Selected: {1}+{2}", _property.Name, _selectionStart, _selectionLength);
        }

        #endregion Public methods

        #region Virtual Methods - overrideable by inherited types

        /// <summary>
        /// A null parameter yields null, which makes CanExecuteInsertSymbol return false and
        /// InsertSymbol do nothing; overrides can map parameters to other text.
        /// </summary>
        protected virtual string TextFromInsertCommandParameter(object parameter)
        {
            if (parameter == null)
            {
                return null;
            }

            return parameter.ToString();
        }

        #endregion Virtual Methods - overrideable by inherited types

        #region Private Methods to support public union type command handlers.

        bool CanExecuteInsertSymbol(object parameter)
        {
            try
            {
                // The counter is raised only for the duration of the override call, and finally
                // lowers it again even if the override throws.
                Interlocked.Increment(ref _isInCanExecute);
                return TextFromInsertCommandParameter(parameter) != null;
            }
            finally
            {
                Interlocked.Decrement(ref _isInCanExecute);
            }
        }

        void InsertSymbol(object parameter)
        {
            string text = TextFromInsertCommandParameter(parameter);
            if (text != null)
            {
                InsertText(text);
            }

        }

        /// <summary>
        /// Non-ISelectedTextBehaviorParameter arguments are ignored. With a pending change and the
        /// box showing the same text as the property, the helper's selection is written to the box;
        /// otherwise the box's original selection is copied into the helper. Either way the pending
        /// flag is cleared.
        /// </summary>
        bool CanExecuteTextSelectionChanged(object parameter)
        {
            ISelectedTextBehaviorParameter selectedText = parameter as ISelectedTextBehaviorParameter;

            if (selectedText != null)
            {
                bool updateSelection = true;

                if (_selectionChangePending)
                {
                    string currentText = _property.GetValue(_entity, null) as string;

                    // The texts match only once the box displays the helper's latest change; until
                    // then the helper's selection would not fit the box's text.
                    if (currentText == selectedText.Text)
                    {
                        // Make sure we set the stable SelectionStart/Length after they've been marked dirty by a _mode == InsertAtCaret type operation.
                        selectedText.SelectionStart = _selectionStart;
                        selectedText.SelectionLength = _selectionLength;

                        // Already updated the selections explicitly; don't do it again.
                        updateSelection = false;
                    }
                }

                if (updateSelection)
                {
                    _selectionStart = selectedText.OriginalSelectionStart;
                    _selectionLength = selectedText.OriginalSelectionLength;
                }

                _selectionChangePending = false;
            }

            // Always false, so the command never runs and TextSelectionChanged stays a no-op.
            return false; // Never want a canExecute.
        }

        void TextSelectionChanged(object parameter)
        {
            // no op handler for the selection change command.
        }

        #endregion Private Methods to support public union type command handlers.

    }
}
