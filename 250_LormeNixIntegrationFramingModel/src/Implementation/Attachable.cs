/*
 * Implements an attached item as a model entity item whose parent id, fitting flags, material and
 * attachment details are plain get and set properties over private fields. It holds no logic of
 * its own. After the parameterless constructor runs, the parent id is an empty Guid, the three
 * flags are false and the material and details are null until a caller sets them.
 */
using LormeNix.Geometry;
using System;
using LormeNix.Integration.FramingModel;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Geometry.Utilities;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Defaults.Interfaces;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.Integration.FramingModel.Implementation
{
    /// <summary>
    /// For binary serialization to succeed, the material and attachment detail objects it
    /// references must themselves be serializable.
    /// </summary>
    [Serializable]
    public class Attachable : ModelEntityItem, IAttachable
    {
        #region Properties
        private System.Guid _attachedParentId;
        public System.Guid AttachedParentId
        {
            get { return _attachedParentId; }
            set { _attachedParentId = value; }
        }

        private bool _isFactoryFitted;
        public bool IsFactoryFitted
        {
            get { return _isFactoryFitted; }
            set { _isFactoryFitted = value; }
        }

        private bool _isFastenerOnly;
        public bool IsFastenerOnly
        {
            get { return _isFastenerOnly; }
            set { _isFastenerOnly = value; }
        }

        private bool _isNailed;
        public bool IsNailed
        {
            get { return _isNailed; }
            set { _isNailed = value; }
        }

        /// <summary>
        /// This field is declared apart from its property further down, but the AttachmentDetails
        /// getter and setter read and write it directly.
        /// </summary>
        private IAttachmentDetails _attachmentDetails;

        private IMaterial _material;
        public IMaterial Material
        {
            get { return _material; }
            set { _material = value; }
        }

        public IAttachmentDetails AttachmentDetails
        {
            get { return _attachmentDetails; }
            set { _attachmentDetails = value; }
        }

        #endregion
        /// <summary>
        /// Sets nothing. Callers fill the properties after construction.
        /// </summary>
        public Attachable() { }
    }
}
