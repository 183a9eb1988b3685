using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using System.Windows.Data;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessLogic.Output;

namespace LormeNix.Reporting.BusinessManagers.SelectionLists
{
	public class ReportingOutputTaskGalleryManagerBC : BaseParentManagerBC<ReportingOutputTaskGallery, ReportingOutputTaskGalleryManagerBC>, ICompositeIdDataTransferManager, IDataTransferManager, IDataManager
	{
		public static readonly IComparer<ReportingOutputTaskGallery> CompareBySequence = new GalleryBySequenceComparer();
		public static readonly IComparer<ReportingOutputTaskGallery> CompareByUserAndSequence = new GalleryByUserAndSequenceComparer();

		/// <summary>
		/// Sequence, activity, tasks and the localized display text do not take part in equality
		/// comparison. Two galleries that differ only in these fields compare as the same.
		/// </summary>
		public override HashSet<string> ComparisonFieldsToIgnore => new HashSet<string>(new[] { "_isActive", "_sequence", "_tasks", "_displayName", "_description" });

		protected override bool Realize(ReportingOutputTaskGallery entity)
		{
			// Tasks are cleared and refilled from the task manager on every call, so repeated
			// realizes never duplicate tasks. A failed lookup leaves the gallery with no tasks,
			// but the call still reports true.
			var cache = entity.GetEditableTasks();

			cache.Clear();

			if (ManagerBCMapper.Instance.GetManagerBC<OutputTaskManagerBC, OutputTask>().TryGetByParentId(entity.GetType(), entity.Id, out OutputTask[] tasks))
			{
				cache.AddRange(tasks);
			}

			// If this is a system gallery, localize it.
			if (entity.UsersId == null || entity.UsersId.Value == Guid.Empty)
			{
				EntityTranslationHelper.LocalizeEntity(entity);
				foreach (OutputTask task in entity.Tasks)
				{
					EntityTranslationHelper.LocalizeEntity(task);
				}
			}

			return true;

		}

		public IReadOnlyList<ReportingOutputTaskGallery> GetReportingOutputTaskGalleries()
		{
			System.Guid[] ids = this.GetIdsByParent(null, System.Guid.Empty, false, null, false);
			EntityCollection<ReportingOutputTaskGallery> rodColl = new EntityCollection<ReportingOutputTaskGallery>();

			foreach (var id in ids)
			{
				rodColl.Add(this.Get(id));
			}
			return new ReadOnlyObservableCollection<ReportingOutputTaskGallery>(rodColl);

		}

		public IList GetAllItems()
		{
			var manager = TransactionManager.DefaultInstance;
			var entities = manager.GetAllItems(typeof(ReportingOutputTaskGallery), null, Guid.Empty, null);

			var existingTasks = manager.ExecuteCustomFunction<IDictionary<Guid, ChildEntityVersion>, OutputTask>(OutputTaskBC.CustomFunction.GetTaskSummary);

			List<ReportingOutputTaskGallery> items = new List<ReportingOutputTaskGallery>(entities.Count);
			Dictionary<Guid, ReportDefinition> reportsToSynch = new Dictionary<Guid, ReportDefinition>();
			Dictionary<Guid, OutputScheme> schemesToSynch = new Dictionary<Guid, OutputScheme>();

			for (var i = 0; i < entities.Count; i++)
			{
				var entity = (ReportingOutputTaskGallery)entities[i];
				var galleryCache = this.Lookup(entity.Id);
				if (galleryCache == null)
				{
					AddToMap(entity);
					if (Realize(entity))
					{
						items.Add(entity);
					}
					else
					{
						RemoveFromMap(entity);
					}
				}
				else
				{
					// Simple case where the tasks hung from the gallery changed Realize handles the
					// reassociation.
					if (galleryCache.TimeStamp.CompareTo(entity.TimeStamp) < 0)
					{
						if (Realize(entity))
						{
							ManagerBCHelper.DeepCopy(entity, galleryCache, Cache);
						}
					}
					else
					{
						// The gallery row itself is current, but its tasks may have changed. A
						// reload happens when the task count differs, when the newest cached task
						// version is older than the stored maximum, or when the store reports no
						// tasks while the cache still holds some. Unlike GetByUser, a cache with
						// no readable max version is not reloaded here.
						bool taskReload = false;
						ChildEntityVersion existingTasksVersion;
						if (existingTasks.TryGetValue(galleryCache.Id, out existingTasksVersion))
						{
							if (galleryCache.Tasks.Count() != existingTasksVersion.ChildCount)
							{
								taskReload = true;
							}
							else
							{
								SqlBinary tasksTimestamp;
								if (galleryCache.Tasks.TryGetMaxRecordVersion(out tasksTimestamp) &&
									tasksTimestamp.CompareTo(existingTasksVersion.MaxChildTimeStamp) < 0)
								{
									taskReload = true;
								}
							}
						}
						else
						{
							taskReload = galleryCache.Tasks.Any();
						}
						if (taskReload)
						{
							Realize(galleryCache);
						}
					}

					// Galleries realized for the first time above do not add their tasks to the
					// resynch sets; only galleries that were already cached do.
					items.Add(galleryCache);

					// Allow cascading sync to occur if a report or scheme is referenced
					foreach (var task in galleryCache.Tasks)
					{
						// A task links to either a report or a scheme. The report is checked
						// first, so a task carrying both is only resynched by its report. The
						// dictionaries keep one instance per id.
						if (task.ReportDefinition != null)
						{
							reportsToSynch[task.ReportDefinition.Id] = task.ReportDefinition;
						}
						else if (task.OutputScheme != null)
						{
							schemesToSynch[task.OutputScheme.Id] = task.OutputScheme;
						}
					}
				}
			}


			// Synchronize any references to reports and schemes in the tasks of the gallery 
			ReportingEntityHelper.ResynchEntities(null, reportsToSynch.Values);
			ReportingEntityHelper.ResynchEntities(null, schemesToSynch.Values);

			return items;
		}

		/// <summary>
		/// Attempts to collect all of the <see cref="ReportingOutputTaskGallery"/>-derived 
		/// entities belonging to the user's private galleries.
		/// </summary>
		/// <param name="userId">The user for whom private galleries should be located, otherwise
		/// if null only contains system galleries.</param>
		/// <returns>An <see cref="IEnumerable{T}"/> object containing any galleries found to 
		/// be associated with the requested user.</returns>
		public IEnumerable<ReportingOutputTaskGallery> GetByUser(Guid? userId)
		{
			var manager = TransactionManager.DefaultInstance;
			// The result maps each gallery id to its stored row version and is compared against
			// the cached TimeStamp below. ids.Count is read before the null check, so a null
			// result throws here.
			var ids = manager.ExecuteCustomFunction(ReportingOutputTaskGalleryBC.CustomFunction.GetIdByUser, typeof(ReportingOutputTaskGallery), userId) as
					IDictionary<Guid, SqlBinary>;
			var galleries = new List<ReportingOutputTaskGallery>(ids.Count);

			// return all of the private galleries found so far
			if (ids != null)
			{
				var changedGalleries = new Dictionary<Guid, ReportingOutputTaskGallery>();

				foreach (var item in ids)
				{
					var galleryCache = this.Lookup(item.Key);
					// first time acquire
					if (galleryCache == null)
					{
						galleryCache = Get(item.Key);
						galleries.Add(galleryCache);
					}
					// out of date cache
					else if (galleryCache.TimeStamp.CompareTo(item.Value) < 0)
					{
						// Load a fresh copy of the gallery
						var newGalleryClone = (ReportingOutputTaskGallery)manager.Get(typeof(ReportingOutputTaskGallery), galleryCache.Id);

						if (Realize(newGalleryClone))
						{
							// Replace fields on the original cached version
							// - all fields, nested objects etc are all replaced
							// - The object identity is preserved
							ManagerBCHelper.DeepCopy(newGalleryClone, galleryCache, Cache);
							galleries.Add(newGalleryClone);
						}
						else
						{
							// If realizing fails, the stale cached copy is returned and queued for
							// the task-version check below, just like a valid cached gallery.
							galleries.Add(galleryCache);
							changedGalleries[galleryCache.Id] = galleryCache;
						}
					}
					// cached version is valid
					else
					{
						galleries.Add(galleryCache);
						changedGalleries[galleryCache.Id] = galleryCache;
					}
				}

				// The sort happens before the task checks below. Those checks only reload tasks in
				// place, so the order is not affected.
				galleries.Sort(CompareBySequence);

				if (changedGalleries.Count > 0)
				{
					var childGalleryVersions = manager.ExecuteCustomFunction<IDictionary<Guid, ChildEntityVersion>, OutputTask>(OutputTaskBC.CustomFunction.GetTaskSummaryByParent, changedGalleries.Keys);

					foreach (var gallery in changedGalleries.Values)
					{
						// Find child versions if any
						bool taskReload = false;
						ChildEntityVersion childVersion;
						if (childGalleryVersions.TryGetValue(gallery.Id, out childVersion))
						{
							if (gallery.Tasks.Count() != childVersion.ChildCount)
							{
								taskReload = true;
							}
							else
							{
								SqlBinary tasksTimestamp;
								// When no max version can be read even though the counts match,
								// the tasks are reloaded to be sure.
								if (gallery.Tasks.TryGetMaxRecordVersion(out tasksTimestamp))
								{
									taskReload = tasksTimestamp.CompareTo(childVersion.MaxChildTimeStamp) < 0;
								}
								else
								{
									taskReload = true;
								}
							}
						}
						else
						{
							taskReload = gallery.Tasks.Any();
						}
						if (taskReload)
						{
							Realize(gallery);
						}
					}
				}
			}
			return galleries;
		}

		public static bool IsGalleryDisplayNameKeyUnique(ReportingOutputTaskGallery entity)
		{
			var manager = TransactionManager.DefaultInstance;

			return (bool)manager.ExecuteCustomFunction(ReportingOutputTaskGalleryBC.CustomFunction.IsDisplayNameKeyUnique, typeof(ReportingOutputTaskGallery
				), entity);
		}

		public ReportingOutputTaskGallery[] GetGalleriesByScheme(OutputScheme scheme)
		{
			var manager = TransactionManager.DefaultInstance;
			Guid[] ids = manager.ExecuteCustomFunction<Guid[], ReportingOutputTaskGallery>(ReportingOutputTaskGalleryBC.CustomFunction.GetGalleryIdBySchemeId, scheme.Id);
			if (ids.Length <= 0)
			{
				return new ReportingOutputTaskGallery[0];
			}
			var galleries = new List<ReportingOutputTaskGallery>();
			foreach (Guid id in ids)
			{
				ReportingOutputTaskGallery g = Get(id);
				if (g != null)
				{
					galleries.Add(g);
				}
			}
			return galleries.ToArray();
		}

		public static bool RemoveScheme(ReportingOutputTaskGallery gallery, OutputScheme scheme)
		{
			bool removed = false;
			var cache = gallery.GetEditableTasks();

			// The index only advances when nothing is removed, because RemoveAt shifts the next
			// task into slot i. For example, removing two adjacent matching tasks at 0 and 1
			// leaves i at 0 both times.
			for (var i = 0; i < cache.Count;)
			{
				var task = cache[i];
				if (task.OutputSchemeId != null && (task.OutputSchemeId.Value == scheme.Id))
				{
					cache.RemoveAt(i);
					removed = true;
				}
				else
				{
					++i;
				}
			}
			return removed;
		}

		public ReportingOutputTaskGallery[] GetGalleriesByReport(ReportDefinition report)
		{
			var manager = TransactionManager.DefaultInstance;
			Guid[] ids = manager.ExecuteCustomFunction<Guid[], ReportingOutputTaskGallery>(ReportingOutputTaskGalleryBC.CustomFunction.GetGalleryIdByReportId, report.Id);
			if (ids.Length <= 0)
			{
				return new ReportingOutputTaskGallery[0];
			}
			var galleries = new List<ReportingOutputTaskGallery>();
			foreach (Guid id in ids)
			{
				ReportingOutputTaskGallery g = Get(id);
				if (g != null)
				{
					galleries.Add(g);
				}
			}
			return galleries.ToArray();
		}

		public static bool RemoveReport(ReportingOutputTaskGallery gallery, ReportDefinition report)
		{
			var removed = false;
			var cache = gallery.GetEditableTasks();

			// The index only advances when nothing is removed, so adjacent matching tasks are all
			// taken out.
			for (var i = 0; i < cache.Count;)
			{
				var task = cache[i];
				if (task.ReportDefinitionId != null && (task.ReportDefinitionId.Value == report.Id))
				{
					cache.RemoveAt(i);
					removed = true;
				}
				else
				{
					++i;
				}
			}
			return removed;
		}

		public OutputTask GetTaskByName(Guid? userId, string galleryName, string taskName, out ReportingOutputTaskGallery gallery)
		{
			ReportingOutputTaskGallery foundGalleryByName = null;
			ReportingOutputTaskGallery foundGalleryByKey = null;

			foreach (var item in GetByUser(userId))
			{
				if (foundGalleryByKey == null && item.DisplayNameKey == galleryName)
				{
					foundGalleryByKey = item;
				}
				if (foundGalleryByName == null && item.DisplayName == galleryName)
				{
					foundGalleryByName = item;
				}

				// This stops early only when a key match was found and no display-name match has
				// been seen yet. When both are found, or only a name match, scanning continues to
				// the end.
				if (foundGalleryByKey != null && foundGalleryByName == null) // Test the first one thats first
				{
					break;
				}
			}

			// First test the unique name if it exists
			gallery = foundGalleryByName;
			if (gallery != null)
			{

				foreach (var task in gallery.Tasks)
				{
					if (task.Name == taskName)
					{
						return task;
					}
				}
			}

			// then test the key if it exists and is different than the name
			if (foundGalleryByKey != null)
			{
				gallery = foundGalleryByKey;

				foreach (var task in gallery.Tasks)
				{
					if (task.Name == taskName)
					{
						return task;
					}
				}
			}

			// not found
			return null;
		}

		/// <summary>
		/// Finds the index of the specified output task in the gallery; note this replies exclusively based upon the
		/// <see cref="BaseEntity.Id"/> property of the two entities.
		/// </summary>
		/// <param name="gallery">The gallery to parse.</param>
		/// <param name="targetTask">The task to locate within the collection.</param>
		/// <param name="index">If successful this property will contain the zero-based index of the matching task within
		/// the tasks collection.</param>
		/// <returns>If successful true is returned, otherwise false.</returns>
		public static bool TryFindIndexOfTask(ReportingOutputTaskGallery gallery, OutputTask targetTask, out int index)
		{
			var id = targetTask.Id;
			index = -1;
			var curIndex = 0;
			var result = false;

			foreach (var scannedTask in gallery.Tasks)
			{
				if (id == scannedTask.Id)
				{
					index = curIndex;
					result = true;
					break;
				}
				curIndex++;
			}
			return result;
		}

		public static bool IsTaskNameValid(ReportingOutputTaskGallery gallery, OutputTask namedTask)
		{
			if (gallery == null || namedTask == null)
			{
				return false;
			}

			foreach (var current in gallery.Tasks)
			{
				if (current.Name == namedTask.Name && current.Id != namedTask.Id)
				{
					return false;
				}
			}
			// not found
			return true;
		}

		/// <summary>
		/// Moves a specified task from one gallery to another. This involves removing the original task from the original
		/// gallery and adding the task to the new gallery as a brand new task; that is a new task Id is assigned.
		/// </summary>
		/// <param name="originalGallery">The gallery from which it currently is.</param>
		/// <param name="newGallery">The gallery to which it should belong after the move.</param>
		/// <param name="taskToMove">The task that will be moved.</param>
		/// <returns>If successful a new task will be returned that exists within the new gallery. <c>null</c> if it
		/// fails to add the task to the new gallery.</returns>
		public static OutputTask MoveTask(ReportingOutputTaskGallery originalGallery, ReportingOutputTaskGallery newGallery, OutputTask taskToMove)
		{
			int index;

			// Indicate to the task gallery that the original task should be removed from their gallery.
			if (TryFindIndexOfTask(originalGallery, taskToMove, out index))
			{
				originalGallery.GetEditableTasks().RemoveAt(index);
			}

			// now determine what the largest sequence number is within the new gallery, and place the 
			// copy of the original as the next higher number
			var largestSequence = 0;
			var newTaskCache = newGallery.GetEditableTasks();

			foreach (var newTask in newTaskCache)
			{
				// if this task already exists, simply return
				if (newTask.Id == taskToMove.Id)
				{
					return newTask;
				}

				largestSequence = Math.Max(largestSequence, newTask.Sequence);
			}

			// The copy gets a new id and is placed after the highest existing sequence. For
			// example, sequences 1, 4 and 2 give the copy sequence 5. If the target already holds
			// a task with the same id, that task is returned and no copy is made, even though the
			// task was already removed from the original gallery.
			var saveAsResult = SaveTaskAs(taskToMove);

			// Be safe just in case they nested the same task in the gallery more than once.
			saveAsResult.Sequence = (int)largestSequence + 1;
			newTaskCache.Add(saveAsResult);
			return saveAsResult;

		}

		/// <summary>
		/// Creates a copy of the specified task and returns it with a new Id; the copy returned will
		/// preserve its <see cref="OutputTask.SharedImageId"/>, sequence and link to the associated scheme or report if
		/// applicable.
		/// </summary>
		/// <param name="taskToSave">The original task to repliacte.</param>
		/// <returns>A new task to save with the same name and description; note this is a copy and therefore is
		/// different in identity from the original.</returns>
		public static OutputTask SaveTaskAs(OutputTask taskToSave)
		{
			// A missing SharedImageId becomes Guid.Empty. The copy starts with an empty SqlBinary
			// timestamp so it is treated as a new record.
			return new OutputTask(Guid.NewGuid(), taskToSave.Name, taskToSave.Description, taskToSave.SharedImageId.GetValueOrDefault(Guid.Empty), taskToSave.Action,
				taskToSave.TaskContextType, taskToSave.OutputSchemeId, taskToSave.ReportDefinitionId,
				taskToSave.UserDefined, taskToSave.BlockId, new SqlBinary(), taskToSave.Sequence, taskToSave.MultiContext)
			{ SharedImage = taskToSave.SharedImage, OutputScheme = taskToSave.OutputScheme, ReportDefinition = taskToSave.ReportDefinition };
		}

		/// <summary>
		/// Adds, or optionally replaces, the specified output task to the supplied gallery. If the a task already exists in the collection 
		/// with a similar <see cref="BaseEntity.Id"/> the original is replaced with new content, otherwise it is simply added to the 
		/// supplied gallery.
		/// </summary>
		/// <param name="gallery">The gallery to contain the output task.</param>
		/// <param name="task">The output task to store in the gallery.</param>
		/// <returns>The index of where the item was stored in the collection with zero representing the first item stored in the collection.</returns>
		public static int AddOrReplaceTask(ReportingOutputTaskGallery gallery, OutputTask task)
		{
			var taskCache = gallery.GetEditableTasks();

			var count = taskCache.Count;
			var id = task.Id;
			int retIndex;
			int sequence = 0;

			for (retIndex = 0; retIndex < count; ++retIndex)
			{
				var current = taskCache[retIndex];
				if (current.Id == id)
				{
					// A replaced task takes over the sequence of the task it replaces. A new task
					// gets one more than the highest existing sequence, so it gets 1 in an empty
					// gallery.
					task.Sequence = current.Sequence;
					taskCache[retIndex] = task;
					return retIndex;
				}
				else
				{
					//find the largest sequence number and increase it by 1
					sequence = Math.Max(sequence, current.Sequence);
				}
			}
			task.Sequence = sequence + 1;

			retIndex = taskCache.Count;
			taskCache.Add(task);
			return retIndex;
		}

		/// <summary>
		/// Determines the associated <see cref="ReportingOutputTaskGallery "/>-derived entity.
		/// <seealso cref="TransactionManager.Get"/>
		/// </summary>
		/// <param name="transactionManager">The manager used to query the database.</param>
		/// <param name="entityId">The identifier associated with the entity.</param>
		/// <returns>The associated reporting-galery-derived entity if found, otherwise null.</returns>
		public static ReportingOutputTaskGallery FindEntity(TransactionManager transactionManager, Guid entityId)
		{
			var rawEntity = transactionManager.Get(typeof(ReportingOutputTaskGallery), entityId) as
					ReportingOutputTaskGallery;

			if (rawEntity != null)
			{
				// The stored entity is cloned before its tasks are rebuilt, so the object returned
				// by the transaction manager is not changed. Tasks that PopulateTask rejects are
				// left out.
				var gallery = rawEntity.Clone() as ReportingOutputTaskGallery;
				var editableTasks = gallery.GetEditableTasks();

				editableTasks.Clear();

				// We want the tasks directly as their children, regardless if they are shared or not, see the output
				// designer for the rationale; if they are required later it is often necessary to reload the child
				// objects with the child record. Unlike other managers in which the children represent the data and can
				// be edited in place, in this case to edit/manipulate the entire gallery there needs to be a copy of the
				// data as its children.
				var tasks = transactionManager.GetByParent(typeof(OutputTask), typeof(ReportingOutputTaskGallery),
					gallery.Id);
				if (tasks != null && tasks.Length > 0)
				{
					// Any children that are missing should have been eliminated by the db call itself
					foreach (BaseEntity rawtask in tasks)
					{
						OutputTask task = rawtask as OutputTask;
						if (OutputTaskManagerBC.PopulateTask(transactionManager, task))
						{
							editableTasks.Add(task);
						}
					}
				}

				return gallery;
			}

			return null;
		}

		#region IDataTransferManager Members

		public bool AlwaysOverwrite => false;

		public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
		{
			if (transactionManager != null && entity != null)
			{
				// We search based upon the DisplayName|DisplayNameKey, not the description. This makes the controls easier to add
				// since they only have to supply the gallery search key then TryFindGallery can be used in the search code.
				return (bool)transactionManager.ExecuteCustomFunction(ReportingOutputTaskGalleryBC.CustomFunction.IsDisplayNameKeyUnique, typeof(ReportingOutputTaskGallery), entity);
			}

			return false;
		}

		public override IList<IDataMoverIntegration> ContainedEntities(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			if (entity is ReportingOutputTaskGallery gallery && gallery.Tasks != null && availableEntities != null)
			{
				var results = new List<IDataMoverIntegration>(gallery.Tasks.Count());
				foreach (var obj in gallery.Tasks)
				{
					if (availableEntities.TryFindTransferEntity(obj.Id, typeof(OutputTask), out var newEntity))
					{
						results.Add(newEntity);
					}
				}
				return results;
			}
			return null;
		}

		public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
		{
			var results = new List<IDataMoverIntegration>();
			if (transactionManager != null)
			{
				var entities = transactionManager.GetAllItems(typeof(ReportingOutputTaskGallery), null, Guid.Empty, null);
				if (entities != null)
				{
					foreach (var entity in entities)
					{
						var gallery = entity as ReportingOutputTaskGallery;
						if (gallery != null)
						{
							if (availableEntities != null && availableEntities.TryGetChildren<OutputTask>(gallery.Id, out var tasks))
							{
								var galleryTasks = gallery.GetEditableTasks();
								galleryTasks.Clear();

								// The only reason to replace the tasks is the possiblity of instance/reference differences
								// since the manager has already loaded a version of the children.
								galleryTasks.AddRange(tasks);
							}

							results.Add(gallery);
						}
					}
				}
			}
			return results;
		}

		public override List<IDataMoverIntegration> FilterItems(IEnumerable<IDataMoverIntegration> unfilteredItems, TransactionManager transactionManager, TransferTargetInfo transferTarget)
		{
			var results = new List<IDataMoverIntegration>();
			if (unfilteredItems != null)
			{
				// When the target cannot be resolved to a user or the system (an organization or a
				// null target), every item passes unfiltered. A System target keeps only galleries
				// with a null owner.
				if (TryGetUserId(transferTarget, out var userId))
				{
					foreach (var entity in unfilteredItems)
					{
						if (entity is ReportingOutputTaskGallery gallery && gallery.UsersId == userId)
						{
							results.Add(gallery);
						}
					}
				}
				else
				{
					results.AddRange(unfilteredItems);
				}
			}
			return results;
		}

		public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
		{
			if (copyEntity is ReportingOutputTaskGallery originalGallery && transferTarget != null)
			{
				// Derive the new sequence number
				var sequence = 0;
				// The new sequence is one past the highest sequence among the galleries in the
				// same target. For example, sequences 0, 2 and 3 give 4, and no galleries give 0.
				var tempTransferedEntities = RetrieveAllItems(transactionManager, null);
				tempTransferedEntities = FilterItems(tempTransferedEntities, transactionManager, transferTarget);
				foreach (var obj in tempTransferedEntities)
				{
					if (obj is ReportingOutputTaskGallery tempGallery)
					{
						sequence = Math.Max(sequence, tempGallery.Sequence + 1);
					}
				}

				// The owner accepts either a user or system, for a target of a system user we need to assign the gallery to the system.
				// but for the a user target otherwise we need to assign the gallery with a user identifier.
				var usersId = transferTarget.ProviderType == TransferProviderType.User ? transferTarget.OwnerId : originalGallery.UsersId;
				var galleryResult = new ReportingOutputTaskGallery(id, originalGallery.DisplayNameKey, originalGallery.DescriptionKey,
					new SqlBinary(), originalGallery.IsUserDefined, originalGallery.IsActive, sequence, usersId);

				// We're going to copy the tasks from the target for the new gallery *without* any conversion, we simply need
				// to remove they second level dependencies prior to the storage in UpdateReferences
				var galleryTasks = galleryResult.GetEditableTasks();
				galleryTasks.Clear();
				// The original task instances are shared without conversion. UpdateReferences
				// later trims them and swaps in mapped instances.
				galleryTasks.AddRange(originalGallery.Tasks);

				return galleryResult;
			}
			return null;
		}

		public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
		{
			var gallery = entity as ReportingOutputTaskGallery;
			displayNameFormat = gallery != null ? gallery.EntityDisplayName : string.Empty;
			parameters = null;
		}

		public override void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, DataTransferEntityMapping entityMapping, TransferTargetInfo transferTarget)
		{
			if (entity is ReportingOutputTaskGallery gallery)
			{
				// Patch the gallery to be accessible via a user, this will allow it to be found with later searches
				if (transferTarget != null &&
					transferTarget.ProviderType != TransferProviderType.System &&
					transferTarget.ProviderType == TransferProviderType.User &&
					transferTarget.HasId)
				{
					// System entities otherwise have a null assigment while a user or organization maintain the owners identifier
					gallery.UsersId = transferTarget.OwnerId.Value;
				}

				var galleryTasks = gallery.GetEditableTasks();
				// index is the live task count. After a RemoveAt, pos and index both step back so
				// the element that moved into pos is still visited and the loop stops at the new
				// end.
				for (int index = galleryTasks.Count, pos = 0; pos < index; pos++)
				{
					var task = galleryTasks[pos];
					if (availableEntityIds != null && !availableEntityIds.Contains(task.Id))
					{
						// Make sure we remove the ones we don't want to consider, we do not preserve tasks that were not already copied using AlwaysCopySource
						galleryTasks.RemoveAt(pos);
						--pos;
						--index;
					}
					else if (entityMapping != null && entityMapping.TryFindAssociatedEntity(task.Id, out var found) && found is OutputTask associatedTask)
					{
						// We have to replace it here since the object instance was acquired for this specific query
						// internally. The only way to patch things up is to put forward a mapping and have the source entity
						// replace its embedded entities as well.
						galleryTasks[pos] = associatedTask;
					}
				}
			}
		}

		public override IList<ChangedEntity> RemoveContent(TransactionManager transactionManager, IDataMoverIntegration entity, DataTransferEntities entitiesToIgnore, out IDataMoverIntegration updatedEntity)
		{
			var retval = new List<ChangedEntity>();
			if (entity is ReportingOutputTaskGallery copiedGallery && transactionManager != null)
			{
				// Any copied things will be done later, we simply need to remove dependencies
				var replacement = copiedGallery.Clone() as ReportingOutputTaskGallery;

				var galleryTasks = replacement.GetEditableTasks();
				var allowed = galleryTasks.Count;
				for (var pos = 0; pos < allowed; pos++)
				{
					var task = replacement.Tasks.ElementAt(pos);

					if (task != null && !entitiesToIgnore.TryFindTransferEntity(task.Id, typeof(OutputTask), out var found))
					{
						galleryTasks.RemoveAt(pos);
						pos--;
						allowed--;
					}
				}

				updatedEntity = replacement;
				return retval;
			}
			updatedEntity = entity;
			return null;
		}

		public override bool MergeData(IDataMoverIntegration updateEntity, IDataMoverIntegration mergeEntity, bool copyTimeStamp)
		{
			if (updateEntity is ReportingOutputTaskGallery updateGallery && mergeEntity is ReportingOutputTaskGallery mergeGallery)
			{
				// Output task galleries are essentially just groups of output task objects with associated name and description as well the
				// user who has the gallery assigned. In attempting to Merge, by definition no name conflicts should occur, but that can't be
				// guaranteed. As for the user we should only be trying to merge it when a recently imported system has been chosen as the target.
				//
				// Given these things, I only want to allow an addition if it doesn't already exist with a new sequence.
				if (mergeGallery.Tasks != null && updateGallery != null)
				{
					var pos = 0;
					var toAddTasks = new List<OutputTask>();
					var existingTasksById = ReportingEntityHelper.IndexEntitiesById(updateGallery.Tasks);
					foreach (var entity in existingTasksById.Values)
					{
						pos = Math.Max(pos, entity.Sequence);
					}

					// find out if any tasks are missing from the update gallery, but exist in the merge gallery.
					// We'll add missing tasks below, those that exist we'll ignore them assuming no change occurred
					foreach (var entity in mergeGallery.Tasks)
					{
						if (!existingTasksById.TryGetValue(entity.Id, out var found))
						{
							toAddTasks.Add(entity);
						}
					}

					// This should sort them correctly and assigns them new sequences after we'veconsumed the "updateGallery", besiides the object found via
					// this method does a better tiebraking process in the face of erroneous output data sources.
					var sorter = new ListCollectionView(toAddTasks);
					sorter.SortDescriptions.Add(new SortDescription(nameof(OutputTask.Sequence), ListSortDirection.Ascending));

					var galleryTasks = updateGallery.GetEditableTasks();
					foreach (OutputTask entity in sorter)
					{
						// reassign a new sequence to the object as well
						entity.Sequence = ++pos;
						galleryTasks.Add(entity);
					}
				}

				// The merge's timestamp is only copied when asked for, so a later save can still
				// detect concurrency conflicts.
				if (copyTimeStamp)
				{
					updateGallery.TimeStamp = mergeGallery.TimeStamp;
				}

				return true;
			}
			return false;
		}

		public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			// A gallery with an owner belongs to a user, otherwise it belongs to the system
			if (entity is ReportingOutputTaskGallery gallery)
			{
				// Any non-null UsersId counts as a user gallery here, including Guid.Empty,
				// whereas Realize treats Guid.Empty as a system gallery.
				if (gallery.UsersId != null)
				{
					return TransferProviderType.User;
				}
				return TransferProviderType.System;
			}
			// Assume generic entities are system
			return TransferProviderType.System;
		}

		public IDataMoverIntegration FindMatchingEntity(IDataMoverIntegration matchingEntity, IEnumerable<IDataMoverIntegration> availableEntities)
		{
			if (availableEntities != null)
			{
				// Match on the owner and the display name key
				if (matchingEntity is ReportingOutputTaskGallery sampleAttributes)
				{
					foreach (var entity in availableEntities)
					{
						// Matching requires the same owner, where null equals null, and a display
						// name key that is equal ignoring case.
						if (entity is ReportingOutputTaskGallery locEntity &&
							sampleAttributes.UsersId == locEntity.UsersId &&
							string.Compare(sampleAttributes.DisplayNameKey, locEntity.DisplayNameKey, StringComparison.OrdinalIgnoreCase) == 0)
						{
							return locEntity;
						}
					}
				}
			}
			return null;
		}

		#endregion IDataTransferManager Members

		#region Static utility methods

		/// <summary>
		/// Attempts to get the user identifier from the specified transfer target information object.
		/// </summary>
		/// <param name="transferTarget">an objected that manages metadata about where, or to whom, a transfer is targeted.</param>
		/// <param name="userId">After a successful run it will contain the owner's identifier when targeting a user,
		/// or null when targeting the system.</param>
		/// <returns>Returns true if the <paramref name="transferTarget"/> can unambiguously target a user or system, otherwise
		/// returns false.</returns>
		private static bool TryGetUserId(TransferTargetInfo transferTarget, out Guid? userId)
		{
			if (transferTarget != null)
			{
				switch (transferTarget.ProviderType)
				{
					case TransferProviderType.System:
						userId = null;
						return true;

					case TransferProviderType.User:
						userId = transferTarget.OwnerId;
						return true;

					// An organization target is reported as ambiguous, so callers do not filter by
					// owner.
					case TransferProviderType.Organization:
						userId = null;
						return false;
				}
			}

			userId = null;
			return false;
		}

		#endregion, Static utility methods

		/// <summary>
		/// Provides comparison of gallery objects that provide a generic sequence for comparison.
		/// </summary>
		class GalleryBySequenceComparer : IComparer<ReportingOutputTaskGallery>
		{
			public int Compare(ReportingOutputTaskGallery lhs, ReportingOutputTaskGallery rhs)
			{
				if (lhs.Sequence == rhs.Sequence)
				{
					return 0;
				}

				// Galleries with equal sequences compare as equal, so List.Sort may put them in
				// any order.
				return lhs.Sequence >= rhs.Sequence ? 1 : -1;
			}
		}

		/// <summary>
		/// Member comparison for reporting ouput task gallery objects. Provided as better support for sorting by user and then sequence
		/// if the class is defective and does not contain sequence.
		/// </summary>
		class GalleryByUserAndSequenceComparer : IComparer<ReportingOutputTaskGallery>
		{
			public int Compare(ReportingOutputTaskGallery lhs, ReportingOutputTaskGallery rhs)
			{
				int result = CompareNullableGuid(lhs.UsersId, rhs.UsersId);
				// Note: Sequence does not exist on a system tiles, previously the logic erroneously did not check the sequence values of the OutputTask objects
				if ( result == 0 )
				{
					if (lhs.Sequence == rhs.Sequence)
					{
						result = 0;
					}
					else
					{
						result = lhs.Sequence < rhs.Sequence ? -1 : 1;
					}
				}

				return result;
			}

			/// <summary>
			/// A null guid sorts before any value, so system galleries come before user galleries.
			/// </summary>
			private static int CompareNullableGuid(Guid? lhs, Guid? rhs)
			{
				if (lhs != null && rhs != null)
				{
					return lhs.Value.CompareTo(rhs.Value);
				}
				if (lhs == null && rhs == null)
				{
					return 0;
				}
				if (rhs == null)
				{
					return 1;
				}
				return -1;
			}
		}
	}
}
