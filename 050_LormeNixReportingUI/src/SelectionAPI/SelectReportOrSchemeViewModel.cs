/*
 * Runs a dialog that lets the user pick a report, a scheme or either one, depending on the
 * SelectionType passed in. The constructor loads and sorts both category lists, builds a
 * ReportingItemSelectionUCViewModel for that mode, and subscribes to its PropertyChanged so that
 * command enablement follows the current selection. Select stores the chosen item's id and name,
 * then closes with true; Close cleans up the child view model and raises the close request. The
 * edit commands open the scheme configuration dialog on a clone of the selected scheme, or the
 * report settings dialog, with a per-report cache of whether settings exist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.ViewModel.Viewer;
using Prism.Commands;
using MessageBox = System.Windows.MessageBox;

namespace LormeNix.Reporting.UI.SelectionAPI; 

public class SelectReportOrSchemeViewModel : LormeNix.Foundation.UI.ViewModel.EmptyViewModel {

	public enum SelectionType {
		Both,
		Reports,
		Schemes,
	}

	private SelectionType _selectionMode;
	
	private bool _canManageSchemes;
	private bool _canManageReports;

	private List<ReportingItemCategoryDescriptor> _schemeCategories;
	private List<ReportingItemCategoryDescriptor> _reportCategories;

	private Guid _finalSelectedItemId;
	private string _finalSelectedItemName;

	/// <summary>
	/// Maps a report id to whether HasReportSettings found settings for it. CurrentItemHasSettings
	/// fills it lazily and overwrites an entry when the child view model reports that this report's
	/// settings changed.
	/// </summary>
	private Dictionary<Guid, bool> _hasSettings;
	
	private ReportingItemSelectionUCViewModel _reportingItemsSelectionViewModel;

	public SelectReportOrSchemeViewModel(SelectionType selectionMode) {
		_selectionMode = selectionMode;
		_canManageReports = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.ManageReports);
		_canManageSchemes = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.ManageSchemes);
		_hasSettings = new Dictionary<Guid, bool>();
		SelectCommand = new DelegateCommand<object>(ExecuteSelectItem, CanExecuteSelectItem);
		EditSchemeCommand = new DelegateCommand<object>(ExecuteEditScheme, CanExecuteEditScheme);
		EditReportSettingsCommand = new DelegateCommand<object>(ExecuteEditReportSettings, CanExecuteEditReportSettings);
		CloseCommand = new DelegateCommand<object>(Close);
		// Both lists are loaded in every mode, and they must exist before the child view model is
		// built because they are passed to it below.
		UpdateSchemeCategories();
		UpdateReportCategories();
		if (selectionMode == SelectionType.Reports) {
			_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel(firstType: ReportingItemType.Report, secondType: null, firstTypeCategories: _reportCategories, secondTypeCategories: null);
		}
		else if (selectionMode == SelectionType.Schemes) {
			_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel(firstType: ReportingItemType.Scheme, secondType: null, firstTypeCategories: _schemeCategories, secondTypeCategories: null);
		} else {
			// In Both mode reports are the first type and schemes the second, which is what
			// OnSelectionChanged relies on when it checks IsDisplayingFirstType.
			_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel(
				firstType: ReportingItemType.Report, 
				secondType: ReportingItemType.Scheme,
				firstTypeCategories: _reportCategories, 
				secondTypeCategories: _schemeCategories);
		}
		_reportingItemsSelectionViewModel.ShowCategoryImage = ReportViewerSettings.Instance.ShowCategoryImageInSelections;
		_reportingItemsSelectionViewModel.FusionInjectionIdentity = "NewUISelectReportOrScheme";
		// The commands are created above, so the handler can already raise their
		// CanExecuteChanged.
		_reportingItemsSelectionViewModel.PropertyChanged += OnSelectionChanged;
	}

	public SelectionType SelectionMode => _selectionMode;

	public string WindowTitle {
		get {
			if (_selectionMode == SelectionType.Reports) {
				return ReportingResourceHelper.GetResourceString("SelectReportOrScheme_Title_Report");
			}
			if (_selectionMode == SelectionType.Schemes) {
				return ReportingResourceHelper.GetResourceString("SelectReportOrScheme_Title_Scheme");
			}
			return ReportingResourceHelper.GetResourceString("SelectReportOrScheme_Title_ReportOrScheme");
		}
	}

	public Guid SelectedItemId {
		get => _finalSelectedItemId;
		private set => _finalSelectedItemId = value;
	}

	public string SelectedItemName {
		get => _finalSelectedItemName;
		private set => _finalSelectedItemName = value;
	}

	public ReportingItemSelectionUCViewModel ReportingItemsSelectionViewModel => _reportingItemsSelectionViewModel;

	/// <summary>
	/// OnSelectionChanged raises the change notification for this property whenever the selected
	/// item changes.
	/// </summary>
	public bool IsSchemeSelected => SelectedScheme != null;
	
	internal ReportDefinition SelectedReport => _reportingItemsSelectionViewModel.SelectedReportingItem?.Report;

	internal OutputScheme SelectedScheme => _reportingItemsSelectionViewModel.SelectedReportingItem?.Scheme;
	
	/// <summary>
	/// Returns false when no report is selected, which includes the case where a scheme is
	/// selected. Otherwise it recomputes when the child reports changed settings for this id, or
	/// reads the cache, querying the engine and adding an entry only on the first request for that
	/// report.
	/// </summary>
	public bool CurrentItemHasSettings {
		get {
			ReportDefinition selectedReport = _reportingItemsSelectionViewModel.SelectedReportingItem?.Report;
			if (selectedReport != null) {
				bool result;
				Guid reportId = selectedReport.Id;
				// A change reported by the child bypasses the cache, because the stored value may
				// be stale.
				if (_reportingItemsSelectionViewModel.HasReportSettingsChanged(reportId)) {
					result = HasReportSettings(selectedReport);
					_hasSettings[reportId] = result;
				}
				else if (!_hasSettings.TryGetValue(reportId, out result)) {
					result = HasReportSettings(selectedReport);
					_hasSettings.Add(reportId, result);
				}
				return result;
			}
			return false;
		}
	}

	public bool CanManageReports => _canManageReports;

	public bool CanManageSchemes => _canManageSchemes;

	public DelegateCommand<object> SelectCommand { get; private set; }

	public DelegateCommand<object> EditSchemeCommand { get; private set; }

	public DelegateCommand<object> EditReportSettingsCommand { get; private set; }

	public DelegateCommand<object> CloseCommand { get; private set; }

	private void UpdateReportCategories() {
		_reportCategories = ReportingItemCategoryDescriptor.BuildReportCategoryList();
		// The list is rebuilt from scratch on each call, and ConfigureScheme calls the scheme
		// version again after a successful edit.
		_reportCategories.Sort(ReportingItemCategoryDescriptor.CompareCategoryBySequence);
	}

	private void UpdateSchemeCategories() {
		_schemeCategories = ReportingItemCategoryDescriptor.BuildSchemeCategoryList();
		_schemeCategories.Sort(ReportingItemCategoryDescriptor.CompareCategoryBySequence);
	}
	
	private void OnSelectionChanged(object sender, PropertyChangedEventArgs e) {
		switch (e.PropertyName) {
			// In Both mode only the edit command for the type currently displayed is refreshed;
			// for example, while schemes are shown, only EditSchemeCommand re-evaluates.
			case nameof(ReportingItemSelectionUCViewModel.SelectedReportingItem):
				if (_selectionMode == SelectionType.Reports) {
					EditReportSettingsCommand.RaiseCanExecuteChanged();	
				}
				else if (_selectionMode == SelectionType.Schemes) {
					EditSchemeCommand.RaiseCanExecuteChanged();
				}
				else if (_reportingItemsSelectionViewModel.IsDisplayingFirstType) {
					EditReportSettingsCommand.RaiseCanExecuteChanged();
				}
				else {
					EditSchemeCommand.RaiseCanExecuteChanged();
				}
				SelectCommand.RaiseCanExecuteChanged();
				OnPropertyChanged(nameof(IsSchemeSelected));
				break;
			// This name is matched as a string literal. A settings change affects only the report
			// settings command.
			case "SelectedReportingItemSettings":
				EditReportSettingsCommand.RaiseCanExecuteChanged();
				break;
		}
	}
	
	private bool CanExecuteSelectItem(object parameter) {
		return _reportingItemsSelectionViewModel.SelectedReportingItem != null;
	}

	/// <summary>
	/// Reads SelectedReportingItem without a null check; CanExecuteSelectItem gates the command on
	/// a selection being present. Close(true) makes the dialog result true.
	/// </summary>
	private void ExecuteSelectItem(object parameter) {
		SelectedItemId = _reportingItemsSelectionViewModel.SelectedReportingItem.Id;
		SelectedItemName = _reportingItemsSelectionViewModel.SelectedReportingItem.Name;
		Close(true);
	}

	private bool CanExecuteEditScheme(object parameter) {
		return _reportingItemsSelectionViewModel.SelectedReportingItem?.Scheme != null;
	}

	/// <summary>
	/// Calls RealiseReportTemplates on the child first, then passes a clone of the selected scheme,
	/// not the selected instance itself, to ConfigureScheme in Edit mode.
	/// </summary>
	private void ExecuteEditScheme(object parameter) {
		_reportingItemsSelectionViewModel.RealiseReportTemplates();
		if (_reportingItemsSelectionViewModel.SelectedReportingItem.Scheme != null) {
			var clone = SelectedScheme.Clone() as OutputScheme;
			ConfigureScheme(clone, EditMode.Edit);
		}
	}

	private bool CanExecuteEditReportSettings(object parameter) {
		return CurrentItemHasSettings;
	}

	/// <summary>
	/// Loads the report definition, takes owner types starting from User (depending on whether the
	/// session is multi-user), gathers the settings per owner and opens the settings dialog with
	/// User preselected. Changes are saved only when the dialog returns true.
	/// </summary>
	private void ExecuteEditReportSettings(object parameter) {
		_reportingItemsSelectionViewModel.RealiseReportTemplates();
		ReportDefinition selectedReport = _reportingItemsSelectionViewModel.SelectedReportingItem.Report;
		// CurrentItemHasSettings normally answers from the cache here, so the engine is queried
		// again only if the child reports that the settings changed.
		if (selectedReport != null && CurrentItemHasSettings) {
			Guid userId = LoggedInUserHelper.UserId;
			bool multiUser = SecurityContext.Instance.IsLormeNixUser;
			var reportDefinition = ReportEngineHelper.LoadReportDefinition(selectedReport);
			ReportingSettingsOwnerType[] applicableOwnerTypes = ReportingSettingsManagerBC.GetOwnerTypesRange(ReportingSettingsOwnerType.User, true, multiUser);
			var settingsByOwner = ReportDefinitionSettingsHelper.GetSettings(userId, selectedReport, reportDefinition, applicableOwnerTypes);
			var viewModel = new ReportDefinitionSettingsViewModel(settingsByOwner, reportDefinition, false) { SelectedOwnerType = ReportingSettingsOwnerType.User };
			var settingsDialog = new ReportDefinitionSettingsWindow(ReportDefinitionSettingsWindow.HelpContextKey.SelectReport) { DataContext = viewModel };
			if (settingsDialog.ShowDialog().GetValueOrDefault()) {
				var validationResults = ReportDefinitionSettingsHelper.SaveChanges(selectedReport.Id, userId, SettingsTargetType.ReportDefinition, viewModel.SettingsByOwner);
				// A null or empty result means the save raised no broken rules; otherwise the
				// rules are shown under a localized caption.
				if (validationResults != null && validationResults.Count > 0) {
					string caption = ReportingResourceHelper.GetResourceString("ReportingSettings_ErrorsUpdatingTitle");
					BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(validationResults, caption);
				}
			}
		}
	}

	/// <summary>
	/// Callers reach this only through CurrentItemHasSettings, which caches the answer per report
	/// id.
	/// </summary>
	private bool HasReportSettings(ReportDefinition selectedReport) {
		// The previous override cursor is restored afterwards. The restore also runs when
		// HasReportSettings throws.
		Cursor oldCursor = Mouse.OverrideCursor;
		Mouse.OverrideCursor = Cursors.Wait;
		try {
			return ReportEngineHelper.HasReportSettings(selectedReport);
		}
		finally {
			Mouse.OverrideCursor = oldCursor;
		}
	}
	
	/// <summary>
	/// Does nothing for a null scheme. The scheme is refreshed under a wait cursor, and if that
	/// throws, the exception is processed, its message is shown and no dialog opens. After the user
	/// confirms, the scheme categories are rebuilt and handed back to the child together with the
	/// scheme's category id and scheme id.
	/// </summary>
	private void ConfigureScheme(OutputScheme scheme, EditMode mode) {
		if (scheme != null) {
			using (new WaitOverrideCursorHelper(WindowHelper.GetActiveWindow())) {
				try {
					SyncHelper.RefreshScheme(scheme);
				}
				catch (Exception e) {
					ExceptionHelper.Instance.ProcessException(e);
					MessageBox.Show(WindowHelper.GetActiveWindow(), e.Message, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				var dialogWindow = new OutputSchemeConfigurationWindow();
				var outputSchemeConfigurationViewModel = new OutputSchemeConfigurationViewModel(scheme, mode);
				// Pre-assigns categories only for a new scheme while a category filter is active
				// (ShowAll false). Descriptors without a SchemeCategory are skipped.
				if (mode == EditMode.AddNew && !_reportingItemsSelectionViewModel.ShowAll && _reportingItemsSelectionViewModel.SelectedCategoryDescriptors != null) {
					foreach (ReportingItemCategoryDescriptor categoryDesc in _reportingItemsSelectionViewModel.SelectedCategoryDescriptors) {
						var schemeCategory = categoryDesc.SchemeCategory;
						if (schemeCategory != null) {
							outputSchemeConfigurationViewModel.AddToCategory(schemeCategory);
						}
					}
				}
				dialogWindow.DataContext = outputSchemeConfigurationViewModel;
				// A null dialog result counts as a cancel.
				var dialogResult = dialogWindow.ShowDialog() ?? false;
				if (dialogResult) {
					// Stays Guid.Empty when the scheme belongs to no category.
					Guid currentCategoryId = Guid.Empty;
					var schemeCategory = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().GetCategoryByScheme(scheme);
					if (schemeCategory != null) {
						currentCategoryId = schemeCategory.Id;
					}
					UpdateSchemeCategories();
					_reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType(_schemeCategories, currentCategoryId, scheme.Id);
				}
			}
		}
	}

	private void Close(object parameter) {
		// Any parameter that is not a bool, including the null sent by CloseCommand without a
		// parameter, gives false. ExecuteSelectItem passes true. The child is cleaned up before
		// the close request is raised.
		bool? result = parameter as bool? ?? false; 
		_reportingItemsSelectionViewModel.Cleanup();
		OnRequestClose(result);
	}
}
