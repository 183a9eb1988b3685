/*
 * Keeps report definition categories in a cache-backed parent manager. Each loaded category gets
 * its shared image and its category relations filled in before use, and the cache is kept in step
 * with the store by comparing timestamps and per-category child summaries. Lookup helpers scan the
 * root-level category keys to find which categories or relations reference a report definition. A
 * change-list builder clones each category, strips a report's relation and diffs the clone against
 * the cached original, without saving anything. The data-mover overrides cover transfer work:
 * listing contents and dependencies, emptying a category before delete, building copies with fresh
 * relation ids, remapping ids and merging relation lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using System.Runtime.CompilerServices;

namespace LormeNix.Reporting.BusinessManagers.ReportDefinitions
{
    /// <summary>
    /// Categories are the parent entities here and their relations are the children, reloaded by
    /// Realize and checked for staleness in GetAllItems.
    /// </summary>
    public class ReportDefinitionCategoryManagerBC : BaseParentManagerBC<ReportDefinitionCategory, ReportDefinitionCategoryManagerBC>
    {
        #region Constants

        /// <summary>
        /// Fixed id for the imported-reports category, so every call to
        /// CreateImportedReportsCategory refers to the same record.
        /// </summary>
        internal static Guid ImportedReportsCategoryId = new Guid("69BFAD70-C8B0-4CA6-9B3F-D06B205BE946");
        #endregion

        #region Variables

        public static Guid NoCategoryId = new Guid("88DDC3E8-D5E4-4EB2-B06A-CB722E8E63DA");
        #endregion

        #region Constructors

        #endregion

        #region Properties
        /// <summary>
        /// These fields are left out when categories are compared for changes, so a category that
        /// differs only in its active flag, sequence or relation list compares as equal. A new set
        /// is built on each read, so a caller that modifies the returned set does not affect later
        /// reads.
        /// </summary>
        public override HashSet<string> ComparisonFieldsToIgnore { get
        {
            var fields = new HashSet<string>() { "_isActive", "_sequence", "_reportDefinitionCategoryRelations" };
            return fields;
        } }
      
        #endregion
        #region Protected Methods
        /// <summary>
        /// Prepares a loaded category for use: it resolves the shared image, replaces the relation
        /// list with the relations stored under the category's id, then localizes the category. It
        /// returns false only when an image id is set but no image is found, and in that case the
        /// relations and localization are left as they were. GetAllItems uses a false result to
        /// keep the category out of the map.
        /// </summary>
        protected override bool Realize(ReportDefinitionCategory entity)
        {
            // Both null and Guid.Empty mean there is no image, so neither one triggers a lookup.
            if (entity.SharedImageId != null && entity.SharedImageId != Guid.Empty)
            {
                SharedImageManagerBC sharedImageManager =
                    ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>();

                SharedImage sharedimage = sharedImageManager.Get((Guid)entity.SharedImageId, null, false);
                if (sharedimage == null)
                    return false;

                entity.SharedImage = sharedimage;
            }
            // Clearing first means the list holds only what the store returns, and a category with
            // no stored relations ends up empty rather than keeping stale ones.
            EntityCollection<ReportDefinitionCategoryRelation> relations = entity.GetEditableReportDefinitionCategoryRelations();
            relations.Clear();
            ReportDefinitionCategoryRelation[] retrivedrelations;
            if (ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryRelationManagerBC, ReportDefinitionCategoryRelation>()
                .TryGetByParentId(entity.GetType(), entity.Id, out retrivedrelations))
            {
                relations.AddRange(retrivedrelations);
            }
            // Localization runs last, after the image and the relations are attached.
            EntityTranslationHelper.LocalizeEntity(entity);
            return true;
        }
        /// <summary>
        /// Adds the category's shared image, if one resolves, to the archive context. The transfer
        /// set passed on is null, and FindDependencies hands the category's own SharedImage to the
        /// lookup alongside it. A category without an image id adds nothing.
        /// </summary>
        internal static void FindPackageDependancies(ReportDefinitionCategory category, ArchiveContext context)
        {
             EntityAssociations assoc = FindDependencies(category, null);
             if (assoc != null)
             {
                 IEnumerable<IDataMoverIntegration> sharedImages = assoc.RetrieveAssociationsByType(typeof (SharedImage));
                 if (sharedImages != null)
                 {
                     foreach (var item in sharedImages)
                     {
                         context.AddSharedImage(category, (SharedImage)item);
                     }
                 }
             }
        }

        /// <summary>
        /// Builds the change list for an import by diffing each incoming category against what Get
        /// returns for the same id. The changes are concatenated in input order, and nothing is
        /// saved here.
        /// </summary>
        internal IEnumerable<ChangedEntity> ImportCategories(ICollection<ReportDefinitionCategory> categories)
        {
            List<ChangedEntity> changes = new List<ChangedEntity>();
            foreach (var entity in categories)
            {
                var currentCategory = Get(entity.Id);
                changes.AddRange(ManagerBCHelper.GetChanges(currentCategory, entity, Cache));
            }
            return changes;
        }

        /// <summary>
        /// Updates the categories one at a time and stops at the first that returns broken rules,
        /// returning those rules. Categories before it stay updated and those after it are not
        /// touched. An empty input returns null, and full success returns the last Update result.
        /// The elements are cast to ReportDefinitionCategory, so any other element type throws
        /// InvalidCastException.
        /// </summary>
        public List<BrokenRule> UpdateCategoriesInList(IEnumerable categories)
        {
            List<BrokenRule> issues = null;
            foreach (ReportDefinitionCategory category in categories)
            {
                issues = Update(category);
                if (issues != null && issues.Count > 0)
                {
                    break;
                }
            }
            return issues;
        }

        /// <summary>
        /// Returns the first root-level category, in the key order of GetIdsByParent(null), that
        /// holds a relation to the report's id. It returns null when there is no match or when the
        /// argument is null. A report that sits in several categories yields only the first one
        /// found.
        /// </summary>
        public ReportDefinitionCategory GetCategoryByReportDefinition(ReportDefinition reportDefinition)
        {
            if (reportDefinition == null) return null;

            ReportDefinitionCategory category = null;
            var catKeys = GetIdsByParent(null);
            foreach (var ckey in catKeys)
            {
                var cat = Get(ckey);
                foreach (ReportDefinitionCategoryRelation relation in cat.ReportDefinitionCategoryRelations)
                {
                    if (reportDefinition.Id == relation.ReportDefinition.Id)
                    {
                        category = cat;
                        // This break leaves only the relation loop; the check after the loop ends
                        // the category scan.
                        break;
                    }
                }

                if (category != null) break;
            }
            return category;
        }
        /// <summary>
        /// Same scan as GetCategoryByReportDefinition, but it collects every match. The inner loop
        /// has no break, so a category with two relations to the same report is added twice. A null
        /// argument returns null, while no match returns an empty list.
        /// </summary>
        public List<ReportDefinitionCategory> GetCategoriesByReportDefinition(ReportDefinition reportDefinition)
        {
            if (reportDefinition == null) return null;

            List<ReportDefinitionCategory> categoryList = new List<ReportDefinitionCategory>();
            var catKeys = GetIdsByParent(null);
            foreach (var ckey in catKeys)
            {
                var cat = Get(ckey);
                foreach (ReportDefinitionCategoryRelation relation in cat.ReportDefinitionCategoryRelations)
                {
                    if (reportDefinition.Id == relation.ReportDefinition.Id)
                    {
                        categoryList.Add(cat);
                    }
                }
            }
            return categoryList;
        }
        /// <summary>
        /// Same scan again, but it returns the first matching relation itself instead of its
        /// category.
        /// </summary>
        public ReportDefinitionCategoryRelation GetRelationByReportDefinition(ReportDefinition reportDefinition)
        {
            if (reportDefinition == null)
            {
                return null;
            }
            ReportDefinitionCategoryRelation reportDefRelation = null;
            var catKeys = GetIdsByParent(null);
            foreach (var ckey in catKeys)
            {
                var cat = Get(ckey);
                foreach (ReportDefinitionCategoryRelation relation in cat.ReportDefinitionCategoryRelations)
                {
                    if (reportDefinition.Id == relation.ReportDefinition.Id)
                    {
                        reportDefRelation = relation;
                        break;
                    }
                }
                if (reportDefRelation != null) break;
            }
            return reportDefRelation;
        }

        /// <summary>
        /// Returns every stored category, reusing cached instances and refreshing only the stale
        /// ones. A category not yet cached is mapped and realized, and it is unmapped again if
        /// Realize fails. A cached category whose store copy has a newer timestamp is refreshed
        /// from that copy. Otherwise the relation summary decides whether the cached relations must
        /// be reloaded. At the end, the report definitions reached through cached categories are
        /// resynched.
        /// </summary>
        public IList GetAllItems()
        {
            TransactionManager transactionManager = TransactionManager.DefaultInstance;
        
            IList entities = transactionManager.GetAllItems(typeof (ReportDefinitionCategory), null, Guid.Empty, null);
            // One call returns, keyed by category id, the relation count and the newest relation
            // timestamp of each category. A category with no relations has no entry.
            var childmapResult = transactionManager.ExecuteCustomFunction<IDictionary<Guid, ChildEntityVersion>, ReportDefinitionCategoryRelation>(ReportDefinitionCategoryRelationBC.CustomFunction.GetRelationSummary);
           
           
             List<ReportDefinitionCategory> categoryList = new List<ReportDefinitionCategory>(entities.Count);
             //dictionary for report definitions
             Dictionary<Guid, ReportDefinition> reportDefinitionDictionary = new Dictionary<Guid, ReportDefinition>();
        
            for(int i=0;i< entities.Count; i++)
            {
                bool needsCached = false;

                ReportDefinitionCategory entity = (ReportDefinitionCategory)entities[i];
                
                //when there is theoritically a lot of entities you do not want to date them all
                //so we use this cache now solution
                var cached = Lookup(entity.Id);
                if (cached == null)
                {
                    // The category is mapped before Realize runs, and it is removed again if its
                    // shared image is missing, so such a category is neither cached nor returned.
                    AddToMap(entity);
                    if (Realize(entity))
                    {
                        categoryList.Add(entity);
                    }
                    else
                    {
                        RemoveFromMap(entity);
                    }
                }
                else
                {
                    //check to see if the category itself is out of date
                    //below it checks if any of its children are out of date, if any are it realizes it as well
                    if (cached.TimeStamp.CompareTo(entity.TimeStamp) < 0)
                    {
                        // The realized store copy and the cached instance are both given to
                        // DeepCopy, and the cached instance is what gets returned. If Realize
                        // fails, the cached instance keeps its old contents but is still returned.
                        if (Realize(entity))
                        {
                            ManagerBCHelper.DeepCopy(entity, cached, Cache);                            
                        }
                    }
                    else//see if any relations are out of date
                    {
                        ChildEntityVersion versionInfo = null;
                        if (childmapResult.TryGetValue(cached.Id, out versionInfo))
                        {
                            //double check the count just in case the multi thread are modifying the entities in cache and db at the same time
                            if (cached.ReportDefinitionCategoryRelations.Count != versionInfo.ChildCount)
                            {
                                needsCached = true;
                            }
                            else
                            {
                                SqlBinary maxTimestamp;
                                // With equal counts, the category is reloaded only if the newest
                                // cached relation timestamp is lower than the store's. If no
                                // maximum can be taken from the cached relations, no reload is
                                // triggered here.
                                if (ReportingEntityHelper.TryGetMaxRecordVersion(cached.ReportDefinitionCategoryRelations, out maxTimestamp))
                                {
                                    if (maxTimestamp.CompareTo(versionInfo.MaxChildTimeStamp) < 0)
                                    {
                                        needsCached = true;
                                    }
                                }
                            }

                        }
                        else
                        {
                            //no information was provided because there were no children
                            //we should double check if there are entities in memory for this category
                            needsCached = (cached.ReportDefinitionCategoryRelations.Count != 0);
                        }

                        //refresh category
                        if(needsCached)
                        {
                            // Realize reloads the cached instance's relations in place, and its
                            // return value is not checked here.
                            Realize(cached);
                        }
                                            

                    }
                    // Only categories that were already cached reach this branch, so only they add
                    // report definitions to the resync below.
                    categoryList.Add(cached);
                    foreach(ReportDefinitionCategoryRelation relation in cached.ReportDefinitionCategoryRelations)
                    {
                        //NOTE: The report definition may be null. If ignorring invalid relations in the DAL
                        if(relation.ReportDefinition != null)
                            reportDefinitionDictionary[relation.ReportDefinition.Id] = relation.ReportDefinition;


                    }
                   
                }
            }
            // Only the collected report definitions are passed; the other two arguments are null.
            ReportingEntityHelper.ResynchEntities(null, reportDefinitionDictionary.Values, null);
            return categoryList;
        }

        /// <summary>
        /// Returns the first root-level category whose Name equals the argument exactly, using
        /// ordinal case-sensitive string equality. A null, empty or whitespace argument, or no
        /// match, returns null.
        /// </summary>
        public ReportDefinitionCategory GetByName(string categoryName)
        {
            if (!string.IsNullOrWhiteSpace(categoryName))
            {
                var catKeys = GetIdsByParent(null);
                foreach (var ckey in catKeys)
                {
                    var cat = Get(ckey);
                    if (cat != null && cat.Name == categoryName)
                    {
                        return cat;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A match on the localized UiName wins immediately. Otherwise the first category whose raw
        /// Name matches is returned. For example, with A (Name "Sales", UiName "Ventes") before B
        /// (UiName "Sales"), a search for "Sales" returns B. The categories come from the
        /// three-argument GetAllItems, not the cache-aware method above.
        /// </summary>
        public ReportDefinitionCategory GetByTranslatedName(string translatedName)
        {
            if (!string.IsNullOrWhiteSpace(translatedName))
            {
                ReportDefinitionCategory containingCategory = null;

                foreach (var entity in GetAllItems(null, Guid.Empty, null))
                {
                    ReportDefinitionCategory category = entity as ReportDefinitionCategory;
                    if (category != null)
                    {
                        if (category.UiName == translatedName)
                        {
                            return category;
                        }
                        if (containingCategory == null && category.Name == translatedName)
                        {
                            containingCategory = category;
                        }
                    }
                }

                return containingCategory;
            }
            return null;
        }

        /// <summary>
        /// Returns true when no root-level category other than the given one holds a relation to
        /// the report, matched with HasSameIdentity. It also returns true when the report is in no
        /// category at all, whether or not the given category holds it. Because the method is
        /// static, it works through the registered manager instance.
        /// </summary>
        public static bool IsTheLastCategoryContainScheme(ReportDefinitionCategory category, ReportDefinition reportDefinition)
        {
            bool isLastCategory = true;
            var bcManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
            var catKeys = bcManager.GetIdsByParent(null);
            foreach (var ckey in catKeys)
            {
                ReportDefinitionCategory cat = bcManager.Get(ckey);
                if (cat.Id != category.Id)
                {
                    foreach (ReportDefinitionCategoryRelation relation in cat.GetEditableReportDefinitionCategoryRelations())
                    {
                        if (ManagerBCHelper.HasSameIdentity(relation.ReportDefinition, reportDefinition))
                        {
                            isLastCategory = false;
                            break;
                        }
                    }

                }

                if (!isLastCategory) break;
            }

            return isLastCategory;
        }


       
        /// <summary>
        /// Removes from the category's in-memory relation list the relation with the same Id as the
        /// one given, and returns false if there is none. If ids repeat, the last match is the one
        /// removed. The removal happens after the loop, so the list is never changed while it is
        /// being enumerated.
        /// </summary>
        public static bool RemoveTheRelationFromCategory(ReportDefinitionCategory category, ReportDefinitionCategoryRelation relation)
        {
            ReportDefinitionCategoryRelation relationToRemove = null;
            foreach (ReportDefinitionCategoryRelation currentItem in category.GetEditableReportDefinitionCategoryRelations())
            {
                if (currentItem.Id == relation.Id) relationToRemove = currentItem;
            }

            if (relationToRemove == null) return false;

            category.GetEditableReportDefinitionCategoryRelations().Remove(relationToRemove);
            return true;
        }

        /// <summary>
        /// Produces, without saving, the changes that detach a report from every root-level
        /// category. Each category is cloned, the clone loses its first relation to the report, and
        /// the clone is diffed against the original. Categories that do not hold the report are
        /// diffed too. A category with two relations to the report loses only the first one.
        /// </summary>
        public ChangedEntity[] GetChangesToRemoveAllRelationFromCategoryContainReportDefinition(ReportDefinition reportDefToDelete)
        {
            //this list will contain the original category with the not modified original reportDefinitionList. Please DON'T touch this, otherwise the changelist will find no change and will result in broken rule while updating category
            var orginalCatEntityList = new EntityCollection<ReportDefinitionCategory>();
            var orginalCatKeys = GetIdsByParent(null);
            foreach (var ckey in orginalCatKeys)
            {
                var cat = Get(ckey);
                orginalCatEntityList.Add(cat);
            }

            //this list will contain the changelist of each category differs from the original one
            List<ChangedEntity> changedCatEntityList = new List<ChangedEntity>();
            foreach (var orginalCatItem in orginalCatEntityList)
            {
                // The edit is made on a clone so that the cached original stays unchanged and the
                // diff has a baseline to compare against.
                var modifiedCatItem = orginalCatItem.Clone() as ReportDefinitionCategory;
                ReportDefinitionCategoryRelation relationItemToRemove = null;
                foreach (ReportDefinitionCategoryRelation reld in modifiedCatItem.GetEditableReportDefinitionCategoryRelations())
                {
                    //if the report def is contained in the category, we get it ready for removal
                    if (ManagerBCHelper.HasSameIdentity(reportDefToDelete, reld.ReportDefinition) == true)
                    {
                        relationItemToRemove = reld;
                        break;
                    }
                }

                //removing is done outside the loop, otherwise it will make the enumerator fails
                if (relationItemToRemove != null)
                {
                    modifiedCatItem.GetEditableReportDefinitionCategoryRelations().Remove(relationItemToRemove);
                }

                ChangedEntity[] changedCategoryItems = ManagerBCHelper.GetChanges(orginalCatItem, modifiedCatItem, Cache);
                changedCatEntityList.AddRange(changedCategoryItems);
            }

            return changedCatEntityList.ToArray(); ;
        }

        /// <summary>
        /// Points each relation at the instance that the report manager's Get returns for the
        /// relation's ReportDefinitionId, changing the relations in place.
        /// </summary>
        public static void RefreshReportDefinitionsInRelations(ReportDefinitionCategory category)
        {
            ReportDefinitionManagerBC reportDefinitionManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
            foreach (ReportDefinitionCategoryRelation relation in category.ReportDefinitionCategoryRelations)
            {
                relation.ReportDefinition = reportDefinitionManagerBC.Get(relation.ReportDefinitionId);
            }
        }

        /// <summary>
        /// Builds the imported-reports category without saving it. It has the fixed id and a name
        /// and description from resources, no shared image, sequence 0, an empty block id, and both
        /// trailing flags set to true.
        /// </summary>
        public static ReportDefinitionCategory CreateImportedReportsCategory()
        {
            return new ReportDefinitionCategory(ImportedReportsCategoryId, ReportingResourceHelper.GetResourceString("ImportedReportCategory_Name"), ReportingResourceHelper.GetResourceString("ImportedReportCategory_Description"), null, 0, Guid.Empty, null, true, true);
        }

        /// <summary>
        /// Returns an association between the category and its shared image when the image id is
        /// set and FindAvailableEntity resolves it, and null otherwise, so callers must check for
        /// null. Unlike Realize, this does not filter out Guid.Empty. Only the image counts as a
        /// dependency here.
        /// </summary>
        private static EntityAssociations FindDependencies(ReportDefinitionCategory category, DataTransferEntities availableEntities)
        {
            if (category != null)
            {
                if (category.SharedImageId != null)
                {
                    IDataMoverIntegration entity = ReportingEntityHelper.FindAvailableEntity(category.SharedImageId.Value,
                                                                                   typeof(SharedImage), availableEntities,
                                                                                   category.SharedImage);
                    if (entity != null)
                    {
                        EntityAssociations results = new EntityAssociations(category);
                        results.AddAssociation(entity);
                        return results;
                    }
                }
            }

            return null;
        }
        #endregion

        #region DataMover Logic
    
        public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity,
                                                IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
        {
            // A null transaction manager or a null entity is reported as not unique.
            if (transactionManager == null || entity == null) return false;

            // Uniqueness is decided by a custom function in the store that receives the entity
            // itself.
            return (bool)transactionManager.ExecuteCustomFunction(ReportDefinitionCategoryBC.CustomFunction.IsNameUnique, typeof(ReportDefinitionCategory), new object[] { entity });
        }
        /// <summary>
        /// Lists the report definitions this category holds that are also present in the transfer
        /// set, looked up by each relation's ReportDefinitionId. Relations whose report is absent
        /// are skipped. It returns null, not an empty list, when the entity is not a category, has
        /// no relation list or no set is given.
        /// </summary>
        public override IList<IDataMoverIntegration> ContainedEntities(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            ReportDefinitionCategory category = entity as ReportDefinitionCategory;
            if (category != null && category.ReportDefinitionCategoryRelations != null && availableEntities != null)
            {
                List<IDataMoverIntegration> relatedEntities = new List<IDataMoverIntegration>();
                foreach (ReportDefinitionCategoryRelation categoryRelation in category.ReportDefinitionCategoryRelations)
                {
                    ReportDefinition transferReportDefinition = null;
                    if (availableEntities.TryFindTransferEntity(categoryRelation.ReportDefinitionId,
                                                                out transferReportDefinition))
                    {
                        relatedEntities.Add(transferReportDefinition);
                    }
                }

                return relatedEntities;
            }

            return null;
        }

        /// <summary>
        /// Empties a clone of the category before deletion. Every relation whose report is not in
        /// entitiesToIgnore is removed from the clone. If that report belongs to no other stored
        /// category, it is validated for delete and a delete change is queued for it. The clone
        /// comes back through updatedEntity and the original stays intact. A non-category entity is
        /// returned unchanged with a null change list.
        /// </summary>
        public override IList<ChangedEntity> RemoveContent(TransactionManager transactionManager, IDataMoverIntegration entity, DataTransferEntities entitiesToIgnore, out IDataMoverIntegration updatedEntity)
        {
            ReportDefinitionCategory category = entity as ReportDefinitionCategory;
            if (category != null)
            {
                List<ChangedEntity> changedEntities = new List<ChangedEntity>();
                ReportDefinitionCategory modifiedCategory = category.Clone() as ReportDefinitionCategory;
                updatedEntity = modifiedCategory;
                EntityCache<ReportDefinition> reportDefinitionCache = CacheFactory.GetCache<ReportDefinition>();
                EntityCollection<ReportDefinitionCategoryRelation> categoryRelations = modifiedCategory.GetEditableReportDefinitionCategoryRelations();                
                // i holds the remaining count and j the position. After a removal both step back,
                // so the relation that shifts into slot j is not skipped. Example: with [A,B,C]
                // and A removed, j returns to 0 and i drops to 2, so B is checked next at index 0.
                for (int i = categoryRelations.Count, j = 0; j < i; j++)
                {
                    ReportDefinitionCategoryRelation relation = categoryRelations[j];
                    IDataMoverIntegration reportDefinitionToIgnore;
                    if (relation != null && !entitiesToIgnore.TryFindTransferEntity(relation.ReportDefinitionId, typeof(ReportDefinition), out reportDefinitionToIgnore))
                    {
                        // The store lists every category that references the report. The report is
                        // orphaned by this removal only when that list is exactly this one
                        // category.
                        Guid[] remainingCategories = transactionManager.ExecuteCustomFunction(ReportDefinitionCategoryRelationBC.CustomFunction.GetCategoryIdsForReportId, typeof(ReportDefinitionCategoryRelation), new object[] { relation.ReportDefinitionId }) as Guid[];
                        if (remainingCategories != null && remainingCategories.Length == 1 && remainingCategories[0] == modifiedCategory.Id)
                        {
                            ReportDefinition reportDef = transactionManager.Get(typeof(ReportDefinition), relation.ReportDefinitionId) as ReportDefinition;
                            IEnumerable<BrokenRule> brokenRules = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().ValidateForDelete(reportDef);
                            // Any broken rule aborts the whole call with an exception that names
                            // the report, and the changes gathered so far are discarded.
                            if (brokenRules != null && brokenRules.Count() > 0)
                            {
                                throw new Exception(string.Format(CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("ReportDefinition_SaveError"), reportDef.Name));
                            }
                            // Diffing the report against null, using the report cache, yields the
                            // change for removing it.
                            changedEntities.AddRange(ManagerBCHelper.GetChanges(reportDef, null, reportDefinitionCache));
                        }
                        // Relations whose report is in entitiesToIgnore stay on the clone.
                        categoryRelations.Remove(relation);
                        j--;
                        i--;
                    }
                }
                return changedEntities;
            }
            else
            {
                updatedEntity = entity;
                return null;
            }

        }

        /// <summary>
        /// Reads every category straight from the store. Where the transfer set carries child
        /// relations for a category, those replace its relation list; other categories keep the
        /// relations they were loaded with. A null transaction manager yields an empty list.
        /// </summary>
        public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            List<IDataMoverIntegration> results = new List<IDataMoverIntegration>();
            if (transactionManager != null)
            {
                IList allEntities = transactionManager.GetAllItems(typeof(ReportDefinitionCategory), null,
                                                Guid.Empty, null);
                if (allEntities != null)
                {
                    foreach (object item in allEntities)
                    {
                        ReportDefinitionCategory category = item as ReportDefinitionCategory;
                        if (category != null)
                        {
                            List<ReportDefinitionCategoryRelation> children;
                            if (availableEntities.TryGetChildren<ReportDefinitionCategoryRelation>(category.Id, out children))
                            {
                                EntityCollection<ReportDefinitionCategoryRelation> collection = category.GetEditableReportDefinitionCategoryRelations();
                                collection.Clear();
                                collection.AddRange(children);
                            }
                            results.Add(category);
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Builds a new category to save under the given id, copied from copyEntity and ordered
        /// after the existing categories. Its sequence is the highest existing sequence plus the
        /// copy's own, so existing 1, 4 and 7 with a copy at 2 gives 9. Each relation is recreated
        /// with a new id and no report object attached, keeping its report id, sequence and block
        /// id. Non-category input returns null.
        /// </summary>
        public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
        {
            ReportDefinitionCategory copiedCategory = copyEntity as ReportDefinitionCategory;
            if (copiedCategory != null)
            {
                int sequence = 0;
                foreach (ReportDefinitionCategory category in transactionManager.GetAllItems(typeof(ReportDefinitionCategory), null, Guid.Empty, null))
                {
                    sequence = Math.Max(sequence, category.Sequence);
                }
                sequence += copiedCategory.Sequence;

                ReportDefinitionCategory result = new ReportDefinitionCategory(id, copiedCategory.Name, copiedCategory.Description, copiedCategory.SharedImageId, sequence, copiedCategory.BlockId, null, copiedCategory.IsUserDefined, copiedCategory.IsActive);
                EntityCollection<ReportDefinitionCategoryRelation> resultRelations = result.GetEditableReportDefinitionCategoryRelations();
                foreach (ReportDefinitionCategoryRelation relation in copiedCategory.ReportDefinitionCategoryRelations)
                {
                    ReportDefinitionCategoryRelation newRelation = new ReportDefinitionCategoryRelation(Guid.NewGuid(), relation.ReportDefinitionId, relation.Sequence, relation.BlockId, null);
                    resultRelations.Add(newRelation);
                }
                return result;
            }

            return null;
        }

        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            ReportDefinitionCategory category = entity as ReportDefinitionCategory;
            // The display format is just the category's display name and has no parameters; it is
            // empty for entities that are not categories.
            displayNameFormat = category != null ? category.EntityDisplayName : string.Empty;
            parameters = null;
        }

        /// <summary>
        /// Rewrites a category's references for the target. It drops relations whose report id is
        /// missing from availableEntityIds, gives each remapped relation a fresh id and the mapped
        /// report id, and remaps the shared image id through entityMapping. It uses the same index
        /// step-back as RemoveContent.
        /// </summary>
        public override void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, DataTransferEntityMapping entityMapping, TransferTargetInfo transferTarget)
        {
            ReportDefinitionCategory category = entity as ReportDefinitionCategory;
            if (category != null)
            {
                EntityCollection<ReportDefinitionCategoryRelation> relations = category.GetEditableReportDefinitionCategoryRelations();
                for (int i = relations.Count, j = 0; j < i; j++)
                {
                    ReportDefinitionCategoryRelation relation = relations[j];
                    // A null availableEntityIds keeps every relation.
                    if (availableEntityIds != null && !availableEntityIds.Contains(relation.ReportDefinitionId))
                    {
                        relations.RemoveAt(j);
                        j--;
                        i--;
                    }
                    else
                    {
                        IDataMoverIntegration mappedReportDefinition;
                        if (relation != null && entityMapping != null && entityMapping.TryFindAssociatedEntity(relation.ReportDefinitionId, out mappedReportDefinition))
                        {
                            //need a new relation because we don't want to update existing categories
                            relation.Id = Guid.NewGuid();
                            relation.ReportDefinitionId = mappedReportDefinition.EntityId;
                        }
                    }
                }

                if (entityMapping != null)
                {
                    if (category.SharedImageId != null)
                    {
                        IDataMoverIntegration imageEntity;
                        // An image with no mapping keeps its current id.
                        if (entityMapping.TryFindAssociatedEntity(category.SharedImageId.Value, out imageEntity))
                        {
                            category.SharedImageId = imageEntity.EntityId;
                        }
                    }
                }
            }
        }

        public override EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            ReportDefinitionCategory category = entity as ReportDefinitionCategory;
            // Dependencies are worked out only when a transfer set is given.
            if (category != null && availableEntities != null)
            {
                return FindDependencies(category, availableEntities);
            }

            return null;
        }

        /// <summary>
        /// When both entities are categories with the same id, the source relations whose report is
        /// not yet in the destination are appended. They go in source sequence order and are
        /// renumbered after the destination's highest sequence. Example: destination X at 2 and Y
        /// at 5, source Y at 1, Z at 3 and W at 2, so W becomes 6 and Z becomes 7. Existing
        /// destination relations are untouched. Any other input returns false and changes nothing.
        /// </summary>
        public override bool MergeData(IDataMoverIntegration updateEntity, IDataMoverIntegration mergeEntity, bool copyTimeStamp)
        {
            ReportDefinitionCategory destinationEntity = updateEntity as ReportDefinitionCategory;
            ReportDefinitionCategory sourceEntity = mergeEntity as ReportDefinitionCategory;
            if (sourceEntity != null && destinationEntity != null && sourceEntity.Id == destinationEntity.Id)
            {
                int count = 0;
                List<ReportDefinitionCategoryRelation> relationsToAdd = new List<ReportDefinitionCategoryRelation>();
                EntityCollection<ReportDefinitionCategoryRelation> relationsInModified = destinationEntity.GetEditableReportDefinitionCategoryRelations();
                List<Guid> relationsInModifiedKeys = new List<Guid>();
                foreach (ReportDefinitionCategoryRelation relation in relationsInModified)
                {
                    count = Math.Max(count, relation.Sequence);
                    relationsInModifiedKeys.Add(relation.ReportDefinitionId);
                }
                // The keys are sorted so that BinarySearch can test membership; a negative result
                // means the report is not yet present.
                relationsInModifiedKeys.Sort();

                foreach (ReportDefinitionCategoryRelation relation in sourceEntity.ReportDefinitionCategoryRelations)
                {
                    if (relationsInModifiedKeys.BinarySearch(relation.ReportDefinitionId) < 0)
                    {
                        relationsToAdd.Add(relation);
                    }
                }
                relationsToAdd.Sort(ReportDefinitionCategoryRelation.CompareBySequence);

                foreach(ReportDefinitionCategoryRelation relationToAdd in relationsToAdd)
                {
                    count++;
                    relationToAdd.Sequence = count;
                    relationsInModified.Add(relationToAdd);
                }
                if (copyTimeStamp)
                {
                    // The destination takes the source timestamp only when copyTimeStamp is set;
                    // otherwise it keeps its own.
                    destinationEntity.TimeStamp = sourceEntity.TimeStamp;
                }
                return true;
            }
            else return false;
        }

        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            // Categories report the System provider whatever entity or transfer set is passed.
            return TransferProviderType.System;
        }
        #endregion
    }
}
