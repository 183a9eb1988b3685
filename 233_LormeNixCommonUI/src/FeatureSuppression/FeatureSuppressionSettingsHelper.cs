/*
 * Decides whether a feature is suppressed by layering stored suppression flags from the system
 * default or operating company, a facility and the logged-in user, and saves such flags per owner.
 * GetIsSuppressed is the core: it loads every relevant settings record in one call, orders the
 * records from the top level down, and reports suppression as soon as any level's flags contain
 * the requested type, optionally stopping at a given level. The other query members are thin
 * wrappers that choose the feature type and the level limit. SaveSuppressionValue seeds a missing
 * record from the nearest higher level before setting or clearing one flag, and the system default
 * record is read once and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.UI.FeatureSuppression
{
    public partial class FeatureSuppressionSettingsHelper : IFeatureSuppressionSettingsHelper
    {
        #region Constructors

        /// <summary>
        /// A flag set at any checked level wins, so a lower level cannot lift a suppression set
        /// above it. FeatureSuppressionTypes.None is never reported as suppressed, and a null limit
        /// checks every level through the user.
        /// </summary>
        public bool GetIsSuppressed(Guid? facilityId, LormeNix.Common.BusinessEntities.FeatureSuppression.FeatureSuppressionTypes suppressionType, FeatureSuppressionLevel? checkUpToSuppressionLevel = null)
        {
            bool isControlSuppressed = false;
            List<KeyValuePair<FeatureSuppressionLevel, LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>> featSettings = new List<KeyValuePair<FeatureSuppressionLevel, LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>>();
            // The set holds each owner once, so a facilityId equal to the home facility is queried
            // only once.
            HashSet<Guid> ownerIds = new HashSet<Guid>() { CommonApplicationModel.HomeFacilityId, ((ISimpleLogonAPI)LormeNix.Infrastructure.LogonComponent.LogonAPI.Instance).CurrentlyLoggedInUserId };

            if (AppModel.Instance.RootOrganization != null)
            {
                ownerIds.Add(AppModel.Instance.RootOrganization.Id);
            }

            if (facilityId.HasValue)
            {
                ownerIds.Add(facilityId.Value);
            }

            // One call fetches the records of all owners; the lookups below only search this
            // result.
            IEnumerable<SettingsData> allSettings = SettingsManagerBC.GetSettingsByOwnerIds(new List<Guid>() { FeatureSuppressionSettings.SettingsId }, ownerIds);

            // The cached system default goes first; it may be null when no such record exists, and
            // the loop then skips it.
            featSettings.Add(new KeyValuePair<FeatureSuppressionLevel, LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>(FeatureSuppressionLevel.SystemDefault, _systemDefaultSuppressionSetting.Value));

            if (AppModel.Instance.RootOrganization != null)
            {
                SettingsData setting = allSettings.FirstOrDefault(x => x.OwnerId == AppModel.Instance.RootOrganization.Id);

                if (setting != null)
                {
                    // A company record replaces the system default rather than adding to it, so a
                    // flag set only in the default is ignored once the company has its own
                    // settings.
                    featSettings.Clear();
                    featSettings.Add(new KeyValuePair<FeatureSuppressionLevel, LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>(FeatureSuppressionLevel.OperatingCompany, SerializationHelper.ToObject<LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>(setting?.Blob)));
                }
            }

            // Only one facility is consulted: the given one, otherwise the home facility. A
            // missing record gives a null entry, which the loop skips for suppression but still
            // honours as a stopping level.
            if (facilityId.HasValue)
            {
                SettingsData setting = allSettings.FirstOrDefault(x => x.OwnerId == facilityId.Value);
                featSettings.Add(new KeyValuePair<FeatureSuppressionLevel, LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>(FeatureSuppressionLevel.Facility, setting != null ? SerializationHelper.ToObject<LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>(setting?.Blob) : null));
            }
            else
            {
                SettingsData setting = allSettings.FirstOrDefault(x => x.OwnerId == CommonApplicationModel.HomeFacilityId);
                featSettings.Add(new KeyValuePair<FeatureSuppressionLevel, LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>(FeatureSuppressionLevel.Facility, setting != null ? SerializationHelper.ToObject<LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>(setting?.Blob) : null));
            }

            SettingsData userSetting = allSettings.FirstOrDefault(x => x.OwnerId == ((ISimpleLogonAPI)LormeNix.Infrastructure.LogonComponent.LogonAPI.Instance).CurrentlyLoggedInUserId);
            featSettings.Add(new KeyValuePair<FeatureSuppressionLevel, LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>(FeatureSuppressionLevel.User, userSetting != null ? SerializationHelper.ToObject<LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>(userSetting?.Blob) : null));


            // Entries run top-down: default or company, then facility, then user. Example: with
            // limit Facility and the flag set only for the user, the result is false, because the
            // loop breaks after the facility entry.
            foreach (KeyValuePair<FeatureSuppressionLevel, LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings> pair in featSettings)
            {
                if (pair.Value != null && suppressionType != LormeNix.Common.BusinessEntities.FeatureSuppression.FeatureSuppressionTypes.None)
                {
                    // HasFlag needs every bit of suppressionType, so a combined type counts only
                    // when all its bits are set at the same level.
                    if (pair.Value.SuppressionTypes.HasFlag(suppressionType))
                    {
                        isControlSuppressed = true;
                        break;
                    }
                }

                // With no company record the system default holds the company position, so a
                // company limit stops there too.
                if (pair.Key == checkUpToSuppressionLevel
                    || (pair.Key == FeatureSuppressionLevel.SystemDefault && checkUpToSuppressionLevel == FeatureSuppressionLevel.OperatingCompany))
                {
                    break;
                }
            }

            return isControlSuppressed;
        }

        /// <summary>
        /// Returns the deserialized records of the company, the given or home facility and the
        /// current user, without the system default; owners with no record add nothing. It reads
        /// RootOrganization.Id directly, so a root organization must be set.
        /// </summary>
        public IEnumerable<LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings> GetFeatureSuppressionSettings(Guid? facilityId)
        {
            IList<LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings> settings = new List<LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>();

            List<Guid?> ownerIds = new List<Guid?>();
            ownerIds.Add(AppModel.Instance.RootOrganization.Id);

            if (facilityId.HasValue)
            {
                ownerIds.Add(facilityId.Value);
            }
            else
            {
                ownerIds.Add(CommonApplicationModel.HomeFacilityId);
            }

            ownerIds.Add(((ISimpleLogonAPI)LogonAPI.Instance).CurrentlyLoggedInUserId);

            foreach (SettingsData settingData in SettingsManagerBC.Get(FeatureSuppressionSettings.SettingsId, false, ownerIds.ToArray()))
            {
                settings.Add(SerializationHelper.ToObject<FeatureSuppressionSettings>(settingData.Blob));
            }

            return settings;
        }

        #endregion

        #region IFeatureSuppressionSettingsHelper Members
        /// <summary>
        /// SystemDefault has no owner type here, so only these three levels can be saved;
        /// SaveSuppressionValue throws KeyNotFoundException for any other level.
        /// </summary>
        static FeatureSuppressionSettingsHelper()
        {
            _suppressionLevelToSettingsOwnerType = new Dictionary<FeatureSuppressionLevel, SettingsOwnerType> 
                { { FeatureSuppressionLevel.OperatingCompany, SettingsOwnerType.OperatingCompany }, { FeatureSuppressionLevel.Facility, SettingsOwnerType.Facility }, { FeatureSuppressionLevel.User, SettingsOwnerType.User } };
        }

        /// <summary>
        /// Writes one flag for one owner. An owner with no record starts from the nearest higher
        /// record that exists, so it inherits the flags above it; a user falls back through the
        /// home facility (not the facility in view), the company, then the system default owner.
        /// </summary>
        public void SaveSuppressionValue(FeatureSuppressionTypes suppressionType, FeatureSuppressionLevel suppressionLevel, System.Guid ownerId, bool isSuppressed)
        {
            var binary = SettingsManagerBC.Get<FeatureSuppressionSettings>(FeatureSuppressionSettings.SettingsId, ownerId, false);
            if (binary == null)
            {
                List<Guid> ids = new List<Guid>();
                if (suppressionLevel == FeatureSuppressionLevel.User)
                {
                    ids.Add(CommonApplicationModel.HomeFacilityId);
                    ids.Add(AppModel.Instance.RootOrganization.Id);
                    ids.Add(_lormeNixSettingsId);
                }
                else if (suppressionLevel == FeatureSuppressionLevel.Facility)
                {
                    ids.Add(AppModel.Instance.RootOrganization.Id);
                    ids.Add(_lormeNixSettingsId);
                }
                else if (suppressionLevel == FeatureSuppressionLevel.OperatingCompany)
                {
                    ids.Add(_lormeNixSettingsId);
                }


                foreach (Guid id in ids)
                {
                    binary = SettingsManagerBC.Get<FeatureSuppressionSettings>(FeatureSuppressionSettings.SettingsId, id, false);
                    if (binary !=null)
                    {
                        break;
                    }
                }
            }

            // With no record at any level, the flags start from a new default instance.
            if (binary == null)
            {
                binary = new FeatureSuppressionSettings();
            }

            // Example: flags A|B with isSuppressed false for B: HasFlag(B) holds, and A|B ^ B
            // leaves A. The HasFlag guards keep XOR from turning on a bit that was off.
            if (isSuppressed && !binary.SuppressionTypes.HasFlag(suppressionType))
            {
                binary.SuppressionTypes = binary.SuppressionTypes | suppressionType;
            }
            else if (!isSuppressed && binary.SuppressionTypes.HasFlag(suppressionType))
            {
                binary.SuppressionTypes = binary.SuppressionTypes ^ suppressionType;
            }

            // The owner type comes from the static map keyed by level; the record is written back
            // even when no bit changed.
            SettingsManagerBC.Update(FeatureSuppressionSettings.SettingsId, _suppressionLevelToSettingsOwnerType[suppressionLevel], ownerId, binary);
        }

        /// <summary>
        /// Dashboard is tried first. ProjectShell maps to None, which GetIsSuppressed never reports
        /// as suppressed, so a suppressed dashboard yields ProjectShell.
        /// </summary>
        public string GetStartupShell()
        {
            Dictionary<string, FeatureSuppressionTypes> suppressionTypes = new Dictionary<string, FeatureSuppressionTypes>();

            suppressionTypes.Add(ShellNames.DashboardShell, FeatureSuppressionTypes.Dashboard);
            suppressionTypes.Add(ShellNames.ProjectShell, FeatureSuppressionTypes.None);

            foreach (KeyValuePair<string, FeatureSuppressionTypes> pair in suppressionTypes)
            {
                if (!this.GetIsSuppressed(null, pair.Value, null))
                {
                    return pair.Key;
                }
            }

            return ShellNames.DashboardShell;
        }

        /// <summary>
        /// The given level is included: the check runs from the top level down to and including
        /// suppressionLevel.
        /// </summary>
        public bool GetIsControlSuppressedAboveLevel(Guid? facilityId, FeatureSuppressionTypes suppressionType, FeatureSuppressionLevel suppressionLevel)
        {
            return GetIsSuppressed(facilityId, suppressionType, suppressionLevel);
        }

        /// <summary>
        /// A view missing from suppressibleFeatures is never suppressed; otherwise its mapped type
        /// is checked down to suppressionLevel, or through the user when that is null.
        /// </summary>
        public bool IsViewSuppressed(Guid? facilityId, Dictionary<string, FeatureSuppressionTypes> suppressibleFeatures, string viewTypeName, FeatureSuppressionLevel? suppressionLevel)
        {
            return suppressibleFeatures.ContainsKey(viewTypeName) && GetIsSuppressed(facilityId, suppressibleFeatures[viewTypeName], suppressionLevel);
        }

        public bool IsControlSuppressed(Guid? facilityId, FeatureSuppressionTypes suppressionType)
        {
            return GetIsSuppressed(facilityId, suppressionType, null);
        }

        /// <summary>
        /// Same lookup as IsViewSuppressed, but always checked through every level down to the
        /// user.
        /// </summary>
        public bool IsModuleSuppressed(Guid? facilityId, Dictionary<string, FeatureSuppressionTypes> suppressibleFeatures, string moduleName)
        {
            if (suppressibleFeatures.ContainsKey(moduleName))
            {
                return GetIsSuppressed(facilityId, suppressibleFeatures[moduleName], null);
            }

            return false;
        }

        public bool IsTreeNodeSuppressed(Guid? facilityId, FeatureSuppressionTypes suppressionType, FeatureSuppressionLevel? checkUpToSuppressionLevel)
        {
            return GetIsSuppressed(facilityId, suppressionType, checkUpToSuppressionLevel);
        }

        public bool IsGroupTypeSuppressed(Guid? facilityId, Dictionary<string, FeatureSuppressionTypes> suppressibleFeatures, string groupType, FeatureSuppressionLevel? checkUpToSuppressionLevel = null)
        {     
            return suppressibleFeatures.ContainsKey(groupType) && GetIsSuppressed(facilityId, suppressibleFeatures[groupType], checkUpToSuppressionLevel);
        }

        /// <summary>
        /// Filter predicate: items that are not BusinessObjectMetadata are dropped, and the rest
        /// stay unless their type is suppressed at the company or default level or at the home
        /// facility; user-level flags are ignored.
        /// </summary>
        public bool FilterBusinessObjectTypes(object filterObject)
        {
            var businessObject = filterObject as LormeNix.Common.BusinessEntities.BusinessObjectMetadata;
            if (businessObject == null)
            {
                return false;
            }

            FeatureSuppressionTypes suppressionType = LormeNix.Common.BusinessManagers.FilterConfiguration.MetadataHelper.GetBusinessObjectMetadataFeatureSuppressionType(businessObject);
            return !this.GetIsSuppressed(null, suppressionType, FeatureSuppressionLevel.Facility);
        }

        #endregion

        #region Private Members

        private static readonly Dictionary<FeatureSuppressionLevel, SettingsOwnerType> _suppressionLevelToSettingsOwnerType;

        /// <summary>
        /// Owner id under which the system default record is stored; it is also the last fallback
        /// when seeding a new record.
        /// </summary>
        private static Guid _lormeNixSettingsId = new Guid("9E4206EF-7867-4689-8103-C84B7C3D3901");

        /// <summary>
        /// Loaded on first use and kept for the lifetime of the process, so GetIsSuppressed does
        /// not see a later change to the system default record.
        /// </summary>
        private static readonly Lazy<LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings> _systemDefaultSuppressionSetting = new Lazy<FeatureSuppressionSettings>(() => LormeNix.Infrastructure.ManagerBC.SettingsManagerBC.Get<LormeNix.Common.BusinessEntities.SystemConfiguration.FeatureSuppressionSettings>(FeatureSuppressionSettings.SettingsId, _lormeNixSettingsId, false));

        #endregion
    }
}
