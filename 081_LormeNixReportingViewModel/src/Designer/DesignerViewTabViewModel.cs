/*
 * Backs a ribbon tab of the designer. Its commands toggle the properties, document summary, data
 * summary and find tool windows, switch the page zoom mode, arrange windows, and switch between
 * open report windows. Each CanExecute reads state from the main designer view model. When handed
 * a checkable ribbon parameter, it writes that state into IsChecked so toggle buttons follow it.
 * The Execute side only calls back into the main view model or WindowManager. The four Ignore
 * commands are passed through from the main view model unchanged, and AvailableWindows holds
 * window toggles that are each wired to SwitchWindowsCommand.
 */
using System.Collections.Generic;
using System.Linq;

using System.ComponentModel;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Commands;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class DesignerViewTabViewModel:BaseViewModel
    {

        #region Fields

        /// <summary>
        /// Assigned once in the constructor. Every command delegates state and actions to it.
        /// </summary>
        private readonly DesignerMainViewModel _designerMainViewModel;
        /// <summary>
        /// The stored toggles, which already have SwitchWindowsCommand assigned. The getter hands
        /// out clones of them rather than these instances.
        /// </summary>
        private List<CheckBox> _availableWindows;
        #endregion


        #region Properties

        public DesignerMainViewModel DesignerMainViewModel
        {
            get
            {
                return _designerMainViewModel;
            }
        }
        
        /// <summary>
        /// Gets or sets the list of all available windows
        /// </summary>
        public List<CheckBox> AvailableWindows
        {
            get
            {
                // With the null-conditional operator, a null list yields a null count, and a null
                // count compared with 0 is false. So both a null list and an empty list skip
                // cloning and are returned as they are. With three stored toggles, each read
                // builds a new list of three fresh clones.
                if(_availableWindows?.Count > 0)
                {
                    List<CheckBox> newWindows = new List<CheckBox>(_availableWindows.Count);

                    foreach (CheckBox checkBox in _availableWindows)
                    {
                        // When user changes a ribbon item's DataContext, the underlying
                        // UI logic has problems correctly updating the gallery.  Make
                        // clones of each item and set them to new gallery to avoid this.
                        newWindows.Add(CloneService.CreateClone(checkBox) as CheckBox);
                    }

                    return newWindows;
                }

                return _availableWindows;
            }
            set
            {
                // The value must not be null, because the loop walks it directly. The command is
                // attached to the original toggles before they are stored, which relies on
                // SwitchWindowsCommand having been created in the constructor.
                foreach (CheckBox windowToggle in value)
                {
                    windowToggle.Command = this.SwitchWindowsCommand;
                }
                _availableWindows = value;
                OnPropertyChanged("AvailableWindows");
            }
        }   
        #endregion

        #region Commands

        /// <summary>
        /// This and the command properties below are assigned once in the constructor; their
        /// private setters keep outside code from replacing them.
        /// </summary>
        public ICommand PropertiesToolWindowCommand 
        { 
            get; 
            private set; 
        }                                           
        public ICommand DocumentSummaryToolWindowCommand 
        { 
            get; 
            private set; 
        }                                   
        public ICommand DataSummaryToolWindowCommand 
        { 
            get; 
            private set; 
        }                                          
        public ICommand FindToolWindowCommand 
        {
            get; 
            private set; 
        }                                                  
        public ICommand ActualSizeCommand
        {
            get;
            private set;
        }                                                  
        public ICommand FitWidthCommand 
        { 
            get; 
            private set; 
        }                                                  
        public ICommand FitPageCommand 
        { 
            get; 
            private set; 
        }                                                  
        public ICommand ArrangeAllCommand 
        { 
            get; 
            private set; 
        }                                                  
        public ICommand SwitchWindowsCommand 
        { 
            get; 
            private set; 
        }
                     
        /// <summary>
        /// Not owned here. Each read returns whatever the main view model currently exposes.
        /// </summary>
        public ICommand IgnoreOutputItemsCommand 
        { 
            get 
            { 
                return _designerMainViewModel.IgnoreOutputItemsCommand; 
            } 
        }                    
        
        public ICommand IgnoreDataRegionsCommand 
        { 
            get 
            { 
                return _designerMainViewModel.IgnoreDataRegionsCommand; 
            } 
        }                  
        
        public ICommand IgnorePanelsCommand 
        { 
            get 
            { 
                return _designerMainViewModel.IgnorePanelsCommand; 
            } 
        } 

        public ICommand IgnoreEditorsCommand
        {
            get
            {
                return _designerMainViewModel.IgnoreEditorsCommand;
            }
        }
#endregion


        #region Constructors

        /// <summary>
        /// Creates every command owned by this class, so SwitchWindowsCommand already exists before
        /// any caller sets AvailableWindows.
        /// </summary>
        public DesignerViewTabViewModel(DesignerMainViewModel designerMainViewModel)
        {
            _designerMainViewModel = designerMainViewModel;

            FindToolWindowCommand = new DelegateCommand(ToggleFindToolWindow, CanToggleFindToolWindow);
            PropertiesToolWindowCommand = new DelegateCommand(TogglePropertiesToolWindow, CanTogglePropertiesToolWindow);
            DataSummaryToolWindowCommand = new DelegateCommand(ToggleDataSummaryToolWindow, CanToggleDataSummaryToolWindow);
            DocumentSummaryToolWindowCommand = new DelegateCommand(ToggleDocumentSummaryToolWindow, CanToggleDocumentSummaryToolWindow);
            ActualSizeCommand = new DelegateCommand(SetActualSize, CanSetActualSize);
            FitPageCommand = new DelegateCommand(SetFitPage, CanSetFitPage);
            FitWidthCommand = new DelegateCommand(SetFitWidth, CanSetFitWidth);
            ArrangeAllCommand = new DelegateCommand(ArrangeAll, CanArrangeAll);
            SwitchWindowsCommand = new DelegateCommand(SwitchWindows, CanSwitchWindows);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises PropertyChanged for any name the caller supplies. For example, passing
        /// "AvailableWindows" makes bindings read the getter again and receive a fresh set of
        /// clones.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }
        #region Properties Window Member Functions

        /// <summary>
        /// Marks the query handled and shows the button checked while the properties window is
        /// open. The command is always enabled.
        /// </summary>
        private bool CanTogglePropertiesToolWindow(object parameter)
        {
            ICheckableCommandParameter icommandParameter = parameter as ICheckableCommandParameter;
            if (icommandParameter != null)
            {
                icommandParameter.Handled = true;
                icommandParameter.IsChecked = DesignerMainViewModel.IsPropertiesWindowOpen;
            }
            return true;
        }

        /// <summary>
        /// The open or closed state lives in the main view model, so the next requery of
        /// CanTogglePropertiesToolWindow reflects the result of the toggle.
        /// </summary>
        private void TogglePropertiesToolWindow(object parameter)
        {
            DesignerMainViewModel.TogglePropertiesToolWindow();
        }
        #endregion


        #region Document Summary Member Functions

        /// <summary>
        /// Same pattern as the properties toggle, driven by IsDocumentSummaryWindowOpen.
        /// </summary>
        private bool CanToggleDocumentSummaryToolWindow(object parameter)
        {
            ICheckableCommandParameter icommandParameter = parameter as ICheckableCommandParameter;
            if (icommandParameter != null)
            {
                icommandParameter.Handled = true;
                icommandParameter.IsChecked = DesignerMainViewModel.IsDocumentSummaryWindowOpen;
            }
            return true;
        }

        private void ToggleDocumentSummaryToolWindow(object parameter)
        {
            DesignerMainViewModel.ToggleDocumentSummaryToolWindow();
        }

        #endregion

        #region Data Summary Member Functions

        /// <summary>
        /// Same pattern as the properties toggle, driven by IsDataSummaryWindowOpen.
        /// </summary>
        private bool CanToggleDataSummaryToolWindow(object parameter)
        {
            ICheckableCommandParameter icommandParameter = parameter as ICheckableCommandParameter;
            if (icommandParameter != null)
            {
                icommandParameter.Handled = true;
                icommandParameter.IsChecked = DesignerMainViewModel.IsDataSummaryWindowOpen;
            }
            return true;
        }

        private void ToggleDataSummaryToolWindow(object parameter)
        {
            DesignerMainViewModel.ToggleDataSummaryToolWindow();
        }

        #endregion

        #region Find Results Member Functions

        /// <summary>
        /// Same pattern as the properties toggle, driven by IsFindWindowOpen.
        /// </summary>
        private bool CanToggleFindToolWindow(object parameter)
        {
            ICheckableCommandParameter icommandParameter = parameter as ICheckableCommandParameter;
            if (icommandParameter != null)
            {
                icommandParameter.Handled = true;
                icommandParameter.IsChecked = DesignerMainViewModel.IsFindWindowOpen;
            }
            return true;
        }
        private void ToggleFindToolWindow(object parameter)
        {
            DesignerMainViewModel.ToggleFindToolWindow();
        }
        #endregion

        #region Actual Size Member Functions

        private bool CanSetActualSize(object parameter)
        {
            ICheckableCommandParameter icommandParameter = parameter as ICheckableCommandParameter;
            if (icommandParameter != null)
            {
                icommandParameter.Handled = true;
                // The actual size, fit page and fit width commands all compare against the same
                // PageMode value, so at most one of the three buttons is checked at a time.
                icommandParameter.IsChecked = (DesignerMainViewModel.PageMode == PageMode.ActualSize);
            }
            return true;
        }

        private void SetActualSize(object parameter)
        {
            // Only changes the mode on the main view model. Any zoom recalculation is left to that
            // view model.
            DesignerMainViewModel.PageMode = PageMode.ActualSize;
        }

        #endregion

        #region Fit Page Member Functions

        private bool CanSetFitPage(object parameter)
        {
            ICheckableCommandParameter icommandParameter = parameter as ICheckableCommandParameter;
            if (icommandParameter != null)
            {
                icommandParameter.Handled = true;
                icommandParameter.IsChecked = (DesignerMainViewModel.PageMode == PageMode.FitPage);
            }
            return true;
        }

        private void SetFitPage(object parameter)
        {
            DesignerMainViewModel.PageMode = PageMode.FitPage;
        }

        #endregion

        #region Fit Width Member Functions

        private bool CanSetFitWidth(object parameter)
        {
            ICheckableCommandParameter icommandParameter = parameter as ICheckableCommandParameter;
            if (icommandParameter != null)
            {
                icommandParameter.Handled = true;
                icommandParameter.IsChecked = (DesignerMainViewModel.PageMode == PageMode.FitWidth);
            }
            return true;
        }

        private void SetFitWidth(object parameter)
        {

            DesignerMainViewModel.PageMode = PageMode.FitWidth;
        }
        #endregion

        #region ArrangeAll

        /// <summary>
        /// Never shows as checked, because IsChecked is forced to false. The command is enabled
        /// only while a report is open.
        /// </summary>
        private bool CanArrangeAll(object parameter)
        {
            ICheckableCommandParameter icommandParameter = parameter as ICheckableCommandParameter;
            if (icommandParameter != null)
            {
                icommandParameter.Handled = true;
                icommandParameter.IsChecked = false;
            }
            return DesignerMainViewModel.ReportOpen;
        }
        private void ArrangeAll(object parameter)
        {
            // Passes this designer's main view model as the argument to WindowManager's
            // ArrangeAll.
            WindowManager.Instance.ArrangeAll(DesignerMainViewModel);
        }

        #endregion


        #region Switch Windows Member Functions

        private bool CanSwitchWindows(object parameter)
        {
            ICheckableCommandParameter icommandParameter = parameter as ICheckableCommandParameter;
            if (icommandParameter != null)
            {
                // The parameter's Tag carries the view model of the window that the toggle stands
                // for. The toggle is checked when that view model is this designer's. A Tag that
                // is not a BaseReportMainViewModel becomes null and leaves the toggle unchecked.
                BaseReportMainViewModel viewModel = icommandParameter.Tag as BaseReportMainViewModel;
                icommandParameter.IsChecked = viewModel == DesignerMainViewModel;
                icommandParameter.Handled = true;
            }
            // Switching is allowed only while this designer has a report open, whichever window
            // the toggle targets.
            return DesignerMainViewModel.ReportOpen;
        }

        private void SwitchWindows(object parameter)
        {

            ICheckableCommandParameter icommandParameter = parameter as ICheckableCommandParameter;
            if (icommandParameter != null)
            {
                // Activates only a different window. Choosing the current window, or a toggle
                // without a view model in its Tag, does nothing; a parameter that is not checkable
                // is ignored too.
                BaseReportMainViewModel viewModel = icommandParameter.Tag as BaseReportMainViewModel;
                if (viewModel != null && viewModel != DesignerMainViewModel)
                {
                    WindowManager.Instance.ActivateWindow(viewModel);
                }
            }
        }

        #endregion

        #endregion

    }
}
