using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Lists the output schemes that still use a logical printer or logical program about to be
    /// deleted, so each can be edited or deleted first. Exactly one of the printer and program
    /// fields is set; which one picks the resource keys and the lookup used on refresh.
    /// </summary>
    public class LogicalPrinterOrProgramInUseViewModel : BaseViewModel
    {
        private readonly OutputLogicalPrinter _logicalPrinter;
        private readonly OutputLogicalProgram _logicalProgram;

        private SchemeDescriptor _selectedDescriptor = null;

        private List<SchemeDescriptor> _visibleSchemes = null;

        private int _hiddenSchemes = 0;

        private string _cancelOrClose = string.Empty;

        /// <summary>
        /// Initialise the instance in Designer mode (deleting a LogicalPrinter).
        /// </summary>
        /// <param name="logicalPrinter">The LogicalPrinter being deleted</param>
        /// <param name="schemes">List of OutputSchemes that use the LogicalPrinter</param>
        public LogicalPrinterOrProgramInUseViewModel(OutputLogicalPrinter logicalPrinter, List<OutputScheme> schemes)
           	: this(schemes)
        {
           	_logicalPrinter = logicalPrinter;
        }

        /// <summary>
        /// Initialise the instance in Dispatcher mode (deleting a LogicalProgram).
        /// </summary>
        /// <param name="logicalProgram">The LogicalProgram being deleted</param>
        /// <param name="schemes">List of OutputSchemes that use the LogicalProgram</param>
        public LogicalPrinterOrProgramInUseViewModel(OutputLogicalProgram logicalProgram, List<OutputScheme> schemes)
           	: this(schemes)
        {
           	_logicalProgram = logicalProgram;
        }

        /// <summary>
        /// Shared setup for both modes. It runs before the calling constructor assigns the printer
        /// or program, so nothing here may rely on IsRemovingLogicalPrinter being correct yet.
        /// </summary>
        private LogicalPrinterOrProgramInUseViewModel(List<OutputScheme> schemes)
        {
           	// Schemes are split into visible and hidden counts before any binding reads
           	// VisibleSchemes or HasHiddenSchemes.
           	PopulateSchemes(schemes);

           	// The button reads Cancel until a scheme has been saved or deleted, and from then on
           	// it reads Close.
           	_cancelOrClose = ReportingResourceHelper.GetResourceString("ButtonText_Cancel");

        #region Initialize the Commands
           	EditSchemeCommand = new DelegateCommand(EditScheme, CanExecuteSchemeCommand);

           	DeleteSchemeCommand = new DelegateCommand(DeleteScheme, CanExecuteSchemeCommand);

           	// Deletion is enabled only when no scheme uses the printer or program, counting the
           	// hidden ones too.
           	DeletePrinterOrProgramCommand = new DelegateCommand(DeletePrinterOrProgram, CanDeletePrinterOrProgram);
        #endregion // Initialize the Commands
        }

        /// <summary>
        /// Are we removing a LogicalPrinter?
        /// </summary>
        public bool IsRemovingLogicalPrinter
        {
           	// True in printer mode, false in program mode; it chooses the resource key variant and
           	// the refresh query.
           	get { return _logicalPrinter != null; }
        }

        /// <summary>
        /// Dialog Title
        /// </summary>
        public string Title
        {
           	get { return FormatResourceString("LogicalPrinterOrProgramInUseWindow_Title_{0}"); }
        }

        /// <summary>
        /// First line of Warning text
        /// </summary>
        public string WarningFirstLine
        {
           	get { return FormatResourceString("LogicalPrinterOrProgramInUseWindow_WarningFirstLine_{0}"); }
        }

        /// <summary>
        /// Second line of Warning text
        /// </summary>
        public string WarningSecondLine
        {
           	get { return FormatResourceString("LogicalPrinterOrProgramInUseWindow_WarningSecondLine_{0}"); }
        }

        /// <summary>
        /// Label for the ListBox
        /// </summary>
        public string ListBoxLabel
        {
           	get { return FormatResourceString("LogicalPrinterOrProgramInUseWindow_ListBoxLabel_{0}"); }
        }

        /// <summary>
        /// Enumerable of viewmodels for OutputSchemes that can be seen by the current user
        /// </summary>
        public IEnumerable VisibleSchemes
        {
           	get { return _visibleSchemes; }
        }

        /// <summary>
        /// Helper for SelectedValue of ListBox so we could get the corresponding entity and do more operation with it.
        /// </summary>
        public SchemeDescriptor SelectedSchemeDescriptor
        {
           	get { return _selectedDescriptor; }
           	set { UpdateNonEntityProperty("SelectedSchemeDescriptor", ref _selectedDescriptor, value); }
        }

        /// <summary>
        /// Are there any Schemes that use the LogicalPrint or LogicalProgram but which the current user
        /// cannot see
        /// </summary>
        public bool HasHiddenSchemes
        {
           	// Hidden schemes are ones the current user may not see. They still block the delete,
           	// even though they cannot be edited from here.
           	get { return _hiddenSchemes > 0; }
        }

        /// <summary>
        /// Some text for the number of Hidden Schemes
        /// </summary>
        public string HiddenSchemesText
        {
           	get
           	{
           		// A single hidden scheme uses its own resource text. With more than one, the
           		// plural resource is formatted with the count, for example 3 gives the
           		// "...Schemes_Format" text with {0} = 3.
           		if (_hiddenSchemes == 1)
           		{
           			return FormatResourceString("{0}_InUseBySecuredScheme");
           		}
           		else if (_hiddenSchemes > 1)
           		{
           			return FormatResourceString("{0}_InUseBySecuredSchemes_Format", _hiddenSchemes);
           		}
           		else
           		{
           			return string.Empty;
           		}
           	}
        }

        /// <summary>
        /// A string for the Delete button
        /// </summary>
        public string DeletePrinterOrProgramText
        {
           	get { return FormatResourceString("LogicalPrinterOrProgramInUseWindow_DeleteButton_{0}"); }
        }

        /// <summary>
        /// A string for the cancel/close button at the bottom-right of the window
        /// </summary>
        public string CancelOrClose
        {
           	get { return _cancelOrClose; }
           	set { UpdateNonEntityProperty("CancelOrClose", ref _cancelOrClose, value); }
        }

        #region DelegateCommands
        /// <summary>
        /// Delegate command for Edit schemes
        /// </summary>
        public DelegateCommand EditSchemeCommand { get; private set; }

        /// <summary>
        /// Delegate command for Delete schemes
        /// </summary>
        public DelegateCommand DeleteSchemeCommand { get; private set; }

        /// <summary>
        /// Delegate command for Delete LogicalPrinter or LogicalProgram
        /// </summary>
        public DelegateCommand DeletePrinterOrProgramCommand { get; private set; }
        #endregion // DelegateCommands

        /// <summary>
        /// Rebuilds the list from scratch and resets the hidden count, so repeated refreshes never
        /// double-count. Schemes whose IsAllowed is false are only counted, never listed.
        /// </summary>
        private void PopulateSchemes(List<OutputScheme> schemes)
        {
           	_hiddenSchemes = 0;
           	_visibleSchemes = new List<SchemeDescriptor>();
           	foreach (OutputScheme aScheme in schemes)
           	{
           		if (aScheme.IsAllowed)
           		{
           			_visibleSchemes.Add(new SchemeDescriptor(aScheme));
           		}
           		else
           		{
           			_hiddenSchemes++;
           		}
           	}

           	// Sorted by UI name so the list order is stable after each refresh.
           	_visibleSchemes.Sort(new CompareByName());
        }

        /// <summary>
        /// Cause the list of visible schemes to be re-populated, and notify the view
        /// </summary>
        private void RefreshVisibleSchemes()
        {
           	List<OutputScheme> schemes;
           	if (IsRemovingLogicalPrinter)
           	{
           		schemes = OutputLogicalPrinterManagerBC.FindSchemesWhichUseLogicalPrinter(_logicalPrinter);
           	}
           	else
           	{
           		schemes = OutputLogicalProgramManagerBC.FindSchemesWhichUseLogicalProgram(_logicalProgram);
           	}

           	PopulateSchemes(schemes);
           	// VisibleSchemes and the hidden-scheme properties are announced as changed,
           	// so views that bind to them update here.
           	OnNonEntityPropertyChanged("VisibleSchemes");
           	OnNonEntityPropertyChanged("HasHiddenSchemes");
           	OnNonEntityPropertyChanged("HiddenSchemesText");
        }

        /// <summary>
        /// After a scheme was saved or deleted, we need to refresh our visible schemes,
        /// and set our Button text correctly.
        /// </summary>
        private void ProcessSchemeChange()
        {
           	// Once the user has changed anything, closing no longer discards work, so the button
           	// text changes to Close.
           	CancelOrClose = ReportingResourceHelper.GetResourceString("ButtonText_Close");
           	RefreshVisibleSchemes();
        }

        /// <summary>
        /// Helper.  Formats an entry from the Resource, inserting our LogicalPrinter Or LogicalProgram
        /// title string
        /// </summary>
        /// <param name="resourceKeyFormat">Holds a {0} which is replaced with LogicalPrinter or LogicalProgram</param>
        /// <param name="args">String arguments</param>
        private string FormatResourceString(string resourceKeyFormat, params object[] args)
        {
           	// Two-step format. First the {0} in the key is filled with "LogicalPrinter" or
           	// "LogicalProgram" to pick the resource, then the resource text is formatted with
           	// args. For example "{0}_InUseBySecuredScheme" becomes
           	// "LogicalPrinter_InUseBySecuredScheme".
           	string key = string.Format(resourceKeyFormat, (IsRemovingLogicalPrinter) ? "LogicalPrinter" : "LogicalProgram");
           	return string.Format(CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString(key), args);
        }

        /// <summary>
        /// Edit and delete both act on the selected scheme, so both need a selection.
        /// </summary>
        private bool CanExecuteSchemeCommand(object parameter)
        {
           	return SelectedSchemeDescriptor != null;
        }

        private void EditScheme(object parameter)
        {
           	OutputScheme scheme = SelectedSchemeDescriptor.Scheme;
           	// Templates for the scheme are realised before it is cloned for editing.
           	ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, scheme, false);

           	OutputSchemeConfigurationWindow window = new OutputSchemeConfigurationWindow();
           	// The dialog edits a clone, so cancelling leaves the listed scheme unchanged.
           	OutputSchemeConfigurationViewModel viewModel = new OutputSchemeConfigurationViewModel(scheme.Clone() as OutputScheme, EditMode.Edit);
           	window.DataContext = viewModel;
           	bool? resultOK = window.ShowDialog();
           	// ShowDialog returns a nullable bool; only an explicit true counts as saved.
           	if (resultOK == true)
           	{
           		ProcessSchemeChange();
           	}
        }

        private void DeleteScheme(object parameter)
        {
           	OutputScheme scheme = SelectedSchemeDescriptor.Scheme;
           	MessageBoxResult result = MessageBox.Show(ReportingResourceHelper.GetResourceString("OutputScheme_Delete_Confirm"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.YesNo, MessageBoxImage.Warning);
           	if (result == MessageBoxResult.Yes)
           	{
           		List<BrokenRule> brokenRules = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().Delete(scheme);
           		// When the delete is refused, the errors are shown and the list and button text
           		// stay as they were.
           		if (brokenRules != null && brokenRules.Count > 0)
           		{
           			ShowErrorMessages(brokenRules);
           			return;
           		}
           		ProcessSchemeChange();
           	}
        }

        private bool CanDeletePrinterOrProgram(object parameter)
        {
           	// A null list counts as empty.
           	return (_visibleSchemes == null || _visibleSchemes.Count <= 0) && !HasHiddenSchemes;
        }

        private void DeletePrinterOrProgram(object parameter)
        {
           	// Closing with true tells the caller it may go ahead and delete. The deletion itself
           	// does not happen here.
           	Close(true);
        }

        /// <summary>
        /// Wraps an OutputScheme to provide the set of properties required by the View
        /// </summary>
        public class SchemeDescriptor
        {
           	private readonly OutputScheme _scheme;
        
           	/// <summary>
           	/// Constructor. 
           	/// </summary>
           	/// <param name="scheme">The OutputScheme for which we are providing UI properties</param>
           	public SchemeDescriptor(OutputScheme scheme)
           	{
           		_scheme = scheme;
           	}

           	/// <summary>
           	/// The wrapped OutputScheme
           	/// </summary>
           	public OutputScheme Scheme
           	{
           		get
           		{
           			return _scheme;
           		}
           	}

           	/// <summary>
           	/// The unique Id of the wrapped OutputScheme
           	/// </summary>
           	public Guid Id
           	{
           		get
           		{
           			return _scheme.Id;
           		}
           	}

           	/// <summary>
           	/// The UI name of the wrapped OutputScheme.
           	/// </summary>
           	public string Name
           	{
           		get
           		{
           			return _scheme.UiName;
           		}
           	}

           	/// <summary>
           	/// The UI description of the wrapped OutputScheme.
           	/// </summary>
           	public string Description
           	{
           		get
           		{
           			return _scheme.UiDescription;
           		}
           	}

           	/// <summary>
           	/// The image used by the wrapped OutputScheme, which may be null.
           	/// </summary>
           	public SharedImage SharedImage
           	{
           		get
           		{
           			return _scheme.SharedImage;
           		}
           	}
        }

        #region CompareByName

        /// <summary>
        /// Compares two SchemeDescriptor objects by their Name property
        /// </summary>
        private class CompareByName : System.Collections.Generic.IComparer<SchemeDescriptor>
        {
           	#region IComparer<SchemeDescriptor> Members

           	/// <summary>
           	/// Compares two SchemeDecriptors
           	/// </summary>
           	/// <param name="x">SchemeDescriptor x</param>
           	/// <param name="y">SchemeDescriptor y</param>
           	/// <returns>0 if equal, 1 if x > y and -1 if x 
           	/// less than y</returns>
           	public int Compare(SchemeDescriptor x, SchemeDescriptor y)
           	{
           		// Ordinal-insensitive culture comparison of UI names; null names sort first.
           		return string.Compare(x.Name, y.Name);
           	}

           	#endregion
        }
        #endregion
    }
}
