/*
 * Imports tract groups from a tmdl file into an order transaction behind a progress dialog. Each
 * public method builds a dialog through the common dialog service, starts the dialog's background
 * worker with a single argument object and then shows the dialog, while a private worker handler
 * does the reading or importing. Reading fills a list that the method returns. Importing walks the
 * tract group options and, for each one, skips it, creates a new structure or reuses an existing
 * one, according to the selected elevation id. It audits each structure it handled when an audit
 * manager is present, then hands the names of the handled groups to the model importer in one
 * call.
 */
namespace LormeNix.Projects.UI.Services.ImportSync
{
	using LormeNix.ProjectManagement.BusinessManagers.Financials;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Linq;

	using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
	using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
	using LormeNix.Administration.BusinessEntities.SystemConfiguration;
	using LormeNix.Administration.BusinessEntities.UserManagement;
	using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
	using LormeNix.Administration.BusinessManagers.SystemConfiguration;
	using LormeNix.Administration.BusinessManagers.UserManagement;
	using LormeNix.Common.UI;
	using LormeNix.Common.UI.FeatureSuppression;
	using LormeNix.Common.UI.Services;
	using LormeNix.Common.BusinessEntities.FeatureSuppression;
	using LormeNix.Common.BusinessEntities;
	using LormeNix.Common.BusinessManagers;

	using LormeNix.Foundation.UI.Dialogs;
	using LormeNix.Foundation.Validation;

	using LormeNix.Infrastructure.AuditTracking;
	using LormeNix.Infrastructure.UI.Services;

	using LormeNix.Management.Diagnostics;

	using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
	using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
	using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
	using LormeNix.ProjectManagement.BusinessManagers.Services;
	using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
	using LormeNix.ProjectManagement.Resources;
	using LormeNix.Projects.UI.TractGroups;

	using Prism.Events;

	using Path = System.IO.Path;

	/// <summary>
	/// Service for tract group ui tasks.
	/// </summary>
	public sealed class TractGroupService : ITractGroupService
	{
		#region Fields
		private readonly ICommonDialogService _commonDialogService;
		private readonly ICommonService _commonService;
		private readonly IEventAggregator _eventAggregator;
		private readonly IFeatureSuppressionSettingsHelper _featureSuppressionSettingsHelper;
		private readonly IMessageBoxService _messageBoxService;
		private readonly IModelImporter _modelImporter;
		private readonly IModelManagerBC _modelManagerBC;
		private readonly INumberingSystemManagerBC _numberingSystemManagerBC;
		private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
		private readonly IProjectManagerBC _projectManagerBC;
		private readonly IStructureManagerBC _structureManagerBC;
		private readonly ICompanyProfileManagerBC _companyProfileManagerBC;
		private readonly IEmployeeManagerBC _employeeManagerBC;
		/// <summary>
		/// May be null; the import audits structures only when this is set.
		/// </summary>
		private readonly IAuditManager _auditManager;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="TractGroupService"/> class.
		/// </summary>
		/// <param name="commonDialogService">The dialog service.</param>
		/// <param name="commonService">The common service.</param>
		/// <param name="eventAggregator">The event aggregator.</param>
		/// <param name="featureSuppressionSettingsHelper">The feature suppression settings helper</param>
		/// <param name="messageBoxService">The message box service.</param>
		/// <param name="modelImporter">The model importer.</param>
		/// <param name="modelManagerBC">The model manager business component.</param>
		/// <param name="numberingSystemManagerBC">The numbering system manager business component.</param>
		/// <param name="orderTransactionManagerBC">The order transaction manager business component.</param>
		/// <param name="projectManagerBC">The project manager business component.</param>
		/// <param name="structureManagerBC">The structure manager business component.</param>
		/// <param name="companyProfileManagerBC">The company profile manager business component.</param>
		/// <param name="employeeManagerBC">The employee manager business component.</param>
		/// <param name="auditManager">The audit manager.</param>
		public TractGroupService(
			ICommonDialogService commonDialogService,
			ICommonService commonService,
			IEventAggregator eventAggregator,
			IFeatureSuppressionSettingsHelper featureSuppressionSettingsHelper,
			IMessageBoxService messageBoxService,
			IModelImporter modelImporter,
			IModelManagerBC modelManagerBC,
			INumberingSystemManagerBC numberingSystemManagerBC,
			IOrderTransactionManagerBC orderTransactionManagerBC,
			IProjectManagerBC projectManagerBC,
			IStructureManagerBC structureManagerBC,
			ICompanyProfileManagerBC companyProfileManagerBC,
			IEmployeeManagerBC employeeManagerBC,
			IAuditManager auditManager)
		{
			this._commonDialogService = commonDialogService;
			this._commonService = commonService;
			this._eventAggregator = eventAggregator;
			this._featureSuppressionSettingsHelper = featureSuppressionSettingsHelper;
			this._messageBoxService = messageBoxService;
			this._modelImporter = modelImporter;
			this._modelManagerBC = modelManagerBC;
			this._numberingSystemManagerBC = numberingSystemManagerBC;
			this._orderTransactionManagerBC = orderTransactionManagerBC;
			this._projectManagerBC = projectManagerBC;
			this._structureManagerBC = structureManagerBC;
			this._companyProfileManagerBC = companyProfileManagerBC;
			this._employeeManagerBC = employeeManagerBC;
			this._auditManager = auditManager;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Performs the import of the selected tract groups.
		/// </summary>
		/// <param name="filepath">The path to the tmdl file to import.</param>
		/// <param name="orderTransaction">The order transaction to which the structures should be imported.</param>
		/// <param name="pricingEngine">The regional pricing engine.</param>
		/// <param name="tractGroupData">The tract groups to import.</param>
		/// <param name="includeDeliveryProduction">Flag indicating whether or not to include delivery production for the model.</param>
		/// <param name="onImportCompleted">Completion functionality for the background worker.</param>
		public void PerformTractGroupImport(
			string filepath,
			OrderTransaction orderTransaction,
			IPricingEngine pricingEngine,
			System.Collections.ObjectModel.ObservableCollection<TractGroupOptionDefinition> tractGroupData,
			bool includeDeliveryProduction,
			RunWorkerCompletedEventHandler onImportCompleted)
		{
			Log.Debug("TractGroupService.PerformTractGroupImport|Performing tract group import|OrderTransaction=" + orderTransaction?.Reference);

			var initArgs = new ProgressDialogWindowViewModelInitArgs(
							string.Format(Resource.ImportTractGroup_ProgressDialogWindowTitle),
							string.Format(Resource.ImportTractGroup_CreatingStructureNodesUnderOrderTransaction, orderTransaction.Reference),
							true,
							false,
							0,
							0,
							0);

			// The dialog owns the background worker, with the import handler wired as its work
			// handler and onImportCompleted as its completion handler, so callers get the outcome
			// through that handler and not through a return value.
			var progressWindowViewModel = _commonDialogService.CreateProgressDialog(
				initArgs,
				TractGroupImportBackgroundWorkerDoWork,
				null,
				onImportCompleted);

			// Every input, including the dialog view model, reaches the worker as this one object
			// through RunWorkerAsync, and the handler reads it back from e.Argument.
			ImportTractGroupArgs progressWindowArgs = new ImportTractGroupArgs(filepath, orderTransaction, pricingEngine, tractGroupData, progressWindowViewModel, includeDeliveryProduction);
			progressWindowViewModel.BackgroundWorker.RunWorkerAsync(progressWindowArgs);
			// The worker is started before the dialog is shown, so work can begin while the window
			// is still opening.
			progressWindowViewModel.View.ShowDialog();
		}

		/// <summary>
		/// Reads the available tract groups from a tmdl file
		/// </summary>
		/// <param name="filepath">The path to the tmdl file to read.</param>
		/// <param name="orderTransaction">The parent order transaction.</param>
		/// <param name="onReadCompleted">Completion functionality for the background worker.</param>
		/// <returns>The tract groups available in a tmdl file</returns>
		public IEnumerable<string> ReadAvailableTractGroups(string filepath, OrderTransaction orderTransaction, RunWorkerCompletedEventHandler onReadCompleted = null)
		{
			Log.Debug("TractGroupService.ReadAvailableTractGroups|Reading Available TractGroups|OrderTransaction=" + orderTransaction?.Reference);

			var progressWindowTitle = string.Format(Resource.ReadAvailableTractGroup_ProgressDialogWindowTitle);
			// The same instance goes into the worker arguments and is returned by this method, so
			// the caller sees whatever the worker has added to it.
			var availableTractGroups = new List<string>();
			var initArgs = new ProgressDialogWindowViewModelInitArgs(
							progressWindowTitle,
							Resource.ReadAvailableTractGroup_ReadingTMDL,
							true,
							false,
							0,
							0,
							0);

			var progressWindowViewModel = _commonDialogService.CreateProgressDialog(
				initArgs,
				AvailableTractGroupReadBackgroundWorkerDoWork,
				null,
				onReadCompleted);

			ReadTractGroupArgs readTractGroupArgs = new ReadTractGroupArgs(filepath, orderTransaction, progressWindowViewModel, availableTractGroups);
			progressWindowViewModel.BackgroundWorker.RunWorkerAsync(readTractGroupArgs);
			progressWindowViewModel.View.ShowDialog();
			return availableTractGroups;
		}
		
		private void AvailableTractGroupReadBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			Log.Debug("TractGroupService.TractGroupImportBackgroundWorkerDoWork|start|");
			var args = (ReadTractGroupArgs)e.Argument;
			// Appends to the caller's list instead of replacing it, which keeps the reference
			// returned by ReadAvailableTractGroups valid.
			args.AvailableGroups.AddRange(_modelImporter.ReadAvailableTractGroups(args.Filepath, args.OrderTransaction));
		}

		/// <summary>
		/// Generates the reference of the structure.
		/// </summary>
		/// <param name="project">The parent project.</param>
		/// <param name="orderTransaction">The parent order transaction.</param>
		/// <param name="structure">The structure.</param>
		/// <returns>The reference</returns>
		private string GenerateStructureReference(Project project, OrderTransaction orderTransaction, Structure structure)
		{
			// The numbering system manager assembles the reference from the numbering system of
			// the project's facility for project transactions, plus the customer and sales person
			// looked up by the order transaction's ids and the ids and references of the project,
			// order transaction and structure.
			CompanyProfile customer = _companyProfileManagerBC.Get(orderTransaction.CustomerId, null, false);
			Employee salesPerson = _employeeManagerBC.Get(orderTransaction.SalesPersonId, null, false);
			NumberingSystem numberingSystem = _numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.ProjectTransaction);
			string valueOfReferenceSegment = string.Empty;
			// The segment value returned through the out parameter is discarded, and only the full
			// reference is returned.
			var structureReference = _numberingSystemManagerBC.GenerateReferenceForStructure(numberingSystem, project.Facility, customer, salesPerson, project.Id, orderTransaction.Id, structure.Id, structure.DatabaseId, project.Reference, orderTransaction.Reference, structure.CategoryAlias, out valueOfReferenceSegment);
			return structureReference;
		}

		private void TractGroupImportBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			Log.Debug("TractGroupService.TractGroupImportBackgroundWorkerDoWork|start|");
			var importTractGroupArgs = (ImportTractGroupArgs)e.Argument;
			// Resolved once and reused for every created structure, for reference generation, save
			// defaults and folder paths.
			Project parentProject = _projectManagerBC.GetProjectByOrderTransactionId(importTractGroupArgs.OrderTransaction.Id);
			// The result is passed unchanged to SetPreSaveDefaultsForNewStructures for every new
			// structure.
			bool isMultipleRoof = _featureSuppressionSettingsHelper.GetIsSuppressed(null, FeatureSuppressionTypes.Blue_6111570_MultiReferenceRoof_RemoveTruss);
			// Collects only the groups that got a structure, so groups marked for no import never
			// reach the model importer.
			List<string> importedTractGroups = new List<string>();
			// Status text is set only through ProgressChanged handlers, so it changes only when
			// the worker reports progress. Handlers added in the loop stay attached, so each
			// report runs all of them in order and the one added last decides the text.
			importTractGroupArgs.ProgressDialogWindowViewModel.BackgroundWorker.ProgressChanged += (x, y) =>
			{
				importTractGroupArgs.ProgressDialogWindowViewModel.StatusText = string.Format(Resource.ImportTractGroup_TMDLImportBegin, Path.GetFileNameWithoutExtension(importTractGroupArgs.Filepath));
			};

			foreach (TractGroupOptionDefinition tractGroup in importTractGroupArgs.TractGroupDatas)
			{
				Structure tractGroupStructure = null;

				// ulong.MaxValue as the selected elevation id means no import. The group is
				// skipped, left out of the imported names, and SelectAll on the arguments is
				// cleared for the rest of the import.
				if (tractGroup.Elevation.SelectedItem.Id == ulong.MaxValue)
				{
					// No Import Needed
					importTractGroupArgs.ProgressDialogWindowViewModel.BackgroundWorker.ProgressChanged += (x, y) =>
					{
						importTractGroupArgs.ProgressDialogWindowViewModel.StatusText = Resource.ImportTractGroup_NoImport;
					};
					importTractGroupArgs.SelectAll = false;
					continue;
				}
				else if (tractGroup.Elevation.SelectedItem.Id == ulong.MaxValue - 1)
				{
					// Create new structure
					importTractGroupArgs.ProgressDialogWindowViewModel.BackgroundWorker.ProgressChanged += (x, y) =>
					{
						importTractGroupArgs.ProgressDialogWindowViewModel.StatusText = string.Format(Resource.ImportTractGroup_CreatingNewStructure, tractGroup.Name);
					};

					// the tract group will be named based on the tmdl file
					tractGroupStructure = _structureManagerBC.CreateEntity(importTractGroupArgs.OrderTransaction);
					// Reached for the ulong.MaxValue - 1 id. The new structure takes the tract
					// group name as both its name and its elevation.
					tractGroupStructure.Name = tractGroup.Name;
					tractGroupStructure.Elevation = tractGroup.Name;
					// If there is no category we'll have to set to the category passed in tmdl file for tgs
					if (tractGroupStructure.Category == null)
					{
						// The Category entity and CategoryId are copied together so they stay
						// consistent, and only when CreateEntity left no category.
						tractGroupStructure.Category = tractGroup.Category;
						tractGroupStructure.CategoryId = tractGroup.Category.Id;
					}
					// This fresh id is the key used further down to fetch the model from the model
					// manager, after the order transaction has been saved.
					tractGroupStructure.ModelId = Guid.NewGuid();
					tractGroupStructure.IsMaster = importTractGroupArgs.OrderTransaction.IsMaster;
					// Must run after Category and the ids are set, because reference generation
					// reads the structure's Id, DatabaseId and CategoryAlias.
					tractGroupStructure.Reference = this.GenerateStructureReference(parentProject, importTractGroupArgs.OrderTransaction, tractGroupStructure);

					// Set truss defaults 
					_structureManagerBC.SetPreSaveDefaultsForNewStructures(new Structure[] { tractGroupStructure }, parentProject, importTractGroupArgs.OrderTransaction, isMultipleRoof);
					// Now save the order Transaction
					_orderTransactionManagerBC.Update(importTractGroupArgs.OrderTransaction, false, true);

					// The attachment path is computed after the first save of the order
					// transaction. A second save follows once the model folder and engineering job
					// file exist.
					tractGroupStructure.AttachmentPath = _structureManagerBC.GenerateStructureFolderPath(tractGroupStructure, importTractGroupArgs.OrderTransaction, parentProject, FolderType.Structure, false);

					// Add model folder
					Common.BusinessEntities.Model model = (Common.BusinessEntities.Model)this._modelManagerBC.Get(tractGroupStructure.ModelId.Value, null, false).Clone();
					// The clone returned by Get is the copy that is edited, saved and handed to
					// CreateModelFolder, so the folder is created with the updated ModelPath.
					model.ModelPath = _structureManagerBC.GenerateStructureFolderPath(tractGroupStructure, FolderType.Model, false);
					_modelManagerBC.Update(model);
					_structureManagerBC.CreateModelFolder(tractGroupStructure, model);

					// Add engineeringJobFile
					_structureManagerBC.CreateEngineeringJobFile(tractGroupStructure);

					// Now save the orderTransaction
					_orderTransactionManagerBC.Update(importTractGroupArgs.OrderTransaction, false, true);
				}
				else
				{
					// Any other id means reuse: the structure is matched by the selected item's
					// StructureId among the order transaction's structures, then renamed to the
					// tract group name.
					tractGroupStructure = importTractGroupArgs.OrderTransaction.Structures.FirstOrDefault(st => st.Id == tractGroup.Elevation.SelectedItem.StructureId);
					importTractGroupArgs.ProgressDialogWindowViewModel.BackgroundWorker.ProgressChanged += (x, y) =>
					{
						importTractGroupArgs.ProgressDialogWindowViewModel.StatusText = string.Format(Resource.ImportTractGroup_UseExistingStructure, tractGroupStructure.Reference, tractGroup.Name);
					};

					tractGroupStructure.Name = tractGroup.Name;
					tractGroupStructure.Elevation = tractGroup.Name;
				}

				// Applies to both created and reused structures.
				tractGroupStructure.ModelImportPatternBasedOnName = Resource.ImportPattern_TractGroupsImportPattern;

				if (this._auditManager != null)
				{
					var structureWrapper = new StructureWrapper();
					var auditContext = StaticAuditService.Instance.CreateAuditContext(structureWrapper, "ImportTMDL");
					// The audit record carries the structure, its database id, a reference text
					// built from the order transaction and structure references, and the facility
					// of the project loaded by the order transaction's ProjectId.
					structureWrapper.SetAuditTrackingInfo(
						tractGroupStructure,
						tractGroupStructure.DatabaseId,
						string.Format(Resource.Project_AuditContextInfoReferenceForStructure, importTractGroupArgs.OrderTransaction.Reference, tractGroupStructure.Reference),
						this._projectManagerBC.Get(importTractGroupArgs.OrderTransaction.ProjectId).FacilityId);
					// Records the imported file name without its extension on the wrapper before
					// the audit procedure runs under the ImportTMDL context.
					structureWrapper.ImportTMDL = string.Format(Resource.Project_ImportTMDLPropertyName, Path.GetFileNameWithoutExtension(importTractGroupArgs.Filepath));
					StaticAuditService.Instance.BaseAuditProcedure(auditContext, tractGroupStructure, this._auditManager, true);
				}

				// Added only after the structure has been prepared and audited, so the list
				// matches the structures set up in this loop.
				importedTractGroups.Add(tractGroup.Name);
			}

			// Runs once, after every structure exists, with the full arguments and the collected
			// names. It is still called when every group was skipped and the list is empty.
			_modelImporter.ImportTMDL(importTractGroupArgs, importedTractGroups);
		}
		#endregion
	}
}
