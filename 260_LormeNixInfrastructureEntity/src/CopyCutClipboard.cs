using System;
using System.Linq;
using System.Xml.Serialization;

using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Common;

namespace LormeNix.Infrastructure.Entity
{
    /// <summary>
    /// Holds the copy/cut clipboard data in memory.
    /// </summary>
    [Serializable]
    public class CopyCutClipboard
    {
        private EntityCollection<CopyCutData> _copyCutDataList;

        public CopyCutClipboard()
        {
            _copyCutDataList = new EntityCollection<CopyCutData>();
        }

        #region Public
        public EntityCollection<CopyCutData> CopyCutDataList
        {
            get { return _copyCutDataList; }
        }
        #endregion Public
    }

    /// <summary>
    /// A copy or cut entry. It records the source entity and its root entities so the item can be
    /// resolved at paste time. The root project may be null when it is not needed.
    /// </summary>
    [Serializable]
    public class CopyCutData : BaseEntity
    {
        // The entity copied/cut from the source.
        private BaseEntity _sourceEntity;

        // The root entity of the source entity
        private BaseEntity _sourceRootOT;

        // The root project entity of the source OT (if needed)
        private BaseEntity _sourceRootProject;

        // Is the the copied entity being cut?
        private bool _isCut;

        /// <summary>
        /// A parameterless constructor is kept for serializers that build the object before filling
        /// its properties.
        /// </summary>
        public CopyCutData(){}

        public CopyCutData(BaseEntity sourceEntity, bool isCut, BaseEntity sourceRootOT, BaseEntity sourceRootProject)
        {
            _sourceEntity = sourceEntity;
            _sourceRootOT = sourceRootOT;
            _sourceRootProject = sourceRootProject;
            _isCut = isCut;
        }

        #region Public

        /// <summary>
        /// Get/Set the source entity copied from.
        /// </summary>
        public BaseEntity SourceEntity
        {
            get { return _sourceEntity; }
            set { Set(ref _sourceEntity, value); }
        }

        /// <summary>
        /// Gets/Sets the root entity of the source entity.
        /// </summary>
        public BaseEntity SourceRootOT
        {
            get { return _sourceRootOT; }
            set { Set(ref _sourceRootOT, value); }
        }

        /// <summary>
        /// Gets/sets the root project entity of the source entity (if needed)
        /// </summary>
        public BaseEntity SourceRootProject
        {
            get { return _sourceRootProject; }
            set { Set(ref _sourceRootProject, value); }
        }

        /// <summary>
        /// Gets/Sets whether the copies entity is being cut or not.
        /// </summary>
        public bool IsCut
        {
            get { return _isCut; }
            set { Set(ref _isCut, value); }
        }
        #endregion Public
    }
}
