/*
 * Mutable record tying an entity's Guid to its parent's type, Guid and optional long database id.
 * Every value set in the constructor can be replaced later through its property, with no checks or
 * change notification.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
    public class EntityParentInfo
    {
        #region Private Fields

        private Guid _entityId;
        private Guid _parentId;
        /// <summary>
        /// Nullable: the constructor and the setter accept null as well as a number.
        /// </summary>
        private long? _parentDbId;
        private Type _parentType;
        #endregion Private Fields

        #region Public Constructors

        public EntityParentInfo(Guid entityId, Type parentType, Guid parentId, long? parentDbId)
        {
            _entityId = entityId;
            _parentType = parentType;
            _parentId = parentId;
            _parentDbId = parentDbId;
        }
        #endregion Public Constructors

        #region Public Properties

        public Guid EntityId
        {
            get
            {
                return _entityId;
            }
            set
            {
                _entityId = value;
            }
        }

        public Guid ParentId
        {
            get
            {
                return _parentId;
            }
            set
            {
                _parentId = value;
            }
        }

        public long? ParentDbId
        {
            get
            {
                return _parentDbId;
            }
            set
            {
                _parentDbId = value;
            }
        }

        public Type ParentType
        {
            get
            {
                return _parentType;
            }
            set
            {
                _parentType = value;
            }
        }
        #endregion Public Properties
    }
}
