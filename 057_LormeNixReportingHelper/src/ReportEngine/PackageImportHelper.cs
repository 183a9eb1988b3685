/*
 * Turns a packaged report and its UI requirements into an ArchiveContext of entities ready to
 * import: the main report and its subreports, shared images, shared parameters and settings,
 * translations, languages and shared styles. Each entity is stamped with the timestamp of any
 * stored entity that has the same id, which GetTimestamp looks up through the manager for that
 * entity type. Once every list is on the context, AddDependencies links entities by scanning each
 * report template for ids, parameter and setting references and style markup, with the main report
 * added first as the root. RealizeImportedEntities then runs on the finished context.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Packaging;

namespace LormeNix.Reporting.Helper.ReportEngine
{
    public static class PackageImportHelper
    {
        private const string _reportingNamespacePrefix = "r";
        /// <summary>
        /// The prefix r is bound at run time to the namespace of the template's root element, so
        /// this path resolves whatever namespace a template declares.
        /// </summary>
        private const string _getDataSourcesXPath = "/r:Report/r:DataSources/r:DataSource";
        private const string _primaryContextElementName = "PrimaryContextType";
        private const string _secondaryContextElementName = "SecondaryContextType";
        private const string _allowedContextTypesElementName = "AllowedContextTypes";
        /// <summary>
        /// Both reference formats are upper-cased with the parameter name before matching, so they
        /// match a template in any letter case.
        /// </summary>
        private const string _parameterReferenceFormat = "PARAMETERS!{0}";
        private const string _sharedSettingReferenceFormat = "SHAREDSETTINGS!{0}";
        /// <summary>
        /// Unlike the parameter formats, this markup is searched for in the original template, so
        /// the match is exact and case-sensitive.
        /// </summary>
        private const string _sharedStyleReferenceFormat = "<Name>LormeNixStyle</Name><Value>{0}</Value>";

        /// <summary>
        /// Returns the context with the main report first in ReportDefinitions. Each entity costs
        /// one repository read for its timestamp, and the translation step also reads any existing
        /// translation for the same report and locale.
        /// </summary>
        public static LormeNix.Reporting.BusinessManagers.Helpers.ArchiveContext ImportPackagedReportDefinition(PackagedReportDefinition report, PackagedReportUiRequirements reportUiRequirements)
        {
            var reports = new List<ReportDefinition>();
            // Only the main report takes its multi-context text from the UI requirements; each
            // subreport's text is read from its own template.
            string defaultUsableMultiContext = DataContextHelper.CreateMultiContextText(reportUiRequirements.AllowedContextTypes);
            SqlBinary timestamp;

            // write report definition
            timestamp = GetTimestamp<ReportDefinitionManagerBC, ReportDefinition>(report.Id);
            // The primary and secondary context types and the units and translation flags come
            // from the UI requirements here, while subreports get context types from their
            // templates and pass null for these flags.
            var reportEntity = new ReportDefinition(report.Id, report.Name, report.Description, report.Template,
                null, null, timestamp, null, reportUiRequirements.DefaultPrimaryType,
                reportUiRequirements.RequiredSecondaryType, null, true, true, reportUiRequirements.UsesUnits,
                 reportUiRequirements.UsesTranslation, null, null, null, string.Empty,
                 defaultUsableMultiContext);
            reports.Add(reportEntity);

            // write shared images
            var sharedImages = new List<SharedImage>();
            if (report.SharedImages.Count > 0)
            {
                foreach (var packagedSharedImage in report.SharedImages)
                {
                    timestamp = GetTimestamp<SharedImageManagerBC, SharedImage>(packagedSharedImage.Id);
                    // Every imported image goes into the imported-image category as an embedded
                    // image, and its thumbnail is rebuilt from the image bytes rather than taken
                    // from the package.
                    var image = new SharedImage(packagedSharedImage.Id, packagedSharedImage.Name, null, DataLocation.EmbeddedImage, null, SharedImageManagerBC.ImportedImageCategoryId, null, timestamp, true, true);
                    image.ImageBytes = packagedSharedImage.ImageBytes;
                    image.ThumbnailBytes = SharedImageHelper.GetThumbnailBytesFromImageBytes(packagedSharedImage.ImageBytes);
                    sharedImages.Add(image);
                }

                // The report's image is chosen only when the UI requirements carry image bytes.
                // With exactly one shared image it is taken without any comparison. With several,
                // the first image whose rebuilt thumbnail equals those bytes wins, and if none
                // matches the report keeps no image.
                if (reportUiRequirements.ImageBytes != null)
                {
                    if (sharedImages.Count == 1)
                    {
                        reportEntity.SharedImage = sharedImages[0];
                    }
                    else
                    {
                        foreach (var sharedImage in sharedImages)
                        {
                            // The thumbnail and the UI image bytes are compared by content.
                            if (sharedImage.ThumbnailBytes != null && sharedImage.ThumbnailBytes.SequenceEqual(reportUiRequirements.ImageBytes))
                            {
                                reportEntity.SharedImage = sharedImage;
                                break;
                            }
                        }
                    }
                }
            }

            // write subreports
            if (report.Subreports.Count > 0)
            {
                foreach (var subreport in report.Subreports.Values)
                {
                    DataContextType? primaryContext;
                    DataContextType? secondaryContext;
                    string multiContext;

                    // find its data contexts
                    ExtractContextDataFromTemplate(subreport.Template, out primaryContext, out secondaryContext, out multiContext);

                    timestamp = GetTimestamp<ReportDefinitionManagerBC, ReportDefinition>(subreport.Id);
                    reports.Add(new ReportDefinition(subreport.Id, subreport.Name, subreport.Description, subreport.Template, null, null, timestamp, null, primaryContext, secondaryContext, null, true, true, null, null, null, null, null, string.Empty, multiContext));
                }
            }

            // write report parameters
            var reportParameters = new List<ReportParameterDefinition>();
            if (report.ParameterDefinitions.Count > 0)
            {
                foreach (var parameter in report.ParameterDefinitions.Values)
                {
                    // Only shared parameters are exported as entities, and ids that the manager
                    // treats as special are left out.
                    if (parameter.IsShared)
                    {
                        if (!ReportParameterDefinitionManagerBC.IsSpecialParameterId(parameter.Id))
                        {
                            timestamp = GetTimestamp<ReportParameterDefinitionManagerBC, ReportParameterDefinition>(parameter.Id.Value);
                            reportParameters.Add(new ReportParameterDefinition(parameter.Id.Value, parameter.Name, parameter.ToXml(), null, false, timestamp, true, true));
                        }
                    }
                }
            }

            // write shared report settings
            PackagedSettingGroup sharedSettingGroup = report.FindSharedSettingsGroup();
            // Settings are stored as ReportParameterDefinition entities with generated RDL, so the
            // parameter list holds both kinds, and AddDependencies tests each entry against both
            // the parameter and the shared-setting reference format.
            if (sharedSettingGroup != null)
            {
                if (sharedSettingGroup.Settings.Count > 0)
                {
                    foreach (PackagedSettingDefinition setting in sharedSettingGroup.Settings)
                    {
                        // Settings with no shared definition id are left out because their id
                        // would have nothing to key on.
                        if (setting.SharedDefinitionId != null)
                        {
                            timestamp = GetTimestamp<ReportParameterDefinitionManagerBC, ReportParameterDefinition>(setting.SharedDefinitionId.Value);
                            reportParameters.Add(new ReportParameterDefinition(setting.SharedDefinitionId.Value, setting.Name, setting.CreateReportSettingDefinitionRDL(), null, false, timestamp, true, true));
                        }
                    }
                }
            }
            
            // write report translations
            var reportTranslations = new List<ReportTranslation>();
            if (report.Translations.Count > 0)
            {
                ReportTranslationManagerBC translationManager = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>();
                foreach (var translation in report.Translations)
                {
                    // Keys are expected as "<report id>:<locale>", for example a report Guid
                    // followed by ":fr-FR". Any key that does not split into exactly two parts
                    // with a parseable Guid and a non-blank locale is skipped without error,
                    // including a locale that itself contains a colon.
                    string[] compoundId = translation.Key.Split(':');
                    Guid reportDefinitionId;
                    if (compoundId.Length == 2 && Guid.TryParse(compoundId[0], out reportDefinitionId) && !String.IsNullOrWhiteSpace(compoundId[1]))
                    {
                        string locale = compoundId[1];
                        ReportTranslation existingEntity = translationManager.GetByReportDefinitionIdAndLocale(reportDefinitionId, locale);
                        // Reusing the stored translation's id for the same report and locale makes
                        // the import replace that row instead of adding a second one; a new Guid
                        // has no stored entity, so its timestamp is the fallback value.
                        Guid translationId = (existingEntity == null) ? Guid.NewGuid() : existingEntity.Id;
                        timestamp = GetTimestamp<ReportTranslationManagerBC, ReportTranslation>(translationId);
                        reportTranslations.Add(new ReportTranslation(translationId, reportDefinitionId, null, locale, translation.Value, timestamp, true, true));
                    }
                }
            }

            // write report languages
            var reportLanguages = new List<ReportingLanguage>();
            if (report.Languages.Count > 0)
            {
                foreach (var language in report.Languages.Values)
                {
                    timestamp = GetTimestamp<ReportingLanguageManagerBC, ReportingLanguage>(language.Id);
                    reportLanguages.Add(new ReportingLanguage(language.Id, language.DisplayName, language.Description, language.Locale, timestamp, true, true));
                }
            }

            // write shared styles
            var styles = new List<StyleInstance>();
            if (report.SharedStyles.Count > 0)
            {
                foreach (var styleDefinition in report.SharedStyles)
                {
                    // Only the dictionary values are used, and the keys are discarded; each style
                    // is later matched by the Name that StyleInstance exposes.
                    styles.Add(new StyleInstance(true, styleDefinition.Value));
                }
            }

            // create the archive context
            var context = new ArchiveContext();
            context.ReportStyles = styles;
            context.ReportParameters = reportParameters;
            context.SharedImages = sharedImages;
            context.ReportDefinitions = reports;
            context.ReportTranslations = reportTranslations;
            context.ReportingLanguages = reportLanguages;
            // The frame and member image settings are passed through as raw XML without being
            // parsed.
            context.FrameImageSettingsXml = report.FrameImageCriSettingsXml;
            context.MemberImageSettingsXml = report.MemberImageCriSettingsXml;
            // The diagram style ids are copied into the collections the context already owns
            // rather than replacing them.
            foreach (var id in report.ReferencedDiagramStyles)
            {
                context.DiagramStyleIds.Add(id);
            }
            foreach (var id in report.ReferencedMemberDiagramStyles)
            {
                context.MemberDiagramStyleIds.Add(id);
            }

            // add dependencies
            AddDependencies(reportEntity, context);

            // realize the lists of archived entities
            context.RealizeImportedEntities();

            return context;
        }
        /// <summary>
        /// The negative lookahead rejects a match followed by a letter, digit or underscore but
        /// accepts one followed by punctuation or the end of the text. It does not check the
        /// character before the match, so "XPARAMETERS!REG" still contains "PARAMETERS!REG".
        /// </summary>
        private static bool ContainsReference(string text, string reference)
        {
            return Regex.IsMatch(text, Regex.Escape(reference) + @"(?!\w)");
        }

        /// <summary>
        /// Reads the stored entity through its manager so that the imported entity carries the
        /// current timestamp.
        /// </summary>
        private static SqlBinary GetTimestamp<TManagerBC, TEntity>(Guid id) where TManagerBC : RootEntityManagerBC<TEntity, TManagerBC>, new() where TEntity : BaseEntity
        {
            var mgr = ManagerBCMapper.Instance.GetManagerBC<TManagerBC, TEntity>();
            TEntity entity = mgr.Get(id);
            // When no entity with this id is stored, an eight-byte zero-filled SqlBinary is
            // returned instead.
            return (entity == null) ? new SqlBinary(new byte[8]) : entity.TimeStamp;
        }
        /// <summary>
        /// Outputs keep their defaults (null, null and an empty multi-context) when there is no
        /// DataSource element, or when a child is missing or fails to parse.
        /// </summary>
        private static void ExtractContextDataFromTemplate(string template, out DataContextType? primaryContext, out DataContextType? secondaryContext, out string multiContext)
        {
            primaryContext = null;
            secondaryContext = null;
            multiContext = string.Empty;

            var document = new XmlDocument();
            document.LoadXml(template);

            XmlNamespaceManager nsMan = new XmlNamespaceManager(document.NameTable);
            nsMan.AddNamespace(_reportingNamespacePrefix, document.DocumentElement.NamespaceURI);
            // Only the first DataSource is examined, and only its direct children, so context
            // elements nested deeper are not seen.
            XmlNode node = document.SelectSingleNode(_getDataSourcesXPath, nsMan);

            if (node != null)
            {
                foreach (XmlNode child in node)
                {
                    switch (child.Name)
                    {
                        case _primaryContextElementName:
                            DataContextType primaryContextType;
                            // Enum.TryParse here is case-sensitive and also accepts numeric
                            // strings. If an element appears twice, the later parseable value
                            // overwrites the earlier one.
                            if (Enum.TryParse(child.InnerText, out primaryContextType))
                            {
                                primaryContext = primaryContextType;
                            }
                            break;
                        case _secondaryContextElementName:
                            DataContextType secondaryContextType;
                            if (Enum.TryParse(child.InnerText, out secondaryContextType))
                            {
                                secondaryContext = secondaryContextType;
                            }
                            break;
                        case _allowedContextTypesElementName:
                            if (!String.IsNullOrEmpty(child.InnerText))
                            {
                                multiContext = child.InnerText;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Links each packaged report to the images, other reports, parameters and styles its
        /// template mentions, then links each translation to its report and language.
        /// </summary>
        private static void AddDependencies(ReportDefinition parentReport, ArchiveContext context)
        {
            // add report definitions and subreports first
            context.AddDependancy(null, parentReport);

            // The list includes the main report, so the main report's template is scanned like
            // every subreport's.
            foreach (ReportDefinition packagedReport in context.ReportDefinitions)
            {
                // Upper-casing once per report lets the parameter and setting checks ignore case.
                // Image ids, report ids and style markup are instead searched for in the original
                // template, where Guid.ToString() gives lowercase hex, so ids written in uppercase
                // in a template are not found.
                string upperCaseTemplate = packagedReport.Template.ToUpperInvariant();

                // Add Shared image entity to dependancy
                foreach (SharedImage sharedImage in context.SharedImages)
                {
                    var packagedReportSharedImageId = packagedReport.SharedImageId;
                    // The explicit image link and a mention of the image id in the template lead
                    // to the same dependency; the else prevents adding it twice for one image.
                    if (packagedReportSharedImageId != null && packagedReportSharedImageId == sharedImage.Id)
                    {
                        context.AddDependancy(packagedReport, sharedImage);
                    }
                    else if (packagedReport.Template.Contains(sharedImage.Id.ToString()))
                    {
                        context.AddDependancy(packagedReport, sharedImage);
                    }
                }

                foreach (ReportDefinition referencedReport in context.ReportDefinitions)
                {
                    // Skipping the report itself keeps a template that contains its own id from
                    // creating a self-dependency.
                    if (packagedReport.Id != referencedReport.Id)
                    {
                        if (packagedReport.Template.Contains(referencedReport.Id.ToString()))
                        {
                            context.AddDependancy(packagedReport, referencedReport);
                        }
                    }
                }

                // Add report parameters
                foreach (var parameter in context.ReportParameters)
                {
                    // For a parameter named "Region" this gives "PARAMETERS!REGION", and the next
                    // line gives "SHAREDSETTINGS!REGION".
                    string parameterReference = string.Format(_parameterReferenceFormat, parameter.Name).ToUpperInvariant();
                    string sharedSettingReference = string.Format(_sharedSettingReferenceFormat, parameter.Name).ToUpperInvariant();

                    // A reference must not be followed by a word character, so a parameter named
                    // "Reg" does not match a template that uses "PARAMETERS!REGION".
                    if (ContainsReference(upperCaseTemplate, parameterReference) || ContainsReference(upperCaseTemplate, sharedSettingReference))
                    {
                        context.AddDependancy(packagedReport, parameter);
                    }
                }

                // add shared styles
                foreach (StyleInstance style in context.ReportStyles)
                {
                    string reference = string.Format(_sharedStyleReferenceFormat, style.Name);
                    if (packagedReport.Template.Contains(reference))
                    {
                        // The dependency is recorded by style name rather than by a StyleInstance
                        // object.
                        context.AddDependancy(packagedReport, style.Name);
                    }
                }
            }

            // add report translations
            foreach (ReportTranslation translation in context.ReportTranslations)
            {
                foreach (ReportDefinition report in context.ReportDefinitions)
                {
                    // Only the first report with the matching id is linked, and a translation for
                    // a report outside this package gets no report dependency.
                    if (translation.ReportDefinitionId != null && translation.ReportDefinitionId == report.Id)
                    {
                        context.AddDependancy(report, translation);
                        break;
                    }
                }
                foreach (ReportingLanguage language in context.ReportingLanguages)
                {
                    // Locales are compared by exact, case-sensitive string equality, and only the
                    // first matching language is linked.
                    if (translation.Locale == language.Locale)
                    {
                        context.AddDependancy(translation, language);
                        break;
                    }
                }
            }
        }
    }
}
