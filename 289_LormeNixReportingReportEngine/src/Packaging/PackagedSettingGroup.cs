/*
 * Gathers packaged setting definitions under a group type and display name. Depending on the type,
 * the group also carries a subreport path, a custom report item type name or a command id. The
 * settings list is created empty by the constructor and exposed directly for filling. The two
 * internal lookups walk it in order and return the first match.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
    public class PackagedSettingGroup
    {
        private PackagedSettingGroupType _groupType;
        private string _displayName;
        private string _reportItemPath;
        private string _criTypeName;
        private Guid _commandId;

        /// <summary>
        /// Created once in the constructor and never replaced, so callers add settings through the
        /// Settings property.
        /// </summary>
        private List<PackagedSettingDefinition> _settings;

        #region Constructors

        public PackagedSettingGroup(PackagedSettingGroupType groupType, string displayName)
        {
            _groupType = groupType;
            _displayName = displayName;

            _settings = new List<PackagedSettingDefinition>();
        }
        #endregion

        #region Public Properties

        public PackagedSettingGroupType GroupType
        {
            get { return _groupType; }
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        // For SubReport type groups, identifies the SubReport
        public string ReportItemPath
        {
            get { return _reportItemPath; }
            internal set { _reportItemPath = value; }
        }

        // For CustomReportItem types groups, identifies the CustomReportItem
        public string CriTypeName
        {
            get { return _criTypeName; }
            internal set { _criTypeName = value; }
        }

        // For CustomReportItemWithCommand types groups, identifies the Default Command
        public Guid CommandId
        {
            get { return _commandId; }
            internal set { _commandId = value; }
        }

        public List<PackagedSettingDefinition> Settings
        {
            get { return _settings; }
        }
        #endregion

        /// <summary>
        /// Returns DisplayName as given, which may be null.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        #region Internal Functions

        /// <summary>
        /// Compares names case-sensitively. When two settings share a name, the earlier one in the
        /// list wins.
        /// </summary>
        internal bool TryFindSettingByName(string name, out PackagedSettingDefinition definition)
        {
            foreach (var setting in _settings)
            {
                if (setting.Name == name)
                {
                    definition = setting;
                    return true;
                }
            }

            definition = null;
            return false;
        }

        internal bool TryFindSettingBySharedId(Guid sharedSettingId, out PackagedSettingDefinition definition)
        {
            // Only Shared groups are searched. Other group types return false even if a setting
            // carries a matching id, and a setting without a shared id never matches.
            if (_groupType == PackagedSettingGroupType.Shared)
            {
                foreach (var setting in _settings)
                {
                    if (setting.SharedDefinitionId == sharedSettingId)
                    {
                        definition = setting;
                        return true;
                    }
                }
            }

            definition = null;
            return false;
        }

        #endregion
    }
}
