using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View.Selectors;

namespace LormeNix.Reporting.View.Designer
    {
    /// <summary>
    /// Interaction logic for ReportSettingsExWindow.xaml
    /// </summary>
    public partial class ReportSettingsExWindow : BaseWindow, System.Windows.Markup.IComponentConnector
        {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ReportSettingsExWindow
        /// </summary>
        public ReportSettingsExWindow()
            {
            // Builds the element tree from the XAML, so the named fields such as _toolbarBorder
            // and _defaultValueContentPresenter exist only after this call.
            this.InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            this.Loaded += this.ReportSettingsExWindow_Loaded;
            this.Unloaded += this.ReportSettingsExWindow_Unloaded;
            }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when the underlying FrameworkElement.Loaded event is fired
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">additional information about the event</param>
        void ReportSettingsExWindow_Loaded(object sender, RoutedEventArgs e)
            {
            // Loaded can fire again if the window is re-parented; detaching here keeps the
            // PropertyChanged subscription from being added twice.
            this.Loaded -= this.ReportSettingsExWindow_Loaded;

            // The DataContext is read at load time, so a view model assigned later is never
            // subscribed; one that does not raise change notifications is simply ignored.
            INotifyPropertyChanged inpc = this.DataContext as INotifyPropertyChanged;
            if (inpc != null)
                inpc.PropertyChanged += this.PropertyChangeSource_PropertyChanged;
            // Sizes the toolbar to the initial list column width, since no splitter drag has
            // happened yet.
            this.AdjustToolbar();
            }

        /// <summary>
        /// Called when the underlying FrameworkElement.Unloaded event is fired
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">additional information about the event</param>
        void ReportSettingsExWindow_Unloaded(object sender, RoutedEventArgs e)
            {
            this.Unloaded -= this.ReportSettingsExWindow_Unloaded;

            // Unsubscribes from the same DataContext that Loaded used, so the view model does not
            // keep this closed window alive; if the DataContext was replaced in between, the
            // original handler stays attached.
            INotifyPropertyChanged inpc = this.DataContext as INotifyPropertyChanged;
            if (inpc != null)
                inpc.PropertyChanged -= this.PropertyChangeSource_PropertyChanged;
            }

        /// <summary>
        /// Called when a property changes, 
        /// specifically this is concerned with the RefreshDefaultDataTemplate which refreshes
        /// the data templates on the content presenter for the setting's default value
        /// </summary>
        /// <param name="sender">the source of the property change event</param>
        /// <param name="e">the event argument for the property change</param>
        private void PropertyChangeSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
            // Only this one property name matters; every other change notification is ignored.
            if (e.PropertyName == @"RefreshDefaultDataTemplate")
                {
                // a new selector instance forces the template to be chosen again
                this._defaultValueContentPresenter.ContentTemplateSelector = new SettingDefaultTemplateSelector();
                }
            }

        /// <summary>
        /// Called while the user drags the splitter that lies between the list and the setting details,
        /// the toolbar is adjusted so that its two parts follow the width of the list
        /// </summary>
        /// <param name="sender">the source of the event</param>
        /// <param name="e">additional information about the event</param>
        private void DividerGridSplitter_DragDelta(object sender, DragDeltaEventArgs e)
            {
            // Runs on every drag step so the toolbar halves track the splitter continuously rather
            // than only when the drag ends.
            this.AdjustToolbar();
            }

        /// <summary>
        /// When the popup of a colour setting opens, the colour selection content
        /// is given the focus once the popup has finished rendering
        /// </summary>
        /// <param name="sender">the source of the routed event</param>
        /// <param name="e">additional information about the event</param>
        private void OnColourSettingPopupOpened(object sender, RoutedEventArgs e)
            {
            // Source is checked rather than sender because the event bubbles up from the
            // PopupEditBox inside the data template.
            LormeNix.Reporting.Controls.PopupEditBox popupEditBox = e.Source as LormeNix.Reporting.Controls.PopupEditBox;
            if (popupEditBox != null)
                {
                PopupColoursUC popupColoursUC = popupEditBox.PopupContent as PopupColoursUC;
                if (popupColoursUC != null)
                    this.Dispatcher.BeginInvoke((Func<bool>)popupColoursUC.Focus, System.Windows.Threading.DispatcherPriority.ContextIdle);
                }
            }

        #endregion

        #region Internal Implementation

        private void AdjustToolbar()
            {
            // Uses the column's current pixel width, which the splitter updates; a star or Auto
            // width here would hand over a meaningless value.
            ToolbarHelper.AdjustTwoPartToolbar(this._toolbarBorder, this._leftToolbarStackPanel, this._rightToolbarStackPanel, this._listColumnDefinition.Width.Value);
            }

        #endregion
        }
    }
