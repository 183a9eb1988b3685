using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Daldaren.Interfaces;
using Daldaren.Serialization;
using DefaultConstants = Daldaren.Shared.DefaultConstants;

namespace Daldaren.Materials
{
    /// <summary>
    /// A material chosen without a design: a consider list, one material of it and its
    /// orientation. It has one ply, the default spacing and no considered materials of its own.
    /// </summary>
    [Serializable]
    public class NonDesignSelection : MaterialSelection, IPersist, ISerializable
    {
        MaterialApplicationCategory _appCat;
        string _displayName;
        ConsiderList _considerList;
        InventoryMaterial _material;
        bool _isFlat;

        /// <summary>
        /// The facility's default consider list of the category and its first licensed material,
        /// else the facility's default material; not flat.
        /// </summary>
        internal NonDesignSelection(MaterialApplicationCategory appCat, Guid facilityId)
        {
            _appCat = appCat;
            _considerList = DataMap.GetConsiderLists(facilityId).GetDefault(appCat);
            if (_considerList != null && _considerList.InternalLicensedMaterials.Length != 0)
                _material = _considerList.InternalLicensedMaterials[0];
            else
                _material = DefaultMaterials.GetDefaultMaterial(appCat, facilityId);
        }

        internal NonDesignSelection(NonDesignSelection selection, ConsiderList considerList, IInventoryMaterial material, bool isFlat)
        {
            _appCat = selection._appCat;
            _displayName = string.Empty;
            _considerList = considerList;
            _material = (InventoryMaterial)material;
            _isFlat = isFlat;
        }

        /// <summary>
        /// The selection's material under another category (part 313's decking).
        /// </summary>
        internal NonDesignSelection(MaterialApplicationCategory appCat, NonDesignSelection selection)
            : this(selection, selection._displayName)
        {
            _appCat = appCat;
        }

        internal NonDesignSelection(NonDesignSelection selection, string displayName)
        {
            _appCat = selection._appCat;
            _displayName = displayName;
            _considerList = selection._considerList;
            _material = selection._material;
            _isFlat = selection._isFlat;
        }

        public override MaterialApplicationCategory AppCat { get { return _appCat; } }

        public override string DisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(_displayName))
                    _displayName = BuildDisplayName();
                return _displayName;
            }
        }

        public override ConsiderList SelectedInventoryConsiderList { get { return _considerList; } }

        public override IInventoryMaterial SelectedInventoryMaterial { get { return _material; } }

        public override bool SelectedIsFlat { get { return _isFlat; } }

        public override byte SelectedPly { get { return 1; } }

        public override float SelectedSpacing { get { return DefaultConstants.Materials.DefaultSpacing; } }

        public override IMaterial SelectedMaterial
        {
            get
            {
                if (_material == null)
                    return null;
                bool hasAutoRotated = MatCatHelper.IsAutoRotated(_material.MaterialType, _appCat);
                return MaterialsFactory.CreateMaterialInstance(_material, _isFlat != hasAutoRotated);
            }
        }

        public override MaterialSelection Copy()
        {
            return new NonDesignSelection(this, _displayName);
        }

        public override bool SameContents(MaterialSelection materialSelection)
        {
            NonDesignSelection selection = materialSelection as NonDesignSelection;
            if (selection == null)
                return false;
            if (ReferenceEquals(this, selection))
                return true;
            return _appCat == selection._appCat
                && (_considerList == selection._considerList || (_considerList != null && selection._considerList != null && _considerList.ID == selection._considerList.ID))
                && (_material == selection._material || (_material != null && selection._material != null && _material.ID == selection._material.ID))
                && _isFlat == selection._isFlat;
        }

        /// <summary>
        /// The selected material as the one design material.
        /// </summary>
        public override DesignMaterialCollection GetDesignMaterials()
        {
            DesignMaterialCollection result = new DesignMaterialCollection();
            if (_material != null)
                result.Add(DesignMaterial.NewInstance(SelectedMaterial, _isFlat, SelectedPly, SelectedSpacing));
            return result;
        }

        internal override void InternalInventoryResetDisplayName()
        {
            _displayName = null;
        }

        internal override ConsiderList InternalInventoryConsiderList
        {
            set { _considerList = value; }
        }

        internal override IInventoryMaterial InternalInventoryMaterial
        {
            set { _material = (InventoryMaterial)value; }
        }

        internal override float InternalMaterialSpacing
        {
            set { }
        }

        internal override int InternalMaterialPly
        {
            set { }
        }

        internal override void InternalSetConsideredMaterials(IEnumerable<IInventoryMaterial> consideredMaterials, IEnumerable<IInventoryMaterial> flatMaterials)
        {
        }

        #region Persistence
        private NonDesignSelection(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            MaterialApplicationCategory appCat = _appCat;
            _appCat = MatCatHelper.EnsureMatCatIsLegacySafe(_appCat);
            SerializeHelper.DataOut(this, info, context);
            _appCat = appCat;
        }
        #endregion Persistence
    }
}
