/*
 * Keeps separate edit copies of the overridden delivery definitions for the active output scheme
 * and the active output report, so the user can edit, configure, apply or reset them without
 * touching the live objects until Apply or Reset. The owning ViewerMainViewModel calls
 * ChangeActiveScheme and ChangeActiveReport; the property setters clone
 * OverriddenDeliveryDefinition into ReportDeliveryDefinition and SchemeDeliveryDefinition.
 * Commands receive the string "Report" or "Scheme" as their parameter to pick which copy they act
 * on, and most then call RequestInvalidateRequery, which compares each copy with its overridden
 * definition and sets DeliveryTargetApplyPending on the owner. The scheme copy should be set
 * before the report copy, because a report whose target is Inherit takes its fields and visibility
 * from the scheme copy. After CleanupOnClose the owner reference is null, so members that read
 * ViewerMainViewModel must not run after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Helper.OutputContext;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.ReportObjects;
using LormeNix.Reporting.ReportEngine.ReportObjects.ReportProcessing.Results;
using LormeNix.Reporting.ResourceManagement;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Commands;
using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.ViewModel.Viewer
{
	/// <summary>
	/// Also implements IValidate: Validate clears Errors and hands the view model to ViewValidator,
	/// and CheckDeliveryDefinition fills Errors from the business rules before Apply writes
	/// anything back.
	/// </summary>
	public class DeliveryTargetUserControlViewModel: BaseViewModel, IValidate
	{
		#region Private Members

		/// <summary>
		/// The command parameter is compared with these two tags by string equality; a parameter
		/// that matches neither makes the tag-based commands take no branch.
		/// </summary>
		private const string _reportTag = "Report";
		private const string _schemeTag = "Scheme";

		/// <summary>
		/// Owner that supplies the current preview scheme and output report, the target images, the
		/// context selection manager and the busy flag; set to null by CleanupOnClose.
		/// </summary>
		private ViewerMainViewModel _viewerMainViewModel;

		// Report and Scheme - Displaytext/EmailDetails

		private bool _showReportDisplayText;
		/// <summary>
		/// The six Show flags are written only by SetShowReportDisplayTextOrEmailDetails and
		/// SetShowSchemeDisplayTextOrEmailDetails after construction; a Printer target shows
		/// display text only, other targets show email details, and a File target also shows the
		/// attachment.
		/// </summary>
		private bool _showReportEmailDetails;
		private bool _showReportAttachment;

		private bool _showSchemeDisplayText;
		private bool _showSchemeEmailDetails;
		private bool _showSchemeAttachment;
		/// <summary>
		/// Follows _showShowSchemeCheckBox: the ShowShowSchemeCheckBox setter writes the same value
		/// here.
		/// </summary>
		private bool _showSchemeData;
		private bool _showShowSchemeCheckBox;

		/// <summary>
		/// Both images are null while the matching edit copy is null.
		/// </summary>
		private BitmapImage _reportDeliveryTargetTypeImage;
		private BitmapImage _schemeDeliveryTargetTypeImage;

		// While editing

		private DeliveryDefinition _reportDeliveryDefinition;
		/// <summary>
		/// Clones of the overridden definitions; edits made through the view land here and reach
		/// the report or scheme only through ApplyCmd.
		/// </summary>
		private DeliveryDefinition _schemeDeliveryDefinition;

		private OutputReport _activeOutputReport;
		private OutputScheme _activeOutputScheme;
		/// <summary>
		/// Derived from the edit copy by the DeliveryDefinition setters through GetFileDisplayText,
		/// also when the copy is set to null.
		/// </summary>
		private string _reportDeliveryAttachment;
		private string _schemeDeliveryAttachment;

		/// <summary>
		/// Keyed by the report edit copy's Id; holds the target type the report had before
		/// ToggleInheritDeliveryTarget switched it to Inherit, so the next toggle can restore it.
		/// </summary>
		private Dictionary<Guid, TargetType> _lastSelectedTargetTypes;

		#region Commmands

		/// <summary>
		/// Each command is created on first read of its property and the same instance is returned
		/// afterwards.
		/// </summary>
		private ICommand _deliveryTargetChangedCommand;
		private ICommand _languageChangedCommand;
		private ICommand _unitChangedCommand;
		private ICommand _applyCommand;
		private ICommand _resetCommand;
		private ICommand _configureCommand;
		private ICommand _editToCommand;
		private ICommand _editCCCommand;
		private ICommand _editFromCommand;
		private ICommand _editReplyToCommand;
		private ICommand _editSubjectCommand;
		private ICommand _editBodyCommand;

		#endregion

		#endregion

		#region Public Properties

		public ViewerMainViewModel ViewerMainViewModel
		{
			get
			{
				return _viewerMainViewModel;
			}
		}

		public string ReportTag
		{
			get
			{
				return _reportTag;
			}
		}

		public string SchemeTag
		{
			get
			{
				return _schemeTag;
			}
		}

		/// <summary>
		/// The flag and image setters raise OnNonEntityPropertyChanged and only when the value
		/// really changes; the attachment, definition and scheme-data setters raise
		/// OnPropertyChanged instead.
		/// </summary>
		public bool ShowReportDisplayText
		{
			get
			{
				return _showReportDisplayText;
			}
			set
			{
				if (_showReportDisplayText != value)
				{
					_showReportDisplayText = value;
					OnNonEntityPropertyChanged("ShowReportDisplayText");
				}
			}
		}
		
		public bool ShowReportEmailDetails
		{
			get
			{
				return _showReportEmailDetails;
			}
			set
			{
				if (_showReportEmailDetails != value)
				{
					_showReportEmailDetails = value;
					OnNonEntityPropertyChanged("ShowReportEmailDetails");
				}
			}
		}

		public bool ShowReportAttachment
		{
			get
			{
				return _showReportAttachment;
			}
			set
			{
				if (_showReportAttachment != value)
				{
					_showReportAttachment = value;
					OnNonEntityPropertyChanged("ShowReportAttachment");
				}
			}
		}

		public bool ShowSchemeDisplayText
		{
			get
			{
				return _showSchemeDisplayText;
			}
			set
			{
				if (_showSchemeDisplayText != value)
				{
					_showSchemeDisplayText = value;
					OnNonEntityPropertyChanged("ShowSchemeDisplayText");
				}
			}
		}

		public bool ShowSchemeEmailDetails
		{
			get
			{
				return _showSchemeEmailDetails;
			}
			set
			{
				if (_showSchemeEmailDetails != value)
				{
					_showSchemeEmailDetails = value;
					OnNonEntityPropertyChanged("ShowSchemeEmailDetails");
				}
			}
		}

		public bool ShowSchemeAttachment
		{
			get
			{
				return _showSchemeAttachment;
			}
			set
			{
				if (_showSchemeAttachment != value)
				{
					_showSchemeAttachment = value;
					OnNonEntityPropertyChanged("ShowSchemeAttachment");
				}
			}
		}

		/// <summary>
		/// Written by the ReportDeliveryDefinition setter each time the edit copy is replaced.
		/// </summary>
		public string ReportDeliveryAttachment
		{
			get
			{
				return _reportDeliveryAttachment;
			}
			set
			{
				if (_reportDeliveryAttachment != value)
				{
					_reportDeliveryAttachment = value;
					OnPropertyChanged("ReportDeliveryAttachment");
				}
			}
		}

		public string SchemeDeliveryAttachment
		{
			get
			{
				return _schemeDeliveryAttachment;
			}
			set
			{
				if (_schemeDeliveryAttachment != value)
				{
					_schemeDeliveryAttachment = value;
					OnPropertyChanged("SchemeDeliveryAttachment");
				}
			}
		}

		/// <summary>
		/// Setting this also sets ShowSchemeData to the same value, so ShowSchemeData's change is
		/// raised before this property's own change. The ActiveOutputReport setter makes it true
		/// when the report has a non-empty OutputSchemeId.
		/// </summary>
		public bool ShowShowSchemeCheckBox
		{
			get
			{
				return _showShowSchemeCheckBox;
			}
			set
			{
				if (_showShowSchemeCheckBox != value)
				{
					_showShowSchemeCheckBox = value;

					if (_showShowSchemeCheckBox == false)
					{
						ShowSchemeData = false;
					}
					else
					{
						ShowSchemeData = true;
					}
					OnPropertyChanged("ShowShowSchemeCheckBox");
				}
			}
		}

		public bool ShowSchemeData
		{
			get
			{
				return _showSchemeData;
			}
			set
			{
				if (_showSchemeData != value)
				{
					_showSchemeData = value;
					OnPropertyChanged("ShowSchemeData");
				}
			}
		}

		/// <summary>
		/// Each read builds a new view: one ComboBoxItem per entry of the target text mapping, with
		/// the text as Content and the TargetType as Tag, in the mapping's enumeration order.
		/// </summary>
		public ListCollectionView TargetTypes
		{
			get
			{
				Dictionary<TargetType, string> deliveryTargetTextMap = ResourceKeys.GetDeliveryTargetTextMapping();
				ComboBoxItem[] itemSource = new ComboBoxItem[deliveryTargetTextMap.Count];
				int ix = 0;
				foreach (var Type_String_KeyValuePair in deliveryTargetTextMap)
				{
					ComboBoxItem comboBoxItem = new ComboBoxItem();
					comboBoxItem.Content = Type_String_KeyValuePair.Value;
					comboBoxItem.Tag = Type_String_KeyValuePair.Key;
					itemSource[ix++] = comboBoxItem;
				}
				return new ListCollectionView(itemSource);
			}
		}

		/// <summary>
		/// Each read asks the manager again for all unit sets; the IsEntityActive filter keeps
		/// inactive ones out of the view.
		/// </summary>
		public ListCollectionView UnitTypes
		{
			get
			{
				ReportingUnitSetManagerBC reportingUnitSetManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>();
				return new ListCollectionView((IList)reportingUnitSetManagerBC.GetReportingUnitSets())
				       {
					       Filter = LormeNixOwnershipHelper.IsEntityActive
				       };
			}
		}

		/// <summary>
		/// Built fresh on every read, filtered to active languages and sorted by DisplayName;
		/// RequestInvalidateRequery raises its change when given "CurrentPreviewScheme" so bindings
		/// read it again.
		/// </summary>
		public ListCollectionView OutputLanguages
		{
			get
			{
				ReportingLanguageManagerBC reportingLanguageManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>();
				return new ListCollectionView((IList)reportingLanguageManagerBC.GetReportingLanguages())
				       {
					       Filter = LormeNixOwnershipHelper.IsEntityActive,
					       SortDescriptions =
					       {
						       new SortDescription("DisplayName", ListSortDirection.Ascending)
					       }
				       };
			}
		}

		public BitmapImage ReportDeliveryTargetTypeImage
		{
			get
			{
				return _reportDeliveryTargetTypeImage;
			}
			set
			{
				if (_reportDeliveryTargetTypeImage != value)
				{
					_reportDeliveryTargetTypeImage = value;
					OnNonEntityPropertyChanged("ReportDeliveryTargetTypeImage");
				}
			}
		}

		public BitmapImage SchemeDeliveryTargetTypeImage
		{
			get
			{
				return _schemeDeliveryTargetTypeImage;
			}
			set
			{
				if (_schemeDeliveryTargetTypeImage != value)
				{
					_schemeDeliveryTargetTypeImage = value;
					OnNonEntityPropertyChanged("SchemeDeliveryTargetTypeImage");
				}
			}
		}

		/// <summary>
		/// Replacing the copy also recomputes ReportDeliveryAttachment, so the attachment text
		/// always follows the current copy.
		/// </summary>
		public DeliveryDefinition ReportDeliveryDefinition
		{
			get
			{
				return _reportDeliveryDefinition;
			}
			set
			{
				if (_reportDeliveryDefinition != value)
				{
					_reportDeliveryDefinition = value;
					OnPropertyChanged("ReportDeliveryDefinition");
					ReportDeliveryAttachment = DeliveryDefinitionBC.GetFileDisplayText(_reportDeliveryDefinition); 
				}
			}
		}

		public DeliveryDefinition SchemeDeliveryDefinition
		{
			get
			{
				return _schemeDeliveryDefinition;
			}
			set
			{
				if (_schemeDeliveryDefinition != value)
				{
					_schemeDeliveryDefinition = value;
					OnPropertyChanged("SchemeDeliveryDefinition");
					SchemeDeliveryAttachment = DeliveryDefinitionBC.GetFileDisplayText(_schemeDeliveryDefinition); 
				}
			}
		}

		/// <summary>
		/// A new report is edited through a clone of its OverriddenDeliveryDefinition, so the
		/// report itself is unchanged until Apply.
		/// </summary>
		public OutputReport ActiveOutputReport
		{
			get
			{
				return _activeOutputReport;
			}
			set
			{
				if (_activeOutputReport != value)
				{
					_activeOutputReport = value;
					OnPropertyChanged("ActiveOutputReport");

					if (_activeOutputReport != null)
					{
						ReportDeliveryDefinition = _activeOutputReport.OverriddenDeliveryDefinition.Clone() as DeliveryDefinition;
						// For an Inherit report the inherited fields come from the scheme edit
						// copy, so SchemeDeliveryDefinition must already hold the matching scheme
						// here.
						if (ReportDeliveryDefinition.TargetType == TargetType.Inherit)
						{
							DeliveryDefinitionBC.CopyInheritedDeliveryTargetFields(SchemeDeliveryDefinition, ReportDeliveryDefinition);
						}
						// A report with no scheme (empty OutputSchemeId) hides the scheme check
						// box and scheme data.
						ShowShowSchemeCheckBox = _activeOutputReport.OutputSchemeId != Guid.Empty;
					}
					else
					{
						// Clearing the report leaves ShowShowSchemeCheckBox at its last value.
						ReportDeliveryDefinition = null;
					}
				}
			}
		}

		/// <summary>
		/// Clearing the scheme also clears the active report; setting a new scheme replaces only
		/// the scheme copy and leaves the active report as it was.
		/// </summary>
		public OutputScheme ActiveOutputScheme
		{
			get
			{
				return _activeOutputScheme;
			}
			set
			{
				if (_activeOutputScheme != value)
				{
					_activeOutputScheme = value;
					OnPropertyChanged("ActiveOutputScheme");

					if (_activeOutputScheme == null)
					{
						ActiveOutputReport = null;
						SchemeDeliveryDefinition = null;
					}
					else
					{
						SchemeDeliveryDefinition = _activeOutputScheme.OverriddenDeliveryDefinition.Clone() as DeliveryDefinition;
					}
				}
			}
		}

		public ICommand DeliveryTargetChangedCommand
		{
			get
			{
				if (_deliveryTargetChangedCommand == null)
				{
					_deliveryTargetChangedCommand = new DeliveryTargetChangedCmd(this);
				}
				return _deliveryTargetChangedCommand;
			}
		}

		/// <summary>
		/// Assigned once in the constructor as a DelegateCommand around
		/// ToggleInheritDeliveryTarget.
		/// </summary>
		public ICommand ToggleInheritTargetCommand { get; private set; }

		public ICommand LanguageChangedCommand
		{
			get
			{
				if (_languageChangedCommand == null)
				{
					_languageChangedCommand = new LanguageChangedCmd(this);
				}
				return _languageChangedCommand;
			}
		}

		public ICommand UnitChangedCommand
		{
			get
			{
				if (_unitChangedCommand == null)
				{
					_unitChangedCommand = new UnitChangedCmd(this);
				}
				return _unitChangedCommand;
			}
		}

		public ICommand ApplyCommand
		{
			get
			{
				if (_applyCommand == null)
				{
					_applyCommand = new ApplyCmd(this);
				}
				return _applyCommand;
			}
		}

		public ICommand ResetCommand
		{
			get
			{
				if (_resetCommand == null)
				{
					_resetCommand = new ResetCmd(this);
				}
				return _resetCommand;
			}
		}

		public ICommand ConfigureCommand
		{
			get
			{
				if (_configureCommand == null)
				{
					_configureCommand = new ConfigureCmd(this);
				}
				return _configureCommand;
			}
		}

		/// <summary>
		/// EditTo, EditCC, EditFrom and EditReplyto each hold their own EditDeliveryFieldCommand
		/// instance; all four behave the same and differ only in which property the view binds.
		/// </summary>
		public ICommand EditToCommand
		{
			get
			{
				if (_editToCommand == null)
				{
					_editToCommand = new EditDeliveryFieldCommand(this);
				}
				return _editToCommand;
			}
		}
		
		public ICommand EditCCCommand
		{
			get
			{
				if (_editCCCommand == null)
				{
					_editCCCommand = new EditDeliveryFieldCommand(this);
				}
				return _editCCCommand;
			}
		}
		
		public ICommand EditFromCommand
		{
			get
			{
				if (_editFromCommand == null)
				{
					_editFromCommand = new EditDeliveryFieldCommand(this);
				}
				return _editFromCommand;
			}
		}
		
		public ICommand EditReplytoCommand
		{
			get
			{
				if (_editReplyToCommand == null)
				{
					_editReplyToCommand = new EditDeliveryFieldCommand(this);
				}
				return _editReplyToCommand;
			}
		}

		public ICommand EditSubjectCommand
		{
			get
			{
				if (_editSubjectCommand == null)
				{
					_editSubjectCommand = new EditSubjectCmd(this);
				}
				return _editSubjectCommand;
			}
		}

		public ICommand EditBodyCommand
		{
			get
			{
				if (_editBodyCommand == null)
				{
					_editBodyCommand = new EditBodyCmd(this);
				}
				return _editBodyCommand;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// The _errors field initializer has already run before this body, so the CollectionChanged
		/// subscription at the end has a collection to attach to.
		/// </summary>
		public DeliveryTargetUserControlViewModel(ViewerMainViewModel viewerMainViewModel)
		{
			_viewerMainViewModel = viewerMainViewModel;

			_showReportDisplayText = false;
			_showReportEmailDetails = false;
			_showReportAttachment = false;

			_showReportDisplayText = false;
			_showReportEmailDetails = false;
			_showReportAttachment = false;

			_showSchemeData = false;
			_showShowSchemeCheckBox = false;

			_lastSelectedTargetTypes = new Dictionary<Guid, TargetType>();
			ToggleInheritTargetCommand = new DelegateCommand(ToggleInheritDeliveryTarget);

			_errors.CollectionChanged += ErrorCollectionChangedHandler;
		}

		#endregion

		#region Methods

		/// <summary>
		/// The comparison must be taken before the assignment, since after the setter runs the two
		/// are always equal. With a different scheme the setter clones the new scheme copy; with
		/// the same scheme the setter does nothing and the block below reloads both copies.
		/// </summary>
		public void ChangeActiveScheme()
		{
			var isCurrentPreviewScheme = false;
			if (ViewerMainViewModel.CurrentPreviewScheme == ActiveOutputScheme)
			{
				isCurrentPreviewScheme = true;
			}

			ActiveOutputScheme = ViewerMainViewModel.CurrentPreviewScheme;

			// When the scheme did not change, the setter does nothing, so the edit copies are
			// reloaded here from the overridden DeliveryDefinition, and pending
			// edits are dropped.
			if (isCurrentPreviewScheme)
			{
				if (ViewerMainViewModel.CurrentPreviewScheme != null)
				{
					SchemeDeliveryDefinition = ViewerMainViewModel.CurrentPreviewScheme.OverriddenDeliveryDefinition.Clone() as DeliveryDefinition;
				}
				if (ActiveOutputReport != null)
				{
					ReportDeliveryDefinition = ActiveOutputReport.OverriddenDeliveryDefinition.Clone() as DeliveryDefinition;
				}
			}
		}

		/// <summary>
		/// Unlike ChangeActiveScheme, an unchanged report keeps its edit copy and any pending
		/// edits.
		/// </summary>
		public void ChangeActiveReport()
		{
			if (ViewerMainViewModel.CurrentOutputReport != ActiveOutputReport)
			{
				ActiveOutputReport = ViewerMainViewModel.CurrentOutputReport;
			}
		}

		/// <summary>
		/// Picks the report or the scheme by forReport, takes that output's Id and edit copy,
		/// resolves the runtime printer name from the current printer overrides and builds the
		/// display text from both. The chosen active report or scheme must be non-null.
		/// </summary>
		private string GetDeliveryDefinitionDisplayText(bool forReport)
		{
			Guid OutputId; DeliveryDefinition deliveryDefinition;

			if (forReport)
			{
				OutputId = ActiveOutputReport.Id;
				deliveryDefinition = ReportDeliveryDefinition;
			}
			else
			{
				OutputId = ActiveOutputScheme.Id;
				deliveryDefinition = SchemeDeliveryDefinition;
			}

			ContextSelectionManager contextSelectionManager = ViewerMainViewModel.ContextSelectionManager;
			string runtimePrinterName = PrinterSelectionHelper.GetRuntimePrinterName(OutputId, deliveryDefinition, contextSelectionManager.CurrentPrinterOverrides);
			return DeliveryDefinitionBC.GetDisplayText(deliveryDefinition, runtimePrinterName);
		}

		/// <summary>
		/// Scheme first, because the report step reads the scheme copy when the report target is
		/// Inherit.
		/// </summary>
		public void SetShowDisplayTextOrEmailDetails()
		{
			SetShowSchemeDisplayTextOrEmailDetails();
			SetShowReportDisplayTextOrEmailDetails();
		}

		/// <summary>
		/// A null copy resets the image and all three report flags and stops there.
		/// </summary>
		private void SetShowReportDisplayTextOrEmailDetails()
		{
			if (ReportDeliveryDefinition == null)
			{
				ReportDeliveryTargetTypeImage = null;
				ShowReportDisplayText = false;
				ShowReportEmailDetails = false;
				ShowReportAttachment = false;
				return;
			}

			TargetType TT;
			// An Inherit report shows the scheme's target: type, image and display text all come
			// from the scheme, and the text is written into the report copy.
			if (ReportDeliveryDefinition.TargetType == TargetType.Inherit)
			{
				TT = SchemeDeliveryDefinition.TargetType;
				ReportDeliveryTargetTypeImage = this.ViewerMainViewModel.GetDeliveryTargetImage(SchemeDeliveryDefinition);
				ReportDeliveryDefinition.DisplayText = GetDeliveryDefinitionDisplayText(false);
			}
			else
			{
				TT = ReportDeliveryDefinition.TargetType;
				ReportDeliveryTargetTypeImage = this.ViewerMainViewModel.GetDeliveryTargetImage(ReportDeliveryDefinition);
				ReportDeliveryDefinition.DisplayText = GetDeliveryDefinitionDisplayText(true);
			}

			// Printer targets show only the display text.
			if (TT == TargetType.Printer || 
				TT == TargetType.Printer)
			{
				ShowReportDisplayText = true;
				ShowReportEmailDetails = false;
				ShowReportAttachment = false;
				return;
			}
			
			// Tested on the report copy, not on TT: an Inherit report hides its own email details
			// and attachment. Example: report Inherit with a scheme File target gives TT File, yet
			// all three report flags end false; a report with its own File target gives email
			// details and attachment true.
			var inherit = (ReportDeliveryDefinition.TargetType == TargetType.Inherit);

			ShowReportDisplayText = false;
			ShowReportEmailDetails = !inherit;

			if (TT == TargetType.File)
			{
				ShowReportAttachment = !inherit;
			}
			else
			{
				ShowReportAttachment = false;
			}
		}

		/// <summary>
		/// Same rules as for the report but without inheritance: a null copy clears everything,
		/// Printer shows display text, any other target shows email details, and File also shows
		/// the attachment.
		/// </summary>
		private void SetShowSchemeDisplayTextOrEmailDetails()
		{
			if (SchemeDeliveryDefinition == null)
			{
				SchemeDeliveryTargetTypeImage = null;
				ShowSchemeDisplayText = false;
				ShowSchemeEmailDetails = false;
				ShowSchemeAttachment = false;
				return;
			}

			TargetType TT = SchemeDeliveryDefinition.TargetType;
			SchemeDeliveryTargetTypeImage = this.ViewerMainViewModel.GetDeliveryTargetImage(SchemeDeliveryDefinition);
			SchemeDeliveryDefinition.DisplayText = GetDeliveryDefinitionDisplayText(false);

			if (TT == TargetType.Printer || 
				TT == TargetType.Printer)
			{
				ShowSchemeDisplayText = true;
				ShowSchemeEmailDetails = false;
				ShowSchemeAttachment = false;
				return;
			}
			
			ShowSchemeDisplayText = false;
			ShowSchemeEmailDetails = true;

			if (TT == TargetType.File)
			{
				ShowSchemeAttachment = true;
			}
			else
			{
				ShowSchemeAttachment = false;
			}
		}
	
		/// <summary>
		/// Editing a field of an inheriting report turns the copy into a concrete target by taking
		/// the scheme copy's type, so after the edit the report no longer inherits. Tags other than
		/// Report and Scheme are ignored.
		/// </summary>
		public void ProcessFieldChange(string editingWhat)
		{
			if (editingWhat == ReportTag)
			{
				if (ReportDeliveryDefinition.TargetType == TargetType.Inherit)
				{
					ReportDeliveryDefinition.TargetType = SchemeDeliveryDefinition.TargetType;
				}
				RequestInvalidateRequery("ReportDeliveryDefinition");
			}
			else if (editingWhat == SchemeTag)
			{
				RequestInvalidateRequery("SchemeDeliveryDefinition");
			}
		}

		/// <summary>
		/// Recomputes the owner's pending flag and raises a change for propertyName, which may be
		/// any name the caller passes.
		/// </summary>
		public void RequestInvalidateRequery(string propertyName)
		{
			// Without an active report the pending flag is left at its previous value.
			if (ActiveOutputReport != null)
			{
				// A copy counts as pending when DoTargetsMatch reports that it differs from the
				// overridden definition it was cloned from; either copy being pending is enough.
				bool schemeHasPendingTargetChange = ActiveOutputScheme != null && !DeliveryDefinitionBC.DoTargetsMatch(ActiveOutputScheme.OverriddenDeliveryDefinition, SchemeDeliveryDefinition);
				bool reportHasPendingOverrideChanges = ActiveOutputReport != null && ReportDeliveryDefinition != null && !DeliveryDefinitionBC.DoTargetsMatch(ActiveOutputReport.OverriddenDeliveryDefinition, ReportDeliveryDefinition);

				ViewerMainViewModel.DeliveryTargetApplyPending = schemeHasPendingTargetChange || reportHasPendingOverrideChanges;
			}

			if (propertyName == "CurrentPreviewScheme")
			{
				OnNonEntityPropertyChanged("OutputLanguages");
			}

			OnPropertyChanged(propertyName);
		}

		public void CleanupOnClose()
		{
			_viewerMainViewModel = null;
		}

		#endregion

		#region Validation

		public event ValidatedEventHandler Validated;

		public bool IsValidatedEventRegistered()
		{
			return this.Validated != null;
		}

		/// <summary>
		/// Errors is emptied first so only the rules found by this run remain.
		/// </summary>
		public void Validate()
		{
			Errors.Clear();
			ViewValidator.Validate(this);
		}

		ErrorCollection _errors = new ErrorCollection();
		public ErrorCollection Errors
		{
			get
			{
				return _errors;
			}
		}

		public bool HasErrors
		{
			get
			{
				return _errors.Count > 0;
			}
		}

		/// <summary>
		/// Any change to Errors, including Clear and AddRange, raises a change for "Errors" so
		/// HasErrors and bound error lists are read again.
		/// </summary>
		private void ErrorCollectionChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged("Errors");
		}

		/// <summary>
		/// Wraps the definition in a throwaway OutputReport with empty ids so the report validation
		/// rules can be run on it alone. Errors is replaced by the broken rules, and the result is
		/// true when none were found, including when the rules are null or empty.
		/// </summary>
		private bool CheckDeliveryDefinition(DeliveryDefinition deliveryDefinition)
		{
			OutputReport outputReport = new OutputReport(Guid.Empty, Guid.Empty, Guid.Empty, 0, null, (byte[])null, null, null);
			outputReport.DeliveryDefinition = deliveryDefinition;
			Errors.Clear();
			BrokenRule[] rules = OutputReportBC.ValidateDeliveryDefinition(outputReport, true);

			if (rules != null && rules.Length > 0)
			{
				Errors.AddRange(rules);
			}

			return (!HasErrors);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Example: a report copy with target File is toggled, so File is stored under its Id and
		/// the target becomes Inherit; toggling again restores File. A copy that never had a stored
		/// target comes back as Printer. The parameter is not used.
		/// </summary>
		private void ToggleInheritDeliveryTarget(object parameter)
		{
			if (ReportDeliveryDefinition == null)
				return;

			if (ReportDeliveryDefinition.TargetType == TargetType.Inherit)
			{
				TargetType savedTarget;
				if (!_lastSelectedTargetTypes.TryGetValue(ReportDeliveryDefinition.Id, out savedTarget))
				{
					savedTarget = TargetType.Printer; //default when there is no stored target
				}

				ReportDeliveryDefinition.TargetType = savedTarget;
			}
			else
			{
				_lastSelectedTargetTypes[ReportDeliveryDefinition.Id] = ReportDeliveryDefinition.TargetType;
				ReportDeliveryDefinition.TargetType = TargetType.Inherit;
			}

			// Visibility is recomputed before the pending check, so the view shows the new target
			// before Apply becomes available.
			SetShowDisplayTextOrEmailDetails();
			RequestInvalidateRequery("ReportDeliveryDefinition");
		}

		#endregion

		#region Commands

		#region DeliveryTargetChanged command

		/// <summary>
		/// Has no CanExecute override, so enabling follows BaseCommand.
		/// </summary>
		internal class DeliveryTargetChangedCmd : BaseCommand<DeliveryTargetUserControlViewModel>
		{
			public DeliveryTargetChangedCmd(DeliveryTargetUserControlViewModel viewModel)
				: base(viewModel)
			{ }

			public override void Execute(object parameter)
			{
				// Make sure the delivery target is not clobbered

				if (ViewModel.ReportDeliveryDefinition != null)
				{
					// An inheriting copy takes its inherited fields from the scheme's applied
					// OverriddenDeliveryDefinition, not from the scheme edit copy; a concrete
					// target instead has its inherited file fields reset from the report's applied
					// definition.
					if (ViewModel.ReportDeliveryDefinition.TargetType == TargetType.Inherit)
					{
						DeliveryDefinitionBC.CopyInheritedDeliveryTargetFields(ViewModel.ActiveOutputScheme.OverriddenDeliveryDefinition, ViewModel.ReportDeliveryDefinition);
					}
					else
					{
						DeliveryDefinitionBC.ResetInheritedFileDeliveryTargetFields(ViewModel.ActiveOutputReport.OverriddenDeliveryDefinition, ViewModel.ReportDeliveryDefinition);
					}
				}

				ViewModel.SetShowDisplayTextOrEmailDetails();
				ViewModel.RequestInvalidateRequery("ReportDeliveryDefinition");
			}

		}

		#endregion

		#region LanguageChanged command

		/// <summary>
		/// Enabled per tag only when the matching copy exists and NeedsLocalization; executing only
		/// refreshes the pending flag and raises a change for "CurrentClonedDeliveryDefinition".
		/// </summary>
		internal class LanguageChangedCmd : BaseCommand<DeliveryTargetUserControlViewModel>
		{
			public LanguageChangedCmd(DeliveryTargetUserControlViewModel viewModel)
				: base(viewModel)
			{ }

			public override bool CanExecute(object parameter)
			{
				string tag = parameter as string;

				if (tag == ViewModel.ReportTag)
				{
					return (ViewModel.ReportDeliveryDefinition != null && ViewModel.ReportDeliveryDefinition.NeedsLocalization);
				}
				else if (tag == ViewModel.SchemeTag)
				{
					return (ViewModel.SchemeDeliveryDefinition != null && ViewModel.SchemeDeliveryDefinition.NeedsLocalization);
				}

				return false;
			}

			public override void Execute(object parameter)
			{
				ViewModel.RequestInvalidateRequery("CurrentClonedDeliveryDefinition");
			}
		}

		#endregion

		#region UnitChanged command

		/// <summary>
		/// Same pattern as LanguageChangedCmd, gated by NeedsUnits.
		/// </summary>
		internal class UnitChangedCmd : BaseCommand<DeliveryTargetUserControlViewModel>
		{
			public UnitChangedCmd(DeliveryTargetUserControlViewModel viewModel)
				: base(viewModel)
			{ }

			public override bool CanExecute(object parameter)
			{
				string tag = parameter as string;

				if (tag == ViewModel.ReportTag)
				{
					return (ViewModel.ReportDeliveryDefinition != null && ViewModel.ReportDeliveryDefinition.NeedsUnits);
				}
				else if (tag == ViewModel.SchemeTag)
				{
					return (ViewModel.SchemeDeliveryDefinition != null && ViewModel.SchemeDeliveryDefinition.NeedsUnits);
				}

				return false;
			}

			public override void Execute(object parameter)
			{
				ViewModel.RequestInvalidateRequery("CurrentClonedDeliveryDefinition");
			}
		}

		#endregion

		#region Apply command

		internal class ApplyCmd : BaseCommand<DeliveryTargetUserControlViewModel>
		{
			public ApplyCmd(DeliveryTargetUserControlViewModel viewModel)
				: base(viewModel)
			{ }

			/// <summary>
			/// Disabled while the owner is busy; otherwise enabled only when the chosen copy's
			/// target differs from the applied overridden definition.
			/// </summary>
			public override bool CanExecute(object parameter)
			{
				if (ViewModel.ViewerMainViewModel.IsInProcessBusy)
					return false; //not allowed while threads are running!

				string tag = parameter as string;

				if (tag == ViewModel.ReportTag)
				{
					if (ViewModel.ActiveOutputReport != null)
					{
						bool haveOverridesChanged = !DeliveryDefinitionBC.DoTargetsMatch(ViewModel.ActiveOutputReport.OverriddenDeliveryDefinition, ViewModel.ReportDeliveryDefinition);
						return haveOverridesChanged;
					}
				}
				else if (tag == ViewModel.SchemeTag)
				{
					if (ViewModel.ActiveOutputScheme != null)
					{
						bool schemeTargetChanged = !DeliveryDefinitionBC.DoTargetsMatch(ViewModel.ActiveOutputScheme.OverriddenDeliveryDefinition, ViewModel.SchemeDeliveryDefinition);
						return schemeTargetChanged;
					}
				}

				return false;
			}

			/// <summary>
			/// The requested parameters are taken before anything is applied, so
			/// HaveParametersBeenAdded can compare the state before and after.
			/// </summary>
			public override void Execute(object parameter)
			{
				ViewerMainViewModel viewerMainViewModel = ViewModel.ViewerMainViewModel;
				OutputScheme currentScheme = viewerMainViewModel.CurrentPreviewScheme;

				// Previous Parameters
				IReadOnlyList<OutputReport> usedOutputReports = viewerMainViewModel.ContextSelectionManager.CurrentUsedOutputReports;
				MultiMap<Guid, ReportParameter> origParamDict = OutputContextHelper.GetRequestedParameters(currentScheme, usedOutputReports);

				string tag = parameter as string;
				if (tag == ViewModel.ReportTag)
				{
					// A copy that fails validation is not written back and its broken rules stay
					// in Errors; the parameter check after both branches still runs.
					if (ViewModel.CheckDeliveryDefinition(ViewModel.ReportDeliveryDefinition))
					{
						// Written to the owner's CurrentOutputReport, and the email delivery data
						// is then copied into the parameter context and NeedsParameters is
						// recomputed for the scheme.
						viewerMainViewModel.CurrentOutputReport.ReplaceOverriddenDeliveryDefinition(ViewModel.ReportDeliveryDefinition);
						OutputContextHelper.CopyEmailDeliveryDataToParameters(currentScheme, viewerMainViewModel.CurrentParameterOutputContext);
						currentScheme.DeliveryDefinition.NeedsParameters = OutputContextHelper.HasInputParameter(currentScheme);

						ViewModel.RequestInvalidateRequery("ReportDeliveryDefinition");
						viewerMainViewModel.SetCurrentView(ViewerMainViewModel.PreviewCurrentForm);

						if (viewerMainViewModel.CurrentOutputReport != null)
						{
							// A fresh clone of what was applied becomes the edit copy, so the copy
							// and the overridden definition match and Apply turns off again.
							ViewModel.ReportDeliveryDefinition = (DeliveryDefinition)viewerMainViewModel.CurrentOutputReport.OverriddenDeliveryDefinition.Clone();
						}
					}
				}
				else if (tag == ViewModel.SchemeTag)
				{
					if (ViewModel.CheckDeliveryDefinition(ViewModel.SchemeDeliveryDefinition))
					{
						currentScheme.ReplaceOverriddenDeliveryDefinition(ViewModel.SchemeDeliveryDefinition);
						OutputContextHelper.CopyEmailDeliveryDataToParameters(currentScheme, viewerMainViewModel.CurrentParameterOutputContext);
						currentScheme.DeliveryDefinition.NeedsParameters = OutputContextHelper.HasInputParameter(currentScheme);

						ViewModel.RequestInvalidateRequery("SchemeDeliveryDefinition");
						viewerMainViewModel.SetCurrentView(ViewerMainViewModel.PreviewCurrentForm);

						ViewModel.SchemeDeliveryDefinition = (DeliveryDefinition)currentScheme.OverriddenDeliveryDefinition.Clone();
					}
				}

				bool inputParametersApplied; bool outputParametersApplied;
				// Only when some delivery target type in the scheme is overridden and applying
				// added parameters does the parameter context need work.
				if (OutputSchemeBC.AreAnyDeliveryTargetTypesOverriden(currentScheme))
				{
					if (OutputContextHelper.HaveParametersBeenAdded(currentScheme, usedOutputReports, viewerMainViewModel.CurrentParameterOutputContext, origParamDict, out inputParametersApplied, out outputParametersApplied))
					{
						// Newly added input parameters are prompted for; only when that prompt
						// succeeds are the parameters copied back into the delivery data and the
						// resolved flags cleared with the current selection ignored.
						if (inputParametersApplied)
						{
							// Prompt for the parameters added now or remove any source references until the parameters applied and reeval otherwise it will lose the source reference
							if (viewerMainViewModel.ContextSelectionManager.ProcessPreviewInputParameter())
							{
								OutputContextHelper.CopyEmailParametersToDeliveryData(currentScheme, viewerMainViewModel.CurrentParameterOutputContext);
								viewerMainViewModel.ContextSelectionManager.ClearParameterContextResolvedFlags(ignoreCurrentSelection: true);
								viewerMainViewModel.SetCurrentView(ViewerMainViewModel.PreviewCurrentForm);
							}
						}
						else
						{
							// Added parameters that are not input parameters only clear the
							// resolved flags, keeping the current selection.
							viewerMainViewModel.ContextSelectionManager.ClearParameterContextResolvedFlags(ignoreCurrentSelection: false);
						}
					}
				}
			}
		}

		#endregion

		#region Reset command

		internal class ResetCmd : BaseCommand<DeliveryTargetUserControlViewModel>
		{
			public ResetCmd(DeliveryTargetUserControlViewModel viewModel)
				: base(viewModel)
			{ }

			/// <summary>
			/// Enabled when the applied override differs from the base DeliveryDefinition of the
			/// owner's current report or scheme, whatever the edit copy holds; disabled while busy.
			/// </summary>
			public override bool CanExecute(object parameter)
			{
				if (ViewModel.ViewerMainViewModel.IsInProcessBusy)
					return false; //not allowed while threads are running!

				string tag = parameter as string;

				if (tag == ViewModel.ReportTag)
				{
					if (ViewModel.ViewerMainViewModel.CurrentOutputReport != null)
					{
						return !DeliveryDefinitionBC.DoTargetsMatch(ViewModel.ViewerMainViewModel.CurrentOutputReport.OverriddenDeliveryDefinition, ViewModel.ViewerMainViewModel.CurrentOutputReport.DeliveryDefinition);
					}
				}
				else if (tag == ViewModel.SchemeTag)
				{
					if (ViewModel.ViewerMainViewModel.CurrentPreviewScheme != null)
					{
						return !DeliveryDefinitionBC.DoTargetsMatch(ViewModel.ViewerMainViewModel.CurrentPreviewScheme.OverriddenDeliveryDefinition, ViewModel.ViewerMainViewModel.CurrentPreviewScheme.DeliveryDefinition);
					}
				}

				return false;
			}

			/// <summary>
			/// Re-initializes the override on the live object, reloads the edit copy from it,
			/// rebuilds its display text, syncs email data to parameters and shows the preview
			/// again.
			/// </summary>
			public override void Execute(object parameter)
			{
				ViewerMainViewModel viewerMainViewModel = ViewModel.ViewerMainViewModel;
				OutputScheme currentScheme = viewerMainViewModel.CurrentPreviewScheme;

				string tag = parameter as string;
				if (tag == ViewModel.ReportTag)
				{
					viewerMainViewModel.CurrentOutputReport.InitializeOverridenDeliveryDefinition();
					ViewModel.ReportDeliveryDefinition = viewerMainViewModel.CurrentOutputReport.OverriddenDeliveryDefinition.Clone() as DeliveryDefinition;

					// Example: if the reset copy is Inherit, forReport is false and the display
					// text is built from the scheme's id and copy, then stored on the report copy.
					bool forReport = (ViewModel.ReportDeliveryDefinition.TargetType != TargetType.Inherit);
					ViewModel.ReportDeliveryDefinition.DisplayText = ViewModel.GetDeliveryDefinitionDisplayText(forReport);

					OutputContextHelper.CopyEmailDeliveryDataToParameters(currentScheme, viewerMainViewModel.CurrentParameterOutputContext);
					currentScheme.DeliveryDefinition.NeedsParameters = OutputContextHelper.HasInputParameter(currentScheme);
					ViewModel.ViewerMainViewModel.SetCurrentView(ViewerMainViewModel.PreviewCurrentForm);
				}
				else if (tag == ViewModel.SchemeTag)
				{
					currentScheme.InitializeOverridenDeliveryDefinition();
					ViewModel.SchemeDeliveryDefinition = currentScheme.OverriddenDeliveryDefinition.Clone() as DeliveryDefinition;
					ViewModel.SchemeDeliveryDefinition.DisplayText = ViewModel.GetDeliveryDefinitionDisplayText(false);

					OutputContextHelper.CopyEmailDeliveryDataToParameters(currentScheme, viewerMainViewModel.CurrentParameterOutputContext);
					currentScheme.DeliveryDefinition.NeedsParameters = OutputContextHelper.HasInputParameter(currentScheme);
					ViewModel.ViewerMainViewModel.SetCurrentView(ViewerMainViewModel.PreviewCurrentForm);
				}
			}
		}
    
		#endregion

		#region Configure command

		private class ConfigureCmd : BaseCommand<DeliveryTargetUserControlViewModel>
		{
			public ConfigureCmd(DeliveryTargetUserControlViewModel viewModel)
				: base(viewModel)
			{ }

			/// <summary>
			/// For Report, disabled only while the copy inherits; any other tag is always enabled.
			/// </summary>
			public override bool CanExecute(object parameter)
			{
				bool canConfigure = false;

				string tag = parameter as string;

				if (tag == ViewModel.ReportTag)
				{
					canConfigure = (ViewModel.ReportDeliveryDefinition == null || ViewModel.ReportDeliveryDefinition.TargetType != TargetType.Inherit);
				}
				else
				{
					canConfigure = true;
				}
				return canConfigure;
			}

			/// <summary>
			/// The dialog edits a clone of the edit copy, so cancelling leaves the copy untouched.
			/// </summary>
			public override void Execute(object parameter)
			{
				DeliveryDefinition clonedOfDeliveryDefinition;
				ReportDefinition reportDefinition; // Target or single one
				IList<ReportDefinition> parentReportDefinitions; // Parents or all
				bool forScheme = false;

				string tag = parameter as string;
				// A Report tag with a null copy falls through to the Scheme test and, failing
				// that, returns without opening the dialog.
				if (tag == ViewModel.ReportTag && ViewModel.ReportDeliveryDefinition != null)
				{
					clonedOfDeliveryDefinition = ViewModel.ReportDeliveryDefinition.Clone() as DeliveryDefinition;
					// The dialog is given the scheme's actual type instead of Inherit.
					if (clonedOfDeliveryDefinition.TargetType == TargetType.Inherit)
					{
						clonedOfDeliveryDefinition.TargetType = ViewModel.SchemeDeliveryDefinition.TargetType;
					}
					// For a report the one report definition serves as both the target and the
					// only parent.
					reportDefinition = ViewModel.ActiveOutputReport.ReportDefinition;
					parentReportDefinitions = new ReportDefinition[] { reportDefinition };
				}
				else if (tag == ViewModel.SchemeTag)
				{
					clonedOfDeliveryDefinition = ViewModel.SchemeDeliveryDefinition.Clone() as DeliveryDefinition;
					forScheme = true;
					// For the scheme the first report definition is the target and every report
					// definition in the scheme is a parent.
					reportDefinition = OutputSchemeBC.GetFirstReportDefinition(ViewModel.ActiveOutputScheme, ViewModel.ActiveOutputReport);
					parentReportDefinitions = ConfigureDeliveryHelper.GetReportDefinitionsInScheme(ViewModel.ActiveOutputScheme);
				}
				else
				{
					return; 
				}

				ConfigureDeliveryDefinitionViewModel.ConfigurationType configurationType = (forScheme)
					                                                                      ? ConfigureDeliveryDefinitionViewModel.ConfigurationType.SchemeDeliveryTarget
					                                                                      : ConfigureDeliveryDefinitionViewModel.ConfigurationType.ReportDeliveryDefinition;

				// Reset Scheme Data is disabled by default, so only General needs to be checked here.
				bool showResetSchemeData = (ViewModel.ViewerMainViewModel.GeneralEnabled && configurationType != ConfigureDeliveryDefinitionViewModel.ConfigurationType.SchemeDeliveryTarget);
				// Reset Scheme Data is offered only when General is enabled and only for a report
				// configuration.
				bool ok = ConfigureDeliveryHelper.ConfigureDeliveryDefinition(clonedOfDeliveryDefinition, configurationType, reportDefinition,
					parentReportDefinitions, false, showResetSchemeData);

				bool targetTypeChanged = false;

				if (ok)
				{
						if (tag == ViewModel.ReportTag)
						{
							// The old copy is compared with the confirmed clone before it is
							// replaced. Example: a copy that was Inherit with a Printer scheme
							// yields a clone of type Printer, so the types differ and visibility
							// is recomputed.
							targetTypeChanged = (ViewModel.ReportDeliveryDefinition.TargetType != clonedOfDeliveryDefinition.TargetType);
							ViewModel.ReportDeliveryDefinition = clonedOfDeliveryDefinition;
						}
						else if (tag == ViewModel.SchemeTag)
						{
							targetTypeChanged = (ViewModel.SchemeDeliveryDefinition.TargetType != clonedOfDeliveryDefinition.TargetType);
							ViewModel.SchemeDeliveryDefinition = clonedOfDeliveryDefinition;
						}

						// Display text is worked out from the new edit copy, after it has
						// replaced the old one.
						clonedOfDeliveryDefinition.DisplayText = ViewModel.GetDeliveryDefinitionDisplayText(!forScheme);

						if (targetTypeChanged)
						{
							ViewModel.SetShowDisplayTextOrEmailDetails();
						}

						// The field change and pending check run first; then, when Apply is
						// allowed for this tag, the confirmed change is applied at once.
						ViewModel.ProcessFieldChange(tag);

						if (ViewModel.ApplyCommand.CanExecute(tag))
						{
							ViewModel.ApplyCommand.Execute(tag);
						}
				}
			}
		}

		#endregion

		#region EditableField commands

		private class EditDeliveryFieldCommand : BaseCommand<DeliveryTargetUserControlViewModel>
		{
			public EditDeliveryFieldCommand(DeliveryTargetUserControlViewModel viewModel)
				: base(viewModel)
			{ }

			/// <summary>
			/// Disabled only for the Report tag while the report copy inherits; Scheme, any other
			/// tag and a null report copy leave it enabled.
			/// </summary>
			public override bool CanExecute(object parameter)
			{
				return (parameter as string != ViewModel.ReportTag || ViewModel.ReportDeliveryDefinition == null || ViewModel.ReportDeliveryDefinition.TargetType != TargetType.Inherit);
			}

			public override void Execute(object parameter)
			{
				ViewModel.ProcessFieldChange(parameter as string);
			}
		}

		private class EditSubjectCmd : EditDeliveryFieldCommand
		{
			public EditSubjectCmd(DeliveryTargetUserControlViewModel viewModel)
				: base(viewModel)
			{ }

			/// <summary>
			/// Subject editing follows EmailAllowSubjectEdit, where an unset value counts as false;
			/// an inheriting report copy or a null copy disables it. Execute is inherited.
			/// </summary>
			public override bool CanExecute(object parameter)
			{
				string tag = parameter as string;

				if (tag == ViewModel.ReportTag)
				{
					DeliveryDefinition deliveryDefinition = ViewModel.ReportDeliveryDefinition;
					if (deliveryDefinition != null && deliveryDefinition.TargetType != TargetType.Inherit)
					{
						return deliveryDefinition.EmailAllowSubjectEdit.HasValue ? deliveryDefinition.EmailAllowSubjectEdit.Value : false;
					}
				}
				else if (tag == ViewModel.SchemeTag)
				{
					DeliveryDefinition deliveryDefinition = ViewModel.SchemeDeliveryDefinition;
					if (deliveryDefinition != null)
					{
						return deliveryDefinition.EmailAllowSubjectEdit.HasValue ? deliveryDefinition.EmailAllowSubjectEdit.Value : false;
					}
				}

				return false;
			}
		}

		private class EditBodyCmd : EditDeliveryFieldCommand
		{
			public EditBodyCmd(DeliveryTargetUserControlViewModel viewModel)
				: base(viewModel)
			{ }

			/// <summary>
			/// Same rule as EditSubjectCmd, using EmailAllowBodyEdit.
			/// </summary>
			public override bool CanExecute(object parameter)
			{
				string tag = parameter as string;

				if (tag == ViewModel.ReportTag)
				{
					DeliveryDefinition deliveryDefinition = ViewModel.ReportDeliveryDefinition;
					if (deliveryDefinition != null && deliveryDefinition.TargetType != TargetType.Inherit)
					{
						return deliveryDefinition.EmailAllowBodyEdit.HasValue ? ViewModel.ReportDeliveryDefinition.EmailAllowBodyEdit.Value : false;
					}
				}
				else if (tag == ViewModel.SchemeTag)
				{
					DeliveryDefinition deliveryDefinition = ViewModel.SchemeDeliveryDefinition;
					if (deliveryDefinition != null)
					{
						return deliveryDefinition.EmailAllowBodyEdit.HasValue ? deliveryDefinition.EmailAllowBodyEdit.Value : false;
					}
				}

				return false;
			}
		}
		#endregion
    #endregion
  }
}
