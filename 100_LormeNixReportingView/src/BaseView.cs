/*
 * WPF page base that ties a view's lifecycle to its view model. It binds CloseResult two-way to
 * the data context and attaches an ErrorsFrame after initialization outside design mode. On load
 * it restores ICustomization state, resets the cursor and starts focus tracking plus active view
 * detection. Losing focus saves the customization, and cursor requests routed up from contained
 * Trees are forwarded through OnViewChangingWinFormCursor.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Cursors = System.Windows.Input.Cursors;

namespace LormeNix.Reporting.View
{
    /// <summary>
    /// This view provides the ability to set the proper cursor when ageneric UserControl is displayed within it.
    /// </summary>
    public class BaseView : Page
    {
        /// <summary>
        /// This tracker is replaced by a new instance on each OnLoaded or ReInitialize call.
        /// </summary>
        private FocusTracker _focusManager;

        /// <summary>
        /// Raised with a WinForms cursor when there is no WPF main window to set the cursor on, or
        /// when a contained Tree asks for a cursor change.
        /// </summary>
        public event ViewChangingWinFormCursorEventHandler OnViewChangingWinFormCursor;  

        #region Preamble

        public static DependencyProperty CloseResultProperty =
            DependencyProperty.Register("CloseResult", typeof(bool?), typeof(BaseView));

        #endregion

        #region Constructor

        public BaseView()
        {
            this.Loaded += OnLoaded;
            this.Initialized += OnInitialized;
            this.LostFocus += OnLostFocus;
            this.Unloaded += BaseView_Unloaded;

            // The handler is attached to this view only, so it receives the cursor event from
            // the Trees it contains.
            this.AddHandler(LormeNix.Foundation.UI.Controls.Tree.ChangeWinFormCursorEvent, new RoutedEventHandler(OnTreeChangingWinFormCursor));

            // The binding path is relative to DataContext, so CloseResult follows a CloseResult
            // property on the view model in both directions.
            Binding binding = new Binding("CloseResult");
            binding.Mode = BindingMode.TwoWay;
            this.SetBinding(BaseView.CloseResultProperty, binding);
        }

        private void BaseView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading without a close decision records true, which the two-way binding pushes
            // back to the view model.
            if (CloseResult.HasValue == false)
            {
                this.CloseResult = true;
            }
        }
        #endregion

        #region Properties

        public bool? CloseResult
        {
            get
            {
                return (bool?)GetValue(CloseResultProperty);
            }
            set
            {
                this.SetValue(CloseResultProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Creates a new FocusTracker and ActiveViewDetector, just as OnLoaded does. Each call
        /// attaches another detector's GotFocus handler to this view.
        /// </summary>
        public void ReInitialize()
        {
            _focusManager = new FocusTracker();

            _focusManager.Initialize(this);
            (new ActiveViewDetector()).Initialize(this);
        }



        #region Private helper methods

        private void OnInitialized(object sender, EventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                ErrorsFrame errorsFrame = new ErrorsFrame();
                errorsFrame.AttachTo(this);
            }
        }

        /// <summary>
        /// The view model restores its saved customization first, then the cursor is reset to an
        /// arrow, and then focus tracking starts.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ICustomization)?.LoadContainerCustomization(this);

            if (System.Windows.Application.Current.MainWindow != null)
            {
                System.Windows.Application.Current.MainWindow.Cursor = Cursors.Arrow;
            }
            else if (OnViewChangingWinFormCursor != null)
            {
                //In case WPF application is hosted in WinForm application, we shouldn't use the MainWindow
                OnViewChangingWinFormCursor(System.Windows.Forms.Cursors.Arrow);
            }

            _focusManager = new FocusTracker();

            _focusManager.Initialize(this);
            (new ActiveViewDetector()).Initialize(this);
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ICustomization)?.SaveContainerCustomization(this);
        }

        private void OnTreeChangingWinFormCursor(object sender, RoutedEventArgs e)
        {
            // The cursor travels as the event's OriginalSource. Anything other than a WinForms
            // Cursor there becomes null and is still forwarded to subscribers.
            System.Windows.Forms.Cursor cursor = e.OriginalSource as System.Windows.Forms.Cursor;
            if (OnViewChangingWinFormCursor != null)
            {
                OnViewChangingWinFormCursor(cursor);
            }
        }
        #endregion
   }
}
