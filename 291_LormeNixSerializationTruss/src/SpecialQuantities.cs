/*
 * Stores a named setting for special quantities. For gable studs, fillers and overhangs alike, it
 * keeps a flag for all plies plus a list of specific ply numbers. It also holds the truss ply
 * count, setting flags, a name and a uniqueness flag.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Class for Masterlib7 Special Quantities
    /// </summary>
    public sealed class SpecialQuantities
    {
        #region constructors
        public SpecialQuantities() { }

        /// <summary>
        /// The list parameter is spelled galbeStudPlies and fills GalbeStudPlies, while the
        /// matching flag is GableStudAllPlies. Callers using named arguments must use these
        /// spellings exactly as given.
        /// </summary>
        public SpecialQuantities(
            bool? gableStudAllPlies,
            bool? fillerAllPlies,
            bool? overhangAllPlies,
            int? nTrussPly,
            List<int?> galbeStudPlies,
            List<int?> fillerPlies,
            List<int?> overhangPlies,
            PersistedPropertiesFlags? settingFlags,
            String settingName,
            bool? unique)
        {
            this.GableStudAllPlies = gableStudAllPlies;
            this.FillerAllPlies = fillerAllPlies;
            this.OverhangAllPlies = overhangAllPlies;
            this.NTrussPly = nTrussPly;
            this.GalbeStudPlies = galbeStudPlies;
            this.FillerPlies = fillerPlies;
            this.OverhangPlies = overhangPlies;
            this.SettingFlags = settingFlags;
            this.SettingName = settingName;
            this.Unique = unique;
        }
        #endregion //constructors


        #region properties
        public bool? GableStudAllPlies { get; set; }
        public bool? FillerAllPlies { get; set; }
        public bool? OverhangAllPlies { get; set; }
        public int? NTrussPly { get; set; }
        /// <summary>
        /// Each ply list is a List&lt;int?&gt;, so single entries may be null as well as the list
        /// itself.
        /// </summary>
        public List<int?> GalbeStudPlies { get; set; }
        public List<int?> FillerPlies { get; set; }
        public List<int?> OverhangPlies { get; set; }
        public PersistedPropertiesFlags? SettingFlags { get; set; }
        public String SettingName { get; set; }
        public bool? Unique { get; set; }
        #endregion //properties

    }
}
