/*
 * Picks a replacement for a material that is not in any usable consider list of a block, by trying
 * the active substitution orders of the matching substitution group, each through its own scheme,
 * until one gives a result other than NoReplace. The FindReplacement overloads all funnel into one
 * worker. That worker narrows the block's lists to the candidates for the application category,
 * then hands each scheme to a helper that either filters consider materials by size, grade or
 * species (optionally checking stock against current cost data) or inserts the material into a
 * list. Manual choices are cached in a static map keyed by material, list and block, and a static
 * skip-all flag stops later prompts; ClearManualReplacementCache drops the one-time entries and
 * keeps the permanent ones. A second group of methods does the same size and grade matching for
 * business-entity materials and consider lists.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.API.BusinessLogic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Truss;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SubstitutionScheme = LormeNix.Materials.Model.SubstitutionScheme;
using Fixity = LormeNix.Materials.Common.Truss.Fixity;

namespace LormeNix.Materials.API.Substitution
{
    /// <summary>
    /// Contains some helper methods for substitution groups
    /// </summary>
    public static class SubstitutionsHelper
    {
        #region Replacement Process
        /// <summary>
        /// Key: material @ consider list @ block, Value: true as permanent replacement and false as one time replacement, with the selected consider material
        /// </summary>
        private static Dictionary<string, Tuple<bool, ConsiderMaterialHandle>> _replacedMap = new Dictionary<string, Tuple<bool, ConsiderMaterialHandle>>();

        /// <summary>
        /// Variable for entire skip
        /// </summary>
        private static bool _skipAll = false;
        /// <summary>
        /// Wrapper function. Find a suitable replacement by checking all substitution rules.
        /// </summary>
        /// <param name="application">LumberLength or plywood thickness that highest priority material list in the ConsiderListCollection will hold.</param>
        /// <param name="materialList">Null if it is original one.</param>
        /// <param name="material">The material to inspect.</param>
        /// <param name="length">The length to match.</param>
        /// <param name="usage">The usage to match.</param>
        /// <param name="showSkipAndCancelButtons">Whether or not show Skip and Cancel buttons in replace when inquiry.</param>
        /// <param name="block">Block</param>
        /// <param name="substitutionInquiry">Substitution information hodler class.</param>
        /// <param name="nullMaterialName"></param>
        /// <param name="nullMaterialListName"></param>
        /// <returns>Whether a suitable replace could be found or not.</returns>
        public static SubstitutionResultsEnum FindReplacement(ApplicationCategoryHandle application,
            ref ConsiderGroupHandle materialList,
            ref MaterialHandle material,
            float length,
            Usage usage,
            bool showSkipAndCancelButtons,
            BlockHandle block,
            IMaterialSubstitutionInquiry substitutionInquiry,
            string nullMaterialName,
            string nullMaterialListName)
        {
            // Passes false for suppressPromptOnManualSubstitution, so a manual scheme may prompt
            // the user whenever an inquiry object is supplied.
            return FindReplacement(application, ref materialList, ref material, length, usage, showSkipAndCancelButtons, block, substitutionInquiry, false, nullMaterialName, nullMaterialListName);
        }

        /// <summary>
        /// Wrapper function. Find a suitable replacement by checking all substitution rules.
        /// </summary>
        /// <param name="application">Lumber Length or plywood thickness that highest priority material list in the ConsiderListCollection will hold.</param>
        /// <param name="materialList">Null if it is original one.</param>
        /// <param name="material">The material to inspect.</param>
        /// <param name="length">The length to match.</param>
        /// <param name="usage">The usage to match.</param>
        /// <param name="showSkipAndCancelButtons">Whether or not show Skip and Cancel buttons in replace when inquiry.</param>
        /// <param name="block">Block</param>
        /// <param name="substitutionInquiry">Substitution information holder class.</param>
        /// <param name="suppressPromptOnManualSubstitution">Suppress prompting user when manual substition occurs.</param>
        /// <param name="nullMaterialName"></param>
        /// <param name="nullMaterialListName"></param>
        /// <returns>Whether a suitable replace could be found or not.</returns>
        public static SubstitutionResultsEnum FindReplacement(ApplicationCategoryHandle application,
            ref ConsiderGroupHandle materialList,
            ref MaterialHandle material,
            float length,
            Usage usage,
            bool showSkipAndCancelButtons,
            BlockHandle block,
            IMaterialSubstitutionInquiry substitutionInquiry,
            bool suppressPromptOnManualSubstitution,
            string nullMaterialName,
            string nullMaterialListName)
        {
            // Passes a cost of zero, so the cost > 0 condition inside AddToConsiderList is never
            // met on this path.
            return FindReplacement(application, ref materialList, ref material, length, usage, showSkipAndCancelButtons,
                block, 0.0f, substitutionInquiry, suppressPromptOnManualSubstitution, nullMaterialName, nullMaterialListName);
        }

        /// <summary>
        /// Find a suitable replacement by checking all substitution rules.
        /// </summary>
        /// <param name="application">Lumber length or plywood thickness that highest priority material list in the ConsiderGroupCollection will hold.</param>
        /// <param name="materialList">Null if it is original one.</param>
        /// <param name="material">The material to inspect.</param>
        /// <param name="length">The length to match.</param>
        /// <param name="usage">The usage to match.</param>
        /// <param name="showSkipAndCancelButtons">Whether or not show Skip and Cancel buttons in replace when inquiry.</param>
        /// <param name="block">Block</param>
        /// <param name="cost"></param>
        /// <param name="substitutionInquiry">Substitution information holder class.</param>
        /// <param name="suppressPromptOnManualSubstitution">Suppress prompting user when manual substition occurs.</param>
        /// <param name="nullMaterialName"></param>
        /// <param name="nullMaterialListName"></param>
        /// <returns>Whether a suitable replace could be found or not.</returns>
        public static SubstitutionResultsEnum FindReplacement(ApplicationCategoryHandle application,
            ref ConsiderGroupHandle materialList,
            ref MaterialHandle material,
            float length,
            Usage usage,
            bool showSkipAndCancelButtons,
            BlockHandle block,
            float cost,
            IMaterialSubstitutionInquiry substitutionInquiry,
            bool suppressPromptOnManualSubstitution,
            string nullMaterialName,
            string nullMaterialListName)
        {
            // Starts as NoReplace and stays so when no active order produces anything, which is
            // also the value that lets the order loop move on.
            SubstitutionResultsEnum result = SubstitutionResultsEnum.NoReplace;
            // if neither an application nor a material list is given, stop here.
            if (application == null && materialList == null) { return result; }
            // Get the application from the given consider list.
            if (application == null) { application = MaterialApi.MaterialLists.GetApplicationCategory(materialList.ApplicationCategoryID); }
            // Copied to a local so the lambda below captures a plain Guid rather than the
            // reassigned parameter.
            Guid appCatId = application.Id;

            // If no non-empty consider list belongs to the application, stop here.
            IEnumerable<ConsiderGroupHandle> candidateLists = block.ConsiderGroupCollection.Where(cl => cl.ApplicationCategoryID == appCatId && cl.MaterialList.Any());
            // candidateLists is a deferred LINQ query, so every Any, FirstOrDefault, ElementAt or
            // foreach over it re-reads block.ConsiderGroupCollection; lists with no materials are
            // never candidates.
            if (!candidateLists.Any()) { return SubstitutionResultsEnum.NoReplace; }

            // A null given list is turned into a Guid so the Any test below needs no null check; a
            // null list therefore normally makes isApplicable false.
            Guid materialListId = materialList == null ? Guid.Empty : materialList.Id;
            // isApplicable means the caller's list is itself a candidate; it decides whether the
            // fallback list is swapped in and which list the manual and add schemes work on.
            bool isApplicable = candidateLists.Any(cl => cl.Id == materialListId);
            // If the material is in a candidate materialList, stop here.
            if (material != null && isApplicable && materialList != null && materialList.MaterialList.Contains(material.Id))
            {
                // Nothing needs replacing; both ref arguments are returned as given.
                return SubstitutionResultsEnum.UseOriginal;
            }

            // if the given list is not a candidate, keep it and fall back to the default candidate list.
            ConsiderGroupHandle defaultList = null;
            // Example: the caller passes a list of another category, or null; defaultList keeps
            // that list and materialList becomes the first candidate flagged IsDefault, or the
            // first candidate when none is flagged.
            if (!isApplicable)
            {
                // defaultList holds the caller's list, possibly null, so the manual scheme keys
                // its cache and its prompt by what the caller actually passed.
                defaultList = materialList;
                materialList = candidateLists.FirstOrDefault(ml => ml.IsDefault);
                // ElementAt(0) cannot run on an empty sequence here because the Any check above
                // already returned on no candidates.
                if (materialList == null) { materialList = candidateLists.ElementAt(0); }
            }

            // Three property sets for ConsiderMaterialFiltering: width and depth; grade plus width
            // and depth; species plus width and depth. They stay null for a null material, and
            // every property-based scheme below then skips.
            PropertyInfo[] strictFilteringProps = null;
            PropertyInfo[] middleFilteringProps = null;
            PropertyInfo[] relaxFilteringProps = null;
            if (material != null)
            {
                // Properties are looked up on the runtime type; GetProperty returns null for a
                // missing name, and ConsiderMaterialFiltering then rejects every material for any
                // set holding that null.
                Type type = material.GetType();
                strictFilteringProps = new PropertyInfo[] { type.GetProperty("Width"), type.GetProperty("Depth") };
                // Indexes 0 and 1 reuse the Width and Depth lookups, so all three sets compare
                // size and differ only in the extra grade or species property.
                middleFilteringProps = new PropertyInfo[] { type.GetProperty("Grade"), strictFilteringProps[0], strictFilteringProps[1] };
                relaxFilteringProps = new PropertyInfo[] { type.GetProperty("Species"), strictFilteringProps[0], strictFilteringProps[1] };
            }

            // The group comes from the block selected on the MaterialApi instance, not from the
            // block parameter, and is matched on the application's substitution category.
            SubstitutionGroupHandle substitutionGroup = MaterialApi.Instance.DataHandle.SelectedBlockHandle.SubstitutionGroupCollection.FirstOrDefault(sub => sub.Category.Id == application.SubstitutionCategoryId);

            // no substitution group associated
            if (substitutionGroup == null)
            {
                // Without any group, a material already held by the fallback list counts as fully
                // substituted; the isApplicable case with the material present already returned
                // UseOriginal.
                if (material != null && !isApplicable && materialList.MaterialList.Contains(material.Id))
                {
                    return SubstitutionResultsEnum.ConsiderListContainsFullySubstitutedMaterial;
                }
                // A copy is passed by ref so materialList is only overwritten when the temporary
                // add succeeds.
                ConsiderGroupHandle noSubDefaultList = materialList;
                if (AddToConsiderList(candidateLists, ref noSubDefaultList, material, length, usage, block, cost, false))
                {
                    materialList = noSubDefaultList;
                    result = SubstitutionResultsEnum.ConsiderListContainsFullySubstitutedMaterial;
                }
                return result;
            }

            // Orders are tried in collection order; the first active order whose scheme yields
            // anything other than NoReplace ends the search and writes back its list and material.
            foreach (SubstitutionOrderHandle subOrder in substitutionGroup.SubstitutionOrderCollection)
            {
                if (subOrder.IsActive)
                {
                    // Fresh copies for each order keep a failed scheme's changes from leaking into
                    // the next one; only the winning order's copies reach the ref parameters.
                    ConsiderGroupHandle givenConsiderList = materialList;
                    MaterialHandle givenMaterial = material;
                    // The rule Id is mapped to a scheme value, and each scheme case is one
                    // strategy; property-based cases use materialList, which may already be the
                    // fallback candidate.
                    switch ((SubstitutionScheme)LormeNix.MaterialManagement.BusinessEntities.SubstitutionRule.GetSubstitutionScheme(subOrder.Rule.Id))
                    {
                        case SubstitutionScheme.ManualPromptForSubstitutionsAsNeeded:
                            // When the caller's list was not a candidate, Manual works on
                            // defaultList, the caller's own list, and whatever list Manual leaves
                            // there becomes the written-back list.
                            if (!isApplicable)
                            {
                                result = SubstitutionsHelper.Manual(candidateLists, ref defaultList, ref givenMaterial, length,
                                    usage, showSkipAndCancelButtons, block, substitutionInquiry, suppressPromptOnManualSubstitution, nullMaterialName, nullMaterialListName, application);
                                givenConsiderList = defaultList;
                            }
                            else
                            {
                                result = SubstitutionsHelper.Manual(candidateLists, ref givenConsiderList, ref givenMaterial, length,
                                    usage, showSkipAndCancelButtons, block, substitutionInquiry, suppressPromptOnManualSubstitution, nullMaterialName, nullMaterialListName, application);
                            }
                            break;
                        case SubstitutionScheme.SameMaterialAnyConsiderList:
                            // Only the list can change: the material stays the same and is looked
                            // for in each candidate list, so a hit reports which list holds it.
                            if (SameMaterialAnyConsiderList(candidateLists, ref givenConsiderList, givenMaterial, length, usage, block, substitutionGroup.IsCheckStock))
                            {
                                result = SubstitutionResultsEnum.Replace;
                            }
                            break;
                        case SubstitutionScheme.SameGradeSizeAndConsiderList:
                            // The "And" variants search only materialList and leave
                            // givenConsiderList unchanged; givenMaterial receives the match, or
                            // null when there is none.
                            if (middleFilteringProps != null && SubstitutionsHelper.AndConsiderList(materialList, material, out givenMaterial, length, usage, block, middleFilteringProps, substitutionGroup.IsCheckStock))
                            {
                                result = SubstitutionResultsEnum.Replace;
                            }
                            break;
                        case SubstitutionScheme.SameGradeSizeAnyConsiderList:
                            // The "Any" variants scan the candidates in order and also switch
                            // givenConsiderList to the list that held the match.
                            if (middleFilteringProps != null && SubstitutionsHelper.AnyConsiderList(candidateLists, ref givenConsiderList, material, out givenMaterial, length, usage, block, middleFilteringProps, substitutionGroup.IsCheckStock))
                            {
                                result = SubstitutionResultsEnum.Replace;
                            }
                            break;
                        case SubstitutionScheme.SameSpeciesSizeAndConsiderList:
                            // Same pattern as the grade cases, using the species-and-size property
                            // set.
                            if (relaxFilteringProps != null && SubstitutionsHelper.AndConsiderList(materialList, material, out givenMaterial, length, usage, block, relaxFilteringProps, substitutionGroup.IsCheckStock))
                            {
                                result = SubstitutionResultsEnum.Replace;
                            }
                            break;
                        case SubstitutionScheme.SameSpeciesSizeAndAnyConsiderList:
                            if (relaxFilteringProps != null && SubstitutionsHelper.AnyConsiderList(candidateLists, ref givenConsiderList, material, out givenMaterial, length, usage, block, relaxFilteringProps, substitutionGroup.IsCheckStock))
                            {
                                result = SubstitutionResultsEnum.Replace;
                            }
                            break;
                        case SubstitutionScheme.SameSizeAndConsiderList:
                            // Same pattern again with width and depth only, the widest of the
                            // three filters.
                            if (strictFilteringProps != null && SubstitutionsHelper.AndConsiderList(materialList, material, out givenMaterial, length, usage, block, strictFilteringProps, substitutionGroup.IsCheckStock))
                            {
                                result = SubstitutionResultsEnum.Replace;
                            }
                            break;
                        case SubstitutionScheme.SameSizeAnyConsiderList:
                            if (strictFilteringProps != null && SubstitutionsHelper.AnyConsiderList(candidateLists, ref givenConsiderList, material, out givenMaterial, length, usage, block, strictFilteringProps, substitutionGroup.IsCheckStock))
                            {
                                result = SubstitutionResultsEnum.Replace;
                            }
                            break;
                        case SubstitutionScheme.TemporarilyAddMaterialToSameConsiderList:
                            // Both add schemes need a material; a null material leaves result at
                            // NoReplace and the loop moves on.
                            if (givenMaterial != null)
                            {
                                // When the caller's list was replaced by the fallback and the
                                // fallback already holds the material, no insert is made and the
                                // material counts as found.
                                if (!isApplicable && givenConsiderList.MaterialList.Contains(givenMaterial.Id))
                                {
                                    result = SubstitutionResultsEnum.ConsiderListContainsFullySubstitutedMaterial;
                                }
                                else if (SubstitutionsHelper.AddToConsiderList(candidateLists, ref givenConsiderList, material, length, usage, block, cost, false))
                                {
                                    // The temporary add reports
                                    // ConsiderListContainsFullySubstitutedMaterial, whereas the
                                    // permanent add below reports Replace for the same outcomes.
                                    result = SubstitutionResultsEnum.ConsiderListContainsFullySubstitutedMaterial;
                                }
                            }
                            break;
                        case SubstitutionScheme.PermanentlyAddMaterialToSameConsiderList:
                            if (givenMaterial != null)
                            {
                                if (!isApplicable && givenConsiderList.MaterialList.Contains(givenMaterial.Id))
                                {
                                    // The material is already in the fallback list, so it is
                                    // reported as a replacement without a permanent insert.
                                    result = SubstitutionResultsEnum.Replace;
                                }
                                else if (SubstitutionsHelper.AddToConsiderList(candidateLists, ref givenConsiderList, material, length, usage, block, cost, true))
                                {
                                    // A permanent insert also marks the material in the block's
                                    // inventory inside AddToConsiderList.
                                    result = SubstitutionResultsEnum.Replace;
                                }
                            }
                            break;
                        case SubstitutionScheme.TopOfStackSameConsiderList:
                            // Ignores the given material and takes the first material of
                            // materialList that passes the stock test, in list order.
                            if (SubstitutionsHelper.TopStackSameConsiderList(materialList, out givenMaterial, length, usage, block, substitutionGroup.IsCheckStock))
                            {
                                result = SubstitutionResultsEnum.Replace;
                            }
                            break;
                        case SubstitutionScheme.TopOfStackAnyConsiderList:
                            // The first candidate list, in order, that has any qualifying material
                            // wins, and its first qualifying material becomes the replacement.
                            if (SubstitutionsHelper.TopStackAnyConsiderList(candidateLists, ref givenConsiderList, material, out givenMaterial, length, usage, block, substitutionGroup.IsCheckStock))
                            {
                                result = SubstitutionResultsEnum.Replace;
                            }
                            break;
                        // Unrecognised schemes leave result at NoReplace, so the next order is
                        // tried.
                        default:
                            break;
                    }
                    // if no sustitution is found, go on to next sustitution order. otherwise stop here and return values.
                    if (result != SubstitutionResultsEnum.NoReplace)
                    {
                        // Results from Manual such as SubstitutionSkipped or a cancel value also
                        // end the loop here, because any value other than NoReplace does.
                        materialList = givenConsiderList;
                        material = givenMaterial;
                        return result;
                    }
                }
            }
            // Reached when every active order gave NoReplace or the group has no active orders.
            return result;
        }

        /// <summary>
        /// finds manually set substitution in the consider list. materialList and material can be changed.
        /// </summary>
        /// <param name="candidateLists"></param>
        /// <param name="materialList"></param>
        /// <param name="material"></param>
        /// <param name="length"></param>
        /// <param name="usage"></param>
        /// <param name="showSkipAndCancelButtons"></param>
        /// <param name="block"></param>
        /// <param name="substitutionInquiry"></param>
        /// <param name="suppressPromptOnManualSubstitution"></param>
        /// <param name="nullMaterialName"></param>
        /// <param name="nullMaterialListName"></param>
        /// <param name="appCat"></param>
        /// <returns></returns>
        private static SubstitutionResultsEnum Manual(IEnumerable<ConsiderGroupHandle> candidateLists,
            ref ConsiderGroupHandle materialList,
            ref MaterialHandle material,
            float length,
            Usage usage,
            bool showSkipAndCancelButtons,
            BlockHandle block,
            IMaterialSubstitutionInquiry substitutionInquiry,
            bool suppressPromptOnManualSubstitution,
            string nullMaterialName,
            string nullMaterialListName,
            ApplicationCategoryHandle appCat)
        {
            // Builds the cache key from material, list and block. Example: material Id M, list Id
            // L, block Id B gives "M@L@B"; with no list it becomes "M@" plus the list display
            // name, "@", the category Id, "@B".
            string key = null;
            if (materialList == null && string.IsNullOrEmpty(nullMaterialListName))
            {
                // The fallback display names feed both the cache key and the prompt, so two null
                // lists in different categories still get separate keys.
                nullMaterialListName = Resource.ConsiderList_Unknown;
            }
            if (material == null && string.IsNullOrEmpty(nullMaterialName))
            {
                nullMaterialName = Resource.None;
            }
            string materialKey = (material != null) ? material.Id.ToString() : nullMaterialName;
            string considerListKey = (materialList != null) ? materialList.Id.ToString() : nullMaterialListName + "@" + appCat.Id.ToString();
            key = materialKey + "@" + considerListKey + "@" + block.Id.ToString();

            Tuple<bool, ConsiderMaterialHandle> selection;
            // A cached choice, permanent or one-time, is reused without prompting; its list is
            // looked up again among the current candidates and becomes null if that list is no
            // longer one.
            if (_replacedMap.TryGetValue(key, out selection))
            {
                ConsiderMaterialHandle previousSelection = selection.Item2;
                material = previousSelection.Material;
                materialList = candidateLists.FirstOrDefault(cl => cl.Id == previousSelection.ConsiderListId);
                return SubstitutionResultsEnum.Replace;
            }
            
            // Prompting needs an inquiry object and no suppression; with suppression the automatic
            // choice below is used instead.
            bool isUsingSubstitutionPrompt = substitutionInquiry != null && !suppressPromptOnManualSubstitution;
            if (isUsingSubstitutionPrompt)
            {
                // After a skip-for-all answer, every later prompt in this class returns
                // SubstitutionSkipped at once; no method in this class sets the flag back to
                // false.
                if (_skipAll)
                {
                    return SubstitutionResultsEnum.SubstitutionSkipped;
                }
                else
                {
                    // The prompt receives the original material and list, all candidate lists, the
                    // fallback display names and the category name, and fills Result and the
                    // selection.
                    substitutionInquiry.PerformInquiry(material, materialList, candidateLists, showSkipAndCancelButtons, nullMaterialName, nullMaterialListName, appCat.Name);
                    if (substitutionInquiry.Result == SubstitutionResultsEnum.Replace)
                    {
                        // get a substituted material and a new consider list
                        ConsiderMaterialHandle selectedConsiderMaterial = substitutionInquiry.SelectedConsiderMaterial;
                        // If Replace is chosen with no selected material, Replace is still
                        // returned and the ref arguments keep their values.
                        if (selectedConsiderMaterial != null)
                        {
                            material = selectedConsiderMaterial.Material;
                            materialList = candidateLists.FirstOrDefault(cl => cl.Id == selectedConsiderMaterial.ConsiderListId);

                            // Only "use until exit" choices are cached, as permanent entries that
                            // survive ClearManualReplacementCache. The lookup above returns on any
                            // existing key, so Add only sees new keys.
                            if (substitutionInquiry.UseUntilExit && key != null)
                            {
                                _replacedMap.Add(key, Tuple.Create(true, selectedConsiderMaterial));
                            }
                        }
                    }
                    else if (substitutionInquiry.Result == SubstitutionResultsEnum.SubstitutionSkippedForAll)
                    {
                        // The flag is set before returning, so the current prompt and every later
                        // one report SubstitutionSkipped rather than the for-all value.
                        _skipAll = true;
                        return SubstitutionResultsEnum.SubstitutionSkipped;
                    }
                    // Any other answer, such as a plain skip or a cancel, goes straight to the
                    // caller and, unless it is NoReplace, ends FindReplacement's order loop.
                    return substitutionInquiry.Result;
                }
            }
            else if (suppressPromptOnManualSubstitution)
            {
                // With suppression the choice is made automatically and stored as a one-time cache
                // entry.
                return PerformManualSubstitutions(candidateLists, key, ref materialList, ref material);
            }
            // No inquiry and no suppression: the manual scheme yields nothing and the next order
            // is tried.
            return SubstitutionResultsEnum.NoReplace;
        }

        /// <summary>
        /// Chooses without asking. The list is the caller's list if it is a candidate, otherwise
        /// the candidate flagged IsDefault; unlike FindReplacement it does not fall back to the
        /// first candidate, so no default means NoReplace.
        /// </summary>
        private static SubstitutionResultsEnum PerformManualSubstitutions(IEnumerable<ConsiderGroupHandle> candidateLists,
            string key,
            ref ConsiderGroupHandle materialList,
            ref MaterialHandle material)
        {
            ConsiderGroupHandle currentList = null;
            if (materialList != null)
            {
                ConsiderGroupHandle givenConsiderList = materialList;
                // The list is copied to a local because ref parameters cannot be captured by a
                // lambda.
                currentList = candidateLists.FirstOrDefault(cl => cl.Id == givenConsiderList.Id);
            }
            if (currentList == null)
            {
                currentList = candidateLists.FirstOrDefault(cl => cl.IsDefault);
            }

            if (currentList == null)
            {
                return SubstitutionResultsEnum.NoReplace;
            }

            var considerMaterialCollection = new ConsiderMaterialCollection(MaterialApi.Instance.DataHandle, currentList);
            // The material is wrapped as a consider material of currentList so
            // GetSimilarSizeMaterial can compare it with that list's entries.
            var considerMaterial = material != null ? material.CreateConsiderMaterial(currentList.Id,
                MaterialApi.Instance.DataHandle) : null;

            // Uses the same-size-and-grade, then same-size, then first-entry order of
            // GetSimilarSizeMaterial; a null material simply takes the list's first consider
            // material.
            ConsiderMaterialHandle similarMaterial = considerMaterial != null
                ? GetSimilarSizeMaterial(considerMaterial, considerMaterialCollection.ConsiderMaterials.ToList())
                : considerMaterialCollection.ConsiderMaterials.FirstOrDefault();

            if (similarMaterial != null)
            {
                material = similarMaterial.Material;
                materialList = candidateLists.FirstOrDefault(cl => cl.Id == similarMaterial.ConsiderListId);
                if (key != null)
                {
                    // Stored as a one-time entry (Item1 false), which ClearManualReplacementCache
                    // removes; until then Manual returns this same choice for the key.
                    _replacedMap.Add(key, Tuple.Create(false, similarMaterial));
                }
                return SubstitutionResultsEnum.Replace;
            }
            else
            {
                return SubstitutionResultsEnum.NoReplace;
            }
        }

        /// <summary>
        /// Finds the first candidate list that contains the material itself and, when stock is
        /// checked, has usable stocked costing for it; only the list is reported back.
        /// </summary>
        private static bool SameMaterialAnyConsiderList(IEnumerable<ConsiderGroupHandle> candidateLists,
            ref ConsiderGroupHandle materialList,
            MaterialHandle material,
            float length,
            Usage usage,
            BlockHandle block,
            bool isCheckStock)
        {
            if (material != null)
            {
                MaterialHandle substitution = null;
                foreach (var considerList in candidateLists)
                {
                    // Filtering by Id narrows each list's consider materials to the material
                    // itself, so FindSubstitutionInList only decides whether it qualifies; its out
                    // value is discarded.
                    if (SubstitutionsHelper.FindSubstitutionInList(MaterialApi.MaterialLists.GetConsiderMaterials(considerList)
                        .Where(m => m.Id.Equals(material.Id)), out substitution, length, usage, block, isCheckStock))
                    {
                        materialList = considerList;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Filters one consider group by the compared properties, then takes the first match that
        /// passes the stock test; substitution stays null on failure.
        /// </summary>
        private static bool AndConsiderList(ConsiderGroupHandle considerGroup,
            MaterialHandle material,
            out MaterialHandle substitution,
            float length,
            Usage usage,
            BlockHandle block,
            PropertyInfo[] comparedProperties,
            bool isCheckStock)
        {
            substitution = null;
            if (material != null && SubstitutionsHelper.FindSubstitutionInList(SubstitutionsHelper.ConsiderMaterialFiltering(considerGroup, material, comparedProperties), out substitution, length, usage, block, isCheckStock))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Like AndConsiderList but over every candidate in order, also reporting the list that
        /// produced the match through materialList.
        /// </summary>
        private static bool AnyConsiderList(IEnumerable<ConsiderGroupHandle> candidateLists,
            ref ConsiderGroupHandle materialList,
            MaterialHandle material,
            out MaterialHandle substitution,
            float length,
            Usage usage,
            BlockHandle block,
            PropertyInfo[] comparedProperties,
            bool isCheckStock)
        {
            substitution = null;
            if (material != null)
            {
                foreach (var considerList in candidateLists)
                {
                    // FindSubstitutionInList sets substitution to null first, so after a failed
                    // list the out value is null rather than left over from an earlier list.
                    if (SubstitutionsHelper.FindSubstitutionInList(SubstitutionsHelper.ConsiderMaterialFiltering(considerList, material, comparedProperties), out substitution, length, usage, block, isCheckStock))
                    {
                        materialList = considerList;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// "Top of stack" here means the first material in list order that passes the stock test,
        /// with no comparison to any given material.
        /// </summary>
        private static bool TopStackSameConsiderList(ConsiderGroupHandle candidateList,
            out MaterialHandle substitution,
            float length,
            Usage usage,
            BlockHandle block,
            bool isCheckStock)
        {
            if (SubstitutionsHelper.FindSubstitutionInList(MaterialApi.MaterialLists.GetConsiderMaterials(candidateList),
                out substitution, length, usage, block, isCheckStock))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks the candidates in order and returns the first list with any qualifying material;
        /// materialList is only changed on success.
        /// </summary>
        private static bool TopStackAnyConsiderList(IEnumerable<ConsiderGroupHandle> candidateLists,
            ref ConsiderGroupHandle materialList,
            MaterialHandle material,
            out MaterialHandle substitution,
            float length,
            Usage usage,
            BlockHandle block,
            bool isCheckStock)
        {
            substitution = null;
            foreach (var considerList in candidateLists)
            {
                if (SubstitutionsHelper.FindSubstitutionInList(MaterialApi.MaterialLists.GetConsiderMaterials(considerList),
                    out substitution, length, usage, block, isCheckStock))
                {
                    materialList = considerList;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Add one material to a consider list. 
        /// </summary>
        /// <param name="candidateLists"></param>
        /// <param name="materialList">If null, an applicable candidate list is filled.</param>
        /// <param name="material"></param>
        /// <param name="length"></param>
        /// <param name="usage"></param>
        /// <param name="block"></param>
        /// <param name="cost"></param>
        /// <param name="isPermanently"></param>
        /// <returns></returns>
        private static bool AddToConsiderList(IEnumerable<ConsiderGroupHandle> candidateLists, ref ConsiderGroupHandle materialList,
            MaterialHandle material, float length, Usage usage, BlockHandle block, float cost, bool isPermanently)
        {
            // A null material or no candidates means nothing can be added, and the caller's list
            // is left unchanged.
            if (material == null || candidateLists == null || !candidateLists.Any())
            {
                return false;
            }
            // With no list given, the loop keeps overwriting without a break, so the last
            // candidate whose category accepts the material is chosen. Example: candidates A and B
            // both accept it, so B is used.
            if (materialList == null)
            {
                foreach (var lst in candidateLists)
                {
                    if (MaterialApi.Instance.DataHandle.ApplicationCategoryCollection.Find(lst.ApplicationCategoryID).IsApplicable(material))
                    {
                        materialList = lst;
                    }
                }
            }
            // A material already present is never inserted twice; the method reports false
            // instead.
            if (materialList.MaterialList.Any(mk => mk.EntityID == material.Id))
            {
                return false;
            }

            ConsiderMaterialCollection considerMaterialCollection = new ConsiderMaterialCollection(MaterialApi.Instance.DataHandle, materialList);
            if (considerMaterialCollection == null)
            {
                return false;
            }
            // The consider-material wrapper supplies the comparison width and depth used to find a
            // neighbouring size.
            ConsiderMaterialHandle considerMaterial = material.CreateConsiderMaterial(materialList.Id, MaterialApi.Instance.DataHandle);
            int newIndex = -1; // first

            // The insert position comes from the next larger size: the first search raises depth
            // by SizeIncrement and keeps width, the second raises width instead. Example: width
            // 1.5 and depth 3.5 first look for depth 3.5 plus SizeIncrement at width 1.5.
            if (considerMaterial.ComparisonWidth != null && considerMaterial.ComparisonDepth != null)
            {
                float incrementValue = ConstantTable.SizeIncrement;
                float width = (float)considerMaterial.ComparisonWidth;
                float depth = (float)considerMaterial.ComparisonDepth;
                Fixity fixity = new Fixity(FixityTypes.WidthMaxDepthMax, 0, width, depth + incrementValue, width);
                ConsiderMaterialHandle nextSizeMaterial = considerMaterialCollection.GetNextSize(considerMaterial, fixity, ConstantTable.SizeTolerance);
                // newIndex is the neighbour's position in the list, so the new material is
                // inserted at that index.
                newIndex = materialList.MaterialList.IndexOf(nextSizeMaterial.Id);
                if (newIndex < 0)
                {
                    // Reached only when the deeper neighbour is not in this list; the search is
                    // repeated with the width raised instead.
                    fixity = new Fixity(FixityTypes.MinWidth, depth, width, depth, width + incrementValue);
                    nextSizeMaterial = considerMaterialCollection.GetNextSize(considerMaterial, fixity, ConstantTable.SizeTolerance);
                    newIndex = materialList.MaterialList.IndexOf(nextSizeMaterial.Id);
                }
            }

            if (isPermanently)
            {
                // A permanent insert changes the list itself and, when a block is given, sets the
                // material's inventory flag under its category.
                materialList.MaterialList.Insert(newIndex, material.Key);
                if (block != null)
                {
                    block.InventoryCollection[material.MaterialCategoryID][material.Id] = true;
                }
            }
            else
            {
                // A temporary insert goes through InsertTemporary, so the list can tell it apart
                // from a permanent entry.
                materialList.MaterialList.InsertTemporary(newIndex, material.Key);
            }

            EffectiveDateHandle validDate = block.CostCategoryCollection.Default.GetCurrentCostEffectiveDate();
            if (validDate != null && length > ConstantTable.SizeTolerance && cost > 0 &&
                length > CostsAPI.GetMaterialMaxLengthBaseMethod(material, usage, validDate) + ConstantTable.SizeTolerance)
            {
                throw new NotImplementedException("TODO: Is this needed?");
            }

            return true;
        }

        /// <summary>
        /// Without a stock check the first candidate wins. With a stock check, the first candidate
        /// with a Normal costing method at the current effective date and a suitable length cost
        /// wins; no effective date means false.
        /// </summary>
        private static bool FindSubstitutionInList(IEnumerable<MaterialHandle> candidateMaterials,
            out MaterialHandle substitution,
            float length,
            Usage usage,
            BlockHandle block,
            bool isCheckStock)
        {
            substitution = null;
            if (candidateMaterials == null || !candidateMaterials.Any())
            {
                return false;
            }

            if (!isCheckStock)
            {
                substitution = candidateMaterials.ElementAt(0);
                return true;
            }

            EffectiveDateHandle validDate = block.CostCategoryCollection.Default.GetCurrentCostEffectiveDate();
            if (validDate == null) { return false; }

            foreach (MaterialHandle material in candidateMaterials)
            {
                // Cost entries are indexed by material category and then material Id; a missing
                // entry is treated as not stocked.
                ProductCostHandle productCost = validDate.ProductCostCollection[material.MaterialCategoryID][material.Id];
                if (productCost != null && productCost.CostingMethod == CostingMethod.Normal)
                {
                    float baseConstraint;
                    // First asks for a length cost matching the requested length and usage.
                    LengthCostHandle appropriateLengthCost = MaterialCostLogic.GetMaterialLengthCostBaseMethod(length, usage, true, productCost.LengthCostCollection, false, out baseConstraint);
                    if (appropriateLengthCost == null)
                    {
                        // Failing that, any length that is both stocked and used for costing is
                        // enough to accept the material.
                        appropriateLengthCost = productCost.LengthCostCollection.FirstOrDefault(mc => mc.IsStocked && mc.IsUsedForCosting);
                    }
                    if (appropriateLengthCost != null)
                    {
                        substitution = material;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the group's materials that agree with the given material on every compared
        /// property; width and depth pass within SizeTolerance inclusive, while other properties
        /// must give identical ToString text.
        /// </summary>
        private static List<MaterialHandle> ConsiderMaterialFiltering(ConsiderGroupHandle considerGroup, MaterialHandle material, PropertyInfo[] compareProperties)
        {
            List<MaterialHandle> substitution = new List<MaterialHandle>();

            if (material == null)
            {
                return substitution;
            }

            foreach (var cm in MaterialApi.MaterialLists.GetConsiderMaterials(considerGroup))
            {
                bool sameSize = true;
                for (int i = 0; i < compareProperties.Length; i++)
                {
                    // A null property, left when the material's type lacks it, or a candidate
                    // without that property rejects the candidate outright.
                    if (compareProperties[i] == null || !ReflectionHelper.HasProperty(cm, compareProperties[i].Name))
                    {
                        sameSize = false;
                        break;
                    }
                    // The lower-cased name decides numeric versus text comparison, so only Width
                    // and Depth get the tolerance.
                    if (compareProperties[i].Name.ToLower() == "width" || compareProperties[i].Name.ToLower() == "depth")
                    {
                        float compareVal = (float)ReflectionHelper.GetPropertyValue(cm, compareProperties[i].Name);
                        float materialVal = (float)ReflectionHelper.GetPropertyValue(material, compareProperties[i].Name);
                        if (!(Math.Abs(compareVal - materialVal) <= ConstantTable.SizeTolerance))
                        {
                            sameSize = false;
                            break;
                        }
                    }
                    else
                    {
                        // Grade and Species are compared as exact, case-sensitive text with no
                        // trimming, unlike MaterialHasSameGrade, which trims.
                        string compareVal = ReflectionHelper.GetPropertyValue(cm, compareProperties[i].Name).ToString();
                        string materialVal = ReflectionHelper.GetPropertyValue(material, compareProperties[i].Name).ToString();
                        if (compareVal != materialVal)
                        {
                            sameSize = false;
                            break;
                        }
                    }
                }
                if (sameSize)
                {
                    substitution.Add(cm);
                }
            }
            return substitution;
        }



        /// <summary>
        /// Gets the best material from the list of materials.
        /// </summary>
        /// <param name="givenMaterial"></param>
        /// <param name="considerMaterials"></param>
        /// <returns></returns>
        public static ConsiderMaterialHandle GetSimilarSizeMaterial(ConsiderMaterialHandle givenMaterial,
            List<ConsiderMaterialHandle> considerMaterials)
        {
            if (givenMaterial == null || considerMaterials == null || considerMaterials.Count == 0)
            {
                return null;
            }
            ConsiderMaterialHandle closestConsiderMaterial = null;

            foreach (ConsiderMaterialHandle considerMaterial in considerMaterials)
            {
                bool hasSameSize = MaterialHasSameDimensions(considerMaterial, givenMaterial);
                if (hasSameSize && MaterialHasSameGrade(considerMaterial, givenMaterial))
                {
                    return considerMaterial;
                }
                else if (closestConsiderMaterial == null && hasSameSize)
                {
                    closestConsiderMaterial = considerMaterial;
                }
            }

            if (closestConsiderMaterial == null && considerMaterials.Count > 0)
            {
                closestConsiderMaterial = considerMaterials[0];
            }

            return closestConsiderMaterial;
        }

        /// <summary>
        /// Nominal width and depth are compared first, within 0.0001; if either side lacks a
        /// nominal value or they differ, actual width and depth are tried. Either pair matching is
        /// enough.
        /// </summary>
        private static bool MaterialHasSameDimensions(ConsiderMaterialHandle considerMaterial, ConsiderMaterialHandle givenMaterial)
        {
            if (considerMaterial.NominalDepth != null &&
                considerMaterial.NominalWidth != null &&
                givenMaterial.NominalDepth != null &&
                givenMaterial.NominalWidth != null)
            {
                if (Math.Abs((float)considerMaterial.NominalWidth - (float)givenMaterial.NominalWidth) < 0.0001f &&
                    Math.Abs((float)considerMaterial.NominalDepth - (float)givenMaterial.NominalDepth) < 0.0001f)
                {
                    return true;
                }
            }

            // Example: equal nominals return true above; different nominals but equal actuals
            // return true here; a missing actual value on either side gives false.
            if (considerMaterial.ActualDepth != null &&
                considerMaterial.ActualWidth != null &&
                givenMaterial.ActualDepth != null &&
                givenMaterial.ActualWidth != null)
            {
                if (Math.Abs((float)considerMaterial.ActualWidth - (float)givenMaterial.ActualWidth) < 0.0001f &&
                    Math.Abs((float)considerMaterial.ActualDepth - (float)givenMaterial.ActualDepth) < 0.0001f)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both must report a grade; the trimmed strings are compared case-sensitively, so " No.2"
        /// and "No.2" match.
        /// </summary>
        private static bool MaterialHasSameGrade(ConsiderMaterialHandle considerMaterial, ConsiderMaterialHandle givenMaterial)
        {
            return (considerMaterial.HasGrade
                 && givenMaterial.HasGrade
                 && considerMaterial.Grade.Trim() == givenMaterial.Grade.Trim());
        }

        /// <summary>
        /// Rebuilds the map keeping only permanent entries (Item1 true); one-time entries from
        /// PerformManualSubstitutions are dropped. The skip-all flag is not changed here.
        /// </summary>
        public static void ClearManualReplacementCache()
        {
            var cache = _replacedMap;
            // A new dictionary is assigned before copying, so the old one is only read while the
            // new one is filled.
            _replacedMap = new Dictionary<string, Tuple<bool, ConsiderMaterialHandle>>();
            foreach (var item in cache)
            {
                if (item.Value.Item1)
                {
                    _replacedMap.Add(item.Key, item.Value);
                }
            }
        }
        #endregion

        #region Business entity overloads
        /// <summary>
        /// Per the passed in consider material, get the material that has a size that is around the consider material. If none found
        /// a material that is on this consider list, but may be a larger size will be returned and if none found on consider list
        /// the first material in the consider list is returned.
        /// </summary>
        /// <param name="givenMaterial"></param>
        /// <param name="considerMaterials"></param>
        /// <returns></returns>
        public static MaterialManagement.BusinessEntities.ConsiderMaterial GetSimilarSizeMaterial(IMaterial givenMaterial,
            IList<MaterialManagement.BusinessEntities.ConsiderMaterial> considerMaterials)
        {
            if (givenMaterial == null || considerMaterials == null || considerMaterials.Count == 0)
            {
                return null;
            }
            MaterialManagement.BusinessEntities.ConsiderMaterial closestConsiderMaterial = null;

            foreach (MaterialManagement.BusinessEntities.ConsiderMaterial considerMaterial in considerMaterials)
            {
                bool hasSameSize = MaterialHasSameDimensions(considerMaterial.Material, givenMaterial);
                if (hasSameSize && MaterialHasSameGrade(considerMaterial.Material, givenMaterial))
                {
                    return considerMaterial;
                }
                else if (closestConsiderMaterial == null && hasSameSize)
                {
                    closestConsiderMaterial = considerMaterial;
                }
            }

            if (closestConsiderMaterial == null && considerMaterials.Count > 0)
            {
                closestConsiderMaterial = considerMaterials[0];
            }

            return closestConsiderMaterial;
        }

        /// <summary>
        /// Nominals are compared when both materials implement IHasNominals; otherwise, or if they
        /// differ, width and depth are compared when both implement IHasWidth and IHasDepth.
        /// </summary>
        private static bool MaterialHasSameDimensions(IMaterial considerMaterial, IMaterial givenMaterial)
        {
            IHasNominals givenMaterialHasNominals = givenMaterial as IHasNominals;
            IHasWidth givenMaterialHasWidth = givenMaterial as IHasWidth;
            IHasDepth givenMaterialHasDepth = givenMaterial as IHasDepth;

            if (givenMaterialHasNominals != null)
            {
                IHasNominals considerMaterialHasNominals = considerMaterial as IHasNominals;
                if (considerMaterialHasNominals != null)
                {
                    if (Math.Abs(givenMaterialHasNominals.NominalWidth - considerMaterialHasNominals.NominalWidth) < 0.0001f &&
                        Math.Abs(givenMaterialHasNominals.NominalDepth - considerMaterialHasNominals.NominalDepth) < 0.0001f)
                    {
                        return true;
                    }
                }
            }

            // A material that implements only one of IHasWidth or IHasDepth cannot match through
            // this branch.
            if (givenMaterialHasWidth != null && givenMaterialHasDepth != null)
            {
                IHasWidth considerMaterialHasWidth = considerMaterial as IHasWidth;
                IHasDepth considerMaterialHasDepth = considerMaterial as IHasDepth;
                if (considerMaterialHasWidth != null && considerMaterialHasDepth != null)
                {
                    if (Math.Abs(givenMaterialHasWidth.Width - considerMaterialHasWidth.Width) < 0.0001f &&
                        Math.Abs(givenMaterialHasDepth.Depth - considerMaterialHasDepth.Depth) < 0.0001f)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only two ILumber materials can share a grade; trimmed grades are compared
        /// case-sensitively.
        /// </summary>
        private static bool MaterialHasSameGrade(IMaterial considerMaterial, IMaterial givenMaterial)
        {
            ILumber considerMaterialHasGrade = considerMaterial as ILumber;
            ILumber givenMaterialHasGrade = givenMaterial as ILumber;
            if (considerMaterialHasGrade != null && givenMaterialHasGrade != null
                && considerMaterialHasGrade.Grade.Trim() == givenMaterialHasGrade.Grade.Trim())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A material lacking width or depth is treated as 0 by 0, so two such materials compare as
        /// the same size. Example: 1.5 by 3.5 against a material with no size gives false.
        /// </summary>
        public static bool IsSameSize(IMaterial a, IMaterial b)
        {
            float tolerance = ConstantTable.SizeTolerance;
            float aWidth = 0.0f;
            float aDepth = 0.0f;
            float bWidth = 0.0f;
            float bDepth = 0.0f;
            IHasWidth hasWidth = a as IHasWidth;
            IHasDepth hasDepth = a as IHasDepth;
            if (hasWidth != null && hasDepth != null)
            {
                aWidth = hasWidth.Width;
                aDepth = hasDepth.Depth;
            }

            hasWidth = b as IHasWidth;
            hasDepth = b as IHasDepth;
            if (hasWidth != null && hasDepth != null)
            {
                bWidth = hasWidth.Width;
                bDepth = hasDepth.Depth;
            }

            // Both differences must be within SizeTolerance inclusive.
            return Math.Abs(aWidth - bWidth) <= tolerance && Math.Abs(aDepth - bDepth) <= tolerance;
        }

        /// <summary>
        /// Returns the position of the first consider material whose MaterialsId equals the
        /// material's Id, or -1 when there is none or either argument is null.
        /// </summary>
        public static int GetMaterialIndex(IMaterial material, IConsiderList materialList)
        {
            int newIndex = -1;

            if (materialList != null && material != null)
            {
                List<MaterialManagement.BusinessEntities.ConsiderMaterial> cMats = (materialList as ConsiderList).ConsiderMaterialsCollection;
                for (int i = 0; i < cMats.Count; i++)
                {
                    if (cMats[i].MaterialsId == material.Id)
                    {
                        newIndex = i;
                        break;
                    }
                }
            }
            return newIndex;
        }

        /// <summary>
        /// Returns the given list when the sequence contains it, otherwise the list flagged
        /// IsDefault, otherwise the first list; a null sequence gives null.
        /// </summary>
        public static IConsiderList GetConsiderListOrDefault(IEnumerable<IConsiderList> considerLists, IConsiderList givenConsiderList)
        {
            IConsiderList matchedConsiderList = null;
            if (considerLists == null)
            {
                return null;
            }
            else if (givenConsiderList != null && considerLists.Contains(givenConsiderList))
            {
                matchedConsiderList = givenConsiderList;
            }
            else
            {
                IConsiderList considerListDefault = considerLists.FirstOrDefault(cl => (cl as ConsiderList).IsDefault);
                // An empty but non-null sequence reaches ElementAt(0), which throws
                // ArgumentOutOfRangeException.
                matchedConsiderList = (considerListDefault != null) ? considerListDefault : considerLists.ElementAt(0);
            }
            return matchedConsiderList;
        }

        #endregion
    }
}
