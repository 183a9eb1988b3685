/*
 * Records, for each sub-group reached through the given nodes' children, which visible member
 * option is the master and which options follow it, and maps each entity type id in that sub-group
 * back to the sub-group. Validate walks the truss lumber defaults of a scheme and wraps the master
 * setting and each follower setting in MemberSettingWithOption. It collects the followers whose
 * default material differs from the master's in any aspect that either option marks as comparable.
 * If any are found, it opens a dialog. When the user picks automatic fixing, it reassigns each
 * follower's default material, and because the wrappers hold the scheme's own setting handles,
 * this changes the scheme in place.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using LormeNix.EntityTypes;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessManagers;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.TrussMaterial
{
    internal class MemberTypeRelationships
    {
        private readonly BlockHandle _blockHandle;
        /// <summary>
        /// Keyed by sub-group: Item1 is the master option and Item2 holds the sub-group's other
        /// unique visible options.
        /// </summary>
        private readonly Dictionary<EntityTypeSubGroup, Tuple<EntityTypeMemberOption, List<EntityTypeMemberOption>>> _masterMemberRelationships; 
        /// <summary>
        /// Turns a truss type id from a scheme into the sub-group whose relationship applies to it.
        /// </summary>
        private readonly Dictionary<Guid, EntityTypeSubGroup> _lookupSubGroup;

        public MemberTypeRelationships(BlockHandle blockHandle, IEnumerable<MemberSettingNode> memberSettingNodes)
        {
            _blockHandle = blockHandle;
            _masterMemberRelationships = new Dictionary<EntityTypeSubGroup, Tuple<EntityTypeMemberOption, List<EntityTypeMemberOption>>>();
            _lookupSubGroup = new Dictionary<Guid, EntityTypeSubGroup>();
            EntityTypeGroup materialGroup = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetMaterialsGroup();
            foreach (MemberSettingNode node in memberSettingNodes)
            {
                foreach (MemberSettingNode memberSettingNode in node.Children)
                {
                    EntityTypeSubGroup subGroup = materialGroup.SubGroups.Find(memberSettingNode.SubGroupID);
                    EntityTypeMemberOptionCollection memberOptions = subGroup.GetUniqueVisibleMemberTypes();
                    EntityTypeMemberOption masterOption =
                        memberOptions.FirstOrDefault(o => o.MaterialCompatibilityType == EntityTypeMember.Master);
                    // A sub-group with no master option gets neither a relationship nor id
                    // mappings, so Validate skips its truss types.
                    if (masterOption == null)
                    {
                        continue;
                    }

                    List<EntityTypeMemberOption> otherOptions = memberOptions
                        .Where(memberOption => memberOption != masterOption)
                        .ToList();

                    Tuple<EntityTypeMemberOption, List<EntityTypeMemberOption>> item =
                        new Tuple<EntityTypeMemberOption, List<EntityTypeMemberOption>>(masterOption, otherOptions);

                    // Dictionary.Add throws on a duplicate key, so each sub-group must be reached
                    // only once across all children, and each type id must belong to only one
                    // sub-group.
                    _masterMemberRelationships.Add(subGroup, item);

                    foreach (Guid typeId in subGroup.EntityTypeIDs)
                    {
                        _lookupSubGroup.Add(typeId, subGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Returns ActionMode.None when every follower matches its master, and otherwise the mode
        /// chosen in the dialog; owner is only passed on to that dialog.
        /// </summary>
        public ActionMode Validate(IntPtr owner, MaterialDefaultSchemeHandle scheme)
        {
            Dictionary<MemberSettingWithOption, List<MemberSettingWithOption>> inconsistentMemberSettings =
                new Dictionary<MemberSettingWithOption, List<MemberSettingWithOption>>();

            foreach (TrussLumberDefaultHandle trussLumberDefaults in scheme.TrussLumberDefaultCollection)
            {
                EntityTypeSubGroup subGroup;
                Tuple<EntityTypeMemberOption, List<EntityTypeMemberOption>> relationship;
                // Truss types with no mapped sub-group, or whose sub-group has no relationship,
                // take no part in the check.
                if (!_lookupSubGroup.TryGetValue(trussLumberDefaults.TrussTypeID, out subGroup)
                    || !_masterMemberRelationships.TryGetValue(subGroup, out relationship))
                {
                    continue;
                }

                EntityTypeMemberOption masterMemberOption = relationship.Item1;
                EntityTypeMember masterType = relationship.Item1.Type;
                // Settings store the member type as an int, so the option's enum is cast to match;
                // if the master setting is missing, the whole truss type is skipped.
                MemberLumberSettingHandle masterSetting = trussLumberDefaults.MemberLumberSettingCollection
                    .FirstOrDefault(s => (int)masterType == s.EntityTypeMember);
                if (masterSetting == null)
                {
                    continue;
                }

                MemberSettingWithOption memberSettingWithOption =
                    new MemberSettingWithOption(_blockHandle, masterMemberOption, masterSetting);

                List<MemberSettingWithOption> inconsistent = new List<MemberSettingWithOption>();
                foreach (EntityTypeMemberOption memberOption in relationship.Item2)
                {
                    MemberLumberSettingHandle memberSetting = trussLumberDefaults.MemberLumberSettingCollection
                        .FirstOrDefault(ms => ms.EntityTypeMember == (int)memberOption.Type);
                    if (memberSetting == null)
                    {
                        continue;
                    }

                    MemberSettingWithOption memberSettingOptional =
                        new MemberSettingWithOption(_blockHandle, memberOption, memberSetting);

                    // Each set bit in the result names an aspect in which the two default
                    // materials differ; None means the follower is consistent.
                    MaterialCompatibilityCodes compatibility =
                        CheckMaterialSettingCompatibility(memberSettingWithOption, memberSettingOptional);
                    if (compatibility != MaterialCompatibilityCodes.None)
                    {
                        // The codes are stored on the follower wrapper so they travel with it into
                        // the dialog.
                        memberSettingOptional.MaterialCompatibilityCodes = compatibility;
                        inconsistent.Add(memberSettingOptional);
                    }
                }
                if (inconsistent.Count > 0)
                {
                    inconsistentMemberSettings.Add(memberSettingWithOption, inconsistent);
                }
            }

            if (!inconsistentMemberSettings.Any())
            {
                return ActionMode.None;
            }

            ActionMode actionMode = MemberSettingCompatibilityFixingViewModel.OpenCompatibilityFixingDialog(owner, inconsistentMemberSettings);
            if (actionMode == ActionMode.AutomaticallyFix)
            {
                // Fixes run on the same wrappers that were shown, and their setters write into the
                // scheme's handles. The bool result is not checked, so a follower with no
                // candidate materials keeps its material.
                foreach (KeyValuePair<MemberSettingWithOption, List<MemberSettingWithOption>> item in inconsistentMemberSettings)
                {
                    foreach (MemberSettingWithOption settingWithOption in item.Value)
                    {
                        AutomaticFixingWithMasterSetting(item.Key, settingWithOption);
                    }
                }
            }

            return actionMode;
        }

        /// <summary>
        ///  compares the default material of a member setting with the default material of another setting
        /// </summary>
        /// <returns> the aspects in which the two materials are incompatible</returns>
        private static MaterialCompatibilityCodes CheckMaterialSettingCompatibility(MemberSettingWithOption memberSetting, MemberSettingWithOption masterSetting)
        {
            // Missing input counts as compatible and returns None instead of throwing.
            if (memberSetting == null || masterSetting == null|| memberSetting.EntityTypeMemberOption == null)
            {
                return MaterialCompatibilityCodes.None;
            }

            IWoodMaterial memberDefaultMaterial = memberSetting.DefaultMaterial;
            IWoodMaterial masterDefaultMaterial = masterSetting.DefaultMaterial;
            if (memberDefaultMaterial == null || masterDefaultMaterial == null)
            {
                return MaterialCompatibilityCodes.None;
            }

            // An aspect is compared when either option asks for it. For example, a master marked
            // Width|Grade and a member marked Species compare Width, Grade and Species.
            int comparableCodes = (int)masterSetting.EntityTypeMemberOption.MaterialCompatibilityCode |
                                  (int)memberSetting.EntityTypeMemberOption.MaterialCompatibilityCode;

            MaterialCompatibilityCodes compatibilityCodes = MaterialCompatibilityCodes.None;

            if ((comparableCodes & (int)MaterialCompatibilityCodes.Width) != 0)
            {
                float memberWidth = memberSetting.GetMemberLumberWidth();
                float masterWidth = masterSetting.GetMemberLumberWidth();
                // Widths within the general size tolerance match. For example, 3.5 against 3.56
                // with a tolerance of 0.1 differs by 0.06 and is not flagged.
                if (Math.Abs(memberWidth - masterWidth) > MaterialsGeneralSettings.Instance.SizeTolerance)
                {
                    compatibilityCodes |= MaterialCompatibilityCodes.Width;
                }
            }

            if ((comparableCodes & (int)MaterialCompatibilityCodes.Condition) != 0)
            {
                if (!memberDefaultMaterial.Condition.Equals(masterDefaultMaterial.Condition))
                {
                    compatibilityCodes |= MaterialCompatibilityCodes.Condition;
                }
            }

            if ((comparableCodes & (int)MaterialCompatibilityCodes.Treatment) != 0)
            {
                if (!memberDefaultMaterial.Treatment.Equals(masterDefaultMaterial.Treatment))
                {
                    compatibilityCodes |= MaterialCompatibilityCodes.Treatment;
                }
            }

            if ((comparableCodes & (int)MaterialCompatibilityCodes.Grade) != 0)
            {
                if (!memberDefaultMaterial.Grade.Equals(masterDefaultMaterial.Grade))
                {
                    compatibilityCodes |= MaterialCompatibilityCodes.Grade;
                }
            }

            if ((comparableCodes & (int)MaterialCompatibilityCodes.Species) != 0)
            {
                if (!memberDefaultMaterial.Species.Equals(masterDefaultMaterial.Species))
                {
                    compatibilityCodes |= MaterialCompatibilityCodes.Species;
                }
            }

            if ((comparableCodes & (int)MaterialCompatibilityCodes.Category) != 0)
            {
                if (!masterDefaultMaterial.MaterialCategoriesId.Equals(memberDefaultMaterial.MaterialCategoriesId))
                {
                    compatibilityCodes |= MaterialCompatibilityCodes.Category;
                }
            }

            if ((comparableCodes & (int)MaterialCompatibilityCodes.BaseCategory) != 0)
            {
                // Compares the categories of each material's base material, as opposed to the
                // direct categories checked just above.
                if (!memberDefaultMaterial.BaseMaterial().MaterialCategoriesId.Equals(masterDefaultMaterial.BaseMaterial().MaterialCategoriesId))
                {
                    compatibilityCodes |= MaterialCompatibilityCodes.BaseCategory;
                }
            }

            return compatibilityCodes;
        }

        /// <summary>
        /// Masks in order of preference: earlier entries require more aspects to match. A candidate
        /// passes a mask when none of the mask's aspects are flagged as differing; aspects outside
        /// the mask may still differ.
        /// </summary>
        private static readonly MaterialCompatibilityCodes[] _autoFixPreferences = new MaterialCompatibilityCodes[]
        {
            MaterialCompatibilityCodes.Width | MaterialCompatibilityCodes.Species |
            MaterialCompatibilityCodes.Grade,
            MaterialCompatibilityCodes.Width | MaterialCompatibilityCodes.Species,
            MaterialCompatibilityCodes.Width | MaterialCompatibilityCodes.Grade,
            MaterialCompatibilityCodes.Width,
            MaterialCompatibilityCodes.Grade | MaterialCompatibilityCodes.Species,
            MaterialCompatibilityCodes.Species,
            MaterialCompatibilityCodes.Grade
        };


        public static bool AutomaticFixingWithMasterSetting(MemberSettingWithOption masterSettings,
            MemberSettingWithOption memberSettings)
        {
            // With no candidate materials, nothing is tried and the member's default material is
            // left untouched.
            if (memberSettings == null || masterSettings == null
                || !memberSettings.ConsiderMaterials.Any()) //if no material configure files
            {
                return false;
            }

            IWoodMaterial fixMaterial = null;
            // The first mask that any candidate passes wins. For example, a candidate that matches
            // width and species but not grade fails the first mask and passes the second,
            // Width|Species.
            for (int i = 0; i < _autoFixPreferences.Length; i++)
            {
                MaterialCompatibilityCodes code = _autoFixPreferences[i];
                fixMaterial = GetCompatibleMaterial(memberSettings, masterSettings, code);

                if (fixMaterial != null)
                {
                    break;
                }
            }

            // Fallback when no candidate passes any mask: pick the candidate whose width is
            // closest to the master's. Ties keep the earlier candidate; for example, with a master
            // at 3.5 and candidates at 5.5 then 3.5, the differences are 2.0 and 0.0, so the
            // second is chosen.
            if (fixMaterial == null)
            {
                float masterWidth = masterSettings.GetMemberLumberWidth();
                float minDifference = float.MaxValue;
                foreach (IWoodMaterial material in memberSettings.ConsiderMaterials.OfType<IWoodMaterial>())
                {
                    // The trial assignment is needed because GetMemberLumberWidth reads the width
                    // from the current default material, and it writes through to the handle.
                    memberSettings.DefaultMaterial = material;

                    float diff = Math.Abs(memberSettings.GetMemberLumberWidth() - masterWidth);
                    if (diff < minDifference)
                    {
                        fixMaterial = material;

                        minDifference = diff;
                    }
                }
            }

            if (fixMaterial != null)
            {
                // The trial loops leave the handle on whichever candidate they tried last, so this
                // assignment sets the chosen one.
                memberSettings.DefaultMaterial = fixMaterial;
                return true;
            }
            return false;
        }

        private static IWoodMaterial GetCompatibleMaterial(MemberSettingWithOption memberSettings, MemberSettingWithOption masterSettings, MaterialCompatibilityCodes compatibleCode)
        {
            IWoodMaterial compatibleMaterial = null;
            foreach (IWoodMaterial material in memberSettings.ConsiderMaterials)
            {
                // Each trial assignment writes into the setting handle; if no candidate passes,
                // the member is left on the last one tried.
                memberSettings.DefaultMaterial = material;
                
                MaterialCompatibilityCodes currentCode = CheckMaterialSettingCompatibility(memberSettings, masterSettings);
                // An aspect that neither option marks as comparable is never flagged, so it always
                // counts as matching here.
                if ((currentCode & compatibleCode) == 0)
                {
                    compatibleMaterial = material;
                    break;
                }
            }

            return compatibleMaterial;
        }
    }
}
