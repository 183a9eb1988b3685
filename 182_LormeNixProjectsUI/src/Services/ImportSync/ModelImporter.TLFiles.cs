/*
 * Rebuilds a structure from a TL file and its framing model, and re-syncs existing trusses against
 * a model file. ImportTL first clears the structure. It then reads the model, using the import
 * path when the given model file differs from the stored one and the sync path otherwise. Next it
 * walks the TL file's package list, unpackaged trusses and stacking list to create packages, roof
 * and floor sets, and production group entries. Imported items are priced, the order transaction
 * is updated, and the TL file is copied beside the model. SyncTL re-imports the design of each
 * existing component item that matches a model truss by name, inside that item's current
 * container.
 */
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.Management.Diagnostics;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Persistence.Utilities.TLFile;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Group = LormeNix.ProjectManagement.BusinessEntities.Groups.Group;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.TrussBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LormeNix.Projects.UI.Services.ImportSync
{
	public sealed partial class ModelImporter : IModelImporter
	{
		/// <summary>
		/// Returns the items imported from the TL file, or an empty list when the model cannot be
		/// read. Problems are appended to errors rather than thrown, except where a First call
		/// finds no match.
		/// </summary>
		public IEnumerable<ComponentItem> ImportTL(Structure structure, OrderTransaction orderTransaction, Project project, IPricingEngine pricingEngine, string mmdlFileLocation, string tlFileLocation, List<BrokenRule> errors)
		{
            Log.Debug("ModelImporter.ImportTL|Importing TL|Structure=" + structure?.Reference);
			// Removal runs before anything is read, so a later failure to read the model leaves
			// the structure already emptied.
			Remove(structure, orderTransaction, pricingEngine, true, true);
			foreach (StructureProductionGroup productionGroup in structure.ProductionGroupsCollection)
			{
				// The production groups themselves are kept so the first one can be reused further
				// down; only their entries are cleared so the stacking list does not add
				// duplicates.
				productionGroup.GroupItems.Clear();
			}
			List<ComponentItem> importedItems = new List<ComponentItem>();
			// The import reader is used when the given model file is not the one stored for the
			// structure, and it keeps references and the linked model. When the paths are equal
			// the sync reader is used, and its invalid-file flag is ignored here.
			IModelInfo modelInfo = ((!ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath.Equals(mmdlFileLocation)) ? _modelFileReader.ReadModelFileForImport(mmdlFileLocation, structure, orderTransaction, retainReferenceAndLinkedModel: true) : _modelFileReader.ReadModelFileForSync(orderTransaction, structure, errors, out string _, out bool modelFileInvalid));
			// When no model info comes back, nothing below runs and the empty list is returned.
			if (modelInfo != null)
			{
				// Both flags are passed by ref to every ImportManualTruss call, so whatever one
				// call sets is seen by the calls after it.
				bool? trussModelImportSuppressed = null;
				bool isPackageItemQuantityTrackingSuppressed = false;
				// When suppressed, no dynamic property calculator is built, nothing is calculated
				// or saved, and pricing receives an empty calculator array.
				bool isModelImportSuppressed = _featureSuppressionHelper.GetIsSuppressed(null, FeatureSuppressionTypes.ModelDesignInformationImport);
				List<string> modelTrusses = _trussImporter.GetModelTrusses(structure, orderTransaction.UseAlternateDesignPath);
				ApplicationSelectionListCategoryManagerBC applicationSelectionListCategoryManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>();
				SetManagerBC setManagerBC = ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>();
				GroupManagerBC groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
				ItemManagerBC itemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item>();
				SetBC setBC = new SetBC();
				CachingDynamicPropertyCalculator modelDpsCalculator = (isModelImportSuppressed ? null : new CachingDynamicPropertyCalculator(structure.ModelId.Value, modelInfo.DynamicPropertyCalculators));
				if (!isModelImportSuppressed)
				{
					_orderTransactionManagerBC.CalculateAllDynamicModelPropertyValues(modelDpsCalculator);
				}
				StoreModelSearchValues(modelInfo.FramingModel.JobInfo, modelDpsCalculator);
				// Keyed by the model truss's EntityManagerId and later probed with TL item names.
				// A name with no entry yields an empty sequence, FirstOrDefault gives null, and
				// that TL item is skipped.
				ILookup<string, IModelTruss> modelTrussesLookup = modelInfo.FramingModel.NonModelGroup.EntityItems.OfType<IModelTruss>().ToLookup((IModelTruss truss) => truss.EntityManagerId, (IModelTruss truss) => truss);
				TLFileReader tlFileReader = TLFileReader.FromFile(tlFileLocation);
				// Consolidation runs before the three lists are taken so they reflect the merged
				// truss items.
				tlFileReader.ConsolidateTrussItems();
				IEnumerable<TLItem> stackingList = tlFileReader.StackingList;
				IEnumerable<TLGroup> packageList = tlFileReader.PackageList;
				IEnumerable<TLItem> trussList = tlFileReader.TrussList;
				// First throws if the set type category has no "Other" entry.
				ApplicationSelectionListItem applicationSelectionListItem = applicationSelectionListCategoryManagerBC.Get(ApplicationSelectionListCategoryType.SetType).ApplicationSelectionListItems.First((ApplicationSelectionListItem asli) => asli.Value.Equals("Other"));
				// Both sets are created up front but are only attached to the structure further
				// down if something was imported into them.
				Set roofSet = (Set)setBC.CreateEntityByParent(structure);
				roofSet.Name = "Roof Trusses";
				roofSet.SetType = applicationSelectionListItem;
				Set floorSet = (Set)setBC.CreateEntityByParent(structure);
				floorSet.Name = "Floor Trusses";
				floorSet.SetType = applicationSelectionListItem;
				foreach (TLGroup tlGroup in packageList)
				{
					// One package is created per TL group, always with the first package type id.
					Package package = setManagerBC.CreatePackage(tlGroup.Name, structure.Id, structure.Id, orderTransaction.Id, structure.DatabaseId.Value, orderTransaction.DatabaseId.Value, setManagerBC.GetPackageTypeIds().First(), pricingEngine);
					foreach (TLItem tlPackageItem in tlGroup.Items)
					{
						IModelTruss modelTruss = modelTrussesLookup[tlPackageItem.Name].FirstOrDefault();
						if (modelTruss != null)
						{
							_trussImporter.ImportManualTruss(modelTruss.Truss, tlPackageItem.Quantity, package, structure, pricingEngine, isUpdateDesign: false, null, errors, ref isPackageItemQuantityTrackingSuppressed, ref trussModelImportSuppressed, modelTrusses, importedItems);
							// The imported item is found again by the TL name; First throws if the
							// import produced no item with that name in the package.
							LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item packageItem = package.GetItems().First((LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item structureItem) => structureItem.Name == tlPackageItem.Name);
							packageItem.Description = modelTruss.Truss.Description;
							packageItem.FramingModelReferences.Add(new FramingModelReference(packageItem.Id, modelTruss.ID)
							{
								Quantity = tlPackageItem.Quantity
							});
						}
					}
					// Packages that ended up with no items are not added to the structure.
					if (package.Items.Any())
					{
						structure.GetSets().Add(package);
					}
				}
				// Only unpackaged trusses are placed here; packaged ones were already imported
				// into their packages above.
				foreach (TLItem tlItem in trussList.Where((TLItem item) => item.GroupType == TLGroupType.Unpackaged))
				{
					IModelTruss modelTruss = modelTrussesLookup[tlItem.Name].FirstOrDefault();
					if (modelTruss == null)
					{
						continue;
					}
					IItemContainer container = null;
					// A roof truss goes to the roof set, a floor truss to the floor set, and any
					// other application type straight onto the structure.
					switch (modelTruss.Truss.Defaults.TrussApplicationType)
					{
					case LormeNix.Defaults.TrussApplicationType.Roof:
						container = roofSet;
						break;
					case LormeNix.Defaults.TrussApplicationType.Floor:
						container = floorSet;
						break;
					default:
						container = structure;
						break;
					}
					_trussImporter.ImportManualTruss(modelTruss.Truss, tlItem.Quantity, container, structure, pricingEngine, isUpdateDesign: false, null, errors, ref isPackageItemQuantityTrackingSuppressed, ref trussModelImportSuppressed, modelTrusses, importedItems);
					// Matched by truss name, so if two imported items share a name the most
					// recently imported one gets the reference and description.
					ComponentItem importedItem = importedItems.Last((ComponentItem componentItem) => componentItem.Name == modelTruss.Truss.Name);
					importedItem.FramingModelReferences.Add(new FramingModelReference(importedItem.Id, modelTruss.ID)
					{
						Quantity = tlItem.Quantity
					});
					importedItem.Description = modelTruss.Truss.Description;
				}
				if (roofSet.Items.Any())
				{
					structure.GetSets().Add(roofSet);
				}
				if (floorSet.Items.Any())
				{
					structure.GetSets().Add(floorSet);
				}
				// The model name is the TL file name without its extension, so "Job12.tl" becomes
				// "Job12".
				structure.ModelName = Path.GetFileNameWithoutExtension(tlFileLocation);
				// The structure is saved with its new sets before the production group entries are
				// built from it.
				errors.AddRange(_structureManagerBC.Update(structure));
				// The first existing production group is reused; one is created only when the
				// structure has none.
				StructureProductionGroup structureProductionGroup = structure.ProductionGroupsCollection.FirstOrDefault();
				if (structureProductionGroup == null)
				{
					BrokenRule brokenRule = groupManagerBC.CreateNewGroup(structure, out var _, orderTransaction, LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType.Structure, null, null, null, null, null, null, null, information: false, requiresFormulaSettingsModification: false, requiresLibraryUpdate: false, out Group createdGroup, out var _, out var _, validateProjectAddress: false, "ModelImporter.ImportTL");
					if (brokenRule != null)
					{
						errors.Add(brokenRule);
					}
					structureProductionGroup = (StructureProductionGroup)createdGroup;
					structure.ProductionGroupsCollection.Add(structureProductionGroup);
				}
				// Only packages take and advance the sequence number. For a stacking list of
				// Package A, Truss T, Package B, A gets 0 and B gets 1.
				int sequenceNumber = 0;
				foreach (TLItem tlItem in stackingList)
				{
					switch (tlItem.ItemType)
					{
					case TLItemType.Truss:
					{
						// The stacking entry is matched by name against the saved structure's
						// items, and entries with no match are skipped.
						LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item structureItem = _structureManagerBC.GetItems(structure).FirstOrDefault((LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item componentItem) => componentItem.Name == tlItem.Name);
						if (structureItem != null)
						{
							GroupItem groupItem = GroupItemBC.CreateGroupItem(structureProductionGroup, structureItem.Id, tlItem.Quantity, structureItem.DatabaseId);
							structureProductionGroup.GroupItems.Add(groupItem);
						}
						break;
					}
					case TLItemType.Package:
					{
						// Packages are looked up by name among the structure's sets; a name that
						// matches no package is skipped.
						Package package = structure.Sets.OfType<Package>().FirstOrDefault((Package structureItem) => structureItem.Name == tlItem.Name);
						if (package != null)
						{
							GroupPackage groupPackage = GroupPackageBC.CreateGroupPackage(structureProductionGroup, package.Id, package.DatabaseId, sequenceNumber++);
							structureProductionGroup.GroupItems.Add(groupPackage);
						}
						break;
					}
					}
				}
				// The None value is always overwritten on the next line, which picks Sapphire or
				// TrussMaster from the framing model.
				LormeNix.Common.BusinessEntities.ModelType modelType = LormeNix.Common.BusinessEntities.ModelType.None;
				modelType = (modelInfo.FramingModel.IsSapphire ? LormeNix.Common.BusinessEntities.ModelType.Sapphire : LormeNix.Common.BusinessEntities.ModelType.TrussMaster);
				UpdateModelType(structure, modelType);
				// Quantities, pricing and saving dynamic property results are skipped when no
				// truss was imported.
				if (importedItems.Any())
				{
					itemManagerBC.UpdateCalculatedQuantitiesForItems(importedItems, pricingEngine, modelDpsCalculator);
					_priceService.CalculatePrice(pricingEngine, importedItems.Cast<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item>().ToList(), orderTransaction, isModelImportSuppressed ? Array.Empty<IDynamicPropertyCalculator>() : new CachingDynamicPropertyCalculator[1] { modelDpsCalculator }, skipReCaching: false, useFactoryPostSettings: true);
					if (!isModelImportSuppressed)
					{
						DynamicPropertyResultManagerBC.SaveResults(modelDpsCalculator.CachedResults);
					}
				}
				// The update here includes production, unlike the one in SyncTL, because the
				// production group was just rebuilt.
				errors.AddRange(_orderTransactionManagerBC.UpdateFromSync(orderTransaction, structure, includeProduction: true));
				try
				{
					// The TL file is copied into the model's folder, overwriting any file of the
					// same name. An exception from the copy is caught, so the imported items are
					// still returned.
					string fullPath = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FullPath;
					LormeNix.Management.Diagnostics.FileSystemLogger.File.Copy(tlFileLocation, $"{fullPath}\\{Path.GetFileName(tlFileLocation)}", overwrite: true, "ImportTL");
				}
				catch (Exception)
				{
				}
			}
			return importedItems;
		}

		/// <summary>
		/// Refreshes the designs of trusses already on the structure from the current model file,
		/// without creating packages, sets or production entries.
		/// </summary>
		public void SyncTL(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, string mmdlFileLocation, List<BrokenRule> errors)
		{
			Log.Debug("ModelImporter.SyncTL|Syncing TL|Structure=" + structure?.Reference);
			StructureManagerBC structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
			SetManagerBC setManagerBC = ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>();
			bool? isModelImportSuppressed = null;
			bool isPackageItemQuantityTrackingSuppressed = false;
			List<string> modelTrusses = _trussImporter.GetModelTrusses(structure, orderTransaction.UseAlternateDesignPath);
			List<ComponentItem> importedItems = new List<ComponentItem>();
			// When the model file is invalid the method returns before any truss is touched or the
			// order transaction is updated.
			IModelInfo modelInfo = _modelFileReader.ReadModelFileForSync(orderTransaction, structure, errors, out string _, out bool modelFileInvalid);
			if (modelFileInvalid)
			{
				return;
			}
			IEnumerable<ComponentItem> componentItems = structureManagerBC.GetComponentItems(structure);
			// Model trusses and component items are joined on name. Unmatched trusses are skipped,
			// and a name shared by several items produces one pass per pair.
			foreach (var item in from modelTruss in modelInfo.FramingModel.NonModelGroup.EntityItems.OfType<ModelTruss>()
				join structureItem in componentItems on modelTruss.Name equals structureItem.Name
				select new
				{
					Truss = modelTruss.Truss,
					ComponentItem = structureItem
				})
			{
				ITruss truss = item.Truss;
				ComponentItem componentItem = item.ComponentItem;
				IItemContainer parentContainer = null;
				// The container is found again from the item's parent type: the structure manager
				// for structure parents, the set manager otherwise.
				if (componentItem.ParentType == typeof(Structure))
				{
					parentContainer = structureManagerBC.Get(componentItem.ParentId, componentItem.ParentDbId);
				}
				else
				{
					parentContainer = setManagerBC.Get(componentItem.ParentId, componentItem.ParentItemsDbId);
				}
				// The quantity is passed as null and isUpdateDesign as true. Each truss is
				// re-imported into its current container rather than placed anew.
				_trussImporter.ImportManualTruss(truss, null, parentContainer, structure, pricingEngine, isUpdateDesign: true, null, errors, ref isPackageItemQuantityTrackingSuppressed, ref isModelImportSuppressed, modelTrusses, importedItems);
			}
			// Production is excluded from this update, since sync does not change stacking or
			// groups.
			errors.AddRange(ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().UpdateFromSync(orderTransaction, structure, includeProduction: false));
		}

		/// <summary>
		/// Passes straight through to the model file reader.
		/// </summary>
		public IEnumerable<string> ReadAvailableTractGroups(string filename, OrderTransaction orderTransaction)
		{
			return _modelFileReader.ReadTMDLForAvaiableTractGroups(filename, orderTransaction);
		}

		/// <summary>
		/// Passes straight through to the model file reader.
		/// </summary>
		public IMultiModelInfo ReadElevationsFromOptionsModel(string filename, OrderTransaction orderTransaction)
		{
			return _modelFileReader.ReadElevationsFromOptionsModel(filename, orderTransaction);
		}
	}
}
