/*
 * Keeps three lists of ply numbers, for gable studs, fillers and overhangs, each with an all-plies
 * flag, all expressed against a stored ply count (_nTrussPly) that starts at 2. The Set methods
 * fill the lists from comma-separated text. The Get methods read them, and whenever the requested
 * count differs from the stored one they first remap all three lists together. A requested count
 * of 1 bypasses stored state and yields a fresh list holding 1. Clone, Copy and the serialization
 * constructor carry the lists, the count and a version check across copies and saved data.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
    [Serializable]
    public class SpecialQuantities : ISpecialQuantities, ISettingsPluginProperties, IPersistedProperties, ICloneable, ISerializable
    {
        /// <summary>
        /// These start true here and are set true again by Initialize, so both constructors begin
        /// with all three flags true.
        /// </summary>
        bool _gableStudAllPlies = true;
        bool _fillerAllPlies = true;
        bool _overhangAllPlies = true;

        /// <summary>
        /// Cleared by Initialize and set true by the serialization constructor when the restored
        /// version differs from currentVersion; Copy carries it over.
        /// </summary>
        public bool Unique {
			get { return unique; }
			set { unique = value; }
		}
		private bool unique;

		public bool GableStudAllPlies
        {
            get { return _gableStudAllPlies; }
            set { _gableStudAllPlies = value; }
        }
        public bool FillerAllPlies
        {
            get { return _fillerAllPlies; }
            set { _fillerAllPlies = value; }
        }
        public bool OverhangAllPlies
        {
            get { return _overhangAllPlies; }
            set { _overhangAllPlies = value; }
        }

        /// <summary>
        /// Reads through GetGableStudPlies() with the stored count, so reading it can add the
        /// default ply 2 to an empty list, and unless that count is 1 it returns the stored list
        /// itself rather than a copy.
        /// </summary>
        public IList<int> GableStudPliesProperty { get { return GetGableStudPlies(); } }
        public PersistedPropertiesFlags SettingFlags
        {
            get { return _settingFlags; }
            set { _settingFlags = value; }
        }
        public string SettingName
        {
            get { return _settingName; }
            set { _settingName = value; }
        }


        /// <summary>
        /// Initialize puts 1 in each list, and the Get methods put a default back into a list they
        /// find empty.
        /// </summary>
        private ExtendedList<int> _gableStudPlies;
        private ExtendedList<int> _fillerPlies;
        private ExtendedList<int> _overhangPlies;

        /// <summary>
        /// Count the three lists are currently expressed against; AdjustPlies remaps them whenever
        /// a Get method or SetSpecialQuantitiesPlies moves it to another value.
        /// </summary>
        private int _nTrussPly = 2;

        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;

        #region Versioning
        /// <summary>
        /// Initialize does not touch this, so it keeps the language default 0 unless SetFields
        /// restores it.
        /// </summary>
        private sbyte version;
        const sbyte currentVersion = 1;
        #endregion

        public SpecialQuantities()
        {
            Initialize();
            version = currentVersion;
        }

        /// <summary>
        /// Initialize runs first so every field holds its default before
        /// SerializationHelper.SetFields applies the saved data. A version differing from
        /// currentVersion, including 0 when none was restored, marks the object Unique and is then
        /// raised to currentVersion.
        /// </summary>
        public SpecialQuantities(SerializationInfo info, StreamingContext context)
        {
            Initialize();
            SerializationHelper.SetFields(this, info, context);
            if (version != currentVersion)
            {
                unique = true;
                version = currentVersion;
            }
        }

        #region ISpecialQuantities Members

        /// <summary>
        /// Resets everything: flags true, ply count 2, each list a new list holding only 1, no
        /// setting flags, empty name, not Unique. Because new lists are created, a list handed out
        /// earlier by a Get method is no longer the stored one.
        /// </summary>
        public virtual void Initialize()
        {
            GableStudAllPlies = true;
            FillerAllPlies = true;
            OverhangAllPlies = true;

            _nTrussPly = 2;
            _gableStudPlies = new ExtendedList<int>();
            _gableStudPlies.Add(1);
            _fillerPlies = new ExtendedList<int>();
            _fillerPlies.Add(1);
            _overhangPlies = new ExtendedList<int>();
            _overhangPlies.Add(1);

            SettingFlags = PersistedPropertiesFlags.None;
            SettingName = String.Empty;
            Unique = false;
        }
        /// <summary>
        /// Text such as "1, 3" gives {1, 3}: blank items between commas are skipped and duplicates
        /// are kept, while blank text or Facility gives {1}. sPlies must not be null. An item that
        /// is not an integer makes Convert.ToInt32 throw after the list was cleared, leaving only
        /// the items parsed before it.
        /// </summary>
        public void SetOverhangPlies(String sPlies)
        {
            _overhangPlies.Clear();
            if (sPlies.Trim() == "" || sPlies.Trim() == "Facility")
            {
                _overhangPlies.Add(1);
                return;
            }

            char[] delimiter = { ',' };
            string[] list = sPlies.Split(delimiter);
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = list[i].Trim();
                if (list[i] != "")
                {
                    _overhangPlies.Add(Convert.ToInt32(list[i]));
                }
            }

        }
        /// <summary>
        /// Same parsing as SetOverhangPlies, for the gable stud list; the numbers are not checked
        /// against the stored ply count.
        /// </summary>
        public void SetGableStudPlies(String sPlies)
        {
            _gableStudPlies.Clear();
            if (sPlies.Trim() == "" || sPlies.Trim() == "Facility")
            {
                _gableStudPlies.Add(1);
                return;
            }

            char[] delimiter = { ',' };
            string[] list = sPlies.Split(delimiter);
            for (int i = 0; i < list.Length; i++)
            { 
                list[i] = list[i].Trim();
                if (list[i] != "")
                {
                    _gableStudPlies.Add(Convert.ToInt32(list[i]));
                }
            }

        }
        /// <summary>
        /// Same parsing again, for the filler list.
        /// </summary>
        public void SetFillerPlies(String sPlies)
        {
            _fillerPlies.Clear();
            if (sPlies.Trim() == "" || sPlies.Trim() == "Facility")
            {
                _fillerPlies.Add(1);
                return;
            }

            char[] delimiter = { ',' };
            string[] list = sPlies.Split(delimiter);
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = list[i].Trim();
                if (list[i] != "")
                {
                    _fillerPlies.Add(Convert.ToInt32(list[i]));
                }
            }
        }

        /// <summary>
        /// Remaps one list in place. On an increase the old top ply is swapped for the new top ply,
        /// so 2 to 4 turns {1, 2} into {1, 4}, while a list without the old top ply, such as {1},
        /// is left unchanged. On a decrease it counts the run of plies held from the top down to 2,
        /// removes that run, adds as many top plies of the new count, then drops anything above the
        /// new count.
        /// </summary>
        private void AdjustPlies(ref ExtendedList<int> al, int iOldTrussPly, int iNewTrussPly)
        {
            int i;

            if (iNewTrussPly == iOldTrussPly)
                return;

            if (iNewTrussPly > iOldTrussPly)
            {
                if (al.Contains(iOldTrussPly))
                {
                    al.Remove(iOldTrussPly);
                    al.Add(iNewTrussPly);
                    return;
                }
            }
            else
            {
                // Counts from _nTrussPly, which every caller also passes as iOldTrussPly. For 4 to
                // 2 with {1, 3, 4}: 4 and 3 are held and 2 is not, so iRmIndex is 2. Removing 4
                // and 3 leaves {1}, and adding 2 and 1 gives {1, 2}, since 1 is already present.
                Int32 iRmIndex = 0;
                for (i = _nTrussPly; i > 1 && al.Contains(i); i--)
                    iRmIndex++;

                for (i = 0; i < iRmIndex; i++)
                    al.Remove(_nTrussPly - i);

                for (i = 0; i < iRmIndex; i++)
                    if (!al.Contains(iNewTrussPly - i))
                        al.Add(iNewTrussPly - i);

                // Steps i back after RemoveAt so the element shifted into slot i is checked too;
                // this drops plies above the new count outside the top run, e.g. 3 from {1, 3}
                // when going 4 to 2.
                for (i = 0; i < al.Count; i++)
                {
                    if (al[i] > iNewTrussPly)
                    {
                        al.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// A count of 1 gets a new {1} and leaves stored state alone. Otherwise the stored overhang
        /// list itself is returned, so caller edits change this object, and an empty list first
        /// gets the default ply 1.
        /// </summary>
        public ExtendedList<int> GetOverhangPlies(int iTrussPly)
        {
            if (iTrussPly == 1)
            {
                ExtendedList<int> alRet = new ExtendedList<int>();
                alRet.Add(1);
                return alRet;
            }

            if (iTrussPly != _nTrussPly)
            {
                AdjustPlies(ref _overhangPlies, _nTrussPly, iTrussPly);
                AdjustPlies(ref _gableStudPlies, _nTrussPly, iTrussPly);
                AdjustPlies(ref _fillerPlies, _nTrussPly, iTrussPly);
                _nTrussPly = iTrussPly;
            }
            if (_overhangPlies.Count == 0)
            {
                _overhangPlies.Add(1);
            }
            return _overhangPlies;
        }

        /// <summary>
        /// Uses the stored count, so no remap happens, though an empty list can still receive its
        /// default.
        /// </summary>
        public IList<int> GetOverhangPlies()
        {
            return GetOverhangPlies(_nTrussPly);
        }

        public ExtendedList<int> GetGableStudPlies(int iTrussPly)
        {
            if (iTrussPly == 1)
            {
                ExtendedList<int> alRet = new ExtendedList<int>();
                alRet.Add(1);
                return alRet;
            }

            // All three lists are remapped here before _nTrussPly changes, so they share the same
            // old count.
            if (iTrussPly != _nTrussPly)
            {
                AdjustPlies(ref _overhangPlies, _nTrussPly, iTrussPly);
                AdjustPlies(ref _gableStudPlies, _nTrussPly, iTrussPly);
                AdjustPlies(ref _fillerPlies, _nTrussPly, iTrussPly);
                _nTrussPly = iTrussPly;
            }
            // The gable stud default for an empty list is ply 2, not the 1 used for overhangs.
            if (_gableStudPlies.Count == 0)
            {
                _gableStudPlies.Add(2);
            }
            return _gableStudPlies;
        }
        public IList<int> GetGableStudPlies()
        {
            return GetGableStudPlies(_nTrussPly);
        }
        /// <summary>
        /// Goes through GetGableStudPlies, so asking with a different count remaps all three lists
        /// as a side effect.
        /// </summary>
        public int GetGableStudPlyCount(int iTrussPly)
        {
            return GetGableStudPlies(iTrussPly).Count;
        }
        /// <summary>
        /// Same steps as GetGableStudPlies, with ply 2 also the filler default for an empty list.
        /// </summary>
        public ExtendedList<int> GetFillerPlies(int iTrussPly)
        {
            if (iTrussPly == 1)
            {
                ExtendedList<int> alRet = new ExtendedList<int>();
                alRet.Add(1);
                return alRet;
            }

            if (iTrussPly != _nTrussPly)
            {
                AdjustPlies(ref _overhangPlies, _nTrussPly, iTrussPly);
                AdjustPlies(ref _gableStudPlies, _nTrussPly, iTrussPly);
                AdjustPlies(ref _fillerPlies, _nTrussPly, iTrussPly);
                _nTrussPly = iTrussPly;
            }
            if (_fillerPlies.Count == 0)
            {
                _fillerPlies.Add(2);
            }
            return _fillerPlies;
        }
        public IList<int> GetFillerPlies()
        {
            return GetFillerPlies(_nTrussPly);
        }
        /// <summary>
        /// Remaps without the early return for 1 and without filling empty lists, so after a move
        /// to 1 the stored lists can differ from the fresh {1} the Get methods return for that
        /// count.
        /// </summary>
        public void SetSpecialQuantitiesPlies(int iTrussPly)
        {
            if (iTrussPly != _nTrussPly)
            {
                AdjustPlies(ref _overhangPlies, _nTrussPly, iTrussPly);
                AdjustPlies(ref _gableStudPlies, _nTrussPly, iTrussPly);
                AdjustPlies(ref _fillerPlies, _nTrussPly, iTrussPly);
                _nTrussPly = iTrussPly;
            }
        }
        public int GetSpecialQuantitiesPlies()
        {
            return _nTrussPly;
        }
        public int GetOverhangPlyCount(int iTrussPly)
        {
            return GetOverhangPlies(iTrussPly).Count;
        }
        public int GetFillerPlyCount(int iTrussPly)
        {
            return GetFillerPlies(iTrussPly).Count;
        }
        /// <summary>
        /// MemberwiseClone copies flags, count, name and version but shares the three list
        /// references, so each is replaced by its ShallowClone result.
        /// </summary>
        public virtual object Clone()
        {
            SpecialQuantities retVal = (SpecialQuantities)this.MemberwiseClone();
            retVal._fillerPlies = (ExtendedList<int>)_fillerPlies.ShallowClone();
            retVal._gableStudPlies = (ExtendedList<int>)_gableStudPlies.ShallowClone();
            retVal._overhangPlies = (ExtendedList<int>)_overhangPlies.ShallowClone();
            return retVal;
        }

        /// <summary>
        /// Writes into this object's existing lists through ShallowCopy instead of replacing them,
        /// and sets _nTrussPly directly so no remap runs; version is not copied.
        /// </summary>
        public virtual void Copy(SpecialQuantities from)
        {
            if (from == null || this == from)
                return;

            GableStudAllPlies = from.GableStudAllPlies;
            FillerAllPlies = from.FillerAllPlies;
            OverhangAllPlies = from.OverhangAllPlies;

            SettingFlags = from.SettingFlags;
            SettingName = from.SettingName;

            _nTrussPly = from._nTrussPly;
            _fillerPlies.ShallowCopy(from._fillerPlies);
            _gableStudPlies.ShallowCopy(from._gableStudPlies);
            _overhangPlies.ShallowCopy(from._overhangPlies);

            Unique = from.Unique;
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Explicit implementation; field writing is left to SerializationHelper.GetFieldData, the
        /// counterpart of SetFields in the serialization constructor.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    }
}
