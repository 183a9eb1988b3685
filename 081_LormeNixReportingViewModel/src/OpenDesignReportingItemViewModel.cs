/*
 * A view model for a dialog that lists reports and/or report blocks by category and then opens,
 * exports, inserts as a subreport, compares or publishes the chosen ones. The constructor reads a
 * PersistFor mode, and one Set...Mode method builds the sorted category lists and creates the
 * ReportingItemSelectionUCViewModel, whose selection every command and most properties read.
 * Initial settings are matched against those lists, so the mode setup has to run first. Delete and
 * import commands rebuild a category list and push it back into the selection view model with the
 * ids of the categories selected at that moment. Closing always goes through Close, which cleans
 * up the selection view model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.ReportImageLibrary;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportImageLibrary;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.ViewModel.Common;
using LormeNix.Reporting.ViewModel.Viewer;
using DataLocation = LormeNix.Reporting.BusinessEntities.ImageLibrary.DataLocation;

using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;

namespace LormeNix.Reporting.ViewModel
{
	public class OpenDesignReportingItemViewModel : BaseViewModel
	{
		#region Private fields

		string _windowTitle;
		/// <summary>
		/// Set only by composer mode, and read by UpdateEnabledItems to drop reports that are not
		/// composed.
		/// </summary>
		bool _enableComposedReportsOnly;
		string _primaryActionButtonText;
		string _cancelButtonText;
		/// <summary>
		/// In designer mode the constructor seeds the No Category image into the shared image
		/// cache, and UpdateReportCategories adds the No Category entry.
		/// </summary>
		bool _isDesignerMode;
		/// <summary>
		/// Read once in the constructor; it lets the delete commands accept items that are not user
		/// defined.
		/// </summary>
		bool _isLormeNixUser;
		/// <summary>
		/// Replaced by a new list on every UpdateBlockCategories call, so the selection view model
		/// has to be handed the new list after each rebuild.
		/// </summary>
		List<ReportingItemCategoryDescriptor> _blockCategories;
		/// <summary>
		/// Replaced on every UpdateReportCategories call and then filtered by UpdateEnabledItems in
		/// composer mode.
		/// </summary>
		List<ReportingItemCategoryDescriptor> _reportCategories;
		/// <summary>
		/// Created by whichever Set...Mode method the constructor's switch picks; the properties
		/// and commands that read it assume one of those ran.
		/// </summary>
		ReportingItemSelectionUCViewModel _reportingItemsSelectionViewModel;

		Dictionary<Guid, bool> _hasSettings;

		/// <summary>
		/// One instance shared by all view models, built in the static constructor; each
		/// designer-mode rebuild wraps it in a new descriptor.
		/// </summary>
		static ReportDefinitionCategory _noCategory;

		/// <summary>
		/// Decides which Support... flags are true, which Set...Mode runs, and what the primary
		/// action does.
		/// </summary>
		PersistFor _usageMode;

		// Initial settings
		bool? _isInitialReportSelected;
		/// <summary>
		/// Null unless initial settings gave both category ids and a matching source list.
		/// </summary>
		List<ReportingItemCategoryDescriptor> _initialItemCategories;
		string _helpContext;

		#endregion

		#region public fields

		public string WindowTitle { 
			get {
				return _windowTitle;
			}
			set {
				if( _windowTitle != value ) {
					_windowTitle = value;
					OnPropertyChanged ("WindowTitle");
				}
			}
		}

		public string HelpContext {
			get {
				return _helpContext;
			}
			set {
				if( _helpContext != value ) {
					_helpContext = value;
					OnPropertyChanged( "HelpContext" );
				}
			}
		}

		public List<ReportingItemCategoryDescriptor> InitialItemCategories {
			get {
				return _initialItemCategories;
			}
		}

		public bool? IsInitialReportSelected {
			get {
				return _isInitialReportSelected;
			}
		}

		#region Selection type properties

		/// <summary>
		/// True for both export modes, whether blocks or reports.
		/// </summary>
		public bool IsExportWindow {
			get {
				return (_usageMode == PersistFor.ExportBlock) || (_usageMode == PersistFor.ExportReport);
			}
		}

		/// <summary>
		/// Block-only modes are block export and block comparison.
		/// </summary>
		public bool SupportOnlyBlockSelection {
			get {
				return _usageMode == PersistFor.ExportBlock || _usageMode == PersistFor.CompareBlock;
			}
		}

		/// <summary>
		/// Report-only modes; the composer, export, subreport, compare and publish setups each
		/// build only the report list.
		/// </summary>
		public bool SupportOnlyReportSelection {
			get {
				return (_usageMode == PersistFor.Composer) ||
				(_usageMode == PersistFor.ExportReport) ||
				(_usageMode == PersistFor.Subreport) ||
				(_usageMode == PersistFor.CompareReport) ||
				(_usageMode == PersistFor.PublishReport);
			}
		}

		/// <summary>
		/// Only designer mode gets both the report list and the block list.
		/// </summary>
		public bool SupportCompleteSelection {
			get {
				return _usageMode == PersistFor.Designer;
			}
		}

		#endregion
		public string PrimaryActionButtonText {
			get {
				return _primaryActionButtonText;
			}
			set {
				if( _primaryActionButtonText != value ) {
					_primaryActionButtonText = value;
					OnPropertyChanged( "PrimaryActionButtonText" );
				}
			}
		}

		public string CancelButtonText {
			get {
				return _cancelButtonText;
			}
			set {
				if( _cancelButtonText != value ) {
					_cancelButtonText = value;
					OnPropertyChanged( "CancelButtonText" );
				}
			}
		}

		public ReportingItemSelectionUCViewModel ReportingItemsSelectionViewModel {
			get {
				return _reportingItemsSelectionViewModel;
			}
		}

		/// <summary>
		/// Delegates to the selection view model, so it reflects whatever the view has selected
		/// now.
		/// </summary>
		public ReportingItemDescriptor SelectedReportingItem {
			get {
				return _reportingItemsSelectionViewModel.SelectedReportingItem;
			}
		}

		/// <summary>
		/// The first type is Report in every mode except ExportBlock and CompareBlock, where the
		/// selection view model is built with Block as its first type.
		/// </summary>
		public bool IsReportSelected {
			get {
				return _reportingItemsSelectionViewModel.IsDisplayingFirstType;
			}
		}

		/// <summary>
		/// A null or empty selection counts as nothing selected; CanExecuteCommand and both delete
		/// predicates rely on this.
		/// </summary>
		public bool HasReportingItemsSelected {
			get {
				IList<ReportingItemDescriptor> selectedItems = _reportingItemsSelectionViewModel.SelectedReportingItems;
				return (selectedItems != null) && (selectedItems.Count > 0);
			}
		}

		#endregion

		#region ICommand

		/// <summary>
		/// All commands are created at the end of the constructor; only the two import commands
		/// have no can-execute predicate.
		/// </summary>
		public ICommand PrimaryActionCommand {
			get;
			private set;
		}

		public ICommand OpenCommand {
			get;
			private set;
		}

		public ICommand DeleteReportCommand {
			get;
			private set;
		}

		public ICommand DeleteBlockCommand {
			get;
			private set;
		}

		public ICommand ImportReportCommand {
			get;
			private set;
		}

		public ICommand ImportBlockCommand {
			get;
			private set;
		}

		public ICommand ExportReportCommand {
			get;
			private set;
		}

		public ICommand ExportBlockCommand {
			get;
			private set;
		}

		#endregion

		#region Static constructor

		/// <summary>
		/// Runs once before the first instance is created, so every dialog shares the same No
		/// Category object and the imported-blocks category image is ensured before any list is
		/// built.
		/// </summary>
		static OpenDesignReportingItemViewModel() {
			_noCategory = new ReportDefinitionCategory(
				ReportDefinitionCategoryManagerBC.NoCategoryId,
				ReportingResourceHelper.GetResourceString("DesignerMode_NoCategory_Name"),
				null,
				SharedImageManagerBC.NoCategoryImageId,
				0,          //0 is used to sort higher so the its at the top with no category
				null,
				null,
				true,		//The No Category has to be user defined, because in designer-mode the user can delete categories, so if we pass false it is not the last available user defined category
				true);
			// A dummy shared image is attached so the No Category shows the image resource named
			// by NoCategoryImageKey.
			_noCategory.SharedImage = SharedImageManagerBC.CreateDummySharedImage(SharedImageManagerBC.NoCategoryImageId, ResourceKeys.NoCategoryImageKey);
			ReportBlockManagerBC.EnsureImportedBlocksCategoryHasImage( ResourceKeys.ImportedBlocksCategoryImageKey );
		}

		#endregion

		#region Ctor

		/// <summary>
		/// Same as the full constructor with no initial settings, so no initial category or type is
		/// preselected.
		/// </summary>
		public OpenDesignReportingItemViewModel( bool isDesignerMode, PersistFor usageMode ) : this( isDesignerMode, usageMode, null ) {
		}

		/// <summary>
		/// Order matters here: default texts first, then the mode setup that builds the lists, then
		/// the initial settings that look up categories in those lists, and only then the commands.
		/// </summary>
		public OpenDesignReportingItemViewModel(bool isDesignerMode, PersistFor usageMode, IOpenWindowSettings initialSettings ) {
			_isLormeNixUser = SecurityContext.Instance.IsLormeNixUser;

			_isDesignerMode = isDesignerMode;
			// In designer mode the No Category's image is placed in the SharedImage cache under
			// NoCategoryImageId, built from the application resource as an embedded image.
			if (isDesignerMode) {
				//If the No Category is not yet on the local cache, then create it manually to add it:
				EntityCache<SharedImage> imagesCache = EntityCacheFactory.Instance.GetCache<SharedImage>();
				// An entry already in the cache is kept, so this runs at most once per cache.
				if (!imagesCache.Contains(SharedImageManagerBC.NoCategoryImageId)) {
					SharedImage sharedImageNoCategory = new SharedImage(
						SharedImageManagerBC.NoCategoryImageId,
						ResourceKeys.NoCategoryImageKey.ToString(),
						ImageHelper.ConvertImageToByteArray(Application.Current.TryFindResource(ResourceKeys.NoCategoryImageKey) as BitmapImage),
						DataLocation.EmbeddedImage,
						null,
						Guid.Empty,
						null,
						SqlBinary.Null,
						true,
						true);
					imagesCache.Update(sharedImageNoCategory);
				}
			}

            // Defaults are written straight to the fields without change notification; the mode
            // methods that change them later go through the setters.
            _windowTitle = ReportingResourceHelper.GetResourceString( "OpenDesignReportingItem_OpenTitle" );

			_primaryActionButtonText = ReportingResourceHelper.GetResourceString( "OpenDesignReportingItem_OpenButton" );

			_cancelButtonText = ReportingResourceHelper.GetResourceString( "OpenDesignReportingItem_CancelButton" );

			_hasSettings = new Dictionary<Guid, bool>();

			_usageMode = usageMode;
			// Each case builds the category lists it needs and the selection view model; both
			// export modes share SetExportMode, which tells them apart through _usageMode.
			switch( usageMode ) {
			case PersistFor.Designer:
				SetOpenMode();
				break;
			case PersistFor.Composer:
				SetComposerMode();
				break;
			case PersistFor.ExportReport:
			case PersistFor.ExportBlock:
				SetExportMode();
				break;
			case PersistFor.Subreport:
				SetSubreportMode();
				break;
			case PersistFor.CompareReport:
				SetCompareReportMode();
				break;
			case PersistFor.CompareBlock:
				SetCompareBlockMode();
				break;
			case PersistFor.PublishReport:
				SetPublishReportMode();
				break;
			}

			if(initialSettings != null) {
				_isInitialReportSelected = (initialSettings.ReportingTypeSelection == ReportingItemType.Report);
				// Any type selection other than Report picks the block list. In a report-only mode
				// the block list was never built, so a Block selection finds null here and no
				// initial categories are set.
				List<ReportingItemCategoryDescriptor> sourceCategories = (initialSettings.ReportingTypeSelection == ReportingItemType.Report) ? _reportCategories : _blockCategories;
				if( initialSettings.SelectedCategoryIds != null && sourceCategories != null ) {
					_initialItemCategories = new List<ReportingItemCategoryDescriptor>();
					// Ids keep their given order, an id with no matching category is skipped, and
					// only the first match per id is taken; ids [A, X, A] with X absent give [A's
					// descriptor, A's descriptor].
					foreach(Guid cateogryId in initialSettings.SelectedCategoryIds) {
						foreach(ReportingItemCategoryDescriptor cateogryDescriptor in sourceCategories) {
							if( cateogryDescriptor.Category.Id == cateogryId ) {
								_initialItemCategories.Add( cateogryDescriptor );
								break;
							}
						}						
					}
				}
			}

			// Primary, open and both export commands share CanExecuteCommand, so they are enabled
			// only while something is selected.
			PrimaryActionCommand = new DelegateCommand( ExecutePrimaryActionCommand, CanExecuteCommand );
			OpenCommand = new DelegateCommand( ExecuteOpenCommand, CanExecuteCommand );
			DeleteReportCommand = new DelegateCommand(ExecuteDeleteReport, CanExecuteDeleteReport);
			DeleteBlockCommand = new DelegateCommand(ExecuteDeleteBlock, CanExecuteDeleteBlock);
			ImportReportCommand = new DelegateCommand( ExecuteImportReport );
			ImportBlockCommand = new DelegateCommand( ExecuteImportBlock );
			ExportReportCommand = new DelegateCommand( ExecuteExportReport, CanExecuteCommand );
			ExportBlockCommand = new DelegateCommand( ExecuteExportBlock, CanExecuteCommand );
		}

		#endregion

		/// <summary>
		/// Every closing path here, including open and export with the close flag, ends in this
		/// override, so the selection view model is cleaned up before the base close runs.
		/// </summary>
		public override void Close (bool closeResult)
		{
			_reportingItemsSelectionViewModel.Cleanup( );
			base.Close (closeResult);
		}

		#region Private methods

		/// <summary>
		/// Block export enables multi-selection on the first type, so several blocks can be
		/// exported at once; report export leaves the selection view model's default.
		/// </summary>
		private void SetExportMode( ) {
			PrimaryActionButtonText = ReportingResourceHelper.GetResourceString( "OpenDesignReportingItem_ExportButton" );
			CancelButtonText = ReportingResourceHelper.GetResourceString( "OpenDesignReportingItem_CloseButton" );
			if (_usageMode == PersistFor.ExportBlock)
			{
				WindowTitle = ReportingResourceHelper.GetResourceString("OpenDesignReportingItem_WindowTitle_ExportBlocks");
				UpdateBlockCategories();
				_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel(ReportingItemType.Block, null, _blockCategories, null);
				_reportingItemsSelectionViewModel.FusionInjectionIdentity = "DesignerBlockExport";
				_reportingItemsSelectionViewModel.AllowFirstTypeMultiSelection = true;
				HelpContext = "ExportBlock";
			}
			else
			{
				WindowTitle = ReportingResourceHelper.GetResourceString("OpenDesignReportingItem_WindowTitle_ExportReport");
				UpdateReportCategories();
				_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel(ReportingItemType.Report, null, _reportCategories, null);
				_reportingItemsSelectionViewModel.FusionInjectionIdentity = "DesignerReportExport";
				HelpContext = "ExportReport";
			}

			// Both export branches take the category image setting from the designer settings.
			_reportingItemsSelectionViewModel.ShowCategoryImage = ReportDesignerSettings.Instance.ShowCategoryImageInSelections;
		}

		/// <summary>
		/// Only the title and the primary button text change here; the cancel text keeps the
		/// constructor's default.
		/// </summary>
		private void SetSubreportMode()
		{
			WindowTitle = ReportingResourceHelper.GetResourceString("OpenDesignReportingItem_WindowTitle_SelectSubreport");
			PrimaryActionButtonText = ReportingResourceHelper.GetResourceString("OpenDesignReportingItem_InsertButton");
			UpdateReportCategories();
			_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel(ReportingItemType.Report, null, _reportCategories, null);
			_reportingItemsSelectionViewModel.ShowCategoryImage = ReportDesignerSettings.Instance.ShowCategoryImageInSelections;
			_reportingItemsSelectionViewModel.FusionInjectionIdentity = "DesignerSubreportOpen";
			HelpContext = "Subreport";
		}
		
		/// <summary>
		/// The only mode with two types: reports first and blocks second, so the title and buttons
		/// keep their open defaults. Help context is written to the field, with no change
		/// notification.
		/// </summary>
		private void SetOpenMode() {
			UpdateBlockCategories();
			UpdateReportCategories();
			_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel( ReportingItemType.Report, ReportingItemType.Block, _reportCategories, _blockCategories );
			_reportingItemsSelectionViewModel.FusionInjectionIdentity = "DesignerOpen";
			_reportingItemsSelectionViewModel.ShowCategoryImage = ReportDesignerSettings.Instance.ShowCategoryImageInSelections;
			_helpContext = "Open";
		}

		/// <summary>
		/// The flag must be set before UpdateReportCategories, because UpdateEnabledItems reads it
		/// during that call. The category image setting comes from the composer settings, not the
		/// designer ones.
		/// </summary>
		private void SetComposerMode() {
			_enableComposedReportsOnly = true;
			UpdateReportCategories();
			_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel( ReportingItemType.Report, null, _reportCategories, null );
			_reportingItemsSelectionViewModel.FusionInjectionIdentity = "ComposerOpen";
			_reportingItemsSelectionViewModel.ShowCategoryImage = ReportComposerSettings.Instance.ShowCategoryImageInSelections;
			HelpContext = "Composer";
		}

		/// <summary>
		/// Report-only list; the help context is written to the field directly.
		/// </summary>
		private void SetCompareReportMode() {
			UpdateReportCategories( );
			_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel( ReportingItemType.Report, null, _reportCategories, null );
			_reportingItemsSelectionViewModel.FusionInjectionIdentity = "CompareReportOpen";
			_reportingItemsSelectionViewModel.ShowCategoryImage = ReportDesignerSettings.Instance.ShowCategoryImageInSelections;
			_helpContext = "CompareReports";
		}

		/// <summary>
		/// Block-only list, so the selection view model's first type is Block here.
		/// </summary>
		private void SetCompareBlockMode() {
			UpdateBlockCategories( );
			_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel( ReportingItemType.Block, null, _blockCategories, null );
			_reportingItemsSelectionViewModel.FusionInjectionIdentity = "CompareBlockOpen";
			_reportingItemsSelectionViewModel.ShowCategoryImage = ReportDesignerSettings.Instance.ShowCategoryImageInSelections;
			_helpContext = "CompareBlocks";
		}

		/// <summary>
		/// The title and the primary button change through their setters; the cancel text keeps the
		/// default.
		/// </summary>
		private void SetPublishReportMode() {
			UpdateReportCategories();
			WindowTitle = ReportingResourceHelper.GetResourceString("OpenDesignReportingItem_WindowTitle_SelectReportToPublish");
			PrimaryActionButtonText = ReportingResourceHelper.GetResourceString("OpenDesignReportingItem_PublishButton");
			_reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel(ReportingItemType.Report, null, _reportCategories, null);
			_reportingItemsSelectionViewModel.FusionInjectionIdentity = "PublishReportOpen";
			_reportingItemsSelectionViewModel.ShowCategoryImage = ReportDesignerSettings.Instance.ShowCategoryImageInSelections;
			_helpContext = "PublishReport";
		}

		/// <summary>
		/// In composer mode only composed reports stay selectable, and categories left with none
		/// are removed from _reportCategories.
		/// </summary>
		private void UpdateEnabledItems() {
			//If composer mode enable only composed reports
			if( _enableComposedReportsOnly ) {
				// The loop runs over a copy, so removing from _reportCategories does not change
				// the list being enumerated.
				List<ReportingItemCategoryDescriptor> emptyCategories = new List<ReportingItemCategoryDescriptor>(_reportCategories);
				foreach( ReportingItemCategoryDescriptor category in emptyCategories ) {					
					bool hasElementsEnabled = false;
					foreach( ReportingItemDescriptor item in category.ItemsInCategory ) {
						ReportDefinition report = item.Report;
						// Items without a Report keep their IsSelectable value and do not count
						// toward keeping the category.
						if( report != null ) {
							item.IsSelectable = ReportDefinitionManagerBC.IsComposedReportDefinition( report );
							if( item.IsSelectable ) {
								hasElementsEnabled = true;
							}
						}
					}
					// For example, a category with one composed and one plain report is kept with
					// the plain report made unselectable; a category with only plain reports is
					// removed.
					if( ! hasElementsEnabled ) {
						_reportCategories.Remove( category );
					}
				}
			}
		}

		/// <summary>
		/// A new list is built each time and sorted by category sequence before anyone reads it.
		/// </summary>
		private void UpdateBlockCategories() {
			_blockCategories = ReportingItemCategoryDescriptor.BuildBlockCategoryList();
			_blockCategories.Sort( ReportingItemCategoryDescriptor.CompareCategoryBySequence );
		}

		private void UpdateReportCategories() {
			_reportCategories = ReportingItemCategoryDescriptor.BuildReportCategoryList();

			//Add dummy NoCategory to Designer mode
			//Add it only if exits any Unsorted design , so we avoid empty category
			//It could be an empty category when importing a design that doesn't have any report category
			if(_isDesignerMode) {
				// A new descriptor is built on every call around the shared static No Category, so
				// its item list reflects the current data.
				var noCategoryItem = new ReportingItemCategoryDescriptor(_noCategory, int.MaxValue, false, true);
				IList itemsInNoCategory = noCategoryItem.ItemsInCategory;
				if(itemsInNoCategory != null && itemsInNoCategory.Count > 0) {
					_reportCategories.Add(noCategoryItem);
				}
			}

			// Filtering runs before the sort; the sort does not add back removed categories.
			UpdateEnabledItems();
			_reportCategories.Sort( ReportingItemCategoryDescriptor.CompareCategoryBySequence );
		}

		/// <summary>
		/// Shared by the primary, open and export commands: enabled only when at least one item is
		/// selected.
		/// </summary>
		private bool CanExecuteCommand(object parameter)
		{
			return HasReportingItemsSelected;
		}

		/// <summary>
		/// Each selected item must pass the check below; with nothing selected the command is
		/// disabled.
		/// </summary>
		private bool CanExecuteDeleteReport(object parameter)
		{
			if(HasReportingItemsSelected) {
				foreach(ReportingItemDescriptor linkItem in _reportingItemsSelectionViewModel.SelectedReportingItems) {
					// Operator precedence makes this null || null || (!IsUserDefined &&
					// !_isLormeNixUser). A non user defined report blocks deletion only for users
					// who are not LormeNix users. Any null item or non-report item disables the
					// command.
					if(linkItem == null || linkItem.Report == null || !linkItem.Report.IsUserDefined && !_isLormeNixUser) {
						return false;
					}
				}
				return true;
			}
			return false;

		}

		/// <summary>
		/// Reached when the block delete command asks whether it can run; every selected item has
		/// to pass.
		/// </summary>
		private bool CanExecuteDeleteBlock(object parameter)
		{
			if(HasReportingItemsSelected) {
				foreach(ReportingItemDescriptor linkItem in _reportingItemsSelectionViewModel.SelectedReportingItems) {
					// Same rule as for reports: any null item or item without a Block disables the
					// command, and built-in blocks can be deleted only by LormeNix users.
					if(linkItem == null || linkItem.Block == null || !linkItem.Block.IsUserDefined && !_isLormeNixUser) {
						return false;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Export modes pass true as the parameter, which the export methods parse as a request to
		/// close the window after a successful export; every other mode opens the selection.
		/// </summary>
		private void ExecutePrimaryActionCommand(object parameter) {
			switch(_usageMode) {
				case PersistFor.ExportReport:
					ExecuteExportReport(true);
					break;
				case PersistFor.ExportBlock:
					ExecuteExportBlock(true);
					break;
				default:
					ExecuteOpenCommand(parameter);
					break;
			}
		}

		/// <summary>
		/// Templates are realised before Close, because Close cleans up the selection view model.
		/// </summary>
		private void ExecuteOpenCommand( object parameter ) {
			_reportingItemsSelectionViewModel.RealiseReportTemplates( );

			Close( true );
		}
		
		/// <summary>
		/// Deletes the report of the single SelectedReportingItem through DeleteHelper.
		/// </summary>
		private void ExecuteDeleteReport(object parameter) 
		{
			bool doRefresh;
			if (DeleteHelper.TryDeleteReport(_reportingItemsSelectionViewModel.SelectedReportingItem.Report, out doRefresh))
			{
				//If no deletion happens we avoid redoing the fillings
				UpdateReportCategories();

				// The rebuilt list goes back with the categories selected at that moment, and
				// Guid.Empty means no item is selected afterwards.
				_reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType( _reportCategories, GetIdsCurrentCategories(), Guid.Empty );
			}
		}

		private void ExecuteDeleteBlock(object parameter)
		{
			// Items without a Block are skipped, so only blocks reach the reference check and the
			// delete.
			List<ReportBlock> deletingReportBlocks = new List<ReportBlock>();
			foreach(ReportingItemDescriptor linkItem in _reportingItemsSelectionViewModel.SelectedReportingItems) {
				ReportBlock block = linkItem.Block;
				if(block != null) {
					deletingReportBlocks.Add(block);
				}
			}

			if(deletingReportBlocks != null && deletingReportBlocks.Count > 0) {
				ReportBlockManagerBC reportBlockManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();
				// If any report references any of the blocks, a warning lists those reports and
				// nothing is deleted.
				IList<ReportDefinition> reportsMatched = reportBlockManagerBC.GetReportsWhichReferenceBlock( deletingReportBlocks );

				if(reportsMatched.Count > 0) {
					string messageFormat;
					if(reportsMatched.Count == 1) {
						// One referencing report: its name fills the single-reference message.
						messageFormat = string.Format( CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("ReportBlock_Delete_SingleReferenceFormat"), reportsMatched[0].Name );
					}
					else {
						// Every report but the last is quoted and joined with ", ", and the last
						// name is passed on its own; for reports A, B and C this gives "'A', 'B'"
						// and "C".
						StringBuilder sbRe = new StringBuilder();					

						int lastReport = reportsMatched.Count - 1;
						ReportDefinition reportDefinition = reportsMatched[lastReport];
						for( int i = 0; i < lastReport; ++i ) {
							if( i > 0 ) {
								sbRe.Append( ", " );
							}
							sbRe.Append( '\'' );
							sbRe.Append( reportsMatched[ i ].Name );
							sbRe.Append( '\'' );
						}

						messageFormat = string.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("ReportBlock_Delete_MultipleReferenceFormat"), sbRe.ToString(), reportDefinition.Name);
					}

					MessageBox.Show(messageFormat, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
				}
				else {
					string messageId;
					// The confirmation text uses the singular message for one block and the plural
					// one for several.
					if(deletingReportBlocks.Count == 1) {
						messageId = "ReportBlock_Delete_Confirm";
					}
					else {
						messageId = "ReportBlocks_Delete_Confirm";
					}

					if( MessageBox.Show( ReportingResourceHelper.GetResourceString( messageId ), ReportingResourceHelper.GetResourceString( "MessageBox_Reporting_Title" ), MessageBoxButton.YesNo, MessageBoxImage.Warning ) == MessageBoxResult.Yes ) {

						List<BrokenRule> brokenRules = null;
						// One block goes to the single-item Delete overload, and several go to the
						// list overload.
						if(deletingReportBlocks.Count == 1) {
							ReportBlock reportBlockToRemove = null;
							foreach( ReportBlock br in deletingReportBlocks ) {
								reportBlockToRemove = br;
								break;
							}
							brokenRules = reportBlockManagerBC.Delete( reportBlockToRemove );
						}
						else {
							brokenRules = reportBlockManagerBC.Delete( deletingReportBlocks );
						}

                        // Broken rules are shown and the lists are left as they were; only a
                        // delete with no broken rules rebuilds the block list.
                        if (brokenRules != null && brokenRules.Count > 0)
                        {
                            BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, ReportingResourceHelper.GetResourceString("ReportBlock_Delete_BrokenRulesHeading"));
                        }
                        else
                        {
                            //If no deletion happens we avoid redoing the fillings
                            UpdateBlockCategories();

                            _reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType( _blockCategories, GetIdsCurrentCategories(), Guid.Empty );
						}
					}
				}
			}
		}

		/// <summary>
		/// The target category is the first selected category containing the selected item; with no
		/// item, the first selected category; with neither, null.
		/// </summary>
		private void ExecuteImportReport( object parameter ) {
			ReportingItemCategoryDescriptor category = null;
			ReportingItemDescriptor linkItem = _reportingItemsSelectionViewModel.SelectedReportingItem;			
			if( linkItem == null ) {
				if( _reportingItemsSelectionViewModel.SelectedCategoryDescriptors != null && _reportingItemsSelectionViewModel.SelectedCategoryDescriptors.Count > 0 ) {
					//We use the first selected category
					category = _reportingItemsSelectionViewModel.SelectedCategoryDescriptors[0];
				}
			}
			else {
				category = _reportingItemsSelectionViewModel.FindFirstSelectedCategory( linkItem );
			}
			ReportDefinitionCategory repDefCategory = ( category == null ? null : category.ReportCategory );

			ReportDefinitionCategory lastImportCategory = null;
			IList<Guid> newIds;
			Guid idToSelect;
			// On success both lists are rebuilt; the block list is pushed as the second type, and
			// the report list is pushed below with the item to select.
			if( ImportHelper.InteractiveReportDefinitionImport( repDefCategory, out lastImportCategory, out newIds) ) {
				UpdateReportCategories();
				UpdateBlockCategories();
				_reportingItemsSelectionViewModel.ReplaceSecondTypeSourceCategories( _blockCategories );

				//There are require, so at least the first one is there, no need to check
				idToSelect = newIds[0];
				
				List<Guid> visibleCategories = null;
				// The view shows the category the last import went into; in composer mode only if
				// that category survived filtering, otherwise nothing is selected.
				if(lastImportCategory != null) {
					if(_enableComposedReportsOnly) {
						//In Report Composer we can only allow selection and therefore target category that already has results
						foreach(ReportingItemCategoryDescriptor itemCategory in _reportCategories) {
							if(itemCategory.Category.Id == lastImportCategory.Id) {
								visibleCategories = new List<Guid>(1);
								visibleCategories.Add(lastImportCategory.Id);
								break;
							}
						}
						if(visibleCategories == null) {
							//If the target category has no results, we clean the idToSelect so no selection occurs
							idToSelect = Guid.Empty;
						}
					}
					else {
						visibleCategories = new List<Guid>(1);
						visibleCategories.Add(lastImportCategory.Id);
					}
				}
				// With no import category to show, the categories selected before the import stay
				// visible.
				if(visibleCategories == null) {
					visibleCategories = new List<Guid>(GetIdsCurrentCategories());
				}

				_reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType(_reportCategories, visibleCategories, idToSelect );
			}
		}

		/// <summary>
		/// Passes a category list holding either nothing or the first selected category's block
		/// category to the interactive import.
		/// </summary>
		private void ExecuteImportBlock( object parameter ) {
			ReportingItemCategoryDescriptor category = null;
			if( _reportingItemsSelectionViewModel.SelectedCategoryDescriptors.Count > 0 ) {
				//We use the first selected category
				category = _reportingItemsSelectionViewModel.SelectedCategoryDescriptors[0];
			}
			List<ReportBlockCategory> blockCategories = new List<ReportBlockCategory>(1);
			ReportBlockCategory lastImportCategory = null;
			if( category != null ) {
				blockCategories.Add( category.BlockCategory );
			}
			IList<Guid> newIds;
			if( ImportHelper.InteractiveReportBlockImport( blockCategories, out lastImportCategory, out newIds) ) {
				UpdateBlockCategories();
				// Stays null when the import reports no last category, and then null goes to
				// UpdateSourceCategoriesCurrentType.
				HashSet<Guid> visibleCategories = null;
				if(lastImportCategory != null) {
					visibleCategories = new HashSet<Guid>();
					//There are require, so at least the first one is there, no need to check
					visibleCategories.Add(lastImportCategory.Id);
				}

				// The first new id becomes the selected item in the rebuilt block list.
				_reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType( _blockCategories, visibleCategories, newIds[ 0 ] );
			}
		}

		/// <summary>
		/// A parameter whose text parses as a boolean, such as true from the primary action,
		/// decides whether to close; null or any other text leaves the window open.
		/// </summary>
		private void ExecuteExportReport( object parameter ) {
			bool closeWindow = false;
			if( parameter != null ) {
				if( ! bool.TryParse( parameter.ToString(), out closeWindow ) ) {
					closeWindow = false;
				}
			}

			_reportingItemsSelectionViewModel.RealiseReportTemplates( );

			// Exports the report of the single SelectedReportingItem, with the first selected
			// category that contains it.
			ReportDefinition reportDefinition = _reportingItemsSelectionViewModel.SelectedReportingItem.Report;
			ReportingItemCategoryDescriptor category = _reportingItemsSelectionViewModel.FindFirstSelectedCategory( _reportingItemsSelectionViewModel.SelectedReportingItem );
			ReportDefinitionCategory repDefCategory = category.ReportCategory;
			// A report under the No Category is exported with a null category.
			if( category.IsNoCategory ) {
				repDefCategory = null;
			}
			// The export is called with true as its third argument only in composer mode, and the
			// window closes only when the export returns true and the close flag is set.
			if( ExportHelper.InteractiveReportDefinitionExport( reportDefinition, repDefCategory, (_usageMode == PersistFor.Composer) ) == true ) {
				if( closeWindow ) {
					Close( true );
				}
			}
		}

		/// <summary>
		/// Parses the same close flag as report export, then exports every selected item's Block in
		/// one call.
		/// </summary>
		private void ExecuteExportBlock( object parameter ) {
			bool closeWindow = false;
			if( parameter != null ) {
				if( ! bool.TryParse( parameter.ToString(), out closeWindow ) ) {
					closeWindow = false;
				}
			}

			_reportingItemsSelectionViewModel.RealiseReportTemplates( );

			ReportingItemDescriptor linkItem = null;
			List<ReportBlock> reportBlocks = new List<ReportBlock>();
			foreach(ReportingItemDescriptor linkItemDescriptor in _reportingItemsSelectionViewModel.SelectedReportingItems) {
				reportBlocks.Add(linkItemDescriptor.Block);
				// The first selected item decides the category passed to the export.
				if(linkItem == null) {
					linkItem = linkItemDescriptor;
				}
			}
			ReportingItemCategoryDescriptor category = _reportingItemsSelectionViewModel.FindFirstSelectedCategory(linkItem);
			// When no selected category contains that item, a null block category is passed.
			ReportBlockCategory blockCategory = ( category == null ? null : category.BlockCategory );
			if( ExportHelper.InteractiveReportBlocksExport( reportBlocks, blockCategory ) == true ) {
				if( closeWindow ) {
					Close( true );
				}
			}
		}

		/// <summary>
		/// Returns null when the selection view model has no list of selected categories, and an
		/// empty list when it has one with no entries; ids keep the list's order.
		/// </summary>
		private IList<Guid> GetIdsCurrentCategories() {
			List<Guid> categoriesIds = null;
			if( _reportingItemsSelectionViewModel.SelectedCategoryDescriptors != null ) {
				categoriesIds = new List<Guid>();
				foreach( ReportingItemCategoryDescriptor categoryDescriptor in _reportingItemsSelectionViewModel.SelectedCategoryDescriptors ) {
					categoriesIds.Add( categoryDescriptor.Category.Id );
				}
			}
			return categoriesIds;
		}
		#endregion
	}
}
