using LormeNix.Foundation.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// An entity that holds <see cref="BaseEntity"/> change information.
	/// </summary>
	[Serializable]
	public class ChangedEntity
	{
		#region Data Members

		/// <summary>
		/// Only the type names, ids, field name, status and child ids survive serialization; the
		/// entity itself is carried as a shallow clone.
		/// </summary>
		[NonSerialized]
		private BaseEntity _parent;

		[NonSerialized]
		private BaseEntity _cachedParent;

		[NonSerialized]
		private Type _parentType;

		[NonSerialized]
		private BaseEntity _entity;

		[NonSerialized]
		private BaseEntity _cachedEntity;

		[NonSerialized]
		private Type _childType;

		/// <summary>
		/// A Guid.Empty parent id means no parent, so such an entry counts as a root.
		/// </summary>
		private readonly Guid _parentId;
		private readonly string _parentTypeName;
		private readonly string _field;
		private ChangedStatus _status;
		private readonly string _childTypeName;
		private readonly bool _isChildRealized;
		/// <summary>
		/// Filled only by the constructor that takes associate child ids; stays empty everywhere
		/// else.
		/// </summary>
		private readonly List<Guid> _childsId = new List<Guid>();

		/// <summary>
		/// Set only between serializing and serialized, and again briefly during deserialization,
		/// so the live _entity is never written out.
		/// </summary>
		private BaseEntity _shallowClonedEntity;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangedEntity"/> class.
		/// </summary>
		/// <param name="entity">The changed <see cref="BaseEntity"/>.</param>
		/// <param name="status">The <see cref="ChangedStatus"/>.</param>
		public ChangedEntity(BaseEntity entity, ChangedStatus status) : this(null, null, entity, null, status)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangedEntity"/> class.
		/// </summary>
		/// <param name="entity">The changed <see cref="BaseEntity"/>.</param>
		/// <param name="cachedEntity">The cached <see cref="BaseEntity" />.</param>
		/// <param name="status">The <see cref="ChangedStatus"/>.</param>
		public ChangedEntity(BaseEntity entity, BaseEntity cachedEntity, ChangedStatus status) : this(null, null, entity, cachedEntity, status)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangedEntity"/> class.
		/// </summary>
		/// <param name="parent">The <see cref="BaseEntity"/> that holds the changed entity.</param>
		/// <param name="cachedParent">The cached <see cref="BaseEntity" /> parent.</param>
		/// <param name="field">The name of the <see cref="BaseEntity"/> instance field that was changed.</param>
		/// <param name="child">The changed <see cref="BaseEntity"/>.</param>
		/// <param name="cachedEntity">The cached <see cref="BaseEntity" />.</param>
		/// <param name="status">The <see cref="ChangedStatus"/>.</param>
		public ChangedEntity(BaseEntity parent, BaseEntity cachedParent, string field, BaseEntity child,
			BaseEntity cachedEntity, ChangedStatus status) : this(parent, cachedParent, child, cachedEntity, status)
		{
			// Runs after the chained constructor has already stored the parent and child, so a
			// null parent still fails here even though the base constructor accepts it.
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			if (field == null)
			{
				throw new ArgumentNullException("field");
			}

			this._field = field;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangedEntity"/> class.
		/// </summary>
		/// <param name="parent">The <see cref="BaseEntity"/> that holds the changed entity.</param>
		/// <param name="field">The name of the <see cref="BaseEntity"/> instance field that was changed.</param>
		/// <param name="child">The changed <see cref="BaseEntity"/>.</param>
		/// <param name="status">The <see cref="ChangedStatus"/>.</param>
		public ChangedEntity(BaseEntity parent, string field, BaseEntity child, ChangedStatus status)
			: this(parent, null, field, child, null, status)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangedEntity"/> class.
		/// </summary>
		/// <param name="parentType">The type of the parent <see cref="BaseEntity"/> which contains the entity.</param>
		/// <param name="parentId">The Id of the parent <see cref="BaseEntity"/> which contains the entity.</param>
		/// <param name="field">The name of the <see cref="BaseEntity"/> instance field that was changed.</param>
		/// <param name="child">The changed <see cref="BaseEntity"/>.</param>
		/// <param name="status">The <see cref="ChangedStatus"/>.</param>
		public ChangedEntity(Type parentType, Guid parentId, string field, BaseEntity child, ChangedStatus status) : this(null, null, child, null, status)
		{
			if (parentType == null)
			{
				throw new ArgumentNullException("parentType");
			}

			if (field == null)
			{
				throw new ArgumentNullException("field");
			}

			// These readonly fields are assigned here because the chained constructor got a null
			// parent and left them unset.
			this._parentId = parentId;
			this._parentType = parentType;
			this._parentTypeName = parentType.AssemblyQualifiedName;
			this._field = field;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangedEntity" /> class.
		/// </summary>
		/// <param name="parentType">Type of the parent <see cref="BaseEntity" /> which contains the entity.</param>
		/// <param name="parentId">The Id of the parent <see cref="BaseEntity" /> which contains the entity.</param>
		/// <param name="isChildRealized">if set to <c>true</c> then the child entity has been realized or ignored.</param>
		/// <param name="child">The changed <see cref="BaseEntity" />.</param>
		/// <param name="status">The <see cref="ChangedStatus"/>.</param>
		public ChangedEntity(Type parentType, Guid parentId, bool isChildRealized, BaseEntity child, ChangedStatus status)
			: this(null, null, child, null, status)
		{
			_parentId = parentId;
			_parentType = parentType;
			// Unlike the constructor above, a null parent type is allowed here and simply leaves
			// the type name null.
			_parentTypeName = _parentType != null ? _parentType.AssemblyQualifiedName : null;
			_isChildRealized = isChildRealized;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangedEntity"/> class.
		/// </summary>
		/// <param name="parentTypeName">The type name of the parent <see cref="BaseEntity"/> which contains the entity.</param>
		/// <param name="parentId">The Id of the parent <see cref="BaseEntity"/> which contains the entity.</param>
		/// <param name="childTypeName">The type name of the child entity.</param>
		/// <param name="status">The <see cref="ChangedStatus"/>.</param>
		public ChangedEntity(string parentTypeName, Guid parentId, string childTypeName, ChangedStatus status)
		{
			_parentTypeName = parentTypeName;
			// Type.GetType returns null when the name cannot be resolved, so ParentType can be
			// null even when ParentTypeName is not.
			_parentType = parentTypeName != null ? Type.GetType(parentTypeName) : null;
			_parentId = parentId;
			_childTypeName = childTypeName;
			_childType = childTypeName != null ? Type.GetType(childTypeName) : null;
			_status = status;
		}

	    /// <summary>
	    /// Initializes a new instance of the <see cref="ChangedEntity" /> class.
	    /// </summary>
	    /// <param name="parentId">The Id of the parent <see cref="BaseEntity" /> whose associate children are changing.</param>
	    /// <param name="childsId">The ids of all of the associate children.</param>
	    /// <param name="childTypeName">The type name of the child entity.</param>
	    /// <param name="status">The <see cref="ChangedStatus" />.</param>
	    public ChangedEntity(Guid parentId, IEnumerable<Guid> childsId, string childTypeName, ChangedStatus status)
		{
			_parentId = parentId;
			// Replaces the list built by the field initializer.
			_childsId = new List<Guid>();
			_childsId.AddRange(childsId);
			_childTypeName = childTypeName;
			// No null check on the type name here, unlike the constructor above.
			_childType = Type.GetType(childTypeName);
			_status = status;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangedEntity"/> class.
		/// </summary>
		/// <param name="parent">The <see cref="BaseEntity"/> that holds the changed entity.</param>
		/// <param name="cachedParent">The cached <see cref="BaseEntity" /> parent.</param>
		/// <param name="entity">The changed <see cref="BaseEntity"/>.</param>
		/// <param name="cachedEntity">The cached <see cref="BaseEntity" />.</param>
		/// <param name="status">The <see cref="ChangedStatus"/>.</param>
		protected ChangedEntity(BaseEntity parent, BaseEntity cachedParent, BaseEntity entity, BaseEntity cachedEntity, ChangedStatus status)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			// Both entities must describe the same object; for example, a cached entity with a
			// different Id is rejected before anything is stored.
			if (cachedEntity != null && cachedEntity.Id != entity.Id)
			{
				throw new ArgumentException("The cached entity's id must match the submitted entity id.");
			}

			if (parent != null)
			{
				if (cachedParent != null && parent.Id != cachedParent.Id)
				{
					throw new ArgumentException("The cached parent's id must match the submitted parent's id");
				}

				// Taken from the live parent so that ParentId, ParentType and ParentTypeName
				// always agree with each other.
				this._parentId = parent.Id;
				this._parentType = parent.GetType();
				this._parentTypeName = this._parentType.AssemblyQualifiedName;
			}

			this._entity = entity;
			this._cachedEntity = cachedEntity;
			this._childType = this._entity.GetType();
			this._childTypeName = this._childType.AssemblyQualifiedName;
			this._parent = parent;
			this._cachedParent = cachedParent;
			this._status = status;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Parent <see cref="BaseEntity"/> which contains the changed child entity.
		/// </summary>
		public BaseEntity Parent
		{
			get { return this._parent; }
		}

		/// <summary>
		/// Gets the Parent <see cref="BaseEntity" /> which contains the cached child entity.
		/// </summary>
		public BaseEntity CachedParent
		{
			get { return this._cachedParent; }
		}

		/// <summary>
		/// Gets the Id of the parent <see cref="BaseEntity"/> which contains the changed entity.
		/// </summary>
		public Guid ParentId
		{
			get { return this._parentId; }
		}

		/// <summary>
		/// Gets the type of the parent <see cref="BaseEntity"/> which contains the changed entity.
		/// </summary>
		public Type ParentType
		{
			get { return this._parentType; }
		}

		/// <summary>
		/// Gets the assembly qualified name of the parent <see cref="BaseEntity" /> which contains the changed entity.
		/// </summary>
		/// <value>The name of the parent type.</value>
		public string ParentTypeName
		{
			get { return _parentTypeName; }
		}

		/// <summary>
		/// Gets the changed entity's type.
		/// </summary>
		public Type ChildType
		{
			get { return this._childType; }
		}

		/// <summary>
		/// Gets the assembly qualified name of the changed entity's type.
		/// </summary>
		public string ChildTypeName
		{
			get { return _childTypeName; }
		}

		#endregion

		/// <summary>
		/// Gets the <see cref="ChangedStatus"/>.
		/// </summary>
		public ChangedStatus Status
		{
			get { return this._status; }
			internal set { this._status = value; }
		}

		/// <summary>
		/// Gets the changed <see cref="BaseEntity"/>.
		/// </summary>
		public BaseEntity Entity
		{
			get { return this._entity; }
		}

		/// <summary>
		/// Gets the cached <see cref="BaseEntity" />.
		/// </summary>
		public BaseEntity CachedEntity
		{
			get { return this._cachedEntity; }
		}

		/// <summary>
		/// Gets the name of the <see cref="BaseEntity"/> instance field that was changed.
		/// </summary>
		public string Field
		{
			get { return this._field; }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="ChangedEntity"/> is the root of change.
		/// </summary>
		public bool IsRoot
		{
			get { return !HasParent; }
		}

		/// <summary>
		/// Gets the Ids of the associate children <see cref="BaseEntity" />.
		/// </summary>
		public IList<Guid> ChildsId
		{
			get { return this._childsId; }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="ChangedEntity"/> has a parent.
		/// </summary>
		public bool HasParent
		{
			// Depends only on the id, so entries built from a type name and id, with no parent
			// instance, still report a parent.
			get { return _parentId != Guid.Empty; }
		}

		/// <summary>
		/// Gets a value indicating whether the entity is a shared entity.
		/// </summary>
		public bool IsSharedEntity
		{
			get
			{
				// Both the parent type and the field name are needed to look up the field's
				// attribute; without either, the answer is false.
				return this._parentType != null && !String.IsNullOrEmpty(_field) &&
					ReflectionHelper.HasCustomAttribute<SharedEntityAttribute>(ReflectionHelper.GetField(_parentType, _field));
			}
		}

		/// <summary>
		/// Gets the name of the reference Id field to use when this <see cref="ChangedEntity" /> holds an entity
		/// which is an associate entity (shared etc.).
		/// </summary>
		public string ReferenceIdField
		{
			get
			{
				// A shared entity attribute wins over an associate attribute on the same field.
				if (this._parentType != null && !String.IsNullOrEmpty(_field))
				{
					FieldInfo fInfo = ReflectionHelper.GetField(ParentType, _field);

					// Determine of the entity is a shared entity
					SharedEntityAttribute sea = ReflectionHelper.GetCustomAttribute<SharedEntityAttribute>(fInfo);

					if (sea != null)
					{
						return sea.IdField;
					}

					// Determine if the entity is an associate entity (e.g. an intermediate entity)
					AssociateAttribute aa = ReflectionHelper.GetCustomAttribute<AssociateAttribute>(fInfo);

					if (aa != null)
					{
						return aa.IdField;
					}
				}

				// An empty string, not null, means the field is neither shared nor associate.
				return String.Empty;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [child is realized].
		/// </summary>
		public bool IsChildRealized
		{
			get
			{
				// An entry that has no associate child ids counts as realized, whatever flag it
				// was built with.
				return _isChildRealized || _childsId.Any() == false;
			}
		}

		#region Serialization Method Call Backs

		[OnSerializing]
		internal void OnSerializingMethod(StreamingContext context)
		{
			// Only a shallow copy that ignores all copyable fields is written, so the entity's
			// object graph is not serialized along with it.
			_shallowClonedEntity = ChangedEntityHelper.Clone(this._entity, CopyMethod.Shallow, CopyIgnoreFields.AllEntities);
		}

		[OnSerialized]
		internal void OnSerializedMethod(StreamingContext context)
		{
			// Clears the temporary clone so it does not hold the copy after serialization ends.
			_shallowClonedEntity = null;
		}

		[OnDeserialized]
		internal void OnDeserializedMethod(StreamingContext context)
		{
			// The parent and cached parent are not serialized; only the ids and type names are
			// rebuilt after deserialization.
			this._parent = null;

			// The types are resolved again from their assembly qualified names; an empty name
			// gives null.
			this._parentType = String.IsNullOrEmpty(_parentTypeName) ? null : Type.GetType(_parentTypeName);
			this._childType = String.IsNullOrEmpty(_childTypeName) ? null : Type.GetType(_childTypeName);

			// After deserialization the entity is the shallow clone, not the original instance.
			this._entity = _shallowClonedEntity;
			_shallowClonedEntity = null;
		}
		#endregion

		/// <summary>
		/// Checks to see if an object is equal to this changed entity.
		/// </summary>
		/// <param name="obj">An object.</param>
		/// <returns>
		/// True if the object is equal to this changed entity; otherwise false.
		/// </returns>
		public sealed override bool Equals(object obj)
		{
			// Check whether the compared object is null.
			if (obj == null)
			{
				return false;
			}

			// Check whether the compared object references the same data.
			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// Check whether the compared object is of the same type.
			if (this.GetType() != obj.GetType())
			{
				return false;
			}

			return HasEqualContents((ChangedEntity)obj);
		}

		protected virtual bool HasEqualContents(ChangedEntity changedEntity)
		{
			// Entities are compared by Id only, and a null entity counts as Guid.Empty. The child
			// id lists must match in order.
			return
				this._status == changedEntity._status &&
				this._parentId == changedEntity._parentId &&
				this._parentTypeName == changedEntity._parentTypeName &&
				this._childTypeName == changedEntity._childTypeName &&
				this._field == changedEntity._field &&
				this._isChildRealized == changedEntity._isChildRealized &&
				(_entity != null ? _entity.Id : Guid.Empty) == (changedEntity._entity != null ? changedEntity._entity.Id : Guid.Empty) &&
				ChangedEntityHelper.SameContent(this._childsId, changedEntity._childsId);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Uses the same members as HasEqualContents, so equal entries give equal hashes. The
			// hash * 33 ^ value steps may overflow, which wraps without an error in the default
			// unchecked context.
			int hash = (this._entity != null ? this._entity.Id : Guid.Empty).GetHashCode();

			hash = ((hash << 5) + hash) ^ this._parentId.GetHashCode();

			// Child ids go in one by one in order, matching the ordered comparison in
			// HasEqualContents.
			foreach (Guid id in this._childsId)
			{
				hash = ((hash << 5) + hash) ^ id.GetHashCode();
			}

			hash = ((hash << 5) + hash) ^ (this._parentTypeName ?? string.Empty).GetHashCode();
			hash = ((hash << 5) + hash) ^ (this._childTypeName ?? string.Empty).GetHashCode();
			hash = ((hash << 5) + hash) ^ (this._field ?? string.Empty).GetHashCode();
			hash = ((hash << 5) + hash) ^ this._status.GetHashCode();
			hash = ((hash << 5) + hash) ^ this._isChildRealized.GetHashCode();

			return hash;
		}
	}
}
