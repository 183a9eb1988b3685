using System.ComponentModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Management.Diagnostics;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Projects.UI.OptionsModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using ApplicationSelectionListItem = LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem;

namespace LormeNix.Projects.UI.Services.ImportSync
{
	/// <summary>
	/// Imports the elevations of an options model file into a sales order. The work runs on a
	/// background worker behind a modal progress dialog.
	/// </summary>
	public sealed class OptionsModelService : IOptionsModelService
	{
		private readonly ICommonDialogService _commonDialogService;
		private readonly IFeatureSuppressionSettingsHelper _featureSuppressionSettingsHelper;
		private readonly IModelImporter _modelImporter;
		private readonly ICompanyProfileManagerBC _companyProfileManagerBC;
		private readonly IEmployeeManagerBC _employeeManagerBC;
		private readonly INumberingSystemManagerBC _numberingSystemManagerBC;
		private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
		private readonly IProjectManagerBC _projectManagerBC;
		private readonly IStructureManagerBC _structureManagerBC;

		public OptionsModelService(
			ICommonDialogService commonDialogService,
			IFeatureSuppressionSettingsHelper featureSuppressionSettingsHelper,
			IModelImporter modelImporter,
			ICompanyProfileManagerBC companyProfileManagerBC,
			IEmployeeManagerBC employeeManagerBC,
			INumberingSystemManagerBC numberingSystemManagerBC,
			IOrderTransactionManagerBC orderTransactionManagerBC,
			IProjectManagerBC projectManagerBC,
			IStructureManagerBC structureManagerBC)
		{
			_commonDialogService = commonDialogService;
			_featureSuppressionSettingsHelper = featureSuppressionSettingsHelper;
			_modelImporter = modelImporter;
			_companyProfileManagerBC = companyProfileManagerBC;
			_employeeManagerBC = employeeManagerBC;
			_numberingSystemManagerBC = numberingSystemManagerBC;
			_orderTransactionManagerBC = orderTransactionManagerBC;
			_projectManagerBC = projectManagerBC;
			_structureManagerBC = structureManagerBC;
		}

		/// <summary>
		/// Reads the model at filepath into orderTransaction. onReadCompleted runs when the worker
		/// finishes. This call returns only after the progress dialog closes.
		/// </summary>
		public void ReadElevationsFromOptionsModel(
			string filepath,
			OrderTransaction orderTransaction,
			IPricingEngine pricingEngine,
			RunWorkerCompletedEventHandler onReadCompleted)
		{
			Log.Debug($"OptionsModelService.ReadElevationsFromOptionsModel|Reading Elevations|OrderTransaction={orderTransaction?.Reference}");
			// The scale minimum and maximum are both zero, so the dialog opens without a
			// measurable range. The message is updated as each elevation is handled.
			var progressDialogWindowViewModelInitArgs = new ProgressDialogWindowViewModelInitArgs(
				string.Format(Resource.ReadOptionsModel_ProgressDialogWindowTitle),
				Resource.ReadOptionsModel_ReadingElevations,
				true,
				false,
				0,
				0,
				0);

			var progressDialogWindowViewModel = _commonDialogService.CreateProgressDialog(progressDialogWindowViewModelInitArgs,
				onDoWork: ReadElevationsFromOptionsModelBackgroundWorkerDoWork,
				onProgressChanged: null,
				onWorkerCompleted: onReadCompleted);

			var readOptionsModelArgs = new ReadOptionsModelArgs(filepath, orderTransaction, pricingEngine, progressDialogWindowViewModel);

			// The worker must be started before ShowDialog, because ShowDialog blocks this thread
			// until the dialog closes.
			progressDialogWindowViewModel.BackgroundWorker.RunWorkerAsync(readOptionsModelArgs);
			progressDialogWindowViewModel.View.ShowDialog();
		}

		private void ReadElevationsFromOptionsModelBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			Log.Debug("OptionsModelService.ReadElevationsFromOptionsModelBackgroundWorkerDoWork|start|");
			var readOptionsModelArgs = (ReadOptionsModelArgs)e.Argument;
			// An order with no DatabaseId is skipped silently. No categories are read and no
			// message is shown.
			if (readOptionsModelArgs.OrderTransaction.DatabaseId.HasValue)
			{
				var selectionListItems = _orderTransactionManagerBC.GetStructureCategoriesWithImportPatterns(readOptionsModelArgs.OrderTransaction.DatabaseId.Value, out var mgmtSchemes);
				if (selectionListItems.Any())
				{
					var selectedCategoriesAndImportPatterns = new System.Collections.Generic.Dictionary<ApplicationSelectionListItem, MgmtScheme>();

					foreach (var category in selectionListItems)
					{
						// Each category maps to the first scheme whose DefaultStructureCategoryId
						// equals the category Id. It maps to null when no scheme names the
						// category. Dictionary.Add throws if the same category item appears twice
						// in the list.
						selectedCategoriesAndImportPatterns.Add(category, mgmtSchemes.FirstOrDefault(i => i.DefaultStructureCategoryId == null ? false : i.DefaultStructureCategoryId == category.Id));
					}

					IMultiModelInfo elevations = _modelImporter.ReadElevationsFromOptionsModel(readOptionsModelArgs.Filepath, readOptionsModelArgs.OrderTransaction);
					CreateTree(elevations, selectedCategoriesAndImportPatterns, readOptionsModelArgs);
				}
				else
					_commonDialogService.ShowErrorMessage(Resource.ImportOptionsModel_NoStructureCategories_ErrorMessage);
			}
		}

		private void CreateTree(
			IMultiModelInfo elevations,
			System.Collections.Generic.Dictionary<ApplicationSelectionListItem, MgmtScheme> selectedCategoriesAndImportPatterns,
			ReadOptionsModelArgs readOptionsModelArgs)
		{
			var project = _projectManagerBC.GetProjectByOrderTransactionId(readOptionsModelArgs.OrderTransaction.Id);
			var isSuppressed = _featureSuppressionSettingsHelper.GetIsSuppressed(featureSuppressionType: FeatureSuppressionTypes.IfLocationAdminSettingIsOn, inputOrganisationId: null);

			//////////////////////////////////////////////////////////////////////////
			// If there's a linked Structure in this OrderTransaction, use it
			// All of the options model structures and their tract structures will belong to this linked structure
			// Do not create a new structure for an elevation if it already exists.
			//////////////////////////////////////////////////////////////////////////
			var stickTimberStructure = readOptionsModelArgs.OrderTransaction.Structures.FirstOrDefault(ps => ps.DatabaseId == readOptionsModelArgs.OrderTransaction.Structures.FirstOrDefault(st => st.IsLinked)?.LinkedStructureDbId);

			//////////////////////////////////////////////////////////////////////////
			// Normally, each elevation will contain a tract structures
			// so an options model with 2 elevations would have 2 structures
			// In this context, an elevation is a column that contains a set of "similar" structures
			// Options per tract allows an elevation to be broken into 2 or more structures that contain different options
			// Upon import, each structure will be put into a seperate column but will still only need one wall order
			//////////////////////////////////////////////////////////////////////////
			var elevationNames = elevations.FramingModels.Keys.ToArray();
			// Elevations are handled in the key order of FramingModels. That order decides which
			// structure becomes the fallback target.
			for (var i = 0; i < elevationNames.Length; i++)
			{
				var elevation = elevationNames[i];

				//////////////////////////////////////////////////////////////////////////
				// update the wait for dialog feedback on progress changed
				//////////////////////////////////////////////////////////////////////////
				readOptionsModelArgs.ProgressDialogWindowViewModel.StatusText = string.Format(Resource.ImportTractGroup_CreatingNewStructure, elevation);

				//////////////////////////////////////////////////////////////////////////
				// Each elevations can be pre-sorted into different types, using an import scheme
				// So an elevation could end up as mutliple structures and different structure types
				// Create a new structure tree for each elevation+import scheme
				//////////////////////////////////////////////////////////////////////////
				foreach (var selectedCategoryAndImportPattern in selectedCategoriesAndImportPatterns)
				{
					// The name is the elevation plus a space plus the category's string form. For
					// example, elevation "A" and a category shown as "Walls" give "A Walls".
					// Matching below depends on this exact format.
					var nameCandidate = elevation + " " + selectedCategoryAndImportPattern.Key;

					//////////////////////////////////////////////////////////////////////////
					// Elevations can contain multiple tract structures, so each of those might match the name candidate
					// an empty structure can be used aswell
					//////////////////////////////////////////////////////////////////////////
					var structure = readOptionsModelArgs.OrderTransaction.Structures.FirstOrDefault(str => str.Name == nameCandidate);
					// A structure with a null or empty name is reused before a new one is created.
					// It is renamed below, so it no longer counts as empty for the next category
					// or elevation. Each empty structure is therefore taken at most once. An exact
					// name match always wins over an empty structure.
					structure ??= readOptionsModelArgs.OrderTransaction.Structures.FirstOrDefault(str => string.IsNullOrEmpty(str.Name));
					if (structure == null)
					{
						// New structures get their master flag, reference, model id, defaults and
						// folder path here. Reused structures keep the values they already have.
						structure = _structureManagerBC.CreateEntity(readOptionsModelArgs.OrderTransaction);
						structure.IsMaster = readOptionsModelArgs.OrderTransaction.IsMaster;
						// The reference is generated before Category is assigned further down, so
						// it is built from whatever CategoryAlias the new entity starts with.
						structure.Reference = GenerateStructureReference(project, readOptionsModelArgs.OrderTransaction, structure);
						structure.ModelId = System.Guid.NewGuid();

						// SetPreSaveDefaultsForNewStructures takes a sequence, so the single
						// structure is wrapped in a one-item sequence.
						_structureManagerBC.SetPreSaveDefaultsForNewStructures(
							structures: System.Linq.Enumerable.Repeat(structure, 1),
							project: project,
							orderTransaction: readOptionsModelArgs.OrderTransaction,
							isSuppressed: isSuppressed);

						structure.AttachmentPath = _structureManagerBC.GenerateStructureFolderPath(structure, readOptionsModelArgs.OrderTransaction,
							project, FolderType.SalesOrder);
					}

					// These fields are set on every structure, whether found or new. A re-import
					// therefore overwrites the elevation, category and import pattern of matching
					// structures.
					structure.Name = nameCandidate;
					structure.Elevation = elevation;
					structure.Category = selectedCategoryAndImportPattern.Key;
					structure.CategoryId = selectedCategoryAndImportPattern.Key.Id;
					structure.HasOptionsModel = true;
					// The pattern XML comes from the scheme matched to this category in the
					// dictionary.
					structure.ModelImportPatternXML = selectedCategoryAndImportPattern.Value?.XML;

					// With no linked structure, the first structure handled becomes the one passed
					// to the importer. That is the first category of the first elevation in key
					// order.
					if (stickTimberStructure == null)
					{
						stickTimberStructure = structure;
					}
				}
			}

			// Saves the order so the structures named and categorised above are stored before the
			// model is imported into them. The second save then stores whatever the import changed
			// on the order.
			_orderTransactionManagerBC.Update(readOptionsModelArgs.OrderTransaction, refreshOTPTrackerSummary: false);
			_modelImporter.ImportOptionsModel(elevations, readOptionsModelArgs, stickTimberStructure);
			_orderTransactionManagerBC.Update(readOptionsModelArgs.OrderTransaction, refreshOTPTrackerSummary: false);
		}

		private string GenerateStructureReference(Project project, OrderTransaction orderTransaction, Structure structure)
		{
			// The customer's company profile, the sales person and the facility's numbering system
			// feed the reference format.
			var companyProfile = _companyProfileManagerBC.Get(orderTransaction.CustomerId);
			var employee = _employeeManagerBC.Get(orderTransaction.SalesPersonId);
			var numberingSystem = _numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(
				owner: project.Facility,
				categoryType: CategoryType.StructureReference);
			// This is passed as the generator's out parameter. The value it returns is not used
			// here.
			var incrementedPortionOfReference = string.Empty;

			return _numberingSystemManagerBC.GenerateReferenceForStructure(
				numberingSystem: numberingSystem,
				facility: project.Facility,
				companyProfile: companyProfile,
				salesPerson: employee,
				projectId: project.Id,
				orderTransactionId: orderTransaction.Id,
				structureId: structure.Id,
				structureDbId: structure.DatabaseId,
				projectReference: project.Reference,
				orderTransactionReference: orderTransaction.Reference,
				structureCategoryAlias: structure.CategoryAlias,
				incrementedPortionOfReference: out incrementedPortionOfReference);
		}
	}
}
