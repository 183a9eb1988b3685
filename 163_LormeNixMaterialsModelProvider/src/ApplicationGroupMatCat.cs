using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// ApplicationGroup lookup by material category and exclusions
    /// </summary>
    /// <remarks>
    /// This class replaces the prior implementation which looked up
    /// and application group by material category Id, then checked the exclusions.
    ///
    /// This implementation replaces this prior behavior with one that delivers the
    /// same results while performing consolidated queries at load-time;
    /// all post-load processing has no DB calls, but selects the correct
    /// group based on excluded material Id. There are far fewer database calls,
    /// and use of composite collections {app categories,exclusions} instead of materials
    /// (typically, there are fewer instances of collections of app cat exclusions than material-derived collections)
    /// for group instantiation.
    /// </remarks>
    sealed class ApplicationGroupMatCat
    {
        /// <summary>
        /// Runs two queries up front so GetGroup needs no database access afterwards.
        /// </summary>
        internal static ApplicationGroupMatCat Create(Connection.Handle handle, Guid matCatId)
        {
            HashSet<Guid> fullAppCatIds = SqlApplicationMaterialCategory.Select(handle, matCatId);
            AppCatList.Factory keyListFactory = AppCatList.Factory.CreateFactory(fullAppCatIds);
            List<AppCatKey> availableAppCats = new List<AppCatKey>();
            foreach (Guid id in fullAppCatIds)
            {
                // Every id comes from the set the factory was built from, so the null check never
                // skips here.
                AppCatKey availableAppCat = keyListFactory.GetKey(id);
                if (availableAppCat != null)
                    availableAppCats.Add(availableAppCat);
            }
            AppCatList appCatList = keyListFactory.Create(availableAppCats);
            AppCatDictionary excludedAppCats = SqlExcludedMaterial.Select(handle, keyListFactory, matCatId);
            return new ApplicationGroupMatCat(matCatId, keyListFactory, appCatList, excludedAppCats);
        }

        private readonly Guid _matCatId;
        private readonly AppCatList.Factory _keyListFactory;
        private readonly AppCatList _appCatList;
        private readonly AppCatDictionary _excludedAppCats;
        private readonly Dictionary<AppCatList, ApplicationGroup> _groups;

        public Guid MatCatId { get { return _matCatId; } }

        private ApplicationGroupMatCat(Guid matCatId, AppCatList.Factory keyListFactory, AppCatList appCatList, AppCatDictionary excludedAppCats)
        {
            _matCatId = matCatId;
            _keyListFactory = keyListFactory;
            _appCatList = appCatList;
            _excludedAppCats = excludedAppCats;
            _groups = new Dictionary<AppCatList, ApplicationGroup>();
        }

        public ApplicationGroup GetGroup(Guid materialId)
        {
            // Materials without exclusions are expected to map to the empty list, giving the full
            // set.
            AppCatList excluded = _excludedAppCats[materialId];
            AppCatList net = _appCatList.Exclude(excluded);
            ApplicationGroup group;
            // Lists are interned, so materials with identical net categories share one group.
            if (!_groups.TryGetValue(net, out group))
            {
                // Each group gets a fresh random id, so ids differ between loads of the same
                // category.
                group = new ApplicationGroup(Guid.NewGuid(), net.ToIds());
                _groups.Add(net, group);
            }
            return group;
        }
    }
}
