/*
 * Groups non-design, ply-design and spacing-design selections into three dictionaries. The key is
 * the selected material's ID string followed by the consider list's ID string. A selection missing
 * either produces an empty key, is never stored and is never reported as contained. A duplicate
 * key keeps the first entry, and any other selection type is ignored. Enumeration and GetList
 * return non-design, then ply, then spacing entries.
 */
using System.Collections;
using System.Collections.Generic;

namespace Daldaren.Materials
{
    public class MaterialSelectionDictionary : IEnumerable<MaterialSelection>
    {
        Dictionary<string, NonDesignSelection > _nonDesignSelections;
        Dictionary<string, PlyDesignSelection> _plyDesignSelections;
        Dictionary<string, SpacingDesignSelection> _spacingDesignSelections;
        /// <summary>
        /// These are the live dictionaries, so entries added through them skip the key checks in
        /// Add.
        /// </summary>
        public Dictionary<string, NonDesignSelection> NonDesignSelections
        {
            get
            {
                return _nonDesignSelections;
            }
        }

        public Dictionary<string, PlyDesignSelection> PlyDesignSelections
        {
            get
            {
                return _plyDesignSelections;
            }
        }
        public Dictionary<string, SpacingDesignSelection> SpacingDesignSelections
        {
            get
            {
                return _spacingDesignSelections;
            }
        }
        public int Count
        {
            get
            {
                return _nonDesignSelections.Count + _plyDesignSelections.Count + _spacingDesignSelections.Count;
            }
        }

        public MaterialSelectionDictionary()
        {
            _nonDesignSelections = new Dictionary<string, NonDesignSelection >();
            _plyDesignSelections = new Dictionary<string, PlyDesignSelection>();
            _spacingDesignSelections = new Dictionary<string, SpacingDesignSelection>();
        }

        public string BuildKey(ConsiderList considerList, IInventoryMaterial material)
        {
            if (material == null || considerList == null)
            {
                return "";
            }

            // The two IDs are joined with no separator.
            return material.ID.ToString() + considerList.ID.ToString();
        }

        public void Add(NonDesignSelection nonDesignSelection)
        {
            string key = BuildKey(nonDesignSelection.SelectedInventoryConsiderList, nonDesignSelection.SelectedInventoryMaterial);

            // An empty key or an existing key makes the call do nothing, so the first selection
            // added for a pair is kept.
            if (key != "" && !_nonDesignSelections.ContainsKey(key))
            {
                _nonDesignSelections.Add(key, nonDesignSelection);
            }
        }

        public void Add(PlyDesignSelection plyDesignSelection)
        {
            string key = BuildKey(plyDesignSelection.SelectedInventoryConsiderList, plyDesignSelection.SelectedInventoryMaterial);
            if (key != "" && !_plyDesignSelections.ContainsKey(key))
            {
                _plyDesignSelections.Add(key, plyDesignSelection);
            }
        }

        public void Add(SpacingDesignSelection spacingDesignSelection)
        {
            string key = BuildKey(spacingDesignSelection.SelectedInventoryConsiderList, spacingDesignSelection.SelectedInventoryMaterial);
            if (key != "" && !_spacingDesignSelections.ContainsKey(key))
            {
                _spacingDesignSelections.Add(key, spacingDesignSelection);
            }
        }

        /// <summary>
        /// Selections of any other type, such as MaterialDesignSelection, are ignored.
        /// </summary>
        public void AddSelection(MaterialSelection selection)
        {
            if (selection is NonDesignSelection )
            {
                Add((NonDesignSelection)selection);
            }
            else if (selection is PlyDesignSelection)
            {
                Add((PlyDesignSelection)selection);
            }
            else if (selection is SpacingDesignSelection)
            {
                Add((SpacingDesignSelection)selection);
            }
        }

        public bool Contains(NonDesignSelection nonDesignSelection)
        {
            string key = BuildKey(nonDesignSelection.SelectedInventoryConsiderList, nonDesignSelection.SelectedInventoryMaterial);

            return key != "" && _nonDesignSelections.ContainsKey(key);
        }

        public bool Contains(PlyDesignSelection plyDesignSelection)
        {
            string key = BuildKey(plyDesignSelection.SelectedInventoryConsiderList, plyDesignSelection.SelectedInventoryMaterial);
            return key != "" && _plyDesignSelections.ContainsKey(key);
        }

        public bool Contains(SpacingDesignSelection spacingDesignSelection)
        {
            string key = BuildKey(spacingDesignSelection.SelectedInventoryConsiderList, spacingDesignSelection.SelectedInventoryMaterial);
            return key != "" && _spacingDesignSelections.ContainsKey(key);
        }

        public bool ContainsSelection(MaterialSelection selection)
        {
            if (selection is NonDesignSelection)
            {
                return Contains((NonDesignSelection)selection);
            }
            else if (selection is PlyDesignSelection)
            {
                return Contains((PlyDesignSelection)selection);
            }
            else if (selection is SpacingDesignSelection)
            {
                return Contains((SpacingDesignSelection)selection);
            }
            // Other selection types are reported as not contained.
            return false;
        }

        public List<MaterialSelection> GetList()
        {
            // Returns a new list on each call, so changing it does not affect the dictionaries.
            List<MaterialSelection> result = new List<MaterialSelection>();
            foreach (KeyValuePair<string, NonDesignSelection> kvp in _nonDesignSelections)
            {
                result.Add(kvp.Value);
            }
            foreach (KeyValuePair<string, PlyDesignSelection> kvp in _plyDesignSelections)
            {
                result.Add(kvp.Value);
            }
            foreach (KeyValuePair<string, SpacingDesignSelection> kvp in _spacingDesignSelections)
            {
                result.Add(kvp.Value);
            }
            return result;
        }
        #region IEnumerable<MaterialSelection>
        public IEnumerator<MaterialSelection> GetEnumerator()
        {
            // Yields lazily, so changing a dictionary during enumeration makes Dictionary throw
            // InvalidOperationException.
            foreach (KeyValuePair<string, NonDesignSelection> kvp in _nonDesignSelections)
            {
                yield return kvp.Value;
            }
            foreach (KeyValuePair<string, PlyDesignSelection> kvp in _plyDesignSelections)
            {
                yield return kvp.Value;
            }
            foreach (KeyValuePair<string, SpacingDesignSelection> kvp in _spacingDesignSelections)
            {
                yield return kvp.Value;
            }
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

    }
}
