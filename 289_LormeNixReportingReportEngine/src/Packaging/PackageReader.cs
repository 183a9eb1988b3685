/*
 * Turns XML package documents into the engine's packaged objects: report definitions, report UI
 * requirements, report jobs, scheme definitions, scheme UI requirements and scheme jobs. Each Try
 * method loads an XmlDocument from a string or a file and hands it to a matching Create method. On
 * any exception it logs, then reports false, a null object and the exception message. Each Create
 * method checks the root element name, then walks the root's direct children through a switch that
 * dispatches to Load helpers, which fill collections or call initializer delegates on the object
 * being built. Unknown or malformed content mostly throws PackageReadingException, and the Read
 * and Find helpers at the end share attribute and value parsing along with their error messages.
 */
namespace LormeNix.Reporting.ReportEngine.Packaging
{
    using LormeNix.Reporting.ReportEngine.Constants;
    using LormeNix.Reporting.ReportEngine.Core;
    using LormeNix.Reporting.ReportEngine.DataCollation;
    using LormeNix.Reporting.ReportEngine.DataConnector;
    using LormeNix.Reporting.ReportEngine.DataContext;
    using LormeNix.Reporting.ReportEngine.Exceptions;
    using LormeNix.Reporting.ReportEngine.Integration;
    using LormeNix.Reporting.ReportEngine.Localization;
    using LormeNix.Reporting.ReportEngine.Schemes;
    using LormeNix.Reporting.ReportEngine.Units;
    using LormeNix.Reporting.SystemHelper;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    /// <summary>
    /// Has no fields: each call builds its own XmlDocument and result object, and all working state
    /// is held in locals or in the object passed to a Load helper.
    /// </summary>
    internal static class PackageReader
    {
        /// <summary>
        /// Attempt to read a report definition from an XML string
        /// </summary>
        /// <param name="xmlString">The xml string to read from</param>
        /// <param name="packagedReportDefinition">The report definition, if successful</param>
        /// <param name="error">Any error message if unsuccessful</param>
        /// <returns>true if successful</returns>
        internal static bool TryLoadDefinitionFromXmlString(string xmlString, out PackagedReportDefinition packagedReportDefinition, out string error)
        {
            // The catch below takes every exception type: XmlException from LoadXml for malformed
            // text, ArgumentException from a wrong root element, and PackageReadingException or
            // dictionary duplicate-key errors from the loaders. Callers therefore only ever see
            // the bool and the message.
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlString);
                // Set before building so both out parameters are assigned on the success path; if
                // the build throws, the catch replaces it with the exception's message.
                error = string.Empty;
                packagedReportDefinition = CreatePackagedReportDefinition(xmlDocument);
                return true;
            }
            catch (Exception exception)
            {
                // The exception is passed to Connector.LogException first, because the caller
                // receives only its Message and loses the type and stack trace.
                Connector.LogException(exception);
                error = exception.Message;
                packagedReportDefinition = null;
                return false;
            }
        }

        /// <summary>
        /// Attempt to read a report definition from an XML file
        /// </summary>
        /// <param name="file">The xml file to read from</param>
        /// <param name="packagedReportDefinition">The report definition, if successful</param>
        /// <param name="error">Any error message if unsuccessful</param>
        /// <returns>true if successful</returns>
        internal static bool TryLoadDefinitionFromXmlFile(string file, out PackagedReportDefinition packagedReportDefinition, out string error)
        {
            // Same contract as the string variant, but XmlDocument.Load opens the path itself, so
            // a missing file or an I/O error also becomes a false result with its message instead
            // of escaping.
            try
            {
                var doc = new XmlDocument();
                doc.Load(file);
                error = string.Empty;
                packagedReportDefinition = CreatePackagedReportDefinition(doc);
                return true;
            }
            catch (Exception exception)
            {
                Connector.LogException(exception);
                error = exception.Message;
                packagedReportDefinition = null;
                return false;
            }
        }

        /// <summary>
        /// Attempt to read report UI requirements from an XML string
        /// </summary>
        /// <param name="xmlUiString">The xml string to read from</param>
        /// <param name="packagedReportUiRequirements">The UI requirements, if successful</param>
        /// <param name="error">Any error message if unsuccessful</param>
        /// <returns>true if successful</returns>
        internal static bool TryLoadUiRequirementsFromXmlString(string xmlUiString, out PackagedReportUiRequirements packagedReportUiRequirements, out string error)
        {
            // UI requirements go through the same try, log and flatten steps; only the Create
            // method differs, and it expects a ReportUIRequirements root.
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlUiString);
                error = string.Empty;
                packagedReportUiRequirements = CreatePackagedReportUiRequirements(xmlDocument);
                return true;
            }
            catch (Exception exception)
            {
                Connector.LogException(exception);
                error = exception.Message;
                packagedReportUiRequirements = null;
                return false;
            }
        }

        /// <summary>
        /// Attempt to read report UI requirements from an XML file
        /// </summary>
        /// <param name="file">The xml file to read from</param>
        /// <param name="packagedReportUiRequirements">The UI requirements, if successful</param>
        /// <param name="error">Any error message if unsuccessful</param>
        /// <returns>true if successful</returns>
        internal static bool TryLoadUiRequirementsFromXmlFile(string file, out PackagedReportUiRequirements packagedReportUiRequirements, out string error)
        {
            // File variant of the UI requirements loader; file and parse errors are folded into
            // the false result like content errors.
            try
            {
                var doc = new XmlDocument();
                doc.Load(file);
                error = string.Empty;
                packagedReportUiRequirements = CreatePackagedReportUiRequirements(doc);
                return true;
            }
            catch (Exception exception)
            {
                Connector.LogException(exception);
                error = exception.Message;
                packagedReportUiRequirements = null;
                return false;
            }
        }

        /// <summary>
        /// Attempt to read a report job from an XML string
        /// </summary>
        /// <param name="xmlReportJob">The xml string to read from</param>
        /// <param name="packagedReportJob">The job, if successful</param>
        /// <param name="error">Any error message if unsuccessful</param>
        /// <returns>true if successful</returns>
        internal static bool TryLoadReportJobFromXmlString(string xmlReportJob, out PackagedReportJob packagedReportJob, out string error)
        {
            // Job documents use attributes on the root for their identity, so a job string missing
            // Id, Name or Description fails here through the catch.
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlReportJob);
                error = string.Empty;
                packagedReportJob = CreatePackagedReportJob(xmlDocument);
                return true;
            }
            catch (Exception exception)
            {
                Connector.LogException(exception);
                error = exception.Message;
                packagedReportJob = null;
                return false;
            }
        }

        /// <summary>
        /// Attempt to read a report job from an XML file
        /// </summary>
        /// <param name="file">The xml file to read from</param>
        /// <param name="packagedReportJob">The job, if successful</param>
        /// <param name="error">Any error message if unsuccessful</param>
        /// <returns>true if successful</returns>
        internal static bool TryLoadReportJobFromXmlFile(string file, out PackagedReportJob packagedReportJob, out string error)
        {
            // File variant of the report job loader, with the same null-object and
            // message-on-failure contract.
            try
            {
                var doc = new XmlDocument();
                doc.Load(file);
                error = string.Empty;
                packagedReportJob = CreatePackagedReportJob(doc);
                return true;
            }
            catch (Exception exception)
            {
                Connector.LogException(exception);
                error = exception.Message;
                packagedReportJob = null;
                return false;
            }
        }

        internal static bool TryLoadSchemeFromXmlString(string xmlString, out PackagedScheme packagedScheme, out string error)
        {
            // Scheme loading mirrors the report methods above; CreatePackagedScheme expects a
            // SchemeDefinition root and rejects anything else via the catch.
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlString);
                error = string.Empty;
                packagedScheme = CreatePackagedScheme(xmlDocument);
                return true;
            }
            catch (Exception exception)
            {
                Connector.LogException(exception);
                error = exception.Message;
                packagedScheme = null;
                return false;
            }
        }

        internal static bool TryLoadSchemeFromXmlFile(string file, out PackagedScheme packagedScheme, out string error)
        {
            // File variant of the scheme loader; the out scheme is null whenever false is
            // returned.
            try
            {
                var doc = new XmlDocument();
                doc.Load(file);
                error = string.Empty;
                packagedScheme = CreatePackagedScheme(doc);
                return true;
            }
            catch (Exception exception)
            {
                Connector.LogException(exception);
                error = exception.Message;
                packagedScheme = null;
                return false;
            }
        }

        internal static bool TryLoadSchemeUiRequirementsFromXmlString(string xmlUiString, out PackagedSchemeUiRequirements packagedSchemeUiRequirements, out string error)
        {
            // Scheme UI requirements follow the same pattern and expect a SchemeUIRequirements
            // root element.
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlUiString);
                error = string.Empty;
                packagedSchemeUiRequirements = CreatePackagedSchemeUiRequirements(xmlDocument);
                return true;
            }
            catch (Exception exception)
            {
                Connector.LogException(exception);
                error = exception.Message;
                packagedSchemeUiRequirements = null;
                return false;
            }
        }

        internal static bool TryLoadSchemeUiRequirementsFromXmlFile(string file, out PackagedSchemeUiRequirements packagedSchemeUiRequirements, out string error)
        {
            // File variant of the scheme UI requirements loader.
            try
            {
                var doc = new XmlDocument();
                doc.Load(file);
                error = string.Empty;
                packagedSchemeUiRequirements = CreatePackagedSchemeUiRequirements(doc);
                return true;
            }
            catch (Exception exception)
            {
                Connector.LogException(exception);
                error = exception.Message;
                packagedSchemeUiRequirements = null;
                return false;
            }
        }

        internal static bool TryLoadSchemeJobFromXmlString(string xmlReportJob, out PackagedSchemeJob packagedSchemeJob, out string error)
        {
            // Scheme jobs are parsed by CreatePackagedSchemeJob, which needs a SchemeJob root
            // carrying Id, Name and Description attributes.
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlReportJob);
                error = string.Empty;
                packagedSchemeJob = CreatePackagedSchemeJob(xmlDocument);
                return true;
            }
            catch (Exception exception)
            {
                Connector.LogException(exception);
                error = exception.Message;
                packagedSchemeJob = null;
                return false;
            }
        }

        internal static bool TryLoadSchemeJobFromXmlFile(string file, out PackagedSchemeJob packagedSchemeJob, out string error)
        {
            // File variant of the scheme job loader; any failure leaves packagedSchemeJob null and
            // error holding the message.
            try
            {
                var doc = new XmlDocument();
                doc.Load(file);
                error = string.Empty;
                packagedSchemeJob = CreatePackagedSchemeJob(doc);
                return true;
            }
            catch (Exception exception)
            {
                Connector.LogException(exception);
                error = exception.Message;
                packagedSchemeJob = null;
                return false;
            }
        }

        /// <summary>
        /// Create a packaged report definition from an xml document
        /// </summary>
        private static PackagedReportDefinition CreatePackagedReportDefinition(XmlDocument xmlDocument)
        {
            // Compared by Name, which includes any namespace prefix, so a prefixed root element is
            // rejected. This ArgumentException is caught by the Try wrappers like every other
            // failure.
            if (xmlDocument.DocumentElement.Name != "ReportDefinition")
            {
                throw new ArgumentException("Data passed to CreatePackagedReportDefinition is not a definition package.");
            }

            var packagedReportDefinition = new PackagedReportDefinition();
            // Only direct children of the root are examined, in document order. A repeated child
            // is processed again, so scalar fields keep the last value while collection loaders
            // add once more and can throw on duplicate keys.
            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Id":
                        // Anything that is not GUID text, including an empty Id element, stops the
                        // whole load instead of leaving a default id in place.
                        if (Guid.TryParse(node.InnerText, out var id))
                        {
                            packagedReportDefinition.Id = id;
                        }
                        else
                        {
                            throw new PackageReadingException("Badly formed ReportDefinition element.");
                        }

                        break;

                    case "Name":
                        packagedReportDefinition.Name = node.InnerText;
                        break;

                    case "Description":
                        packagedReportDefinition.Description = node.InnerText;
                        break;

                    case "Template":
                        packagedReportDefinition.Template = node.InnerText;
                        break;

                    case "ImperialInternalUnits":
                        // ReadBoolValue parses the element through XmlHelper with bool.TryParse
                        // and throws, naming this element and its parent, when the text is not a
                        // bool.
                        packagedReportDefinition.AreInternalUnitsImperial = ReadBoolValue(node);
                        break;

                    case "Subreports":
                        // Load into the empty list in the definition
                        LoadSubreports(node, packagedReportDefinition.Subreports);
                        break;

                    case "Images":
                        // Load into the empty list in the definition
                        LoadImages(node, packagedReportDefinition.Images, packagedReportDefinition.SharedImages);
                        break;

                    case "Styles":
                        // Load into the empty list in the definition
                        LoadStyles(node, packagedReportDefinition.SharedStyles);
                        break;

                    case "Translations":
                        // Load into the empty list in the definition
                        LoadTranslations(node, packagedReportDefinition.Translations, packagedReportDefinition.BuildTranslationKey);
                        break;

                    case "CriTypes":
                        // Load into the empty list in the definition
                        LoadCriTypes(node, packagedReportDefinition.CriDefinitions);
                        break;

                    case "CommonCriSettings":
                        // Besides filling the four style collections, the loader returns the two
                        // decompressed settings XML strings through out parameters. These stay
                        // null when their child element is absent and are copied onto the
                        // definition immediately after.
                        LoadCommonCriSettings(
                            node,
                            packagedReportDefinition.AvailableDiagramStyles,
                            packagedReportDefinition.ReferencedDiagramStyles,
                            packagedReportDefinition.AvailableMemberDiagramStyles,
                            packagedReportDefinition.ReferencedMemberDiagramStyles,
                            out string frameImageSettings,
                            out string memberImageSettings);

                        packagedReportDefinition.FrameImageCriSettingsXml = frameImageSettings;
                        packagedReportDefinition.MemberImageCriSettingsXml = memberImageSettings;
                        break;

                    case "AvailableUnits":
                        // Load directly
                        LoadUnitsSets(node, packagedReportDefinition.UnitsSets);
                        break;

                    case "AvailableLanguages":
                        // Load directly
                        LoadLanguages(node, packagedReportDefinition.Languages);
                        break;

                    case "ParameterRequirements":
                        // This overload reads ParameterDefinitions from the definition and
                        // discards the OutputReportId that the shared reader can return, because a
                        // single report has no per-report grouping.
                        LoadRequiredParameters(node, packagedReportDefinition);
                        break;

                    case "SettingDefinitions":
                        // Setting groups are keyed by ReportItemPath inside the definition's
                        // SettingGroups; see the shared reader for how each group kind forms its
                        // key.
                        LoadSettingGroups(node, packagedReportDefinition);
                        break;

                    default:
                        // Any other child name fails the load, including the '#comment' name that
                        // XmlDocument gives comment nodes, so comments are not allowed at this
                        // level.
                        throw new PackageReadingException("Unexpected data in ReportDefinition element.");
                }
            }

            return packagedReportDefinition;
        }

        /// <summary>
        /// Reads the UI-facing view of a report. It accepts the identity, units, languages,
        /// parameters and settings children, plus an Image and a RequiredDataContext, but no
        /// template, subreports, styles or CRI content.
        /// </summary>
        private static PackagedReportUiRequirements CreatePackagedReportUiRequirements(XmlDocument xmlDocument)
        {
            if (xmlDocument.DocumentElement.Name != "ReportUIRequirements")
            {
                throw new ArgumentException("Data passed to PackagedReportUiRequirements is not a UI requirements package.");
            }

            var packagedReportUiRequirements = new PackagedReportUiRequirements();
            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Id":
                        if (Guid.TryParse(node.InnerText, out var id))
                        {
                            packagedReportUiRequirements.Id = id;
                        }
                        else
                        {
                            throw new PackageReadingException("Badly formed ReportUiRequirements element.");
                        }
                        break;

                    case "Name":
                        packagedReportUiRequirements.Name = node.InnerText;
                        break;

                    case "Description":
                        packagedReportUiRequirements.Description = node.InnerText;
                        break;

                    case "Image":
                        // LoadImage receives the Image element itself and deserialises its inner
                        // XML, so the serialized bytes sit one level inside this element.
                        packagedReportUiRequirements.ImageBytes = LoadImage(node);
                        break;

                    case "RequiredDataContext":
                        // This overload only forwards three attributes to SetContextData; it
                        // builds no DataContextPart objects, unlike the job overload.
                        LoadDataContext(node, packagedReportUiRequirements.SetContextData);
                        break;

                    case "AvailableUnits":
                        // Units and languages are read into lists in document order and handed
                        // over in one setter call, so duplicate Ids are not rejected here.
                        packagedReportUiRequirements.SetAvailableUnitsSets(LoadUnitsSets(node));
                        break;

                    case "AvailableLanguages":
                        // Every Language child must carry a GUID Id, or the whole UI requirements
                        // load fails.
                        packagedReportUiRequirements.SetAvailableLanguages(LoadLanguages(node));
                        break;

                    case "ParameterRequirements":
                        LoadRequiredParameters(node, packagedReportUiRequirements);
                        break;

                    case "SettingDefinitions":
                        LoadSettingGroups(node, packagedReportUiRequirements);
                        break;

                    default:
                        throw new PackageReadingException("Unexpected data in ReportUiRequirements element.");
                }
            }

            return packagedReportUiRequirements;
        }

        /// <summary>
        /// Create a packaged report job from an xml document
        /// </summary>
        /// <param name="xmlDocument">Document to use as the basis for the packaged job</param>
        private static PackagedReportJob CreatePackagedReportJob(XmlDocument xmlDocument)
        {
            // The root must be named exactly ReportJob; the Try wrappers turn this
            // ArgumentException into a false result.
            if (xmlDocument.DocumentElement.Name != "ReportJob")
            {
                throw new ArgumentException("Data passed to CreatePackagedReportJob is not a report job package.");
            }

            // Identity comes from root attributes rather than child elements. All three are
            // required and Id must parse as a GUID, so a job without them fails before any child
            // is read.
            var packagedReportJob = new PackagedReportJob(
                ReadGuidAttributeValue(xmlDocument.DocumentElement, "Id"),
                ReadStringAttributeValue(xmlDocument.DocumentElement, "Name"),
                ReadStringAttributeValue(xmlDocument.DocumentElement, "Description"));
            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Package":
                        // Initializer delegates are passed instead of the job itself, so
                        // LoadPackageData, LoadUserData and LoadProductData serve report jobs and
                        // scheme jobs alike.
                        LoadPackageData(node, packagedReportJob.InitializePackageData);
                        break;

                    case "UserData":
                        LoadUserData(node, packagedReportJob.InitializeUser);
                        break;

                    case "ProductData":
                        LoadProductData(node, packagedReportJob.InitializeProductData);
                        break;

                    case "OutputUnits":
                        // Units and language are stored only as GUID references taken from an Id
                        // attribute; they are not checked here against any available sets.
                        LoadOutputUnits(node, packagedReportJob);
                        break;

                    case "OutputLanguage":
                        LoadOutputLanguage(node, packagedReportJob);
                        break;

                    case "DeliveryTarget":
                        LoadDeliveryTarget(node, packagedReportJob);
                        break;

                    case "DeliveryOptions":
                        LoadDeliveryOptions(node, packagedReportJob);
                        break;

                    case "DataContext":
                        // The job's DataContext list is passed along with the add callbacks so
                        // that parent links can be resolved across all parts once they have been
                        // added.
                        LoadDataContext(node, packagedReportJob.DataContext, packagedReportJob.AddPrimaryContext, packagedReportJob.AddSecondaryContextPart);
                        break;

                    case "ParameterValues":
                        // Load into the empty list in the job
                        LoadParameterValues(node, packagedReportJob.ParameterValues);
                        break;

                    case "ReportSettings":
                        // Report jobs hand the whole ReportSettings element to the job as XML,
                        // whereas scheme jobs split settings per output report first.
                        LoadReportSettings(node, packagedReportJob);
                        break;

                    case "CriSettings":
                        // Load into the empty list in the job
                        LoadCriSettings(node, packagedReportJob.CriSettings);
                        break;

                    default:
                        throw new PackageReadingException("Unexpected data in ReportJob element.");
                }
            }

            return packagedReportJob;
        }

        /// <summary>
        /// Builds a scheme. It holds report-level assets like a definition, plus a list of output
        /// reports, a collation flow and a delivery target, and its parameters and settings are
        /// grouped per output report under the Scheme-prefixed children.
        /// </summary>
        private static PackagedScheme CreatePackagedScheme(XmlDocument xmlDocument)
        {
            if (xmlDocument.DocumentElement.Name != "SchemeDefinition")
            {
                throw new ArgumentException("Data passed to CreatePackagedScheme is not a definition package.");
            }

            var packagedScheme = new PackagedScheme();
            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Id":
                        // The Id is parsed the same way as for report definitions; malformed text
                        // fails the entire scheme.
                        if (Guid.TryParse(node.InnerText, out var id))
                        {
                            packagedScheme.Id = id;
                        }
                        else
                        {
                            throw new PackageReadingException("Badly formed SchemeDefinition element.");
                        }

                        break;

                    case "Name":
                        packagedScheme.Name = node.InnerText;
                        break;

                    case "Description":
                        packagedScheme.Description = node.InnerText;
                        break;

                    case "SuppressSecondaryContext":
                        // Parsed with bool.TryParse through ReadValue, so values such as 'true' or
                        // 'False' are accepted and anything else throws.
                        packagedScheme.SuppressSecondaryContext = ReadBoolValue(node);
                        break;

                    case "ImperialInternalUnits":
                        packagedScheme.AreInternalUnitsImperial = ReadBoolValue(node);
                        break;

                    case "DeliveryTarget":
                        // Passing false forbids Inherit at scheme level, so an Inherit TargetType
                        // here is stored as File; output reports pass true so they can take their
                        // target from this one.
                        packagedScheme.DeliveryDefinition = LoadDeliveryTarget(node, false);
                        break;

                    case "OutputReports":
                        // Reports are appended to the list returned by GetEditableOutputReports,
                        // keeping document order.
                        LoadOutputReports(node, packagedScheme.GetEditableOutputReports());
                        break;

                    case "CollationFlow":
                        // The element's text is itself a complete XML document, which
                        // LoadCollationFlow parses separately.
                        packagedScheme.CollationFlow = LoadCollationFlow(node);
                        break;

                    case "Subreports":
                        // Load into the empty list in the definition
                        LoadSubreports(node, packagedScheme.Subreports);
                        break;

                    case "Images":
                        // Load into the empty list in the definition
                        LoadImages(node, packagedScheme.Images, packagedScheme.SharedImages);
                        break;

                    case "Styles":
                        // Load into the empty list in the definition
                        LoadStyles(node, packagedScheme.SharedStyles);
                        break;

                    case "Translations":
                        // Load into the empty list in the definition
                        LoadTranslations(node, packagedScheme.Translations, packagedScheme.BuildTranslationKey);
                        break;

                    case "CriTypes":
                        // Load into the empty list in the definition
                        LoadCriTypes(node, packagedScheme.CriDefinitions);
                        break;

                    case "CommonCriSettings":
                        LoadCommonCriSettings(
                            node,
                            packagedScheme.AvailableDiagramStyles,
                            packagedScheme.ReferencedDiagramStyles,
                            packagedScheme.AvailableMemberDiagramStyles,
                            packagedScheme.ReferencedMemberDiagramStyles,
                            out string frameImageSettings,
                            out string memberImageSettings);

                        packagedScheme.FrameImageCriSettingsXml = frameImageSettings;
                        packagedScheme.MemberImageCriSettingsXml = memberImageSettings;
                        break;

                    case "AvailableUnits":
                        // Load directly
                        LoadUnitsSets(node, packagedScheme.UnitsSets);
                        break;

                    case "AvailableLanguages":
                        // Load directly
                        LoadLanguages(node, packagedScheme.Languages);
                        break;

                    case "SchemeParameterRequirements":
                        // The scheme overload expects one ParameterRequirements child per output
                        // report and stores each set under that report's OutputReportId.
                        LoadRequiredParameters(node, packagedScheme.ParameterDefinitions);
                        break;

                    case "SchemeSettingDefinitions":
                        // Scheme settings are split per output report; an empty group set for a
                        // report is skipped, not stored.
                        LoadSettingGroups(node, packagedScheme.SettingGroups);
                        break;

                    default:
                        throw new PackageReadingException("Unexpected data in ReportDefinition element.");
                }
            }

            return packagedScheme;
        }

        /// <summary>
        /// Scheme UI requirements resemble report UI requirements but add a map of output report
        /// ids to names and use the per-report scheme parameter and setting containers.
        /// </summary>
        private static PackagedSchemeUiRequirements CreatePackagedSchemeUiRequirements(XmlDocument xmlDocument)
        {
            if (xmlDocument.DocumentElement.Name != "SchemeUIRequirements")
            {
                throw new ArgumentException("Data passed to PackagedSchemeUiRequirements is not a UI requirements package.");
            }

            var packagedSchemeUiRequirements = new PackagedSchemeUiRequirements();
            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Id":
                        if (Guid.TryParse(node.InnerText, out var id))
                        {
                            packagedSchemeUiRequirements.Id = id;
                        }
                        else
                        {
                            throw new PackageReadingException("Badly formed SchemeUiRequirements element.");
                        }

                        break;

                    case "Name":
                        packagedSchemeUiRequirements.Name = node.InnerText;
                        break;

                    case "Description":
                        packagedSchemeUiRequirements.Description = node.InnerText;
                        break;

                    case "Image":
                        packagedSchemeUiRequirements.ImageBytes = LoadImage(node);
                        break;

                    case "OutputReports":
                        // Only the Id and Name of each output report are read here; the full
                        // report content is read by LoadOutputReport for the scheme itself.
                        LoadOutputReportNames(node, packagedSchemeUiRequirements);
                        break;

                    case "RequiredDataContext":
                        // Same three-attribute handoff as for report UI requirements.
                        LoadDataContext(node, packagedSchemeUiRequirements.SetContextData);
                        break;

                    case "AvailableUnits":
                        packagedSchemeUiRequirements.SetAvailableUnitsSets(LoadUnitsSets(node));
                        break;

                    case "AvailableLanguages":
                        packagedSchemeUiRequirements.SetAvailableLanguages(LoadLanguages(node));
                        break;

                    case "SchemeParameterRequirements":
                        LoadRequiredParameters(node, packagedSchemeUiRequirements.ParameterDefinitions);
                        break;

                    case "SchemeSettingDefinitions":
                        LoadSettingGroups(node, packagedSchemeUiRequirements.SettingGroups);
                        break;

                    default:
                        throw new PackageReadingException("Unexpected data in SchemeUiRequirements element.");
                }
            }

            return packagedSchemeUiRequirements;
        }

        private static PackagedSchemeJob CreatePackagedSchemeJob(XmlDocument xmlDocument)
        {
            // The root must be named exactly SchemeJob.
            if (xmlDocument.DocumentElement.Name != "SchemeJob")
            {
                throw new ArgumentException("Data passed to CreatePackagedSchemeJob is not a scheme job package.");
            }

            // As for report jobs, the three identity attributes are mandatory and Id must be a
            // GUID.
            var packagedSchemeJob = new PackagedSchemeJob(
                ReadGuidAttributeValue(xmlDocument.DocumentElement, "Id"),
                ReadStringAttributeValue(xmlDocument.DocumentElement, "Name"),
                ReadStringAttributeValue(xmlDocument.DocumentElement, "Description"));
            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Package":
                        LoadPackageData(node, packagedSchemeJob.InitializePackageData);
                        break;

                    case "UserData":
                        LoadUserData(node, packagedSchemeJob.InitializeUser);
                        break;

                    case "ProductData":
                        LoadProductData(node, packagedSchemeJob.InitializeProductData);
                        break;

                    case "DeliveryTarget":
                        // The scheme job overload accepts no BaseFileName child; such a child
                        // throws.
                        LoadDeliveryTarget(node, packagedSchemeJob);
                        break;

                    case "DataContext":
                        // Data context parts are built and linked exactly as for report jobs.
                        LoadDataContext(node, packagedSchemeJob.DataContext, packagedSchemeJob.AddPrimaryContext, packagedSchemeJob.AddSecondaryContextPart);
                        break;

                    case "SchemeParameterValues":
                        // Load into the empty list in the job
                        LoadParameterValues(node, packagedSchemeJob.ParameterValues);
                        break;

                    case "SchemeSettingValues":
                        // Settings are split per output report before being handed to the scheme
                        // job.
                        LoadReportSettings(node, packagedSchemeJob);
                        break;

                    case "SchemeCriSettingValues":
                        // Load into the empty list in the job
                        LoadCriSettings(node, packagedSchemeJob.CriSettings);
                        break;

                    case "Watermark":
                        // Stored as raw text with no parsing or validation.
                        packagedSchemeJob.Watermark = node.InnerText;
                        break;

                    default:
                        throw new PackageReadingException("Unexpected data in ReportJob element.");
                }
            }

            return packagedSchemeJob;
        }

        #region Load Job Data

        /// <summary>
        /// initializePackageData runs once for each PackageStore child. With no children it is
        /// never called, and with two it is called twice with the same id and name. Any other
        /// child, including text or a comment, throws.
        /// </summary>
        private static void LoadPackageData(XmlNode packageNode, Action<Guid, string, string> initializePackageData)
        {
            // The attributes are read before the children, so a missing or non-GUID Id, or a
            // missing Name, throws even when there are no children.
            var id = ReadGuidAttributeValue(packageNode, "Id");
            var name = ReadStringAttributeValue(packageNode, "Name");
            foreach (var node in packageNode.ChildNodes)
            {
                if (node is XmlElement element && element.LocalName == "PackageStore")
                {
                    var packageStore = element.InnerText;
                    initializePackageData(id, name, packageStore);
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in job Package element.");
                }
            }
        }

        private static void LoadUserData(XmlNode userDataNode, Action<string, string, string, string> initialiseUser)
        {
            // All four attributes are mandatory and FindAttribute throws on the first missing one;
            // values are passed as raw strings without parsing.
            initialiseUser(
                ReadStringAttributeValue(userDataNode, "Id"),
                ReadStringAttributeValue(userDataNode, "Alias"),
                ReadStringAttributeValue(userDataNode, "FullName"),
                ReadStringAttributeValue(userDataNode, "SeatId"));
        }

        private static void LoadProductData(XmlNode productNode, Action<string, string> initializeProductData)
        {
            // Name and Version are required attributes, passed through as plain strings.
            initializeProductData(
                ReadStringAttributeValue(productNode, "Name"),
                ReadStringAttributeValue(productNode, "Version"));
        }

        private static void LoadOutputUnits(XmlNode unitsNode, PackagedReportJob reportJob)
        {
            // Only the Id attribute is read, and it must be a GUID; children of OutputUnits are
            // ignored.
            reportJob.UnitsSetId = ReadGuidAttributeValue(unitsNode, "Id");
        }

        private static void LoadOutputLanguage(XmlNode languageNode, PackagedReportJob reportJob)
        {
            // Same rule as OutputUnits: a required GUID Id attribute, with children ignored.
            reportJob.LanguageId = ReadGuidAttributeValue(languageNode, "Id");
        }

        /// <summary>
        /// Collects the target pieces from child elements in any order, with a repeated child
        /// replacing the earlier value. Overwrite defaults to true and BaseFileName to null when
        /// absent.
        /// </summary>
        private static void LoadDeliveryTarget(XmlNode deliveryNode, PackagedReportJob reportJob)
        {
            var overwrite = true;
            string fileBase = null;
            FileTargetConfiguration fileTarget = null;
            AzureTargetConfiguration azureTarget = null;
            foreach (XmlNode node in deliveryNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "FileTarget":
                        // The child's inner text is handed to the configuration's own XML factory;
                        // this method does not inspect its structure.
                        fileTarget = FileTargetConfiguration.CreateFromXml(node.InnerText);
                        break;

                    case "AzureTarget":
                        azureTarget = AzureTargetConfiguration.CreateFromXml(node.InnerText);
                        break;

                    case "Overwrite":
                        overwrite = ReadBoolValue(node);
                        break;
                    case "BaseFileName":
                        fileBase = node.InnerText;
                        break;
                    default:
                        throw new PackageReadingException("Unexpected data in DeliveryTarget element.");
                }
            }

            // At least one target is required. For example, a DeliveryTarget holding only
            // Overwrite and BaseFileName throws here. When both targets are present, the file
            // target is used.
            if (fileTarget == null && azureTarget == null)
            {
                throw new PackageReadingException("Missing target data in DeliveryTarget element.");
            }
            else if (fileTarget != null)
            {
                reportJob.InitializeDeliveryTarget(fileTarget, fileBase, overwrite);
            }
            else if (azureTarget != null)
            {
                reportJob.InitializeDeliveryTarget(azureTarget, fileBase, overwrite);
            }
        }

        private static void LoadDeliveryTarget(XmlNode deliveryNode, PackagedSchemeJob schemeJob)
        {
            // Same selection rules as the report job overload, but the scheme job takes no base
            // file name, so BaseFileName falls to the default branch and throws.
            var overwrite = true;
            FileTargetConfiguration fileTarget = null;
            AzureTargetConfiguration azureTarget = null;
            foreach (XmlNode node in deliveryNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "FileTarget":
                        fileTarget = FileTargetConfiguration.CreateFromXml(node.InnerText);
                        break;

                    case "AzureTarget":
                        azureTarget = AzureTargetConfiguration.CreateFromXml(node.InnerText);
                        break;

                    case "Overwrite":
                        overwrite = ReadBoolValue(node);
                        break;
                    default:
                        throw new PackageReadingException("Unexpected data in DeliveryTarget element.");
                }
            }

            // Without FileTarget or AzureTarget there is nothing to deliver to, so the load fails;
            // a file target wins over an Azure target when both are given.
            if (fileTarget == null && azureTarget == null)
            {
                throw new PackageReadingException("Missing target data in DeliveryTarget element.");
            }
            else if (fileTarget != null)
            {
                schemeJob.InitializeDeliveryTarget(fileTarget, overwrite);
            }
            else if (azureTarget != null)
            {
                schemeJob.InitializeDeliveryTarget(azureTarget, overwrite);
            }
        }

        private static void LoadDeliveryOptions(XmlNode deliveryOptionsNode, PackagedReportJob reportJob)
        {
            // Enum.TryParse with ignoreCase true accepts 'pdf' as well as 'PDF', and also numeric
            // text; a number that matches none of the cases below reaches the unsupported branch.
            // A missing PresentationType attribute throws from FindAttribute before this check.
            if (Enum.TryParse(ReadStringAttributeValue(deliveryOptionsNode, "PresentationType"), true, out OutputPresentationType presentationType))
            {
                PackagedDeliveryOptions packagedDeliveryOptions;
                // Watermark is optional and stays null when absent. SuppressEmpty becomes false
                // both when it is missing and when its text is not a bool, because bool.TryParse
                // leaves false on failure.
                TryReadAttributeValue(deliveryOptionsNode, "Watermark", out string watermark);
                TryReadAttributeValue<bool>(deliveryOptionsNode, "SuppressEmpty", bool.TryParse, out bool suppressEmptyPages);

                // Stays null unless the attribute exists and int.TryParse succeeds. For example,
                // InitialPageNumber="abc" gives null rather than an error.
                int? initialPageNumber = null;
                if (TryReadAttributeValue<int>(deliveryOptionsNode, "InitialPageNumber", int.TryParse, out int initialPageNumberValue))
                {
                    initialPageNumber = initialPageNumberValue;
                }

                // Each presentation type reads its own child element through its own loader; the
                // HTML and Excel loaders read nothing from the node.
                switch (presentationType)
                {
                    case OutputPresentationType.PDF:
                        packagedDeliveryOptions = LoadDeliveryOptionsPdf(deliveryOptionsNode);
                        break;

                    case OutputPresentationType.XML:
                        packagedDeliveryOptions = LoadDeliveryOptionsXml(deliveryOptionsNode);
                        break;

                    case OutputPresentationType.CSV:
                        packagedDeliveryOptions = LoadDeliveryOptionsCsv(deliveryOptionsNode);
                        break;

                    case OutputPresentationType.ETP:
                        packagedDeliveryOptions = LoadDeliveryOptionsEtp(deliveryOptionsNode);
                        break;

                    case OutputPresentationType.HTML:
                        packagedDeliveryOptions = LoadDeliveryOptionsHtml(deliveryOptionsNode);
                        break;

                    case OutputPresentationType.Excel:
                        packagedDeliveryOptions = LoadDeliveryOptionsExcel(deliveryOptionsNode);
                        break;

                    default:
                        throw new PackageReadingException("Unsupported presentation type in DeliveryOptions element.");
                }

                // The common options are set on the object the type-specific factory returned,
                // after the factory call, so every presentation type carries them.
                packagedDeliveryOptions.Watermark = watermark;
                packagedDeliveryOptions.InitialPageNumber = initialPageNumber;
                packagedDeliveryOptions.SuppressEmptyPages = suppressEmptyPages;
                reportJob.DeliveryOptions = packagedDeliveryOptions;
            }
            else
            {
                throw new PackageReadingException("Unrecognised presentation type in DeliveryOptions element.");
            }
        }

        /// <summary>
        /// The Pdf child is optional: without children, author and creator stay empty strings. When
        /// it is present, both attributes are required, and any child not named Pdf throws.
        /// </summary>
        private static PackagedDeliveryOptions LoadDeliveryOptionsPdf(XmlNode deliveryOptionsNode)
        {
            string documentAuthor = string.Empty;
            string documentCreator = string.Empty;
            if (deliveryOptionsNode.ChildNodes.Count > 0)
            {
                foreach (XmlNode node in deliveryOptionsNode.ChildNodes)
                {
                    if (node.Name == "Pdf")
                    {
                        documentAuthor = ReadStringAttributeValue(node, "DocumentAuthor");
                        documentCreator = ReadStringAttributeValue(node, "DocumentCreator");
                    }
                    else
                    {
                        throw new PackageReadingException("Unexpected data in PDF DeliveryOptions element.");
                    }
                }
            }

            return PackagedDeliveryOptions.CreateDeliveryOptionsPdf(documentAuthor, documentCreator);
        }

        private static PackagedDeliveryOptions LoadDeliveryOptionsXml(XmlNode deliveryOptionsNode)
        {
            // With no Xml child the file extension is passed on as null; an Xml child must carry a
            // FileExtension attribute.
            string fileExtension = null;
            if (deliveryOptionsNode.ChildNodes.Count > 0)
            {
                foreach (XmlNode node in deliveryOptionsNode.ChildNodes)
                {
                    if (node.Name == "Xml")
                    {
                        fileExtension = ReadStringAttributeValue(node, "FileExtension");
                    }
                    else
                    {
                        throw new PackageReadingException("Unexpected data in XML DeliveryOptions element.");
                    }
                }
            }

            return PackagedDeliveryOptions.CreateDeliveryOptionsXml(fileExtension);
        }

        private static PackagedDeliveryOptions LoadDeliveryOptionsCsv(XmlNode deliveryOptionsNode)
        {
            // These defaults matter only while no Csv child has been read; the method throws
            // unless a Csv child exists, and that child must supply all three enum attributes.
            CsvDelimiterType delimiter = CsvDelimiterType.Character;
            CsvQuoteMode quoteMode = CsvQuoteMode.Default;
            CsvLineEnding lineEnding = CsvLineEnding.CRLF;
            string delimiterChars = null;
            string fileExtension = null;

            if (deliveryOptionsNode.ChildNodes.Count > 0)
            {
                foreach (XmlNode node in deliveryOptionsNode.ChildNodes)
                {
                    if (node.Name == "Csv")
                    {
                        // The Enum.TryParse overload used here has no ignoreCase argument, so the
                        // names must match the enum members' case; numeric text also parses.
                        delimiter = ReadAttributeValue<CsvDelimiterType>(node, "DelimiterType", Enum.TryParse);
                        quoteMode = ReadAttributeValue<CsvQuoteMode>(node, "QuoteMode", Enum.TryParse);
                        lineEnding = ReadAttributeValue<CsvLineEnding>(node, "LineEnding", Enum.TryParse);

                        // Delimiter characters are read only for the Character delimiter type, so
                        // for any other type delimiterChars stays null. FileExtension is optional.
                        if (delimiter == CsvDelimiterType.Character && TryFindAttribute(node, "Delimiter", out XmlAttribute delimiterOut))
                        {
                            delimiterChars = delimiterOut.Value;
                        }

                        if (TryFindAttribute(node, "FileExtension", out XmlAttribute fileExtOut))
                        {
                            fileExtension = fileExtOut.Value;
                        }
                    }
                    else
                    {
                        throw new PackageReadingException("Unexpected data in CSV DeliveryOptions element.");
                    }
                }
            }
            else
            {
                // Unlike PDF and XML, CSV options cannot be empty, because delimiter type, quote
                // mode and line ending have no accepted defaults here.
                throw new PackageReadingException("Missing CSV data in DeliveryOptions element.");
            }

            return PackagedDeliveryOptions.CreateDeliveryOptionsCsv(delimiter, delimiterChars, quoteMode, lineEnding, fileExtension);
        }

        private static PackagedDeliveryOptions LoadDeliveryOptionsEtp(XmlNode deliveryOptionsNode)
        {
            // An Etp child is required, and its CompressImages attribute is mandatory and must
            // parse as a bool, so this default is replaced whenever the method returns.
            var compressImages = false;
            if (deliveryOptionsNode.ChildNodes.Count > 0)
            {
                foreach (XmlNode node in deliveryOptionsNode.ChildNodes)
                {
                    if (node.Name == "Etp")
                    {
                        compressImages = ReadAttributeValue<bool>(node, "CompressImages", bool.TryParse);
                    }
                    else
                    {
                        throw new PackageReadingException("Unexpected data in ETP DeliveryOptions element.");
                    }
                }
            }
            else
            {
                throw new PackageReadingException("Missing ETP data in DeliveryOptions element.");
            }

            return PackagedDeliveryOptions.CreateDeliveryOptionsEtp(compressImages);
        }

        private static PackagedDeliveryOptions LoadDeliveryOptionsHtml(XmlNode deliveryOptionsNode)
        {
            // HTML and Excel options carry no type-specific settings, so the node is accepted
            // whatever it contains.
            return PackagedDeliveryOptions.CreateDeliveryOptionsHtml();
        }

        private static PackagedDeliveryOptions LoadDeliveryOptionsExcel(XmlNode deliveryOptionsNode)
        {
            return PackagedDeliveryOptions.CreateDeliveryOptionsExcel();
        }

        /// <summary>
        /// Exactly one PrimaryContextPart is required, any number of SecondaryContextPart elements
        /// may appear in any order, and every child must be an element. Each part goes to its
        /// callback as soon as it is read; parent links are patched at the end because a child part
        /// may come before its parent.
        /// </summary>
        private static void LoadDataContext(XmlNode dataContextNode, List<DataContextPart> dataContexts, Action<DataContextPart> addPrimaryContext, Action<DataContextPart> addSecondaryContextPart)
        {
            var hasPrimaryContext = false;
            // idToPartMap holds only parts with a valid Id, and parentIdMap holds only those that
            // also have a valid ParentId, keyed by the part object.
            var idToPartMap = new Dictionary<Guid, DataContextPart>();
            var parentIdMap = new Dictionary<DataContextPart, Guid>();
            foreach (var node in dataContextNode.ChildNodes)
            {
                if (node is XmlElement element)
                {
                    DataContextPart newPart;
                    switch (element.LocalName)
                    {
                        case "PrimaryContextPart":
                            // A second primary part fails the load rather than replacing the
                            // first.
                            if (hasPrimaryContext)
                            {
                                throw new PackageReadingException("Duplicate primary DataContextPart in job DataContext element.");
                            }
                            hasPrimaryContext = true;
                            newPart = LoadDataContextPart(element, idToPartMap, parentIdMap);
                            addPrimaryContext(newPart);
                            break;
                        case "SecondaryContextPart":
                            newPart = LoadDataContextPart(element, idToPartMap, parentIdMap);
                            addSecondaryContextPart(newPart);
                            break;
                        default:
                            throw new PackageReadingException("Bad DataContextPart in job DataContext element.");
                    }
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in DataContext element.");
                }
            }

            if (hasPrimaryContext)
            {
                // Once the whole context has been read, update each part with a parent
                if (idToPartMap.Count > 1 && parentIdMap.Count > 0)
                {
                    // Linking needs at least two identified parts and one parent reference. For
                    // example, a primary with Id A and a secondary with Id B and ParentId A give
                    // idToPartMap {A, B} and parentIdMap {B: A}, so B's Parent becomes the
                    // primary.
                    UpdateParentContextParts(dataContexts, idToPartMap, parentIdMap);
                }
            }
            else
            {
                throw new PackageReadingException("Missing primary DataContextPart in job DataContext element.");
            }
        }

        private static DataContextPart LoadDataContextPart(XmlElement partElement, Dictionary<Guid, DataContextPart> idToPartMap, Dictionary<DataContextPart, Guid> parentIdMap)
        {
            // GetAttribute returns an empty string for a missing attribute, which Enum.TryParse
            // rejects, so a missing Type and a wrong Type fail alike. The parse is case-sensitive.
            if (!Enum.TryParse(partElement.GetAttribute("Type"), out DataContextType contextType))
            {
                throw new PackageReadingException("Invalid DataContextType in DataContextPart element.");
            }

            // Value must be non-empty, whereas the three optional string properties below become
            // empty strings when their attributes are absent.
            var value = partElement.GetAttribute("Value");
            if (string.IsNullOrEmpty(value))
            {
                throw new PackageReadingException("Invalid Value in DataContextPart element.");
            }

            if (!Enum.TryParse(partElement.GetAttribute("ValueType"), out DataContextValueType valueType))
            {
                throw new PackageReadingException("Invalid DataContextValueType in DataContextPart element.");
            }

            var newPart = new DataContextPart(contextType, value, valueType)
            {
                PreferredAdaptor = partElement.GetAttribute("PreferredAdaptor"),
                ContextManagerTypeName = partElement.GetAttribute("ContextManagerTypeName"),
                ContextManagerResolvedFrom = partElement.GetAttribute("ContextManagerResolvedFrom")
            };

            // A part without a parseable Id is still returned and passed to the caller's callback,
            // but it cannot act as a parent, and its ParentId is never read. A duplicate Id throws
            // ArgumentException from Dictionary.Add.
            if (TryGetContextIdAttribute(partElement, "Id", out Guid partId))
            {
                idToPartMap.Add(partId, newPart);

                // See if it has a parent
                if (TryGetContextIdAttribute(partElement, "ParentId", out Guid parentPartId))
                {
                    parentIdMap.Add(newPart, parentPartId);
                }
            }

            if (partElement.HasChildNodes)
            {
                // The only child allowed is a single ApplicationData element, whose text is stored
                // as is; more than one child node, including a comment beside it, throws.
                if (partElement.ChildNodes.Count == 1 && partElement.ChildNodes[0].LocalName == "ApplicationData")
                {
                    newPart.ApplicationData = partElement.ChildNodes[0].InnerText;
                }
                else
                {
                    throw new PackageReadingException("Unexpected child element in DataContextPart element.");
                }
            }

            return newPart;
        }

        private static bool TryGetContextIdAttribute(XmlElement partElement, string idAttributeTag, out Guid id)
        {
            // A missing attribute comes back as an empty string, which Guid.TryParse rejects, so a
            // missing Id and a malformed one are treated the same.
            return Guid.TryParse(partElement.GetAttribute(idAttributeTag), out id);
        }

        private static void UpdateParentContextParts(List<DataContextPart> dataContexts, Dictionary<Guid, DataContextPart> idToPartMap, Dictionary<DataContextPart, Guid> parentIdMap)
        {
            // Walks the supplied list rather than the maps, so only parts in dataContexts get
            // linked. A ParentId that matches no part Id is left unlinked without error.
            foreach (var dataContext in dataContexts)
            {
                if (parentIdMap.TryGetValue(dataContext, out Guid parentId) && idToPartMap.TryGetValue(parentId, out DataContextPart parentContext))
                {
                    dataContext.Parent = parentContext;
                }
            }
        }

        /// <summary>
        /// Expects one ReportParameterValues element per output report, each with a GUID
        /// OutputReportId and exactly one ParameterValues child. A problem only clears success and
        /// breaks, and one exception is thrown after the loop. For example, two ParameterValues
        /// children store the first, flag failure, and the load then throws.
        /// </summary>
        private static void LoadParameterValues(XmlNode schemeParametersNode, Dictionary<Guid, ListDictionary> parameterValues)
        {
            var success = true;
            foreach (XmlNode node in schemeParametersNode.ChildNodes)
            {
                if (node is XmlElement reportParameterValueElement && reportParameterValueElement.LocalName == "ReportParameterValues" && Guid.TryParse(reportParameterValueElement.GetAttribute("OutputReportId"), out Guid outputReportId))
                {
                    // Load the parameter values for this report
                    var hasParameters = false;
                    var valuesForReport = new ListDictionary();
                    foreach (XmlNode innerNode in node.ChildNodes)
                    {
                        if (innerNode.Name == "ParameterValues" && !hasParameters)
                        {
                            LoadParameterValues(innerNode, valuesForReport);
                            hasParameters = true;
                        }
                        else
                        {
                            success = false;
                            break;
                        }
                    }

                    if (hasParameters)
                    {
                        // A repeated OutputReportId throws ArgumentException from Dictionary.Add
                        // before the loop completes.
                        parameterValues.Add(outputReportId, valuesForReport);
                    }
                    else
                    {
                        // An empty ReportParameterValues element has no ParameterValues child and
                        // counts as malformed.
                        success = false;
                        break;
                    }
                }
                else
                {
                    success = false;
                    break;
                }
            }

            if (!success)
            {
                throw new PackageReadingException("Badly formed SchemeParameterValues element.");
            }
        }

        private static void LoadParameterValues(XmlNode parametersNode, ListDictionary parameterValues)
        {
            // Every child must carry Name and Value attributes, and values stay strings.
            // ListDictionary.Add throws on a repeated Name, and entries keep document order.
            foreach (XmlNode node in parametersNode.ChildNodes)
            {
                parameterValues.Add(ReadStringAttributeValue(node, "Name"), ReadStringAttributeValue(node, "Value"));
            }
        }

        private static void LoadReportSettings(XmlNode reportSettingsNode, PackagedReportJob reportJob)
        {
            // The entire ReportSettings element, tags included, is passed on as XML for the job to
            // interpret.
            reportJob.InitialiseReportSettingsFromXml(reportSettingsNode.OuterXml);
        }

        private static void LoadReportSettings(XmlNode schemeReportSettingsNode, PackagedSchemeJob schemeJob)
        {
            // Each child must be a ReportSettingValues element with a GUID OutputReportId. Its
            // inner XML, without the wrapper tags, is stored per report, and a repeated id throws
            // from Dictionary.Add.
            Dictionary<Guid, string> settings = new Dictionary<Guid, string>();
            foreach (XmlNode node in schemeReportSettingsNode.ChildNodes)
            {
                if (node is XmlElement reportSettingsElement && reportSettingsElement.LocalName == "ReportSettingValues" && Guid.TryParse(reportSettingsElement.GetAttribute("OutputReportId"), out Guid outputReportId))
                {
                    settings.Add(outputReportId, node.InnerXml);
                }
                else
                {
                    throw new PackageReadingException("Badly formed SchemeSettingValues element.");
                }
            }

            // With no children, the scheme job's settings initializer is never called.
            if (settings.Count > 0)
            {
                schemeJob.InitialiseReportSettingsFromXml(settings);
            }
        }

        private static void LoadCriSettings(XmlNode criSettingsNode, List<RuntimeCriSetting> criSettings)
        {
            // Every child node, whatever its name or kind, is passed to the RuntimeCriSetting
            // constructor, which is left to interpret it.
            foreach (XmlNode node in criSettingsNode.ChildNodes)
            {
                var runtimeSetting = new RuntimeCriSetting(node);

                criSettings.Add(runtimeSetting);
            }
        }

        private static void LoadCriSettings(XmlNode schemeCriSettingsNode, Dictionary<Guid, List<RuntimeCriSetting>> criSettings)
        {
            // Uses the same deferred-failure pattern as the scheme parameter values: one
            // ReportCriSettingValues per output report, each wrapping exactly one CriSettings
            // element, with a single exception thrown after the loop.
            bool success = true;
            foreach (XmlNode node in schemeCriSettingsNode.ChildNodes)
            {
                if (node is XmlElement reportCRISettingElement && reportCRISettingElement.LocalName == "ReportCriSettingValues" && Guid.TryParse(reportCRISettingElement.GetAttribute("OutputReportId"), out Guid outputReportId))
                {
                    // Load the CRI settings for this report
                    bool hasCriSettings = false;
                    List<RuntimeCriSetting> criSettingsForReport = new List<RuntimeCriSetting>();
                    foreach (XmlNode innerNode in node.ChildNodes)
                    {
                        if (innerNode.Name == "CriSettings" && !hasCriSettings)
                        {
                            LoadCriSettings(innerNode, criSettingsForReport);
                            hasCriSettings = true;
                        }
                        else
                        {
                            success = false;
                            break;
                        }
                    }
                    if (hasCriSettings)
                    {
                        // Settings are stored under the report's OutputReportId; a repeated id
                        // throws from Dictionary.Add.
                        criSettings.Add(outputReportId, criSettingsForReport);
                    }
                    else
                    {
                        success = false;
                        break;
                    }
                }
                else
                {
                    success = false;
                    break;
                }
            }
            if (!success)
            {
                throw new PackageReadingException("Badly formed SchemeCriSettingValues element.");
            }
        }

        private static void LoadOutputReportNames(XmlNode outputReportsNode, PackagedSchemeUiRequirements psui)
        {
            // Reads only Id and Name grandchildren of each report and ignores any others, unlike
            // the stricter LoadOutputReport. Outer children are not checked by name.
            foreach (XmlNode node in outputReportsNode.ChildNodes)
            {
                Guid? id = null;
                string name = null;
                foreach (XmlNode innerNode in node.ChildNodes)
                {
                    switch (innerNode.Name)
                    {
                        case "Id":
                            if (Guid.TryParse(innerNode.InnerText, out Guid tempId))
                            {
                                id = tempId;
                            }
                            else
                            {
                                // The invalid Id text is included in the message, so the caller's
                                // error string shows which value failed.
                                throw new PackageReadingException("Badly formed OutputReport element. Id '" + innerNode.InnerText + "' is invalid.");
                            }
                            break;
                        case "Name":
                            name = innerNode.InnerText;
                            break;
                        default:
                            break;
                    }
                }

                // Both parts are required: a report with a valid Id but a blank or missing Name
                // throws just as one without an Id does.
                if (id.HasValue && !string.IsNullOrWhiteSpace(name))
                    psui.OutputReportNames.Add(id.Value, name);
                else
                    throw new PackageReadingException("Badly formed OutputReport element. Both id and name should be defined.");
            }
        }

        private static void LoadOutputReports(XmlNode outputReportsNode, List<PackagedOutputReport> outputReports)
        {
            foreach (XmlNode node in outputReportsNode.ChildNodes)
            {
                if (node is XmlElement outputReport && outputReport.LocalName == "OutputReport")
                {
                    // Each OutputReport element is parsed in full and appended in document order.
                    outputReports.Add(LoadOutputReport(node));
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in OutputReports element.");
                }
            }
        }

        private static PackagedOutputReport LoadOutputReport(XmlNode outputReportNode)
        {
            // Fields are filled from child elements in any order. Id and ReportDefinitionId must
            // be GUIDs, and the context types must name DataContextType members, with the same
            // message for each failure.
            PackagedOutputReport semr = new PackagedOutputReport();
            foreach (XmlNode node in outputReportNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Id":
                        if (Guid.TryParse(node.InnerText, out Guid id))
                        {
                            semr.Id = id;
                        }
                        else
                        {
                            throw new PackageReadingException("Badly formed OutputReport element.");
                        }
                        break;
                    case "Name":
                        semr.ReportName = node.InnerText;
                        break;
                    case "ReportDefinitionId":
                        if (Guid.TryParse(node.InnerText, out Guid reportDefinitionId))
                        {
                            semr.ReportDefinitionId = reportDefinitionId;
                        }
                        else
                        {
                            throw new PackageReadingException("Badly formed OutputReport element.");
                        }
                        break;
                    case "Description":
                        semr.ReportDescription = node.InnerText;
                        break;
                    case "Template":
                        semr.Template = node.InnerText;
                        break;
                    case "PrimaryContextType":
                        if (Enum.TryParse(node.InnerText, out DataContextType primaryContextType))
                        {
                            semr.PrimaryDataContextType = primaryContextType;
                        }
                        else
                        {
                            throw new PackageReadingException("Badly formed OutputReport element.");
                        }
                        break;
                    case "SecondaryContextType":
                        if (Enum.TryParse(node.InnerText, out DataContextType secondaryContextType))
                        {
                            semr.SecondaryDataContextType = secondaryContextType;
                        }
                        else
                        {
                            throw new PackageReadingException("Badly formed OutputReport element.");
                        }
                        break;
                    case "AllowedContextTypes":
                        // AllowedContextTypes text is stored unparsed in MultiContext.
                        semr.MultiContext = node.InnerText;
                        break;
                    case "DeliveryTarget":
                        // Passing true lets an output report keep Inherit, leaving its delivery to
                        // follow the scheme's own target.
                        semr.DeliveryDefinition = LoadDeliveryTarget(node, true);
                        break;
                    default:
                        throw new PackageReadingException("Unexpected data in OutputReport element.");
                }
            }
            return semr;
        }

        private static PackagedDeliveryTarget LoadDeliveryTarget(XmlNode deliveryTargetNode, bool allowInherit)
        {
            // Built only from child elements; properties whose child is absent keep whatever the
            // new PackagedDeliveryTarget holds.
            var target = new PackagedDeliveryTarget();

            foreach (XmlNode node in deliveryTargetNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Comment":
                        target.Comment = node.InnerText;
                        break;

                    case "LanguageId":
                        target.LanguageId = ReadGuidValue(node);
                        break;

                    case "UnitId":
                        target.UnitId = ReadGuidValue(node);
                        break;

                    case "TargetType":
                        // Text that does not parse throws from ReadValue. Every parsed value other
                        // than File, and Inherit when allowInherit is true, is replaced by File;
                        // for example, Inherit at scheme level becomes File.
                        var targetType = ReadValue<TargetType>(node, Enum.TryParse);
                        if (targetType == TargetType.File || (allowInherit && targetType == TargetType.Inherit))
                        {
                            target.TargetType = targetType;
                        }
                        else
                        {
                            target.TargetType = TargetType.File;
                        }
                        break;

                    case "FileType":
                        // The value is parsed first, so an unknown FileType name still throws
                        // before the fallback switch runs.
                        target.FileType = ReadValue<FileType>(node, Enum.TryParse);

                        // Unsupported file types fall back to PDF
                        switch (target.FileType)
                        {
                            case FileType.Xlsx:
                            case FileType.Dxf:
                            case FileType.Autodesk:
                                target.FileType = FileType.Pdf;
                                break;
                        }
                        break;

                    case "FileName":
                        target.FileName = node.InnerText;
                        break;

                    case "FileNameType":
                        target.FileNameType = ReadValue<FileNameType>(node, Enum.TryParse);
                        break;

                    case "FileExistsAction":
                        target.FileExistsAction = ReadValue<FileExistsAction>(node, Enum.TryParse);
                        break;

                    case "FileExtension":
                        target.FileExtension = node.InnerText;
                        break;

                    case "XmlFileExtension":
                        target.XmlFileExtension = node.InnerText;
                        break;

                    case "CsvDelimiter":
                        target.CsvDelimiter = node.InnerText;
                        break;

                    case "CsvQuoteMode":
                        target.CsvQuoteMode = ReadValue<CsvQuoteMode>(node, Enum.TryParse);
                        break;

                    case "CsvLineEnding":
                        target.CsvLineEnding = ReadValue<CsvLineEnding>(node, Enum.TryParse);
                        break;

                    case "CompressEtpImages":
                        target.CompressEtpImages = ReadBoolValue(node);
                        break;

                    case "PdfDocumentAuthor":
                        target.PdfDocumentAuthor = node.InnerText;
                        break;

                    case "PdfDocumentCreator":
                        target.PdfDocumentCreator = node.InnerText;
                        break;

                    case "ImageCompression":
                        target.ImageCompression = ReadValue<ImageCompression>(node, Enum.TryParse);
                        break;

                    default:
                        throw new PackageReadingException("Unexpected data in DeliveryTarget element.");
                }
            }

            return target;
        }

        private static EngineCollationFlow LoadCollationFlow(XmlNode node)
        {
            var collationDoc = new XmlDocument();
            // The element's text must itself be well-formed XML; if it is not, LoadXml throws
            // XmlException, which the Try wrappers catch.
            collationDoc.LoadXml(node.InnerText);

            return new EngineCollationFlow(collationDoc.DocumentElement);
        }

        private static void LoadSubreports(XmlNode subreportsNode, Dictionary<Guid, PackagedSubreportDefinition> subreports)
        {
            foreach (var node in subreportsNode.ChildNodes)
            {
                // Each Subreport element needs a GUID Id attribute. Name and Description become
                // empty strings when absent, and the element's text is kept as the subreport body.
                if (node is XmlElement subreport && subreport.LocalName == "Subreport")
                {
                    if (Guid.TryParse(subreport.GetAttribute("Id"), out Guid subreportId))
                    {
                        var name = subreport.GetAttribute("Name");
                        var desc = subreport.GetAttribute("Description");
                        // Keyed by the subreport Id, so a repeated Id throws from Dictionary.Add.
                        subreports.Add(subreportId, new PackagedSubreportDefinition(subreportId, name, desc, subreport.InnerText));
                    }
                    else
                    {
                        throw new PackageReadingException("Badly formed Subreport element.");
                    }
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in Subreport element.");
                }
            }
        }

        private static void LoadImages(XmlNode imagesNode, Dictionary<Guid, byte[]> images, List<PackagedSharedImage> sharedImages)
        {
            foreach (var node in imagesNode.ChildNodes)
            {
                if (node is XmlElement imageElement && imageElement.LocalName == "Image")
                {
                    if (Guid.TryParse(imageElement.GetAttribute("Id"), out Guid imageId))
                    {
                        // Every image goes into images by Id, and a repeated Id throws.
                        var bytes = ImageDeserialize(imageElement);
                        images.Add(imageId, bytes);
                        var name = imageElement.GetAttribute("Name");
                        // Only images with a non-blank Name are shared, and the same array
                        // reference is stored in both collections.
                        if (!string.IsNullOrWhiteSpace(name)) sharedImages.Add(new PackagedSharedImage(imageId, name, bytes));
                    }
                    else
                    {
                        throw new PackageReadingException("Badly formed Image element.");
                    }
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in Image element.");
                }
            }
        }

        private static byte[] LoadImage(XmlNode imageNode)
        {
            // Accepts only an element named Image and returns its decoded bytes.
            if (imageNode is XmlElement imageElement && imageElement.LocalName == "Image")
            {
                return ImageDeserialize(imageElement);
            }

            throw new PackageReadingException("Unexpected data in Image element.");
        }

        /// <summary>
        /// The element's inner XML must be the form XmlSerializer writes for byte[], or Deserialize
        /// throws InvalidOperationException; the as cast yields null if another type comes back. A
        /// null element returns null without creating a serializer.
        /// </summary>
        private static byte[] ImageDeserialize(XmlElement element)
        {
            if (element != null)
            {
                var imageXml = element.InnerXml;
                using (var stringReader = new StringReader(imageXml))
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    var serializer = new XmlSerializer(typeof(byte[]));
                    return serializer.Deserialize(xmlReader) as byte[];
                }
            }

            return null;
        }

        private static void LoadDataContext(XmlNode dataContextNode, Action<string, string, string> setDataContext)
        {
            // Only the three attributes are read, each an empty string when missing; their content
            // is passed through without validation.
            if (dataContextNode is XmlElement reqdc && reqdc.LocalName == "RequiredDataContext")
            {
                setDataContext(reqdc.GetAttribute("AllowedTypes"), reqdc.GetAttribute("DefaultPrimaryType"), reqdc.GetAttribute("SecondaryType"));
            }
            else
            {
                throw new PackageReadingException("Unexpected data in RequiredDataContext element.");
            }
        }

        private static void LoadStyles(XmlNode stylesNode, Dictionary<string, string> sharedStyles)
        {
            foreach (var node in stylesNode.ChildNodes)
            {
                // Each Style element needs a non-empty Name, which becomes the key for its text; a
                // repeated name throws from Dictionary.Add.
                if (node is XmlElement styleElement && styleElement.LocalName == "Style")
                {
                    var styleName = styleElement.GetAttribute("Name");
                    if (!string.IsNullOrEmpty(styleName))
                        sharedStyles.Add(styleName, styleElement.InnerText);
                    else
                    {
                        throw new PackageReadingException("Badly formed Style element.");
                    }
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in Style element.");
                }
            }
        }

        private static void LoadTranslations(XmlNode translationsNode, Dictionary<string, TranslationDictionary> translations, Func<Guid, string, string> buildTranslationKey)
        {
            foreach (XmlNode node in translationsNode.ChildNodes)
            {
                if (node is XmlElement translation && translation.LocalName == "Translation")
                {
                    // TargetId must be a GUID. Locale may be absent and then passes an empty
                    // string to buildTranslationKey.
                    if (Guid.TryParse(translation.GetAttribute("TargetId"), out Guid targetId))
                    {
                        var locale = translation.GetAttribute("Locale");
                        // Sized by the number of child nodes, which is also the number of entries
                        // when all children are valid Replacement elements.
                        var dictionary = new TranslationDictionary(node.ChildNodes.Count);
                        foreach (var translationNode in node.ChildNodes)
                        {
                            if (translationNode is XmlElement replacement && replacement.LocalName == "Replacement")
                            {
                                var key = replacement.GetAttribute("Key");
                                var value = replacement.GetAttribute("Value");
                                // Key and Value become empty strings when their attributes are
                                // missing; they are not checked here.
                                dictionary.Add(key, value);
                            }
                            else
                            {
                                throw new PackageReadingException("Badly formed Replacement element.");
                            }
                        }

                        // The built key must be unique across all translations, since
                        // Dictionary.Add throws on a repeat.
                        translations.Add(buildTranslationKey(targetId, locale), dictionary);
                    }
                    else
                    {
                        throw new PackageReadingException("Badly formed Translation element.");
                    }
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in Translation element.");
                }
            }
        }

        private static void LoadCriTypes(XmlNode criTypesNode, Dictionary<string, PackagedCriDefinition> criDefinitions)
        {
            foreach (XmlNode node in criTypesNode.ChildNodes)
            {
                // Each CriType element needs a non-empty Name, used as the dictionary key.
                if (node is XmlElement criElement && criElement.LocalName == "CriType")
                {
                    var typeName = criElement.GetAttribute("Name");
                    if (!string.IsNullOrEmpty(typeName))
                    {
                        string assemblyPath = null;
                        string className = null;
                        string displayName = null;
                        foreach (XmlNode criNode in node.ChildNodes)
                        {
                            switch (criNode.Name)
                            {
                                case "AssemblyPath":
                                    assemblyPath = criNode.InnerText;
                                    break;
                                case "ClassName":
                                    className = criNode.InnerText;
                                    break;
                                case "DisplayName":
                                    displayName = criNode.InnerText;
                                    break;
                                default:
                                    throw new PackageReadingException("Unexpected data in CriType element.");
                            }
                        }

                        // All three child values must be present and non-empty; an omitted child
                        // is caught here rather than in the switch.
                        if (string.IsNullOrEmpty(assemblyPath) || string.IsNullOrEmpty(className) || string.IsNullOrEmpty(displayName))
                        {
                            throw new PackageReadingException("Badly formed CRI element.");
                        }

                        criDefinitions.Add(typeName, new PackagedCriDefinition(typeName, className, displayName, assemblyPath));
                    }
                    else
                    {
                        throw new PackageReadingException("Badly formed CRI element.");
                    }
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in CRI element.");
                }
            }
        }

        private static void LoadCommonCriSettings(XmlNode commonCriSettingsNode, Dictionary<Guid, PackagedDiagramStyleDescriptor> availableDiagramStyles, HashSet<Guid> referencedDiagramStyles, Dictionary<Guid, PackagedDiagramStyleDescriptor> availableMemberDiagramStyles, HashSet<Guid> referencedMemberDiagramStyles, out string frameImageCriSettingsXml, out string memberImageCriSettingsXml)
        {
            frameImageCriSettingsXml = null;
            memberImageCriSettingsXml = null;
            // Non-element children such as comments are skipped here, unlike most loaders. A
            // repeated settings element replaces the earlier decompressed result.
            foreach (XmlNode node in commonCriSettingsNode.ChildNodes)
            {
                if (node is XmlElement element)
                {
                    switch (node.Name)
                    {
                        case "FrameImageSettings":
                            // The text is passed through XmlHelper.DecompressFromBase64 and the
                            // resulting string is kept as the frame image settings XML.
                            frameImageCriSettingsXml = XmlHelper.DecompressFromBase64(node.InnerText);
                            break;
                        case "MemberImageSettings":
                            memberImageCriSettingsXml = XmlHelper.DecompressFromBase64(node.InnerText);
                            break;
                        case "DefinedDiagramStyle":
                            LoadCommonCriAvailableStyleDescriptor(element, availableDiagramStyles);
                            break;
                        case "ReferencedDiagramStyle":
                            LoadCommonCriReferencedStyle(element, referencedDiagramStyles);
                            break;
                        case "DefinedMemberDiagramStyle":
                            LoadCommonCriAvailableStyleDescriptor(element, availableMemberDiagramStyles);
                            break;
                        case "ReferencedMemberDiagramStyle":
                            LoadCommonCriReferencedStyle(element, referencedMemberDiagramStyles);
                            break;
                        default:
                            throw new PackageReadingException("Unexpected data in CommonCriSettings element.");
                    }
                }
            }
        }

        private static void LoadCommonCriAvailableStyleDescriptor(XmlElement element, Dictionary<Guid, PackagedDiagramStyleDescriptor> availableStyles)
        {
            // Id must be a GUID; Name and Description become empty strings when missing, and a
            // repeated Id throws from Dictionary.Add.
            if (Guid.TryParse(element.GetAttribute("Id"), out Guid id))
            {
                string name = element.GetAttribute("Name");
                var desc = element.GetAttribute("Description");
                availableStyles.Add(id, new PackagedDiagramStyleDescriptor(id, name, desc));
            }
            else
            {
                throw new PackageReadingException("Badly formed " + element.Name + " element.");
            }
        }

        private static void LoadCommonCriReferencedStyle(XmlElement element, HashSet<Guid> referencedStyles)
        {
            if (Guid.TryParse(element.GetAttribute("Id"), out Guid id))
            {
                // HashSet.Add ignores a repeated Id, so duplicate references are tolerated while
                // duplicate definitions are not.
                referencedStyles.Add(id);
            }
            else
            {
                throw new PackageReadingException("Badly formed " + element.Name + " element.");
            }
        }

        private static void LoadUnitsSets(XmlNode unitsSetsNode, Dictionary<Guid, UnitsSet> unitsSets)
        {
            // Adds by Id in document order; a duplicate Id throws from Dictionary.Add, and sets
            // added before it stay in the dictionary.
            foreach (var unitsSet in LoadUnitsSets(unitsSetsNode))
            {
                unitsSets.Add(unitsSet.Id, unitsSet);
            }
        }

        private static void LoadUnitsSets(XmlNode unitsSetsNode, PackagedReportUiRequirements puir)
        {
            // Hands the whole list to the requirements object in one setter call.
            puir.SetAvailableUnitsSets(LoadUnitsSets(unitsSetsNode));
        }

        private static List<UnitsSet> LoadUnitsSets(XmlNode unitsSetsNode)
        {
            var unitsSets = new List<UnitsSet>();
            foreach (var node in unitsSetsNode.ChildNodes)
            {
                // Every child must be a UnitsSet element with a GUID Id. Name, NameKey and
                // Description default to empty strings, and order and duplicates are kept as in
                // the document.
                if (node is XmlElement unitsSetElement && unitsSetElement.LocalName == "UnitsSet")
                {
                    if (Guid.TryParse(unitsSetElement.GetAttribute("Id"), out Guid id))
                    {
                        var name = unitsSetElement.GetAttribute("Name");
                        var nameKey = unitsSetElement.GetAttribute("NameKey");
                        var desc = unitsSetElement.GetAttribute("Description");
                        unitsSets.Add(new UnitsSet(id, name, nameKey, desc));
                    }
                    else
                    {
                        throw new PackageReadingException("Badly formed UnitsSet element.");
                    }
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in UnitsSet element.");
                }
            }

            return unitsSets;
        }

        private static void LoadLanguages(XmlNode languagesNode, Dictionary<Guid, Language> languages)
        {
            // Adds by Id, so a repeated language Id throws ArgumentException from Dictionary.Add.
            foreach (var language in LoadLanguages(languagesNode))
            {
                languages.Add(language.Id, language);
            }
        }

        private static void LoadLanguages(XmlNode languagesNode, PackagedReportUiRequirements puir)
        {
            // Passes the full language list to the setter in one call.
            puir.SetAvailableLanguages(LoadLanguages(languagesNode));
        }

        private static List<Language> LoadLanguages(XmlNode languagesNode)
        {
            var languages = new List<Language>();
            foreach (var node in languagesNode.ChildNodes)
            {
                if (node is XmlElement languageElement && languageElement.LocalName == "Language")
                {
                    // Only items with an id
                    if (Guid.TryParse(languageElement.GetAttribute("Id"), out Guid id))
                    {
                        // Name, Description and Locale become empty strings when their attributes
                        // are missing.
                        var name = languageElement.GetAttribute("Name");
                        var desc = languageElement.GetAttribute("Description");
                        var locale = languageElement.GetAttribute("Locale");
                        languages.Add(new Language(id, name, desc, locale));
                    }
                    else
                    {
                        throw new PackageReadingException("Badly formed Language element.");
                    }
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in Language element.");
                }
            }

            return languages;
        }

        /// <summary>
        /// Read and add required parameters 
        /// </summary>
        private static void LoadRequiredParameters(XmlNode parametersNode, PackagedReportDefinition prd)
        {
            // The discard drops OutputReportId, which has no meaning for a single report
            // definition.
            LoadRequiredParameters(parametersNode, prd.ParameterDefinitions, out _);
        }

        private static void LoadRequiredParameters(XmlNode parametersNode, PackagedReportUiRequirements puir)
        {
            // As for definitions, the UI requirements keep one flat parameter map and ignore any
            // OutputReportId attribute.
            LoadRequiredParameters(parametersNode, puir.ParameterDefinitions, out _);
        }

        private static void LoadRequiredParameters(XmlNode schemeParametersNode, Dictionary<Guid, Dictionary<string, PackagedParameterDefinition>> parametersMap)
        {
            // Each child must be ParameterRequirements with a GUID OutputReportId and at least one
            // Parameter, or the load throws. For example, a report with no Parameter elements
            // fails here, whereas the settings loader skips empty groups.
            foreach (XmlNode node in schemeParametersNode.ChildNodes)
            {
                if (node.Name == "ParameterRequirements")
                {
                    var parameters = new Dictionary<string, PackagedParameterDefinition>();
                    LoadRequiredParameters(node, parameters, out Guid? outputReportId);
                    if (outputReportId != null && parameters.Count > 0)
                    {
                        // A repeated OutputReportId throws from Dictionary.Add.
                        parametersMap.Add(outputReportId.Value, parameters);
                    }
                    else
                    {
                        throw new PackageReadingException("Badly formed SchemeRequiredParameters element.");
                    }

                }
                else
                {
                    throw new PackageReadingException("Unexpected data in SchemeRequiredParameters element.");
                }
            }
        }

        /// <summary>
        /// Read and add required parameters 
        /// </summary>
        private static void LoadRequiredParameters(XmlNode parametersNode, Dictionary<string, PackagedParameterDefinition> parameters, out Guid? outputReportId)
        {
            // Here OutputReportId is optional: it is reported back as null when absent or not a
            // GUID, and only the scheme caller treats that as an error.
            outputReportId = null;

            if (parametersNode is XmlElement element && Guid.TryParse(element.GetAttribute("OutputReportId"), out Guid outputReportIdTemp))
            {
                outputReportId = outputReportIdTemp;
            }

            foreach (var node in parametersNode.ChildNodes)
            {
                // Name becomes the key, or an empty string when absent, and the element's text is
                // given to PackagedParameterDefinition; a repeated name throws from
                // Dictionary.Add.
                if (node is XmlElement paramElement && paramElement.LocalName == "Parameter")
                {
                    var name = paramElement.GetAttribute("Name");
                    var pdr = new PackagedParameterDefinition(paramElement.InnerText);
                    parameters.Add(name, pdr);
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in RequiredParameters element.");
                }
            }
        }

        /// <summary>
        /// Read in the setting groups
        /// </summary>
        private static void LoadSettingGroups(XmlNode settingsRootNode, PackagedReportDefinition prd)
        {
            // Uses the flat group map on the definition and discards the OutputReportId.
            LoadSettingGroups(settingsRootNode, prd.SettingGroups, out _);
        }

        private static void LoadSettingGroups(XmlNode settingsRootNode, PackagedReportUiRequirements puir)
        {
            // Uses the flat group map on the UI requirements, again ignoring any OutputReportId.
            LoadSettingGroups(settingsRootNode, puir.SettingGroups, out _);
        }

        private static void LoadSettingGroups(XmlNode schemeSettingsRootNode, Dictionary<Guid, Dictionary<string, PackagedSettingGroup>> settingsMap)
        {
            // Each child must be SettingDefinitions with a GUID OutputReportId, or the load
            // throws; a report whose groups come out empty is not stored.
            foreach (XmlNode node in schemeSettingsRootNode.ChildNodes)
            {
                if (node.Name == "SettingDefinitions")
                {
                    Dictionary<string, PackagedSettingGroup> settingGroups = new Dictionary<string, PackagedSettingGroup>();
                    LoadSettingGroups(node, settingGroups, out Guid? outputReportId);
                    if (outputReportId != null)
                    {
                        if (settingGroups.Count > 0)
                        {
                            settingsMap.Add(outputReportId.Value, settingGroups);
                        }
                    }
                    else
                    {
                        throw new PackageReadingException("Badly formed SchemeSettingDefinitions element.");
                    }

                }
                else
                {
                    throw new PackageReadingException("Unexpected data in SchemeSettingDefinitions element.");
                }
            }
        }

        private static void LoadSettingGroups(XmlNode settingsRootNode, Dictionary<string, PackagedSettingGroup> settingGroups, out Guid? outputReportId)
        {
            outputReportId = null;

            // Output id handling matches the parameter reader: it is null unless the root element
            // carries a GUID OutputReportId.
            if (settingsRootNode is XmlElement element && Guid.TryParse(element.GetAttribute("OutputReportId"), out Guid outputReportIdTemp))
            {
                outputReportId = outputReportIdTemp;
            }

            foreach (XmlNode node in settingsRootNode.ChildNodes)
            {
                // Non-element children are skipped. Each element selects a group type and a
                // ReportItemPath, which becomes the group's key in settingGroups.
                if (node is XmlElement settingSource)
                {
                    var sourceName = settingSource.GetAttribute("SourceDisplayName");
                    PackagedSettingGroup settingGroup;
                    // Keys by kind: the main report uses an empty string, subreports their
                    // SubreportItemPath, shared settings a fixed path, CRI groups their Name, and
                    // commands their CommandId text. Two MainReportSettings elements therefore
                    // share the empty key, and Add throws.
                    switch (node.Name)
                    {
                        case "MainReportSettings":
                            settingGroup = new PackagedSettingGroup(PackagedSettingGroupType.MainReport, sourceName);
                            settingGroup.ReportItemPath = string.Empty;
                            LoadSettingsInGroup(node, settingGroup);
                            break;
                        case "SubreportSettings":
                            settingGroup = new PackagedSettingGroup(PackagedSettingGroupType.Subreport, sourceName);
                            settingGroup.ReportItemPath = settingSource.GetAttribute("SubreportItemPath");
                            LoadSettingsInGroup(node, settingGroup);
                            break;
                        case "SharedSettings":
                            settingGroup = new PackagedSettingGroup(PackagedSettingGroupType.Shared, sourceName);
                            settingGroup.ReportItemPath = "~SharedSettings";
                            LoadSettingsInGroup(node, settingGroup);
                            break;
                        case "CriSettings":
                            settingGroup = new PackagedSettingGroup(PackagedSettingGroupType.CustomReportItem, sourceName);
                            settingGroup.ReportItemPath = settingSource.GetAttribute("Name");
                            settingGroup.CriTypeName = settingSource.GetAttribute("CriType");
                            LoadSettingsInGroup(node, settingGroup);
                            break;
                        case "CommandSettings":
                            settingGroup = new PackagedSettingGroup(PackagedSettingGroupType.ProcessingCommand, sourceName);
                            var commandId = settingSource.GetAttribute("CommandId");
                            // The CommandId must parse as a GUID, but ReportItemPath keeps the
                            // text exactly as written, so two spellings of one GUID give different
                            // keys.
                            if (Guid.TryParse(commandId, out Guid id))
                            {
                                settingGroup.CommandId = id;
                                settingGroup.ReportItemPath = commandId;
                                LoadSettingsInGroup(node, settingGroup);
                            }
                            else
                            {
                                throw new PackageReadingException("Badly formed CommandSettings element.");
                            }
                            break;
                        default:
                            throw new PackageReadingException("Unexpected data in SettingDefinitions element.");
                    }

                    // Groups are added only after all of their settings have been read, so a
                    // failing setting aborts before the group is registered.
                    settingGroups.Add(settingGroup.ReportItemPath, settingGroup);
                }
            }
        }

        /// <summary>
        /// Read the settings in a group
        /// </summary>
        /// <param name="groupNode">The node holding the setting definitions</param>
        /// <param name="group">The group to add the settings to</param>
        private static void LoadSettingsInGroup(XmlNode groupNode, PackagedSettingGroup group)
        {
            // Process the children - each setting definition
            foreach (XmlNode settingNode in groupNode.ChildNodes)
            {
                // Every child must be a SettingDefinition element; its Name attribute, empty when
                // missing, names the definition. Each grandchild sets one property, and a repeated
                // grandchild replaces the earlier value.
                if (settingNode is XmlElement settingDefinition && settingDefinition.LocalName == "SettingDefinition")
                {
                    var settingName = settingDefinition.GetAttribute("Name");
                    var definition = new PackagedSettingDefinition(settingName);

                    // Elements in the setting definition
                    foreach (XmlNode node in settingNode.ChildNodes)
                    {
                        switch (node.Name)
                        {
                            case "SharedDefinitionId":
                                // Read through XmlHelper.DeserialiseNullable, so this element can
                                // express an absent id; a failed read throws, naming the element
                                // and its parent.
                                definition.SharedDefinitionId = ReadNullableGuidValue(node);
                                break;
                            case "DisplayName":
                                definition.DisplayName = node.InnerText;
                                break;
                            case "Description":
                                definition.Description = node.InnerText;
                                break;
                            case "Category":
                                definition.Category = node.InnerText;
                                break;
                            case "DataType":
                                definition.DataType = ReadValue<SettingValueType>(node, Enum.TryParse);
                                break;
                            case "DefaultValue":
                                definition.DefaultValue = node.InnerText;
                                break;
                            case "NativeUnitsId":
                                definition.NativeUnitsId = ReadGuidValue(node);
                                break;
                            case "StandardSelectFromValuesName":
                                definition.StandardSelectFromValuesName = node.InnerText;
                                break;
                            case "EmbeddedSelectFromValuesName":
                                definition.EmbeddedSelectFromValuesName = node.InnerText;
                                break;
                            case "SelectFromValues":
                                // Entries are read into the definition's existing SelectFromValues
                                // dictionary by XmlHelper, with string parsers for both keys and
                                // values.
                                XmlHelper.DeserialiseDictionary<string, string>(node, "SelectFromValues", definition.SelectFromValues, "Key", XmlHelper.TryParseString, "Value", XmlHelper.TryParseString);
                                break;
                            case "Sequence":
                                // Sequence and IndentLevel must be integer text; anything else
                                // throws from ReadValue with the element and parent names.
                                definition.Sequence = ReadIntValue(node);
                                break;
                            case "IndentLevel":
                                definition.IndentLevel = ReadIntValue(node);
                                break;
                            case "IsMultivalue":
                                definition.IsMultivalue = ReadBoolValue(node);
                                break;
                            case "ControllingSettingId":
                                definition.ControllingSettingId = node.InnerText;
                                break;
                            case "ControllingSettingSetActiveState":
                                definition.ControllingSettingSetActiveState = ReadBoolValue(node);
                                break;
                            case "HideIfControllingSettingIsActive":
                                definition.HideIfControllingSettingIsActive = ReadBoolValue(node);
                                break;
                            case "DisableIfControllingSettingIsActive":
                                definition.DisableIfControllingSettingIsActive = ReadBoolValue(node);
                                break;
                            case "UseDefaultIfHidden":
                                definition.UseDefaultIfHidden = ReadBoolValue(node);
                                break;
                            case "DataProviderSettingId":
                                definition.DataProviderSettingId = ReadGuidValue(node);
                                break;
                            case "DataProviderSettingConfiguration":
                                definition.DataProviderSettingConfiguration = node.InnerText;
                                break;
                            case "Id":
                                // The id is not read from this element
                                break;
                            default:
                                // The message names the offending element, unlike most loaders'
                                // generic messages.
                                throw new PackageReadingException("Unexpected element " + node.Name + " in SettingDefinition element.");
                        }
                    }

                    group.Settings.Add(definition);
                }
                else
                {
                    throw new PackageReadingException("Unexpected data in SettingDefinition element.");
                }
            }
        }

        private static Guid? ReadNullableGuidValue(XmlNode node)
        {
            // The element's own name is passed as the expected name, so the check is always made
            // against this node's name.
            if (XmlHelper.DeserialiseNullable<Guid>(node, node.Name, Guid.TryParse, out Guid? value))
            {
                return value;
            }
            // Failure reports the element and its parent, for example SharedDefinitionId inside
            // SettingDefinition.
            throw new PackageReadingException("Badly formed " + node.Name + " element in " + node.ParentNode.Name + ".");
        }

        private static Guid ReadGuidValue(XmlNode node)
        {
            // Shared GUID reader for element text; failure throws through ReadValue.
            return ReadValue<Guid>(node, Guid.TryParse);
        }

        private static int ReadIntValue(XmlNode node)
        {
            // Shared integer reader for element text using int.TryParse.
            return ReadValue<int>(node, int.TryParse);
        }

        private static bool ReadBoolValue(XmlNode node)
        {
            // Shared bool reader for element text using bool.TryParse.
            return ReadValue<bool>(node, bool.TryParse);
        }

        private static T ReadValue<T>(XmlNode node, XmlHelper.TryParse<T> tryParseValue)
        {
            // The generic reader behind the Read*Value helpers. XmlHelper.Deserialise receives the
            // node, its own name and the parser, and a false result becomes a
            // PackageReadingException quoting the element and its parent, for example a bad
            // IndentLevel in SettingDefinition.
            if (XmlHelper.Deserialise(node, node.Name, tryParseValue, out T value))
            {
                return value;
            }

            throw new PackageReadingException("Badly formed '" + node.Name + "' element in '" + node.ParentNode.Name + "'.");
        }

        private static Guid ReadGuidAttributeValue(XmlNode node, string attributeTag)
        {
            // The attribute is required and must parse as a GUID; missing and malformed values
            // produce different messages.
            return ReadAttributeValue<Guid>(node, attributeTag, Guid.TryParse);
        }

        private static string ReadStringAttributeValue(XmlNode node, string attributeTag)
        {
            // Returns the raw value of a required attribute; an attribute present with an empty
            // value is accepted.
            return FindAttribute(node, attributeTag).Value;
        }

        private static XmlAttribute FindAttribute(XmlNode node, string attributeTag)
        {
            // Looked up by qualified name through the Attributes indexer, which returns null when
            // the attribute is absent.
            var attr = node.Attributes[attributeTag];
            if (attr == null)
            {
                throw new PackageReadingException("'" + node.Name + "' does not contain attribute '" + attributeTag + "'.");
            }
            return attr;
        }

        private static T ReadAttributeValue<T>(XmlNode node, string attributeTag, XmlHelper.TryParse<T> tryParseValue)
        {
            T value;
            // Required and parsed: a missing attribute throws from FindAttribute, and an
            // unparseable value throws the message below, so the two cases can be told apart in
            // the Try wrappers' error string.
            if (!tryParseValue(FindAttribute(node, attributeTag).Value, out value))
            {
                throw new PackageReadingException("Badly formed '" + attributeTag + "' attribute in '" + node.Name + "'.");
            }
            return value;
        }

        private static bool TryReadAttributeValue(XmlNode node, string attributeTag, out string value)
        {
            // Optional string read: absent gives null and false; a present attribute's value is
            // returned even when empty.
            if (TryFindAttribute(node, attributeTag, out XmlAttribute xmlAttribute))
            {
                value = xmlAttribute.Value;
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }

        private static bool TryReadAttributeValue<T>(XmlNode node, string attributeTag, XmlHelper.TryParse<T> tryParseValue, out T parsedValue)
        {
            // Optional typed read: absent gives default and false. When the attribute is present,
            // the parser's own result and out value are returned, so a caller that ignores the
            // bool receives whatever the parser leaves on failure.
            if (TryFindAttribute(node, attributeTag, out XmlAttribute xmlAttribute))
            {
                return tryParseValue(xmlAttribute.Value, out parsedValue);
            }
            else
            {
                parsedValue = default;
                return false;
            }
        }

        private static bool TryFindAttribute(XmlNode node, string attributeTag, out XmlAttribute xmlAttribute)
        {
            // Non-throwing counterpart of FindAttribute, used where an attribute may be left out.
            xmlAttribute = node.Attributes[attributeTag];
            return xmlAttribute != null;
        }

        #endregion Load Job Data
    }
}
