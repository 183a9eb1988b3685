/*
 * Holds a Data Mover command's two file settings as paths that may be relative, and resolves each
 * to an absolute path against the Settings configuration path from ConfigLibrary. Each absolute
 * path is computed on first read, cached in a non-serialized field, and cleared whenever its
 * relative path is set, so the next read recomputes it. IsValid reads those absolute properties,
 * which triggers resolution, and then checks that both files exist on disk. Copies carry only the
 * relative paths, so each copy resolves its own absolute paths on first use.
 */
using System;
using System.Linq;
using LormeNix.Infrastructure.Basic.Attributes.PropertyDefaultValues;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Configuration;
using System.IO;

namespace Daldaren.Shared.Properties.UserDefinedCommand.DataMoverCommand
{
    /// <summary>
    /// Represents the specific settings for a Data Mover command, any user 
    /// configurable values should be put in this class.
    /// </summary>
    [Serializable]
    public class DataMoverCommandSpecifics : UserDefinedCommandSpecifics
    {
        #region Fields

        private string _mdmtFile;
        private string _mdmfFile;

        // We don't need to serialize this information because it can always be derived from
        // _mdmtFile and our ConfigLibrary.
        [NonSerialized]
        private string _absoluteMDMFPath;
        [NonSerialized]
        private string _absoluteMDMTPath;

        #endregion

        #region Properties

        public string MDMTFile
        {
            get
            {
                return _mdmtFile;
            }
            set
            {
                _mdmtFile = value;
                // Clearing the cache is what makes AbsoluteMDMTFile re-resolve against the new
                // value; without it the old absolute path would keep being returned.
                _absoluteMDMTPath = null;
            }
        }

        public string MDMFFile
        {
            get
            {
                return _mdmfFile;
            }
            set
            {
                _mdmfFile = value;
                // Same cache reset as MDMTFile, for the MDMF path.
                _absoluteMDMFPath = null;
            }
        }

        public string AbsoluteMDMFFile
        {
            get
            {
                // A null cache means not yet resolved. ConfigLibrary is consulted only here, so a
                // cached path stays as it is until MDMFFile is set or InitializeDefaultValues
                // runs.
                if (null == _absoluteMDMFPath)
                {
                    ConfigLibrary config = ConfigLibrary.Instance;
                    string settingsPath = config.GetConfigurationPath(ConfigAreaEnum.Settings, null);
                    _absoluteMDMFPath = PathHelper.ConvertRelativeToAbsolute(_mdmfFile, settingsPath);
                }

                return _absoluteMDMFPath;
            }
        }

        public string AbsoluteMDMTFile
        {
            get
            {
                if (null == _absoluteMDMTPath)
                {
                    ConfigLibrary config = ConfigLibrary.Instance;
                    string settingsPath = config.GetConfigurationPath(ConfigAreaEnum.Settings, null);
                    _absoluteMDMTPath = PathHelper.ConvertRelativeToAbsolute(_mdmtFile, settingsPath);
                }

                return _absoluteMDMTPath;
            }
        }

        public override bool IsValid
        {
            get
            {
                // Check nothing empty
                if (string.IsNullOrWhiteSpace(_mdmfFile) ||
                    !File.Exists(AbsoluteMDMFFile))
                {
                    return false;
                }

                if (string.IsNullOrWhiteSpace(_mdmtFile) ||
                    !File.Exists(AbsoluteMDMTFile))
                {
                    return false;
                }

                return true;
            }
        }

        #endregion

        #region Constructors and Initializers

        /// <summary>
        /// The absolute caches stay null here, so resolution waits until the first read of an
        /// Absolute property.
        /// </summary>
        public DataMoverCommandSpecifics(string mdmtFile, string mdmfFile)
            : base()
        {
            _mdmtFile = mdmtFile;
            _mdmfFile = mdmfFile;
        }

        /// <summary>
        /// Only the relative paths are copied; the new instance's caches start null and resolve on
        /// their own.
        /// </summary>
        public DataMoverCommandSpecifics(DataMoverCommandSpecifics propsToCopy)
            : base(propsToCopy)
        {
            _mdmfFile = propsToCopy._mdmfFile;
            _mdmtFile = propsToCopy._mdmtFile;
        }

        #endregion

        #region Serialization

        private DataMoverCommandSpecifics(SerializationInfo info,
                                          StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region UserDefinedCommandSpecifics Overrides

        /// <summary>
        /// Both paths become empty strings, which IsValid rejects as blank, and the caches are
        /// cleared so no stale absolute path survives the reset.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            _mdmfFile = string.Empty;
            _mdmtFile = string.Empty;
            _absoluteMDMFPath = null;
            _absoluteMDMTPath = null;
        }

        public override UserDefinedCommandSpecifics Copy()
        {
            // Goes through the copy constructor, so base state is copied by base(propsToCopy) and
            // only the relative paths are copied here.
            return new DataMoverCommandSpecifics(this);
        }

        public override DisplayUserDefinedCommandSpecifics DisplayProperties(string category,
                                                                             int categorySort,
                                                                             int memberSort,
                                                                             DisplayPropertiesBase.DisplayPropertiesChangedCallback changedNotification)
        {
            // The display wrapper receives this instance itself and the caller's sort and category
            // values, plus the change callback.
            return new DisplayDataMoverCommandSpecifics(this, category, categorySort, memberSort, changedNotification);
        }

        #endregion
    }
}
