/*
 * Drives a window where the user picks reports or output schemes to preview, summarise or process,
 * or edits a selected report's settings. The constructor builds and sorts the report and scheme
 * category lists and resolves any initial category ids from the settings it is given. It then
 * passes both lists to a ReportingItemSelectionUCViewModel, which holds the actual selection. A
 * handler on that child tracks whether schemes or reports are shown, which decides the preview
 * kind, what SelectedSchemesList returns and whether editing settings is offered. The open and
 * process commands record the chosen action in ViewWhat and close with true, for the caller to
 * read afterwards.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Ink;
using System.Windows.Input;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Rules;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Instructions;
using LormeNix.Reporting.BusinessManagers.Locking;
using LormeNix.Reporting.BusinessManagers.MallardHelpers;
using LormeNix.Reporting.BusinessManagers.Nominations;
using LormeNix.Reporting.BusinessManagers.Reports;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Instructions;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Designer;
using System.Windows;
using LormeNix.Reporting.ViewModel.Common;
using LormeNix.Reporting.BusinessEntities.ProcessingInstructions;

namespace LormeNix.Reporting.ViewModel.Viewer
{
	public class ViewerOpenWindowViewModel : BaseViewModel
	{
		#region Private Data Members

		/// <summary>
		/// This is kept in step by OnReportingItemsSelectionPropertyChanged and is true when the
		/// child is not displaying its first type, reports. It starts as false.
		/// </summary>
		private bool _isSchemeSelection;

		private List<LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemCategoryDescriptor> _schemeCategories;
		private List<LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemCategoryDescriptor> _reportCategories;

		/// <summary>
		/// This caches, per report id, whether the report has settings, so the check in
		/// CanExecuteEditSettings runs at most once per report for this window.
		/// </summary>
		private Dictionary<Guid, bool> _hasSettings = new Dictionary<Guid, bool>();
		private ViewWhat _viewWhat;
		private ReportingItemSelectionUCViewModel _reportingItemsSelectionViewModel;

		/// <summary>
		/// This is null when no initial settings were given; otherwise it tells whether the initial
		/// type was Report.
		/// </summary>
		private bool? _isInitialReportSelected;
		/// <summary>
		/// This stays null unless the initial settings carried category ids.
		/// </summary>
		private List<LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemCategoryDescriptor> _initialItemCategories;

		#endregion // Private Data Members

		#region Accessors

		public List<LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemCategoryDescriptor> InitialItemCategories
		{
			get
			{
				return _initialItemCategories;
			}
		}

		public bool? IsInitialReportSelected
		{
			get
			{
				return _isInitialReportSelected;
			}
		}

		public ReportingItemSelectionUCViewModel ReportingItemsSelectionViewModel
		{
			get
			{
				return _reportingItemsSelectionViewModel;
			}
		}

		public ViewWhat ViewWhat
		{
			get { return _viewWhat; }
			set
			{
				if (_viewWhat != value)
				{
					_viewWhat = value;
					OnPropertyChanged("ViewWhat");
				}
			}
		}


		public bool IsSchemeSelection
		{
			get { return _isSchemeSelection; }
		}

		public LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemDescriptor SelectedReportingItem
		{
			get { return _reportingItemsSelectionViewModel.SelectedReportingItem; }
		}

		/// <summary>
		/// A null list and an empty list both count as nothing selected. This gates the open,
		/// process and edit-settings commands.
		/// </summary>
		public bool HasReportingItemsSelected
		{
			get
			{
				IList<LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemDescriptor> items = _reportingItemsSelectionViewModel.SelectedReportingItems;
				return (items != null && items.Count > 0);
			}
		}

		#endregion // Accessors

		#region Commands
		public ICommand EditSettingsCommand
		{
			get;
			private set;
		}

		public ICommand OpenCommand
		{
			get;
			private set;
		}

		public ICommand ProcessCommand
		{
			get;
			private set;
		}

		#endregion

		#region Constructors / Destructors

		/// <summary>
		/// Reports are passed as the child's first type and schemes as its second, so
		/// allowMultiSchemeSelection applies to schemes.
		/// </summary>
		public ViewerOpenWindowViewModel(bool allowMultiSchemeSelection, IOpenWindowSettings initialSettings)
		{
			_schemeCategories = LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemCategoryDescriptor.BuildSchemeCategoryList();
			_reportCategories = LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemCategoryDescriptor.BuildReportCategoryList();
			_schemeCategories.Sort(LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemCategoryDescriptor.CompareCategoryBySequence);
			_reportCategories.Sort(LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemCategoryDescriptor.CompareCategoryBySequence);

            if (initialSettings != null)
			{
				_isInitialReportSelected = initialSettings.ReportingTypeSelection == ReportingItemType.Report;

				// The initial ids are looked up only in the category list of the initially chosen
				// type.
				List<LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemCategoryDescriptor> categories = (initialSettings.ReportingTypeSelection == ReportingItemType.Report ? _reportCategories : _schemeCategories);
				if (initialSettings.SelectedCategoryIds != null)
				{
					_initialItemCategories = new List<LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemCategoryDescriptor>();
					// The result follows the order of the ids. An id with no matching category is
					// skipped, and a repeated id adds its category twice.
					foreach (Guid categoryId in initialSettings.SelectedCategoryIds)
					{
						foreach (LormeNix.Reporting.BusinessManagers.Helpers.ReportingItemCategoryDescriptor itemCategory in categories)
						{
							if (itemCategory.Category.Id == categoryId)
							{
								_initialItemCategories.Add(itemCategory);
								break;
							}
						}
					}
				}
			}

			_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel(ReportingItemType.Report, ReportingItemType.Scheme, _reportCategories, _schemeCategories);
			_reportingItemsSelectionViewModel.FusionInjectionIdentity = "ViewerOpen";
			_reportingItemsSelectionViewModel.AllowSecondTypeMultiSelection = allowMultiSchemeSelection;
			_reportingItemsSelectionViewModel.ShowCategoryImage = ReportViewerSettings.Instance.ShowCategoryImageInSelections;
			// Without this subscription, _isSchemeSelection would never leave its initial false
			// value.
			_reportingItemsSelectionViewModel.PropertyChanged += new PropertyChangedEventHandler(OnReportingItemsSelectionPropertyChanged);

			EditSettingsCommand = new DelegateCommand(OnEditSettings, CanExecuteEditSettings);
			OpenCommand = new DelegateCommand(OnOpen, CanExecuteOpen);
			ProcessCommand = new DelegateCommand(OnProcess, CanExecuteProcessing);
        }

		#endregion // Constructors

		/// <summary>
		/// This returns an empty list when reports are shown or nothing is selected. Otherwise it
		/// returns one scheme per selected item, in selection order; for example, two selected
		/// schemes give a list of two.
		/// </summary>
		public List<OutputScheme> SelectedSchemesList()
		{
			List<OutputScheme> schemeList;
			IList<ReportingItemDescriptor> selectedItems = _reportingItemsSelectionViewModel.SelectedReportingItems;
			if ((selectedItems != null) && _isSchemeSelection)
			{
				schemeList = new List<OutputScheme>(selectedItems.Count);
				foreach (ReportingItemDescriptor reportingItemDef in selectedItems)
				{
					schemeList.Add(reportingItemDef.Scheme);
				}
			}
			else
			{
				schemeList = new List<OutputScheme>();
			}
			return schemeList;
		}

		/// <summary>
		/// The child view model is cleaned up before the base class closes the window.
		/// </summary>
		public override void Close(bool closeResult)
		{
			_reportingItemsSelectionViewModel.Cleanup();
			base.Close(closeResult);
		}

		#region Event handlers

        private void OnReportingItemsSelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of IsDisplayingFirstType matters here; other property changes of the
            // child are ignored.
            if (e.PropertyName == nameof(ReportingItemSelectionUCViewModel.IsDisplayingFirstType))
            {
                _isSchemeSelection = !_reportingItemsSelectionViewModel.IsDisplayingFirstType;
				OnPropertyChanged("IsSchemeSelection");
            }
        }

        #endregion

		#region Command implementations
		/// <summary>
		/// This is offered only for a selected report and returns that report's cached answer. On
		/// the first query for a report id, HasReportSettings is called under a wait cursor and the
		/// result is stored.
		/// </summary>
		private bool CanExecuteEditSettings(Object parameter)
		{
			if (!_isSchemeSelection && HasReportingItemsSelected)
			{
				ReportingItemDescriptor itemDescriptor = _reportingItemsSelectionViewModel.SelectedReportingItem;
				if (itemDescriptor != null)
				{
					ReportDefinition report = itemDescriptor.Report;
					if (report != null)
					{
						bool hasSettings;
						if (!_hasSettings.TryGetValue(report.Id, out hasSettings))
						{
							Cursor cur = System.Windows.Input.Mouse.OverrideCursor;
							System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
							try
							{
								hasSettings = LormeNix.Reporting.Helper.ReportEngine.ReportEngineHelper.HasReportSettings(report);
								_hasSettings.Add(report.Id, hasSettings);
							}
							finally
							{
								// The previous cursor is restored even if the check throws, and in
								// that case nothing is cached.
								System.Windows.Input.Mouse.OverrideCursor = cur;
							}
						}
						return hasSettings;
					}
				}
			}
			return false;
		}

		private void OnEditSettings(Object parameter)
		{
			// We are assumed to be editing the currently selected report being display so release anything loaded
			_reportingItemsSelectionViewModel.RealiseReportTemplates();

			ReportingItemDescriptor itemDescriptor = _reportingItemsSelectionViewModel.SelectedReportingItem;
			if (itemDescriptor != null && itemDescriptor.Report != null)
			{
				// Get the user details
				Guid userId = LoggedInUserHelper.UserId;
				bool isEnterprise = SecurityContext.Instance.IsLormeNixUser;

				// The report definition is loaded so that the settings for the user's owner types
				// can be gathered into the dialog's view model.
				ReportDefn reportDefn = LormeNix.Reporting.Helper.ReportEngine.ReportEngineHelper.LoadReportDefinition(itemDescriptor.Report);
				ReportingSettingsOwnerType[] ownerTypes = ReportingSettingsManagerBC.GetOwnerTypesRange(ReportingSettingsOwnerType.User, true, isEnterprise);
				ReportDefinitionSettingsViewModel settingsViewModel = new ReportDefinitionSettingsViewModel(
																			ReportDefinitionSettingsHelper.GetSettings(
																				userId,
																				itemDescriptor.Report,
																				reportDefn,
																				ownerTypes),
																			reportDefn,
																			false);

				settingsViewModel.SelectedOwnerType = ReportingSettingsOwnerType.User;

				bool? editResult = new ReportDefinitionSettingsWindow(ReportDefinitionSettingsWindow.HelpContextKey.ViewerOpen)
				{
					DataContext = settingsViewModel
				}.ShowDialog();

				// Settings are saved only when the dialog returns true. A cancelled or closed
				// dialog discards the edits.
				if (editResult == true)
				{
					var brokenRules = ReportDefinitionSettingsHelper.SaveChanges(itemDescriptor.Report.Id, userId, BusinessEntities.Settings.SettingsTargetType.ReportDefinition, settingsViewModel.SettingsByOwner);
					// Save failures come back as broken rules and are shown in an error dialog
					// instead of being thrown.
					if (brokenRules != null && brokenRules.Count > 0)
					{
						string errorMsg = ReportingResourceHelper.GetResourceString("ReportingSettings_ErrorsUpdatingTitle");
						BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, errorMsg);
					}
				}
			}
		}

		private bool CanExecuteOpen(object parameter)
		{
			return HasReportingItemsSelected;
		}

		/// <summary>
		/// The command parameter selects the action. "Preview" sets PreviewScheme or PreviewReport
		/// according to the shown type, and "SummaryView" sets SummaryView. Any other non-empty
		/// string leaves ViewWhat unchanged but still closes with true. A null or empty parameter,
		/// or no selection, does nothing and the window stays open.
		/// </summary>
		private void OnOpen(Object parameter)
		{
			string paramString = parameter as string;
			if (!string.IsNullOrEmpty(paramString) && HasReportingItemsSelected)
			{
                // We are assumed to be viewing the currently selected report so release anything loaded
                _reportingItemsSelectionViewModel.RealiseReportTemplates();

                switch (paramString)
				{
					case "Preview":
						ViewWhat = (_isSchemeSelection ? ViewWhat.PreviewScheme : ViewWhat.PreviewReport);
						break;
					case "SummaryView":
						ViewWhat = ViewWhat.SummaryView;
						break;
					default:
						break;
				}
				Close(true);
			}
		}

		private bool CanExecuteProcessing(Object parameter)
		{
			return HasReportingItemsSelected;
		}

		/// <summary>
		/// When at least one item is selected, this records the process action and closes with
		/// true; otherwise it does nothing.
		/// </summary>
		private void OnProcess(Object parameter)
		{
			if (HasReportingItemsSelected)
			{
                // We are assumed to be viewing the currently selected report being display so release anything loaded
                _reportingItemsSelectionViewModel.RealiseReportTemplates();

                ViewWhat = ViewWhat.OpenProcessWindow;
				Close(true);
			}
		}

		#endregion

	}
}
