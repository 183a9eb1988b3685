using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Interop;

namespace LormeNix.Reporting.View
{
    /// <summary>
    /// Typical base window with drop in management of localized exceptions (<see cref="IExceptionInformation"/>)
    /// and integration with <see cref="ICustomization"/>.
    /// </summary>
    public class BaseWindow : Window
    {
        #region Private, Protected and Internal fields

        private bool _isDialogWindow;

        private FocusTracker _focusManager;

        /// <summary>
        /// A flag that prevents CloseResult from being changed while in the OnClosing() event.
        /// At this point, aggregating views should bind OUT to CloseResult to get the real
        /// value not influenced by OnClosing().
        /// </summary>
        private bool _handlingClosing;


        private delegate void VerifyOperation();

        #endregion
        #region Constructor

        public BaseWindow()
        {
            this.Initialized += OnInitialized;
            this.Loaded += OnLoaded;
            this.Activated += OnActivated;

            // Bind the XClose 
            Binding binding = new Binding("XClickedCommand");
            // Binds to the DataContext's XClickedCommand, which handles a close from the title bar
            // button.
            this.SetBinding(BaseWindow.XClickedCommandProperty, binding);

            // Bind the CloseResult
            binding = new Binding("CloseResult");
            binding.Mode = BindingMode.TwoWay;
            this.SetBinding(BaseWindow.CloseResultProperty, binding);
        }
        #endregion

        #region Properties

        #region CloseResult Property

        public static DependencyProperty CloseResultProperty =
            DependencyProperty.Register("CloseResult", typeof(bool?), typeof(BaseWindow));

        /// <summary>
        /// Read-only here; it changes only through the two-way binding or SetValue, and a change
        /// then closes the window.
        /// </summary>
        public bool? CloseResult
        {
            get
            {
                return (bool?)GetValue(CloseResultProperty);
            }
        }
        #endregion

        #region XClickedCommand Property

        public static readonly DependencyProperty XClickedCommandProperty =
            DependencyProperty.Register("XClickedCommand", typeof(ICommand), typeof(BaseWindow), new PropertyMetadata(null));

        public ICommand XClickedCommand
        {
            get
            {
                return (ICommand)GetValue(XClickedCommandProperty);
            }
            set
            {
                SetValue(XClickedCommandProperty, value);
            }
        }


        #endregion

        public bool IsDialogWindow
        {
            get
            {
                return _isDialogWindow;
            }
        }

        #endregion
        #region Public methods

        public void CloseWindow()
        {
            this.Close();
        }

        #endregion

        #region Event handlers

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // ActiveViewDetector initialization should be back again back after OnInitialized 
            (new ActiveViewDetector()).Initialize(this);
        }

        public new bool? ShowDialog()
        {
            // Must be set before base.ShowDialog so that a CloseResult change goes through
            // DialogResult, which is valid only for modal windows.
            _isDialogWindow = true;

            return base.ShowDialog();
        }

        /// <summary>
        /// Raises the CloseEvent.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            (this.DataContext as ICustomization)?.SaveContainerCustomization(this);

            //
            // Only execute the XClickedCommand when no CloseResult has been set yet;
            // the closing is cancelled if the command did not set a CloseResult.
            //
            if (CloseResult.HasValue == false)
            {
                _handlingClosing = true;

                if (this.XClickedCommand != null)
                {
                    this.XClickedCommand.Execute(null);
                }

                // A close with no result is cancelled unless the command set CloseResult, letting
                // the view model veto it, for example after a confirmation prompt.
                e.Cancel = CloseResult.HasValue == false;

                _handlingClosing = false;
            }


            base.OnClosing(e);
        }

        private void OnInitialized(object sender, EventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                ErrorsFrame errorsFrame = new ErrorsFrame();
                errorsFrame.AttachTo(this);
            }
        }



        private void OnActivated(object sender, EventArgs e)
        {
            // Unsubscribes at once so layout is loaded and the tracker created only on the first
            // activation.
            Activated -= OnActivated;
            (this.DataContext as ICustomization)?.LoadContainerCustomization(this);

            //
            // Allocate the FocusTracker here because the window itself might have been
            // moved by state persistence, but the positions of the elements within it
            // haven't moved
            //
            _focusManager = new FocusTracker();
            _focusManager.Initialize(this);
        }
        #endregion

        #region IExceptionInformation Members

        /// <summary>
        /// Occurs when a property value active within the <see cref="BaseWindow"/> changes.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            //
            // If the UI (or anything) change the CloseResult, then act on it here.
            //
            // The guard with  _handlingClosing prevents recursion where OnClosing WPF event
            // calls the XClickedCommand explicitly because if we observed the CloseResult
            // change, we could oscillate indefinitely.
            //
            if (e.Property == CloseResultProperty && _handlingClosing == false)
            {
                // A reset to null does nothing; only true or false closes the window.
                if (CloseResult.HasValue)
                {
                    // A dialog window is closed through its DialogResult, a modeless window is closed directly.
                    if (_isDialogWindow)
                    {
                        // Setting DialogResult on a modal window closes it and returns the value
                        // from ShowDialog.
                        this.DialogResult = this.CloseResult;
                    }
                    else
                    {
                        this.Close();
                    }
                }
            }
        }
        #endregion
    }
}
