using System;
using System.ComponentModel;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.UI.Dialogs;

namespace LormeNix.Infrastructure.LogonComponent.UI
{
	/// <summary>
	/// Interaction logic for LogonWindow.xaml
	/// </summary>
	public partial class LogonWindow : Window, ISplashScreenWindow, IClosableWindow
    {
		#region Constructors

		public LogonWindow()
		{
			InitializeComponent();
			Loaded += OnWindowLoaded;
            // Also runs once on load, so focus starts in the user name box when it is empty, or in
            // the password box when a saved name was restored.
            Loaded += OnUserNameOrPasswordTargetUpdated;
            Closing += FadeOut;
            // Clearing the view model also removes the LogonUserAttempted handler, so a closed
            // window is not kept alive by the view model.
            Closed += (sender, args) => ViewModel = null;
		}

		#endregion

        #region UI Control Events
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		    DragMove();
		}

	    private void ComponentGotFocus(object sender, RoutedEventArgs e)
	    {
            if (sender is TextBox)
            {
                ((TextBox)sender).SelectAll();
            }
            else if (sender is PasswordBox)
            {
                ((PasswordBox)sender).SelectAll();
            }
	    }

	    private void FadeOut(object sender, CancelEventArgs e)
	    {
            // Detached first so the Close() issued when the animation completes is not cancelled
            // again; without this the window would never close.
            Closing -= FadeOut;
            // The first close request is cancelled so the window can stay visible while it fades
            // out over half a second.
            e.Cancel = true;

            // Fade the window out, then close it.
            var opacityAnimation = new DoubleAnimation(0.0, TimeSpan.FromSeconds(0.5));
            opacityAnimation.Completed += (s, args) => this.Close();

            this.BeginAnimation(UIElement.OpacityProperty, opacityAnimation);
	    }

        /// <summary>
        /// Handles the LogonUserAttempted event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="LogonUserEventArgs"/> instance containing the event data.
        /// </param>
	    private void OnLogonUserAttempted(object sender, LogonUserEventArgs e)
	    {
		    // Only a failed attempt clears the password box, so the user retypes it while the user
		    // name stays.
		    if (!e.UserLogsOnSuccessfully)
		    {
			    this._txtPassword.Clear();
		    }
	    }
	    // set focus on the username and password texboxes
        /// <summary>
        /// Handles the UserName or Password TargetUpdated event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void OnUserNameOrPasswordTargetUpdated(object sender, RoutedEventArgs e)
        {
            // Nothing is focused while the user name box is hidden, for example on the splash
            // screen.
            if (_txtUserName.Visibility == Visibility.Visible)
            {
                if (string.IsNullOrEmpty(_txtUserName.Text))
                {
                    _txtUserName.Focus();
                    return;
                }

                // A disabled password box cannot take focus, for example while the terms of use
                // are not yet accepted.
                if ((_txtPassword.Visibility == Visibility.Visible) && _txtPassword.IsEnabled)
                {
                    _txtPassword.Focus();
                }
            }
        }

        /// <summary>
        /// Handles the Loaded event of the OnWindow control.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void OnWindowLoaded(object sender, RoutedEventArgs e)
		{
            SplashScreenViewModel viewModel = this.ViewModel as SplashScreenViewModel;
            // Moves the progress text below the sign-in area and indents it.
            if(viewModel != null && viewModel.IsMiveLor)
            {
                Grid.SetRow(ProgressTextPanel, 10);
                Grid.SetColumn(ProgressTextPanel, 2);
                Grid.SetColumnSpan(ProgressTextPanel, 4);
                ProgressTextPanel.Margin = new Thickness(108, 15, 8, 2);
            }
		}
		#endregion

		#region Properties
		public ISplashScreen ViewModel
		{
			get { return (ISplashScreen) DataContext; }
			set
			{
				// Setting the same context again leaves the event subscription unchanged, so the
				// handler is never attached twice.
				if (DataContext != value)
				{
                    var currentDataContext = DataContext as ILogonUI;
				    if (currentDataContext != null)
				    {
				        // The handler is removed from the old context before the switch, so a
				        // replaced view model no longer clears this window's password box.
				        currentDataContext.LogonUserAttempted -= OnLogonUserAttempted;
				    }

                    DataContext = value;

				    var dataContext = DataContext as ILogonUI;
				    if (dataContext != null)
				    {
				        dataContext.LogonUserAttempted += OnLogonUserAttempted;
				    }
				}
			}
		}
		#endregion

        #region ISplashScreenWindow Interface Implementation
        event EventHandler ISplashScreenWindow.Closed
        {
            add { Closed += value; }
            remove { Closed -= value; }
        }

        bool ISplashScreenWindow.Topmost
        {
            get { return Topmost; }
            set { Topmost = value; }
        }

        System.Windows.Threading.Dispatcher ISplashScreenWindow.Dispatcher
        {
            get { return Dispatcher; }
        }

        void ISplashScreenWindow.Show()
        {
            Show();
        }

        void ISplashScreenWindow.Hide()
        {
            Hide();
        }
        #endregion

        #region IClosableWindow Interface Implementation
        /// <summary>
        /// Closes this instance.
        /// </summary>
        void IClosableWindow.Close()
        {
            Close();
        }
        #endregion
	}
}
