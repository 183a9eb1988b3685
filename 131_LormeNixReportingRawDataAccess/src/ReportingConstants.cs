/*
 * Collects fixed Guid IDs for global style sheets, settings records, translation targets and
 * languages. It also holds the data-access profiles of the Cri, style and entity translation
 * object types, and one string key.
 */
using System;
using LormeNix.Reporting.RawDataAccess.EntityTranslations;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess
{
    public static class ReportingConstants
    {
        /// <summary>
        /// Each Guid is parsed from its literal once, during type initialization. The literals mix
        /// braced and bare forms and upper and lower case, which the Guid constructor treats alike,
        /// so the resulting values compare by content, not by text.
        /// </summary>
        public static readonly Guid LormeNixGlobalStyleSheetId = new Guid("f04c9295-2e1f-4fce-862a-028a0fc46f27");
        public static readonly Guid CompanyGlobalStyleSheetId = new Guid("CCB55A79-28F2-4427-A5F1-297F93DD8741");

        public static readonly Guid GenericLormeNixId = new Guid("{4DD1C406-86A3-4c4d-8951-DE8CC94AFF94}");
        public static readonly Guid GenericOperatingCompanyId = new Guid("{04704450-6714-408a-877D-9451C618971A}");
        public static readonly Guid CriConfigurationSettingsId = new Guid("{20AC22E5-A5C8-464f-8718-6322AB915FB1}");
        public static readonly Guid FrameImageSettingsId = new Guid("{B2F3EED6-3CF8-4D97-8281-F0672249EC10}");
        public static readonly Guid MemberImageSettingsId = new Guid("{DBD6D57E-2468-407A-B542-81EDA29040BC}");
 
        public static readonly Guid EntityTranslationsTargetId = new Guid("{3FF110B2-9F73-48CD-AADE-FDDCE210F18D}");

        /// <summary>
        /// Each profile is read from its object type's descriptor when this class is initialized.
        /// </summary>
        public static readonly DacProfile CriObjectProfile = CriObjectDac.Descriptor.Profile;
        public static readonly DacProfile StyleObjectProfile = StyleObjectDac.Descriptor.Profile;
        public static readonly DacProfile EntityTranslationsObjectProfile = EntityTranslationsObjectDac.Descriptor.Profile;

        public static readonly Guid InheritLanguageId = new Guid("{54485224-cc2b-4927-9034-eb9da6c8a0c6}");
        public static readonly Guid DefaultLanguageId = new Guid("{f9851937-fcb0-46c0-8a31-90974667008a}");
        public static readonly Guid LocalizationTestLanguageId = new Guid("{95428A3D-7C70-429e-9639-67820AF898B3}");
        /// <summary>
        /// Unlike the other string members in these files, this is static readonly rather than
        /// const, so callers read it at run time instead of having it copied in at compile time.
        /// </summary>
        public static readonly string AnyPageSizeNameKey = "SelectionLists_Any";

        public static readonly Guid DatabaseTranslationsId = new Guid("{1C95D393-4F1C-4011-AF05-0D2185B6713C}");
        public static readonly Guid PackageTranslationsId = new Guid("{E51DDBBF-671F-46ED-A5AC-9514D8469DBC}");
    }
}
