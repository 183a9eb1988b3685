using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	///		The base entity class provides various services which are used
	///		throughout the rest of the business entities.
	/// </summary>
	/// <remarks>
	///		Mostly, these services serve the purpose of detecting changes,
	///		simplifying the change notification process, and making deep copying
	///		of entities possible.
	/// </remarks>
	[Serializable]
	public abstract class BaseEntity
		: Notifiable, ICloneable, ICopyable, IValidateableObject, IAuditableEntity
	{
		#region Data

		protected Guid _id = Guid.Empty;

		/// <summary>
		/// Excluded from serialization, so a deserialized entity starts with no database id until
		/// one is assigned again.
		/// </summary>
		[NonSerialized] protected long? _databaseId;

		private SqlBinary _timeStamp;

		private bool _hasChildChanged;

		#endregion

		#region Construction/Destruction

		/// <summary>
		///		Constructs a new base entity and assigns it a new unique ID.
		/// </summary>
		protected BaseEntity()
		{
			_id = Guid.NewGuid();
			// An eight-byte zeroed row version instead of SqlBinary.Null, so a new entity carries
			// a non-null timestamp from the start.
			_timeStamp = new SqlBinary(new byte[8]);
		}

		/// <summary>
		///		Constructs a new base entity and assigns it the specified ID
		///		and database ID.
		/// </summary>
		/// <param name="id" type="Guid">
		///		<para>
		///			The ID for the entity.
		///		</para>
		/// </param>
		/// <param name="databaseId">
		///		<para>
		///			The database ID for the entity.
		///		</para>
		/// </param>
		protected BaseEntity(Guid id, long? databaseId = null)
		{
			_id = id;
			_databaseId = databaseId;
			// Same zeroed eight-byte timestamp as the parameterless constructor, so both
			// construction paths start alike.
			_timeStamp = new SqlBinary(new byte[8]);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Some properties are dependent on others and need to notify.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="propertyExpression"></param>
		public void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
		{
			OnPropertyChanged(GetPropertyName(propertyExpression));
		}

		/// <summary>
		///     Makes a shallow copy of the base entity. This is typically used
		///     by entities to make shallow copies of themselves.
		/// </summary>
		/// <returns>
		///     Returns a shallow copy of the base entity.
		/// </returns>
		public virtual BaseEntity ShallowClone()
		{
			// Field-by-field copy only: child entities, collections and change handlers stay
			// shared with the original.
			return (BaseEntity) MemberwiseClone();
		}

		/// <summary>
		///		Makes a manual clone of the BaseEntity object. This is used to create
		///		a clone of a BaseEntity object without triggering a PropertyChanged event
		///		on the cloned object's data binding clients.
		/// </summary>
		/// <returns>
		///		Returns a manual clone of the base entity.
		///	</returns>
		public object ManualClone()
		{
			var copy = (BaseEntity) MemberwiseClone();
			// Clearing the non-serializable handlers keeps subscribers of the original from seeing
			// events raised on the copy. Serializable handlers are still shared here, unlike in
			// GetCopy.
			copy.NonSerializableHandlers = null;
			return copy;
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		///     Makes a deep copy of this base entity. The associate attributes are not copied
		/// </summary>
		/// <returns>
		///     Returns a deep copy of the base entity.
		/// </returns>
		public virtual object Clone()
		{
			var copy = MemberwiseClone();
			// MemberwiseClone first gives DeepCopy an instance of the exact runtime type to fill.
			// Fields marked with AssociateAttribute are excluded from the deep copy.
			CloningHelper.DeepCopy(this, ref copy, typeof(AssociateAttribute));
			return copy;
		}

		#endregion

		#region Executed Methods

        /// <summary>
        /// EntityType - EntityGuid
        /// </summary>
        /// <returns></returns>
		public override string ToString()
		{
			return $"{GetType().Name}-{_id}";
		}

		#endregion

		#region ICopyable Members

		/// <summary>
		///		Copies the contents of this entity to the entity passed.
		/// </summary>
		/// <param name="context">
		///		The <see cref="CopyToEntityContext"/> that represents the
		///		copy operation.
		/// </param>
		/// <param name="target">
		///		The entity to which the contents will be copied. This entity
		///		must be an instance of the same derived class as this entity.
		///	</param>
		/// <returns>
		///		Returns true if any property on the target was modified, 
		///		or in the case of deep copies, if any property on the target
		///		or any of its children were modified.
		///	</returns>
		public bool CopyTo(CopyToEntityContext context, BaseEntity target)
		{
			if (context == null)
			{
				return false;
			}

			if (target == null)
			{
				return false;
			}

			var targetType = target.GetType();
			// The target may be this type or a subclass of it. Any other type is refused with
			// false rather than an exception.
			if (!GetType().IsAssignableFrom(targetType))
			{
				return false;
			}

			// We need to update the copy history to ensure that we don't create duplicate copies.
			if (!context.History.ContainsKey(Id))
			{
				// The entry goes into the history before the contents are copied, so a cycle that
				// leads back to this source finds it and reuses the target instead of recursing
				// forever.
				context.History.Add(Id, target);	// We use the source ID because it must be unique for each child in a parent.
				return CopyContentsToHelper(context, target);
			}

			return false;
		}

		#endregion

		#region IDetectsChanges Members

		/// <summary>
		///		Determines if this base entity has any changes relative to the given BaseEntity.
		/// </summary>
		/// <param name="context">
		///		The <see cref="ChangeDetectionContext"/> that represents the
		///		change detection operation.
		/// </param>
		/// <param name="other">
		///		<para>
		///			The other entity to which to compare this instance.
		///		</para>
		///	</param>
		/// <exception cref="ArgumentNullException">
		///		<para>
		///			The given context is null.
		///		</para>
		///	</exception>
		///	<exception cref="ArgumentException">
		///		<para>
		///			The given entity is not the same type as this instance.
		///		</para>
		///	</exception>
		/// <returns>
		///		<para>
		///			Returns true if this instance has any changes relative to the given
		///			entity, false otherwise.
		///		</para>
		/// </returns>
		public bool HasChanges(ChangeDetectionContext context, BaseEntity other)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			if (other == null)
			{
				return true;
			}

			// An entity already seen in this pass counts as unchanged, which stops endless
			// recursion through cyclic graphs.
			if (ReferenceEquals(this, other) || context.HasEncountered(this))
			{
				return false;
			}

			Type thisType = GetType();
			Type otherType = other.GetType();

			if (thisType != otherType)
			{
				// A more derived other counts as a change. An unrelated or less derived type is a
				// caller error and throws.
				if (thisType.IsAssignableFrom(otherType))
				{
					// Type mismatch; has changes.
					return true;
				}

				throw new ArgumentException("Cannot compare entities of differing types.");
			}

			return CheckIfHasChangesHelper(context, other);
		}

		#endregion

		#region IGeneratesChanges Members

		/// <summary>
		///		Gets a description of all changes in this entity relative to the entity that precedes it,
		///		organized as a linked collection of changed entities.
		/// </summary>
		/// <param name="context">
		///		The <see cref="ChangedEntityContext"/> that represents the
		///		changed entity operation.
		/// </param>
		/// <param name="other">
		///		<para>
		///			The entity that precedes this instance, for which an
		///			equivalent version contains some or all of the same data.
		///		</para>
		///	</param>
		///	<exception cref="ArgumentNullException">
		///		<para>
		///			One of the given contexts is null.
		///		</para>
		///	</exception>
		/// <returns>
		///		<para>
		///			A linked collection of <see cref="ChangedEntity"/> objects that
		///			most effectively describes changes in this entity relative to the
		///			entity that precedes it.
		///		</para>
		/// </returns>
		public LinkedCollection<ChangedEntity> GetChanges(ChangedEntityContext context, BaseEntity other)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			// We don't have to check for changes if we've encountered this entity elsewhere.
			if (ReferenceEquals(this, other) || context.HasEncountered(this))
			{
				return new LinkedCollection<ChangedEntity>();
			}

			// We don't track removed properties in the cache because they are used for
			// updates, and removed properties are treated similarly to new properties
			// (neither has a record in the database).
			if (context.ParentStatus == ChangedStatus.Removed && ChangedEntityHelper.IsCacheableEntityField(context.Parent, context.Field))
			{
				return new LinkedCollection<ChangedEntity>();
			}

			var cachedEntity = GetCachedVersion(context, this);
			// When both share an identity one cache lookup serves both, which saves a second
			// search through the cache or the cached parent.
			var cachedOther = ChangedEntityHelper.HasSameIdentity(this, other) ? cachedEntity : GetCachedVersion(context, other);

			// With no previous version but a cached copy present, the cached copy becomes the
			// baseline, so the entity is compared rather than reported as added.
			if (context.IsModified && other == null && cachedEntity != null && context.Cache != null)
			{
				// Removing a cached entity from the cache block means that there's no longer anything to check up against.

				other = cachedEntity;
				cachedOther = cachedEntity;
			}

			// Get changes from this entity only - i.e., do not take children into account.

			var changes = GetChangesFromSelfOnly(context, other, cachedEntity, cachedOther);

			var childContext = (ChangedEntityContext)context.Clone();
			var implicitOther = (context.IsModified) ? this : other;		// Used to create an implicit copy, if necessary.
			childContext.Parent = implicitOther;
			childContext.CachedParent = (context.IsModified) ? cachedEntity : cachedOther;

			// Exactly two self changes happen only when the Id differed: a removal followed by the
			// replacement, in that order.
			if (changes.Count == 2)
			{
				// Special case for when an entity ID changes - it is treated as if the entity is replaced
				// to maintain compatibility with integer autonumber models.  This ensures that all associates
				// are updated.

				// Assume that any changes in the old entity are temporary changes that will be overwritten when it is reloaded from the database.
				childContext.IsModified = false;
				childContext.ParentStatus = ChangedStatus.Removed;
				// The old entity's children are listed as removed first, then the replacement's
				// children as new, so consumers see removal before addition.
				changes.Append(GetChangesFromChildrenHelper(childContext, null), true);
				
				childContext.IsModified = true;
				// Picks the replacement's status, Added or Modified. First() relies on one of the
				// two entries not being Removed.
				childContext.ParentStatus = changes.Select(c => c.Status).Where(s => s != ChangedStatus.Removed).First();
				changes.Append(implicitOther.GetChangesFromChildrenHelper(childContext, null), true);
			}
			else
			{
				// Tacks on any changes in child sub-entities (this is a recursive function).
				childContext.ParentStatus = changes.Any() ? changes.First().Status : ChangedStatus.Unknown;	// If this entity would not otherwise be added, do not add children.
				changes.Append(GetChangesFromChildrenHelper(childContext, other), true);
			}

			return changes;
		}

		#endregion
		
		#region Protected Methods

		/// <summary>
		///		Sets a nullable field of an object and notifies of changes if
		///		the field changes value.
		/// </summary>
		/// <typeparam name="T">
		///		The type of the nullable field and value.
		///	</typeparam>
		/// <param name="field">
		///		The field to potentially set.
		///	</param>
		///	<param name="value">
		///		The new value of the field.
		///	</param>
		/// <param name="propertyName">
		///		<para>
		///			The name of the property associated with the field, as it will appear
		///			in change notifications.
		///		</para>
		///		<para>
		///			If null is given, the compiler will try to determine the
		///			name via reflection.
		///		</para>
		///	</param>
		/// <returns>
		///		Returns true if the field was changed and change notification was
		///		made, false otherwise.
		///	</returns>
		protected bool Set<T>(ref T? field, T? value, [CallerMemberName] string propertyName = "") where T : struct
		{
			var oldHasValue = field.HasValue;
			var newHasValue = value.HasValue;
			// Fires only when presence differs or both hold values that are unequal. Null to null
			// returns false. Example: 3 to 3 gives no change; 3 to null gives a change.
			if (oldHasValue != newHasValue ||
			    (oldHasValue &&
			     (field.HasValue != value.HasValue ||
			      (field.HasValue && !field.Value.Equals(value.Value)))))
			{
				field = value;
				OnPropertyChanged(propertyName);
				return true;
			}

			return false;
		}

		/// <summary>
		///		Copies the contents of this subclass to the entity passed, and
		///		serves as an override point for subclasses to override the copy
		///		policy used by the base entity class implicitly.
		/// </summary>
		/// <param name="context">
		///		The <see cref="CopyToEntityContext"/> that represents the copy operation.
		/// </param>
		/// <param name="target">
		///		The entity to which the contents will be copied. This entity
		///		must be an instance of the same derived class as this entity.
		///	</param>
		/// <returns>
		///		Returns true if any property on the target was modified, 
		///		or in the case of deep copies, if any property on the target
		///		or any of its children were modified.
		///	</returns>
		protected virtual bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
		{
			// Null means no explicit policy, so the caller falls back to the reflection-based
			// copy.
			return null;
		}

		/// <summary>
		///		Determines if this subclass has any changes relative to the given entity,
		///		and serves as an override point for subclasses to override the change
		///		detection policy used by the base entity class implicitly.
		/// </summary>
		/// <param name="context">
		///		<para>
		///			The change detection context that outlines the
		///			rules for detection changes.
		///		</para>
		///	</param>
		/// <param name="target">
		///		<para>
		///			The other entity to which to compare this instance.
		///		</para>
		///	</param>
		/// <returns>
		///		<para>
		///			Returns true if this instance has any changes relative to the
		///			given entity, false otherwise.
		///		</para>
		/// </returns>
		protected virtual bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
		{
			// Null means no override, so the helper falls back to CheckIfHasChangesImplicitly.
			return null;
		}

		/// <summary>
		///		Gets a description of all changes in this subclass relative to the entity that
		///		precedes it, organized as a linked collection of changed entities,
		///		and serves as an override point for subclasses to override the changed
		///		entity policy used by the base entity class implicitly.
		/// </summary>
		/// <param name="context">
		///		For the <see cref="ChangedEntityContext"/> that outlines the
		///		rules for detecting changes.
		///	</param>
		/// <param name="other">
		///		<para>
		///			The entity that precedes this instance, for which an
		///			equivalent version contains some or all of the same data.
		///		</para>
		///	</param>
		/// <returns>
		///		<para>
		///			A linked collection of <see cref="ChangedEntity"/> objects that
		///			most effectively describes changes in this entity relative to the
		///			entity that precedes it.
		///		</para>
		/// </returns>
		protected virtual LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
		{
			// Null means no override, so children are walked by reflection.
			return null;
		}

		/// <summary>
		///		Gets the changes for a field that derives from <see cref="BaseEntity"/>.
		/// </summary>
		/// <param name="context">
		///		<para>
		///			The necessary changed entity context.
		///		</para>
		///	</param>
		/// <param name="other">
		///		<para>
		///			The field's corresponding instance in the given entity.
		///		</para>
		///	</param>
		protected virtual LinkedCollection<ChangedEntity> GetChangesFromBaseEntityField(ChangedEntityContext context, BaseEntity other)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			var associateAttribute = context.Field != null ? ReflectionHelper.GetCustomAttribute<AssociateAttribute>(context.Field) : null;
			// Read-only associates are skipped. Past this check, Field must not be null, or
			// GetValue below fails.
			if (associateAttribute == null || !associateAttribute.IsReadOnly)
			{
				var baseEntityField = (BaseEntity)context.Field.GetValue(this);
				var otherBaseEntityField = other != null ? (BaseEntity)context.Field.GetValue(other) : null;

				return ChangedEntityHelper.GetChanges(context, baseEntityField, otherBaseEntityField);
			}

			return new LinkedCollection<ChangedEntity>();
		}

		/// <summary>
		///		Gets the changes for a field that derives from <see cref="IEntityCollection"/>.
		/// </summary>
		/// <param name="context">
		///		<para>
		///			The necessary changed entity context.
		///		</para>
		///	</param>
		/// <param name="other">
		///		<para>
		///			The field's corresponding instance in the given entity.
		///		</para>
		///	</param>
		protected virtual LinkedCollection<ChangedEntity> GetChangesFromEntityCollectionField(ChangedEntityContext context, BaseEntity other)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			if (context.Field == null)
			{
				throw new ArgumentException("The context must be given a FieldInfo object in order to determine changes with reflection.");
			}

			// An associate collection is owned elsewhere, so it contributes no changes here.
			if (ReflectionHelper.HasCustomAttribute<AssociateAttribute>(context.Field))
			{
				return new LinkedCollection<ChangedEntity>();
			}

			var entityCollectionField = (IEntityCollection) context.Field.GetValue(this);
			var otherEntityCollectionField = (other != null) ? (IEntityCollection) context.Field.GetValue(other) : null;

			var associateChildrenAttribute =	ReflectionHelper.GetCustomAttribute<AssociateChildrenAttribute>(context.Field);
			if (associateChildrenAttribute != null)
			{
				// Falls back to this when other is null, so the helper always receives an entity
				// to copy implicitly.
				var implicitOther = (context.IsModified) ? this : other ?? this;		// Used to create an implicit copy, if necessary.
				return ChangedEntityHelper.GetChangesFromAssociateChildrenCollection(context, implicitOther, entityCollectionField, otherEntityCollectionField, associateChildrenAttribute);
			}

			return ChangedEntityHelper.GetChanges(context, entityCollectionField, otherEntityCollectionField);
		}

		/// <summary>
		///		Sets a nullable field of an object and notifies of changes if
		///		the field changes value.
		/// </summary>
		/// <param name="field">
		///		The field to potentially set.
		///	</param>
		///	<param name="value">
		///		The new value of the field.
		///	</param>
		/// <param name="propertyExpression">
		///		<para>
		///			A lambda expression that represents the name of the property
		///			associated with the field, as it will appear for change
		///			notifications.
		///		</para>
		///	</param>
		/// <returns>
		///		Returns true if the field was changed and change notification was
		///		made, false otherwise.
		///	</returns>
		protected bool Set<T>(ref T? field, T? value, Expression<Func<T?>> propertyExpression) where T : struct
		{
			return Set(ref field, value, GetPropertyName(propertyExpression));
		}

		/// <summary>
		///		Sets a field of an object and notifies of changes if
		///		the field changes value.
		/// </summary>
		/// <typeparam name="T">
		///		The type of the nullable field and value.
		///	</typeparam>
		/// <param name="field">
		///		The field to potentially set.
		///	</param>
		///	<param name="value">
		///		The new value of the field.
		///	</param>
		/// <param name="propertyExpression">
		///		<para>
		///			A lambda expression that represents the name of the property
		///			associated with the field, as it will appear for change
		///			notifications.
		///		</para>
		///	</param>
		/// <returns>
		///		Returns true if the field was changed and change notification was
		///		made, false otherwise.
		///	</returns>
		protected bool Set<T>(ref T field, T value, Expression<Func<T>> propertyExpression)
		{
			return Set(ref field, value, GetPropertyName(propertyExpression));
		}

		/// <summary>
		///		Sets a nullable field of an object and notifies of changes if
		///		the field changes value.
		/// </summary>
		/// <typeparam name="T">
		///		The type of the nullable field and value.
		///	</typeparam>
		/// <param name="field">
		///		The field to potentially set.
		///	</param>
		///	<param name="value">
		///		The new value of the field.
		///	</param>
		/// <param name="propertyName">
		///		<para>
		///			The name of the property associated with the field, as it will appear
		///			in change notifications.
		///		</para>
		///		<para>
		///			If null is given, the compiler will try to determine the
		///			name via reflection.
		///		</para>
		///	</param>
		/// <returns>
		///		Returns true if the field was changed and change notification was
		///		made, false otherwise.
		///	</returns>
		protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
		{
			// Uses object.Equals, so for reference types equal-by-value instances raise no
			// notification.
			if (Equals(field, value))
			{
				return false;
			}

			field = value;
			OnPropertyChanged(propertyName);
			return true;
		}

		/// <summary>
		///		Sets a string field of an object and notifies of changes if
		///		the field changes value.
		/// </summary>
		/// <param name="field">
		///		The field to potentially set.
		///	</param>
		///	<param name="value">
		///		The new value of the field.
		///	</param>
		/// <param name="propertyExpression">
		///		<para>
		///			A lambda expression that represents the name of the property
		///			associated with the field, as it will appear for change
		///			notifications.
		///		</para>
		///	</param>
		/// <param name="doTrim">
		///		<para>
		///			Whether or not to trim whitespace from the value before assignment.
		///		</para>
		///	</param>
		/// <returns>
		///		Returns true if the field was changed and change notification was
		///		made, false otherwise.
		///	</returns>
		protected bool SetString(ref string field, string value, Expression<Func<string>> propertyExpression, bool doTrim = true)
		{
			return SetString(ref field, value, doTrim, GetPropertyName(propertyExpression));
		}

		/// <summary>
		///		Sets a string field of an object and notifies of changes if
		///		the field changes value.
		/// </summary>
		/// <param name="field">
		///		The field to potentially set.
		///	</param>
		///	<param name="value">
		///		The new value of the field.
		///	</param>
		///	<param name="doTrim">
		///		<para>
		///			Whether or not to trim whitespace from the value before assignment.
		///		</para>
		///	</param>
		/// <param name="propertyName">
		///		<para>
		///			The name of the property associated with the field, as it will appear
		///			in change notifications.
		///		</para>
		///		<para>
		///			If null is given, the compiler will try to determine the
		///			name via reflection.
		///		</para>
		///	</param>
		/// <returns>
		///		Returns true if the field was changed and change notification was
		///		made, false otherwise.
		///	</returns>
		protected bool SetString(
			ref string field, string value,
			bool doTrim = true, [CallerMemberName] string propertyName = "")
		{
			var trimmed = value;
			if (doTrim && trimmed != null)
			{
				// Trimming happens before the compare, so "a " set over "a" counts as unchanged.
				trimmed = trimmed.Trim();
			}
			return Set(ref field, trimmed, propertyName);
		}

		#endregion

		#region Private Methods

		/// <summary>
		///		Copies the contents of this entity to the entity passed.
		/// </summary>
		/// <param name="context">
		///		<para>
		///			The context by which to perform the copy operation.
		///		</para>
		///	</param>
		/// <param name="target">
		///		The entity to which the contents will be copied. This entity
		///		must be an instance of the same derived class as this entity.
		///	</param>
		/// <returns>
		///		Returns true if any property on the target was modified, 
		///		or in the case of deep copies, if any property on the target
		///		or any of its children were modified.
		///	</returns>
		/// <remarks>
		///		By default, the copy implicitly handles most properties using a various
		///		set of rules.  Subclasses can override this behavior by implementing
		///		a copy override technique.
		///	</remarks>
		private bool CopyContentsToHelper(CopyToEntityContext context, BaseEntity target)
		{
			bool? explicitCopy = CopyContentsTo(context, target);

			return (!explicitCopy.HasValue) ?
				CopyContentsImplicitlyTo(context, target) : explicitCopy.Value;
		}

		/// <summary>
		///		Copies the contents of the entity with a set of policies outlined
		///		in comments below.
		/// </summary>
		/// <param name="context">
		///		The <see cref="CopyToEntityContext"/> that represents the copy operation.
		/// </param>
		/// <param name="target">
		///		The entity to which the contents will be copied. This entity
		///		must be an instance of the same derived class as this entity.
		///	</param>
		/// <returns>
		///		Returns true if any property on the target was modified, 
		///		or in the case of deep copies, if any property on the target
		///		or any of its children were modified.
		/// </returns>
		/// <remarks>
		///		The member fields are copied to the target using a paradigm significantly
		///		different from the default that value type fields are copied directly,
		///		strings are copied using a string copy constructor, and variable-sized
		///		containers or arrays are copied using a variable-sized container
		///		copy constructor.  This includes delegates, so care must be taken in the
		///		business entity to make the necessary exceptions.
		///		
		///		The default behaviors can be overridden by implementing a custom copy
		///		override technique.
		/// </remarks>
		protected bool CopyContentsImplicitlyTo(CopyToEntityContext context, BaseEntity target)
		{
			var valuesCopied = new HashSet<object>();
			var fields = ReflectionHelper.GetFields(GetType());
			bool result = false;

			// Set the "in cache" flags, even if we might not be using them.
			// This is a recursive function so we need to update them for each call.
			if (context.Cache != null)
			{
				// The context is cloned so the in-cache flags set here only reach this call and
				// its descendants, not sibling fields higher up.
				context = context.Clone();

				bool inCache = false;
				if (!context.SourceIsInCache)
				{
					context.SourceIsInCache = (context.Cache.GetEntity(GetType(), Id) == this);
					inCache |= context.SourceIsInCache;
				}
				if (!context.TargetIsInCache)
				{
					context.TargetIsInCache = (context.Cache.GetEntity(target.GetType(), target.Id) == target);
					inCache |= context.TargetIsInCache;
				}

				if (inCache && !context.SafeToUpdateCache)
				{
					// Don't flag the assert if both source and target are in cache.
					// It's allowable for the source and target to both be in cache, because it's a transfer from one place to another.
					if ((context.SourceIsInCache ^ context.TargetIsInCache) && context.CopyMethod != CopyMethod.Deep)
					{
						if (((context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChildEntities) &&
						      context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.EntityCollections)) == false))
						{
							DeveloperUtils.Fail("Attempting to perform a shallow copy to/from the cache from/to an entity not in the cache.  Cache integrity has been compromised!", "");
						}
					}					
				}
			}

			foreach (FieldInfo thisField in fields)
			{
				// Value-type fields are always considered. A reference field is considered only
				// when it is not marked NonSerialized.
				if (thisField.FieldType.IsValueType || !thisField.IsNotSerialized)
				{
					// For some consumers we don't want to copy the references to their children
					if (context.CopyIgnoreFields == CopyIgnoreFields.EntityCollections)
					{
						if (ReflectionHelper.HasCustomAttribute<AssociateAttribute>(thisField))
						{
							// Do not copy the field since it is an associate field.
							continue;
						}
					}
					// Delegate fields are never copied, so the target keeps its own event wiring.
					if (!thisField.FieldType.IsSubclassOf(typeof(Delegate)))
					{
						object newValue = thisField.GetValue(this);

						object oldValue = thisField.GetValue(target);
						// Fields that already match are skipped, so they neither count as a change
						// nor raise a notification.
						if (!EqualityComparer<object>.Default.Equals(newValue, oldValue))
						{
							bool copied = false;

							if (newValue is BaseEntity || oldValue is BaseEntity)
							{
								if (!context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChildEntities))
								{
									var newEntity = (BaseEntity)newValue;
									copied = CopyBaseEntityField(ref newEntity, (BaseEntity)oldValue, 
                                        context, target, thisField);
									newValue = newEntity;
								}
							}
							else if (newValue is IEntityCollection || oldValue is IEntityCollection)
							{
								if (!context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.EntityCollections))
								{
									var newList = (IEntityCollection)newValue;
									copied = CopyEntityCollectionField(ref newList, (IEntityCollection)oldValue,
                                        context, target, thisField);
									newValue = newList;
								}
							}
							else
							{
								copied = CopyField(ref newValue, oldValue, target, thisField);
							}

						    // Only values actually written are collected, and only when
						    // notifications are wanted, so one notify pass can run after the loop.
						    if (copied && !context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications))
							{
								valuesCopied.Add(newValue);
							}
						    result |= copied;
						}
					}
				}
			}

		    // Notifications are raised once at the end on the target, after every field is
		    // written, so handlers see a fully copied entity.
		    target.NotifyPropertyChangedForValues(valuesCopied);

			return result;
		}

		internal void NotifyPropertyChangedForValues(ISet<object> copiedValues)
		{
			if (copiedValues != null
			    && copiedValues.Any())
			{
				var properties = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
				for (int i = 0; i < properties.Length; ++i)
				{
					if (properties[i].CanWrite
					    && copiedValues.Contains(properties[i].GetValue(this, null)))
					{
						OnPropertyChanged(properties[i].Name);
					}
				}
			}
		}

		/// <summary>
		///		Copies an entity centric field.
		/// </summary>
		/// <param name="newValue">
		///		<para>
		///			The new value of the field.
		///		</para>
		///		<para>
		///			This may change if either the value is already in the history,
		///			or if a deep clone needs to be made.
		///		</para>
		///	</param>
		///	<param name="oldValue">
		///		<para>
		///			The old value of the field.
		///		</para>
		///	</param>
		///	<param name="context">
		///		<para>
		///			The context to use during the copy operation.
		///		</para>
		///	</param>
		///	<param name="target">
		///		<para>
		///			The entity to be affected.
		///		</para>
		///	</param>
		///	<param name="fInfo">
		///		<para>
		///			Reflects the field to use.
		///		</para>
		///	</param>
		///	<returns>
		///		<para>
		///			Returns true if the field changed.
		///		</para>
		///	</returns>
		private bool CopyBaseEntityField(
			ref BaseEntity newValue, BaseEntity oldValue, CopyToEntityContext context,
			BaseEntity target, FieldInfo fInfo)
		{
			if (newValue != null)
			{
				// Handle circularity in graphs properly
				BaseEntity priorEntity;

				// An entity already copied in this pass is reused, which keeps shared references
				// shared and ends cycles.
				if (context.History.TryGetValue(newValue.Id, out priorEntity))
				{
					newValue = priorEntity;
				}
				else if (context.CopyMethod == CopyMethod.Deep
					&& !ReflectionHelper.HasCustomAttribute<AssociateAttribute>(fInfo))
				{
					// If we aren't dealing with an associate field, do a deep copy.

					if (context.TargetIsInCache && !context.SourceIsInCache)
					{
						// We need to locate an old copy of the related entity to check for changes against.
						BaseEntity possibleOldValue = context.Cache.GetEntity(newValue.GetType(),
							newValue.Id);
						if (possibleOldValue != null)
						{
							oldValue = possibleOldValue;
						}
					}

					// We found an entity in the cache, but it's different from what we
					// were expecting, so throw it away.
					if (oldValue != null && oldValue.Id != newValue.Id)
					{
						oldValue = null;
					}
				
					if (oldValue == null)
					{
						// If there isn't an entity in the cache, we need to create one.
						oldValue = (BaseEntity)Activator.CreateInstance(newValue.GetType());
					}

					// We don't do needless updates to the nested saves.
					if (context.Cache != null)
					{
						// For associates the parent will check for changes, so 
						// there is no need to check if it has.  For cacheable
						// entities we must check for changes and update on our own.
						if (newValue is ICacheable || ChangedEntityHelper.IsCacheableEntityField(target, fInfo))
						{
							if (context.Cache.GetEntity(newValue.GetType(), newValue.Id) == null)
							{
								// We want to update the actual contents of the nested entity
								// to the cache.  This way the client's copy of the nested entity
								// is properly updated in the cache.
								if (context.TargetIsInCache)
								{									
									// The fresh instance takes the source Id before it goes into
									// the cache, so later lookups by that Id find it.
									oldValue.Id = newValue.Id;
									context.Cache.SetEntity(newValue.Id, oldValue);
								}
								else if (context.SourceIsInCache)
								{
									context.Cache.SetEntity(newValue.Id, newValue);
								}
							}
						}
					}

					newValue.CopyTo(context, oldValue);
					// The field on the target ends up pointing at the copied instance, not the
					// source's child.
					newValue = oldValue;
				}
			}
			fInfo.SetValue(target, newValue);
			// Always reports a change, since the caller only reaches this method after the values
			// differed.
			return true;
		}

		/// <summary>
		///		Copies an entity collection centric field.
		/// </summary>
		/// <param name="newList">
		///		<para>
		///			The new value of the field.
		///		</para>
		///		<para>
		///			This may change if a deep clone needs to be made.
		///		</para>
		///	</param>
		///	<param name="oldList">
		///		<para>
		///			The old value of the field.
		///		</para>
		///	</param>
		///	<param name="context">
		///		<para>
		///			The context to use during the copy operation.
		///		</para>
		///	</param>
		///	<param name="target">
		///		<para>
		///			The entity to be affected.
		///		</para>
		///	</param>
		///	<param name="fInfo">
		///		<para>
		///			Reflects the field to use.
		///		</para>
		///	</param>
		///	<returns>
		///		<para>
		///			Returns true if the field changed.
		///		</para>
		///	</returns>
		private bool CopyEntityCollectionField(ref IEntityCollection newList, IEntityCollection oldList,
            CopyToEntityContext context, BaseEntity target, FieldInfo fInfo)
		{
			var result = false;								// The call defined property changed semantics.
			if (ReflectionHelper.HasCustomAttribute<AssociateAttribute>(fInfo))
			{
				// The context is cloned so the associate flag reaches only this collection's copy.
				context = context.Clone();
				context.IsAssociate = true;
			}

			if (newList == null)
			{
				fInfo.SetValue(target, null);
				result = true;
			}
			else
			{
				if (!newList.IsReadOnly)
				{
					if (oldList == null || oldList.IsReadOnly)
					{
						// Assumes the collection type has a constructor that takes an initial
						// capacity; the source count is passed.
						oldList = (IEntityCollection)Activator.CreateInstance(newList.GetType(),
							new object[] { newList.Count });
						fInfo.SetValue(target, oldList);
					}

					result = newList.CopyTo(context, oldList);
				}
			}
			// Reports true for a null assignment, or when the copy into the list changed anything.
			return result;
		}

		/// <summary>
		///		Copies a non-<see cref="BaseEntity"/> centric field.
		/// </summary>
		/// <param name="newValue">
		///		<para>
		///			The new value of the field.
		///		</para>
		///		<para>
		///			This may change if a deep clone of a non-intrinsic value type
		///			needs to be made.
		///		</para>
		///	</param>
		///	<param name="oldValue">
		///		<para>
		///			The old value of the field.
		///		</para>
		///	</param>
		///	<param name="target">
		///		<para>
		///			The entity to be affected.
		///		</para>
		///	</param>
		///	<param name="fInfo">
		///		<para>
		///			Reflects the field to use.
		///		</para>
		///	</param>
		///	<returns>
		///		<para>
		///			Returns true if the field changed.
		///		</para>
		///	</returns>
		private bool CopyField(ref object newValue, object oldValue, BaseEntity target, FieldInfo fInfo)
		{
			// Check for strings, since they are effectively value types AND reference types.
			if (newValue != null
			    && !newValue.GetType()
				.IsValueType)
			{
				// Reference values such as strings are cloned so the target does not share mutable
				// objects with the source.
				newValue = CloningHelper.Clone(newValue);
			}
			fInfo.SetValue(target, newValue);
			return true;
		}

		/// <summary>
		///		Determines if this entity has any changes relative to the given entity.
		/// </summary>
		/// <remarks>
		///		This call examines each member field to evaluate changes.  Value type
		///		fields are compared directly; reference types use a basic reference
		///		comparison policy unless they derive from <see cref="BaseEntity"/> or
		///		<see cref="IEntityCollection"/> in which case they are compared using
		///		the entity defined <c>HasChanges</c> operations.
		/// </remarks>
		protected bool CheckIfHasChangesImplicitly(ChangeDetectionContext context, BaseEntity target)
		{
			if (target == null)
			{
				return true;
			}
			if (this != target)
			{
				foreach (var thisField in ReflectionHelper.GetFields(GetType()))
				{
					var newValue = thisField.GetValue(this);
					var oldValue = thisField.GetValue(target);
					// Both values are read before the skip checks, so skipped fields still cost a
					// reflection read.
					if (thisField.IsNotSerialized)
					{
						continue;
					}
					if (ReflectionHelper.HasCustomAttribute<ClientOnlyAttribute>(thisField))
					{
						continue;
					}
					if (newValue != null || oldValue != null)
					{
						if (((newValue == null) ^ (oldValue == null)) || !ReflectionHelper.HasSameType(newValue, oldValue))
						{
							return true;
						}

						if (newValue is BaseEntity)
						{

							var associateAttribute = ReflectionHelper.GetCustomAttribute<AssociateAttribute>(thisField);
							if (associateAttribute == null || !associateAttribute.IsReadOnly)
							{
								// Only examine the next tier if the relationship isn't defined by a readonly attribute.
								switch (context.ChangeDetectionMethod)
								{
									case ChangeDetectionMethod.Shallow:
										// Shallow detection compares only identities, not the
										// child's contents.
										if (((BaseEntity)newValue).Id != ((BaseEntity)oldValue).Id)
										{
											return true;
										}
										break;
									case ChangeDetectionMethod.Deep:
										{
											if (((BaseEntity)newValue).HasChanges(context, (BaseEntity)oldValue))
											{
												return true;
											}
											break;
										}
								}
							}
						}
						else if (newValue is IEntityCollection)
						{
							if (context.ChangeDetectionMethod == ChangeDetectionMethod.Deep)
							{
								if (((IEntityCollection)newValue).HasChanges(context, (IEntityCollection)oldValue))
								{
									return true;
								}
							}
						}
						else
						{
							var newType = newValue.GetType();
							if (newType.IsArray && newType.GetElementType()
								.IsValueType)
							{
								if (!ChangedEntityHelper.SameContent((Array)newValue, (Array)oldValue))
								{
									return true;
								}
							}
							else if (newValue is ICollection)
							{
								// For some collection classes, we need to call an implementation that isn't defined using the collection virtual methods, since
								// we determined ahead of time that we can't trust the virtuals (and we need better performance).
								if (newType.IsGenericType)
								{
									Type typeParameter = newType.GetGenericArguments()
										.FirstOrDefault();
									if (typeParameter != null && typeParameter.IsValueType)
									{
										if (!ChangedEntityHelper.SameContent((ICollection) newValue, (ICollection) oldValue))
										{
											return true;
										}
										// Value-typed generic collections use the fast comparison
										// only; the field-aware comparison below is skipped.
										continue;
									}
								}

								if (!ChangedEntityHelper.SameContent(thisField, (ICollection)newValue, (ICollection)oldValue))
								{
									return true;
								}
							}
							else
							{
								if (newValue is SqlBinary)
								{
									if (newValue.Equals(SqlBinary.Null))
									{
										// A null SqlBinary and an empty one count as equal in
										// either order, so an unset timestamp does not report a
										// change.
										if (oldValue.Equals(SqlBinary.Null) || ((SqlBinary)oldValue).Length == 0)
										{
											continue;
										}
									}
									if (oldValue.Equals(SqlBinary.Null))
									{
										if (newValue.Equals(SqlBinary.Null) || ((SqlBinary)newValue).Length == 0)
										{
											continue;
										}
									}
								}

								if (!newValue.Equals(oldValue))
								{
									return true;
								}
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		///		Determines if this entity has any changes relative to the given entity,
		///		using the override <see cref="CheckIfHasChanges"/> when a subclass
		///		provides one, and otherwise the default policy defined by
		///		<see cref="CheckIfHasChangesImplicitly"/>.
		/// </summary>
		/// <param name="context">
		///		<para>
		///			The change detection context that outlines the
		///			rules for detection changes.
		///		</para>
		///	</param>
		/// <param name="target">
		///		<para>
		///			The other entity to which to compare this instance.
		///		</para>
		///	</param>
		/// <returns>
		///		<para>
		///			Returns true if this instance has any changes relative to the
		///			given entity, false otherwise.
		///		</para>
		/// </returns>
		/// <remarks>
		///		By default, this behavior implicitly handles most properties using
		///		a set of policies outlined in the documentation for the method
		///		<see cref="CheckIfHasChangesImplicitly"/>.  You should override
		///		<see cref="CheckIfHasChanges"/> if your entity requires more specific change detection
		///		policies that depart from these guidelines.
		///	</remarks>
		private bool CheckIfHasChangesHelper(ChangeDetectionContext context, BaseEntity target)
		{
			return CheckIfHasChanges(context, target) ??
				CheckIfHasChangesImplicitly(context, target);
		}

		/// <summary>
		///		Gets the changes of this entity itself relative to the given entity,
		///		without taking any children into account.
		/// </summary>
		/// <param name="context">
		///		<para>
		///			The changed entity context.
		///		</para>
		///	</param>
		/// <param name="other">
		///		<para>
		///			The entity that precedes this instance.
		///		</para>
		///	</param>
		/// <param name="cachedEntity">
		///		<para>
		///			The cached version of this entity, if any.
		///		</para>
		///	</param>
		/// <param name="cachedOther">
		///		<para>
		///			The cached version of the other entity, if any.
		///		</para>
		///	</param>
		private LinkedCollection<ChangedEntity> GetChangesFromSelfOnly(ChangedEntityContext context, BaseEntity other, BaseEntity cachedEntity, BaseEntity cachedOther)
		{
			var changes = new LinkedCollection<ChangedEntity>();

			if (other == null)
			{
				// A missing previous version means added when this is the modified side, and
				// removed otherwise.
				var status = context.IsModified ? ChangedStatus.Added : ChangedStatus.Removed;
				changes.Add(ChangedEntityHelper.CreateChangedEntity(context, this, cachedEntity, status));
			}
			else if (CheckIfHasChangesHelper(context, other))
			{
				if (Id == other.Id)
				{
					changes.Add(ChangedEntityHelper.CreateChangedEntity(context,
						context.IsModified ? this : other,
						context.IsModified ? cachedEntity : cachedOther,
						ChangedStatus.Modified));
				}
				else
				{
					// A changed identity is described as the removal of the old entity
					// followed by the replacing entity.
					var removedEntity = context.IsModified ? other : this;
					var removedCached = context.IsModified ? cachedOther : cachedEntity;
					var replacingEntity = context.IsModified ? this : other;
					var replacingCached = context.IsModified ? cachedEntity : cachedOther;

					var replacingStatus = replacingCached != null ? ChangedStatus.Modified : ChangedStatus.Added;
					changes.Add(ChangedEntityHelper.CreateChangedEntity(context, removedEntity, removedCached, ChangedStatus.Removed));
					changes.Add(ChangedEntityHelper.CreateChangedEntity(context, replacingEntity, replacingCached, replacingStatus));
				}
			}

			return changes;
		}

		/// <summary>
		///		Gets the changes of all child entity and entity collection fields
		///		using reflection.
		/// </summary>
		/// <param name="context">
		///		<para>
		///			The changed entity context.
		///		</para>
		///	</param>
		/// <param name="other">
		///		<para>
		///			The entity that precedes this instance.
		///		</para>
		///	</param>
		protected LinkedCollection<ChangedEntity> GetChangesFromChildrenImplicitly(ChangedEntityContext context, BaseEntity other)
		{
			var changes = new LinkedCollection<ChangedEntity>();

			foreach (var thisField in ReflectionHelper.GetFields(GetType()))
			{
				// Only reference-type fields can hold child entities or collections.
				if (!thisField.FieldType.IsClass)
				{
					continue;
				}

				// Field is written into the shared context on each pass, so field helpers read the
				// current field from it.
				context.Field = thisField;
				if (ChangedEntityHelper.IsBaseEntityField(context.Parent, thisField))
				{
					changes.Append(GetChangesFromBaseEntityField(context, other), true);
				}
				else if (ChangedEntityHelper.IsEntityCollectionField(context.Parent, thisField))
				{
					changes.Append(GetChangesFromEntityCollectionField(context, other), true);
				}
			}

			return changes;
		}

		/// <summary>
		///		Gets the changes of all children, using the subclass override when
		///		it provides one and reflection otherwise.
		/// </summary>
		private LinkedCollection<ChangedEntity> GetChangesFromChildrenHelper(ChangedEntityContext context, BaseEntity other)
		{
			return GetChangesFromChildren(context, other) ??
				GetChangesFromChildrenImplicitly(context, other);
		}

		/// <summary>
		///		Appends the changes of a child entity to the given changes.
		/// </summary>
		/// <param name="changes">
		///		<para>
		///			The collection to which the changes are appended.
		///		</para>
		///	</param>
		/// <param name="context">
		///		<para>
		///			The changed entity context.
		///		</para>
		///	</param>
		/// <param name="fieldName">
		///		<para>
		///			The name of the field that holds the child.
		///		</para>
		///	</param>
		/// <param name="self">
		///		<para>
		///			The child of this entity.
		///		</para>
		///	</param>
		/// <param name="other">
		///		<para>
		///			The corresponding child of the preceding entity.
		///		</para>
		///	</param>
		protected void AddChildChanges(LinkedCollection<ChangedEntity> changes, ChangedEntityContext context, string fieldName, BaseEntity self, BaseEntity other)
		{
			if (changes == null)
			{
				throw new ArgumentNullException(nameof(changes));
			}

			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			var childContext = (ChangedEntityContext)context.Clone();
			childContext.FieldName = fieldName;
			childContext.Parent = this;
			changes.Append(ChangedEntityHelper.GetChanges(childContext, self, other), true);
		}

		/// <summary>
		///		Appends the changes of a child entity collection to the given changes.
		/// </summary>
		/// <param name="changes">
		///		<para>
		///			The collection to which the changes are appended.
		///		</para>
		///	</param>
		/// <param name="context">
		///		<para>
		///			The changed entity context.
		///		</para>
		///	</param>
		/// <param name="fieldName">
		///		<para>
		///			The name of the field that holds the collection.
		///		</para>
		///	</param>
		/// <param name="selfList">
		///		<para>
		///			The collection of this entity.
		///		</para>
		///	</param>
		/// <param name="otherList">
		///		<para>
		///			The corresponding collection of the preceding entity.
		///		</para>
		///	</param>
		protected void AddChildChanges(LinkedCollection<ChangedEntity> changes, ChangedEntityContext context, string fieldName, IEntityCollection selfList, IEntityCollection otherList)
		{
			if (changes == null)
			{
				throw new ArgumentNullException(nameof(changes));
			}

			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			var childContext = (ChangedEntityContext)context.Clone();
			childContext.FieldName = fieldName;
			childContext.Parent = this;
			changes.Append(ChangedEntityHelper.GetChanges(childContext, selfList, otherList), true);
		}

		/// <summary>
		///		Gets the cached version of the given entity from the given context.
		/// </summary>
		/// <param name="context">
		///		<para>
		///			The ChangedEntityContext from which to obtain the cached version.
		///		</para>
		///	</param>
		///	<param name="entity">
		///		<para>
		///			The entity for which to retrieve any cached version.
		///		</para>
		///	</param>
		/// <returns>
		///		<para>
		///			The cached version of the entity.  This is null if
		///			the context contains no cache or the cached version
		///			of the entity was not found.
		///		</para>
		/// </returns>
		private static BaseEntity GetCachedVersion(ChangedEntityContext context, BaseEntity entity)
		{
			BaseEntity cachedEntity = null;

			if (entity != null)
			{
				if (context.Cache != null
					&& entity is ICacheable)
				{
					// Only ICacheable entities are looked up in the cache. Others are found
					// through the cached parent's matching field.
					context.Cache.GetEntity(entity.GetType(), entity.Id, out cachedEntity);
				}
				else if (context.CachedParent != null && context.Field != null)
				{
					var value = context.Field.GetValue(context.CachedParent);

					var collection = value as IEnumerable;
					if (collection != null)
					{
						// If the field value is a collection, we need to search for the cached version.

						foreach (var item in collection)
						{
							var comparer = item as BaseEntity;
							// Null-conditional comparison skips items that are not BaseEntity.
							if (comparer?.Id == entity.Id)
							{
								cachedEntity = comparer;
								break;
							}
						}
					}
					else
					{
						// Assume any relationship without a good identity key is one-to-one.
						cachedEntity = (BaseEntity) value;
						if (cachedEntity != null && cachedEntity.Id != entity.Id)
						{
							// A one-to-one value with another identity is not this entity's cached
							// version.
							return null;
						}
					}
				}
			}

			return cachedEntity;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		///		Attempts to coerce a given entity into the given desired type, and notifies
		///		the specified change notification helper of this action, if required.
		/// </summary>
		/// <typeparam name="T">
		///		<para>
		///			The type of the desired entity.
		///		</para>
		/// </typeparam>
		///	<param name="other">
		///		<para>
		///			The entity for which to check compatibility and attempt
		///			the downcast.
		///		</para>
		///	</param>
		///	<param name="desiredType">
		///		<para>
		///			The type to which to coerce the given entity.
		///		</para>
		///	</param>
		/// <returns>
		///		<para>
		///			Returns true if the given entity was compatible with the
		///			desired type.
		///		</para>
		/// </returns>
		protected static bool TryCastToEntityType<T>(BaseEntity other, out T desiredType) where T : BaseEntity
		{
			if (other == null)
			{
				desiredType = default(T);
				// Null counts as compatible and yields null, so callers can compare against a
				// missing entity.
				return true;
			}

			desiredType = other as T;
			return desiredType != null;
		}

		/// <summary>
		///		Gets a string that represents the name of the property as defined
		///		in the given lambda expression.
		/// </summary>
		/// <typeparam name="T">
		///		The type of information corresponding to the property.
		///	</typeparam>
		///	<param name="propertyExpression">
		///		<para>
		///			A lambda expression that represents the property to be notified.
		///		</para>
		///	</param>
		/// <returns>
		///		Returns a string that represents the name of the property as defined
		///		in the given lambda expression.
		///	</returns>
		/// <remarks>
		///		This method is only useful in C# 4.0 and above, where it is possible
		///		to obtain a lambda expression.  In C# versions prior to 4.0, property
		///		name inference using reflection is impossible at compile--time.
		///	</remarks>
		protected string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
		{
			// For some reason the generic <T> methods of MemberExpression.Member cause the reference
			// to be lost so it has to be cast onto a MemberExpression and a non-generic call made.
			return ((MemberExpression) propertyExpression.Body).Member.Name;
		}

		/// <summary>
		///		Implements relationship resolution after the clone of an entity
		///		surface the subclasses may override to catch changes in this case.
		/// </summary>
		/// <param name="copy">
		///		A reference to the object whose dependent relationships
		///		need to be resolved.
		///	</param>
		/// <param name="idDictionary">
		///		A dictionary that identifies previous and updating cloned keys.
		///	</param>
		protected virtual void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
		{
		}

		#endregion

		#region ICopyable Members

		public virtual object GetCopy(IDictionary<Guid, Guid> idDictionary = null)
		{
			var copy = (BaseEntity)MemberwiseClone();
			// Both handler lists are cleared, so the copy starts with no subscribers at all.
			copy.NonSerializableHandlers = null;
			copy.SerializableHandlers = null;
			// The copy gets a new identity, a zeroed timestamp and no database id, so it is saved
			// as a new record.
			copy.Id = Guid.NewGuid();
			copy.TimeStamp = new SqlBinary(new byte[8]);
			copy.DatabaseId = null;

			if (idDictionary != null)
			{
				// This may be a surrogate clone, or a clone from within another entity's clone pass.
				idDictionary.Add(_id, copy.Id);
				ResolveDependencies(copy, idDictionary);
			}

			return copy;
		}

		/// <summary>
		/// A copy of the entity as its own type (read by part 182's sync audit, which copies a
		/// history record per structure).
		/// </summary>
		public T GetCopy<T>(IDictionary<Guid, Guid> idDictionary = null) where T : BaseEntity
		{
			return (T)GetCopy(idDictionary);
		}

		#endregion

		#region Properties

		/// <summary>
		///		The ID of the entity.  This is a combination of the database
		///		identifier, client side identification, and potentially other
		///		information depending on the type of parent entity.
		/// </summary>
		public Guid Id
		{
			get { return _id; }
			internal set
			{
				// Setter is internal, so only this assembly can re-key an entity. A change raises
				// a notification for Id.
				Set(ref _id, value);
			}
		}

		/// <summary>
		///		The database id of the BaseEntity, required for update and
		///		load from database.  This is stored in its entirety outside the
		///		Id, so that deep copy works properly without recursion when
		///		changing entities from database to non-database.
		/// </summary>
		public long? DatabaseId
		{
			get { return _databaseId; }
			set
			{
				Set(ref _databaseId, value);
			}
		}

		/// <summary>
		///		Indicates whether any child entity children has been changed.  This
		///		property should be set alongside <see cref="DatabaseId"/>, and is
		///		used to determine which entities need to be transmitted during
		///		an update.
		/// </summary>
		public bool HasChildChanged
		{
			get { return _hasChildChanged; }
			set { _hasChildChanged = value; }
		}

		/// <summary>
		///		Used when isActive on entity concurrency
		/// </summary>
		public SqlBinary TimeStamp
		{
			get { return _timeStamp; }
			set
			{
				// The timestamp changes without raising a property notification.
				if (!_timeStamp.Equals(value))
				{
					_timeStamp = value;
			    }
		    }
		}
		#endregion
	}

	/// <summary>
	///		The ID comparer for comparing entity IDs.
	/// </summary>
	public class BaseEntityIDComparer :
		IComparer<BaseEntity>
	{
		#region IComparer<BaseEntity> Members

		public int Compare(BaseEntity x, BaseEntity y)
		{
			// Compares Guid text ordinally by culture string rules, not Guid byte order. A null
			// entity throws.
			return String.Compare(x.Id.ToString(), y.Id.ToString());
		}

		#endregion
	}
}
