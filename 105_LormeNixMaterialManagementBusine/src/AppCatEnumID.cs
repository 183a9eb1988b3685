/*
 * Maps application category enum values to their ids and back. All three maps are built once, in
 * the static constructor, from the data model's required application categories. The forward map
 * holds one id per enum value, while the reverse map can hold several enum values that share one
 * id. A third map pairs each assembly category id (beams, content) with its connector category id,
 * and gets an entry only when both ids are present. Lookups only read these maps and return
 * Guid.Empty or an empty sequence on a miss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Data interface into when finding the right AppCat id.
    /// </summary>
    public static class AppCatEnumID
    {
        /// <summary>
        /// One id per enum value, filled with Add, so a second entry for the same enum byte would
        /// throw during type initialization.
        /// </summary>
        private static readonly Dictionary<ApplicationCategoryEnum, Guid> _appCatIds;
        /// <summary>
        /// Reverse map: the list for an id gathers every enum value whose entry carried that id, in
        /// the order the data handle returned them.
        /// </summary>
        private static readonly Dictionary<Guid, List<ApplicationCategoryEnum>> _appCatEnums;
        /// <summary>
        /// Keys are assembly category ids and values are their connector category ids; it holds at
        /// most two entries, one for beams and one for content.
        /// </summary>
        private static readonly Dictionary<Guid, Guid> _assemblyToConnectorDictionary;

        static AppCatEnumID()
        {
            _appCatIds = new Dictionary<ApplicationCategoryEnum, Guid>();
            _appCatEnums = new Dictionary<Guid, List<ApplicationCategoryEnum>>();

            DataModel model = DataModel.Instance;
            foreach (KeyValuePair<Guid, byte> id_key in model.DataHandle.GetRequiredApplicationCategories())
            {
                Guid id = id_key.Key;
                // Empty ids are left out of both maps, so a later Lookup of such an enum value
                // falls through to the Guid.Empty miss path.
                if (id == Guid.Empty)
                {
                    continue;
                }
                // The byte from the data handle is cast straight to the enum, with no range check.
                ApplicationCategoryEnum key = (ApplicationCategoryEnum)id_key.Value;
                _appCatIds.Add(key, id_key.Key);

                List<ApplicationCategoryEnum> value;
                if (!_appCatEnums.TryGetValue(id, out value))
                {
                    value = new List<ApplicationCategoryEnum>();
                    _appCatEnums.Add(id, value);
                }
                value.Add(key);
            }
            _assemblyToConnectorDictionary = new Dictionary<Guid, Guid>();

            Guid beamsId;
            // A beams entry is made only when both Beams and BeamConnectors have ids; otherwise
            // IsAssemblyApplicationCategoryId is false for the beams id.
            if (_appCatIds.TryGetValue(ApplicationCategoryEnum.Beams, out beamsId) && beamsId != Guid.Empty)
            {
                Guid beamConnectorsId;
                if (_appCatIds.TryGetValue(ApplicationCategoryEnum.BeamConnectors, out beamConnectorsId))
                {
                    _assemblyToConnectorDictionary.Add(beamsId, beamConnectorsId);
                }
            }
            Guid contentId;
            if (_appCatIds.TryGetValue(ApplicationCategoryEnum.Content, out contentId))
            {
                Guid contentConnectorsId;
                if (_appCatIds.TryGetValue(ApplicationCategoryEnum.Connectors, out contentConnectorsId))
                {
                    _assemblyToConnectorDictionary.Add(contentId, contentConnectorsId);
                }
            }
        }

        public static Guid Lookup(ApplicationCategoryEnum appCatEnum)
        {
            Guid id;
            if (_appCatIds.TryGetValue(appCatEnum, out id))
            {
                return id;
            }
            return Guid.Empty;
        }

        public static IEnumerable<ApplicationCategoryEnum> Lookup(Guid appCatId)
        {
            List<ApplicationCategoryEnum> appCatEnums;
            if (_appCatEnums.TryGetValue(appCatId, out appCatEnums))
            {
                return appCatEnums;
            }
            return Enumerable.Empty<ApplicationCategoryEnum>();
        }

        /// <summary>
        /// Boolean indicates whether appCat is one of the two assembly application categories (4.x version).
        /// </summary>
        public static bool IsAssemblyApplicationCategoryId(Guid appCatId)
        {
            // True only for an id that has a connector entry, for example the beams id when
            // BeamConnectors is also present.
            return _assemblyToConnectorDictionary.ContainsKey(appCatId);
        }

        /// <summary>
        /// Enumerable of ApplicationCategoryEnum/id pairs
        /// </summary>
        public static IEnumerable<KeyValuePair<ApplicationCategoryEnum, Guid>> GetApplicationCataegoryEnumIdPairs()
        {
            // Returns the dictionary itself, typed as a sequence, so callers see every enum/id
            // pair whose id was non-empty.
            return  _appCatIds;
        }

        public static Guid GetApplicationCategoryId(ApplicationCategoryEnum appCatEnum)
        {
            return Lookup(appCatEnum);
        }

        /// <summary>
        /// The assembly application categories that have a connector category (beams, content).
        /// </summary>
        public static IEnumerable<Guid> AssemblyApplicationCategoryIds => _assemblyToConnectorDictionary.Keys.ToList();

        /// <summary>
        /// The connector category of an assembly category, or Guid.Empty.
        /// </summary>
        public static Guid GetConnectorApplicationCategoryId(Guid assemblyAppCatId)
        {
            // A miss, including any id that is not an assembly category, gives Guid.Empty.
            return _assemblyToConnectorDictionary.TryGetValue(assemblyAppCatId, out Guid connectorId) ? connectorId : Guid.Empty;
        }

        /// <summary>
        /// The assembly category whose connector category this is, or Guid.Empty.
        /// </summary>
        public static Guid GetAssemblyApplicationCategoryId(Guid connectorAppCatId)
        {
            // FirstOrDefault over the pairs returns default(KeyValuePair) when nothing matches,
            // and its Key is Guid.Empty; the extra condition makes an empty argument give
            // Guid.Empty as well.
            return _assemblyToConnectorDictionary.FirstOrDefault(pair => pair.Value == connectorAppCatId && connectorAppCatId != Guid.Empty).Key;
        }
    }
}
