/*
 * Writes the reporting entities held in an ArchiveContext into a System.IO.Packaging package, with
 * one XML part for each kind of entity, and reads such a package back into a new ArchiveContext.
 * Export runs a fixed chain of part writers. Each writer hands the per-entity XML to the matching
 * manager from ManagerBCMapper, and the chain stops at the first writer that returns false. A
 * header part records the format version and the graph of parents and dependants. Import reads the
 * header first, then every part in a fixed order, using a field-by-field loader for version 1
 * archives and the manager's PopulateEntity otherwise. Imported entities are gathered in a map
 * keyed by Guid, so the recorded dependencies can be reattached to the context once every part has
 * been read.
 */
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Windows;
using System.Xml;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.Resources;
using CommandRunType = LormeNix.Reporting.BusinessEntities.Output.CommandRunType;
using FileExistsAction = LormeNix.Reporting.BusinessEntities.Output.FileExistsAction;
using FileNameType = LormeNix.Reporting.BusinessEntities.Output.FileNameType;
using FileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType;
using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using ImageCompression = LormeNix.Reporting.BusinessEntities.Output.ImageCompression;
using PrinterSelectionType = LormeNix.Reporting.BusinessEntities.Output.PrinterSelectionType;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Every member is static and every field is a constant, so an export or import run keeps no
    /// state in this class between calls.
    /// </summary>
    public static class ArchiveSerializer
    {
        /// <summary>
        /// Names of the parts inside the package, each a relative URI from the package root. A
        /// writer creates its part only when its collection has entries, and the import treats a
        /// missing part as an empty collection. Both sides must therefore agree on the path and on
        /// the root element name for each kind of entity.
        /// </summary>
        private const string StylesPath = "/Styles.xml";
        private const string ReportDefsPath = "/ReportDefinitions.xml";
        private const string ReportBlocksPath = "/ReportBlocks.xml";
        private const string ReportTransPath = "/ReportTranslations.xml";
        private const string ReportParamsPath = "/Parameters.xml";
        private const string SchemesPath = "/OutputSchemes.xml";
        private const string LogicalPrintersPath = "/LogicalPrinters.xml";
        private const string LogicalProgramsPath = "/LogicalPrograms.xml";
        private const string SharedImagesPath = "/SharedImages.xml";
        private const string LanguagesPath = "/ReportingLanguages.xml";
        private const string SettingsPath = "/ReportingSettings.xml";
        /// <summary>
        /// The header part is written first on export and read first on import. When it is missing,
        /// the import treats the package as an archive without a header: it uses version -1 and has
        /// no dependency graph.
        /// </summary>
        private const string ArchiveHeaderPath = "/ArchiveHeader.xml";
        /// <summary>
        /// Joined to a version 1 image part path with a hyphen to find the matching thumbnail part;
        /// for example the path "/img1" gives "/img1-thumbnail".
        /// </summary>
        private const string ThumbnailSuffix = "thumbnail";
        private const string ReportCategoriesPath = "/ReportCategories.xml";
        private const string BlockCategoriesPath = "/BlockCategories.xml";
        private const string SchemeCategoriesPath = "/SchemeCategories.xml";
        private const string ReportCategoryRelationsPath = "/ReportCategoryRelations.xml";
        private const string BlockCategoryRelationsPath = "/BlockCategoryRelations.xml";
        private const string SchemeCategoryRelationsPath = "/SchemeCategoryRelations.xml";
        /// <summary>
        /// Every part is created with this one content type, whatever entity kind it holds. The
        /// import never checks it and finds parts by their URI alone.
        /// </summary>
        private const string XmlDocContentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml";
        private const string FrameImageSettingsPath = "/FrameImageSettings.xml";
        private const string MemberImageSettingsPath = "/MemberImageSettings.xml";

        /// <summary>
        /// Version number stamped into the header. The import rejects archives stamped with a
        /// larger number and sends version 1 to the field-by-field loaders. Any other value,
        /// including 2, 0, and the -1 used when no version is known, goes to the manager-driven
        /// loaders.
        /// </summary>
        private const int CurrentDatabaseVersion = 2;
        #region Serialization Methods
        /// <summary>
        /// Returns true only when the context reports itself populated and every writer it reaches
        /// succeeds. controlOptions only decides whether the reporting settings part is written;
        /// every other kind is always offered to its writer.
        /// </summary>
        public static bool Serialize(string archivePath, ArchiveContext context, ExportControlOptions controlOptions)
        {
            // Stays false when the context is not populated, so that case returns false without
            // opening or touching any file.
            var success = false;
            try
            {
                if (context.IsPopulated())
                {
                    // FileMode.Create replaces any existing file at archivePath, so whatever was
                    // there is gone as soon as the package opens, even if the export fails
                    // afterwards.
                    using (var archive = Package.Open(archivePath, FileMode.Create))
                    {
                        // Each later writer runs only while success is still true, so the first
                        // writer that returns false skips all the rest, and the parts written
                        // before it stay in the package. The export order need not match the
                        // import order, because the import fetches each part by its URI.
                        success = ExportHeader(context, archive);
                        if (success) { success = ExportSchemes(context.Schemes, archive); }
                        if (success) { success = ExportLogicalPrinters(context.LogicalPrinters, archive); }
                        if (success) { success = ExportLogicalPrograms(context.LogicalPrograms, archive); }
                        if (success) { success = ExportSharedImages(context.SharedImages, archive); }
                        if (success) { success = ExportReportDefinitions(context.ReportDefinitions, archive); }
                        if (success) { success = ExportReportBlocks(context.ReportBlocks, archive); }
                        if (success) { success = ExportReportTranslations(context.ReportTranslations, archive); }
                        if (success) { success = ExportReportParameters(context.ReportParameters, archive); }
                        if (success) { success = ExportStyles(context.ReportStyles, archive); }
                        if (success) { success = ExportLanguages(context.ReportingLanguages, archive); }
                        // When the options turn settings off, no settings part is created, and
                        // ImportSettings later finds no part and returns an empty list.
                        if (success && controlOptions.ProcessReportingSettings) { success = ExportReportingSettings(context.ReportingSettings, archive); }
                        if (success) { success = ExportReportCategories(context.ReportCategories, archive); }
                        if (success) { success = ExportBlockCategories(context.BlockCategories, archive); }
                        if (success) { success = ExportSchemeCategoryRelations(context.SchemeCategoryRelations, archive); }
                        if (success) { success = ExportReportCategoryRelations(context.ReportCategoryRelations, archive); }
                        if (success) { success = ExportBlockCategoryRelations(context.BlockCategoryRelations, archive); }
                        if (success) { success = ExportSchemeCategories(context.SchemeCategories, archive); }
                        // Frame image settings take two id collections; their writer creates a
                        // part when either collection has entries.
                        if (success) { success = ExportFrameImageSettings(context.DiagramStyleIds, context.ViewportDefinitionIds, archive); }
                        if (success) { success = ExportMemberImageSettings(context.MemberDiagramStyleIds, archive); }
                        // Close writes the parts out to the file. An exception thrown here is
                        // handled by the catch below in the same way as an exception from a
                        // writer.
                        archive.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception makes the result false. This includes one thrown by a manager's
                // serializer, by the packaging layer, or by the file system.
                success = false;

                // The exception goes to the shared exception helper first. It is then shown to the
                // user in a modal error box built from resource strings, and the box blocks the
                // calling thread until it is dismissed.
                ExceptionHelper.Instance.ProcessException(ex);
                MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("MessageBox_CommandException"), ex.Message), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);

                // For every exception type except UnauthorizedAccessException, the partial package
                // is deleted if it exists, so a caller that gets false finds no file at
                // archivePath. After an access error, any file at that path is left as it is.
                if (!(ex is UnauthorizedAccessException) && File.Exists(archivePath)) { File.Delete(archivePath); } // Delete the archive if it is not access
            }

            // A false result has three causes. Either the context was not populated (no file
            // touched), or a writer returned false (the package with its earlier parts is still
            // saved), or an exception occurred (the file is removed unless access was denied).
            return success;
        }

        /// <summary>
        /// Writes the header part: the version, the user, domain and machine that created it, a
        /// timestamp, and the dependency graph found by a breadth-first walk that starts at the
        /// context's root. Returns true once the document is complete; an exception from the
        /// context or from the writer propagates to Serialize.
        /// </summary>
        private static bool ExportHeader(ArchiveContext context, Package archive)
        {
            var success = false;

            // The part is created before any writing starts. CreatePart throws if a part with the
            // same URI already exists, and each writer in this class uses its own URI on a package
            // that Serialize has just created.
            var archivePart = archive.CreatePart(new Uri(ArchiveHeaderPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ArchiveHeader");
                writer.WriteAttributeString("DatabaseVersion", CurrentDatabaseVersion.ToString());
                // CreatedBy, CreatedDomain, CreatedOn and CreatedDate are informational only.
                // ImportHeader reads nothing from the header except DatabaseVersion and the
                // Dependancies element.
                writer.WriteAttributeString("CreatedBy", Environment.UserName);
                writer.WriteAttributeString("CreatedDomain", Environment.UserDomainName);
                writer.WriteAttributeString("CreatedOn", Environment.MachineName);
                // The timestamp is written day first with a 24-hour clock, in the local time of
                // the machine doing the export.
                writer.WriteAttributeString("CreatedDate", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));

                // Add dependancies
                var handledEntities = new HashSet<Guid>();
                // Queue for a breadth-first walk over the dependency graph. handledEntities holds
                // the ids already queued, so each entity is queued at most once even when several
                // parents list it.
                var remainingEntities = new Queue<BaseEntity>();
                remainingEntities.Enqueue(null); // enqueue null since it is the root of all dependancies but will never be returned as an entity
                // Guid.Empty is the ParentId written for the null root. Marking it handled also
                // keeps any dependant whose Id is Guid.Empty from ever being queued as a parent of
                // its own.
                handledEntities.Add(Guid.Empty);

                // The queue has just been given the root, so the Dependancies element is always
                // written, even when nothing hangs under the root.
                if (remainingEntities.Count > 0)
                {
                    writer.WriteStartElement("Dependancies");

                    // Example: the root lists A and B, and A lists B. Dequeuing the root queues A
                    // and B and writes ParentId Guid.Empty with both. Dequeuing A finds B already
                    // handled, so B is not queued again, yet A's element still lists B, because
                    // ExportDependancy receives A's full list. Dequeuing B then writes B's own
                    // dependants, if it has any.
                    while (remainingEntities.Count > 0)
                    {
                        // process the next item in the list
                        var parentEntity = remainingEntities.Dequeue();
                        // The root has no entity, so its children are written under Guid.Empty.
                        // ResolveDependancies maps that key back to a null parent on import.
                        var parentId = Guid.Empty;
                        if (parentEntity != null)
                        {
                            parentId = parentEntity.Id;
                        }
                        // The context is asked with the entity itself, and with null for the root;
                        // the call for string ids below takes the same argument.
                        var dependantEntities = context.GetDependantEntities(parentEntity);
                        foreach (var dependant in dependantEntities)
                        {
                            // if we have not already handled this entity, add it to the next round of dependants
                            if (!handledEntities.Contains(dependant.Id))
                            {
                                // An entity is marked handled as it is queued, not when it is
                                // later processed, so two parents seen at the same level cannot
                                // both queue it.
                                remainingEntities.Enqueue(dependant);
                                handledEntities.Add(dependant.Id);
                            }
                        }

                        // Dependant child ids are plain strings. They are written beside the
                        // entity ids but never queued, so the walk does not go any deeper through
                        // them.
                        var dependantIds = context.GetDependantIds(parentEntity);
                        // Written after the new dependants are queued. The output order therefore
                        // follows the dequeue order: the root first, then each level in the order
                        // the context returned it.
                        ExportDependancy(writer, parentId, dependantEntities, dependantIds);
                    }

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }
            
            return success;
        }

        /// <summary>
        /// Writes one Dependancy element for a parent, with a DependantEntity element for each
        /// entity id and a DependantChild element for each string id. A parent with neither kind is
        /// skipped, and on import such a parent simply has no entry in either map.
        /// </summary>
        private static void ExportDependancy(XmlWriter writer, Guid entityId, ICollection<BaseEntity> dependants, ICollection<string> childIds)
        {
            if (dependants.Count > 0 || childIds.Count > 0)
            {
                writer.WriteStartElement("Dependancy");
                // entityId is Guid.Empty for the root. ImportHeader keeps that key, and
                // ResolveDependancies turns it into a null parent.
                writer.WriteAttributeString("ParentId", entityId.ToString());

                // write the dependant entities
                foreach (var entity in dependants)
                {
                    // Entity ids are written as Guid text inside the element, not as attributes;
                    // ImportHeader reads them back from InnerText.
                    writer.WriteElementString("DependantEntity", entity.Id.ToString());
                }

                // write the dependant child ids
                foreach (var childId in childIds)
                {
                    // String ids are written exactly as the context supplied them. ImportHeader
                    // drops empty ones, so an empty id does not survive a round trip.
                    writer.WriteElementString("DependantChild", childId);
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes every output scheme into one part under an OutputSchemes root, using the scheme
        /// manager. An empty collection creates no part and counts as success. Otherwise the method
        /// returns true once the document is closed, and an exception from the manager propagates
        /// to Serialize.
        /// </summary>
        private static bool ExportSchemes(ICollection<OutputScheme> schemes, Package archive)
        {
            // always do nothing it there is nothing to do
            if (schemes.Count < 1)
            {
                return true;
            }

            var success = false;

            // Maximum compression applies to every part this class writes, since each CreatePart
            // call asks for it.
            var archivePart = archive.CreatePart(new Uri(SchemesPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("OutputSchemes");

                // use this manager to serialize all schemes
                var schemeManager = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
                foreach (var scheme in schemes)
                {
                    schemeManager.SaveReportingEntityToXml(writer, scheme);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();

                success = true;
            }

            return success;
        }

        
        /// <summary>
        /// Writes one output report through its manager when the report is not null; a null report
        /// writes nothing.
        /// </summary>
        private static void ExportOutputReport(OutputReport report, XmlWriter writer)
        {
            if (report != null)
            {
                var outputReportManager = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>();
                outputReportManager.SaveReportingEntityToXml(writer, report);
            }
        }
        
        /// <summary>
        /// Writes the shared images part. An image whose bytes are not yet in memory has them
        /// loaded first. Each image is then written by SharedImageManagerBC, which receives the
        /// package as well as the writer.
        /// </summary>
        private static bool ExportSharedImages(ICollection<SharedImage> images, Package archive)
        {
            var success = false;

            // An empty collection returns before any part is created, so an archive without images
            // has no SharedImages part at all.
            if (images.Count < 1)
            {
                return true;
            }
            var archivePart = archive.CreatePart(new Uri(SharedImagesPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            // Unlike most parts, the stream is opened for read and write access. The writer only
            // ever writes to it.
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.ReadWrite))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("SharedImages");
                
                foreach (var image in images)
                {
                    //get the image bytes
                    if (image.ImageBytes == null)
                    {
                        // Bytes are loaded only when ImageBytes is null. An image that already
                        // holds bytes, even an empty array, is written as it is.
                        SharedImageManagerBC.LoadImageBytes(image);
                    }
                    // Called once per image, after any loading above, so the manager always sees
                    // the image with whatever bytes it ended up with.
                    SharedImageManagerBC.SaveImageToXml(writer, image, archive);

                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }
            
            return success;
        }
        
        /// <summary>
        /// Writes the logical printers part the same way as the schemes, with one element per
        /// printer from the printer manager. An empty collection creates no part.
        /// </summary>
        private static bool ExportLogicalPrinters(ICollection<OutputLogicalPrinter> printers, Package archive)
        {
            // always do nothing it there is nothing to do
            if (printers.Count < 1)
            {
                return true;
            }

            var success = false;

            var xmlPart = archive.CreatePart(new Uri(LogicalPrintersPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = xmlPart.GetStream(FileMode.Create, FileAccess.ReadWrite))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("LogicalPrinters");

                // use this manager to serialize all printers
                var printerManager = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>();
                foreach (var printer in printers)
                {
                    printerManager.SaveReportingEntityToXml(writer, printer);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }
            

            return success;
        }
        
        /// <summary>
        /// Writes the logical programs part, with one element per program from the program manager.
        /// An empty collection creates no part and returns true.
        /// </summary>
        private static bool ExportLogicalPrograms(ICollection<OutputLogicalProgram> programs, Package archive)
        {
            // always do nothing it there is nothing to do
            if (programs.Count < 1)
            {
                return true;
            }

            var success = false;

            var xmlPart = archive.CreatePart(new Uri(LogicalProgramsPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = xmlPart.GetStream(FileMode.Create, FileAccess.ReadWrite))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("LogicalPrograms");

                // use this manager to serialize all programs
                var programManager = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>();
                foreach (var program in programs)
                {
                    programManager.SaveReportingEntityToXml(writer, program);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Writes the report definitions under a ReportDefinitions root. success starts as true
        /// here, but the result matches the other writers: it is set again after the document
        /// closes, and an exception leaves the method before the return is reached.
        /// </summary>
        private static bool ExportReportDefinitions(ICollection<ReportDefinition> reports, Package archive)
        {
            // always do nothing it there is nothing to do
            if (reports.Count < 1)
            {
                return true;
            }

            var success = true;

            var archivePart = archive.CreatePart(new Uri(ReportDefsPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ReportDefinitions");

                // use this manager to serialize all reports
                var reportManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
                foreach (var report in reports)
                {
                    reportManager.SaveReportingEntityToXml(writer, report);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }
            
            return success;
        }

        /// <summary>
        /// Writes the report blocks under a ReportBlocks root. Like the definitions writer, it
        /// returns true whenever no exception is thrown.
        /// </summary>
        private static bool ExportReportBlocks(ICollection<ReportBlock> blocks, Package archive)
        {
            // always do nothing it there is nothing to do
            if (blocks.Count < 1)
            {
                return true;
            }

            var success = true;

            var archivePart = archive.CreatePart(new Uri(ReportBlocksPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ReportBlocks");

                // use this manager to serialize all blocks
                var blockManager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();
                foreach (var block in blocks)
                {
                    blockManager.SaveReportingEntityToXml(writer, block);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }

            return success;

        }

        /// <summary>
        /// Writes the report translations under a ReportTranslations root, with one element per
        /// translation from its manager. An empty collection creates no part.
        /// </summary>
        private static bool ExportReportTranslations(ICollection<ReportTranslation> translations, Package archive)
        {
            // always do nothing it there is nothing to do
            if (translations.Count < 1)
            {
                return true;
            }

            var success = true;

            var archivePart = archive.CreatePart(new Uri(ReportTransPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ReportTranslations");

                // use this manager to serialize all translations
                var translationManager = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>();
                foreach (var translation in translations)
                {
                    translationManager.SaveReportingEntityToXml(writer, translation);
                }

                writer.WriteEndElement();
            }

            return success;
        }

        /// <summary>
        /// Writes the parameter definitions under a Parameters root. On import this part is read
        /// second, right after the styles, so its entities are the first to enter the entity map.
        /// </summary>
        private static bool ExportReportParameters(ICollection<ReportParameterDefinition> paramDefs, Package archive)
        {
            // always do nothing it there is nothing to do
            if (paramDefs.Count < 1)
            {
                return true;
            }

            var success = false;

            var archivePart = archive.CreatePart(new Uri(ReportParamsPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Parameters");

                // use this manager to serialize all parameters
                var paramManager = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
                foreach (var param in paramDefs)
                {
                    paramManager.SaveReportingEntityToXml(writer, param);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }
            
            return success;
        }

        /// <summary>
        /// Writes the style instances under a Styles root through the style sheet manager. On
        /// import, styles never enter the entity map, so the header graph never reattaches them as
        /// parents or dependants.
        /// </summary>
        private static bool ExportStyles(ICollection<StyleInstance> styles, Package archive)
        {
            // always do nothing it there is nothing to do
            if (styles.Count < 1)
            {
                return true;
            }

            var success = false;

            var archivePart = archive.CreatePart(new Uri(StylesPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Styles");

                // use this manager to serialize all styles with Id
                var styleManager = ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, ReportStyleSheet>();
                foreach (var style in styles)
                {
                    styleManager.SaveReportingEntityToXml(writer, style);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }
            
            return success;
        }

        /// <summary>
        /// Writes the reporting languages under a ReportingLanguages root, with one element per
        /// language from the language manager.
        /// </summary>
        private static bool ExportLanguages(ICollection<ReportingLanguage> languages, Package archive)
        {
            // always succeed if there is nothing to export
            if (languages.Count < 1)
            {
                return true;
            }

            var success = false;

            var archivePart = archive.CreatePart(new Uri(LanguagesPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ReportingLanguages");

                // use these managers to serialize all languages
                var languageManager = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>();
                foreach (var language in languages)
                {
                    languageManager.SaveReportingEntityToXml(writer, language);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }
            
            return success;
        }

        /// <summary>
        /// Writes the reporting settings under an AllReportingSettings root. Serialize calls this
        /// only when the export options ask for settings.
        /// </summary>
        private static bool ExportReportingSettings(ICollection<ReportingSettings> allSettings, Package archive)
        {
            // always succeed if there is nothing to export
            if (allSettings.Count < 1)
            {
                return true;
            }

            var success = false;

            var archivePart = archive.CreatePart(new Uri(SettingsPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("AllReportingSettings");

                var settingsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
                foreach (var settings in allSettings)
                {
                    settingsManager.SaveReportingEntityToXml(writer, settings);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }
            
            return success;
        }

        /// <summary>
        /// Writes the report definition categories under a ReportDefinitionCategories root. An
        /// empty collection creates no part and counts as success.
        /// </summary>
        private static bool ExportReportCategories(ICollection<ReportDefinitionCategory> categories, Package archive)
        {
            if (categories.Count < 1)
            {
                return true;
            }

            var success = false;

            var archivePart = archive.CreatePart(new Uri(ReportCategoriesPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ReportDefinitionCategories");

                var categoryManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
                foreach (var category in categories)
                {
                    categoryManager.SaveReportingEntityToXml(writer, category);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Writes the report block categories under a ReportBlockCategories root, the name
        /// ImportReportBlockCategories expects.
        /// </summary>
        private static bool ExportBlockCategories(ICollection<ReportBlockCategory> categories, Package archive)
        {
            if (categories.Count < 1)
            {
                return true;
            }

            var success = false;

            var archivePart = archive.CreatePart(new Uri(BlockCategoriesPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ReportBlockCategories");

                var categoryManager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>();
                foreach (var category in categories)
                {
                    categoryManager.SaveReportingEntityToXml(writer, category);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Writes the scheme categories under a SchemeCategories root. Serialize calls it after the
        /// relation parts; the import does not depend on that order, because it fetches every part
        /// by URI.
        /// </summary>
        private static bool ExportSchemeCategories(ICollection<SchemeCategory> categories, Package archive)
        {
            if (categories.Count < 1)
            {
                return true;
            }

            var success = false;

            var archivePart = archive.CreatePart(new Uri(SchemeCategoriesPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);
            using (Stream stream = archivePart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("SchemeCategories");

                var categoryManager = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();
                foreach (var category in categories)
                {
                    categoryManager.SaveReportingEntityToXml(writer, category);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Writes the relations from schemes to categories when there are any. The dictionary maps
        /// an entity id to the ids of its categories. Always returns true, so a failure here can
        /// only surface as an exception.
        /// </summary>
        private static bool ExportSchemeCategoryRelations(Dictionary<Guid, List<Guid>> categoryRelations, Package archive)
        {
            if (categoryRelations.Count > 0)
            {
                // Build scheme xml
                var archivePart = archive.CreatePart(new Uri(SchemeCategoryRelationsPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);

                WriteCategoryRelationSection("Scheme", categoryRelations, archivePart);
            }

            return true;
        }

        /// <summary>
        /// Same as the scheme version but for report definitions. It uses the Report prefix, so the
        /// root is ReportCategoryRelations and each entry carries a ReportId attribute.
        /// </summary>
        private static bool ExportReportCategoryRelations(Dictionary<Guid, List<Guid>> categoryRelations, Package archive)
        {
            if (categoryRelations.Count > 0)
            {
                // Build reportdefinition xml
                var archivePart = archive.CreatePart(new Uri(ReportCategoryRelationsPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);

                WriteCategoryRelationSection("Report", categoryRelations, archivePart);
            }

            return true;
        }

        /// <summary>
        /// Same as the scheme version but for report blocks. It uses the Block prefix, which gives
        /// a BlockCategoryRelations root and BlockId attributes.
        /// </summary>
        private static bool ExportBlockCategoryRelations(Dictionary<Guid, List<Guid>> categoryRelations, Package archive)
        {
            if (categoryRelations.Count > 0)
            {
                // Build reportblock xml
                var archivePart = archive.CreatePart(new Uri(BlockCategoryRelationsPath, UriKind.Relative), XmlDocContentType, CompressionOption.Maximum);

                WriteCategoryRelationSection("Block", categoryRelations, archivePart);
            }

            return true;
        }

        /// <summary>
        /// Writes one relation part. The root is named from typePrefix plus CategoryRelations and
        /// holds one CategoryRelations element for each key. The key goes in a typePrefix plus Id
        /// attribute, and its category ids are joined by FormatIdList. Example: the prefix "Report"
        /// gives the root ReportCategoryRelations with ReportId and CategoryIds attributes, exactly
        /// the root name ImportReportCategoryRelations looks for.
        /// </summary>
        private static void WriteCategoryRelationSection(string typePrefix, Dictionary<Guid, List<Guid>> categoryRelations, PackagePart categoryRelationsPart)
        {
            using (Stream stream = categoryRelationsPart.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(typePrefix + "CategoryRelations");
                // Keys are written in dictionary enumeration order. The import rebuilds a
                // dictionary from them, so the order carries no meaning.
                foreach (Guid id in categoryRelations.Keys)
                {
                    writer.WriteStartElement("CategoryRelations");
                    writer.WriteAttributeString(typePrefix + "Id", id.ToString());
                    // A key with an empty list is still written, with an empty CategoryIds
                    // attribute, and reads back as an empty list.
                    writer.WriteAttributeString("CategoryIds", FormatIdList(categoryRelations[id]));
                    writer.WriteEndElement(); //CategoryRelations
                }
                writer.WriteEndElement(); //<typePrefix>CategoryRelations
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Joins the ids with a comma and a space. No ids give an empty string, and one id gives
        /// its default hyphenated text with no separator. Example: ids a and b give "a, b".
        /// UnpackCategoryList splits that on the comma, and Guid.TryParse trims the leading space
        /// from " b".
        /// </summary>
        private static string FormatIdList(List<Guid> idList)
        {
            if (idList.Count == 0)
            {
                return string.Empty;
            }

            if (idList.Count == 1)
            {
                return string.Format("{0}", idList[0]);
            }

            var stringList = new StringBuilder();
            foreach (var id in idList)
            {
                // The separator goes before every id except the first. The first is recognized by
                // the builder still being empty, which works because Guid text is never empty.
                if (stringList.Length > 0)
                {
                    stringList.Append(", ");
                }
                stringList.Append(id);
            }
            return stringList.ToString();
        }

        /// <summary>
        /// Writes the frame image settings when either id collection has entries, letting the
        /// settings manager write the whole document. If the manager reports failure, the part is
        /// removed again after its stream has closed, so the package holds no partial part. Either
        /// way the method returns true and Serialize goes on.
        /// </summary>
        private static bool ExportFrameImageSettings(ICollection<Guid> diagramStyleIds, ICollection<Guid> viewportIds, Package archive)
        {
            if (diagramStyleIds.Count > 0 || viewportIds.Count > 0)
            {
                var packageUri = new Uri(FrameImageSettingsPath, UriKind.Relative);
                PackagePart part = archive.CreatePart(packageUri, XmlDocContentType, CompressionOption.Maximum);
                var exportSuccess = false;
                using (Stream stream = part.GetStream(FileMode.Create, FileAccess.Write))
                using (var writer = XmlWriter.Create(stream))
                {
                    // The manager gets the raw writer and writes the whole document itself, root
                    // included. This helper makes no start-document or end-document calls of its
                    // own.
                    exportSuccess = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().ExportFrameImageDiagramStyles(writer, diagramStyleIds, viewportIds);
                }
                if (!exportSuccess)
                {
                    // The part is deleted only after the using block has disposed the writer and
                    // the stream, so no open stream remains on it.
                    archive.DeletePart(packageUri);
                }

            }

            return true;
        }

        /// <summary>
        /// Writes the member image settings in the same way as the frame settings, but from a
        /// single id collection. A part that the manager fails to fill is deleted again, and the
        /// method still returns true.
        /// </summary>
        private static bool ExportMemberImageSettings(ICollection<Guid> diagramStyleIds, Package archive)
        {
            if (diagramStyleIds.Count > 0)
            {
                var packageUri = new Uri(MemberImageSettingsPath, UriKind.Relative);
                PackagePart part = archive.CreatePart(packageUri, XmlDocContentType, CompressionOption.Maximum);
                var exportSuccess = false;
                using (Stream stream = part.GetStream(FileMode.Create, FileAccess.Write))
                using (var writer = XmlWriter.Create(stream))
                {
                    exportSuccess = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().ExportMemberImageEntities(writer, diagramStyleIds);
                }
                if (!exportSuccess)
                {
                    archive.DeletePart(packageUri);
                }

            }

            return true;
        }
        #endregion

        #region Deserialization Methods
        /// <summary>
        /// Reads an archive into a new context. On any exception, the error is shown and the
        /// context as filled up to that point is returned rather than null. A header that rejects
        /// the archive leaves the context empty.
        /// </summary>
        public static ArchiveContext Deserialize(string archivePath)
        {
            var context = new ArchiveContext();

            try
            {
                // The package is opened read-only, so an import never changes the archive file.
                using (Package archive = Package.Open(archivePath, FileMode.Open, FileAccess.Read))
                {
                    Dictionary<Guid, HashSet<Guid>> entityDependancies;
                    Dictionary<Guid, HashSet<string>> itemDependancies;
                    // -1 means no version is known. ImportHeader always assigns the out value, so
                    // this starting value is replaced.
                    var archiveVersion = -1;

                    // When the header rejects the archive, nothing is imported and the context
                    // stays empty. That happens for a newer version, or for a header without any
                    // Dependancy element.
                    if (ImportHeader(archive, out entityDependancies, out itemDependancies, out archiveVersion))
                    {
                        // Collects every imported entity that has an Id, keyed by that Id, so
                        // ResolveDependancies can turn the header's ids back into objects. Styles,
                        // relation dictionaries and image settings never enter it.
                        var entityMap = new Dictionary<Guid, BaseEntity>();

                        // it is safest to import things in this order
                        context.ReportStyles = ImportStyles(archive, archiveVersion);
                        context.ReportParameters = ImportReportParameters(archive, archiveVersion, entityMap);
                        context.SharedImages = ImportSharedImages(archive, archiveVersion, entityMap);
                        context.ReportDefinitions = ImportReportDefinitions(archive, archiveVersion, entityMap);
                        context.ReportBlocks = ImportReportBlocks(archive, archiveVersion, entityMap);
                        context.ReportTranslations = ImportReportTranslations(archive, archiveVersion, entityMap);
                        context.LogicalPrinters = ImportLogicalPrinters(archive, archiveVersion, entityMap);
                        context.LogicalPrograms = ImportLogicalPrograms(archive, archiveVersion, entityMap);
                        context.Schemes = ImportSchemes(archive, archiveVersion, entityMap);
                        context.ReportingLanguages = ImportLanguages(archive, archiveVersion, entityMap);
                        context.ReportingSettings = ImportSettings(archive, archiveVersion, entityMap);
                        context.ReportCategories = ImportReportCategories(archive, archiveVersion, entityMap);
                        context.BlockCategories = ImportReportBlockCategories(archive, archiveVersion, entityMap);
                        context.SchemeCategories = ImportSchemeCategories(archive, archiveVersion, entityMap);
                        // The relation dictionaries are read without the entity map and stored as
                        // id lists for the context to apply.
                        context.SchemeCategoryRelations = ImportSchemeCategoryRelations(archive, archiveVersion);
                        context.ReportCategoryRelations = ImportReportCategoryRelations(archive, archiveVersion);
                        context.BlockCategoryRelations = ImportBlockCategoryRelations(archive, archiveVersion);
                        // The image settings are kept as raw XML text, or as an empty string when
                        // the part is missing.
                        context.FrameImageSettingsXml = ImportFrameImageSettings(archive, archiveVersion);
                        context.MemberImageSettingsXml = ImportMemberImageSettings(archive, archiveVersion);
                        // Runs only after every part has been read, because a dependency can name
                        // an entity from any part.
                        ResolveDependancies(context, entityDependancies, itemDependancies, entityMap);
                        // The last step, so it sees all entities and the dependencies that were
                        // just added.
                        context.RealizeImportedEntities();
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike Serialize, nothing on disk needs cleaning up on failure, because the
                // archive was opened read-only.
                ExceptionHelper.Instance.ProcessException(ex);
                MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("MessageBox_CommandException"), ex.Message), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return context;
        }

        /// <summary>
        /// Reads the header part and fills two maps keyed by parent id: one holds the dependant
        /// entity Guids, the other the dependant string ids. Returns true with empty maps when
        /// there is no header. Returns false when the version is newer than CurrentDatabaseVersion,
        /// or when the header has no Dependancies element or no Dependancy inside it. Returns true
        /// otherwise.
        /// </summary>
        private static bool ImportHeader(Package archive, out Dictionary<Guid, HashSet<Guid>> entityDependancies, out Dictionary<Guid, HashSet<string>> childDependancies, out int archiveVersion)
        {
            archiveVersion = -1;

            entityDependancies = new Dictionary<Guid, HashSet<Guid>>();
            childDependancies = new Dictionary<Guid, HashSet<string>>();

            // GetRootElement also returns null when the part exists but its root is not named
            // ArchiveHeader, and that case is treated like an archive without a header.
            var rootElement = GetRootElement(archive, ArchiveHeaderPath, "ArchiveHeader");
            if (rootElement == null)
            {
                // for legacy support, old archives don't have a header file
                return true;
            }

            // A missing or unparsable DatabaseVersion does not reject the archive. A missing
            // attribute leaves -1, and a failed int.TryParse sets the out value to 0; both values
            // later select the manager-driven loaders.
            if (rootElement.HasAttribute("DatabaseVersion"))
            {
                if (int.TryParse(rootElement.GetAttribute("DatabaseVersion"), out archiveVersion))
                {
                    // If using a future database version, abort import
                    if (archiveVersion > CurrentDatabaseVersion)
                    {
                        return false;
                    }
                }
            }
            // Stays false unless at least one Dependancy element is found, and a false result
            // makes Deserialize skip the whole import.
            var imported = false;
            // find dependancies
            XmlElement dependancies, dependancy;
            // Loop over the Dependancy elements: the first is found among the children of
            // Dependancies, then the do/while walks the later siblings with the same name and
            // skips any other nodes.
            if (TryFindChildElement(rootElement, "Dependancies", out dependancies) && TryFindChildElement(dependancies, "Dependancy", out dependancy))
            {
                do
                {
                    // Guid.Empty is the root key, matching what ExportHeader writes for the null
                    // root.
                    var parentId = Guid.Empty;

                    // A missing or empty ParentId leaves Guid.Empty, the root. A non-empty value
                    // that is not a Guid makes the Guid constructor throw, and Deserialize catches
                    // the exception.
                    if (dependancy.HasAttribute("ParentId"))
                    {
                        var idString = dependancy.GetAttribute("ParentId");
                        if (!string.IsNullOrEmpty(idString))
                        {
                            parentId = new Guid(idString);
                        }
                    }

                    // Both sets are created lazily, so a parent gets a map entry of a given kind
                    // only when it has at least one non-empty dependant of that kind.
                    HashSet<Guid> parentChildren = null;
                    HashSet<string> parentChildIds = null;
                    // find dependants
                    var child = dependancy.FirstChild;
                    while (child != null)
                    {
                        var childElem = child as XmlElement;

                        // The sibling pointer moves on before the node is examined, so the loop
                        // continues even when the current node is not an element.
                        child = child.NextSibling;
                        if (childElem != null)
                        {
                            if (childElem.LocalName == "DependantEntity")
                            {
                                var idString = childElem.InnerText;
                                // only add if there is something in the id string
                                if (!string.IsNullOrEmpty(idString))
                                {
                                    // An entity id that is not a Guid throws here, which ends the
                                    // whole import rather than just skipping the entry.
                                    var dependantId = new Guid(idString);
                                    if (parentChildren == null)
                                    {
                                        parentChildren = new HashSet<Guid>();
                                        // Add throws ArgumentException when an earlier Dependancy
                                        // element has already given this ParentId entity
                                        // dependants. ExportHeader dequeues each parent at most
                                        // once, so its own output never repeats a ParentId.
                                        entityDependancies.Add(parentId, parentChildren);
                                    }
                                    parentChildren.Add(dependantId);
                                }
                            }
                            else
                            {
                                if (childElem.LocalName == "DependantChild")
                                {
                                    var childId = childElem.InnerText;
                                    // only add if there is something in the value
                                    if (!string.IsNullOrEmpty(childId))
                                    {
                                        if (parentChildIds == null)
                                        {
                                            parentChildIds = new HashSet<string>();
                                            // The indexer is used here, so a repeated ParentId
                                            // replaces the earlier set of child ids instead of
                                            // throwing.
                                            childDependancies[parentId] = parentChildIds;
                                        }
                                        // The HashSet collapses repeated DependantChild values
                                        // within one parent; repeated DependantEntity ids above
                                        // collapse in the same way.
                                        parentChildIds.Add(childId);
                                    }
                                }
                            }
                        }
                    }
                } while (TryFindNextElement(dependancy, "Dependancy", out dependancy));

                imported = true;
            }

            return imported;
        }

        /// <summary>
        /// Reads the schemes part, builds each scheme with the loader that matches the header
        /// version, and records every result in the entity map. A missing part gives an empty list.
        /// </summary>
        private static List<OutputScheme> ImportSchemes(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var schemes = new List<OutputScheme>();

            var child = GetFirstDataElement(archive, SchemesPath, "OutputSchemes");
            while (child != null)
            {
                // The next sibling is taken before loading. A node that is not an element reaches
                // the loaders as null, and the version 1 loader returns null for it.
                var childElem = child as XmlElement;
                child = child.NextSibling;
                OutputScheme scheme;
                if (archiveVersion == 1)
                {
                    scheme = LoadVersion1Scheme(childElem);
                }
                else
                {
                    scheme = LoadScheme(childElem);
                }
                if (scheme != null)
                {
                    schemes.Add(scheme);
                    // The indexer lets a later entity with the same Id replace an earlier one in
                    // the map, while both stay in the returned list.
                    entityMap[scheme.Id] = scheme;
                }
            }
            return schemes;
        }

        /// <summary>
        /// Builds a scheme from a version 1 element, where the fields live in child elements rather
        /// than attributes. The element must be named OutputScheme and have an Id child that parses
        /// as a Guid; otherwise null is returned. Any other field whose child is missing or
        /// unparsable keeps the default declared below. A scheme the manager already knows is
        /// cloned and overwritten; otherwise a new one is built with an empty timestamp.
        /// </summary>
        private static OutputScheme LoadVersion1Scheme(XmlElement schemeElement)
        {
            if (schemeElement != null)
            {
                if (schemeElement.LocalName == "OutputScheme")
                {
                    Dictionary<string, string> childData;
                    Dictionary<string, XmlElement> childElements;
                    // GetChildElementData returns false only for an element with no element
                    // children, which also means it has no Id. It throws when two children share a
                    // name.
                    if (GetChildElementData(schemeElement, out childData, out childElements))
                    {
                        string s;
                        if (childData.TryGetValue("Id", out s))
                        {
                            Guid tempGuid;
                            if (Guid.TryParse(s, out tempGuid))
                            {
                                var schemeId = (Guid?)tempGuid;
                                var name = string.Empty;
                                var description = string.Empty;
                                Guid? sharedImageId = null;
                                var suppressSecondaryContext = false;

                                var IsWaterMarked = false;
                                var defaultWaterMark = string.Empty;
                                var PromptForFirstPageNumber = false;
                                Guid? blockId = Guid.Empty;
                                var isUserDefined = true;
                                var isActive = true;
                                string collationFlowXml = null;
                                // MergePrintersSettings is never read from the element, so every
                                // version 1 scheme comes back with printer settings merging
                                // switched on.
                                var MergePrintersSettings = true;
                                // parse and construct mappable data
                                if (childData.TryGetValue("Name", out s))
                                {
                                    name = s;
                                }
                                if (childData.TryGetValue("Description", out s))
                                {
                                    description = s;
                                }
                                if (childData.TryGetValue("SharedImageId", out s))
                                {
                                    if (Guid.TryParse(s, out tempGuid))
                                    {
                                        sharedImageId = (Guid?)tempGuid;
                                    }
                                }
                                if (childData.TryGetValue("SuppressSecondaryContext", out s))
                                {
                                    bool temp;
                                    if (bool.TryParse(s, out temp))
                                    {
                                        suppressSecondaryContext = temp;
                                    }
                                }
                                if (childData.TryGetValue("IsWaterMarked", out s))
                                {
                                    bool temp;
                                    if (bool.TryParse(s, out temp))
                                    {
                                        IsWaterMarked = temp;
                                    }
                                }
                                if (childData.TryGetValue("DefaultWaterMark", out s))
                                {
                                    defaultWaterMark = s;
                                }
                                if (childData.TryGetValue("PromptForFirstPageNumber", out s))
                                {
                                    bool temp;
                                    if (bool.TryParse(s, out temp))
                                    {
                                        PromptForFirstPageNumber = temp;
                                    }
                                }
                                if (childData.TryGetValue("DeliveryDefinitionId", out s))
                                {
                                    // Unused
                                    Guid.TryParse(s, out tempGuid);
                                }
                                if (childData.TryGetValue("BlockId", out s))
                                {
                                    if (Guid.TryParse(s, out tempGuid))
                                    {
                                        blockId = (Guid?)tempGuid;
                                    }
                                }
                                if (childData.TryGetValue("IsUserDefined", out s))
                                {
                                    bool temp;
                                    if (bool.TryParse(s, out temp))
                                    {
                                        isUserDefined = temp;
                                    }
                                }
                                if (childData.TryGetValue("IsActive", out s))
                                {
                                    bool temp;
                                    if (bool.TryParse(s, out temp))
                                    {
                                        isActive = temp;
                                    }
                                }
                                if (childData.TryGetValue("CollationFlow", out s))
                                {
                                    if (!string.IsNullOrEmpty(s))
                                    {
                                        // Version 1 stored the collation flow as Base64 text of a
                                        // binary-serialized CollationFlow. The text is decoded and
                                        // turned back into an object through the serialization
                                        // helper with the CollationFlow binder, and only its XML
                                        // form is kept. Invalid Base64 throws FormatException,
                                        // which Deserialize catches.
                                        var bytes = Convert.FromBase64String(s);
                                        var flow = (CollationFlow)SerializationHelper.ToObject(BinaryFormatterFactory.Instance.CreateFormatter(CollationFlowSerializationBinder.Instance), bytes);
                                        collationFlowXml = flow.ToXml();
                                    }
                                }

                                // Parse and constuct the child element data
                                DeliveryDefinition deliveryDefinition = null;
                                XmlElement childElem;
                                // The nested DeliveryDefinition element is matched against the
                                // delivery definitions the manager holds for this scheme id, so
                                // the parent type and id passed here decide which existing
                                // definition can be reused.
                                if (childElements.TryGetValue("DeliveryDefinition", out childElem))
                                {
                                    deliveryDefinition = OldImportDeliveryDefinition(typeof(OutputScheme), schemeId.Value, childElem);
                                }

                                var outputReports = new List<OutputReport>();

                                XmlElement childChildElem;
                                // Output reports are read from the OutputReports child in document
                                // order. A report element that yields null, such as one without a
                                // usable Id, is skipped and does not fail the scheme.
                                if (childElements.TryGetValue("OutputReports", out childElem) && TryFindChildElement(childElem, "OutputReport", out childChildElem))
                                {
                                    do
                                    {
                                        var outputReport = OldImportOutputReport(childChildElem);
                                        if (outputReport != null)
                                        {
                                            outputReports.Add(outputReport);
                                        }
                                    } while (TryFindNextElement(childChildElem, "OutputReport", out childChildElem));
                                }

                                // Convert into entity
                                if (schemeId.HasValue)
                                {
                                    OutputScheme scheme;
                                    var manager = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
                                    // Get either finds a scheme with this id or returns null. The
                                    // null case builds a new scheme; otherwise the found scheme is
                                    // cloned and updated.
                                    scheme = manager.Get(schemeId.Value);
                                    if (scheme == null)
                                    {
                                        scheme = new OutputScheme(schemeId.Value, name, description, sharedImageId, suppressSecondaryContext, collationFlowXml, IsWaterMarked, defaultWaterMark, PromptForFirstPageNumber, blockId, CreateEmptyTimeStamp(), isUserDefined, isActive, MergePrintersSettings);
                                    }
                                    else
                                    {
                                        // The found scheme is cloned before any field changes, so
                                        // every assignment below lands on the clone that is
                                        // returned.
                                        scheme = scheme.Clone() as OutputScheme;
                                        scheme.Name = name;
                                        scheme.Description = description;
                                        scheme.SharedImageId = sharedImageId;
                                        scheme.SuppressSecondaryContext = suppressSecondaryContext;
                                        scheme.CollationFlowXml = collationFlowXml;
                                        scheme.Watermarked = IsWaterMarked;
                                        scheme.DefaultWatermark = defaultWaterMark;
                                        scheme.PromptFirstPageNumber = PromptForFirstPageNumber;
                                        scheme.BlockId = blockId;
                                        scheme.IsUserDefined = isUserDefined;
                                        scheme.IsActive = isActive;
                                        scheme.MergePrinterSettings = MergePrintersSettings;
                                        // The clone's output reports are cleared and then replaced
                                        // by the ones read from the archive, so none that came
                                        // with the found scheme remain.
                                        scheme.GetEditableOutputReports().Clear();
                                    }
                                    // Set in both branches. It is null when the element had no
                                    // DeliveryDefinition child.
                                    scheme.DeliveryDefinition = deliveryDefinition;
                                    scheme.GetEditableOutputReports().AddRange(outputReports);

                                    return scheme;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a scheme from a current-format element. XmlDomHelper reads the Id, a known scheme
        /// is cloned or an empty one created, and the scheme manager fills it from the element. An
        /// unreadable Id or a false from PopulateEntity gives null, and the element is skipped.
        /// </summary>
        private static OutputScheme LoadScheme(XmlElement schemeElement)
        {
            Guid schemeId;
            if (XmlDomHelper.GetElementId(schemeElement, out schemeId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
                var cachedScheme = manager.Get(schemeId);
                var scheme = cachedScheme != null ? cachedScheme.Clone() as OutputScheme : new OutputScheme();

                // Of the loaders that populate from the element alone, this is the only one that
                // passes a third argument to PopulateEntity.
                if (manager.PopulateEntity(schemeElement, scheme, true))
                {
                    return scheme;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds one output report from a version 1 element. A null element, or one without an Id
        /// child that parses to a non-empty Guid, yields null. The two settings strings stay empty
        /// when their child is missing or empty.
        /// </summary>
        private static OutputReport OldImportOutputReport(XmlElement reportElem)
        {
            if (reportElem == null)
            {
                return null;
            }

            OutputReport outputReport = null;
            Dictionary<string, string> childData;
            Dictionary<string, XmlElement> childElements;
            if (GetChildElementData(reportElem, out childData, out childElements))
            {
                // parse string data
                var reportId = Guid.Empty;
                var parentSchemeId = Guid.Empty;
                var reportDefinitionId = Guid.Empty;
                // Sequence and BlockId stay null unless their children parse, so a report built
                // without them has no sequence and no block.
                int? reportSequence = null;
                Guid? reportBlockId = null;
                var criSettings = string.Empty;
                var reportSettings = string.Empty;

                Guid tempGuid;
                string reportIdString;
                int tempInt;
                if (childData.TryGetValue("Id", out reportIdString))
                {
                    if (Guid.TryParse(reportIdString, out tempGuid))
                    {
                        reportId = tempGuid;
                    }
                }
                if (childData.TryGetValue("DeliveryDefinitionId", out reportIdString))
                {
                    // Unused
                    Guid.TryParse(reportIdString, out tempGuid);
                }
                if (childData.TryGetValue("ReportDefinitionId", out reportIdString))
                {
                    if (Guid.TryParse(reportIdString, out tempGuid))
                    {
                        reportDefinitionId = tempGuid;
                    }
                }
                if (childData.TryGetValue("OutputSchemeId", out reportIdString))
                {
                    if (Guid.TryParse(reportIdString, out tempGuid))
                    {
                        parentSchemeId = tempGuid;
                    }
                }
                if (childData.TryGetValue("Sequence", out reportIdString))
                {
                    if (int.TryParse(reportIdString, out tempInt))
                    {
                        reportSequence = tempInt;
                    }
                }
                if (childData.TryGetValue("BlockId", out reportIdString))
                {
                    if (Guid.TryParse(reportIdString, out tempGuid))
                    {
                        reportBlockId = tempGuid;
                    }
                }
                if (childData.TryGetValue("CriSettings", out reportIdString))
                {
                    if (!string.IsNullOrEmpty(reportIdString))
                    {
                        criSettings = reportIdString;
                    }
                }
                if (childData.TryGetValue("ReportSettings", out reportIdString))
                {
                    if (!string.IsNullOrEmpty(reportIdString))
                    {
                        reportSettings = reportIdString;
                    }
                }
                DeliveryDefinition deliveryDefinition = null;

                // then do child element data
                XmlElement childElement;
                if (childElements.TryGetValue("DeliveryDefinition", out childElement))
                {
                    deliveryDefinition = OldImportDeliveryDefinition(typeof(OutputReport), reportId, childElement);
                }

                // create the output report
                if (reportId != Guid.Empty)
                {
                    var manager = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>();
                    outputReport = manager.Get(reportId);
                    if (outputReport == null)
                    {
                        // A new report takes both settings strings as they are, empty strings
                        // included.
                        outputReport = new OutputReport(reportId, parentSchemeId, reportDefinitionId, reportSequence, reportBlockId, CreateEmptyTimeStamp(), criSettings, reportSettings);
                    }
                    else
                    {
                        outputReport = outputReport.Clone() as OutputReport;
                        outputReport.OutputSchemeId = parentSchemeId;
                        outputReport.ReportDefinitionId = reportDefinitionId;
                        outputReport.Sequence = reportSequence;
                        outputReport.BlockId = reportBlockId;

                        // Do app specific data
                        if (string.IsNullOrEmpty(criSettings))
                        {
                            outputReport.CustomReportItemSettings = null;
                        }
                        else
                        {
                            outputReport.CustomReportItemSettings = new CriSettings(criSettings);
                        }

                        outputReport.ReportSettings = new ReportSettings(reportSettings);

                    }
                    // Set on both new and cloned reports. It is null when the element had no
                    // DeliveryDefinition child.
                    outputReport.DeliveryDefinition = deliveryDefinition;

                }
            }
            return outputReport;
        }

        /// <summary>
        /// Builds a delivery definition from a version 1 element, reusing an existing one when the
        /// manager lists it for the given parent type and id. Each field is parsed on its own, and
        /// a missing or unparsable child keeps the default declared below. Fields that version 1
        /// did not carry get fixed values: empty printer settings, no page range, an empty XML file
        /// extension and the RunAndReturn command mode.
        /// </summary>
        private static DeliveryDefinition OldImportDeliveryDefinition(Type parentType, Guid parentId, XmlElement deliveryDefElement)
        {
            if (deliveryDefElement == null)
            {
                return null;
            }
            DeliveryDefinition deliveryDef = null;
            // CreateChildElementMap throws when two children share a name, which ends the whole
            // import through Deserialize.
            var childData = CreateChildElementMap(deliveryDefElement);
            string s;
            if (childData.TryGetValue("Id", out s))
            {
                Guid tempGuid;
                if (Guid.TryParse(s, out tempGuid))
                {
                    var deliveryDefId = tempGuid;
                    var comment = string.Empty;
                    var copies = 1; // needs copies higher that 0
                    // LanguageId and UnitId start as Guid.Empty held in a nullable, not as null,
                    // so a definition without those children gets empty Guids.
                    var languageId = (Guid?)Guid.Empty;
                    var unitId = (Guid?)Guid.Empty;
                    Guid? blockId = null;
                    // With no TargetType or FileType child, the definition targets a printer and
                    // keeps PDF as its file type.
                    var targetType = TargetType.Printer;
                    var allowInherritGenType = false;
                    var displayText = string.Empty; // not used
                    FileType? fileType = FileType.Pdf;
                    var filePath = string.Empty;
                    var fileName = string.Empty;
                    FileNameType? fileNameType = null;
                    FileExistsAction? fileExistAction = null;
                    FileOpenWithType? fileOpenWithType = null;
                    var filePhysicalProgram = string.Empty;
                    Guid? outputLogicalProgramId = null;
                    var fileCommandLine = string.Empty;
                    var pdfHorizontalMargin = 0;
                    var pdfVerticalMargin = 0;
                    var pdfDocumentAuthor = string.Empty;
                    var pdfDocumentCreator = string.Empty;
                    ImageCompression? pdfImageCompression = null;
                    var csvDelimiter = string.Empty;
                    var csvFileExtension = string.Empty;
                    var csvQuoteMode = CsvQuoteMode.NeverQuote;
                    var csvLineEnding = CsvLineEnding.CRLF;
                    PrinterSelectionType? printerSelectionType = null;
                    var printerName = string.Empty;
                    var printerSettings = string.Empty;
                    int? printerCopyFrom = null;
                    int? printerCopyTo = null;
                    // The two printer requirements start as false rather than null, unlike the
                    // email edit flags below, which stay null unless parsed.
                    bool? printerRequireColour = false;
                    bool? printerRequireDobleSided = false;
                    Guid? printerRequirePageSizeId = null;
                    PrinterErrorAction? printerErrorAction = null;
                    Guid? outputLogicalPrinterId = null;
                    var emailTo = string.Empty;
                    var emailCC = string.Empty;
                    var emailSender = string.Empty;
                    var emailReplyTo = string.Empty;
                    var emailSubject = string.Empty;
                    var emailMessageBody = string.Empty;
                    bool? emailAllowSubjectEdit = null;
                    bool? emailAllowBodyEdit = null;
                    var attachToPreviousEmail = false;
                    var additionalAttachments = string.Empty;
                    short emailSizeLimit = 0;

                    if (childData.TryGetValue("Comment", out s))
                    {
                        comment = s;
                    }
                    if (childData.TryGetValue("Copies", out s))
                    {
                        int temp;
                        // A parsed value is taken as it is, so an element holding 0 or a negative
                        // number replaces the default of 1.
                        if (int.TryParse(s, out temp))
                        {
                            copies = temp;
                        }
                    }
                    if (childData.TryGetValue("LanguageId", out s))
                    {
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            languageId = tempGuid;
                        }
                    }
                    if (childData.TryGetValue("UnitId", out s))
                    {
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            unitId = tempGuid;
                        }
                    }
                    if (childData.TryGetValue("BlockId", out s))
                    {
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            blockId = (Guid?)tempGuid;
                        }
                    }
                    if (childData.TryGetValue("TargetType", out s))
                    {
                        TargetType temp;
                        // Enum.TryParse without an ignore-case flag is case-sensitive and also
                        // accepts numeric text. The same holds for every enum child parsed below.
                        if (Enum.TryParse(s, out temp))
                        {
                            targetType = temp;
                        }
                    }
                    if (childData.TryGetValue("AllowInheritTargetType", out s))
                    {
                        bool.TryParse(s, out allowInherritGenType); // Not used any more
                    }
                    if (childData.TryGetValue("DisplayText", out s))
                    {
                        displayText = s; // not used
                    }
                    if (childData.TryGetValue("FileType", out s))
                    {
                        FileType temp;
                        if (Enum.TryParse(s, out temp))
                        {
                            fileType = temp;
                        }
                    }
                    if (childData.TryGetValue("FileName", out s))
                    {
                        fileName = s;
                    }
                    if (childData.TryGetValue("FilePath", out s))
                    {
                        filePath = s;
                    }
                    if (childData.TryGetValue("FileNameType", out s))
                    {
                        FileNameType temp;
                        if (Enum.TryParse(s, out temp))
                        {
                            fileNameType = temp;
                        }
                    }
                    if (childData.TryGetValue("FileExistsAction", out s))
                    {
                        FileExistsAction temp;
                        if (Enum.TryParse(s, out temp))
                        {
                            fileExistAction = temp;
                        }
                    }
                    if (childData.TryGetValue("FileOpenWithType", out s))
                    {
                        FileOpenWithType temp;
                        if (Enum.TryParse(s, out temp))
                        {
                            fileOpenWithType = temp;
                        }
                    }
                    if (childData.TryGetValue("FilePhysicalProgram", out s))
                    {
                        filePhysicalProgram = s;
                    }
                    if (childData.TryGetValue("OutputLogicalProgramId", out s))
                    {
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            outputLogicalProgramId = tempGuid;
                        }
                    }
                    if (childData.TryGetValue("FileCommandLine", out s))
                    {
                        fileCommandLine = s;
                    }
                    if (childData.TryGetValue("PdfHorizontalMargin", out s))
                    {
                        int temp;
                        if (int.TryParse(s, out temp))
                        {
                            pdfHorizontalMargin = temp;
                        }
                    }
                    if (childData.TryGetValue("PdfVerticalMargin", out s))
                    {
                        int temp;
                        if (int.TryParse(s, out temp))
                        {
                            pdfVerticalMargin = temp;
                        }
                    }
                    if (childData.TryGetValue("PdfDocumentAuthor", out s))
                    {
                        pdfDocumentAuthor = s;
                    }
                    if (childData.TryGetValue("PdfDocumentCreator", out s))
                    {
                        pdfDocumentCreator = s;
                    }
                    if (childData.TryGetValue("PdfImageCompression", out s))
                    {
                        ImageCompression temp;
                        if (Enum.TryParse(s, out temp))
                        {
                            pdfImageCompression = temp;
                        }
                    }
                    if (childData.TryGetValue("CsvDelimiter", out s))
                    {
                        csvDelimiter = s;
                    }
                    if (childData.TryGetValue("FileExtension", out s))
                    {
                        csvFileExtension = s;
                    }
                    if (childData.TryGetValue("CsvAlwaysQuote", out s))
                    {
                        bool temp;
                        if (bool.TryParse(s, out temp))
                        {
                            // A version 1 boolean is mapped onto the quote mode: "True" gives
                            // AlwaysQuote and "False" gives NeverQuote. Text that bool.TryParse
                            // rejects leaves the NeverQuote default.
                            csvQuoteMode = temp ? CsvQuoteMode.AlwaysQuote : CsvQuoteMode.NeverQuote;
                        }
                    }
                    if (childData.TryGetValue("CsvLineEnding", out s))
                    {
                        CsvLineEnding temp;
                        if (Enum.TryParse(s, out temp))
                        {
                            csvLineEnding = temp;
                        }
                    }
                    if (childData.TryGetValue("PrinterSelectionType", out s))
                    {
                        PrinterSelectionType temp;
                        if (Enum.TryParse(s, out temp))
                        {
                            printerSelectionType = temp;
                        }
                    }
                    if (childData.TryGetValue("PrinterName", out s))
                    {
                        printerName = s;
                    }
                    if (childData.TryGetValue("PrinterRequireColour", out s))
                    {
                        bool temp;
                        if (bool.TryParse(s, out temp))
                        {
                            printerRequireColour = temp;
                        }
                    }
                    if (childData.TryGetValue("PrinterRequireDoubleSided", out s))
                    {
                        bool temp;
                        if (bool.TryParse(s, out temp))
                        {
                            printerRequireDobleSided = temp;
                        }
                    }
                    if (childData.TryGetValue("PrinterRequireSizeId", out s))
                    {
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            printerRequirePageSizeId = tempGuid;
                        }
                    }
                    if (childData.TryGetValue("PrinterErrorAction", out s))
                    {
                        PrinterErrorAction temp;
                        if (Enum.TryParse(s, out temp))
                        {
                            printerErrorAction = temp;
                        }
                    }
                    if (childData.TryGetValue("PrinterShrinkToFit", out s))
                    {
                        // No longer used
                        bool temp;
                        bool.TryParse(s, out temp);
                    }
                    if (childData.TryGetValue("PrinterLogicalId", out s))
                    {
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            outputLogicalPrinterId = tempGuid;
                        }
                    }
                    if (childData.TryGetValue("EmailTo", out s))
                    {
                        emailTo = s;
                    }
                    if (childData.TryGetValue("EmailCC", out s))
                    {
                        emailCC = s;
                    }
                    if (childData.TryGetValue("EmailSender", out s))
                    {
                        emailSender = s;
                    }
                    if (childData.TryGetValue("EmailReplyTo", out s))
                    {
                        emailReplyTo = s;
                    }
                    if (childData.TryGetValue("EmailSubject", out s))
                    {
                        emailSubject = s;
                    }
                    if (childData.TryGetValue("EmailMessageBody", out s))
                    {
                        emailMessageBody = s;
                    }
                    if (childData.TryGetValue("EmailAllowSubjectEdit", out s))
                    {
                        bool temp;
                        if (bool.TryParse(s, out temp))
                        {
                            emailAllowSubjectEdit = temp;
                        }
                    }
                    if (childData.TryGetValue("EmailAllowBodyEdit", out s))
                    {
                        bool temp;
                        if (bool.TryParse(s, out temp))
                        {
                            emailAllowBodyEdit = temp;
                        }
                    }
                    if (childData.TryGetValue("AttachToPreviousEmail", out s))
                    {
                        bool temp;
                        if (bool.TryParse(s, out temp))
                        {
                            attachToPreviousEmail = temp;
                        }
                    }
                    if (childData.TryGetValue("AdditionalAttachments", out s))
                    {
                        additionalAttachments = s;
                    }
                    if (childData.TryGetValue("EmailSizeLimit", out s))
                    {
                        short temp;
                        // short.TryParse rejects values outside -32768 to 32767; for example
                        // "40000" leaves the limit at 0.
                        if (short.TryParse(s, out temp))
                        {
                            emailSizeLimit = temp;
                        }
                    }
                    // find the delivery definition
                    var manager = ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>();
                    // GetByParent may return null. In that case, or when no entry has a matching
                    // Id, a new definition is built below.
                    var deliveryDefinitionsArray = manager.GetByParent(parentType, parentId);
                    if (deliveryDefinitionsArray != null)
                    {
                        foreach (var deliveryDefinition in deliveryDefinitionsArray)
                        {
                            // CompareTo returns 0 only for equal Guids, and the first match ends
                            // the search.
                            if (deliveryDefinition.Id.CompareTo(deliveryDefId) == 0)
                            {
                                deliveryDef = deliveryDefinition;
                                break;
                            }
                        }
                    }

                    // if no existing delivery definition create a new one
                    if (deliveryDef == null)
                    {
                        // The literal string.Empty and CommandRunType.RunAndReturn supply values
                        // the version 1 element never carries; they match what the clone branch
                        // assigns to XmlFileExtension and FileCommandRunMode.
                        deliveryDef = new DeliveryDefinition(deliveryDefId, comment, copies, languageId, unitId, blockId, targetType, fileType,
                        filePath, fileName, fileNameType, fileExistAction, fileOpenWithType, filePhysicalProgram, outputLogicalProgramId,
                        pdfHorizontalMargin, pdfVerticalMargin, pdfDocumentAuthor, pdfDocumentCreator, pdfImageCompression, csvDelimiter,
                        printerSelectionType, printerName, printerSettings, printerCopyFrom, printerCopyTo, printerRequireColour, printerRequireDobleSided,
                        printerRequirePageSizeId, printerErrorAction, outputLogicalPrinterId, emailTo, emailCC, emailSender, emailReplyTo, emailSubject, emailMessageBody,
                        emailAllowSubjectEdit, emailAllowBodyEdit, CreateEmptyTimeStamp(),
                        csvFileExtension, fileCommandLine, csvQuoteMode, csvLineEnding, string.Empty, CommandRunType.RunAndReturn, attachToPreviousEmail, additionalAttachments, emailSizeLimit);
                    }
                    else
                    {
                        // set the data in the cached delivery def
                        deliveryDef = deliveryDef.Clone() as DeliveryDefinition;
                        // The found definition was cloned first, so these assignments change the
                        // clone that is returned. Every field is overwritten, including those the
                        // version 1 element did not carry.
                        deliveryDef.Comment = comment;
                        deliveryDef.Copies = copies;
                        deliveryDef.LanguageId = languageId;
                        deliveryDef.UnitId = unitId;
                        deliveryDef.BlockId = blockId;
                        deliveryDef.TargetType = targetType;
                        deliveryDef.FileType = fileType;
                        deliveryDef.FilePath = filePath;
                        deliveryDef.FileName = fileName;
                        deliveryDef.FileNameType = fileNameType;
                        deliveryDef.FileExistsAction = fileExistAction;
                        deliveryDef.FileOpenWithType = fileOpenWithType;
                        deliveryDef.FilePhysicalProgram = filePhysicalProgram;
                        deliveryDef.OutputLogicalProgramId = outputLogicalProgramId;
                        deliveryDef.FileCommandLine = fileCommandLine;
                        deliveryDef.FileCommandRunMode = CommandRunType.RunAndReturn;
                        deliveryDef.PdfHorizontalMargin = pdfHorizontalMargin;
                        deliveryDef.PdfVerticalMargin = pdfVerticalMargin;
                        deliveryDef.PdfDocumentAuthor = pdfDocumentAuthor;
                        deliveryDef.PdfDocumentCreator = pdfDocumentCreator;
                        deliveryDef.ImageCompression = pdfImageCompression;
                        deliveryDef.CsvDelimiter = csvDelimiter;
                        deliveryDef.CsvQuoteMode = csvQuoteMode;
                        deliveryDef.CsvLineEnding = csvLineEnding;
                        deliveryDef.FileExtension = csvFileExtension;
                        deliveryDef.XmlFileExtension = string.Empty;
                        deliveryDef.PrinterSelectionType = printerSelectionType;
                        deliveryDef.PrinterName = printerName;
                        deliveryDef.PrinterSettings = printerSettings;
                        deliveryDef.PrintPageFrom = printerCopyFrom;
                        deliveryDef.PrintPageTo = printerCopyTo;
                        deliveryDef.PrinterRequireColour = printerRequireColour;
                        deliveryDef.PrinterRequireDoubleSided = printerRequireDobleSided;
                        deliveryDef.PrinterRequirePageSizeId = printerRequirePageSizeId;
                        deliveryDef.PrinterErrorAction = printerErrorAction;
                        deliveryDef.OutputLogicalPrinterId = outputLogicalPrinterId;
                        deliveryDef.EmailTo = emailTo;
                        deliveryDef.EmailCC = emailCC;
                        deliveryDef.EmailSender = emailSender;
                        deliveryDef.EmailReplyTo = emailReplyTo;
                        deliveryDef.EmailSubject = emailSubject;
                        deliveryDef.EmailMessageBody = emailMessageBody;
                        deliveryDef.EmailAllowSubjectEdit = emailAllowSubjectEdit;
                        deliveryDef.EmailAllowBodyEdit = emailAllowBodyEdit;
                        deliveryDef.AttachToPreviousEmail = attachToPreviousEmail;
                        deliveryDef.AdditionalAttachments = additionalAttachments;
                        deliveryDef.EmailSizeLimit = emailSizeLimit;
                    }
                }
            }
            return deliveryDef;
        }

        /// <summary>
        /// Reads the logical printers part with the loader that matches the header version and
        /// records each printer in the entity map. A missing part gives an empty list.
        /// </summary>
        private static List<OutputLogicalPrinter> ImportLogicalPrinters(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var printers = new List<OutputLogicalPrinter>();

            var child = GetFirstDataElement(archive, LogicalPrintersPath, "LogicalPrinters");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                OutputLogicalPrinter printer;
                if (archiveVersion == 1)
                {
                    printer = LoadVersion1Printer(childElem);
                }
                else
                {
                    printer = LoadPrinter(childElem);
                }

                if (printer != null)
                {
                    printers.Add(printer);
                    entityMap[printer.Id] = printer;
                }
            }

            return printers;
        }

        /// <summary>
        /// Builds a logical printer from a version 1 LogicalPrinter element with Id, Name,
        /// Description and BlockId children. Without an Id that parses as a Guid it returns null,
        /// and a known printer is cloned rather than replaced.
        /// </summary>
        private static OutputLogicalPrinter LoadVersion1Printer(XmlElement printerElement)
        {
            if (printerElement != null)
            {
                if (printerElement.LocalName == "LogicalPrinter")
                {
                    var childData = CreateChildElementMap(printerElement);
                    string s;
                    if (childData.TryGetValue("Id", out s))
                    {
                        Guid tempGuid;
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            var printerId = tempGuid;
                            var name = string.Empty;
                            var description = string.Empty;
                            Guid? blockId = null;
                            // parse and construct mappable data
                            if (childData.TryGetValue("Name", out s))
                            {
                                name = s;
                            }
                            if (childData.TryGetValue("Description", out s))
                            {
                                description = s;
                            }
                            if (childData.TryGetValue("BlockId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    // The text has already parsed, so building a Guid from it
                                    // again cannot throw here.
                                    blockId = new Guid(s);
                                }
                            }



                            OutputLogicalPrinter printer;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>();
                            // The manager decides whether the printer exists. Only a null result
                            // builds a new one, with an empty timestamp.
                            printer = manager.Get(printerId);
                            if (printer == null)
                            {
                                printer = new OutputLogicalPrinter(printerId, name, description, blockId, CreateEmptyTimeStamp());
                            }
                            else
                            {
                                printer = printer.Clone() as OutputLogicalPrinter;
                                printer.Name = name;
                                printer.Description = description;
                                printer.BlockId = blockId;
                            }
                            return printer;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format printer: a clone of a known printer or a new empty one, filled by the
        /// printer manager. Returns null when the Id cannot be read or population fails.
        /// </summary>
        private static OutputLogicalPrinter LoadPrinter(XmlElement printerElement)
        {
            Guid printerId;
            if (XmlDomHelper.GetElementId(printerElement, out printerId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>();
                var cachedPrinter = manager.Get(printerId);
                var printer = cachedPrinter != null ? cachedPrinter.Clone() as OutputLogicalPrinter : new OutputLogicalPrinter();

                if (manager.PopulateEntity(printerElement, printer))
                {
                    return printer;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the logical programs part in the same way as the printers and records each program
        /// in the entity map.
        /// </summary>
        private static List<OutputLogicalProgram> ImportLogicalPrograms(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var programs = new List<OutputLogicalProgram>();

            var child = GetFirstDataElement(archive, LogicalProgramsPath, "LogicalPrograms");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                OutputLogicalProgram program;
                if (archiveVersion == 1)
                {
                    program = LoadVersion1Program(childElem);
                }
                else
                {
                    program = LoadProgram(childElem);
                }

                if (program != null)
                {
                    programs.Add(program);
                    entityMap[program.Id] = program;
                }
            }

            return programs;
        }

        /// <summary>
        /// Builds a logical program from a version 1 LogicalProgram element with the same four
        /// children as a version 1 printer, and returns null without a Guid Id.
        /// </summary>
        private static OutputLogicalProgram LoadVersion1Program(XmlElement programElement)
        {
            if (programElement != null)
            {
                if (programElement.LocalName == "LogicalProgram")
                {
                    var childData = CreateChildElementMap(programElement);
                    string s;
                    if (childData.TryGetValue("Id", out s))
                    {
                        Guid tempGuid;
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            var programId = tempGuid;
                            var name = string.Empty;
                            var description = string.Empty;
                            Guid? blockId = null;
                            // parse and construct mappable data
                            if (childData.TryGetValue("Name", out s))
                            {
                                name = s;
                            }
                            if (childData.TryGetValue("Description", out s))
                            {
                                description = s;
                            }
                            if (childData.TryGetValue("BlockId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    blockId = new Guid(s);
                                }
                            }

                            OutputLogicalProgram program;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>();
                            // An existing program is cloned and only its name, description and
                            // block are replaced, so any other state the clone carries is kept.
                            program = manager.Get(programId);
                            if (program == null)
                            {
                                program = new OutputLogicalProgram(programId, name, description, blockId, CreateEmptyTimeStamp());
                            }
                            else
                            {
                                program = program.Clone() as OutputLogicalProgram;
                                program.Name = name;
                                program.Description = description;
                                program.BlockId = blockId;
                            }
                            return program;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format program: a clone of a known program or a new empty one, filled by the
        /// program manager, or null when the Id cannot be read or population fails.
        /// </summary>
        private static OutputLogicalProgram LoadProgram(XmlElement programElement)
        {
            Guid programId;
            if (XmlDomHelper.GetElementId(programElement, out programId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>();
                var cachedProgram = manager.Get(programId);
                var program = cachedProgram != null ? cachedProgram.Clone() as OutputLogicalProgram : new OutputLogicalProgram();

                if (manager.PopulateEntity(programElement, program))
                {
                    return program;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the shared images part. Both loaders receive the package; the version 1 loader
        /// reads image and thumbnail bytes from separate parts named in the element.
        /// </summary>
        private static List<SharedImage> ImportSharedImages(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var sharedImages = new List<SharedImage>();

            var child = GetFirstDataElement(archive, SharedImagesPath, "SharedImages");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                SharedImage image;
                if (archiveVersion == 1)
                {
                    image = LoadVersion1SharedImage(archive, childElem);
                }
                else
                {
                    image = LoadSharedImage(archive, childElem);
                }

                if (image != null)
                {
                    sharedImages.Add(image);
                    entityMap[image.Id] = image;
                }
            }

            return sharedImages;
        }

        /// <summary>
        /// Builds a shared image from a version 1 SharedImage element. Its fields come from child
        /// elements, and its bytes come from other parts of the package. Returns null without an Id
        /// that parses as a Guid.
        /// </summary>
        private static SharedImage LoadVersion1SharedImage(Package archive, XmlElement sharedImageElement)
        {
            if (sharedImageElement != null)
            {
                if (sharedImageElement.LocalName == "SharedImage")
                {
                    var childData = CreateChildElementMap(sharedImageElement);
                    string s;
                    if (childData.TryGetValue("Id", out s))
                    {
                        Guid tempId;
                        if (Guid.TryParse(s, out tempId))
                        {
                            var imageId = tempId;
                            var name = string.Empty;
                            DataLocation dataLocation = DataLocation.EmbeddedImage;
                            var imagePath = string.Empty;
                            var imageCategoryId = Guid.Empty;
                            Guid? blockId = null;
                            var isUserDefined = true;
                            var isActive = true;

                            // parse and construct mappable data
                            if (childData.TryGetValue("Name", out s))
                            {
                                name = s;
                            }
                            DataLocation tempLocation;
                            // DataLocation falls back to EmbeddedImage when its child is missing
                            // or Enum.TryParse rejects it.
                            if (childData.TryGetValue("DataLocation", out s) && Enum.TryParse(s, out tempLocation))
                            {
                                dataLocation = tempLocation;
                            }
                            if (childData.TryGetValue("ImagePath", out s))
                            {
                                imagePath = s;
                            }
                            if (childData.TryGetValue("SharedImageCategoryId", out s))
                            {
                                if (Guid.TryParse(s, out tempId))
                                {
                                    imageCategoryId = tempId;
                                }
                            }
                            if (childData.TryGetValue("BlockId", out s))
                            {
                                if (Guid.TryParse(s, out tempId))
                                {
                                    blockId = new Guid(s);
                                }
                            }
                            if (childData.TryGetValue("IsUserDefined", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isUserDefined = temp;
                                }
                            }
                            if (childData.TryGetValue("IsActive", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isActive = temp;
                                }
                            }


                            SharedImage sharedImage = null;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>();
                            sharedImage = manager.Get(imageId);
                            if (sharedImage == null)
                            {
                                // For a new image, the bytes come only from the parts attached
                                // below, once the entity exists.
                                sharedImage = new SharedImage(imageId, name, null, dataLocation, imagePath, imageCategoryId, blockId, CreateEmptyTimeStamp(), isUserDefined, isActive);
                            }
                            else
                            {
                                sharedImage = sharedImage.Clone() as SharedImage;
                                sharedImage.Name = name;
                                // The thumbnail bytes are cleared, so a missing thumbnail part
                                // leaves the clone without the thumbnail it carried.
                                sharedImage.ThumbnailBytes = null;
                                sharedImage.DataLocation = dataLocation;
                                sharedImage.ImagePath = imagePath;
                                sharedImage.SharedImageCategoryId = imageCategoryId;
                                sharedImage.BlockId = blockId;
                                sharedImage.IsUserDefined = isUserDefined;
                                sharedImage.IsActive = isActive;
                            }

                            // Without an ImagePathInPackage child no bytes are attached at all,
                            // and a cloned image keeps whatever ImageBytes Clone gave it.
                            if (childData.TryGetValue("ImagePathInPackage", out s))
                            {
                                // The text is used as a relative part URI. A value that is not a
                                // valid relative URI throws UriFormatException, which Deserialize
                                // catches.
                                var imageUri = new Uri(s, UriKind.Relative);
                                // attach image
                                if (archive.PartExists(imageUri))
                                {
                                    var part = archive.GetPart(imageUri);
                                    using (Stream stream = part.GetStream(FileMode.Open, FileAccess.Read))
                                    {
                                        // The buffer is sized from the stream length and filled by
                                        // SharedImage.ReadFully, so the whole part ends up in
                                        // memory.
                                        sharedImage.ImageBytes = new byte[stream.Length];
                                        SharedImage.ReadFully(stream, sharedImage.ImageBytes);
                                    }
                                }
                                // now attach the thumbnail too
                                var thumbUri = new Uri(string.Format("{0}-{1}", s, ThumbnailSuffix), UriKind.Relative);
                                if (archive.PartExists(thumbUri))
                                {
                                    var part = archive.GetPart(thumbUri);
                                    using (Stream stream = part.GetStream(FileMode.Open, FileAccess.Read))
                                    {
                                        sharedImage.ThumbnailBytes = new byte[stream.Length];
                                        SharedImage.ReadFully(stream, sharedImage.ThumbnailBytes);
                                    }
                                }
                            }
                            return sharedImage;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format image. Unlike the other loaders, it passes the package to PopulateEntity
        /// along with the element.
        /// </summary>
        private static SharedImage LoadSharedImage(Package archive, XmlElement sharedImageElement)
        {
            Guid imageId;
            if (XmlDomHelper.GetElementId(sharedImageElement, out imageId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>();
                var cachedImage = manager.Get(imageId);
                var image = cachedImage != null ? cachedImage.Clone() as SharedImage : new SharedImage();

                if (manager.PopulateEntity(archive, sharedImageElement, image))
                {
                    return image;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the report definitions part with the loader that matches the header version and
        /// records each definition in the entity map by its Id.
        /// </summary>
        private static List<ReportDefinition> ImportReportDefinitions(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var reportDefinitions = new List<ReportDefinition>();

            var child = GetFirstDataElement(archive, ReportDefsPath, "ReportDefinitions");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                ReportDefinition reportDefinition;
                if (archiveVersion == 1)
                {
                    reportDefinition = LoadVersion1ReportDefinition(childElem);
                }
                else
                {
                    reportDefinition = LoadReportDefinition(childElem);
                }
                if (reportDefinition != null)
                {
                    reportDefinitions.Add(reportDefinition);
                    entityMap[reportDefinition.Id] = reportDefinition;
                }
            }

            return reportDefinitions;
        }

        /// <summary>
        /// Builds a report definition from a version 1 ReportDefinition element. Missing or
        /// unparsable children keep the defaults below, nullable flags stay null unless parsed, and
        /// a known definition is cloned and overwritten.
        /// </summary>
        private static ReportDefinition LoadVersion1ReportDefinition(XmlElement reportDefElement)
        {
            if (reportDefElement != null)
            {
                if (reportDefElement.LocalName == "ReportDefinition")
                {
                    var childData = CreateChildElementMap(reportDefElement);
                    string s;
                    if (childData.TryGetValue("Id", out s))
                    {
                        Guid tempGuid;
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            var id = tempGuid;
                            var name = string.Empty;
                            var description = string.Empty;
                            Guid? sharedImageId = null;
                            Guid? blockId = null;
                            var isUserDefined = true;
                            var isActive = true;
                            var template = string.Empty;
                            var criSettings = string.Empty;
                            DataContextType? primaryDataContextType = null;
                            DataContextType? secondaryDataContextType = null;
                            // Report settings are never read from the element, so they stay an
                            // empty string in both the new and the cloned definition.
                            var reportSettings = string.Empty;
                            bool? usesUnits = null;
                            bool? usesLocalization = null;
                            bool? hasSettings = null;
                            bool? hasCriSettings = null;
                            bool? hasPrerequisiteCommandSettings = null;
                            var composerModel = string.Empty;
                            var multiContext = string.Empty;
                            // parse and construct mappable data
                            if (childData.TryGetValue("Name", out s))
                            {
                                name = s;
                            }
                            if (childData.TryGetValue("Description", out s))
                            {
                                description = s;
                            }
                            if (childData.TryGetValue("SharedImageId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    sharedImageId = new Guid(s);
                                }
                            }
                            if (childData.TryGetValue("BlockId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    blockId = new Guid(s);
                                }
                            }
                            if (childData.TryGetValue("IsUserDefined", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isUserDefined = temp;
                                }
                            }
                            if (childData.TryGetValue("IsActive", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isActive = temp;
                                }
                            }
                            if (childData.TryGetValue("Template", out s))
                            {
                                template = s;
                            }
                            if (childData.TryGetValue("CriSettings", out s))
                            {
                                if (!string.IsNullOrEmpty(s))
                                {
                                    criSettings = s;
                                }
                            }
                            // One variable serves both data context parses. Each assignment
                            // happens only when its own Enum.TryParse succeeds, so a failed parse
                            // of one cannot leak the other's value.
                            DataContextType temp2;
                            if (childData.TryGetValue("PrimaryRequiredDataContextType", out s) && Enum.TryParse(s, out temp2))
                            {
                                primaryDataContextType = temp2;
                            }
                            if (childData.TryGetValue("SecondaryRequiredDataContextType", out s) && Enum.TryParse(s, out temp2))
                            {
                                secondaryDataContextType = temp2;
                            }
                            if (childData.TryGetValue("UsesUnits", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    usesUnits = temp;
                                }
                            }
                            if (childData.TryGetValue("UsesLocalization", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    usesLocalization = temp;
                                }
                            }
                            if (childData.TryGetValue("HasSettings", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    hasSettings = temp;
                                }
                            }
                            if (childData.TryGetValue("HasCriSettings", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    hasCriSettings = temp;
                                }
                            }
                            if (childData.TryGetValue("HasPrerequisiteCommandSettings", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    hasPrerequisiteCommandSettings = temp;
                                }
                            }
                            if (childData.TryGetValue("ComposerModel", out s))
                            {
                                composerModel = s;
                            }
                            if (childData.TryGetValue("MultiContext", out s))
                            {
                                multiContext = s;
                            }
                            // construct the mapped entity
                            ReportDefinition reportDefinition = null;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
                            reportDefinition = manager.Get(id);
                            if (reportDefinition == null)
                            {
                                reportDefinition = new ReportDefinition(id, name, description, template, sharedImageId, blockId, CreateEmptyTimeStamp(), criSettings, primaryDataContextType, secondaryDataContextType, reportSettings, isUserDefined, isActive,
                                     usesUnits, usesLocalization, hasSettings, hasCriSettings, hasPrerequisiteCommandSettings, composerModel, multiContext);
                            }
                            else
                            {
                                reportDefinition = reportDefinition.Clone() as ReportDefinition;
                                reportDefinition.Name = name;
                                reportDefinition.Description = description;
                                reportDefinition.Template = template;
                                reportDefinition.SharedImageId = sharedImageId;
                                reportDefinition.BlockId = blockId;
                                // On the clone, the CRI settings and report settings are rebuilt
                                // from their strings even when the strings are empty.
                                reportDefinition.CustomReportItemSettings = new CriSettings(criSettings);
                                reportDefinition.PrimaryRequiredDataContextType = primaryDataContextType;
                                reportDefinition.SecondaryRequiredDataContextType = secondaryDataContextType;
                                reportDefinition.ReportSettings = new ReportSettings(reportSettings);
                                reportDefinition.IsActive = isActive;
                                reportDefinition.IsUserDefined = isUserDefined;
                                reportDefinition.UsesUnits = usesUnits;
                                reportDefinition.UsesLocalization = usesLocalization;
                                reportDefinition.HasSettings = hasSettings;
                                reportDefinition.HasCriSettings = hasCriSettings;
                                reportDefinition.HasPrerequisiteCommandSettings = hasPrerequisiteCommandSettings;
                                reportDefinition.ComposerModel = composerModel;
                                reportDefinition.MultiContext = multiContext;
                            }
                            return reportDefinition;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format report definition: a clone of a known definition or a new empty one,
        /// filled by the definition manager, or null on failure.
        /// </summary>
        private static ReportDefinition LoadReportDefinition(XmlElement reportDefElement)
        {
            Guid reportDefId;
            if (XmlDomHelper.GetElementId(reportDefElement, out reportDefId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
                var cachedReportDef = manager.Get(reportDefId);
                var reportDefinition = cachedReportDef != null ? cachedReportDef.Clone() as ReportDefinition : new ReportDefinition();

                if (manager.PopulateEntity(reportDefElement, reportDefinition))
                {
                    return reportDefinition;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the report blocks part with the loader that matches the header version and records
        /// each block in the entity map.
        /// </summary>
        private static List<ReportBlock> ImportReportBlocks(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var reportBlocks = new List<ReportBlock>();

            var child = GetFirstDataElement(archive, ReportBlocksPath, "ReportBlocks");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                ReportBlock reportBlock;
                if (archiveVersion == 1)
                {
                    reportBlock = LoadVersion1ReportBlock(childElem);
                }
                else
                {
                    reportBlock = LoadReportBlock(childElem);
                }

                if (reportBlock != null)
                {
                    reportBlocks.Add(reportBlock);
                    // Add is used rather than the indexer. A block whose Id is already in the map,
                    // from this part or from one read earlier, throws ArgumentException and ends
                    // the import through Deserialize's handler.
                    entityMap.Add(reportBlock.Id, reportBlock);
                }
            }

            return reportBlocks;
        }

        /// <summary>
        /// Builds a report block from a version 1 ReportBlock element, with enum children for
        /// layout, region and required data context. Returns null without an Id that parses as a
        /// Guid.
        /// </summary>
        private static ReportBlock LoadVersion1ReportBlock(XmlElement reportBlockElement)
        {
            if (reportBlockElement != null)
            {
                if (reportBlockElement.LocalName == "ReportBlock")
                {
                    var childData = CreateChildElementMap(reportBlockElement);
                    string s;
                    if (childData.TryGetValue("Id", out s))
                    {
                        Guid tempGuid;
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            var id = new Guid(s);
                            var name = string.Empty;
                            var description = string.Empty;
                            Guid? sharedImageId = null;
                            TargetRegion targetRegion = TargetRegion.Body;
                            BlockLayoutType blockType = BlockLayoutType.Floating;
                            // With no valid RequiredDataContext child, the block keeps
                            // DataContextType.Error.
                            DataContextType requiredDataContext = DataContextType.Error;
                            var isUserDefined = true;
                            var isActive = true;
                            var template = string.Empty;
                            // parse and construct mappable data
                            if (childData.TryGetValue("Name", out s))
                            {
                                name = s;
                            }
                            if (childData.TryGetValue("Description", out s))
                            {
                                description = s;
                            }
                            if (childData.TryGetValue("SharedImageId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    sharedImageId = new Guid(s);
                                }
                            }
                            BlockLayoutType tempType;
                            if (childData.TryGetValue("BlockType", out s) && Enum.TryParse(s, out tempType))
                            {
                                blockType = tempType;
                            }
                            TargetRegion regionType;
                            if (childData.TryGetValue("TargetRegion", out s) && Enum.TryParse(s, out regionType))
                            {
                                targetRegion = regionType;
                            }
                            DataContextType tempContext;
                            if (childData.TryGetValue("RequiredDataContext", out s) && Enum.TryParse(s, out tempContext))
                            {
                                requiredDataContext = tempContext;
                            }
                            if (childData.TryGetValue("IsUserDefined", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isUserDefined = temp;
                                }
                            }
                            if (childData.TryGetValue("IsActive", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isActive = temp;
                                }
                            }
                            if (childData.TryGetValue("Template", out s))
                            {
                                template = s;
                            }

                            ReportBlock reportBlock = null;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();
                            reportBlock = manager.Get(id);
                            if (reportBlock == null)
                            {
                                reportBlock = new ReportBlock(id, name, description, template, sharedImageId, targetRegion, blockType, requiredDataContext, isUserDefined, isActive, CreateEmptyTimeStamp());
                            }
                            else
                            {
                                reportBlock = reportBlock.Clone() as ReportBlock;
                                reportBlock.Name = name;
                                reportBlock.Description = description;
                                reportBlock.Template = template;
                                reportBlock.SharedImageId = sharedImageId;
                                reportBlock.TargetRegion = targetRegion;
                                reportBlock.BlockType = blockType;
                                reportBlock.RequiredDataContext = requiredDataContext;
                                reportBlock.IsUserDefined = isUserDefined;
                                reportBlock.IsActive = isActive;
                            }

                            return reportBlock;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format report block: a clone of a known block or a new empty one, filled by the
        /// block manager, or null on failure.
        /// </summary>
        private static ReportBlock LoadReportBlock(XmlElement reportBlockElement)
        {
            Guid reportBlockId;
            if (XmlDomHelper.GetElementId(reportBlockElement, out reportBlockId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();
                var cachedReportBlock = manager.Get(reportBlockId);
                var reportBlock = cachedReportBlock != null ? cachedReportBlock.Clone() as ReportBlock : new ReportBlock();

                if (manager.PopulateEntity(reportBlockElement, reportBlock))
                {
                    return reportBlock;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the report translations part with the loader that matches the header version.
        /// </summary>
        private static ICollection<ReportTranslation> ImportReportTranslations(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var reportTranslations = new List<ReportTranslation>();

            var child = GetFirstDataElement(archive, ReportTransPath, "ReportTranslations");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                ReportTranslation reportTranslation;
                if (archiveVersion == 1)
                {
                    reportTranslation = LoadVersion1Translation(childElem);
                }
                else
                {
                    reportTranslation = LoadTranslation(childElem);
                }

                if (reportTranslation != null)
                {
                    reportTranslations.Add(reportTranslation);
                    // Add again: a translation Id already in the map throws, as with the blocks.
                    entityMap.Add(reportTranslation.Id, reportTranslation);
                }
            }

            return reportTranslations;
        }

        /// <summary>
        /// Builds a translation from a version 1 LocaleTranslation element. A translation belongs
        /// either to a report or to a block. It needs an Id that parses as a Guid and at least one
        /// parsed owner id, or null is returned.
        /// </summary>
        private static ReportTranslation LoadVersion1Translation(XmlElement translationElement)
        {
            if (translationElement != null)
            {
                if (translationElement.LocalName == "LocaleTranslation")
                {
                    var childData = CreateChildElementMap(translationElement);
                    string s;
                    Guid? reportId = null;
                    Guid? blockId = null;
                    Guid tempGuid;
                    // Example: an element with a ReportId child that does not parse and a valid
                    // ReportBlockId gets neither owner, because the block branch runs only when
                    // the ReportId child is absent. Null is returned.
                    if (childData.TryGetValue("ReportId", out s))
                    {
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            reportId = tempGuid;
                        }
                    }
                    else
                    {
                        if (childData.TryGetValue("ReportBlockId", out s))
                        {
                            if (Guid.TryParse(s, out tempGuid))
                            {
                                blockId = tempGuid;
                            }
                        }
                    }
                    Guid id;
                    if (childData.TryGetValue("Id", out s) && Guid.TryParse(s, out id))
                    {
                        if (reportId.HasValue || blockId.HasValue)
                        {
                            var translation = new TranslationDictionary();
                            var locale = string.Empty;
                            var isUserDefined = true;
                            var isActive = true;

                            if (childData.TryGetValue("Locale", out s))
                            {
                                locale = s;
                            }
                            if (childData.TryGetValue("IsUserDefined", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isUserDefined = temp;
                                }
                            }
                            if (childData.TryGetValue("IsActive", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isActive = temp;
                                }
                            }
                            // process translations
                            XmlElement entriesElement;
                            // Each element under Translations with a Key attribute adds one entry,
                            // with its inner text as the value. Elements without a Key, and
                            // non-element nodes, are ignored.
                            if (TryFindChildElement(translationElement, "Translations", out entriesElement))
                            {
                                foreach (XmlNode node in entriesElement.ChildNodes)
                                {
                                    var entryElement = node as XmlElement;
                                    if (entryElement != null)
                                    {
                                        if (entryElement.HasAttribute("Key"))
                                        {
                                            var keyString = entryElement.GetAttribute("Key");
                                            var value = entryElement.InnerText;
                                            translation.Add(keyString, value);
                                        }
                                    }
                                }
                            }
                            ReportTranslation reportTranslation;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>();
                            reportTranslation = manager.Get(id);

                            if (reportTranslation == null)
                            {
                                reportTranslation = new ReportTranslation(id, reportId, blockId, locale, translation, CreateEmptyTimeStamp(), isUserDefined, isActive);
                            }
                            else
                            {
                                // On the clone, the entries are replaced wholesale and Locale and
                                // the flags are overwritten, while the report and block ids parsed
                                // above are not applied.
                                reportTranslation = reportTranslation.Clone() as ReportTranslation;
                                reportTranslation.Translations.Clear();
                                foreach (var pair in translation)
                                {
                                    reportTranslation.Translations.Add(pair.Key, pair.Value);
                                }
                                reportTranslation.Locale = locale;
                                reportTranslation.IsUserDefined = isUserDefined;
                                reportTranslation.IsActive = isActive;
                            }


                            return reportTranslation;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format translation: a clone of a known translation or a new empty one, filled by
        /// the translation manager, or null on failure.
        /// </summary>
        private static ReportTranslation LoadTranslation(XmlElement translationElement)
        {
            Guid translationId;
            if (XmlDomHelper.GetElementId(translationElement, out translationId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>();
                var cachedReportTranslation = manager.Get(translationId);
                var reportTranslation = cachedReportTranslation != null ? cachedReportTranslation.Clone() as ReportTranslation : new ReportTranslation();

                if (manager.PopulateEntity(translationElement, reportTranslation))
                {
                    return reportTranslation;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the parameters part with the loader that matches the header version and records
        /// each parameter in the entity map with the indexer.
        /// </summary>
        private static List<ReportParameterDefinition> ImportReportParameters(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var reportParams = new List<ReportParameterDefinition>();

            var child = GetFirstDataElement(archive, ReportParamsPath, "Parameters");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                ReportParameterDefinition reportParam;
                if (archiveVersion == 1)
                {
                    reportParam = LoadVersion1ReportParameter(childElem);
                }
                else
                {
                    reportParam = LoadReportParameter(childElem);
                }
                if (reportParam != null)
                {
                    reportParams.Add(reportParam);
                    entityMap[reportParam.Id] = reportParam;
                }
            }

            return reportParams;
        }

        /// <summary>
        /// Builds a parameter definition from a version 1 Parameter element with Name, BlockId,
        /// Fixed, ParamDefinition and flag children. Returns null without an Id that parses as a
        /// Guid.
        /// </summary>
        private static ReportParameterDefinition LoadVersion1ReportParameter(XmlElement reportParamElement)
        {
            if (reportParamElement != null)
            {
                if (reportParamElement.LocalName == "Parameter")
                {
                    var childData = CreateChildElementMap(reportParamElement);
                    string s;
                    if (childData.TryGetValue("Id", out s))
                    {
                        Guid tempGuid;
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            var id = tempGuid;
                            var name = string.Empty;
                            Guid? blockId = null;
                            var isFixed = false;
                            var definition = string.Empty;
                            var isUserDefined = true;
                            var isActive = true;

                            // parse and construct mappable data
                            if (childData.TryGetValue("Name", out s))
                            {
                                name = s;
                            }
                            if (childData.TryGetValue("BlockId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    blockId = new Guid(s);
                                }
                            }
                            if (childData.TryGetValue("Fixed", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isFixed = temp;
                                }
                            }
                            if (childData.TryGetValue("ParamDefinition", out s))
                            {
                                definition = s;
                            }
                            if (childData.TryGetValue("IsUserDefined", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isUserDefined = temp;
                                }
                            }
                            if (childData.TryGetValue("IsActive", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isActive = temp;
                                }
                            }
                            ReportParameterDefinition reportParam;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
                            // A known parameter is cloned and every field parsed above is written
                            // onto the clone; otherwise a new one is built with an empty
                            // timestamp.
                            reportParam = manager.Get(id);
                            if (reportParam == null)
                            {
                                reportParam = new ReportParameterDefinition(id, name, definition, blockId, isFixed, CreateEmptyTimeStamp(), isUserDefined, isActive);
                            }
                            else
                            {
                                reportParam = reportParam.Clone() as ReportParameterDefinition;
                                reportParam.Name = name;
                                reportParam.Definition = definition;
                                reportParam.BlockId = blockId;
                                reportParam.Fixed = isFixed;
                                reportParam.IsUserDefined = isUserDefined;
                                reportParam.IsActive = isActive;
                            }
                            return reportParam;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format parameter: a clone of a known definition or a new empty one, filled by
        /// the parameter manager, or null on failure.
        /// </summary>
        private static ReportParameterDefinition LoadReportParameter(XmlElement reportParamElement)
        {
            Guid reportParamId;
            if (XmlDomHelper.GetElementId(reportParamElement, out reportParamId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
                var cachedReportParam = manager.Get(reportParamId);
                var reportParameter = cachedReportParam != null ? cachedReportParam.Clone() as ReportParameterDefinition : new ReportParameterDefinition();

                if (manager.PopulateEntity(reportParamElement, reportParameter))
                {
                    return reportParameter;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the styles without the entity map, so styles can be neither parents nor dependants
        /// when the header graph is reattached.
        /// </summary>
        private static List<StyleInstance> ImportStyles(Package archive, int archiveVersion)
        {
            var styles = new List<StyleInstance>();

            var child = GetFirstDataElement(archive, StylesPath, "Styles");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                StyleInstance style;
                if (archiveVersion == 1)
                {
                    style = LoadVersion1Style(childElem);
                }
                else
                {
                    style = LoadStyle(childElem);
                }
                if (style != null)
                {
                    styles.Add(style);
                }
            }
            return styles;
        }

        /// <summary>
        /// Current-format style. IsUserDefined comes from an attribute and defaults to true when it
        /// is missing or unparsable.
        /// </summary>
        private static StyleInstance LoadStyle(XmlElement styleElement)
        {
            bool isUserDefined;
            if (!bool.TryParse(styleElement.GetAttribute("IsUserDefined"), out isUserDefined))
            {
                isUserDefined = true;
            }

            // Every style starts from a minimal "<Style />" text, and the style sheet manager then
            // fills it from the element. A false from PopulateEntity drops the style.
            var styleText = "<Style />";
            var style = new StyleInstance(isUserDefined, styleText);

            return ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, ReportStyleSheet>().PopulateEntity(styleElement, style) ? style : null;
        }

        private static StyleInstance LoadVersion1Style(XmlElement styleElement)
        {
            if (styleElement != null)
            {
                if (styleElement.LocalName == "Style")
                {
                    var styleName = styleElement.GetAttribute("Name");
                    // styles should only be included if they have a name
                    if (!string.IsNullOrEmpty(styleName))
                    {
                        bool isUserDefined;
                        if (!bool.TryParse(styleElement.GetAttribute("IsUserDefined"), out isUserDefined))
                        {
                            isUserDefined = true;
                        }

                        // The whole inner text of the element becomes the style text; the name
                        // attribute is not passed on.
                        return new StyleInstance(isUserDefined, styleElement.InnerText);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the languages part with the loader that matches the header version and records
        /// each language in the entity map.
        /// </summary>
        private static ICollection<ReportingLanguage> ImportLanguages(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var languages = new List<ReportingLanguage>();

            var child = GetFirstDataElement(archive, LanguagesPath, "ReportingLanguages");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                ReportingLanguage language;
                if (archiveVersion == 1)
                {
                    language = LoadVersion1Language(childElem);
                }
                else
                {
                    language = LoadLanguage(childElem);
                }
                if (language != null)
                {
                    languages.Add(language);
                    entityMap[language.Id] = language;
                }
            }

            return languages;
        }

        /// <summary>
        /// Version 1 language: the Description child fills the description key, DisplayNameKey
        /// fills the display key, and Locale is copied as text.
        /// </summary>
        private static ReportingLanguage LoadVersion1Language(XmlElement languageElement)
        {
            if (languageElement != null)
            {
                if (languageElement.LocalName == "ReportingLanguage")
                {
                    var childData = CreateChildElementMap(languageElement);
                    string s;
                    if (childData.TryGetValue("Id", out s))
                    {
                        Guid tempGuid;
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            var id = tempGuid;
                            var displayKey = string.Empty;
                            var descriptionKey = string.Empty;
                            var locale = string.Empty;
                            var isUserDefined = true;
                            var isActive = true;

                            // parse and construct mappable data
                            if (childData.TryGetValue("DisplayNameKey", out s))
                            {
                                displayKey = s;
                            }
                            if (childData.TryGetValue("Description", out s))
                            {
                                descriptionKey = s;
                            }
                            if (childData.TryGetValue("Locale", out s))
                            {
                                locale = s;
                            }
                            if (childData.TryGetValue("IsUserDefined", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isUserDefined = temp;
                                }
                            }
                            if (childData.TryGetValue("IsActive", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isActive = temp;
                                }
                            }
                            ReportingLanguage language = null;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>();
                            language = manager.Get(id);
                            if (language == null)
                            {
                                language = new ReportingLanguage(id, displayKey, descriptionKey, locale, CreateEmptyTimeStamp(), isUserDefined, isActive);
                            }
                            else
                            {
                                language = language.Clone() as ReportingLanguage;
                                language.DisplayNameKey = displayKey;
                                language.DescriptionKey = descriptionKey;
                                language.Locale = locale;
                                language.IsUserDefined = isUserDefined;
                                language.IsActive = isActive;
                            }

                            return language;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format language: a clone of a known language or a new empty one, filled by the
        /// language manager, or null on failure.
        /// </summary>
        private static ReportingLanguage LoadLanguage(XmlElement languageElement)
        {
            Guid languageId;
            if (XmlDomHelper.GetElementId(languageElement, out languageId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>();
                var cachedLanguage = manager.Get(languageId);
                var language = cachedLanguage != null ? cachedLanguage.Clone() as ReportingLanguage : new ReportingLanguage();

                if (manager.PopulateEntity(languageElement, language))
                {
                    return language;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the settings part with the loader that matches the header version. A missing part,
        /// for example from an export with settings switched off, gives an empty list.
        /// </summary>
        private static ICollection<ReportingSettings> ImportSettings(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var settings = new List<ReportingSettings>();

            var child = GetFirstDataElement(archive, SettingsPath, "AllReportingSettings");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                ReportingSettings reportingSettings;
                if (archiveVersion == 1)
                {
                    reportingSettings = LoadVersion1Settings(childElem);
                }
                else
                {
                    reportingSettings = LoadSettings(childElem);
                }

                if (reportingSettings != null)
                {
                    settings.Add(reportingSettings);
                    entityMap[reportingSettings.Id] = reportingSettings;
                }
            }

            return settings;
        }

        /// <summary>
        /// Builds settings from a version 1 ReportingSettings element. When a child is absent, the
        /// owner is a user, the target is the system configuration, and both ids are Guid.Empty.
        /// </summary>
        private static ReportingSettings LoadVersion1Settings(XmlElement settingsElement)
        {
            if (settingsElement != null)
            {
                if (settingsElement.LocalName == "ReportingSettings")
                {
                    var childData = CreateChildElementMap(settingsElement);
                    string s;
                    if (childData.TryGetValue("Id", out s))
                    {
                        Guid tempGuid;
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            var id = tempGuid;
                            var isUserDefined = true;
                            var ownerType = ReportingSettingsOwnerType.User;
                            var ownerId = Guid.Empty;
                            var targetType = SettingsTargetType.SystemConfiguration;
                            var targetId = Guid.Empty;
                            var settingsXml = string.Empty;
                            Guid? blockId = null;

                            // parse and construct mappable data
                            if (childData.TryGetValue("IsUserDefined", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isUserDefined = temp;
                                }
                            }
                            ReportingSettingsOwnerType tempOwnerType;
                            if (childData.TryGetValue("OwnerType", out s) && Enum.TryParse(s, out tempOwnerType))
                            {
                                ownerType = tempOwnerType;
                            }
                            if (childData.TryGetValue("OwnerId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    ownerId = tempGuid;
                                }
                            }
                            SettingsTargetType tempTargetType;
                            if (childData.TryGetValue("TargetType", out s) && Enum.TryParse(s, out tempTargetType))
                            {
                                targetType = tempTargetType;
                            }
                            if (childData.TryGetValue("TargetId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    targetId = tempGuid;
                                }
                            }
                            if (childData.TryGetValue("SettingsXml", out s))
                            {
                                settingsXml = s;
                            }
                            if (childData.TryGetValue("BlockId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    blockId = tempGuid;
                                }
                            }
                            ReportingSettings reportingSettings;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
                            reportingSettings = manager.Get(id);
                            // construct the entity
                            if (reportingSettings == null)
                            {
                                reportingSettings = new ReportingSettings(id, isUserDefined, ownerType, ownerId, targetType, targetId, settingsXml, blockId, CreateEmptyTimeStamp());
                            }
                            else
                            {
                                // The clone branch overwrites every field parsed above except
                                // BlockId, which is used only when a new entity is constructed.
                                reportingSettings = reportingSettings.Clone() as ReportingSettings;
                                reportingSettings.IsUserDefined = isUserDefined;
                                reportingSettings.OwnerType = ownerType;
                                reportingSettings.OwnerId = ownerId;
                                reportingSettings.TargetType = targetType;
                                reportingSettings.TargetId = targetId;
                                reportingSettings.SettingsXml = settingsXml;
                            }

                            return reportingSettings;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format settings: a clone of known settings or a new empty entity, filled by the
        /// settings manager, or null on failure.
        /// </summary>
        private static ReportingSettings LoadSettings(XmlElement settingsElement)
        {
            Guid settingsId;
            if (XmlDomHelper.GetElementId(settingsElement, out settingsId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
                var cachedSettings = manager.Get(settingsId);
                var reportingSettings = cachedSettings != null ? cachedSettings.Clone() as ReportingSettings : new ReportingSettings();

                if (manager.PopulateEntity(settingsElement, reportingSettings))
                {
                    return reportingSettings;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the report definition categories part with the loader that matches the header
        /// version and records each category in the entity map.
        /// </summary>
        private static List<ReportDefinitionCategory> ImportReportCategories(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var categories = new List<ReportDefinitionCategory>();

            var child = GetFirstDataElement(archive, ReportCategoriesPath, "ReportDefinitionCategories");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                ReportDefinitionCategory category;
                if (archiveVersion == 1)
                {
                    category = LoadVersion1ReportCategory(childElem);
                }
                else
                {
                    category = LoadReportCategory(childElem);
                }
                if (category != null)
                {
                    categories.Add(category);
                    entityMap[category.Id] = category;
                }
            }

            return categories;
        }

        /// <summary>
        /// Builds a report definition category from a version 1 element with name, description,
        /// block, image, sequence and flag children. Returns null without an Id that parses as a
        /// Guid.
        /// </summary>
        private static ReportDefinitionCategory LoadVersion1ReportCategory(XmlElement categoryElement)
        {
            if (categoryElement != null)
            {
                if (categoryElement.LocalName == "ReportDefinitionCategory")
                {
                    var childData = CreateChildElementMap(categoryElement);
                    string s;
                    if (childData.TryGetValue("Id", out s))
                    {
                        Guid tempGuid;
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            var id = tempGuid;
                            var name = string.Empty;
                            var description = string.Empty;
                            Guid? blockId = null;
                            Guid? imageId = null;
                            // Sequence defaults to 0, and Int32.TryParse leaves it there for text
                            // such as "first" or numbers beyond the int range.
                            int sequence = 0;
                            bool isUserDefined = true;
                            bool isActive = true;

                            // parse and construct mappable data
                            if (childData.TryGetValue("Name", out s))
                            {
                                name = s;
                            }
                            if (childData.TryGetValue("Description", out s))
                            {
                                description = s;
                            }
                            if (childData.TryGetValue("BlockId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    blockId = tempGuid;
                                }
                            }
                            if (childData.TryGetValue("SharedImageId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    imageId = tempGuid;
                                }
                            }
                            if (childData.TryGetValue("Sequence", out s))
                            {
                                int temp;
                                if (Int32.TryParse(s, out temp))
                                {
                                    sequence = temp;
                                }
                            }
                            if (childData.TryGetValue("IsUserDefined", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isUserDefined = temp;
                                }
                            }
                            if (childData.TryGetValue("IsActive", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isActive = temp;
                                }
                            }

                            ReportDefinitionCategory category;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
                            category = manager.Get(id);

                            if (category == null)
                            {
                                category = new ReportDefinitionCategory(id, name, description, imageId, sequence, blockId, CreateEmptyTimeStamp(), isUserDefined, isActive);
                            }
                            else
                            {
                                category = category.Clone() as ReportDefinitionCategory;
                                category.Name = name;
                                category.Description = description;
                                category.SharedImageId = imageId;
                                category.Sequence = sequence;
                                category.BlockId = blockId;
                                category.IsUserDefined = isUserDefined;
                                category.IsActive = isActive;
                            }

                            return category;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format report category: a clone of a known category or a new empty one, filled
        /// by its manager, or null on failure.
        /// </summary>
        private static ReportDefinitionCategory LoadReportCategory(XmlElement categoryElement)
        {
            Guid recordId;
            if (XmlDomHelper.GetElementId(categoryElement, out recordId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
                var cachedEntity = manager.Get(recordId);
                var entity = cachedEntity != null ? cachedEntity.Clone() as ReportDefinitionCategory : new ReportDefinitionCategory();

                if (manager.PopulateEntity(categoryElement, entity))
                {
                    return entity;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the report block categories part with the loader that matches the header version
        /// and records each category in the entity map.
        /// </summary>
        private static List<ReportBlockCategory> ImportReportBlockCategories(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var categories = new List<ReportBlockCategory>();

            var child = GetFirstDataElement(archive, BlockCategoriesPath, "ReportBlockCategories");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                ReportBlockCategory category;
                if (archiveVersion == 1)
                {
                    category = LoadVersion1BlockCategory(childElem);
                }
                else
                {
                    category = LoadBlockCategory(childElem);
                }
                if (category != null)
                {
                    categories.Add(category);
                    entityMap[category.Id] = category;
                }
            }

            return categories;
        }

        /// <summary>
        /// Builds a block category from a version 1 element. Unlike the report and scheme
        /// categories, it reads no BlockId child.
        /// </summary>
        private static ReportBlockCategory LoadVersion1BlockCategory(XmlElement categoryElement)
        {
            if (categoryElement != null)
            {
                if (categoryElement.LocalName == "ReportBlockCategory")
                {
                    var childData = CreateChildElementMap(categoryElement);
                    string s;
                    if (childData.TryGetValue("Id", out s))
                    {
                        Guid tempGuid;
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            var id = tempGuid;
                            var name = string.Empty;
                            var description = string.Empty;
                            Guid? imageId = null;
                            int sequence = 0;
                            bool isUserDefined = true;
                            bool isActive = true;

                            // parse and construct mappable data
                            if (childData.TryGetValue("Name", out s))
                            {
                                name = s;
                            }
                            if (childData.TryGetValue("Description", out s))
                            {
                                description = s;
                            }
                            if (childData.TryGetValue("SharedImageId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    imageId = tempGuid;
                                }
                            }
                            if (childData.TryGetValue("Sequence", out s))
                            {
                                int temp;
                                if (Int32.TryParse(s, out temp))
                                {
                                    sequence = temp;
                                }
                            }
                            if (childData.TryGetValue("IsUserDefined", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isUserDefined = temp;
                                }
                            }
                            if (childData.TryGetValue("IsActive", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isActive = temp;
                                }
                            }

                            ReportBlockCategory category;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>();
                            category = manager.Get(id);

                            if (category == null)
                            {
                                category = new ReportBlockCategory(id, name, description, imageId, sequence, isUserDefined, isActive, CreateEmptyTimeStamp());
                                category.Id = id;
                            }
                            else
                            {
                                category = category.Clone() as ReportBlockCategory;
                                category.Name = name;
                                category.Description = description;
                                category.SharedImageId = imageId;
                                category.Sequence = sequence;
                                category.IsUserDefined = isUserDefined;
                                category.IsActive = isActive;
                            }

                            return category;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format block category: a clone of a known category or a new empty one, filled by
        /// its manager, or null on failure.
        /// </summary>
        private static ReportBlockCategory LoadBlockCategory(XmlElement categoryElement)
        {
            Guid recordId;
            if (XmlDomHelper.GetElementId(categoryElement, out recordId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>();
                var cachedEntity = manager.Get(recordId);
                var entity = cachedEntity != null ? cachedEntity.Clone() as ReportBlockCategory : new ReportBlockCategory();

                if (manager.PopulateEntity(categoryElement, entity))
                {
                    return entity;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the scheme categories part with the loader that matches the header version and
        /// records each category in the entity map.
        /// </summary>
        private static List<SchemeCategory> ImportSchemeCategories(Package archive, int archiveVersion, Dictionary<Guid, BaseEntity> entityMap)
        {
            var categories = new List<SchemeCategory>();

            var child = GetFirstDataElement(archive, SchemeCategoriesPath, "SchemeCategories");
            while (child != null)
            {
                var childElem = child as XmlElement;
                child = child.NextSibling;

                SchemeCategory category;
                if (archiveVersion == 1)
                {
                    category = LoadVersion1SchemeCategory(childElem);
                }
                else
                {
                    category = LoadSchemeCategory(childElem);
                }
                if (category != null)
                {
                    categories.Add(category);
                    entityMap[category.Id] = category;
                }
            }

            return categories;
        }
        /// <summary>
        /// The relation format does not vary by version. The walk starts at the first child under
        /// the SchemeCategoryRelations root, and a missing part gives an empty dictionary.
        /// </summary>
        private static Dictionary<Guid, List<Guid>> ImportSchemeCategoryRelations(Package archive, int archiveVersion)
        {
            var categoryRelationsXmlElement = GetFirstDataElement(archive, SchemeCategoryRelationsPath, "SchemeCategoryRelations");
            return ImportCategoryRelations("Scheme", categoryRelationsXmlElement);
        }

        /// <summary>
        /// Reads the report relations part, whose entries carry a ReportId attribute.
        /// </summary>
        private static Dictionary<Guid, List<Guid>> ImportReportCategoryRelations(Package archive, int archiveVersion)
        {
            var categoryRelationsXmlElement = GetFirstDataElement(archive, ReportCategoryRelationsPath, "ReportCategoryRelations");
            return ImportCategoryRelations("Report", categoryRelationsXmlElement);
        }

        /// <summary>
        /// Reads the block relations part, whose entries carry a BlockId attribute.
        /// </summary>
        private static Dictionary<Guid, List<Guid>> ImportBlockCategoryRelations(Package archive, int archiveVersion)
        {
            var categoryRelationsXmlElement = GetFirstDataElement(archive, BlockCategoryRelationsPath, "BlockCategoryRelations");
            return ImportCategoryRelations("Block", categoryRelationsXmlElement);
        }

        /// <summary>
        /// Walks parentNode and its following siblings, reading each as a CategoryRelations
        /// element. The typePrefix plus Id attribute names the entity, and CategoryIds lists its
        /// categories. Example: the prefix "Block" reads BlockId.
        /// </summary>
        private static Dictionary<Guid, List<Guid>> ImportCategoryRelations(string typePrefix, XmlNode parentNode)
        {
            var categoryRelations = new Dictionary<Guid, List<Guid>>();

            while (parentNode != null)
            {
                var childElem = parentNode as XmlElement;

                // The sibling is taken first, so the loop can move on whether or not the current
                // entry is used.
                parentNode = parentNode.NextSibling;

                Guid entityId;
                // An entry whose id attribute is missing or not a Guid is skipped, because
                // GetAttribute gives text that TryParse rejects.
                if (Guid.TryParse(childElem.GetAttribute(typePrefix + "Id"), out entityId))
                {
                    // The indexer means a repeated entity id keeps only the last list read.
                    categoryRelations[entityId] = UnpackCategoryList(childElem.GetAttribute("CategoryIds"));
                }
            }

            return categoryRelations;
        }

        /// <summary>
        /// Splits the text on commas and keeps each piece that Guid.TryParse accepts. Guid parsing
        /// trims surrounding white space, so the ", " separator written by FormatIdList reads back
        /// cleanly, while pieces that do not parse are dropped without error. A null or empty
        /// string gives an empty list.
        /// </summary>
        private static List<Guid> UnpackCategoryList(string categoryIdsString)
        {
            var categoryIds = new List<Guid>();

            if (!string.IsNullOrEmpty(categoryIdsString))
            {
                foreach (string categoryId in categoryIdsString.Split(','))
                {
                    Guid id;
                    if (Guid.TryParse(categoryId, out id))
                    {
                        categoryIds.Add(id);
                    }
                }
            }

            return categoryIds;
        }

        /// <summary>
        /// Builds a scheme category from a version 1 SchemeCategory element, with the same children
        /// as a report category. Returns null without an Id that parses as a Guid.
        /// </summary>
        private static SchemeCategory LoadVersion1SchemeCategory(XmlElement categoryElement)
        {
            if (categoryElement != null)
            {
                if (categoryElement.LocalName == "SchemeCategory")
                {
                    var childData = CreateChildElementMap(categoryElement);
                    string s;
                    if (childData.TryGetValue("Id", out s))
                    {
                        Guid tempGuid;
                        if (Guid.TryParse(s, out tempGuid))
                        {
                            var id = tempGuid;
                            var name = string.Empty;
                            var description = string.Empty;
                            Guid? blockId = null;
                            Guid? imageId = null;
                            int sequence = 0;
                            bool isUserDefined = true;
                            bool isActive = true;

                            // parse and construct mappable data
                            if (childData.TryGetValue("Name", out s))
                            {
                                name = s;
                            }
                            if (childData.TryGetValue("Description", out s))
                            {
                                description = s;
                            }
                            if (childData.TryGetValue("BlockId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    blockId = tempGuid;
                                }
                            }
                            if (childData.TryGetValue("SharedImageId", out s))
                            {
                                if (Guid.TryParse(s, out tempGuid))
                                {
                                    imageId = tempGuid;
                                }
                            }
                            if (childData.TryGetValue("Sequence", out s))
                            {
                                int temp;
                                if (Int32.TryParse(s, out temp))
                                {
                                    sequence = temp;
                                }
                            }
                            if (childData.TryGetValue("IsUserDefined", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isUserDefined = temp;
                                }
                            }
                            if (childData.TryGetValue("IsActive", out s))
                            {
                                bool temp;
                                if (bool.TryParse(s, out temp))
                                {
                                    isActive = temp;
                                }
                            }

                            SchemeCategory category;
                            var manager = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();
                            // A known category is cloned and every parsed field, BlockId included,
                            // is written onto the clone.
                            category = manager.Get(id);

                            if (category == null)
                            {
                                category = new SchemeCategory(id, name, description, imageId, sequence, blockId, CreateEmptyTimeStamp(), isUserDefined, isActive);
                            }
                            else
                            {
                                category = category.Clone() as SchemeCategory;
                                category.Name = name;
                                category.Description = description;
                                category.SharedImageId = imageId;
                                category.Sequence = sequence;
                                category.BlockId = blockId;
                                category.IsUserDefined = isUserDefined;
                                category.IsActive = isActive;
                            }

                            return category;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Current-format scheme category: a clone of a known category or a new empty one, filled
        /// by its manager, or null on failure.
        /// </summary>
        private static SchemeCategory LoadSchemeCategory(XmlElement categoryElement)
        {
            Guid recordId;
            if (XmlDomHelper.GetElementId(categoryElement, out recordId))
            {
                var manager = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();
                var cachedEntity = manager.Get(recordId);
                var entity = cachedEntity != null ? cachedEntity.Clone() as SchemeCategory : new SchemeCategory();

                if (manager.PopulateEntity(categoryElement, entity))
                {
                    return entity;
                }
            }
            return null;
        }

        /// <summary>
        /// Turns the header's id maps into context dependencies. A key of Guid.Empty, or a parent
        /// id not found in the entity map, becomes a null parent, which attaches the dependant to
        /// the root. Entity dependants missing from the map are skipped, while every string item id
        /// is added as it is.
        /// </summary>
        private static void ResolveDependancies(ArchiveContext context, Dictionary<Guid, HashSet<Guid>> entityDependancies, Dictionary<Guid, HashSet<string>> itemDependancies, Dictionary<Guid, BaseEntity> entityMap)
        {
            foreach (var parentEntry in entityDependancies)
            {
                BaseEntity parentEntity = null;
                // A parent id that is in the header but was not imported leaves parentEntity null,
                // so its dependants end up under the root rather than being dropped.
                if (parentEntry.Key != Guid.Empty)
                {
                    entityMap.TryGetValue(parentEntry.Key, out parentEntity);
                }
                foreach (var childId in parentEntry.Value)
                {
                    BaseEntity childEntity;
                    if (entityMap.TryGetValue(childId, out childEntity))
                    {
                        context.AddDependancy(parentEntity, childEntity);
                    }
                }
            }

            // Import dependancies on any packaged items
            foreach (var parentEntry in itemDependancies)
            {
                BaseEntity parentEntity = null;
                if (parentEntry.Key != Guid.Empty)
                {
                    entityMap.TryGetValue(parentEntry.Key, out parentEntity);
                }
                foreach (var itemName in parentEntry.Value)
                {
                    // Item ids need no lookup; they are strings that the context resolves in its
                    // own way.
                    context.AddDependancy(parentEntity, itemName);
                }
            }

            // add default dependancies to all report definitions for legacy archives
            if (entityDependancies.Count < 1 && context.ReportDefinitions.Count > 0)
            {
                // This fallback runs only when the header gave no entity dependencies at all,
                // which includes archives without a header. Every imported report definition is
                // then made a dependant of the root.
                foreach (var reportInstance in context.ReportDefinitions)
                {
                    context.AddDependancy(null, reportInstance);
                }
            }
        }

        /// <summary>
        /// Returns the frame image settings part as text, or an empty string when the part is
        /// absent.
        /// </summary>
        private static string ImportFrameImageSettings(Package archive, int archiveVersion)
        {
            return ReadPackagePartAsString(archive, FrameImageSettingsPath);
        }

        /// <summary>
        /// Returns the member image settings part as text, or an empty string when the part is
        /// absent.
        /// </summary>
        private static string ImportMemberImageSettings(Package archive, int archiveVersion)
        {
            return ReadPackagePartAsString(archive, MemberImageSettingsPath);
        }

        /// <summary>
        /// Reads a whole part as text. StreamReader detects a byte order mark and otherwise decodes
        /// as UTF-8. A missing part gives an empty string rather than null.
        /// </summary>
        static private string ReadPackagePartAsString(Package archive, string uriPath)
        {
            var packageUri = new Uri(uriPath, UriKind.Relative);
            if (archive.PartExists(packageUri))
            {
                var part = archive.GetPart(packageUri);
                using (var stream = part.GetStream(FileMode.Open, FileAccess.Read))
                using (var txtReader = new StreamReader(stream))
                {
                    return txtReader.ReadToEnd();
                }
            }
            return string.Empty;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Maps the local name of each child element to its inner text and ignores other nodes.
        /// Dictionary.Add throws on a second child with the same name, and nested markup is
        /// flattened to its text.
        /// </summary>
        private static Dictionary<string, string> CreateChildElementMap(XmlElement parent)
        {
            var map = new Dictionary<string, string>();
            var child = parent.FirstChild;
            while (child != null)
            {
                var elem = child as XmlElement;
                if (elem != null)
                {
                    map.Add(elem.LocalName, elem.InnerText);
                }
                child = child.NextSibling;
            }
            return map;
        }

        /// <summary>
        /// Like CreateChildElementMap, but it also keeps the child elements themselves, so a caller
        /// can read nested structure such as a delivery definition or an output report list.
        /// Returns false only when there is no element child; duplicate names throw.
        /// </summary>
        private static bool GetChildElementData(XmlElement parent, out Dictionary<string, string> childData, out Dictionary<string, XmlElement> childElements)
        {
            childData = new Dictionary<string, string>();
            childElements = new Dictionary<string, XmlElement>();
            foreach (XmlNode childNode in parent.ChildNodes)
            {
                var child = childNode as XmlElement;
                if (child != null)
                {
                    // parse out string data
                    childData.Add(child.LocalName, child.InnerText);

                    // now parse any sub element data
                    childElements.Add(child.LocalName, child);
                }
            }
            return childData.Count > 0 || childElements.Count > 0;
        }

        /// <summary>
        /// Returns the first child node under the part's root, which callers then walk with
        /// NextSibling. Returns null when the part is missing or its root has another name.
        /// </summary>
        private static XmlNode GetFirstDataElement(Package archive, string filePath, string rootElement)
        {
            var docElement = GetRootElement(archive, filePath, rootElement);
            return docElement != null ? docElement.FirstChild : null;
        }

        /// <summary>
        /// Loads a part into a new XmlDocument and returns its root only when the root's local name
        /// matches. The document is fully loaded before the stream closes, so the returned element
        /// can still be used after this call.
        /// </summary>
        private static XmlElement GetRootElement(Package archive, string filePath, string rootElement)
        {
            XmlElement docElement = null;

            var musterManifestUri = new Uri(filePath, UriKind.Relative);
            if (archive.PartExists(musterManifestUri))
            {
                var part = archive.GetPart(musterManifestUri);
                using (var stream = part.GetStream(FileMode.Open, FileAccess.Read))
                {
                    var xmlDoc = new XmlDocument();
                    // With no resolver, the document loader does not fetch external resources,
                    // such as DTDs or entities, that the part refers to.
                    xmlDoc.XmlResolver = null;
                    // A part that is not well-formed XML makes Load throw XmlException, which ends
                    // the import in Deserialize's handler.
                    xmlDoc.Load(stream);

                    if (xmlDoc.DocumentElement.LocalName == rootElement)
                    {
                        docElement = xmlDoc.DocumentElement;
                    }
                }
            }

            return docElement;
        }

        /// <summary>
        /// Finds the first child element with the given local name and skips non-element nodes.
        /// Namespaces play no part, because only LocalName is compared.
        /// </summary>
        private static bool TryFindChildElement(XmlElement parent, string localChildName, out XmlElement child)
        {
            var found = false;
            child = null;
            var childNode = parent.FirstChild;
            while (childNode != null)
            {
                var childElem = childNode as XmlElement;
                childNode = childNode.NextSibling;

                if (childElem != null)
                {
                    if (childElem.LocalName == localChildName)
                    {
                        child = childElem;
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }
        /// <summary>
        /// Finds the next following sibling element with the given local name and skips the others.
        /// Together with TryFindChildElement, it drives the do/while loops over repeated elements
        /// such as Dependancy and OutputReport.
        /// </summary>
        private static bool TryFindNextElement(XmlElement sibling, string localChildName, out XmlElement next)
        {
            var found = false;
            next = null;
            var childNode = sibling.NextSibling;
            while (childNode != null)
            {
                var childElem = childNode as XmlElement;
                childNode = childNode.NextSibling;

                if (childElem != null)
                {
                    if (childElem.LocalName == localChildName)
                    {
                        next = childElem;
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }
        /// <summary>
        /// Eight zero bytes as a SqlBinary, given as the timestamp to every entity the version 1
        /// loaders construct instead of fetching from the manager.
        /// </summary>
        private static SqlBinary CreateEmptyTimeStamp()
        {
            return new SqlBinary(new byte[8]);
        }

        #endregion
    }
}
