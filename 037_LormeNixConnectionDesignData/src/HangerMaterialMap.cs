/*
 * Holds two kinds of hanger material lookup. The first is six HangerIdMaterialGuidMap tables, one
 * for each MapID from Suppliers to AnglesAndStraps, which link string ids and material Guids in
 * both directions. The second is a list of ExcludedMaterialsMap entries, each keyed by a material
 * type and an application category Guid. The constructor creates all six tables, and the MapID
 * indexers, Contains, GetStringIdList and GetGuidList forward to the table for the given MapID.
 * Exclusion maps are found by a linear search on their two keys, and the RemoveExcludedMaterial
 * overloads drop a map from the list once it no longer holds materials. Clear and IsEmpty act on
 * both parts.
 */
namespace LormeNix.ConnectionDesign.Data {
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class HangerMaterialMap {

        #region Constants and Fields

        /// <summary>
        /// Values count up from Suppliers = 1, so Suppliers to AnglesAndStraps are 1 to 6 and Last
        /// is 7. IsEmpty walks from Suppliers up to but not including Last. Exclusions and
        /// ConnectorToNailMap sit above Last and get no table in the constructor.
        /// </summary>
        public enum MapID {

            None = 0, Suppliers = 1, Fasteners, Hangers, Connectors,
            ConnectorPieces, AnglesAndStraps, Last, Exclusions,
            ConnectorToNailMap
        }

        /// <summary>
        /// Keyed by MapID and holding HangerIdMaterialGuidMap values. A Hashtable returns null for
        /// a key it lacks, so a lookup for None, Last, Exclusions or ConnectorToNailMap yields null
        /// unless a table was stored for it through the setter.
        /// </summary>
        private Hashtable _hangerIdMaterialGuidTable = null;

        /// <summary>
        /// Exclusion maps in insertion order; GetExcludedMaterialMap returns the first one whose
        /// material type and application category both match.
        /// </summary>
        private List<ExcludedMaterialsMap> _excludedMaterialsMaps;

        #endregion Constants and Fields

        #region Constructors and Destructors

        public HangerMaterialMap()
        {
            _hangerIdMaterialGuidTable = new Hashtable();
            _hangerIdMaterialGuidTable[MapID.Suppliers] = new HangerIdMaterialGuidMap(MapID.Suppliers);
            _hangerIdMaterialGuidTable[MapID.Fasteners] = new HangerIdMaterialGuidMap(MapID.Fasteners);
            _hangerIdMaterialGuidTable[MapID.Hangers] = new HangerIdMaterialGuidMap(MapID.Hangers);
            _hangerIdMaterialGuidTable[MapID.Connectors] = new HangerIdMaterialGuidMap(MapID.Connectors);
            _hangerIdMaterialGuidTable[MapID.ConnectorPieces] = new HangerIdMaterialGuidMap(MapID.ConnectorPieces);
            _hangerIdMaterialGuidTable[MapID.AnglesAndStraps] = new HangerIdMaterialGuidMap(MapID.AnglesAndStraps);

            _excludedMaterialsMaps = new List<ExcludedMaterialsMap>();
        }

        #endregion Constructors and Destructors

        #region Properties

        public List<ExcludedMaterialsMap> ExcludedMaterialsMaps => _excludedMaterialsMaps;

        #endregion

        #region Indexers

        /// <summary>
        /// Returns the table for mapID, or null when none is stored. The setter can replace a
        /// table, and Clear skips a table stored as null.
        /// </summary>
        public HangerIdMaterialGuidMap this[MapID mapID] {
            get {
                return(HangerIdMaterialGuidMap) _hangerIdMaterialGuidTable[mapID];
            }
            set {
                _hangerIdMaterialGuidTable[mapID] = value;
            }
        }

        /// <summary>
        /// The getter returns null when no map matches. The setter keys on the value's own
        /// MaterialCategoryType and ApplicationCategoryId rather than on the index arguments, and
        /// removes a stored map with those keys before adding value; a null value therefore throws
        /// NullReferenceException.
        /// </summary>
        public ExcludedMaterialsMap this[LormeNix.MaterialManagement.BusinessEntities.MATERIAL_TYPE materialCategoryType,
            Guid appCat]
        {
            get {
                return GetExcludedMaterialMap(materialCategoryType, appCat);
            }
            set {
                if(ContainsExcludedMaterialMap(value.MaterialCategoryType, value.ApplicationCategoryId)) {
                    RemoveExcludedMaterialMap(value.MaterialCategoryType, value.ApplicationCategoryId);
                }

                Add(value);
            }
        }

        /// <summary>
        /// Forwards to the table for mapID. A MapID with no table casts to null, so both get and
        /// set throw NullReferenceException; the same holds for the Guid-keyed indexer below.
        /// </summary>
        public Guid this[MapID mapID, string strID] {
            get {
                HangerIdMaterialGuidMap hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) 
                    _hangerIdMaterialGuidTable[mapID];
                return hangerIdMaterialGuidMap[strID];
            }
            set {
                HangerIdMaterialGuidMap hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) 
                    _hangerIdMaterialGuidTable[mapID];
                hangerIdMaterialGuidMap[strID] = value;
            }
        }

        public string this[MapID mapID, Guid guid] {
            get {
                HangerIdMaterialGuidMap hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) 
                    _hangerIdMaterialGuidTable[mapID];
                return hangerIdMaterialGuidMap[guid];
            }
            set {
                HangerIdMaterialGuidMap hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) 
                    _hangerIdMaterialGuidTable[mapID];
                hangerIdMaterialGuidMap[guid] = value;
            }
        }

        #endregion Indexers

        #region Public Methods

        /// <summary>
        /// Empties each of the six tables in place rather than replacing them, skipping any stored
        /// as null, then empties the exclusion list. The tables themselves stay registered.
        /// </summary>
        public void Clear()
        {
            var hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) _hangerIdMaterialGuidTable[MapID.Suppliers];
            if(hangerIdMaterialGuidMap != null) {
                hangerIdMaterialGuidMap.Clear();
            }

            hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) _hangerIdMaterialGuidTable[MapID.Fasteners];
            if(hangerIdMaterialGuidMap != null) {
                hangerIdMaterialGuidMap.Clear();
            }

            hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) _hangerIdMaterialGuidTable[MapID.Hangers];
            if(hangerIdMaterialGuidMap != null) {
                hangerIdMaterialGuidMap.Clear();
            }

            hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) _hangerIdMaterialGuidTable[MapID.Connectors];
            if(hangerIdMaterialGuidMap != null) {
                hangerIdMaterialGuidMap.Clear();
            }

            hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) _hangerIdMaterialGuidTable[MapID.ConnectorPieces];
            if(hangerIdMaterialGuidMap != null) {
                hangerIdMaterialGuidMap.Clear();
            }

            hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) _hangerIdMaterialGuidTable[MapID.AnglesAndStraps];
            if(hangerIdMaterialGuidMap != null) {
                hangerIdMaterialGuidMap.Clear();
            }

            _excludedMaterialsMaps.Clear();
        }

        /// <summary>
        /// Exclusion maps that exist but hold no entries do not count, so a list holding one map
        /// with Count 0 still reports empty. Any entry in any table from Suppliers to
        /// AnglesAndStraps makes the result false.
        /// </summary>
        public bool IsEmpty()
        {
            if(_excludedMaterialsMaps != null && _excludedMaterialsMaps.Count > 0)
            {
                foreach(ExcludedMaterialsMap excludedMaterialsMap in _excludedMaterialsMaps)
                {
                    if(excludedMaterialsMap.Count > 0)
                    {
                        return false;
                    }
                }
            }

            if(_hangerIdMaterialGuidTable != null && _hangerIdMaterialGuidTable.Count > 0)
            {
                // The enum increments over 1 to 6, so tables stored under MapID values at or above
                // Last are never looked at.
                for(MapID mapID = MapID.Suppliers; mapID < MapID.Last; mapID++)
                {
                    HangerIdMaterialGuidMap hangerIdMaterialGuidMap = this[mapID];
                    if(hangerIdMaterialGuidMap.Count > 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public bool Contains(MapID mapID, string strID)
        {
            HangerIdMaterialGuidMap hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) 
                _hangerIdMaterialGuidTable[mapID];
            return hangerIdMaterialGuidMap.Contains(strID);
        }

        public bool Contains(MapID mapID, Guid guid)
        {
            HangerIdMaterialGuidMap hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) 
                _hangerIdMaterialGuidTable[mapID];
            return hangerIdMaterialGuidMap.Contains(guid);
        }

        public List<String> GetStringIdList(MapID mapID, Guid guid)
        {
            HangerIdMaterialGuidMap hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) 
                _hangerIdMaterialGuidTable[mapID];
            return hangerIdMaterialGuidMap.GetStringIdList(guid);
        }

        public List<Guid> GetGuidList(MapID mapID, string id)
        {
            HangerIdMaterialGuidMap hangerIdMaterialGuidMap = (HangerIdMaterialGuidMap) 
                _hangerIdMaterialGuidTable[mapID];
            return hangerIdMaterialGuidMap.GetGuidList(id);
        }

        /// <summary>
        /// Asks each of the six tables to sort itself; the order used is decided by
        /// HangerIdMaterialGuidMap.Sort.
        /// </summary>
        public void SortByLegacyIds()
        {
            this[MapID.Suppliers].Sort();
            this[MapID.Fasteners].Sort();
            this[MapID.Hangers].Sort();
            this[MapID.Connectors].Sort();
            this[MapID.ConnectorPieces].Sort();
            this[MapID.AnglesAndStraps].Sort();
        }

        public bool ContainsExcludedMaterialMap(LormeNix.MaterialManagement.BusinessEntities.MATERIAL_TYPE materialCategoryType,
            Guid appCat)
        {
            return GetExcludedMaterialMap(materialCategoryType, appCat) != null;
        }

        public void RemoveExcludedMaterialMap(LormeNix.MaterialManagement.BusinessEntities.MATERIAL_TYPE materialCategoryType,
            Guid appCat)
        {
            ExcludedMaterialsMap excludedMaterialsMap = GetExcludedMaterialMap(materialCategoryType, appCat);
            if(excludedMaterialsMap != null) {
                Remove(excludedMaterialsMap);
            }
        }

        /// <summary>
        /// Removes the given instance if the list holds it, as judged by the list's equality check;
        /// an absent map is ignored.
        /// </summary>
        public void Remove(ExcludedMaterialsMap excludedMaterialsMap)
        {
            if 
                (_excludedMaterialsMaps != null &&
                _excludedMaterialsMaps.Contains(excludedMaterialsMap)) {
                _excludedMaterialsMaps.Remove(excludedMaterialsMap);
            }
        }

        /// <summary>
        /// Skips a map already in the list, as judged by the list's equality check, but allows a
        /// second map with the same material type and application category. The key-based indexer
        /// setter removes such a map first.
        /// </summary>
        public void Add(ExcludedMaterialsMap excludedMaterialsMap)
        {
            if 
                (_excludedMaterialsMaps != null &&
                !_excludedMaterialsMaps.Contains(excludedMaterialsMap)) {
                _excludedMaterialsMaps.Add(excludedMaterialsMap);
            }
        }

        public ExcludedMaterialsMap GetExcludedMaterialMap(LormeNix.MaterialManagement.BusinessEntities.MATERIAL_TYPE materialCategoryType,
            Guid appCat)
        {
            if(_excludedMaterialsMaps != null)
            {
                foreach(ExcludedMaterialsMap excludedMaterialsMap in _excludedMaterialsMaps)
                {
                    if
                        (excludedMaterialsMap.MaterialCategoryType == materialCategoryType &&
                        excludedMaterialsMap.ApplicationCategoryId == appCat)
                    {
                        return excludedMaterialsMap;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes one material from the map with the given keys. When that map's ExcludedMaterials
        /// is then empty, the whole map leaves the list, so GetExcludedMaterialMap afterwards
        /// returns null for those keys.
        /// </summary>
        public void RemoveExcludedMaterial(Guid materialGuid,
            LormeNix.MaterialManagement.BusinessEntities.MATERIAL_TYPE materialCategoryType, Guid appCat)
        {
            ExcludedMaterialsMap excludedMaterialsMap = GetExcludedMaterialMap(materialCategoryType, appCat);
            if(excludedMaterialsMap != null && excludedMaterialsMap.Contains(materialGuid)) {
                excludedMaterialsMap.ExcludedMaterials.Remove(materialGuid);
                if(excludedMaterialsMap.ExcludedMaterials == null ||
                    excludedMaterialsMap.ExcludedMaterials.Count == 0) {
                    Remove(excludedMaterialsMap);
                }
            }
        }

        /// <summary>
        /// Removes the material from every exclusion map that holds it. Maps left empty are
        /// gathered first and taken out of the list only after the loop, because removing from a
        /// List while a foreach enumerates it throws InvalidOperationException.
        /// </summary>
        public void RemoveExcludedMaterial(Guid materialGuid)
        {
            if(materialGuid != Guid.Empty) {
                if(_excludedMaterialsMaps != null) {
                    List<ExcludedMaterialsMap> removableExcludedMaterialsMaps = new List<ExcludedMaterialsMap>();
                    foreach(ExcludedMaterialsMap excludedMatsMap in _excludedMaterialsMaps) {
                        if(excludedMatsMap.Contains(materialGuid)) {
                            excludedMatsMap.Remove(materialGuid);
                            if
                                (excludedMatsMap.IsEmpty() &&
                                !removableExcludedMaterialsMaps.Contains(excludedMatsMap)) {
                                removableExcludedMaterialsMaps.Add(excludedMatsMap);
                            }
                        }
                    }

                    if(removableExcludedMaterialsMaps.Count > 0) {
                        foreach(ExcludedMaterialsMap removableMap in removableExcludedMaterialsMaps) {
                            _excludedMaterialsMaps.Remove(removableMap);
                        }
                    }
                }
            }
        }
        #endregion Public Methods
    }
}
