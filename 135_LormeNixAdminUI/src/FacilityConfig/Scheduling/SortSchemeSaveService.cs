/*
 * Stores sort schemes and their nested sorts through an Entity Framework context, and rebuilds
 * them as SortScheme objects for the UI. Writes turn each Sort tree into EngineSortEF entities via
 * the recursive GetSortEngineSort, which also serializes each sort's rule containers and
 * activities to XML. After a successful save, new database ids are copied back onto the Sort
 * objects so later updates find them. Reads go through CreateSortScheme, which rebuilds the tree
 * with the recursive GetSort and resolves the scheme category from the matching sort provider. All
 * calls share one long-lived context until Refresh swaps in a fresh one.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.SortEngine;
using LormeNix.SortEngine.Config.Entities;
using LormeNix.SortEngine.Logging;
using LormeNix.SortEngine.Shared;
using LormeNix.SortEngine.SortLogic;
using LormeNix.SortEngine.UI;
using LormeNix.SortEngine.UI.Shared;
using LormeNix.Administration.Resources;
using LormeNix.Administration.Resources.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public class SortSchemeSaveService : ISortSchemeSaveService
    {
        /// <summary>
        /// Tracks every entity loaded or changed by this service, so edits made by one call stay
        /// pending until a SaveChanges in that or a later call.
        /// </summary>
        private ISortEngineContext _context;
        /// <summary>
        /// Limits which stored schemes are visible and supplies scheme categories and product types
        /// when schemes are rebuilt.
        /// </summary>
        private IEnumerable<ISortProvider> _sortProviders;
        private string _connectionString;

        /// <summary>
        /// Throws ArgumentNullException both for null and for an empty provider list, since without
        /// a provider no scheme could be loaded.
        /// </summary>
        public SortSchemeSaveService(IEnumerable<ISortProvider> sortProviders)
        {
            if ((sortProviders == null) || (sortProviders.Any() == false))
            {
                throw new ArgumentNullException();
            }

            _sortProviders = sortProviders;

			var mode = DataContextMode.UseSecondary;
			DatabaseFactoryWrapper.GetConnectionString(mode, out this._connectionString);
			// Multiple active result sets let a query still being enumerated, as in
			// GetSortEngineSchemes, share the connection with further reads of navigation
			// collections made inside the loop.
			this._connectionString += ";MultipleActiveResultSets=True;";

			_context = new SortEngineContext(this._connectionString);
		}

        /// <summary>
        /// One serializer serves both directions: GetSortEngineSort writes SortProperties to the
        /// XML Properties column and GetSort reads it back.
        /// </summary>
        private XmlSerializer _serializer = new XmlSerializer(typeof(SortProperties));

        /// <summary>
        /// Removes the facility links first, then the scheme, and commits both in one SaveChanges;
        /// the result is true only if at least one row was affected.
        /// </summary>
        public bool DeleteSortScheme(SortScheme sortScheme)
        {
            bool isDeleted = true;
            // Find returns null for an unknown id; the link query below needs the entity, so that
            // case returns at once.
            var sortEngineScheme = Get<SortEngineSchemeEF>(sortScheme.SchemeDbId);
            if (sortEngineScheme == null)
            {
                // An id with no stored scheme counts as already deleted, so the method reports
                // success.
                return isDeleted;
            }

            // Every facility link that points at the scheme is marked for removal, whatever its
            // facility.
            var facilitySortEngineSchemes = _context.FacilitySortEngineSchemeEFs.Where(f => f.SortEngineSchemeDbId == sortEngineScheme.SortEngineSchemeDbId);
            if (facilitySortEngineSchemes != null)
            {
                foreach (var facilitySortEngineScheme in facilitySortEngineSchemes)
                {

                    _context.FacilitySortEngineSchemeEFs.Remove(facilitySortEngineScheme);
                }
            }
            if (sortEngineScheme != null)
            {
                Delete(sortEngineScheme);
                isDeleted = _context.SaveChanges() > 0;
            }
            return isDeleted;
        }

        public SortScheme GetSortEngineScheme(int id)
        {
            var sortEngineScheme = Get<SortEngineSchemeEF>(id);
            // CreateSortScheme is called without an organization id, so IsActive comes out false
            // unless a link exists for the default Guid.
            return CreateSortScheme(sortEngineScheme);
        }

        public IEnumerable<SortScheme> GetSortEngineSchemes()
        {
            List<SortScheme> sortSchemeEFs = new List<SortScheme>();
            foreach (var sortSchemeEF in GetContextSortEngineSchemes())
            {
                sortSchemeEFs.Add(CreateSortScheme(sortSchemeEF));
            }
            return sortSchemeEFs;
        }

        /// <summary>
        /// The query is deferred and keeps only schemes whose data provider id matches one of the
        /// injected providers; schemes of other providers are never returned.
        /// </summary>
        private IEnumerable<SortEngineSchemeEF> GetContextSortEngineSchemes()
        {
            IEnumerable<Guid> ids = _sortProviders.Select(s => s.ProviderId);
            return _context.SortEngineSchemeEFs.Where(s => ids.Any(id => id == s.SortSchemeDataProviderId));
        }

        public IEnumerable<SortScheme> GetSortEngineSchemesForOrganization(Guid organizationId)
        {
            List<SortScheme> sortSchemeEFs = new List<SortScheme>();
            foreach (var sortSchemeEF in GetContextSortEngineSchemes())
            {
                // Passing the organization id makes each scheme's IsActive reflect that facility's
                // link.
                sortSchemeEFs.Add(CreateSortScheme(sortSchemeEF, organizationId));
            }
            return sortSchemeEFs;
        }

        /// <summary>
        /// Builds a new scheme entity with its sort tree, optionally links it to a facility, and
        /// saves; returns false when nothing was saved or SaveChanges threw.
        /// </summary>
        public bool InsertSortScheme(SortScheme sortScheme, Guid? organizationId)
        {
            Dictionary<Sort, EngineSortEF> newSorts = new Dictionary<Sort, EngineSortEF>();
            SortEngineSchemeEF sortEngineScheme = new SortEngineSchemeEF() { SortEngineSchemeId = sortScheme.SchemeId, SortSchemeDataProviderId = sortScheme.SortProviderId, Name = sortScheme.Name, CategoryType = sortScheme.SchemeCategory.Id };
            if (organizationId.HasValue)
            {
                FacilitySortEngineSchemeEF facilitySortEngineScheme = new FacilitySortEngineSchemeEF();
                // The link is attached to the new scheme entity, so the save fills in the new
                // scheme's database id.
                facilitySortEngineScheme.SortEngineSchemeDbId = sortEngineScheme.SortEngineSchemeDbId;
                facilitySortEngineScheme.FacilitiesId = organizationId.Value;
                facilitySortEngineScheme.IsActive = sortScheme.IsActive;
                sortEngineScheme.FacilitySortEngineSchemeEFs.Add(facilitySortEngineScheme);
                _context.FacilitySortEngineSchemeEFs.Add(facilitySortEngineScheme);
            }

            for (int index = 0; index < sortScheme.Sorts.Count; index++)
            {
                Sort sort = sortScheme.Sorts[index];
                // The position in the list becomes the stored SortOrder, which CreateSortScheme
                // uses to restore the order on load.
                sort.Index = index;
                EngineSortEF sortEngineSort = GetSortEngineSort(sort, newSorts);
                sortEngineScheme.SortEngineSchemeSortEFs.Add(new SortEngineSchemeSortEF() { EngineSortEF = sortEngineSort, SortEngineSchemeEF = sortEngineScheme, IsParent = true });
                // Child sorts were already recorded by GetSortEngineSort, so newSorts ends up
                // holding every sort in the tree that got a new entity.
                newSorts.Add(sort, sortEngineSort);
            }

            this.Insert(sortEngineScheme);

            bool changesSaved = false;

            try
            {
                // Any exception from the save is caught here and leaves changesSaved false, so
                // callers only see the boolean.
                changesSaved = _context.SaveChanges() > 0;
            }
            catch
            { }
            // Update the ID if changes were accepted
            if (changesSaved)
            {
                sortScheme.SchemeDbId = sortEngineScheme.SortEngineSchemeDbId;
                foreach (KeyValuePair<Sort, EngineSortEF> entry in newSorts)
                {
                    // Copying the generated ids back means a later UpdateSortScheme with the same
                    // objects finds these rows instead of inserting them again.
                    entry.Key.SortDBId = entry.Value.EngineSortDbId;
                }
            }
            return changesSaved;
        }



        /// <summary>
        /// Applies the edited scheme to the stored one: updates or creates the facility link,
        /// renames it, removes sorts no longer listed, then updates existing sorts and links new
        /// ones. Returns false when no stored scheme has SchemeDbId.
        /// </summary>
        public bool UpdateSortScheme(SortScheme sortScheme, Guid? organizationId)
        {
            bool isUpdated = false;
            Dictionary<Sort, EngineSortEF> newSorts = new Dictionary<Sort, EngineSortEF>();

            var sortEngineScheme = Get<SortEngineSchemeEF>(sortScheme.SchemeDbId);
            if (sortEngineScheme != null)
            {
                // With an organization id the facility link is updated if present, otherwise a new
                // one is added for that facility with the scheme's IsActive flag.
                if (organizationId != null)
                {
                    var facilitySortEngineScheme = _context.FacilitySortEngineSchemeEFs.SingleOrDefault(f => f.SortEngineSchemeDbId == sortEngineScheme.SortEngineSchemeDbId && f.FacilitiesId == organizationId);
                    if (facilitySortEngineScheme != null)
                    {
                        facilitySortEngineScheme.SortEngineSchemeDbId = sortScheme.SchemeDbId;
                        facilitySortEngineScheme.FacilitiesId = (Guid)organizationId;
                        facilitySortEngineScheme.IsActive = sortScheme.IsActive;
                    }
                    else
                    {
						facilitySortEngineScheme = new FacilitySortEngineSchemeEF();
                        facilitySortEngineScheme.SortEngineSchemeDbId = sortScheme.SchemeDbId;
                        facilitySortEngineScheme.FacilitiesId = (Guid)organizationId;
                        facilitySortEngineScheme.IsActive = sortScheme.IsActive;
						_context.FacilitySortEngineSchemeEFs.Add(facilitySortEngineScheme);
					}
                }
                sortEngineScheme.Name = sortScheme.Name;

                // Remove the items that are not present
                for (var index = sortEngineScheme.SortEngineSchemeSortEFs.Count - 1; index >= 0; index--)
                {
                    var schemeSort = sortEngineScheme.SortEngineSchemeSortEFs.ElementAt(index);
                    if (!sortScheme.Sorts.Any(s => s.SortDBId == schemeSort.EngineSortDbId))
                    {
                        // A stored top-level sort whose id matches no sort in the edited list is
                        // deleted together with all its descendants.
                        Remove(schemeSort.EngineSortEF);
                    }
                }

                // First add/update the sorts
                for (int index = 0; index < sortScheme.Sorts.Count; index++)
                {
                    Sort sort = sortScheme.Sorts[index];
                    sort.Index = index;

                    // GetSortEngineSort updates a stored sort in place when SortDBId is non-zero,
                    // so only sorts that are not yet linked to the scheme get a new link row.
                    EngineSortEF sortEngineSort = GetSortEngineSort(sort, newSorts);
                    if (!sortEngineScheme.SortEngineSchemeSortEFs.Any(s => s.EngineSortDbId == sortEngineSort.EngineSortDbId && s.SortEngineSchemeDbId == sortEngineScheme.SortEngineSchemeDbId))
                    {
                        sortEngineScheme.SortEngineSchemeSortEFs.Add(new SortEngineSchemeSortEF() { EngineSortEF = sortEngineSort, SortEngineSchemeEF = sortEngineScheme, IsParent = true });
                        newSorts.Add(sort, sortEngineSort);
                    }
                }

                // Skipping SaveChanges when the tracker has nothing pending avoids treating a zero
                // row count as a failure.
                if (_context.ChangeTracker.HasChanges())
                {
                    isUpdated = (_context.SaveChanges() > 0);
                    if (isUpdated)
                    {
                        foreach (KeyValuePair<Sort, EngineSortEF> entry in newSorts)
                        {
                            // Only sorts that got new entities are in newSorts; existing sorts
                            // keep their ids.
                            entry.Key.SortDBId = entry.Value.EngineSortDbId;
                        }
                    }
                }
                else
                {
                    // If we do not save this means that there were no changes the update is successful
                    isUpdated = true;
                }
            }
            return isUpdated;
        }
        public void Refresh()
        {
            // A new context discards every tracked entity and pending change, so subsequent reads
            // come fresh from the database.
            _context = new SortEngineContext(this._connectionString);
        }

        /// <summary>
        /// Saves the scheme as a copy: with all sort ids zeroed, every sort in the tree is inserted
        /// as a new row rather than updated.
        /// </summary>
        public bool SaveAsScheme(SortScheme sortScheme, Guid? organizationId, Dictionary<Guid, Guid> activityConfigurationMapping)
        {
            ClearSortDbIds(sortScheme.Sorts);
            return this.InsertSortScheme(sortScheme, organizationId);
        }

        /// <summary>
        /// Recurses through ChildSorts so ids are cleared at every depth, not only at the top
        /// level.
        /// </summary>
        private void ClearSortDbIds(IEnumerable<Sort> sorts)
        {
            foreach (Sort sort in sorts)
            {
                sort.SortDBId = 0;
                ClearSortDbIds(sort.ChildSorts);
            }
        }

        private void PopulateSorts(IEnumerable<SortEngineSchemeSortEF> SortEngineSchemeSortEFs, ObservableCollection<Sort> sorts)
        {
            foreach (SortEngineSchemeSortEF sortEngineSchemeSortEF in SortEngineSchemeSortEFs)
            {
                sorts.Add(GetSort(sortEngineSchemeSortEF.EngineSortEF));
            }
        }

        /// <summary>
        /// Rebuilds one Sort and, recursively, its descendants from an entity, deserializing the
        /// XML Properties column into rule containers and activities.
        /// </summary>
        private Sort GetSort(EngineSortEF engineSort)
        {
            Sort sort = new Sort()
            {
                Id = engineSort.EngineSortId,
                SortDBId = engineSort.EngineSortDbId,
                Name = engineSort.Name,
            };

            using (StringReader sr = new StringReader(engineSort.Properties))
            {
                SortProperties properties = _serializer.Deserialize(sr) as SortProperties;
                Array.ForEach(properties.SortRulesContainers, s => sort.SortRulesContainers.Add(s));
                Array.ForEach(properties.ActivityInformations, a => sort.Activities.Add(a));
                // Children are added in SortOrder order and take that value as their Index, so
                // SortOrder values 0, 1, 2 come back as positions 0, 1, 2.
                foreach (EngineSortEF engineChildSort in engineSort.EngineSortEFs.OrderBy(s => s.SortOrder))
                {
                    Sort childSort = GetSort(engineChildSort);
                    childSort.ParentSortId = sort.Id;
                    childSort.Index = engineChildSort.SortOrder;
                    sort.ChildSorts.Add(childSort);
                }
            }

            return sort;
        }

        /// <summary>
        /// Marks the entity for deletion and then recurses so every descendant is deleted too, not
        /// only the direct children.
        /// </summary>
        private void Remove(EngineSortEF EngineSortEF)
        {
            Delete(EngineSortEF);

            // Loop through the child engine sorts of the engine sort to delete
            for (var index = EngineSortEF.EngineSortEFs.Count - 1; index >= 0; index--)
            {
                var childEngineSort = EngineSortEF.EngineSortEFs.ElementAt(index);
                this.Remove(childEngineSort);
            }
        }

        /// <summary>
        /// Returns the entity for one Sort: the stored one when SortDBId is non-zero and found,
        /// otherwise a new one, with name, order and properties refreshed and children synced
        /// recursively. Every newly attached child is recorded in newSorts.
        /// </summary>
        private EngineSortEF GetSortEngineSort(Sort sort, Dictionary<Sort, EngineSortEF> newSorts)
        {
            EngineSortEF engineSort = null;

            // SortDBId 0 marks a sort never saved; a non-zero id that Find cannot resolve also
            // falls through to creating a new entity.
            if (sort.SortDBId != 0)
            {
                engineSort = Get<EngineSortEF>(sort.SortDBId);
            }

            if (engineSort != null)
            {
                engineSort.Name = sort.Name;
                engineSort.SortOrder = (short)sort.Index;

                // Delete Child Sorts that are no longer available
                for (var index = engineSort.EngineSortEFs.Count - 1; index >= 0; index--)
                {
                    var childEngineSort = engineSort.EngineSortEFs.ElementAt(index);
                    // Example: stored children with ids 5 and 7 and edited children with ids 5 and
                    // 0 leave 7 deleted, 5 updated and the id-0 child created below.
                    if (!sort.ChildSorts.Any(c => c.SortDBId == childEngineSort.EngineSortDbId))
                    {
                        Remove(childEngineSort);
                    }
                }
            }
            else
            {
                engineSort = new EngineSortEF()
                {
                    Name = sort.Name,
                    SortOrder = (short)sort.Index,
                    EngineSortId = sort.Id
                };
            }

            // Convert the Properties values
            string propertyValue = null;

            using (MemoryStream ms = new MemoryStream())
            {
                _serializer.Serialize(ms, new SortProperties { SortRulesContainers = sort.SortRulesContainers.ToArray(), ActivityInformations = sort.Activities.ToArray() });
                var streamReader = new StreamReader(ms);
                ms.Flush();
                // The serializer leaves the stream positioned at its end, so it is rewound to 0
                // before the reader reads the whole XML text.
                ms.Position = 0;
                propertyValue = streamReader.ReadToEnd();
            }

            engineSort.Properties = propertyValue;

            // Now loop through the child sorts
            for (int index = 0; index < sort.ChildSorts.Count; index++)
            {
                Sort childSort = sort.ChildSorts[index];
                childSort.Index = index;
                EngineSortEF childEngineSort = GetSortEngineSort(childSort, newSorts);
                // A child is attached only when no existing child has the same EngineSortId; an
                // updated child already in the collection is left in place and not added to
                // newSorts.
                if (!engineSort.EngineSortEFs.Any(es => es.EngineSortId == childEngineSort.EngineSortId))
                {
                    engineSort.EngineSortEFs.Add(childEngineSort);
                    newSorts.Add(childSort, childEngineSort);
                }
            }

            return engineSort;
        }


        /// <summary>
        /// Builds the UI scheme from an entity; throws when no injected provider matches the
        /// scheme's provider id or the provider knows no category with its CategoryType.
        /// </summary>
        private SortScheme CreateSortScheme(SortEngineSchemeEF sortEngineScheme, Guid organizationId = default(Guid))
        {
            SortScheme sortScheme = new SortScheme
            {
                SchemeId = sortEngineScheme.SortEngineSchemeId,
                SchemeDbId = sortEngineScheme.SortEngineSchemeDbId,
                Name = sortEngineScheme.Name,
                SortProviderId = sortEngineScheme.SortSchemeDataProviderId,
                //If a facility Sortengine scheme exists with the scheme sortengine DBID and organization id, then schedule scheme associated with  sort engine schemes
                IsActive = sortEngineScheme.FacilitySortEngineSchemeEFs.Where(x => x.FacilitiesId == organizationId).SingleOrDefault(x => x.SortEngineSchemeDbId == sortEngineScheme.SortEngineSchemeDbId) != null
            ? sortEngineScheme.FacilitySortEngineSchemeEFs.Where(x => x.FacilitiesId == organizationId).SingleOrDefault(x => x.SortEngineSchemeDbId == sortEngineScheme.SortEngineSchemeDbId).IsActive : false
            };

            ISortProvider sortProvider = _sortProviders.FirstOrDefault(s => s.ProviderId == sortScheme.SortProviderId);
            if (sortProvider != null)
            {
                sortScheme.SchemeCategory = sortProvider.GetSchemeCategories().FirstOrDefault(s => s.Id == sortEngineScheme.CategoryType);
                if (sortScheme.SchemeCategory != null)
                {
                    // Top-level sorts are ordered by their entity's SortOrder before being
                    // converted, so the list comes back in saved order.
                    PopulateSorts(sortEngineScheme.SortEngineSchemeSortEFs.OrderBy(s => s.EngineSortEF.SortOrder).ToArray(), sortScheme.Sorts);

                    IEnumerable<SortProductType> productTypes = sortProvider.GetProductTypes(sortScheme.SchemeCategory.Id);
                    Dictionary<Type, IEnumerable<FilterDisplayValue>> filterDisplayValues = new Dictionary<Type, IEnumerable<FilterDisplayValue>>();
                    // The sorts are then passed to FilterConditionHelper.RealizeSorts with the
                    // provider's product types for the category and an empty dictionary of filter
                    // display values.
                    FilterConditionHelper.RealizeSorts(sortScheme.Sorts, productTypes, sortProvider, sortScheme.SchemeCategory.Id, filterDisplayValues, null);
                }
                else
                {
                    throw new Exception("SortScheme does not have a valid SchemeCategory");
                }
            }
            else
            {
                throw new Exception("SortScheme is not associated to any available sort providers");
            }

            return sortScheme;
        }

        #region Standard Entity Persistence

        /// <summary>
        /// Get an entity from the database based on Id
        /// </summary>
        /// <typeparam name="T">The type of the entity we are getting from the database</typeparam>
        /// <param name="id">The id of the entity we are getting from the database</param>
        /// <returns>The T entity retrieved from the database</returns>
        private T Get<T>(int id) where T : class
        {
            // Find returns an entity the context already tracks without querying, so repeated gets
            // within one context see pending edits.
            return _context.Set<T>().Find(id);
        }

        /// <summary>
        /// Insert an entity not saved yet into the database
        /// </summary>
        /// <typeparam name="T">The type of the entity we are inserting into the database</typeparam>
        /// <param name="entity">The entity we are inserting into the database</param>
        private void Insert<T>(T entity) where T : class
        {
            _context.Set<T>().Add(entity);
        }

        /// <summary>
        /// Delete an entity from the database
        /// </summary>
        /// <typeparam name="T">The type of the entity we are deleting from the database</typeparam>
        /// <param name="entity">The entity we are deleting from the database</param>
        private void Delete<T>(T entity) where T : class
        {
            _context.Set<T>().Remove(entity);
        }

        #endregion
    }
}
