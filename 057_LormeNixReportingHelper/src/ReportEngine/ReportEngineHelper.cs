/*
 * Answers questions about report definitions: which features a report needs (units, localization,
 * configurable CRIs, settings, prerequisite settings), where its setting definitions sit in the
 * subreport tree, and how to load an entity into a parsed ReportDefn. The ReportDefinition
 * overloads parse the template with RDLParser and hand the result to the ReportDefn overloads.
 * Those overloads walk the subreport tree through GetReportRequirements, which ORs one bit flag
 * per need into an accumulator. BypassReportCache reads and writes the flag on the shared
 * ReportingDataProvider instance, so setting it affects every user of that instance.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Common;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.Helper.ReportEngine
{
    public static class ReportEngineHelper
    {
        public static bool BypassReportCache
        {
            get { return ReportingDataProvider.Instance.BypassReportCache; }
            set { ReportingDataProvider.Instance.BypassReportCache = value; }
        }

        /// <summary>
        /// Reports the same needs as the five-output overload and discards the
        /// prerequisite-settings result.
        /// </summary>
        public static void LoadReportDefinitionNeeds(ReportDefinition reportDefinition, out bool reportHasUnits, out bool reportHasLocalization, out bool reportHasCriCustomization, out bool reportHasSettings)
        {
            bool reportHasPrerequisiteSettings;
            LoadReportDefinitionNeeds(reportDefinition, out reportHasUnits, out reportHasLocalization, out reportHasCriCustomization, out reportHasSettings, out reportHasPrerequisiteSettings);
        }

        /// <summary>
        /// All outputs stay false when parsing gives no report or no definition; exceptions from
        /// the parser are not caught here.
        /// </summary>
        public static void LoadReportDefinitionNeeds(ReportDefinition reportDefinition, out bool reportHasUnits, out bool reportHasLocalization, out bool reportHasCriCustomization, out bool reportHasSettings, out bool reportHasPrerequisiteSettings)
        {
            reportHasUnits = false;
            reportHasLocalization = false;
            reportHasCriCustomization = false;
            reportHasSettings = false;
            reportHasPrerequisiteSettings = false;

            RDLParser parser = new RDLParser(reportDefinition.Template, reportDefinition.Id);
            Report resultantReport = parser.Parse();
            if (resultantReport != null && resultantReport.ReportDefinition != null)
            {
                LoadReportDefinitionNeeds(resultantReport.ReportDefinition, out reportHasUnits, out reportHasLocalization, out reportHasCriCustomization, out reportHasSettings, out reportHasPrerequisiteSettings);
            }
        }

        /// <summary>
        /// Succeeds only when the link exists and has an owner report set; reportDef is null
        /// whenever false is returned.
        /// </summary>
        public static bool TryGetOwnerReport(ReportLink link, out ReportDefn reportDef)
        {
            if (link == null)
            {
                reportDef = null;
                return false;
            }
            
            reportDef = link.OwnerReport;
            return reportDef != null;
        }
        /// <summary>
        /// Seeding the accumulator with the other three flags means the tree walk stops as soon as
        /// any level reports settings. True comes only from setting definitions or shared setting
        /// references, not from CRIs, unlike the ReportDefinition overload below.
        /// </summary>
        public static bool HasReportSettings(ReportDefn reportDef)
        {
            if (reportDef != null)
            {
                const uint requirements = UsesUnits | UsesLocalization | UsesConfigurableCris;
                uint needs = GetReportRequirements(reportDef, requirements);
                if ((needs & UsesSettings) > 0)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool HasReportSettings(ReportDefinition selectedReport)
        {
            // The flags already stored on the entity are trusted first, which avoids realising and
            // parsing the template.
            if ((bool)(selectedReport.HasSettings == true || selectedReport.HasCriSettings == true || selectedReport.HasPrerequisiteCommandSettings == true))
            {
                return true;
            }

            bool reportHasSettings;
            bool reportHasLocalization;
            bool reportHasCriCustomization;
            bool reportHasUnits;
            bool reportHasPrerequisiteSettings;

            try
            {
                // Called on the entity before its template is parsed.
                ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, selectedReport);
                LoadReportDefinitionNeeds(selectedReport, out reportHasUnits, out reportHasLocalization, out reportHasCriCustomization, out reportHasSettings, out reportHasPrerequisiteSettings);
                // For this answer, customizable CRIs and prerequisite command settings count as
                // settings too.
                reportHasSettings = reportHasSettings || reportHasCriCustomization || reportHasPrerequisiteSettings;
                return reportHasSettings;
            }
            catch (Exception)
            {
                // Any failure while realising or parsing the template is reported as no settings
                // rather than thrown.
                return false;
            }
        }
        /// <summary>
        /// Keys are subreport paths joined with backslashes, and the sorted dictionary orders them
        /// by string comparison.
        /// </summary>
        public static IDictionary<string, ReportSettingDefinitions> GetReportSettingDefinitions(ReportDefn reportDef)
        {
            SortedDictionary<string, ReportSettingDefinitions> result = new SortedDictionary<string, ReportSettingDefinitions>();
            if (reportDef != null)
            {
                EnumerateSettingDefinitions(reportDef, string.Empty, result);
            }
            return result;
        }
        public static void LoadReportDefinitionNeeds(ReportDefn reportDef, out bool reportHasUnits, out bool reportHasLocalization, out bool reportHasCriCustomization, out bool reportHasSettings)
        {
            bool reportHasPrerequisiteSettings;
            LoadReportDefinitionNeeds(reportDef, out reportHasUnits, out reportHasLocalization, out reportHasCriCustomization, out reportHasSettings, out reportHasPrerequisiteSettings);
        }

        public static void LoadReportDefinitionNeeds(ReportDefn reportDef, out bool reportHasUnits, out bool reportHasLocalization, out bool reportHasCriCustomization, out bool reportHasSettings, out bool reportHasPrerequisiteSettings)
        {
            reportHasUnits = false;
            reportHasLocalization = false;
            reportHasCriCustomization = false;
            reportHasSettings = false;
            reportHasPrerequisiteSettings = false;

            uint needs = 0;
            if (reportDef != null)
            {
                // A seed of zero forces a full walk unless every flag is found early; a null
                // definition leaves needs at zero, so every flag comes out false.
                needs = GetReportRequirements(reportDef, 0);
            }
            reportHasUnits = ((needs & UsesUnits) > 0);
            reportHasLocalization = ((needs & UsesLocalization) > 0);
            reportHasCriCustomization = ((needs & UsesConfigurableCris) > 0);
            reportHasSettings = ((needs & UsesSettings) > 0);
            // The prerequisite flag is read only from the top-level definition, not from
            // subreports.
            reportHasPrerequisiteSettings = reportDef?.ExSections?.PrerequisiteCommandUsesSettings ?? false;
        }

        public static ReportDefn LoadReportDefinition(ReportDefinition reportEntity)
        {
            string template;
            if (reportEntity == null || string.IsNullOrWhiteSpace(reportEntity.Template))
            {
                // A null entity or a blank template falls back to one page 210mm wide with a 100mm
                // body, so the caller always receives a definition to work with.
                template = "<Report>\r\n" +
                           "   <ReportPages>\r\n" +
                           "      <ReportPage Name='Page1'>\r\n" +
                           "         <PageWidth>210mm</PageWidth>\r\n" +
                           "         <Body>\r\n" +
                           "            <Height>100mm</Height>\r\n" +
                           "         </Body>\r\n" +
                           "      </ReportPage>\r\n" +
                           "   </ReportPages>\r\n" +
                           "</Report>";
            }
            else
            {
                template = reportEntity.Template;
            }

            // A null reportEntity parses the fallback with a default Id.
            RDLParser parser = new RDLParser(template, reportEntity?.Id ?? default);
            ReportDefn result = parser.Parse(includeOwnerReportInLinks: true).ReportDefinition;

            if (reportEntity != null)
            {
                // The entity's Id and Description overwrite what the parser produced; this step is
                // skipped for the fallback.
                result.ReportDefinitionId = reportEntity.Id;
                result.Description = reportEntity.Description;
            }

            return result;
        }

        /// <summary>
        /// Return default file extension for xml report outputs (csv or xml)
        /// </summary>
        /// <param name="reportDefinition"></param>
        /// <returns></returns>
        public static string GetDefaultXmlFileExtension(ReportDefinition reportDefinition)
        {
            string result = string.Empty;

            if (reportDefinition != null)
            {
                // A null definition gives an empty string; otherwise the parsed template supplies
                // the extension.
                RDLParser parser = new RDLParser(reportDefinition.Template, reportDefinition.Id);
                if (parser != null)
                {
                    result = parser.Parse().ReportDefinition.DefaultXmlFileExtension;
                }
            }

            return result;
        }

        #region Private Helpers
        /// <summary>
        /// One bit per need; UsesAll is 1 | 2 | 4 | 8 = 15, which is the stopping point for the
        /// tree walk.
        /// </summary>
        private const uint UsesUnits = (1 << 0);
        private const uint UsesLocalization = (1 << 1);
        private const uint UsesSettings = (1 << 2);
        private const uint UsesConfigurableCris = (1 << 3);
        private const uint UsesAll = (UsesUnits | UsesLocalization | UsesSettings | UsesConfigurableCris);

        /// <summary>
        /// Walks the subreports depth-first and ORs each level's needs into the accumulator. For
        /// example, a root that applies units (1) with a subreport holding setting definitions (4)
        /// returns 5. The walk stops descending once the value reaches UsesAll.
        /// </summary>
        private static uint GetReportRequirements(ReportDefn reportDef, uint parentRequirements)
        {
            if (reportDef != null)
            {
                if (reportDef.ApplyUnitsUsed)
                {
                    parentRequirements |= UsesUnits;
                }
                if (reportDef.ApplyLocalizationUsed)
                {
                    parentRequirements |= UsesLocalization;
                }
                // Either local setting definitions or referenced shared setting ids set the same
                // settings bit.
                if (reportDef.ExSections != null && reportDef.ExSections.ReportSettingDefinitions != null)
                {
                    parentRequirements |= UsesSettings;
                }
                if (reportDef.SharedSettingIdsReferenced != null && reportDef.SharedSettingIdsReferenced.Count > 0)
                {
                    parentRequirements |= UsesSettings;
                }
                if (reportDef.CustomizableCris.Count > 0)
                {
                    parentRequirements |= UsesConfigurableCris;
                }

                if (parentRequirements != UsesAll)
                {
                    foreach (Subreport subreport in reportDef.ContainedSubReports)
                    {
                        parentRequirements = GetReportRequirements(subreport.ReportDefn, parentRequirements);
                        if (parentRequirements == UsesAll)
                        {
                            break;
                        }
                    }
                }
            }

            return parentRequirements;
        }

        /// <summary>
        /// For example, the root definitions are added under an empty key, a subreport "Detail"
        /// under "Detail", and its nested "Chart" under "Detail\Chart". Add throws if two
        /// subreports produce the same path, such as two siblings with one name that both hold
        /// settings.
        /// </summary>
        private static void EnumerateSettingDefinitions(ReportDefn reportDef, string prefix, IDictionary<string, ReportSettingDefinitions> settingsDefs)
        {
            if (reportDef.ExSections != null && reportDef.ExSections.ReportSettingDefinitions != null)
            {
                settingsDefs.Add(prefix, reportDef.ExSections.ReportSettingDefinitions);
            }

            foreach (Subreport subreport in reportDef.ContainedSubReports)
            {
                string prefixPlus;
                if (String.IsNullOrEmpty(prefix))
                {
                    prefixPlus = subreport.Name.Nm;
                }
                else
                {
                    prefixPlus = prefix + "\\" + subreport.Name.Nm;
                }
                EnumerateSettingDefinitions(subreport.ReportDefn, prefixPlus, settingsDefs);
            }
        }
        #endregion
    }
}
