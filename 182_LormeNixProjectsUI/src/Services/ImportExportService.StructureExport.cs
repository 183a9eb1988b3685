/*
 * Decides which structures to export, either every structure of an order transaction or a single
 * structure, then packages them with their attachments into a zip file. GetStructuresToExport
 * fills a caller-owned list and a link-status dictionary in place. The dictionary maps each
 * structure's database id to its link status and, where present, its linked parent id. For a
 * transaction export, the user can deselect structures in a dialog, and parent links that no
 * longer have an exported child are reset. Out-of-sync structures are synced before
 * ExportStructuresAndAttachments writes the audit history, details file, attachments and zip from
 * those two collections.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Management.Diagnostics;
using LormeNix.Projects.UI.Dialogs.ImportExport;
using LormeNix.Projects.UI.Shared;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Validation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Unity;
using Unity.Resolution;

namespace LormeNix.Projects.UI.Services
{
	/// <summary>
	/// Encapsulates the logic of the ImportExport command
	/// </summary>
	public partial class ImportExportService : StructureServiceBase
	{
		/// <summary>
		/// Returns false if link validation fails, the user cancels the dialog, or syncing fails;
		/// otherwise both collections hold the final export set.
		/// </summary>
		private bool GetStructuresToExport(bool exportingOT, Structure structure, OrderTransaction orderTransaction, List<Structure> structuresToExport, Dictionary<long, Tuple<StructureLinkStatus, long?>> structureLinkStatusInfo)
		{
			// Both collections are refilled rather than appended to, so repeated calls do not
			// accumulate entries from an earlier run.
			structuresToExport.Clear();
			structureLinkStatusInfo.Clear();

			if (exportingOT)
			{
				structuresToExport.AddRange(orderTransaction.Structures.ToList());
			}
			else
			{
				structuresToExport.Add(structure);
			}

			// Fills structureLinkStatusInfo and shows its own error message when the set cannot be
			// exported.
			if (!GetStructureExportAndLinkStatusInfo(structuresToExport, exportingOT, structureLinkStatusInfo))
			{
				return false;
			}

			if (exportingOT)
			{
				var nodeModels = GenerateExportStructuresNodeModels(orderTransaction, structuresToExport, structureLinkStatusInfo);
				var dialogView = new ImportExportStructuresDialog
				{
					ViewModel = _container.Resolve<ImportExportStructuresDialogViewModel>(new ParameterOverride("isImporting", false), new ParameterOverride("importExportStructuresNodeModels", nodeModels)),
					Owner = FindActiveWindow()
				};
				var result = dialogView.ShowDialog();
				if (result.HasValue && result.Value)
				{
					// Collects structures the user unchecked; structures with no node in the tree
					// are kept.
					List<Structure> structuresToCheckParents = new List<Structure>();
					var nodes = ImportExportStructuresNodeModel.FlattenNodeTree(nodeModels);
					foreach (var exportStructure in structuresToExport)
					{
						var structureNode = nodes.FirstOrDefault(esnm => esnm.AssociatedEntity == exportStructure);
						if (null != structureNode && structureNode.IsStructure && !structureNode.IsSelected)
						{
							structuresToCheckParents.Add(exportStructure);
						}
					}
					
					// Removal happens after the scan because removing from structuresToExport
					// while enumerating it would throw.
					foreach (var badStructure in structuresToCheckParents)
					{
						structuresToExport.Remove(badStructure);
					}

					// exportIds is lazy and reads the pruned list. For example, parent 10 with
					// children 11 and 12 is reset to None if the user deselected both 11 and 12.
					// Dictionary entries for removed structures stay in place.
					var exportIds = structuresToExport.Select(s => s.DatabaseId.Value);
					var idsWithStatusLinkedParents = new List<long>();
					foreach (var parent in structureLinkStatusInfo.Where(slsi => slsi.Value.Item1 == StructureLinkStatus.IsParentStructure))
					{
						var childIds = structureLinkStatusInfo.Where(slsi => slsi.Value.Item1 == StructureLinkStatus.IsAttachedToParentStructure && slsi.Value.Item2 == parent.Key).Select(s => s.Key);
						if (!exportIds.Any(id => childIds.Contains(id)))
						{
							idsWithStatusLinkedParents.Add(parent.Key);
						}
					}
					foreach (var id in idsWithStatusLinkedParents)
					{
						// Updates are applied after the query loop because changing the dictionary
						// while its Where enumeration is running would invalidate the enumerator.
						structureLinkStatusInfo[id] = new Tuple<StructureLinkStatus, long?>(StructureLinkStatus.None, null);
					}
				}
				else
				{
					return false;
				}
			}
			// Only structures left after pruning are checked, and the sync service is called even
			// when none is out of sync.
			var outOfSyncStructures = new List<Structure>();
			foreach (var structureToExport in structuresToExport)
			{
				if (_structureManagerBC.IsStructureOutOfSync(structureToExport))
				{
					outOfSyncStructures.Add(structureToExport);

				}
			}
			if (!_structureSyncOnExportService.SyncExportStructures(outOfSyncStructures, orderTransaction))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds a tree with the transaction as root, unlinked and parent structures as its
		/// children, and attached structures under their parent. An attached structure whose parent
		/// id is not a parent entry in the dictionary does not appear in the tree.
		/// </summary>
		private List<ImportExportStructuresNodeModel> GenerateExportStructuresNodeModels(OrderTransaction orderTransaction, List<Structure> structuresToExport, Dictionary<long, Tuple<StructureLinkStatus, long?>> structureLinkStatusInfo)
		{
			var importExportStructuresNodeModels = new List<ImportExportStructuresNodeModel>();
			var label = string.Empty;
			// Falls back to the raw Reference when no display label is configured.
			if (!_labelHelper.TryGetDisplayValue(TreeBusinessObjectType.OrderTransaction, orderTransaction.Id, out label))
			{
				label = orderTransaction.Reference;
			}
			// The root node has no model file and is never flagged as out of sync.
			var parentNode = new ImportExportStructuresNodeModel(orderTransaction, label, string.Empty, false, StructureLinkStatus.None);
			importExportStructuresNodeModels.Add(parentNode);
			foreach (var link in structureLinkStatusInfo)
			{
				if ((link.Value.Item1 == StructureLinkStatus.None) || (link.Value.Item1 == StructureLinkStatus.IsParentStructure))
				{
					var parentStructure = structuresToExport.FirstOrDefault(structure => structure.DatabaseId == link.Key);
					if (null != parentStructure)
					{
						if (!_labelHelper.TryGetDisplayValue(TreeBusinessObjectType.Structure, parentStructure.Id, out label))
						{
							label = parentStructure.Reference;
						}
						string modelFile = string.Empty;
						if (_structureManagerBC.IsStructureAssociatedWithAModel(parentStructure))
						{
							modelFile = ModelRetrievalAPI.GetModelPathByOwnerId(parentStructure.DatabaseId.Value).FilePath;
							// A model path is shown only if the file exists on disk; otherwise the
							// node gets an empty path.
							if (!FileSystemLogger.File.Exists(modelFile, "GenerateExportStructuresNodeModels"))
							{
								modelFile = string.Empty;
							}
						}
						var importExportStructuresNodeModel = new ImportExportStructuresNodeModel(parentStructure, label, modelFile, _structureManagerBC.IsStructureOutOfSync(parentStructure), link.Value.Item1);
						parentNode.Children.Add(importExportStructuresNodeModel);
						if (link.Value.Item1 == StructureLinkStatus.IsParentStructure)
						{
							// Children are matched by their recorded parent id (Item2) equalling
							// this parent's key.
							foreach (var childlink in structureLinkStatusInfo.Where(slsi => ((slsi.Value.Item1 == StructureLinkStatus.IsAttachedToParentStructure) && (slsi.Value.Item2 == link.Key))))
							{
								var childStructure = structuresToExport.FirstOrDefault(structure => structure.DatabaseId == childlink.Key);
								if (null != childStructure)
								{
									if (!_labelHelper.TryGetDisplayValue(TreeBusinessObjectType.Structure, childStructure.Id, out label))
									{
										label = childStructure.Reference;
									}
									modelFile = string.Empty;
									if (_structureManagerBC.IsStructureAssociatedWithAModel(childStructure))
									{
										modelFile = ModelRetrievalAPI.GetModelPathByOwnerId(childStructure.DatabaseId.Value).FilePath;
										if (!FileSystemLogger.File.Exists(modelFile, "GenerateExportStructuresNodeModels"))
										{
											modelFile = string.Empty;
										}
									}
									importExportStructuresNodeModel.Children.Add(new ImportExportStructuresNodeModel(childStructure, label, modelFile, _structureManagerBC.IsStructureOutOfSync(childStructure), childlink.Value.Item1));
								}
							}
						}
					}
				}
			}
			return importExportStructuresNodeModels;
		}

		/// <summary>
		/// Returns false at the first failing step, leaving brokenRule as set by that step; the zip
		/// is created only if every copy succeeded.
		/// </summary>
		private bool ExportStructuresAndAttachments(bool exportingOT, OrderTransaction orderTransaction, IEnumerable<Structure> structuresToExport, Dictionary<long, Tuple<StructureLinkStatus, long?>> structureLinkStatusInfo, string tempDirectoryPath, string zipFileName, string exportFileDestinationPath, out BrokenRule brokenRule, out string errorMessage)
		{
			bool returnValue = true;
			brokenRule = null;
			errorMessage = string.Empty;
			// A random folder name keeps this export apart from other content in the shared temp
			// directory.
			string structuresRootDirectoryPath = Path.Combine(tempDirectoryPath, Path.GetRandomFileName());
			if (!_filepathService.TryCreateDirectory(structuresRootDirectoryPath, out brokenRule))
			{
				return false;
			}
			// The attachments folder sits inside the structures folder, so both end up in one zip.
			string attachmentsRootDirectoryPath = _filepathService.MakeFolderPathUnique(Path.Combine(structuresRootDirectoryPath, Resource.ImportExport_AttachmentsRootFolder));
			if (!_filepathService.TryCreateDirectory(attachmentsRootDirectoryPath, out brokenRule))
			{
				return false;
			}

			// Refreshes the shared _auditHistoryNodesToExport field before the details file is
			// created.
			GetAuditHistoryRecordsForStructures(structuresToExport);

			if (!CreateExportDetailsFile(exportingOT, orderTransaction, structuresToExport, structureLinkStatusInfo, structuresRootDirectoryPath, out brokenRule))
			{
				return false;
			}
			if(exportingOT)
			{
				// Transaction-level attachments are copied only for a transaction export.
				if (!_inputOutputProcessHelper.CopyTransactionAttachments(true, orderTransaction, attachmentsRootDirectoryPath, out brokenRule))
				{
					return false;
				}
			}

			foreach (var structure in structuresToExport)
			{
				// The loop stops at the first structure whose files fail to copy.
				if (!_inputOutputProcessHelper.CopyAStructuresFilesAndAttachments(    true, false, false, structure, structuresRootDirectoryPath, attachmentsRootDirectoryPath, out brokenRule))
				{
					returnValue = false;
					break;
				}
			}
			if (returnValue)
			{
				returnValue = _inputOutputProcessHelper.CreateAndCopyZipFile(tempDirectoryPath, structuresRootDirectoryPath, zipFileName, exportFileDestinationPath, out brokenRule);
				errorMessage = string.Empty;
			}
			return returnValue;
		}

		/// <summary>
		/// Replaces the field on each call with one audit tree per structure, keyed by database id.
		/// </summary>
		private void GetAuditHistoryRecordsForStructures(IEnumerable<Structure> structuresToExport)
		{
			_auditHistoryNodesToExport = new List<Tuple<long, IEnumerable<AuditHistoryNode>>>();
			foreach(var exportStructure in structuresToExport)
			{
				_auditHistoryNodesToExport.Add(new Tuple<long, IEnumerable<AuditHistoryNode>>(exportStructure.DatabaseId.Value, AuditHistoryTreeBuilder.GetAuditHistoryTree(exportStructure, _auditConfigurations)));
			}
		}

		/// <summary>
		/// Records every structure's status and LinkedStructureDbId, then checks whether the set
		/// may be exported. A duplicate database id makes Add throw.
		/// </summary>
		private bool GetStructureExportAndLinkStatusInfo(IEnumerable<Structure> structuresToExport, bool exportingOT, Dictionary<long, Tuple<StructureLinkStatus, long?>> structureLinkStatusInfo)
		{
			bool exportStructuresAllowed = false;

			// This default message remains when the list is empty, so an empty export is rejected.
			string message = Resource.ImportExport_NoStructuresToExport;
			//Must pass in a list of structures as the single structure could be the main structure or part of the structure tree depending on calling user interface control
			foreach (var structure in structuresToExport)
			{
				StructureLinkStatus structureStatus = _structureManagerBC.GetStructuresLinkStatusByStructureID(structure.DatabaseId.Value);

				structureLinkStatusInfo.Add(structure.DatabaseId.Value, new Tuple<StructureLinkStatus, long?>(structureStatus, structure.LinkedStructureDbId));
			}

			if (structuresToExport.Any())
			{
				if (!exportingOT)
				{
					message = Resource.ImportExport_LinkedModelStructureExportError;
					// A single export checks only the first structure. Unless it is attached to a
					// parent, its status is reset to None so it is exported on its own.
					long structureIDToExport = structuresToExport.First().DatabaseId.Value;

					//Must not be linked to a parent
					if (structureLinkStatusInfo[structureIDToExport].Item1 != StructureLinkStatus.IsAttachedToParentStructure)
					{
						exportStructuresAllowed = true;

						structureLinkStatusInfo[structureIDToExport] = new Tuple<StructureLinkStatus, long?>(StructureLinkStatus.None, null);
					}
				}
				else
				{
					message = Resource.ImportExport_LinkedModelsTransactionExportError;
					//Transaction export
					//All structures with no status (no links) - fine to export
					if (structureLinkStatusInfo.All(slsi => slsi.Value.Item1 == StructureLinkStatus.None))
					{
						exportStructuresAllowed = true;
					}
					else
					{
						//Only structures that are part of the transaction can be exported, so if no parents found then this is not valid structure set to export
						var parentStructures = structureLinkStatusInfo.Where(slsi => slsi.Value.Item1 == StructureLinkStatus.IsAttachedToParentStructure);
						if (parentStructures.Any())
						{
							var structureIds = structureLinkStatusInfo.Keys;
							//all parents parentids must be for a structure in the transaction
							if (parentStructures.All(slsi => structureIds.Contains(slsi.Value.Item2 ?? 0)))
							{
								exportStructuresAllowed = true;

								//Ensure that all parents are in the structures list, reset those that aren't
								var badParentIds = new List<long>();
								// Parents with no attached child in the set are reset to None. For
								// example, with 1 as a parent, 2 attached to 1 and 3 as a parent
								// without children, only 3 is reset.
								foreach (var parent in structureLinkStatusInfo)
								{
									if (parent.Value.Item1 == StructureLinkStatus.IsParentStructure)
									{
										if (!parentStructures.Select(i => i.Value.Item2).Contains(parent.Key))
										{
											badParentIds.Add(parent.Key);
										}
									}		
								}
								foreach (var badParentId in badParentIds)
								{
									structureLinkStatusInfo[badParentId] = new Tuple<StructureLinkStatus, long?>(StructureLinkStatus.None, null);
								}
							}
						}
						else
						{
							// With no attached children present, every parent status is
							// meaningless, so all of them are reset to None.
							exportStructuresAllowed = true;
							// Get good parents only
							var childIdsOnly = new List<long>();
							foreach (var parent in structureLinkStatusInfo)
							{
								if (parent.Value.Item1 == StructureLinkStatus.IsParentStructure)
								{
									childIdsOnly.Add(parent.Key);
								}	
							}
							foreach(var childId in childIdsOnly)
							{
								structureLinkStatusInfo[childId] = new Tuple<StructureLinkStatus, long?>(StructureLinkStatus.None, null);
							}
						}
					}
				}
			}
			
			if (!exportStructuresAllowed)
			{
				_inputOutputProcessHelper.ShowErrorMessage(message);
			}
			return exportStructuresAllowed;
		}

		/// <summary>
		/// Returns the linked structure's Reference with invalid file-name characters replaced, or
		/// an empty string when the status is None or the linked id is not in the list.
		/// </summary>
		private string GetLinkedStructureReference(Tuple<StructureLinkStatus, long?> linkStatusInfo, IEnumerable<Structure> structuresToExport)
		{
			string reference = string.Empty;

			if (linkStatusInfo.Item1 != StructureLinkStatus.None)
			{
				// Just get the first one
				var linkedStructure = structuresToExport.FirstOrDefault(s => s.DatabaseId == linkStatusInfo.Item2);
				if (null != linkedStructure)
				{
					reference = linkedStructure.Reference.ReplaceInvalidFileNameChars();
				}
			}
			return reference;
		}
	}
}
