/*
 * Stores a job's building code type together with a building code object produced by that type's
 * factory, plus a Unique flag and a version. The constructors do one of three things: build a
 * default code, copy a given code, or copy another settings object. Serialization goes through
 * SerializationHelper. Older streams kept a code name and a list of codes instead; those are held
 * in non-serialized fields and resolved by CheckLegacyCodeCleanup, which runs from
 * OnDeserialization and before a copy. After cleanup, buildingCode is non-null whenever the
 * matched type or the default type has a factory.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Settings;

namespace LormeNix.Engineering.BuildingCode
{
    /// <summary>
    /// Used to hold the building code information associated with the job.
    /// </summary>
    [Serializable]
    public class BuildingCodeJobSettings :
        PropertiesBase,
        ISerializable,
        IDeserializationCallback
    {
        /// <summary>
        /// Type and code are set together. The code stays null when GetFactory finds no factory for
        /// the type.
        /// </summary>
        private BuildingCodeType buildingCodeType;
        private IBuildingCode buildingCode;
        private bool unique;
        /// <summary>
        /// Cleanup compares this to currentVersion. For example, a stored 0 differs from 1, so
        /// unique becomes true and version becomes 1.
        /// </summary>
        private sbyte version;
        private const sbyte currentVersion = 1;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BuildingCodeJobSettings()
        {
            buildingCodeType = BuildingCodeUtility.DefaultType;
            var factory = BuildingCodeUtility.GetFactory(buildingCodeType);
            // With no factory, buildingCode stays null, and the next call then only resets Unique.
            buildingCode = factory?.Create(buildingCodeType);
            // This must follow creation so that the new code receives its defaults.
            InitializeDefaultValues();
            this.version = currentVersion;
        }

        /// <summary>
        /// Constructor to the create object from an existing building code.
        /// </summary>
        /// <param name="code">An <see cref="IBuildingCode"/> to use to intitialize the settings.</param>
        public BuildingCodeJobSettings(IBuildingCode code)
        {
            if (code == null)
            {
                throw new ArgumentNullException(nameof(code));
            }

            this.buildingCodeType = code.Code;
            var factory = BuildingCodeUtility.GetFactory(code.Code);
            // Unique keeps its default of false here. The type comes from the code being copied.
            buildingCode = factory?.CreateCopy(buildingCodeType, code);
            this.version = currentVersion;
        }

        /// <summary>
        /// Copy constructor, which creates a copy of the settings passed.
        /// </summary>
        /// <param name="settings">The <see cref="BuildingCodeJobSettings"/> to be copied.</param>
        public BuildingCodeJobSettings(BuildingCodeJobSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // This resolves pending legacy data on the source (and changes it) before its fields
            // are read, so the copy sees the resolved type and code.
            settings.CheckLegacyCodeCleanup();

            this.buildingCodeType = settings.buildingCodeType;
            var factory = BuildingCodeUtility.GetFactory(buildingCodeType);
            buildingCode = factory?.CreateCopy(buildingCodeType, settings.buildingCode);
            this.unique = settings.unique;
            // Cleanup has just set the source's version to currentVersion, so the copy holds that
            // value.
            this.version = settings.version;
        }

        #region properties
        /// <summary>
        /// Gets the building code type.
        /// </summary>
        public BuildingCodeType BuildingCodeType
        {
            get { return buildingCodeType; }
            internal set { buildingCodeType = value; }
        }

        /// <summary>
        /// Gets the building code.
        /// </summary>
        public IBuildingCode BuildingCode
        {
            get { return buildingCode; }
            internal set { buildingCode = value; }
        }

        /// <summary>
        /// Gets whether the building code settings are unique to the object.
        /// </summary>
        public bool Unique
        {
            get { return unique; }
            set { unique = value; }
        }
        #endregion

        #region methods

        /// <summary>
        /// Initializes default values.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // Only codes that derive from PropertiesBase get their defaults reset.
            if (buildingCode != null && buildingCode is PropertiesBase p)
            {
                p.InitializeDefaultValues();
            }

            Unique = false;
        }
        #endregion

        #region ISerializable Members

        private BuildingCodeJobSettings(SerializationInfo info, StreamingContext context)
        {
            // SerializationHelper restores the regular fields. The two legacy entries below are
            // read by name only if the stream contains them.
            SerializationHelper.SetFields(this, info, context);

            // The legacy name is stored as-is; it is matched to a type in OnDeserialization.
            if (SerializationHelper.ContainsName(info, "currentCodeName"))
            {
                legacyCodeName = info.GetString("currentCodeName");
            }

            if (SerializationHelper.ContainsName(info, "buildingCodes"))
            {
                legacyBuildingCodes = info.GetValue("buildingCodes", typeof(ArrayList)) as ArrayList;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion

        #region IDeserializationCallback Members
        /// <summary>
        /// This runs after the whole object graph is deserialized, so the legacy list's codes are
        /// usable by then.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            // Clean up legacy support.
            CheckLegacyCodeCleanup();
        }
        #endregion

        #region Legacy Support

        [NonSerialized]
        private ArrayList legacyBuildingCodes;

        [NonSerialized]
        private string legacyCodeName = String.Empty;

        private void CheckLegacyCodeCleanup()
        {
            if (!String.IsNullOrEmpty(legacyCodeName))
            {
                // includeAll covers every type, so a legacy name can match types that normal job
                // styles would hide.
                foreach (var type in BuildingCodeUtility.GetBuildingCodeTypes(JobApplicationStyle.Undefined, includeAll: true))
                {
                    if (type.Name() != legacyCodeName)
                    {
                        continue;
                    }

                    buildingCodeType = type;
                    var factory = BuildingCodeUtility.GetFactory(buildingCodeType);

                    // Without a factory, the loop stops with the type set but the code unset. The
                    // default fallback below then replaces both.
                    if (factory == null)
                    {
                        break;
                    }

                    // Stored codes are reused only in this configuration. Otherwise a fresh code
                    // with default values is created.
                    if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BCoreProductStandAlone))
                    {
                        foreach (IBuildingCode code in legacyBuildingCodes)
                        {
                            if (buildingCodeType == code.Code)
                            {
                                buildingCode = factory.CreateCopy(buildingCodeType, code);
                                break;
                            }
                        }
                    }

                    // Reached when no stored code has a matching type, or when the configuration
                    // skipped the search.
                    if (buildingCode == null)
                    {
                        buildingCode = factory.Create(buildingCodeType);
                        InitializeDefaultValues();
                    }

                    break;
                }
            }

            // Clearing these makes later calls, such as from the copy constructor, skip the legacy
            // search.
            legacyCodeName = String.Empty;
            legacyBuildingCodes = null;

            // Covers an unmatched legacy name, a missing factory, or a null code in the stream, by
            // falling back to the default type.
            if (buildingCode == null)
            {
                buildingCodeType = BuildingCodeUtility.DefaultType;
                var factory = BuildingCodeUtility.GetFactory(buildingCodeType);
                buildingCode = factory?.Create(buildingCodeType);
                this.InitializeDefaultValues();
            }

            // A version that differs from the current one marks the settings unique and upgrades
            // the version, so this happens only once per object.
            if (this.version != currentVersion)
            {
                this.unique = true;
                this.version = currentVersion;
            }
        }
        #endregion
    }
}
