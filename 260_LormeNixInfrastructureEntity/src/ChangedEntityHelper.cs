using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Reflection;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// A class which contains useful methods for changed entities.
	/// </summary>
	public static class ChangedEntityHelper
	{
		/// <summary>
		/// Determines if an object instance field is of the specified type.
		/// </summary>
		/// <typeparam name="T">A type.</typeparam>
		/// <param name="owner">The object that owns the field.</param>
		/// <param name="fieldInfo">The field info.</param>
		/// <returns>
		/// True if the fieldInfo instance is of the specified type; otherwise false.
		/// </returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="fieldInfo"/> is null.</exception>
		public static bool IsFieldOfType<T>(object owner, FieldInfo fieldInfo)
		{
			// Only fieldInfo is required; with a null owner the check uses the declared field type
			// alone.
			if (fieldInfo == null)
			{
				throw new ArgumentNullException("fieldInfo");
			}

			// True if either the current value or the declared type matches, so a field declared
			// as object that holds a T still counts.
			return (owner != null && fieldInfo.GetValue(owner) is T) || typeof(T).IsAssignableFrom(fieldInfo.FieldType);
		}

		/// <summary>
		/// Determines if an owner's <see cref="IEntityCollection"/> instance field.
		/// </summary>
		/// <param name="owner">The effected field's owner.</param>
		/// <param name="fieldInfo">The effected field info.</param>
		/// <returns>
		/// True if the fieldInfo instance is of type <see cref="IEntityCollection"/>; otherwise false.
		/// </returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="fieldInfo"/> is null.</exception>
		public static bool IsEntityCollectionField(object owner, FieldInfo fieldInfo)
		{
			return IsFieldOfType<IEntityCollection>(owner, fieldInfo);
		}

		/// <summary>
		/// Determines if an owner's <see cref="BaseEntity"/> instance field.
		/// </summary>
		/// <param name="owner">The effected field's owner.</param>
		/// <param name="fieldInfo">The effected field info.</param>
		/// <returns>
		/// True if the fieldInfo instance is of type <see cref="BaseEntity" />; otherwise false.
		/// </returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="fieldInfo"/> is null.</exception>
		public static bool IsBaseEntityField(object owner, FieldInfo fieldInfo)
		{
			return IsFieldOfType<BaseEntity>(owner, fieldInfo);
		}

		/// <summary>
		/// Determines whether the specified field is shared entity field.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="field">The field.</param>
		/// <returns>
		///   <c>true</c> if the specified parent is shared entity field; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsSharedEntityField(BaseEntity parent, string field)
		{
			// Returns false for a null parent or field; the overload below is called only when
			// both are given.
			return (parent != null)
				&& (field != null)
				&& IsSharedEntityField(ReflectionHelper.GetField(parent, field));
		}

		/// <summary>
		/// Determines whether the specified field info is shared entity field.
		/// </summary>
		/// <param name="fInfo">The field information.</param>
		/// <returns>
		///   <c>true</c> if the specified field information is shared entity field; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">fInfo</exception>
		public static bool IsSharedEntityField(FieldInfo fInfo)
		{
			if (fInfo == null)
			{
				throw new ArgumentNullException("fInfo");
			}

			return fInfo
				.GetCustomAttributes(typeof(SharedEntityAttribute), true)
				.FirstOrDefault() as SharedEntityAttribute != null;
		}

		/// <summary>
		/// Determines whether the owner's instance field is cacheable.
		/// </summary>
		/// <param name="owner">The field's owner.</param>
		/// <param name="fInfo">The field's info.</param>
		/// <returns>
		///   <c>true</c> if the owner's field is cacheable; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsCacheableEntityField(object owner, FieldInfo fInfo)
		{
			// A field counts as cacheable if its type or value is ICacheable, or if it is marked
			// as a shared entity.
			return IsFieldOfType<ICacheable>(owner, fInfo) || IsSharedEntityField(fInfo);
		}

		/// <summary>
		/// Makes target hold the same entities as source, matched by Id, reusing history and cache
		/// entries. Returns true if target was structurally changed or a nested CopyTo reported a
		/// copy. Duplicate ids in either list throw.
		/// </summary>
		public static bool CopyEntityCollection(CopyToEntityContext context, IEntityCollection source, IEntityCollection target)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			// If the target isn't being modified, return.
			if (target.IsReadOnly)
			{
				return false;
			}

			// If the copy method is disabled, return.
			if (context.CopyMethod == CopyMethod.Disabled)
			{
				return false;
			}

			bool copiedByMethod = false;

			// Build a dictionary of the sources' entities to make the search for items faster.
			Dictionary<Guid, BaseEntity> sourceEntityMap = new Dictionary<Guid, BaseEntity>();

			foreach (BaseEntity entity in source)
			{
				// The message names the target list, but this check runs on the source.
				if (sourceEntityMap.ContainsKey(entity.Id))
				{
					throw new InvalidOperationException(string.Format("Duplicate entity detected in target list with id '{0}'", entity.Id));
				}

				sourceEntityMap.Add(entity.Id, entity);
			}

			// Iterate over the target and find entities that are being removed or modifed.
			for (int i = 0; i < target.Count;)
			{
				BaseEntity targetEntity = (BaseEntity)target[i];
				BaseEntity sourceEntity;

				// If the source contains the entity, check to see if a method should be called to copy
				// this entity to the target's entity.  If no method is called then we need to return since clearly the
				// source has changed and it should have been detected.
				if (sourceEntityMap.TryGetValue(targetEntity.Id, out sourceEntity))
				{
					// For this method to be applicable, the source and the target must have in entities with the same identity
					// and this context must not describe an intermediate collection entity.
					if (!context.IsAssociate && context.CopyMethod == CopyMethod.Deep)
					{
						// For this method to be correct here, the source entity must have the same Id.
						BaseEntity alreadyCopiedTargetEntity;

						// If a later instance of the source entity has been copied, then use the existing target instead.
						if (context.History.TryGetValue(sourceEntity.Id, out alreadyCopiedTargetEntity))
						{
							// Swaps in the instance already produced for this Id, so the same
							// entity is not copied twice in one operation.
							target[i] = alreadyCopiedTargetEntity;
						}
						else
						{
							copiedByMethod |= sourceEntity.CopyTo(context, targetEntity);
						}
					}

					++i;
				}
				// Otherwise the entity will be removed.
				else
				{
					target.RemoveAt(i);
					copiedByMethod = true;
				}
			}

			// Build a hash set of the targets entities to quickly determine which source entities need to be added.
			HashSet<Guid> targetEntityMap = new HashSet<Guid>();

			// Built after removals so that entities only in source are added once. A duplicate
			// here may come from a history swap above.
			foreach (BaseEntity entity in target)
			{
				if (!targetEntityMap.Add(entity.Id))
				{
					throw new InvalidOperationException(string.Format("Duplicate entity detected in target list with id '{0}'", entity.Id));
				}
			}

			// Iterate over the source and find entities that are being added.
			foreach (BaseEntity sourceEntity in source)
			{
				// If the target doesn't have the source entity, add it.
				if (!targetEntityMap.Contains(sourceEntity.Id))
				{
					// Figure out which entity to add to the collection.
					BaseEntity entityToAdd;

					// If the source entity exists in the history then use the
					// existing target instead of the source instead.
					if (!context.History.TryGetValue(sourceEntity.Id, out entityToAdd))
					{
						// For this method to be applicable, the source and the target must have entities with the same identity
						// and this context must not describe an intermediate collection entity.
						if (!context.IsAssociate && context.CopyMethod == CopyMethod.Deep)
						{
							// Same as above with modified, we need to see if the target collection has the same inner item even through the target
							// context wasn't set.
							BaseEntity potentialTargetMember = null;

							if (context.Cache != null)
							{
								potentialTargetMember = context.Cache.GetEntity(sourceEntity.GetType(), sourceEntity.Id);
							}

							// This is a bit tricky...the idea here is that if the there was no target entity in the cache when the process started and an item
							// already exists in the the target's cache, then put it in the target's collection instead of the copy from the source.
							//
							// If the reverse is true, the source cached item wasn't known before hand so the source should be put in the target's
							// collection instead of a copy.  The caches will be updated in later methods.
							if (context.TargetIsInCache && potentialTargetMember != null)
							{
								entityToAdd = potentialTargetMember;
							}
							else
							{
								// Needs a public parameterless constructor on the entity type.
								entityToAdd = (BaseEntity)Activator.CreateInstance(sourceEntity.GetType());
							}

							sourceEntity.CopyTo(context, entityToAdd);

							// The cache is updated only for cacheable entities not found in it
							// before. The side marked as cached decides which instance is stored.
							if (context.Cache != null && sourceEntity as ICacheable != null && potentialTargetMember == null)
							{
								if (context.TargetIsInCache)
								{
									context.Cache.SetEntity(entityToAdd.Id, entityToAdd);
								}
								else if (context.SourceIsInCache)
								{
									context.Cache.SetEntity(sourceEntity.Id, sourceEntity);
								}
							}
						}
						else
						{
							// Shallow or associate copy: target gets the same source instance, not
							// a copy.
							entityToAdd = sourceEntity;
						}
					}

					target.Add(entityToAdd);
					copiedByMethod = true;
				}
			}

			return copiedByMethod;
		}

		/// <summary>
		/// Recursively clones the supplied <see cref="BaseEntity"/>.
		/// </summary>
		/// <param name="obj">The <see cref="BaseEntity"/> to clone.</param>
		/// <param name="method">The copy method used to clone the entity.</param>
		/// <returns>
		/// A recursively cloned <see cref="BaseEntity"/>.  A null value if the obj was null.
		/// </returns>
		public static BaseEntity Clone(BaseEntity obj, CopyMethod method)
		{
			return Clone(obj, method, CopyIgnoreFields.None);
		}

		/// <summary>
		/// Recursively clones the supplied <see cref="BaseEntity"/>.
		/// </summary>
		/// <param name="obj">The <see cref="BaseEntity"/> to clone.</param>
		/// <param name="method">The copy method used to clone the entity.</param>
		/// <param name="ignoreFields">Fields to the entity not to copy.</param>
		/// <returns>
		/// A recursively cloned <see cref="BaseEntity"/>.  A null value if the obj was null.
		/// </returns>
		public static BaseEntity Clone(BaseEntity obj, CopyMethod method, CopyIgnoreFields ignoreFields)
		{
			BaseEntity be = null;

			if (obj != null)
			{
				// Needs a public parameterless constructor. The context has no cache, so no cached
				// instances are reused.
				be = (BaseEntity)Activator.CreateInstance(obj.GetType());
				obj.CopyTo(new CopyToEntityContext(null, method, ignoreFields), be);
			}

			return be;
		}

		/// <summary>
		/// Determines whether the target entity differs from the source entity.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="target">The target.</param>
		/// <returns>If the source was null, whether the target is not null; otherwise the result of source.HasChanges</returns>
		public static bool HasChanges(BaseEntity source, BaseEntity target)
		{
			return HasChanges(new ChangeDetectionContext(ChangeDetectionMethod.Deep), source, target);
		}

		public static bool HasChanges(ChangeDetectionContext context, BaseEntity source, BaseEntity target)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			// A null source differs from any target that is not null; two nulls give no changes.
			return (source == null) ? target != null : source.HasChanges(context, target);
		}

		public static bool HasChanges(IEntityCollection source, IEntityCollection target)
		{
			return HasChanges(new ChangeDetectionContext(ChangeDetectionMethod.Deep), source, target);
		}

		public static bool HasChanges(ChangeDetectionContext context, IEntityCollection source, IEntityCollection target)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			return (source == null) ? target != null : source.HasChanges(context, target);
		}

		/// <summary>
		/// Creates a changed entity.
		/// </summary>
		/// <param name="context">The <see cref="ChangedEntityContext"/> which is being used to compute changes.</param>
		/// <param name="changedEntity">The changed <see cref="BaseEntity"/>.</param>
		/// <param name="status">The <see cref="ChangedStatus"/> of the entity.</param>
		/// <returns>
		/// The created <see cref="ChangedEntity"/>.
		/// </returns>
		public static ChangedEntity CreateChangedEntity(ChangedEntityContext context, BaseEntity changedEntity, ChangedStatus status)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			// Without a parent the entry is a root; with one, the context's field name must not be
			// null.
			return context.Parent == null ?
				new ChangedEntity(changedEntity, status) :
				new ChangedEntity(context.Parent, context.CachedParent, context.FieldName, changedEntity, null, status);
		}

		/// <summary>
		/// Creates a changed entity.
		/// </summary>
		/// <param name="context">The <see cref="ChangedEntityContext"/> which is being used to compute changes.</param>
		/// <param name="changedEntity">The changed <see cref="BaseEntity"/>.</param>
		/// <param name="cachedEntity">The cached <see cref="BaseEntity" />.</param>
		/// <param name="status">The <see cref="ChangedStatus"/> of the entity.</param>
		/// <returns>
		/// The created <see cref="ChangedEntity"/>.
		/// </returns>
		public static ChangedEntity CreateChangedEntity(ChangedEntityContext context, BaseEntity changedEntity, BaseEntity cachedEntity, ChangedStatus status)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			return context.Parent == null ?
				new ChangedEntity(changedEntity, cachedEntity, status) :
				new ChangedEntity(context.Parent, context.CachedParent, context.FieldName, changedEntity, cachedEntity, status);
		}

		/// <summary>
		/// Create a changed entity.
		/// </summary>
		/// <param name="entity">The changed <see cref="BaseEntity"/>.</param>
		/// <param name="parent">The entity's parent.</param>
		/// <param name="fieldName">Name of the field that the changed entity resides in.</param>
		/// <param name="status">The changed status.</param>
		/// <returns></returns>
		public static ChangedEntity CreateChangedEntity(BaseEntity entity, BaseEntity parent, string fieldName, ChangedStatus status)
		{
			// A non-null parent requires a non-null fieldName, or the ChangedEntity constructor
			// throws.
			return parent == null ? new ChangedEntity(entity, status) : new ChangedEntity(parent, fieldName, entity, status);
		}

		/// <summary>
		/// Gets the changed entity dependencies created by the change of using cachedEntity to
		/// reach the item (entityToChange) and replacing it with with entityReplacement.
		/// </summary>
		/// <param name="context">The <see cref="ChangedEntityContext"/> for this operation.</param>
		/// <param name="self">The source <see cref="BaseEntity" />.</param>
		/// <param name="other">The targe <see cref="BaseEntity" />.</param>
		/// <returns>A collection of changed entities.</returns>
		public static LinkedCollection<ChangedEntity> GetChanges(ChangedEntityContext context, BaseEntity self, BaseEntity other)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			LinkedCollection<ChangedEntity> changes;

			if (self != null)
			{
				changes = self.GetChanges(context, other);
			}
			// Need to mark them as removed for things to work correctly.
			else if (other != null)
			{
				// With only the other side present, the flipped context lets its entities be
				// reported from the opposite side, so they come out as removals.
				changes = other.GetChanges(context.CreateFlippedContext(), null);
			}
			else
			{
				changes = new LinkedCollection<ChangedEntity>();
			}

			return changes;
		}

		/// <summary>
		/// Gets the changed entity dependencies created by the change of using cachedEntity to
		/// reach the item (entityToChange) and replacing it with with entityReplacement.
		/// </summary>
		/// <param name="context">The <see cref="ChangedEntityContext"/> for this operation.</param>
		/// <param name="self">The source <see cref="IEntityCollection" />.</param>
		/// <param name="other">The target <see cref="IEntityCollection" />.</param>
		/// <returns>A collection of changed entities.</returns>
		public static LinkedCollection<ChangedEntity> GetChanges(ChangedEntityContext context, IEntityCollection self, IEntityCollection other)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			LinkedCollection<ChangedEntity> changes;

			if (self != null)
			{
				changes = self.GetChanges(context, other);
			}
			// Need to mark them as removed for things to work correctly.
			else if (other != null)
			{
				changes = other.GetChanges(context.CreateFlippedContext(), null);
			}
			else
			{
				changes = new LinkedCollection<ChangedEntity>();
			}

			return changes;
		}

		/// <summary>
		/// Determines whether the specified object is equal to another object.
		/// </summary>
		/// <param name="source">The source object.</param>
		/// <param name="target">The target object.</param>
		/// <returns>
		///   True if the specified object is equal to the source; otherwise, false.
		/// </returns>
		public static bool HasSameIdentity(object source, object target)
		{
			// Entities with the same type compare by Id; any other object compares by reference.
			// Different types, or a null on either side, are never the same.
			if ((source != null) && (target != null) && ReflectionHelper.HasSameType(source, target))
			{
				BaseEntity self = source as BaseEntity;

				if (self != null)
				{
					return self.Id == ((BaseEntity)target).Id;
				}
				else
				{
					return ReferenceEquals(source, target);
				}
			}

			return false;
		}

		/// <summary>
		/// Determines wither two arrays have the same content..
		/// </summary>
		/// <param name="source">The source (first) array.</param>
		/// <param name="target">The target (second) array.</param>
		/// <returns>
		///   True if same content; otherwise, false.
		/// </returns>
		public static bool SameContent(Array source, Array target)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			// Reads by single index only, so it works only on arrays with one dimension. Elements
			// are compared with Equals, in order.
			if (source.Length != target.Length || source.Rank != target.Rank)
			{
				return false;
			}

			for (int i = 0; i < source.Length; i++)
			{
				if (!source.GetValue(i).Equals(target.GetValue(i)))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Determines wither two <see cref="ICollection"/> instances have the same content..
		/// </summary>
		/// <param name="source">The source (first) collection.</param>
		/// <param name="target">The target (second) collection.</param>
		/// <returns>
		///   True if same content; otherwise, false.
		/// </returns>
		public static bool SameContent(ICollection source, ICollection target)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			if (source.Count != target.Count)
			{
				return false;
			}

			// Counts are already equal, so both enumerators end together; this comparison depends
			// on order.
			IEnumerator e1 = source.GetEnumerator();
			IEnumerator e2 = target.GetEnumerator();

			while (e1.MoveNext() && e2.MoveNext())
			{
				if (!e1.Current.Equals(e2.Current))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Determines whether [has same content] is [the specified f info].
		/// </summary>
		/// <param name="fInfo">The f info.</param>
		/// <param name="source">The source.</param>
		/// <param name="target">The target.</param>
		/// <returns>
		///   <c>true</c> if [has same content] [the specified f info]; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">source</exception>
		/// <exception cref="System.ArgumentNullException">target</exception>
		public static bool SameContent(FieldInfo fInfo, ICollection source, ICollection target)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			if (source.Count != target.Count)
			{
				return false;
			}

			// Maintain the count of source items encountered when matching items
			// in the target collection.  If we match too many items in the target
			// then the following check in the foreach will fail.
			Dictionary<object, int> encountered = new Dictionary<object, int>(source.Count);

			int count;
			foreach (object item in source)
			{
				if (!encountered.TryGetValue(item, out count))
				{
					encountered.Add(item, 1);
				}
				else
				{
					encountered[item] = count + 1;
				}
			}

			// Each match uses up one occurrence, so the map empties only when every item matches
			// exactly.
			foreach (object item in target)
			{
				if (!encountered.TryGetValue(item, out count))
				{
					return false;
				}

				if (count == 1)
				{
					encountered.Remove(item);
				}
				else
				{
					encountered[item] = count - 1;
				}
			}

			// See above to understand this count check.  If not all source items are found then there
			// is a content difference.
			return encountered.Count == 0;
		}

		/// <summary>
		/// Determines whether an entity collection has been modified.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="self">The source.</param>
		/// <param name="other">The target.</param>
		/// <param name="isOrdered">if set to <c>true</c> if the collections are ordered explicity.</param>
		/// <returns>True if the collection was modified; otherwise false.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// context
		/// or
		/// self
		/// </exception>
		public static bool HasChangesFromEntityCollection(ChangeDetectionContext context, IEntityCollection self, IEntityCollection other, bool isOrdered)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			if (self == null)
			{
				throw new ArgumentNullException("self");
			}

			// If they changed the target list...
			if (other == null || self.Count != other.Count)
			{
				return true;
			}

			// If they dipped into the entity collection and modified a sub entity...
			if (isOrdered)
			{
				// If they reordered...
				for (int i = 0; i < self.Count; i++)
				{
					if (!HasSameIdentity(self[i], other[i]))
					{
						return true;
					}
				}

				for (int i = 0; i < self.Count; i++)
				{
					if (((BaseEntity)self[i]).HasChanges(context, (BaseEntity)other[i]))
					{
						return true;
					}
				}
			}
			else
			{
				// Groups other's entities by Id in lists, so duplicate ids in other are each
				// matched once, in order, against self.
				Dictionary<Guid, LinkedList<BaseEntity>> otherEntityCollectionMap = new Dictionary<Guid, LinkedList<BaseEntity>>();

				foreach (BaseEntity entity in other)
				{
					LinkedList<BaseEntity> llist;

					if (!otherEntityCollectionMap.TryGetValue(entity.Id, out llist))
					{
						llist = new LinkedList<BaseEntity>();
						otherEntityCollectionMap.Add(entity.Id, llist);
					}

					llist.AddLast(entity);
				}

				foreach (BaseEntity item in self)
				{
					LinkedList<BaseEntity> llist;

					if (!otherEntityCollectionMap.TryGetValue(item.Id, out llist))
					{
						return true;
					}

					BaseEntity otherItem = llist.First();
					llist.RemoveFirst();

					if (llist.Count == 0)
					{
						otherEntityCollectionMap.Remove(item.Id);
					}

					if (item.HasChanges(context, otherItem))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the changes from entity collection.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="self">The self.</param>
		/// <param name="other">The other.</param>
		/// <param name="isOrdered">if set to <c>true</c> if the collections are ordered explicitly.</param>
		/// <returns>A linked collection of changed entities.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// context
		/// or
		/// self
		/// </exception>
		public static LinkedCollection<ChangedEntity> GetChangesFromEntityCollection(ChangedEntityContext context, IEntityCollection self, IEntityCollection other, bool isOrdered)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			if (self == null)
			{
				throw new ArgumentNullException("self");
			}

			// Stop here rather than processing the whole graph
			if (context.ParentStatus == ChangedStatus.Removed)
			{
				return new LinkedCollection<ChangedEntity>();
			}

			LinkedCollection<ChangedEntity> changes = new LinkedCollection<ChangedEntity>();

			// If there are no other items.
			if (other == null || other.Count == 0)
			{
				// An empty or null other list means every item in self is reported against null.
				foreach (BaseEntity entity in self)
				{
					changes.Append(entity.GetChanges(context, null), true);
				}
			}
			else
			{
				int position = 0;
				Dictionary<Guid, Tuple<int, BaseEntity>> modifiedMap = new Dictionary<Guid, Tuple<int, BaseEntity>>();

				foreach (BaseEntity entity in other)
				{
					try
					{
						// Dictionary.Add throws on a duplicate Id, which is rethrown with the list
						// and field named.
						modifiedMap.Add(entity.Id, new Tuple<int, BaseEntity>(position++, entity));
					}
					catch
					{
						throw DuplicateEntityDetectedInList("modified list", context, entity);
					}
				}

				for (int i = 0; i < self.Count; i++)
				{
					BaseEntity entity = (BaseEntity)self[i];

					Tuple<int, BaseEntity> origItem;

					if (modifiedMap.TryGetValue(entity.Id, out origItem))
					{
						// When the position changed, ItemOrder is set on whichever side this
						// context treats as modified.
						if (isOrdered && i != origItem.Item1)
						{
							if (context.IsModified)
							{
								((IOrderable)entity).ItemOrder = i;
							}
							else
							{
								((IOrderable)origItem.Item2).ItemOrder = origItem.Item1;
							}

							// If the entity isn't the same instance or it has previously underwent a modification, let the resulting
							// HasChanges method deal with it.
							if (!ReferenceEquals(entity, origItem.Item2) || context.HasEncountered(entity))
							{
								changes.Append(entity.GetChanges(context, origItem.Item2), true);
							}
							else
							{
								changes.Add(CreateChangedEntity(context, entity, origItem.Item2, ChangedStatus.Modified));
							}
						}
						else
						{
							changes.Append(entity.GetChanges(context, origItem.Item2), true);
						}
					}
					// New entity.
					else
					{
						if (isOrdered && context.IsModified)
						{
							((IOrderable)entity).ItemOrder = i;
						}

						// Even though we don't call the context's GetChanges with the new item type
						// as the paramater, this seems to be the proper place.  We want to find
						// new items that would otherwise go undetected.
						changes.Append(entity.GetChanges(context, null), true);
					}
				}

				// The flipped context reports items only in other as the reverse of additions.
				ChangedEntityContext context2 = context.CreateFlippedContext();

				{
					HashSet<Guid> foundDetector = new HashSet<Guid>();

					foreach (BaseEntity entity in self)
					{
						if (!foundDetector.Add(entity.Id))
						{
							throw DuplicateEntityDetectedInList("original list", context, entity);
						}
					}

					// Uses the index in other as ItemOrder for items that exist only in other.
					for (int i = 0; i < other.Count; i++)
					{
						BaseEntity entity = (BaseEntity)other[i];

						if (!foundDetector.Contains(entity.Id))
						{
							if (isOrdered && context2.IsModified)
							{
								((IOrderable)entity).ItemOrder = i;
							}

							changes.Append(entity.GetChanges(context2, null), true);
						}
					}
				}
			}

			return changes;
		}

		private static InvalidOperationException DuplicateEntityDetectedInList(string listName, ChangedEntityContext context, BaseEntity entity)
		{
			string message = "Duplicates detected in the " + listName;

			if (context.Parent != null)
			{
				message += " residing in field '" + context.Parent.GetType() + "." + context.FieldName + "' for entity with Id '" + context.Parent.Id + "'";
			}

			message += ". Duplicate entity is of type '" + entity.GetType() + "' with Id '" + entity.Id + "'.";

			return new InvalidOperationException(message);
		}

		/// <summary>
		/// Gets the changed entity from associate children collection.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="modifiedEntity">The modified entity.</param>
		/// <param name="self">The self.</param>
		/// <param name="other">The other.</param>
		/// <param name="attribute">The attribute.</param>
		/// <returns>A linked collection of changed entities.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// context
		/// or
		/// modifiedEntity
		/// or
		/// self
		/// or
		/// attribute
		/// </exception>
		public static LinkedCollection<ChangedEntity> GetChangesFromAssociateChildrenCollection(
			ChangedEntityContext context, BaseEntity modifiedEntity, IEntityCollection self, IEntityCollection other, AssociateChildrenAttribute attribute)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			if (modifiedEntity == null)
			{
				throw new ArgumentNullException("modifiedEntity");
			}

			if (self == null)
			{
				throw new ArgumentNullException("self");
			}

			if (attribute == null)
			{
				throw new ArgumentNullException("attribute");
			}

			LinkedCollection<ChangedEntity> changes = new LinkedCollection<ChangedEntity>();

			// This is a scenario where an item that references other items is changed.  The key here is
			// if the item that holds the references is one of the ones modified or removed, it needs to
			// be ignored to avoid adding it twice.
			IEntityCollection m = context.IsModified ? other : self;
			IEntityCollection o = context.IsModified ? self : other;

			// Compares by identity and order only; changes inside the referenced items are not
			// seen here.
			if (HasChanges((IList)m, (IList)o))
			{
				// Send the source's Id's.
				Guid[] modifiedIds = new Guid[o != null ? o.Count : 0];

				for (int i = 0; i < modifiedIds.Length; i++)
				{
					modifiedIds[i] = ((BaseEntity)o[i]).Id;
				}

				ManyToManyRelation modifiedR = new ManyToManyRelation(modifiedEntity.Id, modifiedEntity.GetType(), modifiedIds, attribute);
				changes.Add(CreateChangedEntity(context, modifiedR, ChangedStatus.Modified));
			}

			return changes;
		}

		/// <summary>
		/// Lists that are both null are equal; a null list never equals an empty one.
		/// </summary>
		private static bool HasChanges(IList sourceList, IList otherList)
		{
			bool source = sourceList != null;
			bool other = otherList != null;

			// If they changed the target list...
			if (source != other)
			{
				return true;
			}

			int sourceCount = source ? sourceList.Count : 0, otherCount = other ? otherList.Count : 0;

			// If they dipped into the entity collection and modified a sub entity...
			if (sourceCount != otherCount)
			{
				return true;
			}

			for (int i = 0; i < sourceCount; i++)
			{
				if (!HasSameIdentity(sourceList[i], otherList[i]))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Changes the entity.
		/// </summary>
		/// <param name="changes">The list to append changes to.</param>
		/// <param name="names">The list of names of the entities in the changes list.</param>
		/// <param name="entity">The entity being changed.</param>
		/// <param name="oldName">The old name to use to lookup and remove the entity by name in the names collection.</param>
		/// <param name="newName">The new name to version and store the entity by name in the names collection.</param>
		/// <param name="status">The modification type.</param>
		/// <param name="timestamp">The timestamp representing the version of the entity.</param>
		/// <param name="parentId">An optional Id of the entity parent to specify to generate an intermediate changed entity.</param>
		/// <param name="parentType">The optional type of the parent entity when generating an intermediate changed entity.</param>
		/// <returns></returns>
		public static string ChangeEntity(List<ChangedEntity> changes, List<string> names, BaseEntity entity,
			string oldName, string newName, ChangedStatus status, SqlBinary timestamp, Guid? parentId = null, Type parentType = null)
		{
			// Added entities keep their timestamp; only modified and removed ones take the
			// supplied version.
			if (status == ChangedStatus.Modified || status == ChangedStatus.Removed)
			{
				entity.TimeStamp = timestamp;
			}

			if (names != null)
			{
				if (status == ChangedStatus.Removed)
				{
					// A removal only frees the old name; newName is returned unchanged.
					names.Remove(oldName);
				}
				else
				{
					if (oldName != null)
					{
						names.Remove(oldName);
					}

					// Make sure the name is unique in the collection.
					newName = StringHelper.GenerateIncrementalName(newName, names, false);
					names.Add(newName);
				}
			}

			// An entry with a parent is created even if parentType is null, since this constructor
			// accepts a null type.
			if (parentId.HasValue)
			{
				// We aren't knowledgeable as to whether the child was realized or not, so we assume that the child is realized.
				changes.Add(new ChangedEntity(parentType, parentId.Value, true, entity, status));
			}
			else
			{
				changes.Add(new ChangedEntity(entity, status));
			}

			return newName;
		}
	}
}
