// Stand-in for DevExpress.Xpf.Editors (DevExpress.Xpf.Core.v22.1): the base editor with its edit
// value, the popup editors (combo box, date edit, lookup base) with their popup state and events,
// and the event argument types they raise.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Editors.Popups;

namespace DevExpress.Xpf.Editors
{
    public enum EditMode
    {
        Standalone,
        InplaceInactive,
        InplaceActive,
    }

    public interface IBaseEdit
    {
        object EditValue { get; set; }
    }

    public partial class BaseEdit : Control, IBaseEdit
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, CoerceEditValue));

        public static readonly DependencyProperty EditModeProperty =
            DependencyProperty.Register("EditMode", typeof(EditMode), typeof(BaseEdit), new PropertyMetadata(EditMode.Standalone));

        public static readonly RoutedEvent EditorActivatedEvent =
            EventManager.RegisterRoutedEvent("EditorActivated", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(BaseEdit));

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public EditMode EditMode
        {
            get { return (EditMode)GetValue(EditModeProperty); }
            set { SetValue(EditModeProperty, value); }
        }

        public virtual string DisplayText => Convert.ToString(EditValue);

        public event RoutedEventHandler EditorActivated
        {
            add { AddHandler(EditorActivatedEvent, value); }
            remove { RemoveHandler(EditorActivatedEvent, value); }
        }

        /// <summary>Called after the editor has handled a key in its preview pass.</summary>
        protected virtual void AfterPreviewKeyDown(KeyEventArgs e)
        {
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            AfterPreviewKeyDown(e);
        }

        public virtual void SelectAll()
        {
        }
    }

    public class OpenPopupEventArgs : RoutedEventArgs
    {
    }

    public class ClosePopupEventArgs : RoutedEventArgs
    {
        public ClosePopupEventArgs(PopupCloseMode closeMode, object editValue)
        {
            CloseMode = closeMode;
            EditValue = editValue;
        }

        public PopupCloseMode CloseMode { get; }

        public object EditValue { get; set; }
    }

    public enum PopupCloseMode
    {
        Normal,
        Cancel,
    }

    public delegate void OpenPopupEventHandler(object sender, OpenPopupEventArgs e);

    public delegate void ClosePopupEventHandler(object sender, ClosePopupEventArgs e);

    public partial class PopupBaseEdit : BaseEdit
    {
        private EditorPopupBase _popup;

        public static readonly DependencyProperty PopupHeightProperty =
            DependencyProperty.Register("PopupHeight", typeof(double), typeof(PopupBaseEdit), new PropertyMetadata(double.NaN));

        public bool IsPopupOpen { get; private set; }

        public double PopupHeight
        {
            get { return (double)GetValue(PopupHeightProperty); }
            set { SetValue(PopupHeightProperty, value); }
        }

        public EditorPopupBase Popup => _popup;

        public event OpenPopupEventHandler PopupOpening;

        public event ClosePopupEventHandler PopupClosed;

        public void ShowPopup()
        {
            if (IsPopupOpen)
            {
                return;
            }
            PopupOpening?.Invoke(this, new OpenPopupEventArgs());
            _popup = _popup ?? new EditorPopupBase { PlacementTarget = this };
            _popup.IsOpen = true;
            IsPopupOpen = true;
            OnPopupOpened();
        }

        public void ClosePopup()
        {
            if (!IsPopupOpen)
            {
                return;
            }
            _popup.IsOpen = false;
            IsPopupOpen = false;
            PopupClosed?.Invoke(this, new ClosePopupEventArgs(PopupCloseMode.Normal, EditValue));
        }

        protected virtual void OnPopupOpened()
        {
            PopupOpened?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ProcessNewValueEventArgs : RoutedEventArgs
    {
        public ProcessNewValueEventArgs(string displayText)
        {
            DisplayText = displayText;
        }

        public string DisplayText { get; }

        public bool PostponedValidation { get; set; }
    }

    public delegate void ProcessNewValueEventHandler(DependencyObject sender, ProcessNewValueEventArgs e);

    /// <summary>Display style of a lookup editor (plain, search, …).</summary>
    public class BaseEditStyleSettings : DependencyObject
    {
    }

    public partial class LookUpEditBase : PopupBaseEdit
    {
        public static readonly DependencyProperty ValueMemberProperty =
            DependencyProperty.Register("ValueMember", typeof(string), typeof(LookUpEditBase), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(LookUpEditBase));

        public string ValueMember
        {
            get { return (string)GetValue(ValueMemberProperty); }
            set { SetValue(ValueMemberProperty, value); }
        }

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public FilterCondition FilterCondition { get; set; }

        public BaseEditStyleSettings StyleSettings { get; set; }

        /// <summary>Raised when text that matches no item is entered.</summary>
        public event ProcessNewValueEventHandler ProcessNewValue;

        protected void RaiseProcessNewValue(string displayText)
        {
            ProcessNewValue?.Invoke(this, new ProcessNewValueEventArgs(displayText));
        }
    }

    public partial class ComboBoxEdit : LookUpEditBase
    {
    }

    public class DateEdit : PopupBaseEdit
    {
        /// <summary>The earliest date the editor takes; none where null.</summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(DateTime?), typeof(DateEdit), new PropertyMetadata(null));

        /// <summary>The latest date the editor takes; none where null.</summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(DateTime?), typeof(DateEdit), new PropertyMetadata(null));

        public DateTime? MinValue
        {
            get { return (DateTime?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public DateTime? MaxValue
        {
            get { return (DateTime?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public DateTime DateTime
        {
            get { return EditValue is DateTime date ? date : DateTime.MinValue; }
            set { EditValue = value; }
        }
    }
}

namespace DevExpress.Xpf.Editors.Popups
{
    /// <summary>The popup window an editor opens.</summary>
    public class EditorPopupBase : System.Windows.Controls.Primitives.Popup
    {
    }
}
