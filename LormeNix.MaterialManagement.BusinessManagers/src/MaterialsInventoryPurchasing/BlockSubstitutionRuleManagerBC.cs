using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of a block's substitution rules: when a design asks for a material
    /// that the application's consider lists do not hold, the active rules of the application's
    /// substitution category are tried in order until one finds a replacement (the same material,
    /// size, grade or species in this or any list, the top of a list, adding the material to the
    /// list, or asking the user through the manual substitution prompt).
    /// </summary>
    public static class BlockSubstitutionRuleManagerBC
    {
        private static readonly Dictionary<string, Tuple<bool, ConsiderMaterial>> _replacedMap = new Dictionary<string, Tuple<bool, ConsiderMaterial>>();

        /// <summary>
        /// Once the user skips all prompts, later manual rules answer Skip without asking.
        /// </summary>
        public static bool SkipAll { get; set; }

        /// <summary>
        /// Forgets the automatic picks of the manual rule; the user's "use until exit" choices stay.
        /// </summary>
        public static void ClearManualReplacementCache()
        {
            foreach (var key in _replacedMap.Where(item => !item.Value.Item1).Select(item => item.Key).ToList())
            {
                _replacedMap.Remove(key);
            }
        }

        public static SubstitutionResultsEnum FindReplacement(IApplicationCategory application, ref IConsiderList materialList, ref IMaterial material, float length, Usage usage,
            bool showSkipAndCancelButtons, IConfigurationBlock block, IMaterialSubstitutionInquiry substitutionInquiry, string nullMaterialName, string nullMaterialListName)
        {
            return FindReplacement(application, ref materialList, ref material, length, usage, showSkipAndCancelButtons, block, 0.0f, substitutionInquiry, false, nullMaterialName, nullMaterialListName);
        }

        public static SubstitutionResultsEnum FindReplacement(IApplicationCategory application, ref IConsiderList materialList, ref IMaterial material, float length, Usage usage,
            bool showSkipAndCancelButtons, IConfigurationBlock block, IMaterialSubstitutionInquiry substitutionInquiry, bool suppressPromptOnManualSubstitution, string nullMaterialName, string nullMaterialListName)
        {
            return FindReplacement(application, ref materialList, ref material, length, usage, showSkipAndCancelButtons, block, 0.0f, substitutionInquiry, suppressPromptOnManualSubstitution, nullMaterialName, nullMaterialListName);
        }

        /// <summary>
        /// Finds a replacement for the material. Substituted (with the material and list replaced)
        /// when a rule found one, UseOriginal when the given list of the application already holds
        /// it, NoReplace when nothing applies, or the prompt's Skip or Cancel.
        /// </summary>
        public static SubstitutionResultsEnum FindReplacement(IApplicationCategory application, ref IConsiderList materialList, ref IMaterial material, float length, Usage usage,
            bool showSkipAndCancelButtons, IConfigurationBlock block, float cost, IMaterialSubstitutionInquiry substitutionInquiry, bool suppressPromptOnManualSubstitution,
            string nullMaterialName, string nullMaterialListName)
        {
            if (application == null && materialList == null)
                return SubstitutionResultsEnum.NoReplace;
            if (block == null)
                throw new ArgumentNullException("block");

            var appCat = (application as ApplicationCategory)
                ?? ApplicationCategoryManagerBC.Get(application != null ? application.Id : ((ConsiderList)materialList).ApplicationCategoryId);
            if (appCat == null)
                return SubstitutionResultsEnum.NoReplace;

            var candidateLists = DataModel.Instance.ConsiderListCache.GetByApplicationCategory(block.Id, appCat.Id)
                .Where(m => m.IsValid).Select(m => m.Entity).Where(list => list.Materials.Any()).ToList();
            if (candidateLists.Count == 0)
                return SubstitutionResultsEnum.NoReplace;

            Guid listId = materialList == null ? Guid.Empty : materialList.Id;
            var currentList = candidateLists.FirstOrDefault(list => list.Id == listId);
            bool isApplicable = currentList != null;
            if (material != null && isApplicable && Contains(currentList, material))
                return SubstitutionResultsEnum.UseOriginal;

            IConsiderList defaultList = null;
            if (!isApplicable)
            {
                defaultList = materialList;
                currentList = candidateLists.FirstOrDefault(list => list.IsDefault) ?? candidateLists[0];
            }

            var blockCategory = DataModel.Instance.BlockSubstitutionCategoryCache.GetByParent(block.Id)
                .Where(m => m.IsValid).Select(m => m.Entity)
                .FirstOrDefault(category => appCat.SubstitutionCategoriesId.HasValue && category.SubstitutionCategoriesId == appCat.SubstitutionCategoriesId.Value);
            if (blockCategory == null)
                return SubstitutionResultsEnum.NoReplace;

            var rules = DataModel.Instance.BlockSubstitutionRuleCache.GetByParent(blockCategory)
                .Where(m => m.IsValid).Select(m => m.Entity)
                .Where(rule => rule.IsActive && rule.SubstitutionRule != null)
                .OrderBy(rule => rule.Order)
                .ToList();

            foreach (var rule in rules)
            {
                IConsiderList foundList = currentList;
                IMaterial found = null;
                SubstitutionResultsEnum result = SubstitutionResultsEnum.NoReplace;
                switch (rule.SubstitutionRule.SubstitutionScheme)
                {
                    case SubstitutionScheme.ManualPromptForSubstitutionsAsNeeded:
                        foundList = isApplicable ? currentList : defaultList;
                        found = material;
                        result = Manual(candidateLists, ref foundList, ref found, showSkipAndCancelButtons, block, substitutionInquiry, suppressPromptOnManualSubstitution, nullMaterialName, nullMaterialListName, appCat);
                        break;
                    case SubstitutionScheme.SameMaterialAnyConsiderList:
                        var wanted = material;
                        var holding = wanted == null ? null : candidateLists.FirstOrDefault(list => Contains(list, wanted));
                        if (holding != null)
                        {
                            foundList = holding;
                            found = material;
                        }
                        break;
                    case SubstitutionScheme.SameGradeSizeAndConsiderList:
                        found = FindSame(new[] { currentList }, material, "Grade", out foundList);
                        break;
                    case SubstitutionScheme.SameGradeSizeAnyConsiderList:
                        found = FindSame(candidateLists, material, "Grade", out foundList);
                        break;
                    case SubstitutionScheme.SameSpeciesSizeAndConsiderList:
                        found = FindSame(new[] { currentList }, material, "Species", out foundList);
                        break;
                    case SubstitutionScheme.SameSpeciesSizeAndAnyConsiderList:
                        found = FindSame(candidateLists, material, "Species", out foundList);
                        break;
                    case SubstitutionScheme.SameSizeAndConsiderList:
                        found = FindSame(new[] { currentList }, material, null, out foundList);
                        break;
                    case SubstitutionScheme.SameSizeAnyConsiderList:
                        found = FindSame(candidateLists, material, null, out foundList);
                        break;
                    case SubstitutionScheme.TopOfStackSameConsiderList:
                        found = currentList.Materials.FirstOrDefault();
                        break;
                    case SubstitutionScheme.TopOfStackAnyConsiderList:
                        var top = candidateLists.FirstOrDefault(list => list.Materials.Any());
                        if (top != null)
                        {
                            foundList = top;
                            found = top.Materials.First();
                        }
                        break;
                    case SubstitutionScheme.PermanentlyAddMaterialToSameConsiderList:
                    case SubstitutionScheme.TemporarilyAddMaterialToSameConsiderList:
                        if (material != null)
                        {
                            if (!Contains(currentList, material))
                            {
                                var added = ConsiderListManagerBC.CreateEntityByParent(currentList, material, currentList.ConsiderMaterialsCollection.Count);
                                currentList.ConsiderMaterialsCollection.Add(added);
                                if (rule.SubstitutionRule.SubstitutionScheme == SubstitutionScheme.PermanentlyAddMaterialToSameConsiderList)
                                    ConsiderListManagerBC.Update(currentList);
                            }
                            found = material;
                        }
                        break;
                }

                if (result == SubstitutionResultsEnum.NoReplace && found != null)
                    result = SubstitutionResultsEnum.SubstitutionPerformed;
                if (result != SubstitutionResultsEnum.NoReplace)
                {
                    if (result == SubstitutionResultsEnum.SubstitutionPerformed)
                    {
                        materialList = foundList;
                        material = found;
                    }
                    return result;
                }
            }
            return SubstitutionResultsEnum.NoReplace;
        }

        /// <summary>
        /// The manual rule: a choice remembered for the material, list and block is used again;
        /// otherwise the user is asked, unless prompting is suppressed, when the first material
        /// of the list of the same size (and grade) is taken.
        /// </summary>
        private static SubstitutionResultsEnum Manual(IList<ConsiderList> candidateLists, ref IConsiderList materialList, ref IMaterial material, bool showSkipAndCancelButtons,
            IConfigurationBlock block, IMaterialSubstitutionInquiry substitutionInquiry, bool suppressPrompt, string nullMaterialName, string nullMaterialListName, ApplicationCategory appCat)
        {
            string materialKey = material != null ? material.Id.ToString() : nullMaterialName;
            string listKey = materialList != null ? materialList.Id.ToString() : nullMaterialListName + "@" + appCat.Id;
            string key = materialKey + "@" + listKey + "@" + block.Id;

            Tuple<bool, ConsiderMaterial> remembered;
            if (_replacedMap.TryGetValue(key, out remembered))
            {
                material = remembered.Item2.Material;
                var listId = remembered.Item2.ConsiderListsId;
                materialList = candidateLists.FirstOrDefault(list => list.Id == listId);
                return SubstitutionResultsEnum.SubstitutionPerformed;
            }

            if (substitutionInquiry != null && !suppressPrompt)
            {
                if (SkipAll)
                    return SubstitutionResultsEnum.SubstitutionSkipped;
                substitutionInquiry.PerformInquiry(material, materialList, candidateLists.Cast<IConsiderList>(), showSkipAndCancelButtons, nullMaterialName, nullMaterialListName, appCat.Name);
                var answer = substitutionInquiry.Result;
                if (answer == SubstitutionResultsEnum.Replace || answer == SubstitutionResultsEnum.Replace)
                {
                    var selected = substitutionInquiry.SelectedConsiderMaterialLegacy;
                    if (selected == null)
                        return SubstitutionResultsEnum.NoReplace;
                    material = selected.Material;
                    var listId = selected.ConsiderListsId;
                    materialList = candidateLists.FirstOrDefault(list => list.Id == listId);
                    if (substitutionInquiry.UseUntilExit)
                        _replacedMap[key] = Tuple.Create(true, selected);
                    return SubstitutionResultsEnum.SubstitutionPerformed;
                }
                if (answer == SubstitutionResultsEnum.SubstitutionSkippedForAll)
                {
                    SkipAll = true;
                    return SubstitutionResultsEnum.SubstitutionSkipped;
                }
                return answer == SubstitutionResultsEnum.SubstitutionSkipped || answer == SubstitutionResultsEnum.SubstitutionCancelled ? answer : SubstitutionResultsEnum.NoReplace;
            }

            if (suppressPrompt && material != null)
            {
                Guid givenListId = materialList == null ? Guid.Empty : materialList.Id;
                var list = candidateLists.FirstOrDefault(l => l.Id == givenListId) ?? candidateLists.FirstOrDefault(l => l.IsDefault);
                if (list == null)
                    return SubstitutionResultsEnum.NoReplace;
                IConsiderList foundList;
                var single = new List<ConsiderList> { list };
                var similar = FindSame(single, material, "Grade", out foundList) ?? FindSame(single, material, null, out foundList) ?? list.Materials.FirstOrDefault();
                if (similar == null)
                    return SubstitutionResultsEnum.NoReplace;
                var pick = list.ConsiderMaterialsCollection.FirstOrDefault(cm => cm.Material != null && cm.Material.Id == similar.Id);
                if (pick != null)
                    _replacedMap[key] = Tuple.Create(false, pick);
                material = similar;
                materialList = list;
                return SubstitutionResultsEnum.SubstitutionPerformed;
            }
            return SubstitutionResultsEnum.NoReplace;
        }

        /// <summary>
        /// The first listed material of the same width and depth (and, when named, the same grade
        /// or species) as the material.
        /// </summary>
        private static IMaterial FindSame(IEnumerable<ConsiderList> lists, IMaterial material, string attribute, out IConsiderList foundList)
        {
            foundList = null;
            if (material == null)
                return null;
            foreach (var list in lists)
            {
                foreach (var candidate in list.Materials)
                {
                    if (SameValue(candidate, material, "Width") && SameValue(candidate, material, "Depth") && (attribute == null || SameValue(candidate, material, attribute)))
                    {
                        foundList = list;
                        return candidate;
                    }
                }
            }
            return null;
        }

        private static bool SameValue(IMaterial a, IMaterial b, string propertyName)
        {
            PropertyInfo pa = a.GetType().GetProperty(propertyName);
            PropertyInfo pb = b.GetType().GetProperty(propertyName);
            if (pa == null || pb == null)
                return false;
            object va = pa.GetValue(a, null);
            object vb = pb.GetValue(b, null);
            if (va is float && vb is float)
                return Math.Abs((float)va - (float)vb) <= ConstantTable.SizeTolerance;
            return Equals(va, vb);
        }

        private static bool Contains(ConsiderList list, IMaterial material)
        {
            return list.Materials.Any(m => m != null && m.Id == material.Id);
        }
    }
}
