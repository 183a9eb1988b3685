/*
 * Pairs a member option with one lumber setting handle and the block that owns the consider
 * groups, and resolves the setting's default material and its candidate materials from the shared
 * material cache on first use. Assigning DefaultMaterial writes the new material id back into the
 * setting handle, so the stored setting changes in place and not just this wrapper.
 * MaterialCompatibilityCodes is a slot that callers fill in with the aspects in which this setting
 * differs from a master setting. GetMemberLumberWidth reads the width of the current default
 * material, which depends on the setting's orientation.
 */
using LormeNix.EntityTypes;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessManagers;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;
using static LormeNix.Materials.Common.Truss.Fixity;
using LormeNix.Materials.ModelAccess;
using System.Collections.Generic;

namespace LormeNix.Materials.TrussMaterial
{
    internal class MemberSettingWithOption
    {
        private readonly BlockHandle _blockHandle;
        private readonly EntityTypeMemberOption _optionItem;
        private readonly MemberLumberSettingHandle _settingItem;
        /// <summary>
        /// Null until the first read of DefaultMaterial; after that, the getter reuses it and the
        /// setter replaces it.
        /// </summary>
        private IWoodMaterial _material;
        /// <summary>
        /// Built once on first read and never rebuilt, so a later change to the consider list ID is
        /// not seen by this wrapper.
        /// </summary>
        private List<IWoodMaterial> _considerMaterials;
        private MaterialCompatibilityCodes _materialCompatibilityCodes;


        public EntityTypeMemberOption EntityTypeMemberOption => _optionItem;

        public MemberLumberSettingHandle SettingItem => _settingItem;

        public IWoodMaterial DefaultMaterial
        {
            get
            {
                if (_material == null)
                {
                    // The lookup uses the handle's DefaultMaterialID; if the cached entity is not
                    // a wood material the result is null, and the next read looks it up again.
                    _material = DataModel.Instance.MaterialCache[ _settingItem.DefaultMaterialID].Entity as IWoodMaterial;
                }

                return _material;
            }
            set 
            {
                // A null value is ignored, and so is a material whose Id equals the current one,
                // so the handle is only written when the material really changes.
                if (value == null 
                    || (_material != null && value.Id == _material.Id))
                {
                    return;
                }

                _material = value;
                _settingItem.DefaultMaterialID = _material.Id;
            }
        }

        public IEnumerable<IWoodMaterial> ConsiderMaterials
        {
            get
            {
                if (_considerMaterials == null)
                {
                    _considerMaterials = new List<IWoodMaterial>();
                    // Candidates come from the consider group named by the setting's
                    // ConsiderListID; cache entries that are not wood materials are dropped below.
                    foreach (MaterialKey materialKey in _blockHandle.ConsiderGroupCollection.Find(_settingItem.ConsiderListID).MaterialList)
                    {
                        IWoodMaterial material = DataModel.Instance.MaterialCache[materialKey].Entity as IWoodMaterial;
                        if (material != null)
                        {
                            _considerMaterials.Add(material);
                        }
                    }
                }
                return _considerMaterials;
            }
        }

        public MaterialCompatibilityCodes MaterialCompatibilityCodes
        {
            get => _materialCompatibilityCodes;
            set => _materialCompatibilityCodes = value;
        }


        public MemberSettingWithOption(BlockHandle blockHandle, EntityTypeMemberOption optionItem, MemberLumberSettingHandle settingItem)
        {
            _blockHandle = blockHandle;
            _optionItem = optionItem;
            _settingItem = settingItem;
        }

        public float GetMemberLumberWidth()
        {
            // For Flat orientation the material's Depth serves as the member width; every other
            // orientation uses Width.
            if (_settingItem.Orientation == OrientationOptionsEnum.Flat)
            {
                return DefaultMaterial.Depth;
            }
            return DefaultMaterial.Width;
        }


    }
}
