using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Foundation.OnlineHelpClient.UI
{
    /// <summary>
    /// Goal of the behavior.  Discover each element or column (property element) implementing the behavior.  Determine its Detector and Parameters properties.
    ///  construct a new collection of elements there by adding behavior onto them
    /// </summary>
#pragma warning disable CA1001 // _element and _openTimer, _closeTimer are initialized in the constructors. Otherwise, we could skip this here.
    public sealed class OnlineHelpBehavior : IDisposable
#pragma warning restore CA1001
    {
        #region Private Members

        private readonly Control _element;
        private readonly Timer _openTimer;
        private readonly Timer _closeTimer;
        private Popup _popup = null;
        private readonly object _syncRoot = new object();

        #endregion

        #region Public Members

        #region Dependancy Properties

        /// <summary>
        /// OnlineHelpBehavior Dependancy Property backing field.
        /// </summary>
        private static readonly DependencyProperty OnlineHelpBehaviorProperty =
            DependencyProperty.RegisterAttached("OnlineHelpBehavior", typeof(OnlineHelpBehavior), typeof(OnlineHelpBehavior), new FrameworkPropertyMetadata());

        /// <summary>
        /// ToolTipId Dependancy Property backing field.
        /// </summary>
        [Localizability(LocalizationCategory.NeverLocalize)]
        public static readonly DependencyProperty ToolTipIdProperty = DependencyProperty.RegisterAttached(
            "ToolTipId", typeof(string), typeof(OnlineHelpBehavior),
                new FrameworkPropertyMetadata(OnToolTipIdChanged));

        /// <summary>
        /// ProductId Dependancy Property backing field.
        /// </summary>
        [Localizability(LocalizationCategory.NeverLocalize)]
        public static readonly DependencyProperty ProductIdProperty = DependencyProperty.RegisterAttached(
            "ProductId", typeof(string), typeof(OnlineHelpBehavior), new FrameworkPropertyMetadata());

        #endregion Dependency Properties

        #region Static Methods
        
        #region ToolTipId
        
        /// <summary>
        /// ToolTipId attached property get method.
        /// </summary>
        /// <param name="obj">The object having the ToolTipId attached property.</param>
        /// <returns>The property value.</returns>
        public static string GetToolTipId(DependencyObject obj)
        {
            return (string)obj.GetValue(ToolTipIdProperty);
        }

        /// <summary>
        /// ToolTipId attached property set method.
        /// </summary>
        /// <param name="obj">The object having the ToolTipId attached property.</param>
        /// <param name="value">The value to set.</param>
        public static void SetToolTipId(DependencyObject obj, string value)
        {
            obj.SetValue(ToolTipIdProperty, value);
        }
        
        #endregion
        
        #region ProductId

        /// <summary>
        /// ProductId attached property get method.
        /// </summary>
        /// <param name="obj">The object having the ProductId attached property.</param>
        /// <returns>The property value.</returns>
        public static string GetProductId(DependencyObject obj)
        {
            return (string)obj.GetValue(ProductIdProperty);
        }

        /// <summary>
        /// ProductId attached property set method.
        /// </summary>
        /// <param name="obj">The object having the ProductId attached property.</param>
        /// <param name="value">The value to set.</param>
        public static void SetProductId(DependencyObject obj, string value)
        {
            obj.SetValue(ProductIdProperty, value);
        }
        #endregion

        #endregion Static Methods

        #region Constructors

        public OnlineHelpBehavior(Control element)
        {
            _element = element ?? throw new ArgumentNullException(nameof(element));
            
            // A 1000 ms hover delay before the tooltip is fetched; AutoReset false makes each
            // Start fire once.
            _openTimer = new Timer(1000.0D) { AutoReset = false };
            _openTimer.Elapsed += OnOpenTimerTriggered;

            // The 250 ms grace period lets the mouse move from the element into the popup without
            // it closing.
            _closeTimer = new Timer(250.0D) { AutoReset = false };
            _closeTimer.Elapsed += OnCloseTimerTriggered;

            _element.MouseEnter += OnMouseEnter;
            _element.MouseLeave += OnMouseLeave;
        }

        #endregion Constructors
        #endregion

        #region Helpers

        #region Dependency Properties

        /// <summary>
        /// OnlineHelpBehavior property accessor.
        /// </summary>
        /// <param name="obj">The object having the OnlineHelpBehavior attached property.</param>
        private static OnlineHelpBehavior GetOnlineHelpBehavior(DependencyObject obj)
        {
            return (OnlineHelpBehavior)obj.GetValue(OnlineHelpBehaviorProperty);
        }

        /// <summary>
        /// OnlineHelpBehavior property set method.
        /// </summary>
        /// <param name="obj">The object having the OnlineHelpBehavior attached property.</param>
        /// <param name="value">The value to set.</param>
        private static void SetOnlineHelpBehavior(DependencyObject obj, OnlineHelpBehavior value)
        {
            obj.SetValue(OnlineHelpBehaviorProperty, value);
        }

        /// <summary>
        /// ToolTipId property changed handler.
        /// </summary>
        /// <param name="d">OnlineHelpBehavior that changed its ToolTipId.</param>
        /// <param name="e">SomeEventHandler event data.</param>
        private static void OnToolTipIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Nothing is attached in the designer, so no timers run and no network calls are made
            // there.
            if (!DesignerProperties.GetIsInDesignMode(d))
            {
                OnlineHelpBehavior signupController = GetOnlineHelpBehavior(d);
                // remove old one if exists
                signupController?.Dispose();

                if (e.NewValue is string p && !string.IsNullOrEmpty(p) &&
                    d is Control control)
                {
                    signupController = new OnlineHelpBehavior(control);
                }
                else
                {
                    signupController = null;
                }

                SetOnlineHelpBehavior(d, signupController);
            }
        }

        #endregion

        /// <summary>
        /// Handler for the Control.MouseEnter event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // System.Timers raise Elapsed on a thread-pool thread, so the handlers marshal back to
            // the dispatcher.
            _openTimer.Start();
        }
        
      
        /// <summary>
        /// Handler for the Control.MouseLeave event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            lock (_syncRoot)
            {
                if (_popup != null)
                {
                    _closeTimer.Start();
                }
                else
                {
                    // Leaving before the delay ends cancels the pending open, so a quick pass over
                    // the element shows nothing.
                    _openTimer.Stop();
                }
            }
        }
        
        /// <summary>
        /// Handler for the _openTimer.OnTimerTriggered event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void OnOpenTimerTriggered(object sender, ElapsedEventArgs e)
        {
            _element.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        // A new client and parameter set are built on each hover, so configuration
                        // changes apply to the next tooltip.
                        _openTimer.Stop();

                        OnlineHelpClient onlineHelpClient = new OnlineHelpClient(OnlineHelpConfiguration.UpdateURL);
                        TooltipParameters parameters = new TooltipParameters(GetToolTipId(_element))
                        {
                            ProductName = GetProductId(_element),
                            RegionType = OnlineHelpConfiguration.RegionType,
                            Version = OnlineHelpConfiguration.Version
                        };
                        // OnlyOnRanToCompletion skips faulted calls, so task.Result does not throw
                        // here; null results show no popup.
                        onlineHelpClient.GetToolTip(parameters).ContinueWith((task) =>
                        {
                            if (task.Result != null)
                            {
                                _element.Dispatcher.Invoke(
                                    new Action(() =>
                                    {
                                        OnlineHelpTooltipUC onlineHelpTooltipUC = new OnlineHelpTooltipUC();
                                        onlineHelpTooltipUC.ViewModel.ToolTip = task.Result;

                                        lock (_syncRoot)
                                        {
                                            if (!_element.IsMouseOver)
                                            {
                                                return;
                                            }

                                            if (_popup != null)
                                            {
                                                _popup.IsOpen = false;
                                            }

                                            _popup = new Popup
                                            {
                                                Child = onlineHelpTooltipUC,
                                                PlacementTarget = _element,
                                                AllowsTransparency = true,
                                                PopupAnimation = PopupAnimation.Fade
                                            };

                                            _popup.MouseLeave += OnPopupMouseLeave;

                                            _popup.IsOpen = true;
                                        }
                                    }));
                            }
                        },
                        TaskContinuationOptions.OnlyOnRanToCompletion);
                    }));
        }


        /// <summary>
        /// Handler for the New_PopupMouseLeave event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void OnPopupMouseLeave(object sender, MouseEventArgs e)
        {
            KillPopup(false);
        }

        ///<summary>
        /// Removes the popup control.
        ///</summary>
        ///<param name="checkMouseOver">True to check if the mouse location is in bound with the popup control.</param>
        private void KillPopup(bool checkMouseOver)
        {
            lock (_syncRoot)
            {
                if (_popup != null)
                {
                    if (!checkMouseOver ||
                        !_popup.IsMouseOver)
                    {
                        _popup.IsOpen = false;
                        _popup = null;
                    }
                }
            }
        }

        /// <summary>
        /// Handler for the Close event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void OnCloseTimerTriggered(object sender, ElapsedEventArgs e)
        {
            _element.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        _closeTimer.Stop();
                        // The popup is kept open if the mouse moved onto it; it then closes
                        // through its own MouseLeave.
                        KillPopup(true);
                    }));
        }
        #endregion

        #region Implements IDisposable

        public void Dispose()
        {
            // Timers are stopped first so that no Elapsed handler starts a new popup after the
            // handlers are removed.
            _openTimer.Dispose();
            _closeTimer.Dispose();

            _element.MouseEnter -= OnMouseEnter;
            _element.MouseLeave -= OnMouseLeave;

            KillPopup(false);
        }

        #endregion
    }
}
