/*
 * Holds two string tables of fixed shape 18 by 18 by 2 and keeps copies of them independent.
 * Initialize, which the constructor runs, allocates both tables with every entry null. Clone and
 * Copy walk the same fixed bounds element by element, so any table assigned through a setter must
 * be at least that size. Smaller tables make them throw IndexOutOfRangeException, and entries
 * beyond the bounds are not copied. The setting name and flags sit beside the tables for
 * persistence.
 */
using System;
using LormeNix.DisplayProperties;

namespace LormeNix.JobManSettings
{
		/// <summary>
		/// Holds the standard webbing profiles.
		/// </summary>
    [Serializable]
    public class StandardWebbingSettings : ISettingsPluginProperties
    {
        /// <summary>
        /// Initialize is virtual, so an override runs before any derived constructor body.
        /// </summary>
        public StandardWebbingSettings() 
        {
            Initialize();
        }
        #region ' Variable Declarations '

        /// <summary>
        /// A new string array holds null in every slot, so unfilled profiles read as null.
        /// </summary>
        private string[,,] _standardProfiles;
        private string[,,] _standardProfilesD;

        #endregion ' Variable Declarations '

        #region ' Public Methods '

        /// <summary>
        /// Sets all member variables to default values.
        /// </summary>
        public virtual void Initialize()
        {
            StandardProfiles = new string[18, 18, 2]; // 18 1x4 3ply, 18 pickets, 1 or 2 plies
            StandardProfilesD = new string[18, 18, 2]; // 18 1x4 3ply, 18 pickets, 1 or 2 plies
        }

        /// <summary>
        /// Property StandardProfiles.
        /// </summary>
        public string[,,] StandardProfiles
        {
            get { return _standardProfiles; }
            set { _standardProfiles = value; }
        }

        /// <summary>
        /// Property StandardProfilesD.
        /// </summary>
        public string[,,] StandardProfilesD
        {
            get { return _standardProfilesD; }
            set { _standardProfilesD = value; }
        }

        #endregion " Public Methods "

        #region ' ICloneable implementation '

        /// <summary>
        /// Returns a copy of the object.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone copies SettingFlags and SettingName, but it would leave both tables
            // shared with this object, so they are replaced below.
            StandardWebbingSettings sws = (StandardWebbingSettings)this.MemberwiseClone();

            sws.StandardProfiles = new string[18, 18, 2];
            for (int ii = 0; ii < 18; ii++)
            {
                for (int jj = 0; jj < 18; jj++)
                {
                    for (int kk = 0; kk < 2; kk++)
                    {
                        // Strings are immutable, so copying references is enough to make the
                        // tables independent.
                        sws.StandardProfiles[ii, jj, kk] = this.StandardProfiles[ii, jj, kk];
                    }
                }
            }
            sws.StandardProfilesD = new string[18, 18, 2];
            for (int ii = 0; ii < 18; ii++)
            {
                for (int jj = 0; jj < 18; jj++)
                {
                    for (int kk = 0; kk < 2; kk++)
                    {
                        sws.StandardProfilesD[ii, jj, kk] = this.StandardProfilesD[ii, jj, kk];
                    }
                }
            }
            
            return sws;
        }

        /// <summary>
        /// Copies the members of the specified object to this one.
        /// </summary>
        /// <param name="from"></param>
        public virtual void Copy(StandardWebbingSettings from)
        {
            // A null source is ignored, and copying onto itself is skipped.
            if (from == null || (Object)this == (Object)from) return;

            for (int ii = 0; ii<18; ii++)
            {
                for (int jj = 0; jj < 18; jj++)
                {
                    for (int kk = 0; kk < 2; kk++)
                    {
                        // Writes into this object's existing arrays instead of replacing them, so
                        // any reference already held to StandardProfiles sees the new values.
                        // SettingFlags and SettingName are left unchanged.
                        StandardProfiles[ii, jj, kk] = from.StandardProfiles[ii, jj, kk];
                    }
                }
            }
            for (int ii = 0; ii < 18; ii++)
            {
                for (int jj = 0; jj < 18; jj++)
                {
                    for (int kk = 0; kk < 2; kk++)
                    {
                        StandardProfilesD[ii, jj, kk] = from.StandardProfilesD[ii, jj, kk];
                    }
                }
            }
        }

        #endregion " ICloneable implementation "

        #region IPersistedProperties Members

        /// <summary>
        /// Name and flags used to persist this setting.
        /// </summary>
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;

        public PersistedPropertiesFlags SettingFlags
        {
            get
            {
                return _settingFlags;
            }
            set
            {
                _settingFlags = value;
            }
        }

        public string SettingName
        {
            get
            {
                return _settingName;
            }
            set
            {
                _settingName = value;
            }
        }

        #endregion
    }
}
