/*
 * Manages output tasks: it resolves the shared image, output scheme and report definition that a
 * task refers to by id, groups tasks by their parent gallery id, and takes part in data transfer
 * by listing, filtering, cloning, remapping and matching tasks. The only state it holds is the
 * parent-id map, which CreateParentIdToEntityCache fills once, TryGetByParentId reads and
 * ClearParentIdToEntityCache drops. Until Create is called, or after Clear, TryGetByParentId goes
 * to base.GetByParent for every lookup. The transfer methods work on TransactionManager and
 * DataTransferEntities, and they locate a task's owning gallery by scanning each gallery's Tasks
 * for the same Id.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.BusinessManagers.Output {
	/// <summary>
	/// Business logic class for the Output Task entity with data caching and distribution.
	/// </summary>
	public class OutputTaskManagerBC : BaseChildManagerBC<OutputTask, OutputTaskManagerBC>, ICacheByParentManagerBC<OutputTask>, ICacheByParentManagerBC, IChildCompositeIdDataTransferManager, ICompositeIdDataTransferManager, IDataTransferManager, IDataManager {

		#region Members

		/// <summary>
		/// Maps a ParentGalleryId to its tasks. It is null until CreateParentIdToEntityCache runs,
		/// and tasks without a parent gallery are never stored in it.
		/// </summary>
		private MultiMap<Guid, OutputTask> _parentIdToEntityCache;

		/// <summary>
		/// Compares output tasks by their sequence.
		/// </summary>
		public static readonly IComparer<OutputTask> CompareBySequence = new TaskBySequenceComparer();

		#endregion

		#region Public methods

		/// <summary>
		/// Looks up each referenced entity whose id is neither null nor Guid.Empty, in this order:
		/// shared image, output scheme, report definition. It returns true when every id that is
		/// set resolves.
		/// </summary>
		protected override bool Realize(OutputTask entity) {
			// Realize the shared image
			if(entity.SharedImageId.GetValueOrDefault(Guid.Empty) != Guid.Empty) {
				// Try and retrieve the shared image
				SharedImage sharedImage = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>().Get(entity.SharedImageId.Value, null, false);
				// Returning here leaves any property assigned by an earlier step in place, so a
				// false result can come back with a partly realized entity.
				if(sharedImage == null)
					return false;

				entity.SharedImage = sharedImage;
			}

			// Realize the output scheme
			if(entity.OutputSchemeId.GetValueOrDefault(Guid.Empty) != Guid.Empty) {
				// Try and retrieve the output scheme
				OutputScheme outputScheme = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().Get(entity.OutputSchemeId.Value, null, false);
				if(outputScheme == null)
					return false;

				entity.OutputScheme = outputScheme;
			}

			// Realize the report definition
			if(entity.ReportDefinitionId.GetValueOrDefault(Guid.Empty) != Guid.Empty) {
				// Try and retrieve the report definition
				ReportDefinition reportDefinition = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(entity.ReportDefinitionId.Value, null, false);
				if(reportDefinition == null)
					return false;

				entity.ReportDefinition = reportDefinition;
			}
			return true;
		}

		/// <summary>
		/// Populate all the associations within the task via a transaction manager.
		/// </summary>
		/// <param name="transactionManager">The transaction manager containing the entities cached by the current request</param>
		/// <param name="task">The output task</param>
		public static bool PopulateTask(TransactionManager transactionManager, OutputTask task) {
			// Returns false only when an argument is null. Otherwise it returns true even if some
			// lookups below give null, and unlike Realize it only checks HasValue, so a Guid.Empty
			// id is still looked up.
			if((transactionManager != null) && (task != null)) {
				if(task.SharedImageId.HasValue)
					task.SharedImage = SharedImageManagerBC.FindEntity(transactionManager, task.SharedImageId.Value);

				if(task.OutputSchemeId.HasValue)
					task.OutputScheme = OutputSchemeManagerBC.FindEntity(transactionManager, task.OutputSchemeId.Value);

				if(task.ReportDefinitionId.HasValue)
					task.ReportDefinition = transactionManager.Get(typeof(ReportDefinition), task.ReportDefinitionId.Value, null) as ReportDefinition;
				return true;
			}
			return false;
		}

		/// <summary>
		/// builds <see cref="_parentIdToEntityCache"/> by retrieving all output tasks
		/// </summary>
		public void CreateParentIdToEntityCache() {
			// Building happens once; later calls do nothing until ClearParentIdToEntityCache sets
			// the field back to null.
			if(_parentIdToEntityCache == null) {
				_parentIdToEntityCache = new MultiMap<Guid, OutputTask>();

				// The query passes no parent type and an empty parent id, and the results are then
				// grouped here by each task's own ParentGalleryId.
				OutputTask[] outputTasks = base.GetByParent(null, Guid.Empty, null, false);
				if(outputTasks != null) {
					foreach(OutputTask outputTask in outputTasks) {
						if(outputTask == null)
							continue;

						// Tasks with no gallery are skipped, so they can only be reached through
						// the fallback in TryGetByParentId.
						if(outputTask.ParentGalleryId.HasValue) {
							this._parentIdToEntityCache.Add(outputTask.ParentGalleryId.Value, outputTask);
						}
					}
				}
			}
		}

		/// <summary>
		/// clears all content in <see cref="_parentIdToEntityCache"/>
		/// </summary>
		public void ClearParentIdToEntityCache() {
			if(_parentIdToEntityCache != null) {
				_parentIdToEntityCache.Clear();
				// Setting the field to null, not just emptying it, is what lets the next
				// CreateParentIdToEntityCache call reload instead of skipping.
				_parentIdToEntityCache = null;
			}
		}

		/// <summary>
		/// Check for the existence of the entity in the cache
		/// <param name="parentType">Type of the parent entity</param>
		/// <param name="parentId">Id of the parent entity</param>
		/// <param name="childEntities">Entities fetched from the cache</param>
		/// </summary>
		public bool TryGetByParentId(Type parentType, Guid parentId, out OutputTask[] childEntities) {
			childEntities = null;
			// A hit needs the gallery id to be a key. A gallery with no tasks is never a key, so
			// it falls through to the base query even while the map is built.
			if(_parentIdToEntityCache != null && _parentIdToEntityCache.ContainsKey(parentId)) {
				// The map's task collection is copied into a new array, so changes the caller
				// makes to the array do not touch the map.
				List<OutputTask> tasks = new List<OutputTask>(_parentIdToEntityCache[parentId]);
				childEntities = tasks.ToArray();

				return true;
			}
			// The fallback reports true for any non-null array from the base query, an empty one
			// included.
			childEntities = base.GetByParent(parentType, parentId, null, false);
			return childEntities != null;
		}

		/// <summary>
		/// Groups the tasks retrieved for a transfer by ParentGalleryId in a fresh MultiMap
		/// returned as object. Unlike CreateParentIdToEntityCache, it neither reads nor writes
		/// _parentIdToEntityCache.
		/// </summary>
		public override object BuildParentIdCache(TransactionManager transactionManager, DataTransferEntities availableEntities) {
			List<IDataMoverIntegration> entities = RetrieveEntities(transactionManager, availableEntities);

			//Create a map containing the parent gallery id and the child entities
			MultiMap<Guid, OutputTask> outputTaskMap = new MultiMap<Guid, OutputTask>();
			if(entities != null) {
				foreach(IDataMoverIntegration entity in entities) {
					OutputTask childEntity = entity as OutputTask;
					if(childEntity == null)
						continue;

					//Check if we have a valid parent id
					if(childEntity.ParentGalleryId.HasValue) {
						outputTaskMap.Add(childEntity.ParentGalleryId.Value, childEntity);
					}
				}
			}

			return outputTaskMap;
		}
		/// <summary>
		/// A new set is built on every get. Listing "_sequence" means two tasks that differ only in
		/// order are not treated as different when fields are compared.
		/// </summary>
		public override HashSet<string> ComparisonFieldsToIgnore {
			get {
				return new HashSet<string>(new string[] {
					"_sequence"
				});
			}
		}
		/// <summary>
		/// Returns false when the transaction manager or target is null, the entity is not a task,
		/// or the parent is not a gallery. It returns true without checking names when the gallery
		/// does not exist yet in the target or belongs to another owner. Only a gallery already
		/// owned by the target owner has its task names checked.
		/// </summary>
		public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget) {
			if(transactionManager != null && transferTarget != null) {
				OutputTask childEntity = entity as OutputTask;
				if(childEntity != null) {
					ReportingOutputTaskGallery parentGallery = parentEntity as ReportingOutputTaskGallery;
					if(parentGallery != null) {
						ReportingOutputTaskGallery existingParent = ReportingOutputTaskGalleryManagerBC.FindEntity(transactionManager, parentGallery.EntityId);
						if(existingParent != null && existingParent.UsersId == transferTarget.OwnerId) {
							return ReportingOutputTaskGalleryManagerBC.IsTaskNameValid(existingParent, childEntity);
						}
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Every task from the transaction manager is returned. References are attached only when
		/// the referenced entity is in availableEntities, and a missing one leaves the navigation
		/// property unset without dropping the task.
		/// </summary>
		public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities) {
			List<IDataMoverIntegration> retVal = new List<IDataMoverIntegration>();
			if(transactionManager != null) {
				System.Collections.IList entities = transactionManager.GetByParent(typeof(OutputTask), null, Guid.Empty, null);
				if(entities != null) {
					foreach(object item in entities) {
						OutputTask task = item as OutputTask;
						if(task != null) {
							// Shared Image
							SharedImage sharedImage;
							if(task.SharedImageId.HasValue) {
								if(availableEntities.TryFindTransferEntity(task.SharedImageId.Value, out sharedImage)) {
									task.SharedImage = sharedImage;
								}
							}
							// Output Scheme
							OutputScheme outputScheme;
							if(task.OutputSchemeId.HasValue) {
								if(availableEntities.TryFindTransferEntity(task.OutputSchemeId.Value, out outputScheme)) {
									task.OutputScheme = outputScheme;
								}
							}
							// Report Definition
							ReportDefinition reportDefinition;
							if(task.ReportDefinitionId.HasValue) {
								if(availableEntities.TryFindTransferEntity(task.ReportDefinitionId.Value, out reportDefinition)) {
									task.ReportDefinition = reportDefinition;
								}
							}
							retVal.Add(task);
						}
					}
				}
			}
			return retVal;
		}
		/// <summary>
		/// A null input gives an empty list. When TryGetUserId fails (null target, Organization
		/// provider) or there is no transaction manager, every item passes through unchanged.
		/// Otherwise only tasks whose gallery is in the user's accessible set survive. For example,
		/// with accessible galleries {G1}, a task in G1 is kept, and tasks in G2 or with no gallery
		/// are dropped.
		/// </summary>
		public override List<IDataMoverIntegration> FilterItems(IEnumerable<IDataMoverIntegration> unfilteredItems, TransactionManager transactionManager, TransferTargetInfo transferTarget) {
			List<IDataMoverIntegration> filteredItems = new List<IDataMoverIntegration>();
			if(unfilteredItems != null) {
				Guid? userId;
				// For a System target TryGetUserId succeeds with a null userId, and that null is
				// what gets passed to the gallery query.
				if(transactionManager != null && TryGetUserId(transferTarget, out userId)) {
					// Only copy tasks of galleries that this user has policy based access to.

					// Create a dictionary containing the ids of the galleries that this user has policy based access to.
					IDictionary<Guid, SqlBinary> copyableGalleryIds = transactionManager.ExecuteCustomFunction(
						ReportingOutputTaskGalleryBC.CustomFunction.GetIdByUser, typeof(ReportingOutputTaskGallery), new object[] { userId }) as IDictionary<Guid, SqlBinary>;
					// If we have any copyable galleries, filter the task entities
					if(copyableGalleryIds.Count > 0) {
						// Reached only with a non-empty dictionary; when the query finds no
						// galleries, the result stays an empty list.
						foreach(IDataMoverIntegration unfilteredItem in unfilteredItems) {
							OutputTask task = unfilteredItem as OutputTask;
							if(task != null) {
								if(task.ParentGalleryId.HasValue) {
									if(copyableGalleryIds.ContainsKey(task.ParentGalleryId.Value)) {
										filteredItems.Add(task);
									}
								}
							}
						}
					}
				} else {
					filteredItems.AddRange(unfilteredItems);
				}
			}
			return filteredItems;
		}
		/// <summary>
		/// Returns null for a non-task or an empty id. The clone keeps the source's reference ids,
		/// which UpdateReferences later maps to target ids.
		/// </summary>
		public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget) {
			OutputTask copy = copyEntity as OutputTask;
			if(copy != null && id != Guid.Empty) {
				OutputTask entity = copy.Clone() as OutputTask;
				entity.Id = id;
				return entity;
			}
			return null;
		}
		public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters) {
			OutputTask task = entity as OutputTask;
			displayNameFormat = task != null ? task.EntityDisplayName : string.Empty;
			parameters = null;
		}
		/// <summary>
		/// Each reference found in the mapping gets the mapped entity's id, and its navigation
		/// property is cleared so the task does not keep the source-side object next to the new id.
		/// Ids with no mapping are left as they are.
		/// </summary>
		public override void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, DataTransferEntityMapping entityMapping, TransferTargetInfo transferTarget) {
			OutputTask task = entity as OutputTask;
			if(task != null && entityMapping != null) {
				IDataMoverIntegration outMatchingEntity;
				// Resolve the relationship to shared image
				if(task.SharedImageId.HasValue) {
					if(entityMapping.TryFindAssociatedEntity(task.SharedImageId.Value, out outMatchingEntity)) {
						task.SharedImage = null;
						task.SharedImageId = outMatchingEntity.EntityId;
					}
				}
				// Resolve the relationship to output scheme
				if(task.OutputSchemeId.HasValue) {
					if(entityMapping.TryFindAssociatedEntity(task.OutputSchemeId.Value, out outMatchingEntity)) {
						task.OutputScheme = null;
						task.OutputSchemeId = outMatchingEntity.EntityId;
					}
				}
				// Resolve the relationship to report definition
				if(task.ReportDefinitionId.HasValue) {
					if(entityMapping.TryFindAssociatedEntity(task.ReportDefinitionId.Value, out outMatchingEntity)) {
						task.ReportDefinition = null;
						task.ReportDefinitionId = outMatchingEntity.EntityId;
					}
				}
			}
		}
		/// <summary>
		/// Returns null for a non-task. Otherwise it collects the referenced entities present in
		/// the transfer set plus the first gallery whose Tasks contain a task with the same Id.
		/// </summary>
		public override EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, DataTransferEntities availableEntities) {
			OutputTask task = entity as OutputTask;
			if(task != null) {
				EntityAssociations associatedEntities = new EntityAssociations(task);
				IDataMoverIntegration matchingEntity;
				List<IDataMoverIntegration> galleryEntities;

				// Find the associated shared image
				if(task.SharedImageId.HasValue) {
					if(availableEntities.TryFindTransferEntity(task.SharedImageId.Value, typeof(SharedImage), out matchingEntity)) {
						associatedEntities.AddAssociation(matchingEntity);
					}
				}
				// Find the associated output scheme
				if(task.OutputSchemeId.HasValue) {
					if(availableEntities.TryFindTransferEntity(task.OutputSchemeId.Value, typeof(OutputScheme), out matchingEntity)) {
						associatedEntities.AddAssociation(matchingEntity);
					}
				}
				// Find the associated report definition
				if(task.ReportDefinitionId.HasValue) {
					if(availableEntities.TryFindTransferEntity(task.ReportDefinitionId.Value, typeof(ReportDefinition), out matchingEntity)) {
						associatedEntities.AddAssociation(matchingEntity);
					}
				}

				// Find the owning gallery
				bool galleryFound = false;
				if(availableEntities.TryFindTransferEntities(typeof(ReportingOutputTaskGallery), out galleryEntities)) {
					foreach(IDataMoverIntegration reportingOutputTaskGallery in galleryEntities) {
						ReportingOutputTaskGallery gallery = reportingOutputTaskGallery as ReportingOutputTaskGallery;
						if(gallery != null) {
							foreach(OutputTask outputTask in gallery.Tasks) {
								// Check if the current output task is owned by this gallery
								if(task.Id == outputTask.Id) {
									associatedEntities.AddAssociation(gallery);
									galleryFound = true;
									break;
								}
							}
						}
						if(galleryFound) {
							break;
						}
					}
				}
				return associatedEntities;
			}
			return null;
		}
		/// <summary>
		/// The task takes the provider type of its owning gallery, as reported by the gallery
		/// manager. When the entity is not a task or no gallery in the transfer set owns it, the
		/// result is System.
		/// </summary>
		public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities) {
			OutputTask task = entity as OutputTask;
			List<IDataMoverIntegration> galleryEntities;
			if(task != null && availableEntities.TryFindTransferEntities(typeof(ReportingOutputTaskGallery), out galleryEntities)) {
				foreach(IDataMoverIntegration reportingOutputTaskGallery in galleryEntities) {
					ReportingOutputTaskGallery gallery = reportingOutputTaskGallery as ReportingOutputTaskGallery;
					if(gallery != null) {
						foreach(OutputTask outputTask in gallery.Tasks) {
							// Check if the current output task is owned by this gallery
							if(task.Id == outputTask.Id) {
								ReportingOutputTaskGalleryManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();
								return manager.GetTransferProviderType(gallery, availableEntities);
							}
						}
					}
				}
			}
			return TransferProviderType.System;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// System gives true with a null id, User gives true with the target's OwnerId, and
		/// Organization, any other value or a null target give false. In FilterItems, false means
		/// no access filtering.
		/// </summary>
		static private bool TryGetUserId(TransferTargetInfo transferTarget, out Guid? userId) {
			if(transferTarget != null) {
				switch(transferTarget.ProviderType) {
				case TransferProviderType.System:
					userId = null;
					return true;
				case TransferProviderType.User:
					userId = transferTarget.OwnerId;
					return true;
				case TransferProviderType.Organization:
					userId = null;
					return false;
				}
			}
			userId = null;
			return false;
		}
		#endregion

		#region Overridable Properties
		/// <summary>
		/// Returns false on every call.
		/// </summary>
		public bool AlwaysOverwrite {
			get {
				return false;
			}
		}
		#endregion

		#region helper methods
		/// <summary>
		/// Returns the first task in the same gallery whose display name matches ignoring case,
		/// e.g. "Daily" and "DAILY". Nullable equality also pairs two tasks that both lack a
		/// gallery.
		/// </summary>
		public IDataMoverIntegration FindMatchingEntity(IDataMoverIntegration matchingEntity, IEnumerable<IDataMoverIntegration> availableEntities) {
			if(availableEntities != null) {
				OutputTask outputTask = matchingEntity as OutputTask;
				if(outputTask != null) {
					foreach(IDataMoverIntegration availableEntity in availableEntities) {
						OutputTask existingEntity = availableEntity as OutputTask;
						if(existingEntity != null) {
							// Find an entity with a matching name
							if(outputTask.ParentGalleryId == existingEntity.ParentGalleryId && string.Compare(outputTask.EntityDisplayName, existingEntity.EntityDisplayName, StringComparison.OrdinalIgnoreCase) == 0) {
								return existingEntity;
							}
						}
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Works through the parent. It clones the incoming gallery so setting UsersId to the
		/// target owner does not change the original, then looks for an existing gallery that
		/// matches. With no existing gallery, overwriteParent stays true and null is returned.
		/// </summary>
		public IDataMoverIntegration FindMatchingEntity(IDataMoverIntegration matchingEntity, IDataMoverIntegration parentEntity, ImportMode importMode, bool parentIsDependency, TransactionManager transactionManager, TransferTargetInfo transferTarget, DataTransferEntities availableEntities) {
			OutputTask outputTask = matchingEntity as OutputTask;
			if(outputTask != null) {
				ReportingOutputTaskGallery parentGallery = parentEntity as ReportingOutputTaskGallery;
				if(parentGallery != null) {
					ReportingOutputTaskGallery reportingOutputTaskGallery = (ReportingOutputTaskGallery)parentGallery.Clone();
					if(transferTarget.HasId) {
						reportingOutputTaskGallery.UsersId = transferTarget.OwnerId;
					}
					ReportingOutputTaskGalleryManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();
					ReportingOutputTaskGallery existingGallery = ReportingEntityHelper.FindMatchingEntity(reportingOutputTaskGallery, manager, availableEntities) as ReportingOutputTaskGallery;
					bool overwriteParent = true;
					if(existingGallery != null) {
						// A gallery pulled in as a dependency counts for overwrite only when its
						// fields differ from the existing one. A gallery chosen directly follows
						// the import mode.
						if(parentIsDependency) {
							overwriteParent = !SecurityContext.AreFieldsEqual(existingGallery, reportingOutputTaskGallery, manager.ComparisonFieldsToIgnore);
						} else {
							overwriteParent = importMode == ImportMode.Overwrite;
						}
					}
					// existingGallery is non-null here, because overwriteParent can only become
					// false inside the non-null branch above.
					if(!overwriteParent) {
						foreach(OutputTask existingOutputTask in existingGallery.Tasks) {
							OutputTask matchingTask;
							// A match needs the same display name, ignoring case, and the existing
							// task must also be present in availableEntities under its own Id.
							if(string.Compare(outputTask.EntityDisplayName, existingOutputTask.EntityDisplayName, StringComparison.OrdinalIgnoreCase) == 0 && availableEntities.TryFindTransferEntity(existingOutputTask.Id, out matchingTask)) {
								return matchingTask;
							}
						}
					}
				}
			}
			return null;
		}
		#endregion

		#region Nested types

		/// <summary>
		/// Orders tasks by ascending Sequence: 3 against 5 gives -1, 5 against 3 gives 1, and equal
		/// values give 0.
		/// </summary>
		private class TaskBySequenceComparer : IComparer<OutputTask> {
			public int Compare(OutputTask lhs, OutputTask rhs) {
				if(lhs.Sequence == rhs.Sequence) {
					return 0;
				}
				// Equal sequences have already returned, so ">=" acts as ">" here.
				if(lhs.Sequence >= rhs.Sequence) {
					return 1;
				}
				return -1;
			}
		}

		#endregion
	}
}
