/*
 * Imports manually designed truss files into a project structure as component items. Files come
 * either from a chosen set processed on a background worker, or from the model folder during a
 * sync driven by manual component settings. Each file is read, copied into the structure's model
 * folder, and matched by name against the framing model and the structure's components. A truss
 * with no match gets a new component and item. A structure-only match can be overwritten, after
 * asking the user unless an apply-to-all answer is already held in a caller-owned ref flag.
 * Dialogs go through the WPF application dispatcher, and the failed-or-undesigned answer is kept
 * in a field until it is reset.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.LaborRates;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.LaborRates;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.User;
using LormeNix.Common.BusinessEntities.User.Security;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.UI.Messages;
using LormeNix.Core.Units;
using LormeNix.Defaults;
using LormeNix.Defaults.Generators;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.MaterialManagement.BusinessModel.Estimators;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.ExtensionMethods;
using LormeNix.Materials.ModelAccess;
using ApplicationCategoryNode = LormeNix.Administration.BusinessEntities.Integration.ApplicationCategoryNode;
using LormeNix.Materials.Settings.Model;
using LormeNix.Materials.View;
using LormeNix.Materials.ModelAccess.Connection;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common.ModelReaders;
using LormeNix.Management.Common.UI.Messages;
using LormeNix.Management.Diagnostics;
using LormeNix.Management.Settings.Model;
using LormeNix.Projects.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Integration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductionScheduling.TransactionControl;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Integration;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.Tracking;
using LormeNix.ProjectManagement.Resources;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;
using LormeNix.TrussHelper.ModelGenerationHelpers;
using LormeNix.TrussTemplates.BusinessEntities.Keysize;
using LormeNix.UnitSystem.Engine.Measure.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using LormeNix.Management.Common.UI.Widgets.ArchitecturalScale.Measure;
using LormeNix.Projects.UI.Services;
using Component = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Component;
using FusionResource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Projects.UI.Services.ImportSync
{
	/// <summary>
	/// Apart from the nullable answer field, every member works only on its arguments and the
	/// injected collaborators.
	/// </summary>
	public sealed class TrussImporter : ITrussImporter
	{
		private readonly IModelFileReader _modelFileReader;
		private readonly IComponentItemCreatorUpdater _componentItemCreatorUpdater;
		private readonly ITrussDialogService _trussDialogService;
		private readonly FilepathService _filepathService;
		private readonly IProjectsDialogService _projectDialogService;
		/// <summary>
		/// Passed by ref to CreateNewComponentItemAndComponent in both import paths, so whatever
		/// value that call leaves here is seen by every later call on this instance; null means no
		/// answer is held.
		/// </summary>
		private bool? _isImportAllFailedOrUndesignedItems;
		public TrussImporter(IModelFileReader modelFileReader, IComponentItemCreatorUpdater componentItemCreatorUpdater, ITrussDialogService trussDialogService, FilepathService filepathService, IProjectsDialogService projectDialogService)
		{
			_modelFileReader = modelFileReader;
			_componentItemCreatorUpdater = componentItemCreatorUpdater;
			_trussDialogService = trussDialogService;
			_filepathService = filepathService;
			_projectDialogService = projectDialogService;
		}
		/// <summary>
		/// Clears the remembered answer so the next import starts without one.
		/// </summary>
		internal void ResetImportAllFailedOrUndesignedItemsOption()
		{
			_isImportAllFailedOrUndesignedItems = null;
		}
		/// <summary>
		/// Handles one truss that was already read. The ref flags belong to the caller and carry
		/// the duplicate-warning and overwrite-all answers from one truss to the next in a batch.
		/// </summary>
		public void ImportManualTruss(ITruss truss, int? trussQuantity, IItemContainer parent, Structure structure, IPricingEngine pricingEngine, bool isUpdateDesign, BrokenRule readingTrussError, List<BrokenRule> errors, ref bool suppressDuplicateWarnings, ref bool? overwriteAllManualTrusses, List<string> modelTrusses, List<ComponentItem> importedItems)
		{
			var structureBc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
			// Model entries are backslash-separated paths, so only the last segment is compared,
			// and case-sensitively: an entry ending in "\T01" matches truss T01 but not t01. The
			// structure check on the next line ignores case.
			var isTrussInModel = modelTrusses.Exists(t => t.Split('\\').Last().Equals(truss.Name));
			var isTrussInStructure = structure.Components.Any(c => c != null && c.Name != null && c.Name.Equals(truss.Name, StringComparison.CurrentCultureIgnoreCase));
			if (isTrussInModel || isTrussInStructure)
			{
				// Starts true only when the model has no match; it is cleared below if the
				// structure holds duplicates.
				var isTrussOnlyInStructure = !isTrussInModel;
				var trussPathInModel = GetTrussPathInModel(isTrussInModel, truss.Name, modelTrusses);
				var trussPathInStructure = string.Empty;
				if (isTrussInStructure)
				{
					// Only same-name items that have no framing model references, or that sit
					// under a different parent from the import target, count as duplicates. A
					// referenced item under the same parent does not count.
					var duplicates = structureBc.GetItems(structure).Where(
						i => i != null
							&& i.Name != null
							&& i.Name.Equals(truss.Name, StringComparison.CurrentCultureIgnoreCase)
							&& (!i.FramingModelReferences.Any() || parent.DatabaseId != i.ParentDbId));

					// Finding duplicates makes the truss count as more than structure-only, so the
					// overwrite below is skipped and the duplicate warning can show instead.
					if (duplicates.Any())
					{
						trussPathInStructure = GetTrussPathInStructure(duplicates);
						isTrussOnlyInStructure = false;
					}
				}

				if (isTrussInStructure && isTrussOnlyInStructure)
				{
					// A plain import asks the user or reuses the apply-to-all answer. A design
					// update overwrites the first same-name component without asking.
					if (!isUpdateDesign)
					{
						AskAndOverwriteTruss(structure, pricingEngine, truss.Name, truss, parent, importedItems, ref overwriteAllManualTrusses, readingTrussError);
					}
					else
					{
						var existingComponent = structure.Components.FirstOrDefault(c => c != null && c.Name != null && c.Name.Equals(truss.Name, StringComparison.CurrentCultureIgnoreCase));
						OverwriteExistingItem(existingComponent, importedItems, truss, parent, structure, pricingEngine, isUpdateDesign, readingTrussError);
					}
				}

				// Only show this the first time a duplicate(ish) truss is found to avoid spamming the user on a simple change and resync that duplicates a large number of trusses.
				if (!isTrussOnlyInStructure && !suppressDuplicateWarnings)
				{
					// The dialog's return value becomes the caller's flag, so the user's choice in
					// this dialog decides whether later trusses in the batch show it again.
					suppressDuplicateWarnings = Application.Current.Dispatcher.Invoke(() => _trussDialogService.ShowImportTrussDuplicateRemovalWarningDialog(truss.Name, trussPathInStructure, trussPathInModel));
				}
			}
			else
			{
				// A truss read with an error creates nothing here; the error is recorded at the
				// end of the method.
				if (readingTrussError == null)
				{
					var newComponentItem = _componentItemCreatorUpdater.CreateNewComponentItemAndComponent(truss, structure, parent, pricingEngine, _projectDialogService.CheckDesignStatus, ref _isImportAllFailedOrUndesignedItems);
					if (newComponentItem != null)
					{
						importedItems.Add(newComponentItem);
						newComponentItem.ApplicationCategoryId = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.ManualTruss);
					}
				}
			}

			if (trussQuantity != null)
			{
				// importedItems may hold several items with this name, ignoring case. That can
				// happen when an overwrite adds several component items with the same name, and
				// the last one added is then used.
				var quantityItem = importedItems.LastOrDefault(ci => string.Equals(ci.Name, truss.Name, StringComparison.OrdinalIgnoreCase));
				// If no imported item carries this name, for example because the user declined the
				// overwrite, the quantity override is dropped.
				if (quantityItem != null)
				{
					quantityItem.TotalQuantity = trussQuantity.Value;
				}
			}

			if (readingTrussError != null)
			{
				// The read error is added only if no error with the same message is already
				// listed, so identical failures from several files appear once.
				if (!errors.FirstOrDefault(em => em.ErrorMessage == readingTrussError.ErrorMessage).Exists())
				{
					errors.Add(readingTrussError);
				}
			}
		}

		/// <summary>
		/// Runs the per-truss import for every file from the provider. The returned list holds new
		/// and overwritten items, and it is emptied if the worker is cancelled.
		/// </summary>
		public List<ComponentItem> ImportManualTrusses(TrussFileProvider trussFileProvider, IItemContainer parent, Structure structure, OrderTransaction order, IPricingEngine pricingEngine, bool isUpdateDesign, BackgroundWorker worker, List<BrokenRule> errors)
		{
			// Null means the user has not chosen apply-to-all yet; AskAndOverwriteTruss may set it
			// to true or false.
			bool? overwriteAllManualTrusses = null;
			var suppressDuplicateWarnings = false;
			var importedItems = new List<ComponentItem>();
			var trussIndex = 0;
			var filesCount = trussFileProvider.FileCount;
			// The model's truss paths are read once and reused for every file in the batch.
			var modelTrusses = GetModelTrusses(structure, order.UseAlternateDesignPath);

			// ReSharper disable once UnusedVariable
			var structureBc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
			foreach (var file in trussFileProvider.Files)
			{
				// Cancellation discards the list of items imported so far and stops before the
				// next file.
				if (worker.CancellationPending)
				{
					importedItems.Clear();
					break;
				}
				Log.Debug("TrussImporter.ImportManualTrusses|Manually importing truss|File=" + file);

				// A truss can come back together with an error, for example when the copy into the
				// model folder fails. ImportManualTruss then records that error without creating
				// an item.
				var readingTrussError = ReadTrussAndGenerateTrussFile(structure, file, out var truss);
				if (truss != null)
				{
					int? trussQuantity = null;
					if (trussFileProvider.TryGetOverriddenQuantity(file, out var quantity))
					{
						trussQuantity=quantity;
					}
					ImportManualTruss(truss, trussQuantity, parent, structure, pricingEngine, isUpdateDesign, readingTrussError, errors, ref suppressDuplicateWarnings, ref overwriteAllManualTrusses, modelTrusses, importedItems);
				}
				else if (readingTrussError != null)
				{
					errors.Add(readingTrussError);
				}

				trussIndex++;
				// Integer percentage; for example, after 3 of 8 files, 3 * 100 / 8 reports 37.
				worker.ReportProgress(trussIndex * 100 / filesCount);
			}

			return importedItems;
		}

		/// <summary>
		/// Runs only when the import pattern selects a manual component category. It builds roof
		/// and floor settings for stray truss files, lets the user edit them, reimports the moved
		/// trusses, and saves every setting back to the structure.
		/// </summary>
		public List<Item> ImportManualTrussesDuringSync(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, StructureModel structureModel, string filePath)
		{
			var importedItems = new List<Item>();
			if (structureModel.ImportPatternSelectedApplicationCategories.Any(cat => MgmtSchemeManagerBC.IsManualComponent(cat.NodeTypeId)))
			{
				var settings = GetSettings(filePath, structure.ManualComponentSettingsXML, structure, structureModel.ListOfNodes, structureModel.ImportPatternSelectedApplicationCategories, structureModel.SimplifiedFramingModel);
				if (settings.Any())
				{
					// Set inside the dispatcher call. A null or false result leaves the stored
					// settings XML unchanged and imports nothing.
					bool? dialogResult = null;
					Application.Current.Dispatcher.Invoke(() =>
					{
						dialogResult = _trussDialogService.ShowManualComponentSettingsDialog(settings);
					});

					if (dialogResult.GetValueOrDefault())
					{
						// Only move settings trigger a reimport; NoSetting entries are saved but
						// not imported.
						var relevantNewSettings = settings.Where(x => x.SettingType == ManualComponentSettingType.MoveFromRoofToFloor || x.SettingType == ManualComponentSettingType.MoveFromFloorToRoof);
						if (relevantNewSettings.Any())
						{
							// Runs a roof pass, then a floor pass; each pass keeps only the
							// settings whose IsFloor matches.
							importedItems.AddRange(ImportManualTrusses(structureModel.ListOfNodes, structureModel.ImportPatternSelectedApplicationCategories, structure, orderTransaction, pricingEngine, filePath, relevantNewSettings, false));
							importedItems.AddRange(ImportManualTrusses(structureModel.ListOfNodes, structureModel.ImportPatternSelectedApplicationCategories, structure, orderTransaction, pricingEngine, filePath, relevantNewSettings, true));
						}
						// All settings are stored sorted by truss name, including new NoSetting
						// ones, so the next sync treats them as existing settings.
						structure.ManualComponentSettingsXML =
							MgmtSchemeManagerBC.GetStringFromManualComponentSettingNodes
							((from s in settings orderby s.TrussName select s).ToList());
					}
				}
			}

			return importedItems;
		}

		/// <summary>
		/// Returns truss paths beginning with the model file name, or an empty list when the
		/// structure has no model or the model is NonMMDLModel.
		/// </summary>
		public List<string> GetModelTrusses(Structure structure, bool useAlternateDesignPath)
		{
			var listOfAllModelTrusses = new List<string>();
			if (structure.HasModel)
			{
				var modelBc = ManagerBCMapper.Instance.GetManagerBC<ModelManagerBC, Model>();
				var model = modelBc.Get(structure.ModelId.Value);
				if (model != null && model.ModelType != ModelType.NonMMDLModel)
				{
					var filePath = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath;

					// The useAlternateDesignPath flag chooses which model application plug-in
					// reads the model file.
					var modelApplicationPlugIn = PluginProvider.GetModelApplicationPlugIn(useAlternateDesignPath);
					var modelInfo = modelApplicationPlugIn.GetModelInfo(filePath, false);
					var filename = Path.GetFileName(filePath);
					listOfAllModelTrusses = GetListOfAllModelTrusses(modelInfo.FramingModel, true, filename);
				}
			}
			return listOfAllModelTrusses;
		}

		/// <summary>
		/// Walks levels, truss packages, excluded levels and the non-model group, collecting items
		/// in the manual truss category. Paths such as "House.mmdl\Level 1\Walls\T01" are built
		/// either way, but they are only kept when includePath is true.
		/// </summary>
		public List<string> GetListOfAllModelTrusses(IFramingModel framingModel, bool includePath = false,
			string mmdlFile = "")
		{
			var listOfAllModelTrusses = new List<string>();
			var trussAppCat = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.ManualTruss);
			foreach (var level2 in framingModel.Levels)
			{
				PopulateModelTrusses(new List<IEntityItem>(), level2.Groups, trussAppCat, listOfAllModelTrusses,
					includePath, mmdlFile + "\\" + level2.Name);
			}

			if (framingModel.TrussPackages.Subgroups.Any())
			{
				foreach (var trussPackage in framingModel.TrussPackages.Subgroups)
				{
					var groups = new List<IGroup>();
					// Each package is passed as the only group, so its own items and subgroups are
					// walked recursively.
					groups.Add(trussPackage);
					PopulateModelTrusses(new List<IEntityItem>(), groups, trussAppCat, listOfAllModelTrusses,
						includePath, mmdlFile + "\\" + trussPackage.Name);
				}
			}

			foreach (var level2 in framingModel.ExcludedLevels)
			{
				PopulateModelTrusses(new List<IEntityItem>(), level2.Groups, trussAppCat, listOfAllModelTrusses,
					includePath, mmdlFile + "\\" + level2.Name);
			}

			// The non-model group's items are scanned directly, without subgroups, under a
			// resource-named folder segment.
			PopulateModelTrusses(framingModel.NonModelGroup.EntityItems, new List<IGroup>(), trussAppCat,
				listOfAllModelTrusses, includePath, mmdlFile + "\\" + FusionResource.Model_Component_Trusses);
			return listOfAllModelTrusses;
		}

		/// <summary>
		/// Reuses a held apply-to-all answer without a dialog. Otherwise it asks, and stores the
		/// answer, whether yes or no, only when the user ticks apply to all. A no answer changes
		/// nothing.
		/// </summary>
		private void AskAndOverwriteTruss(Structure structure, IPricingEngine pricingEngine, string itemName, ITruss truss, IItemContainer parent, List<ComponentItem> importedItems, ref bool? overwriteAllManualTrusses, BrokenRule errorInfo)
		{
			var existingComponent = structure.Components.FirstOrDefault(c => c != null && c.Name != null && c.Name.Equals(itemName, StringComparison.CurrentCultureIgnoreCase));

			bool overwriteTruss = false;
			if (!overwriteAllManualTrusses.HasValue)
			{
				bool applyToAll = false;
				Application.Current.Dispatcher.Invoke(() =>
				{
					overwriteTruss = _trussDialogService.ShowImportTrussOptionsDialog(existingComponent, out applyToAll);
				});
				if (applyToAll)
				{
					overwriteAllManualTrusses = overwriteTruss;
				}
			}
			else
			{
				overwriteTruss = overwriteAllManualTrusses.Value;
			}

			if (overwriteTruss)
			{
				OverwriteExistingItem(existingComponent, importedItems, truss, parent, structure, pricingEngine, false, errorInfo);
			}
		}

		/// <summary>
		/// Builds dialog text: a heading, then each matching model path on its own tab-indented
		/// line. It is empty when the truss is not in the model.
		/// </summary>
		private string GetTrussPathInModel(bool isTrussInModel, string itemName, List<string> modelTrusses)
		{
			string trussPathInModel = string.Empty;
			if (isTrussInModel)
			{
				trussPathInModel = FusionResource.TrussPath_In_Model + "\n\t";
				foreach (var s in modelTrusses.Where(t => t.Split('\\').Last().Equals(itemName)))
				{
					trussPathInModel += s + "\n\t";
				}
			}
			return trussPathInModel;
		}

		/// <summary>
		/// Builds the same kind of text for structure duplicates, using a freshly configured
		/// ItemLocationConverter to format each duplicate's location.
		/// </summary>
		private string GetTrussPathInStructure(IEnumerable<Item> duplicates)
		{
			string trussPathInStructure = FusionResource.TrussPath_In_Structure+"\n\t";
			foreach (var duplicate in duplicates)
			{
				ItemLocationConverter converter = new ItemLocationConverter();
				converter.UseReferenceWhenNameNotAvailable = true;
				converter.IncludeItemName = true;
				trussPathInStructure += converter.Convert(duplicate, null, null, null) + "\n\t";
			}
			return trussPathInStructure;
		}
		/// <summary>
		/// For each file, a component matched by name without its extension (ignoring case) is
		/// reused. A matching unreferenced item in the container is updated; otherwise a new item
		/// is made on that component. With no matching component, both a component and an item are
		/// created. Only newly created items are returned, and read errors go into the given list.
		/// </summary>
		private IEnumerable<Item> ImportManualTrussesDuringSync(IEnumerable<string> files,
			IItemContainer itemContainer, OrderTransaction order, Structure structure, IPricingEngine pricingEngine, List<BrokenRule> errors)
		{
			var importedItems = new List<ComponentItem>();
			foreach (var file in files)
			{
				var readingTrussError = ReadTrussAndGenerateTrussFile(structure, file, out var truss);
				if (readingTrussError == null)
				{
					string itemName = Path.GetFileNameWithoutExtension(file);
					// Only an item in this container that is not linked to the framing model is
					// treated as the existing item.
					var existingComponentItem = itemContainer.Items.OfType<ComponentItem>().FirstOrDefault(x => string.Equals(x.Name, itemName, StringComparison.OrdinalIgnoreCase) && !(x.FramingModelReferences.Any()));
					var existingComponent = structure.Components.FirstOrDefault(c => c.Name != null && (c.Name.ToUpper() == itemName.ToUpper()));
					if (existingComponent != null)
					{
						// if trying to add component that already exists, update the components instead of adding new ones
						Dictionary<Guid, Guid> originalAndNewLocalIds = new Dictionary<Guid, Guid>();
						if (existingComponentItem == null)
						{
							existingComponentItem = _componentItemCreatorUpdater.CreateNewItemWithExistingComponent(truss, itemContainer, existingComponent, pricingEngine, null, null, originalAndNewLocalIds);
							importedItems.Add(existingComponentItem);
						}
						else
						{
							// The fourth argument is false when the item's manual cost change
							// status has the LaborCost flag set.
							_componentItemCreatorUpdater.FillComponent(existingComponent, truss, null, existingComponentItem.ManualCostChangeStatus.HasFlag(ManualCostChangeStatus.LaborCost) == false, originalAndNewLocalIds);
							_componentItemCreatorUpdater.UpdateComponentItem(existingComponentItem, truss, null, stockLengthProvider: null, ignoreSavingLaborSettings: false, originalAndNewLocalIds: originalAndNewLocalIds);
						}

					}
					else
					{
						existingComponentItem = _componentItemCreatorUpdater.CreateNewComponentItemAndComponent(truss, structure, itemContainer, pricingEngine, _projectDialogService.CheckDesignStatus, ref _isImportAllFailedOrUndesignedItems);
						if (existingComponentItem != null)
						{
							importedItems.Add(existingComponentItem);
						}
					}
					if (existingComponentItem != null)
					{
						// Updated items are not returned, but they still get the manual truss
						// category.
						existingComponentItem.ApplicationCategoryId = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.ManualTruss);
					}
				}
				else
				{
					errors.Add(readingTrussError);
				}
			}

			return importedItems;
		}

		/// <summary>
		/// Picks the floor or roof manual truss category id and returns the matching selected node,
		/// or null when that category is not selected.
		/// </summary>
		private ApplicationCategoryNode GetManualTrussSelectedNode(IEnumerable<ApplicationCategoryNode> selectedAppCats, bool isFloor)
		{
			var appCatId = isFloor ? MgmtSchemeManagerBC.ApplicationCategoryId_ManualFloorTrusses : MgmtSchemeManagerBC.ApplicationCategoryId_ManualRoofTrusses;
			return selectedAppCats.FirstOrDefault(cat => cat.NodeTypeId == appCatId);
		}

		/// <summary>
		/// Depth-first search for the node with the same type id. Containers are added while the
		/// recursion unwinds, so the list runs innermost first: Set A &gt; Set B &gt; category
		/// gives [B, A]. A match at top level leaves the list empty.
		/// </summary>
		private bool PopulateChainContainers(List<ImportTemplateNode> listOfNodes, ApplicationCategoryNode selectedNode, List<ContainerNode> chainContainers)
		{
			foreach (var node in listOfNodes)
			{
				if (node is ApplicationCategoryNode appCatNode)
				{
					if (appCatNode.NodeTypeId == selectedNode.NodeTypeId)
					{
						return true;
					}
				}
				else if (node is ContainerNode container)
				{
					if (PopulateChainContainers(node.ChildImportTemplateNodes, selectedNode, chainContainers))
					{
						chainContainers.Add(container);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// For example, folder "Jobs\J1" and truss "T01" give "Jobs\J1\T01" followed by the
		/// resource truss extension.
		/// </summary>
		private string CombineFullTrussFileName(string filePath, string trussName)
		{
			return Path.Combine(filePath, trussName + Resource.ImportTruss_TrussFileExtension);
		}

		/// <summary>
		/// Returns null when the category is not selected, and the structure itself when the
		/// category sits at top level. Otherwise it walks sets by exact name from outermost to
		/// innermost, creating missing ones when allowed; without creation, a missing level yields
		/// null.
		/// </summary>
		private IItemContainer GetImportContainer(Structure structure, List<ImportTemplateNode> listOfNodes, IEnumerable<ApplicationCategoryNode> selectedAppCats, bool isFloor, bool createContainerIfDoesNotExist)
		{
			IItemContainer itemContainer = null;

			var selectedNode = GetManualTrussSelectedNode(selectedAppCats, isFloor);
			if (selectedNode != null)
			{
				itemContainer = structure;
				var chainContainers = new List<ContainerNode>();
				PopulateChainContainers(listOfNodes, selectedNode, chainContainers);
				if (chainContainers.Any())
				{
					// Reversal turns the innermost-first chain into outermost-first, so each name
					// is looked up among the sets of the previous level.
					chainContainers.Reverse();
					var setBc = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(Set).Name) as SetBC;
					var topSets = structure.GetSets();
					foreach (var containerNode in chainContainers)
					{
						var containerSet = topSets.FirstOrDefault(s => s.Name == containerNode.Name);
						if (containerSet == null)
						{
							if (createContainerIfDoesNotExist)
							{
								// A created set gets the node's name and the Standard set type
								// before the walk continues into it.
								containerSet = setBc.CreateEntityByParent((BaseEntity)itemContainer) as Set;
								containerSet.Name = containerNode.Name;
								containerSet.SetTypeId = SystemSelectionListItemIds.Standard;
								topSets.Add(containerSet);
							}
							else
							{
								itemContainer = null;
								break;
							}
						}

						topSets = containerSet.GetSets();
						itemContainer = containerSet;
					}
				}
			}

			return itemContainer;
		}

		/// <summary>
		/// Recursive collector. Each group's name is appended to the path before its items and
		/// subgroups are visited. Exact-string duplicates are skipped, so with includePath false,
		/// trusses with the same name in different groups collapse to one entry.
		/// </summary>
		private void PopulateModelTrusses(IEnumerable<IEntityItem> items, IEnumerable<IGroup> groups, Guid trussAppCat, List<string> trusses,
			bool includePath, string path)
		{
			foreach (var entityItem in items.OfType<IModelEntityItem>()
				         .Where(i => i.ApplicationCategoryId == trussAppCat))
			{
				var trussName = entityItem.Name;
				if (includePath)
				{
					trussName = path + "\\" + trussName;
				}

				if (!trusses.Contains(trussName))
				{
					trusses.Add(trussName);
				}
			}

			foreach (IGroup group in groups)
			{
				PopulateModelTrusses(group.EntityItems, group.Subgroups, trussAppCat, trusses, includePath,
					path + "\\" + group.Name);
			}
		}

		/// <summary>
		/// Handles one category of move settings: it gets or creates the target container, removes
		/// old items that are about to be replaced, then imports the named truss files into the
		/// container. Read errors are collected in a list local to this method.
		/// </summary>
		private IEnumerable<Item> ImportManualTrusses(List<ImportTemplateNode> listOfNodes, IEnumerable<ApplicationCategoryNode> selectedAppCats, Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, string filePath, IEnumerable<ManualComponentSetting> allTrussesSettings, bool isFloor)
		{
			List<Item> importedItems = new List<Item>();
			var trussesSettings = allTrussesSettings.Where(s => s.IsFloor == isFloor);
			
			if (trussesSettings.Any())
			{
				// Create new truss folder

				var container = GetImportContainer(structure, listOfNodes, selectedAppCats, isFloor, true);
				if (container != null)
				{
					List<string> trussFiles = new List<string>();

					foreach (var trussName in trussesSettings.Select(s => s.TrussName))
					{
						// Remove truss item if found in order and its file reads, so that it will be replaced.
						Item existingItem = structure.Items.FirstOrDefault(x =>
							string.Equals(x.Name, trussName, StringComparison.OrdinalIgnoreCase));

						BrokenRule existingTrussReadError = null;
						// The old item is removed only when its file reads without error, so an
						// unreadable file leaves the existing item in place.
						if (existingItem != null && _modelFileReader.ReadTruss(CombineFullTrussFileName(filePath, trussName), ref existingTrussReadError) != null && existingTrussReadError == null)
						{
							var itemBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext,
								typeof(Item).Name) as ItemBC;
							var parent = ItemBC.GetParentFromStructureByItemId(structure, existingItem.Id);
							if (parent != null)
							{
								itemBC.RemoveFromParent(existingItem, parent);
							}
						}

						trussFiles.Add(CombineFullTrussFileName(filePath, trussName));
					}

					var errors = new List<BrokenRule>();
					importedItems.AddRange(ImportManualTrussesDuringSync(trussFiles, container, orderTransaction, structure, pricingEngine, errors));
				}
			}
			return importedItems;
		}

		/// <summary>
		/// Combines stored and newly found settings for both categories. The result order is new
		/// roof, new floor, old roof, old floor. The new-roof list itself is extended and returned.
		/// </summary>
		private List<ManualComponentSetting> GetSettings(string filePath, string existingSettingsXML, Structure structure, List<ImportTemplateNode> listOfNodes, IEnumerable<ApplicationCategoryNode> selectedAppCats, IFramingModel framingModel)
		{
			// There are two categories: Truss == floor and Truss == roof         
			var manualTrussFiles = GetManualTrussFilesFromModelFolder(filePath, framingModel);
			var allExistingSettings = MgmtSchemeManagerBC.GetManualComponentSettingNodesFromString(existingSettingsXML);

			List<ManualComponentSetting> roofTrussOldSettings = new List<ManualComponentSetting>();
			List<ManualComponentSetting> roofTrussNewSettings = new List<ManualComponentSetting>();
			PopulateSettingsForCategory(ref roofTrussOldSettings, ref roofTrussNewSettings, allExistingSettings, filePath, manualTrussFiles, structure, listOfNodes, selectedAppCats, false);

			List<ManualComponentSetting> floorTrussOldSettings = new List<ManualComponentSetting>();
			List<ManualComponentSetting> floorTrussNewSettings = new List<ManualComponentSetting>();
			PopulateSettingsForCategory(ref floorTrussOldSettings, ref floorTrussNewSettings, allExistingSettings, filePath, manualTrussFiles, structure, listOfNodes, selectedAppCats, true);


			var oldAndNewSettings = roofTrussNewSettings;
			oldAndNewSettings.AddRange(floorTrussNewSettings);
			oldAndNewSettings.AddRange(roofTrussOldSettings);
			oldAndNewSettings.AddRange(floorTrussOldSettings);

			return oldAndNewSettings;
		}

		/// <summary>
		/// Lists folder files ending in the truss extension (ignoring case) that are not named
		/// after a framing model truss. If the folder has T01 and M01 and the model has T01, only
		/// M01 is returned.
		/// </summary>
		private List<string> GetManualTrussFilesFromModelFolder(string filePath, IFramingModel framingModel)
		{
			List<string> modelTrussFiles = new List<string>();
			foreach (var modelTruss in GetListOfAllModelTrusses(framingModel))
			{
				modelTrussFiles.Add(CombineFullTrussFileName(filePath, modelTruss));
			}
			return new List<string>(FileSystemLogger.Directory.GetFiles(filePath, "GetManualTrussFilesFromModelFolder").Where(x =>
				x.EndsWith(Resource.ImportTruss_TrussFileExtension, true, null) && !modelTrussFiles.Any(t => t.Equals(x, StringComparison.InvariantCultureIgnoreCase))));
		}

		/// <summary>
		/// This function will return old settings, and new settings which needs to be added in structure, from an existing non empty list of new and old settings
		/// </summary>
		/// <param name="oldSettings"></param>
		/// <param name="newSettings"></param>
		/// <param name="allExistingSettings"></param>
		/// <param name="filePath"></param>
		private void PopulateSettingsForCategory(ref List<ManualComponentSetting> oldSettings, ref List<ManualComponentSetting> newSettings, List<ManualComponentSetting> allExistingSettings, string filePath, List<string> manualTrussFiles, Structure structure, List<ImportTemplateNode> listOfNodes, IEnumerable<ApplicationCategoryNode> selectedAppCats, bool isFloor)
		{
			// When this category is not selected, both lists stay as GetSettings created them,
			// empty.
			if (GetManualTrussSelectedNode(selectedAppCats, isFloor) == null)
			{
				return;
			}

			var manualTrussNames = new List<string>();
			oldSettings = allExistingSettings.Where(s => s.IsFloor == isFloor).ToList();

			var container = GetImportContainer(structure, listOfNodes, selectedAppCats, isFloor, false);
			if (container != null)
			{
				var productCategory = isFloor ? ProductCategoryEnum.Floor : ProductCategoryEnum.Roof;
				// The container is looked up without creating sets, and only component items whose
				// component product type matches this category are counted.
				manualTrussNames = (from t in container.GetItems().OfType<ComponentItem>() where t.Component.ProductType == productCategory select t.Name).ToList();
			}
			
			// Drops a move setting whose truss is no longer an item in the container, and any
			// setting whose file is no longer in the folder list. For example, a stored M01
			// roof-to-floor setting with no M01 item is dropped, so CreateNewSettings then makes a
			// fresh entry for M01.
			oldSettings.RemoveAll(s => ((s.SettingType == ManualComponentSettingType.MoveFromRoofToFloor || s.SettingType == ManualComponentSettingType.MoveFromFloorToRoof) && !manualTrussNames.Any(st => st.Equals(s.TrussName, StringComparison.InvariantCultureIgnoreCase))) || !manualTrussFiles.Any(mt => mt.Equals(CombineFullTrussFileName(filePath, s.TrussName), StringComparison.InvariantCultureIgnoreCase)));
			newSettings = CreateNewSettings(manualTrussFiles, oldSettings, isFloor);
		}
		/// <summary>
		/// Makes a NoSetting entry marked new for each file that has no old setting (names compared
		/// case-sensitively). Files that do not read are skipped, and the category comes from the
		/// truss defaults.
		/// </summary>
		private List<ManualComponentSetting> CreateNewSettings(List<string> manualTrussFiles, List<ManualComponentSetting> oldSettings, bool createFloorSettings)
		{
			List<ManualComponentSetting> newSettings = new List<ManualComponentSetting>();
			foreach (var mtf in manualTrussFiles)
			{
				string trussName = Path.GetFileNameWithoutExtension(mtf);
				if (!oldSettings.Any(w => w.TrussName == trussName))
				{
					BrokenRule readingTrussError = null;
					ITruss truss = _modelFileReader.ReadTruss(mtf, ref readingTrussError);
					if (truss != null)
					{
						bool isFloor = truss.Defaults.TrussApplicationType == TrussApplicationType.Floor;
						if (isFloor == createFloorSettings)
						{
							newSettings.Add(new ManualComponentSetting { TrussName = trussName, SettingType = ManualComponentSettingType.NoSetting, IsNew = true, IsFloor = isFloor});
						}
					}
				}
			}
			return newSettings;
		}

		/// <summary>
		/// Does nothing when the truss read failed. It fills the shared component once, overwrites
		/// every same-name component item in the structure, then adds an item to the target
		/// container if none of those items already sits there.
		/// </summary>
		private void OverwriteExistingItem(Component existingComponent, List<ComponentItem> importedItems, ITruss truss, IItemContainer itemContainer, Structure structure, IPricingEngine pricingEngine, bool isUpdateDesign, BrokenRule trussReadingError)
		{
			if (trussReadingError == null)
			{
				bool isItemContainerInQuote = false;
				// ReSharper disable once UnusedVariable
				var structureBc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
				// Matches names ignoring case by upper-casing both; a component with a null name
				// matches nothing.
				var componentItems = structureBc.GetComponentItems(structure).Where(it => existingComponent.Name != null && it.Name.ToUpper() == existingComponent.Name.ToUpper());
				// The container type decides how membership is tested; any other type leaves the
				// flag false, so a new item is always added.
				if (itemContainer is Structure)
				{
					isItemContainerInQuote = componentItems.Any(x => x.IsChildOfStructure);
				}
				else if (itemContainer is Set)
				{
					// ReSharper disable once SuspiciousTypeConversion.Global
					isItemContainerInQuote = componentItems.Any(x => x.SetId == itemContainer.Id);
				}
				else if (itemContainer is Option)
				{
					isItemContainerInQuote = componentItems.Any(x => x.OptionId == itemContainer.Id);
				}

				// One map is shared by the fill, every overwrite and the new item, so all of them
				// see the same id mappings.
				var originalAndNewLocalIds = new Dictionary<Guid, Guid>();
				
				_componentItemCreatorUpdater.FillComponent(existingComponent, truss, null, true, originalAndNewLocalIds);

				foreach (var componentItem in componentItems)
				{
					_componentItemCreatorUpdater.OverwriteComponentItem(componentItem, truss, isUpdateDesign, originalAndNewLocalIds);
					importedItems.Add(componentItem);
					componentItem.ApplicationCategoryId = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.ManualTruss);
				}

				if (!isItemContainerInQuote)
				{
					var newComponentItem = _componentItemCreatorUpdater.CreateNewItemWithExistingComponent(truss, itemContainer, existingComponent, pricingEngine, null, null, originalAndNewLocalIds);
					importedItems.Add(newComponentItem);
					newComponentItem.ApplicationCategoryId = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.ManualTruss);
				}

			}
		}

		/// <summary>
		/// Reads the truss and, when that succeeds and the file is not already in the structure's
		/// model folder, copies it there, overwriting any existing copy. The truss stays set even
		/// when the folder creation or the copy fails; the error is returned instead.
		/// </summary>
		private BrokenRule ReadTrussAndGenerateTrussFile(Structure structure, string file, out ITruss truss)
		{
			BrokenRule readingTrussError = null;
			
			truss = _modelFileReader.ReadTruss(file, ref readingTrussError);
			ITrussHelper trussHelper = _componentItemCreatorUpdater.CreateTrussHelper(truss);

			if (readingTrussError == null)
			{
				var structureBc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
				string modelPath = structureBc.GetModelPath(structure);
				var trussName = Path.GetFileName(file);
				string existingPath = Path.Combine(modelPath, trussName);

				// The comparison ignores case, so a file already in the model folder is never
				// copied onto itself.
				if (string.Compare(file, existingPath, System.StringComparison.OrdinalIgnoreCase) != 0)
				{
					// A failed folder creation leaves its error in readingTrussError, and the copy
					// is skipped.
					if (_filepathService.TryCreateDirectory(modelPath, out readingTrussError))
					{
						try
						{
							FileSystemLogger.File.Copy(file, existingPath, true, "ReadTrussAndGenerateTrussFile");
							// The design connection is removed only from the copy in the model
							// folder; the source file is left as it was.
							trussHelper.RemoveDesignConnection(existingPath);
						}
						catch (Exception e)
						{
							ExceptionHelper.Instance.ProcessException(e);
							// ReSharper disable once StringLiteralTypo
							readingTrussError = new BrokenRule(Resource.ImportTruss_TRECopyError,
								new[] {file, e.Message});
						}
					}
				}
			}

			return readingTrussError;
		}
	}
}
