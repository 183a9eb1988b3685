/*
 * Describes how a parent tracking point relates to a child tracking point. It carries the two ids
 * plus three enum settings for parent completion, parent dating and adding a child to an already
 * completed parent. Every value is set only through a constructor and read back through get-only
 * properties, so an instance does not change after it is built.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BusinessEntities;

using System;
using System.Data.SqlTypes;

namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
    public class TrackingPointRelationships
    {
        private Guid _parentId;
        private Guid _childId;
        private ParentCompleteType _parentCompleteType;
        private ParentDateType _parentDateType;
        private AddChildToCompleteParentType _addChildToCompleteParentType;

        /// <summary>
        /// All fields keep their defaults: both ids are Guid.Empty and each enum holds its zero
        /// value.
        /// </summary>
        public TrackingPointRelationships()
        {
        }

        /// <summary>
        /// This overload carries only the relationship rules, leaving ParentId and ChildId as
        /// Guid.Empty, for cases where no specific parent and child pair is involved.
        /// </summary>
        public TrackingPointRelationships(ParentCompleteType parentCompleteType, ParentDateType parentDateType, 
            AddChildToCompleteParentType addChildToCompleteParentType)
        {
            _parentCompleteType = parentCompleteType;
            _parentDateType = parentDateType;
            _addChildToCompleteParentType = addChildToCompleteParentType;
        }

        public TrackingPointRelationships(Guid parentId, Guid childId, ParentCompleteType parentCompleteType, ParentDateType parentDateType, 
            AddChildToCompleteParentType addChildToCompleteParentType)
        {
            _parentId = parentId;
            _childId = childId;
            _parentCompleteType = parentCompleteType;
            _parentDateType = parentDateType;
            _addChildToCompleteParentType = addChildToCompleteParentType;
        }

        public Guid ParentId
        {
            get
            {
                return _parentId;
            }
        }

        public Guid ChildId
        {
            get
            {
                return _childId;
            }
        }

        public ParentCompleteType ParentCompleteType
        {
            get
            {
                return _parentCompleteType;
            }
        }

        public ParentDateType ParentDateType
        {
            get
            {
                return _parentDateType;
            }
        }

        public AddChildToCompleteParentType AddChildToCompleteParentType
        {
            get
            {
                return _addChildToCompleteParentType;
            }
        }
    }
}
