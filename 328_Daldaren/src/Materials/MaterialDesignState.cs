/*
 * Records the design outcome for one inventory material in an application category: the material,
 * whether it is flat, and its design status. SelectedMaterial turns this into a material instance
 * with the right rotation, and SameContents compares states by material ID. Serialization writes a
 * legacy-safe category but leaves the in-memory value unchanged.
 */
using System;
using System.Runtime.Serialization;

using Lormenix.Design;
using Daldaren.Interfaces;

namespace Daldaren.Materials
{
    [Serializable]
    public class MaterialDesignState : IPersist, ISerializable
    {
        private MaterialApplicationCategory _appCat;
        private InventoryMaterial _material;
        private bool _isFlat;
        private MaterialDesignStatus _status;

        #region read only properties
        public MaterialApplicationCategory AppCat { get { return _appCat; } }
        internal InventoryMaterial Material { get { return _material; } }
        public IInventoryMaterial SelectedInventoryMaterial { get { return _material; } }
        public bool IsFlat { get { return _isFlat; } }
        public IMaterial SelectedMaterial
        {
            get
            {
                // The material is rotated when the flat flag differs from the category's
                // auto-rotate rule. Flat in an auto-rotated category gives an unrotated material,
                // and flat in any other category gives a rotated one. A new instance is created on
                // each read.
                bool autoRotate = MatCatHelper.IsAutoRotated(_material.MaterialType, _appCat);
                return MaterialsFactory.CreateMaterialInstance(_material, !(IsFlat == autoRotate));
            }
        }
        public MaterialDesignStatus Status { get { return _status; } }
        #endregion

        internal MaterialDesignState(MaterialApplicationCategory appCat, InventoryMaterial material, bool isFlat, MaterialDesignStatus status)
        {
            _appCat = appCat;
            _material = material;
            _isFlat = isFlat;
            _status = status;
        }

        /// <summary>
        /// Shares the source's material reference.
        /// </summary>
        public MaterialDesignState(MaterialDesignState materialDesignState)
        {
            _appCat = materialDesignState._appCat;
            _material = materialDesignState._material;
            _isFlat = materialDesignState._isFlat;
            _status = materialDesignState._status;
        }

        public bool SameContents(MaterialDesignState state)
        {
            if (ReferenceEquals(this, state)) return true;

            // Materials are matched by ID, not by reference.
            return
                _appCat == state._appCat &&
                _material.ID == state._material.ID &&
                _isFlat == state._isFlat &&
                _status == state._status;
        }

        #region [ISerializable Members]
        private MaterialDesignState(SerializationInfo info, StreamingContext context)
        {
            Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The category is swapped for its legacy-safe form only while DataOut runs, then put
            // back.
            MaterialApplicationCategory hold = _appCat;
            _appCat = MatCatHelper.EnsureMatCatIsLegacySafe(_appCat);
			Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
            _appCat = hold;
        }
        #endregion
    }
}
