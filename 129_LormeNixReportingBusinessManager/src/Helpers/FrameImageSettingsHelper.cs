/*
 * Stores and loads the frame and member image settings that FrameImageSettingsManager caches. Each
 * save serializes its settings to an XML string and passes it to the reporting settings manager.
 * Only when no broken rules come back does it move the settings to the current version and put
 * them into the cache. The Ensure methods fill an empty cache slot from the stored XML. For a user
 * who is not a LormeNix user, they also re-save, in import mode, settings whose structure version
 * is below the expected one. The ownership helpers turn a refused edit into a localized broken
 * rule.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.Resources;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	public static class FrameImageSettingsHelper
    {
        #region Save Settings

        /// <summary>
        /// A null or empty rule list counts as success. On failure the cache is left unchanged and
        /// the rules, possibly null, go back to the caller.
        /// </summary>
        public static List<BrokenRule> SaveFrameSettings(FrameSettings settings)
		{
			string xmlSettings = EncodeFrameSettingsAsXmlString(settings);
			var brokenRules = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().SaveFrameImageSettings(xmlSettings);
            if ((brokenRules == null) || (brokenRules.Count < 1))
            {
                // The XML was produced before this call, so the stored text carries the version
                // the settings had when they were serialized.
                settings.UpdateToCurrentVersion();
                FrameImageSettingsManager.FrameImageSettings = settings;
            }
            return brokenRules;
		}

		/// <summary>
		/// Follows the same flow as SaveFrameSettings, but for member settings and the member cache
		/// slot.
		/// </summary>
		public static List<BrokenRule> SaveMemberSettings(MemberSettings settings)
		{
			string xmlSettings = EncodeMemberSettingsAsXmlString(settings);
			var brokenRules = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().SaveMemberImageSettings(xmlSettings);
            if ((brokenRules == null) || (brokenRules.Count < 1))
            {
                settings.UpdateToCurrentVersion();
                FrameImageSettingsManager.MemberImageSettings = settings;
            }
            return brokenRules;
		}

        #endregion

        #region Validate Properties

        /// <summary>
        /// Adds exactly one broken rule and returns false when the owner refuses the edit for the
        /// current user's LormeNix status; otherwise it adds nothing and returns true.
        /// </summary>
        public static bool ValidateLormeNixOwnership(ReportingSettings settingsEntity, SettingEntity validationEntity, ErrorCollection brokenRules)
        {
            if (!validationEntity.Owner.CanEditEntity(validationEntity, SecurityContext.Instance.IsLormeNixUser))
            {
                brokenRules.Add(CreateLormeNixOwnershipViolation(settingsEntity, validationEntity.GetType().Name, validationEntity.DisplayName));
                return false;
            }
            return true;
        }

        public static BrokenRule CreateLormeNixOwnershipViolation(ReportingSettings entity, string typeName, string name)
        {
            // The resource key is built from the type name: a type named X looks up
            // LormeNixOwnedEntity_EntityType_X.
            string typeLabel = ReportingResourceHelper.GetResourceString("LormeNixOwnedEntity_EntityType_" + typeName);
            // A null or empty name selects the unnamed message and any other name selects the
            // named one; the lower-cased type label is passed as argument 0 and the name as
            // argument 1.
            string message = string.Format(ReportingResourceHelper.GetResourceString(string.IsNullOrEmpty(name) ? "LormeNixOwnedEntity_CannotUpdate" : "LormeNixOwnedEntity_CannotUpdateNamed"), typeLabel.ToLower(), name);
            // The rule is attached to the IsUserDefined property of the settings entity.
            return new BrokenRule(entity, "IsUserDefined", message);
        }

        #endregion

        /// <summary>
        /// Loads only when the ref slot is null, so the caller's field is filled in place; if no
        /// settings manager is mapped, the slot stays null.
        /// </summary>
        internal static void EnsureFrameImageSettingsAreCurrent(ref FrameSettings currentFrameSettings)
        {
            if (currentFrameSettings == null)
            {
                var settingsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
                if (settingsManager != null)
                {
                    var frameImageSettings = settingsManager.LoadFrameImageSettings();
                    currentFrameSettings = SettingsHelper.ParseFrameSettings(frameImageSettings);
                    // Settings below structure version 10 are re-saved through SaveFrameSettings,
                    // which also moves them to the current version and replaces the cache. For
                    // LormeNix users they are used as parsed. Import mode lasts only for the using
                    // block and ends even if the save throws.
                    if (currentFrameSettings.StructureVersion < 10)
                    {
                        if (!SecurityContext.Instance.IsLormeNixUser)
                        {
                            using (SecurityContext.Instance.EnterImportMode())
                            {
                                SaveFrameSettings(currentFrameSettings);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the frame path, the manager returned here is not null-checked before use.
        /// </summary>
        internal static void EnsureMemberImageSettingsAreCurrent(ref MemberSettings currentMemberSettings)
        {
            if (currentMemberSettings == null)
            {
                var memberImageSettings = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().LoadMemberImageSettings();
                if (string.IsNullOrWhiteSpace(memberImageSettings))
                {
                    // Blank stored XML yields new settings built from the name MemberSettings.xml,
                    // which are saved at once without import mode and without a user check.
                    currentMemberSettings = new MemberSettings("MemberSettings.xml");
                    SaveMemberSettings(currentMemberSettings);
                }
                else
                {
                    currentMemberSettings = SettingsHelper.ParseMemberSettings(memberImageSettings);
                    // Member settings use structure version 2 as the threshold; otherwise the
                    // re-save works as on the frame path.
                    if (currentMemberSettings.StructureVersion < 2)
                    {
                        if (!SecurityContext.Instance.IsLormeNixUser)
                        {
                            using (SecurityContext.Instance.EnterImportMode())
                            {
                                SaveMemberSettings(currentMemberSettings);
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Writes into an in-memory StringBuilder. Disposing the writer flushes it, so the string
		/// is read only after the using block ends.
		/// </summary>
		internal static string EncodeFrameSettingsAsXmlString(FrameSettings settings)
		{
			var vb = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(vb))
			{
				settings.Serialize(writer);
			}
			return vb.ToString();
		}

		internal static string EncodeMemberSettingsAsXmlString(MemberSettings settings)
		{
			var vb = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(vb))
			{
				settings.Serialize(writer);
			}
			return vb.ToString();
		}
	}
}
