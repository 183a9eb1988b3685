/*
 * Describes one field of a parent entity that holds a single child entity, and reads, replaces or
 * clears that child through reflection. Every constructor resolves the field, by name where
 * needed, and ends in the last one, which rejects a null parent or field and fixes the relation
 * type as Parent. UpdateValue keeps a shared entity's id field in step with the referenced entity,
 * and CreateUpdateInformationRequest reports the current child's id, database id and timestamp so
 * the caller can find out whether it changed.
 */
using System;
using System.Data.SqlTypes;
using System.Reflection;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.Infrastructure.ManagerBC
{
    public class EntityFieldInfo : EntityFieldInfoBase
    {
        #region Constructors
        internal EntityFieldInfo(BaseEntity parent, string fieldname)
            : this(parent, ReflectionHelper.GetField(parent, fieldname))
        {
        }

        internal EntityFieldInfo(BaseEntity parent, string fieldName, Guid? sharedOrAssociatedEntityId)
            : this(parent, ReflectionHelper.GetField(parent, fieldName), sharedOrAssociatedEntityId, null)
        {
        }

        internal EntityFieldInfo(BaseEntity parent, FieldInfo fieldInfo)
            : this(parent, fieldInfo, null, null)
        {
        }

        internal EntityFieldInfo(BaseEntity parent, string fieldName, Guid? sharedOrAssociatedEntityId, Func<BaseEntity, bool> filter)
            : this(parent, ReflectionHelper.GetField(parent, fieldName), sharedOrAssociatedEntityId, filter)
        {
        }

        internal EntityFieldInfo(BaseEntity parent, FieldInfo fieldInfo, Guid? sharedOrAssociatedEntityId, Func<BaseEntity, bool> filter)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");
            if (fieldInfo == null)
                throw new ArgumentNullException("fieldInfo");
            _entityRelationType = EntityRelationType.Parent;
            _fieldInfo = fieldInfo;
            _parent = parent;
            _filter = filter;
            _sharedOrAssociatedEntityId = sharedOrAssociatedEntityId;
        }

        #endregion
        #region Public Properties
        public override EntityRelationType EntityRelationType
        {
            get { return _entityRelationType; }
        }

        public override Type ParentType
        {
            // The type that declares the field, which can be a base class of the parent's runtime
            // type; requests use _parent.GetType() instead.
            get { return _fieldInfo.DeclaringType; }
        }

        public override Guid ParentId
        {
            get { return _parent.Id; }
        }

        public override long? ParentDatabaseId
        {
            get { return _parent.DatabaseId; }
        }

        public override Type ChildType
        {
            get { return _fieldInfo.FieldType; }
        }

        /// <summary>
        /// Read from the parent on every access, so it reflects any later change to the field.
        /// </summary>
        public BaseEntity Entity
        {
            get { return (BaseEntity)_fieldInfo.GetValue(_parent); }
        }


        public Func<BaseEntity, bool> Filter
        {
            get { return _filter; }
            internal set { _filter = value; }
        }

        public Guid? SharedOrAssociatedEntityId
        {
            get { return _sharedOrAssociatedEntityId; }
        }
        #endregion
        #region Public Methods

        public override GetUpdateInformationRequest CreateUpdateInformationRequest()
        {
            var entity = Entity;
            // An empty field sends null id, database id and timestamp, so only the parent and
            // child type identify what to look up.
            return entity == null
                ? new GetUpdateInformationRequest(_parent.GetType(), _parent.Id, _parent.DatabaseId, ChildType, ChildIsRootEntity, null, null, null, Filter)
                : new GetUpdateInformationRequest(_parent.GetType(), _parent.Id, _parent.DatabaseId, ChildType, ChildIsRootEntity, entity.Id,
                                                  entity.DatabaseId, entity.TimeStamp, Filter);
        }

        public override bool HasEntityId(Guid id)
        {
            var entity = Entity;
            return entity != null && entity.Id == id;
        }

        public override BaseEntity GetValueWithId(Guid id)
        {
            var entity = Entity;
            if (entity != null && entity.Id == id)
                return entity;
            return null;
        }

        /// <summary>
        /// When the reference changes and the field carries SharedEntityAttribute, the parent field
        /// named by IdField gets the new id, or Guid.Empty when clearing; the reference itself is
        /// written every time.
        /// </summary>
        public override void UpdateValue(BaseEntity entity)
        {
            var currentEntity = Entity;
            var newId = entity != null ? entity.Id : Guid.Empty;

            if (currentEntity == null || currentEntity.Id != newId)
            {

                var sae = ReflectionHelper.GetCustomAttribute<SharedEntityAttribute>(_fieldInfo);
                if (sae != null)
                {
                    var idFi = ReflectionHelper.GetField(_parent, sae.IdField);
                    if (idFi != null)
                        idFi.SetValue(_parent, newId);
                }
            }
            _fieldInfo.SetValue(_parent, entity);
        }

        /// <summary>
        /// Clears the field only when it currently holds the entity with that id.
        /// </summary>
        public override void RemoveValueWithId(Guid id)
        {
            var entity = Entity;
            if (entity != null && entity.Id == id)
            {
                UpdateValue(null);
            }
        }
        #endregion
        #region Protected Methods

        protected override object GetValue()
        {
            return Entity;
        }
        #endregion
        #region Private Fields
        private BaseEntity _parent;
        private readonly FieldInfo _fieldInfo;
        private Func<BaseEntity, bool> _filter;
        private Guid? _sharedOrAssociatedEntityId;
        private readonly EntityRelationType _entityRelationType;
        #endregion
        #region IEntityFieldInfo Members

        public override bool Contains(Guid id)
        {
            return HasEntityId(id);
        }

        #endregion
    }
}
