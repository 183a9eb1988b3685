/*
 * Manages report definitions, whose RDL template XML is held on cached entities and filled in on
 * demand. Template loading follows subreport and block references recursively, so referenced
 * reports are realised together with the reports asked for. The same template parsing finds a
 * report's dependencies: shared images, parameters, settings, styles, diagram styles, subreports,
 * blocks and custom report items. Those dependencies feed the export archive context, the two XML
 * strings built for publishing, and the rewriting of ids and names after a transfer mapping.
 * Import gathers change sets from the sibling managers, saves them in one batch and then fixes
 * category membership; delete removes gallery, category and translation links first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.ResourceManagement.Attributes;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Validation.Helpers;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Integration;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessEntities.Validation;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.OutputContext;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Parameters;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Utilities.Configuration.Providers.DataMover;

namespace LormeNix.Reporting.BusinessManagers.ReportDefinitions
{
    /// <summary>
    /// Provides all Reporting Template management calls (CRUD and more).
    /// </summary>
    public class ReportDefinitionManagerBC : BaseParentManagerBC<ReportDefinition, ReportDefinitionManagerBC>,
                                             IReportTemplateHandlingManagerBC<ReportDefinition>,
                                             IOverwriteValidatingDataTransferManager, IDataTransferManager, IDataManager,
                                             ISecureEntitiesModelProvider
    {
        /// <summary>
        /// These names are compared with an element's LocalName or passed to GetElementsByTagName.
        /// GetElementsByTagName matches the qualified name, so those lookups only find elements
        /// written without a prefix.
        /// </summary>
        private const string CustomReportItemXmlTag = "CustomReportItem";
        private const string CustomReportItemTypeXmlTag = "Type";
        private const string CustomPropXmlTag = "CustomProperty";
        private const string LormeNixStylePropName = "LormeNixStyle";
        private const string DiagramStylePropName = "DiagramStyle";
        private const string ViewportPropName = "ViewportDefinition";
        private const string CustomPropertyNameXmlTag = "Name";
        private const string CustomPropertyValueXmlTag = "Value";
        private const string CriTypeXmlTag = "Type";
        private const string MemberSettingsPropName = "MemberSettings";
        /// <summary>
        /// TryGetDoNotOverwriteNode binds this prefix to the root element's namespace URI. XPath
        /// has no default namespace, so the expression on the next line needs a prefix to reach
        /// namespaced RDL elements.
        /// </summary>
        private const string _reportingNamespacePrefix = "r";
        private const string _doNotOverwriteXPath = "/r:Report/r:DoNotOverwrite";

        /// <summary>
        /// Custom report item types whose DiagramStyle property holds a frame diagram style id.
        /// AnalyseRdlTemplate passes this array to FindCriParameterValues and wraps each constant
        /// id it finds in a DataMoverDiagramStyle.
        /// </summary>
        private static readonly string[] FrameImageDiagramStyleCriTypes = new[] { "FrameImageCri", "JointFrameImageCri", "PlateFrameImageCri", "StackChordFrameImageCri", "RuntimeSettingsFrameImageCri" };
        /// <summary>
        /// Types whose ViewportDefinition property holds a viewport id, which becomes a
        /// DataMoverViewportDefinition dependency.
        /// </summary>
        private static readonly string[] FrameImageViewportCriTypes = new[] { "FrameViewCri" };
        /// <summary>
        /// Types whose MemberSettings property holds a member diagram style id, which becomes a
        /// DataMoverMemberDiagramStyle dependency.
        /// </summary>
        private static readonly string[] MemberImageDiagramStyleCriTypes = new[] { "MemberImageCri", "MemberReductionCri", "DynamicMemberCri" };

        #region Template realisation

        /// <summary>
        /// Attempts to realise the template of the <paramref name="entity"/> by adding it to the <see cref="TransactionManager.DefaultInstance"/> 
        /// and returning the result.
        /// </summary>
        /// <typeparam name="T"><see cref="IReportTemplateHandlingManagerBC"/>'s entity type.</typeparam>
        /// <param name="transactionManager"><see cref="TransactionManager"/> to use.</param>
        /// <param name="entity"><see cref="IReportTemplateHandlingManagerBC"/> instance. Template properties of this will be updated 
        /// (if they are not currently initialised).</param>
        /// <param name="bypassCache">Whether to bypass the BC cache.</param>
        public static void RealiseTemplatesForEntity<T>(TransactionManager transactionManager, T entity, bool bypassCache = false)
            where T : BaseEntity
        {
            // Wraps the single entity in a one-element array so it goes through the same batch
            // path as many entities.
            RealiseTemplatesForEntities(transactionManager, new[] { entity }, bypassCache);
        }

        /// <summary>
        /// Attempts to realise the templates of the entities by adding them to the <see cref="TransactionManager.DefaultInstance"/> 
        /// and returning the results.
        /// </summary>
        /// <typeparam name="T"><see cref="IReportTemplateHandlingManagerBC"/>'s entity type.</typeparam>
        /// <param name="transactionManager"><see cref="TransactionManager"/> to use.</param>
        /// <param name="entities">set of <see cref="IReportTemplateHandlingManagerBC"/>s. Template properties of each of these will be updated 
        /// (if they are not currently initialised).</param>
        /// <param name="bypassCache">Whether to bypass the BC cache.</param>
        public static void RealiseTemplatesForEntities<T>(TransactionManager transactionManager, IEnumerable<T> entities, bool bypassCache = false)
            where T : BaseEntity
        {
            // Looks up the manager registered for T. If that manager does not implement the
            // template-handling interface, the cast yields null and no template is loaded.
            var manager = ManagerBCMapper.Instance.GetManagerBC<T>() as IReportTemplateHandlingManagerBC<T>;
            ICollection<Guid> reportDefinitionIds;
            ICollection<ReportDefinition> reportsToUpdate;
            // The manager reports only the ids whose templates are still missing. When it returns
            // false nothing is loaded, so entities that already hold a template are never
            // reloaded.
            if (manager != null && manager.TryGetRequiredTemplateIds(entities, out reportDefinitionIds, out reportsToUpdate))
            {
                // Templates are read through the cache unless bypassCache is set. The result is
                // keyed by report id.
                var templates = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>()
                                       .RealiseReportTemplates(transactionManager, reportDefinitionIds, bypassCache);
                foreach (var report in reportsToUpdate)
                {
                    // Only reports picked by TryGetRequiredTemplateIds receive a template here. A
                    // report whose id came back without a template keeps a null Template.
                    if (templates.TryGetValue(report.Id, out string template))
                    {
                        report.Template = template;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the templates of all report definitions and assigns them to the cached <see cref="ReportDefinition"/>s.
        /// </summary>
        /// <param name="transactionManager"><see cref="TransactionManager"/> to use.</param>
        public static void RealiseAllReportTemplates(TransactionManager transactionManager)
        {
            // A null transaction manager falls back to the shared default instance.
            if (transactionManager == null)
            {
                transactionManager = TransactionManager.DefaultInstance;
            }
            // A single custom function call returns every stored template. If the result is not a
            // Guid-to-string dictionary, the cast gives null and nothing is assigned.
            var templates = transactionManager.ExecuteCustomFunction(ReportDefinitionBC.CustomFunction.LoadAllReportTemplates, typeof(ReportDefinition)) as Dictionary<Guid, string>;
            if (templates != null)
            {
                var reportDefinitionManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
                foreach (var kvp in templates)
                {
                    // Get reads the cached definition. A template whose id has no cached report is
                    // ignored rather than creating an entity.
                    var report = reportDefinitionManager.Get(kvp.Key);
                    if ( report != null )
                    {
                        report.Template = kvp.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the templates of the specified report definitions (and of their subreports) and returns them by report id.
        /// </summary>
        /// <param name="transactionManager"><see cref="TransactionManager"/> to use.</param>
        /// <param name="reportIds">Ids of the <see cref="ReportDefinition"/>s.</param>
        /// <param name="bypassCache">Whether to bypass the BC cache.</param>
        public Dictionary<Guid, string> RealiseReportTemplates(TransactionManager transactionManager, IEnumerable<Guid> reportIds, bool bypassCache)
        {
            // A null transaction manager falls back to the default instance, matching
            // RealiseAllReportTemplates.
            if (transactionManager == null)
            {
                transactionManager = TransactionManager.DefaultInstance;
            }
            // The empty set collects every id whose template is already known. The recursive
            // overload shares it to avoid loading the same report twice and to stop on circular
            // subreport references.
            return RealiseReportTemplates(transactionManager, reportIds, new HashSet<Guid>(), bypassCache);
        }

        /// <summary>
        /// Collects the ids of normal subreports from the given templates and follows block
        /// instances inline. Each referenced block's template is appended to the work list, so the
        /// for loop, which rereads Count each pass, also scans it. For example, if template A
        /// references subreport S and block B, and B's template references subreport T, the result
        /// is {S, T}. Block ids themselves are never returned.
        /// </summary>
        internal static HashSet<Guid> GetSubreportIdsFromTemplates(IEnumerable<string> reportTemplates)
        {
            var subreportIds = new HashSet<Guid>();
            var reportBlockIds = new HashSet<Guid>();
            var blockManager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();
            var templateList = new List<string>(reportTemplates);
            for (var idx = 0; idx < templateList.Count; idx++)
            {
                var template = templateList[idx];
                var rdlDocument = new XmlDocument();
                // LoadXml throws on a malformed template, and the exception is not caught here.
                rdlDocument.LoadXml(template);
                FindSubreportAndBlockIdsInTemplate(rdlDocument, out HashSet<Guid> templateSubreportIds, out HashSet<Guid> blockInstanceIds);
                subreportIds.UnionWith(templateSubreportIds);
                // Removes blocks expanded earlier, so a block reached twice, or one that
                // references itself, is scanned only once and the loop ends.
                blockInstanceIds.ExceptWith(reportBlockIds);
                if (blockInstanceIds.Count > 0)
                {
                    foreach (var blockId in blockInstanceIds)
                    {
                        var reportBlock = blockManager.Get(blockId);
                        // A block that cannot be found, or whose template is null, adds nothing
                        // more to scan.
                        if ( reportBlock?.Template != null )
                        {
                            templateList.Add(reportBlock.Template);
                        }
                    }
                    // Records the new block ids only after their templates are queued, ready for
                    // the ExceptWith on the next pass.
                    reportBlockIds.UnionWith(blockInstanceIds);
                }
            }

            return subreportIds;
        }

        /// <summary>
        /// Parses the template and looks for a DoNotOverwrite element directly under the Report
        /// root. IsOverwriteValid uses this node. The out parameter is null when the element is
        /// absent.
        /// </summary>
        internal static bool TryGetDoNotOverwriteNode(string template, out XmlNode doNotOverwriteNode)
        {
            var rdlDocument = new XmlDocument();
            rdlDocument.LoadXml(template);
            var namespaceManager = new XmlNamespaceManager(rdlDocument.NameTable);
            namespaceManager.AddNamespace(_reportingNamespacePrefix, rdlDocument.DocumentElement.NamespaceURI);
            doNotOverwriteNode = rdlDocument.SelectSingleNode(_doNotOverwriteXPath, namespaceManager);
            return doNotOverwriteNode != null;
        }

        /// <summary>
        /// Recursive worker. In cache mode, each id with a cached template goes straight into the
        /// result; ids with a cached report but no template are loaded; ids with no cached report
        /// are skipped. In bypass mode, every id is loaded from the store and no cached entity is
        /// touched. Only templates freshly loaded from the store are scanned for subreports. The
        /// returned dictionary holds ids from reportIds only, because the recursive call's result
        /// is not merged.
        /// </summary>
        private Dictionary<Guid, string> RealiseReportTemplates(TransactionManager transactionManager, IEnumerable<Guid> reportIds, HashSet<Guid> loadedReportIds, bool bypassCache)
        {
            IEnumerable<Guid> idsToLoad;
            var templates = new Dictionary<Guid, string>();
            Dictionary<Guid, ReportDefinition> reportsToLoad = null;
            if (bypassCache)
            {
                idsToLoad = reportIds;
            }
            else
            {
                reportsToLoad = new Dictionary<Guid, ReportDefinition>();
                foreach (var reportId in reportIds)
                {
                    // Get returns the cached entity, so in this branch the loaded template can be
                    // written back onto that same instance.
                    var report = Get(reportId);
                    if (report != null)
                    {
                        if (report.Template == null)
                        {
                            reportsToLoad.Add(reportId, report);
                        }
                        else
                        {
                            // Marks the id as known so the subreport recursion below will not
                            // request it again.
                            loadedReportIds.Add(reportId);
                            templates.Add(reportId, report.Template);
                        }
                    }
                }
                idsToLoad = reportsToLoad.Keys;
            }

            // Skips the store call entirely when every requested template was already cached.
            if (idsToLoad.Any())
            {
                var loadedTemplates = transactionManager.ExecuteCustomFunction(ReportDefinitionBC.CustomFunction.LoadReportTemplates, typeof(ReportDefinition), idsToLoad) as Dictionary<Guid, string>;
                if (loadedTemplates != null)
                {
                    // The new ids are added before recursing. With a cycle such as A to B to A, A
                    // is already in the set when B's template is scanned, so the recursion stops.
                    loadedReportIds.UnionWith(loadedTemplates.Keys);
                    foreach (var kvp in loadedTemplates)
                    {
                        templates.Add(kvp.Key, kvp.Value);
                        if (reportsToLoad != null)
                        {
                            // In cache mode this writes the template onto the cached entity, which
                            // is how subreport templates loaded by the recursion reach later
                            // callers.
                            reportsToLoad[kvp.Key].Template = kvp.Value;
                        }
                    }

                    // Load the templates of any subreports that have not been loaded yet.
                    var subreportIds = GetSubreportIdsFromTemplates(loadedTemplates.Values);
                    // Example: if A is loaded and references B and C, and C was requested in the
                    // same call, only B is left to load in the recursive call.
                    subreportIds.ExceptWith(loadedReportIds);
                    if (subreportIds.Count > 0)
                    {
                        RealiseReportTemplates(transactionManager, subreportIds, loadedReportIds, bypassCache);
                    }
                }
            }

            return templates;
        }

        /// <summary>
        /// Scans every element named Subreport and reads its direct ReportId and Source children,
        /// stopping once both are seen. A Source of BlockInstance sends the id to blockInstanceIds;
        /// any other Source, or none, sends it to subreportIds. A ReportId that does not parse as a
        /// Guid adds nothing. A null document yields two empty sets.
        /// </summary>
        private static void FindSubreportAndBlockIdsInTemplate(XmlDocument rdlDocument, out HashSet<Guid> subreportIds, out HashSet<Guid> blockInstanceIds)
        {
            subreportIds = new HashSet<Guid>();
            blockInstanceIds = new HashSet<Guid>();
            if (rdlDocument != null)
            {
                foreach (XmlNode subreportNode in rdlDocument.GetElementsByTagName("Subreport"))
                {
                    var child = subreportNode.FirstChild;
                    var isBlockInstance = false;
                    Guid? reportId = null;
                    var foundSource = false;
                    var foundReportId = false;
                    while (child != null && !(foundSource && foundReportId))
                    {
                        var element = child as XmlElement;
                        // The cursor moves before the element test, so non-element children such
                        // as whitespace or comments are stepped over too.
                        child = child.NextSibling;
                        if (element != null)
                        {
                            if (element.LocalName == "ReportId")
                            {
                                if (Guid.TryParse(element.InnerText, out Guid id))
                                {
                                    reportId = id;
                                }
                                // A ReportId that fails to parse still counts as found, so the
                                // scan can stop, but reportId stays null and the subreport is
                                // skipped.
                                foundReportId = true;
                            }
                            else if (element.LocalName == "Source")
                            {
                                isBlockInstance = element.InnerText == "BlockInstance";
                                foundSource = true;
                            }
                        }
                    }

                    if (reportId.HasValue)
                    {
                        if (isBlockInstance)
                        {
                            blockInstanceIds.Add(reportId.Value);
                        }
                        else
                        {
                            subreportIds.Add(reportId.Value);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs when a definition is realised through the cache. If the report names a shared image
        /// that cannot be found, it returns false before setting IsAllowed or localising. Otherwise
        /// the image is attached, IsAllowed is set from the current user's execute permission, and
        /// the entity is localised.
        /// </summary>
        protected override bool Realize(ReportDefinition entity)
        {
            if (entity.SharedImageId.HasValue)
            {
                var image = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>().Get(entity.SharedImageId.Value);
                if (image == null) return false;
                entity.SharedImage = image;
            }

            entity.IsAllowed = ReportingSecurityManager.CanCurrentUserExecuteReport(entity.Id);
            EntityTranslationHelper.LocalizeEntity(entity);
            return true;
        }
        /// <summary>
        /// Same as Realize except that the image is read bypassing the cache and IsAllowed is not
        /// recomputed.
        /// </summary>
        protected override bool RealizeBypassingCache(ReportDefinition entity)
        {
            if (entity.SharedImageId.HasValue)
            {
                var image = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>().GetEntityBypassingCache(entity.SharedImageId.Value);
                if (image == null) return false;
                entity.SharedImage = image;
            }
            EntityTranslationHelper.LocalizeEntity(entity);
            return true;
        }

        #region Data Integration

        /// <summary>
        /// Builds the full dependency set for export or publish, including user-level reporting
        /// settings, because the third argument is true. It adds the report's translations and
        /// registers everything with the archive context. A null report yields null dependencies,
        /// and nothing is added.
        /// </summary>
        internal static void FindPackageDependancies(ReportDefinition report, ArchiveContext context)
        {
            var entityDependencies = FindDependancies(report, null, true);
            if (entityDependencies != null)
            {
                entityDependencies.AddAssociationRange(FindReportDependantTranslations(report));
                InsertPackageDependancies(entityDependencies, context);
            }
        }

        /// <summary>
        /// Routes each association type to the archive context method for that type, with the
        /// dependency root as parent. Styles arrive as names, not entities, and are registered last
        /// through FindDependantStyles.
        /// </summary>
        internal static void InsertPackageDependancies(EntityAssociations dependencies, ArchiveContext context)
        {
            if (dependencies != null)
            {
                var parentEntity = dependencies.Entity as BaseEntity;
                var associations = dependencies.RetrieveAssociationsByType(typeof(SharedImage));
                if (associations != null)
                {
                    foreach (SharedImage image in associations)
                    {
                        context.AddSharedImage(parentEntity, image);
                    }
                }

                associations = dependencies.RetrieveAssociationsByType(typeof(ReportParameterDefinition));
                if (associations != null)
                {
                    foreach (ReportParameterDefinition reportParameter in associations)
                    {
                        context.AddReportParameter(parentEntity, reportParameter);
                    }
                }

                associations = dependencies.RetrieveAssociationsByType(typeof(ReportingSettings));
                if (associations != null)
                {
                    foreach (ReportingSettings settings in associations)
                    {
                        context.AddReportingSettings(parentEntity, settings);
                    }
                }

                associations = dependencies.RetrieveAssociationsByType(typeof(ReportDefinition));
                if (associations != null)
                {
                    foreach (ReportDefinition subReport in associations)
                    {
                        context.AddReport(parentEntity, subReport);
                    }
                }

                associations = dependencies.RetrieveAssociationsByType(typeof(DataMoverDiagramStyle));
                if (associations != null)
                {
                    foreach (DataMoverDiagramStyle diagramStyle in associations)
                    {
                        context.AddDependantDiagramStyle(parentEntity, diagramStyle);
                    }
                }

                associations = dependencies.RetrieveAssociationsByType(typeof(DataMoverViewportDefinition));
                if (associations != null)
                {
                    foreach (DataMoverViewportDefinition viewportDefinition in associations)
                    {
                        context.AddDependantViewportDefinition(parentEntity, viewportDefinition);
                    }
                }

                associations = dependencies.RetrieveAssociationsByType(typeof(DataMoverMemberDiagramStyle));
                if (associations != null)
                {
                    foreach (DataMoverMemberDiagramStyle diagramStyle in associations)
                    {
                        context.AddDependantMemberDiagramStyle(parentEntity, diagramStyle);
                    }
                }

                // Block instances and translations are registered only when the root is a report
                // definition, because the context methods that take them require one.
                var reportDefinition = parentEntity as ReportDefinition;
                if (reportDefinition != null)
                {
                    associations = dependencies.RetrieveAssociationsByType(typeof(ReportBlock));
                    if (associations != null)
                    {
                        foreach (ReportBlock blockInstance in associations)
                        {
                            context.AddReportBlock(reportDefinition, blockInstance);
                        }
                    }
                    associations = dependencies.RetrieveAssociationsByType(typeof(ReportTranslation));
                    if (associations != null)
                    {
                        // Items that are not a ReportTranslation are skipped by the cast check.
                        foreach (var association in associations)
                        {
                            var reportTranslation = association as ReportTranslation;
                            if (reportTranslation != null)
                            {
                                context.AddTranslation(reportDefinition, reportTranslation);
                            }
                        }
                    }
                }

                FindDependantStyles(parentEntity, dependencies.StyleNames, context);
            }
        }

        /// <summary>
        /// Collects a report's dependencies. A null availableEntities means live mode, where
        /// entities come from managers and the cache. A non-null value means export mode, where
        /// only entities in the transfer set count. includeUserSettings is passed through to the
        /// reporting-settings lookup. Returns null for a null report.
        /// </summary>
        internal static EntityAssociations FindDependancies(ReportDefinition report, DataTransferEntities availableEntities, bool includeUserSettings)
        {
            if (report != null)
            {
                var dependencies = new EntityAssociations(report);
                // The shared image comes from the transfer set when one is given. The report's own
                // SharedImage is passed as the value to fall back on.
                if (report.SharedImageId != null)
                {
                    IDataMoverIntegration sharedImage =
                        ReportingEntityHelper.FindAvailableEntity(report.SharedImageId.Value, typeof(SharedImage), availableEntities,
                            report.SharedImage);
                    if (sharedImage != null)
                    {
                        dependencies.AddAssociation(sharedImage);
                    }
                }

                // All other dependancies are established through the template.
                var templateDependancies = AnalyseRdlTemplate(report, report.Template, availableEntities);
                if (templateDependancies != null)
                {
                    dependencies.AddAssociationRange(templateDependancies.AssociatedEntities);
                    dependencies.StyleNames = templateDependancies.StyleNames;
                }

                // Check whether the report is part of a category, in which case the category is added as a relationship.
                List<IDataMoverIntegration> categories;
                var reportId = report.Id;
                // Categories are only checked in export mode. The break ends the scan of one
                // category's relations after a match, but the outer loop continues, so a report in
                // several exported categories gets all of them.
                if (availableEntities != null && availableEntities.TryFindTransferEntities(typeof(ReportDefinitionCategory), out categories))
                {
                    foreach (var candidateEntity in categories)
                    {
                        if (candidateEntity is ReportDefinitionCategory category)
                        {
                            foreach (var reportRelation in category.ReportDefinitionCategoryRelations)
                            {
                                if (reportRelation.ReportDefinitionId == reportId)
                                {
                                    dependencies.AddAssociation(category);
                                    break;
                                }
                            }
                        }
                    }
                }
                // Settings whose lookup depends on the report are added last, whatever the mode.
                dependencies.AddAssociationRange(ReportingSettingsManagerBC.FindReportDependantReportingSettings(report, availableEntities, includeUserSettings));

                return dependencies;
            }
            return null;
        }

        /// <summary>
        /// Returns the ids of blocks, subreports and shared images the template refers to, keyed by
        /// entity type. The three keys are always present, possibly with empty lists, unless the
        /// document is null, in which case the result is null. The image lists are Lists, so an
        /// image used twice appears twice.
        /// </summary>
        public static IDictionary<Type, List<Guid>> FindEntityIdsInTemplate(IDataMoverIntegration parent, XmlDocument rdlDocument)
        {
            if (rdlDocument != null)
            {
                var entityIdDictionary = new Dictionary<Type, List<Guid>>
                {
                    { typeof(ReportBlock), new List<Guid>() },
                    { typeof(ReportDefinition), new List<Guid>() },
                    { typeof(SharedImage), new List<Guid>() }
                };

                FindSubreportAndBlockIdsInTemplate(rdlDocument, out HashSet<Guid> subreportIds, out HashSet<Guid> templateBlockIds);
                entityIdDictionary[typeof(ReportDefinition)].AddRange(subreportIds);
                // Block ids are recorded only when the parent is a report definition. For any
                // other parent the block references are dropped.
                if (parent is ReportDefinition)
                    entityIdDictionary[typeof(ReportBlock)].AddRange(templateBlockIds);

                // Parse all the image library dependencies.
                foreach (XmlNode node in rdlDocument.GetElementsByTagName("Image"))
                {
                    // Guid.Empty from the parser means the node was not a shared-image reference,
                    // or its id did not parse.
                    Guid imageId = ParseNodeForSharedImage(node);
                    if (imageId != Guid.Empty)
                        entityIdDictionary[typeof(SharedImage)].Add(imageId);
                }
                
                // Background images use the same Source/Value child layout as Image elements, so
                // the same parser applies.
                foreach (XmlNode node in rdlDocument.GetElementsByTagName("BackgroundImage"))
                {
                    Guid imageId = ParseNodeForSharedImage(node);
                    if (imageId != Guid.Empty)
                        entityIdDictionary[typeof(SharedImage)].Add(imageId);
                }

                return entityIdDictionary;
            }
            return null;
        }

        /// <summary>
        /// Convenience overload that leaves out the custom report item definitions.
        /// </summary>
        public static EntityAssociations AnalyseRdlTemplate(IDataMoverIntegration parent, string rdlTemplate, DataTransferEntities availableEntities)
        {
            return AnalyseRdlTemplate(parent, rdlTemplate, availableEntities, false);
        }

        /// <summary>
        /// Builds associations from one template. Parameters and settings come from expression
        /// references. Blocks, subreports and images come from the parsed ids. Styles come from the
        /// LormeNixStyle custom properties. In live mode only, it also adds diagram styles,
        /// viewports and, on request, placeholder custom report item definitions. LoadXml throws on
        /// a null or malformed template.
        /// </summary>
        public static EntityAssociations AnalyseRdlTemplate(IDataMoverIntegration parent, string rdlTemplate, DataTransferEntities availableEntities, bool includeCriDefs)
        {
            var dependencies = new EntityAssociations(parent);
            var templateDependencies = ParseTemplateForDependantParametersAndSettings(rdlTemplate, availableEntities);
            if (templateDependencies != null)
            {
                dependencies.AddAssociationRange(templateDependencies);
            }

            var templateDoc = new XmlDocument();
            templateDoc.LoadXml(rdlTemplate);
            var entityLists = FindEntityIdsInTemplate(parent, templateDoc);
            if( entityLists != null)
            {
                // Live mode resolves each id through the manager registered under the type's name.
                // When the manager does not implement IRootEntityManagerBC, it falls back to a
                // direct transaction manager read.
                var transactionManager = TransactionManager.DefaultInstance;
                foreach (Type type in entityLists.Keys)
                {
                    IRootEntityManagerBC manager = ManagerBCMapper.Instance.GetManagerBC(type.Name) as IRootEntityManagerBC;
                    foreach (var entityId in entityLists[type])
                    {
                        if (availableEntities == null)
                        {
                            // Handle system entities, enviro blocks
                            var entity = (manager == null)
                                                ? transactionManager.Get(type, entityId) as IDataMoverIntegration
                                                : manager.Get(entityId) as IDataMoverIntegration;
                            // An id that resolves to nothing adds no association.
                            if (entity != null)
                            {
                                dependencies.AddAssociation(entity);
                            }
                        }
                        else
                        {
                            // Handle exportable entities.
                            IDataMoverIntegration integrator;
                            // Export mode only links entities that exist in the transfer set. Ids
                            // outside it are ignored.
                            if (availableEntities.TryFindTransferEntity(entityId, type, out integrator))
                            {
                                dependencies.AddAssociation(integrator);
                            }
                        }
                    }
                }
            }

            var foundStyles = FindStylesInTemplate(templateDoc);
            if (foundStyles != null)
            {
                // The set removes duplicate names. Empty style values are never recorded.
                var foundStyleNames = new HashSet<string>();
                foreach (var node in foundStyles)
                {
                    var styleName = node.InnerText;
                    if ( !String.IsNullOrEmpty(styleName) && !foundStyleNames.Contains(styleName) )
                    {
                        foundStyleNames.Add(styleName);
                    }
                }

                if ( availableEntities != null )
                {
                    // In export mode each style name is matched to a StyleInstance transfer entity
                    // by name. Names with no match still remain in StyleNames.
                    foreach ( var styleName in foundStyleNames )
                    {
                        if (availableEntities.TryFindTransferEntityByName(styleName, typeof(StyleInstance),
                                                                          out IDataMoverIntegration style))
                        {
                            dependencies.AddAssociation(style);
                        }
                    }
                }
                else
                {
                    dependencies.StyleNames = foundStyleNames;
                }
                // Style names are stored whether or not a transfer set was given, so
                // InsertPackageDependancies can register them by name later.
                dependencies.StyleNames = foundStyleNames;
            }

            // Diagram styles, viewports and custom report item types are collected only when no
            // transfer set is given, that is, in live mode.
            if ( availableEntities == null )
            {
                // Common Dependencies
                // Viewport / Diagram Styles
                foreach (string idExpression in FindCriParameterValues(templateDoc, FrameImageDiagramStyleCriTypes, DiagramStylePropName))
                {
                    // Only literal ids count. An expression such as =Parameters!Style.Value fails
                    // Guid parsing and is skipped, while a value of = followed by a Guid yields
                    // that Guid.
                    if (TryGetConstantIdFromRdlExpression(idExpression, out Guid styleId))
                    {
                        dependencies.AddAssociation(new DataMoverDiagramStyle(styleId));
                    }
                }

                foreach (string idExpression in FindCriParameterValues(templateDoc, FrameImageViewportCriTypes, ViewportPropName))
                {
                    if (TryGetConstantIdFromRdlExpression(idExpression, out Guid styleId))
                    {
                        dependencies.AddAssociation(new DataMoverViewportDefinition(styleId));
                    }
                }

                foreach (string idExpression in FindCriParameterValues(templateDoc, MemberImageDiagramStyleCriTypes, MemberSettingsPropName))
                {
                    if (TryGetConstantIdFromRdlExpression(idExpression, out Guid styleId))
                    {
                        dependencies.AddAssociation(new DataMoverMemberDiagramStyle(styleId));
                    }
                }

                // Collects each distinct Type value found under CustomReportItem elements, then
                // wraps it in a definition that carries only the type name so it can travel as a
                // dependency.
                if (includeCriDefs)
                {
                    var criTypes = new HashSet<string>();
                    foreach (XmlNode node in templateDoc.GetElementsByTagName(CustomReportItemXmlTag))
                    {
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            if (child.LocalName == CustomReportItemTypeXmlTag)
                            {
                                var cri = child.InnerText;
                                criTypes.Add(cri);
                            }
                        }
                    }

                    foreach (var criType in criTypes)
                    {
                        var criDef = new CriDefinition(criType, null, null, 0, false);
                        var criEntry = new CustomReportItemEntry(criDef);
                        dependencies.AddAssociation(criEntry);
                    }
                }
            }

            return dependencies;
        }

        /// <summary>
        /// Returns false with Guid.Empty for null, empty or blank input. Otherwise it strips one
        /// leading equals sign, which turns a constant RDL expression back into plain text, and
        /// tries to parse the rest as a Guid.
        /// </summary>
        private static bool TryGetConstantIdFromRdlExpression(string idExpression, out Guid styleId)
        {
            if (string.IsNullOrWhiteSpace(idExpression))
            {
                styleId = Guid.Empty;
                return false;
            }
            if (idExpression.StartsWith("=")) idExpression = idExpression.Substring(1);
            return Guid.TryParse(idExpression, out styleId);
        }

        /// <summary>
        /// Returns the distinct values of the named property across custom report items of the
        /// given types. An item matches if any descendant Type element holds one of those types.
        /// Within a matching item, the first CustomProperty with that name and a non-empty Value is
        /// taken, and the rest of that item is skipped. A null document yields an empty array.
        /// </summary>
        private static IList<string> FindCriParameterValues(XmlDocument rdlDocument, ICollection<string> criTypes, string propertyName)
        {
            var foundValues = new HashSet<string>();

            #region Find the frame image diagram style custom reports items.

            if (rdlDocument != null)
            {
                foreach (var node in rdlDocument.GetElementsByTagName(CustomReportItemXmlTag))
                {
                    if (node is XmlElement cri)
                    {
                        var isMatch = false;
                        // GetElementsByTagName searches every descendant, not just direct
                        // children, so any nested Type element can make the item match.
                        foreach (XmlNode child in cri.GetElementsByTagName(CustomReportItemTypeXmlTag))
                        {
                            if (criTypes.Contains(child.InnerText))
                            {
                                isMatch = true;
                                break;
                            }
                        }

                        if (isMatch)
                        {
                            foreach (var prop in cri.GetElementsByTagName(CustomPropXmlTag))
                            {
                                var customPropertyElement = (XmlElement) (XmlNode) prop;
                                string manifestValue = null;
                                string name = null;
                                foreach (XmlNode child in customPropertyElement.ChildNodes)
                                {
                                    if (child.LocalName == CustomPropertyNameXmlTag)
                                    {
                                        name = child.InnerText;
                                    }
                                    else if (child.LocalName == CustomPropertyValueXmlTag)
                                    {
                                        manifestValue = child.InnerText;
                                    }
                                }
                                // A property with an empty or missing Value is passed over, and
                                // the search goes on to the next CustomProperty of the same item.
                                if (name == propertyName && !String.IsNullOrEmpty(manifestValue))
                                {
                                    foundValues.Add(manifestValue);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            #endregion

            return foundValues.ToArray();
        }

        /// <summary>
        /// Returns the Value elements of every LormeNixStyle custom property, not their text, so
        /// UpdateTemplateReferences can rename styles in place in the DOM. Name and Value may
        /// appear in either order: if Name comes first, the loop continues until Value is seen and
        /// then breaks. Returns null only for a null document.
        /// </summary>
        private static IList<XmlElement> FindStylesInTemplate(XmlDocument rdlDocument)
        {
            if (rdlDocument != null)
            {
                var foundStyles = new List<XmlElement>();
                foreach (XmlNode node in rdlDocument.GetElementsByTagName(CustomPropXmlTag))
                {
                    var isStyleSetting = false;
                    XmlElement styleValueElement = null;
                    foreach (var child in node.ChildNodes)
                    {
                        if (child is XmlElement element )
                        {
                            if (element.LocalName == CustomPropertyNameXmlTag)
                            {
                                if (element.InnerText != LormeNixStylePropName)
                                {
                                    // A Name child with another property name leaves
                                    // isStyleSetting false, so this property's Value is never
                                    // collected.
                                    continue;
                                }
                                isStyleSetting = true;
                                if (styleValueElement == null)
                                {
                                    continue;
                                }
                            }
                            else if (element.LocalName == CustomPropertyValueXmlTag)
                            {
                                styleValueElement = element;
                                if (isStyleSetting)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (isStyleSetting && styleValueElement != null)
                    {
                        foundStyles.Add(styleValueElement);
                    }
                }

                return foundStyles;
            }
            return null;
        }

        /// <summary>
        /// Rewrites references in a template after transfer mapping. Ids, style names, parameter
        /// names and setting names are all read from the original template first. Styles are then
        /// renamed in the DOM and the document is serialised again; because a non-null document
        /// always yields a style list, this serialisation always happens. Ids and names are then
        /// swapped by plain text replacement on that output. A null mapping or blank template is
        /// returned unchanged.
        /// </summary>
        public static string UpdateTemplateReferences(IDataMoverIntegration parent, string template, DataTransferEntityMapping entityMapping, bool omitXmlDeclaration)
        {
            string updatedTemplate = template;
            if (entityMapping != null && !String.IsNullOrWhiteSpace(template))
            {
                var templateDoc = new XmlDocument();
                templateDoc.LoadXml(template);
                var parameterNameList = FindSharedParameterNamesInTemplate(template);
                var settingNameList = FindSharedSettingNamesInTemplate(template);
                var foundStyles = FindStylesInTemplate(templateDoc);
                var entityLists = FindEntityIdsInTemplate(parent, templateDoc);
                if (foundStyles != null)
                {
                    foreach (var node in foundStyles)
                    {
                        var styleName = node.InnerText;
                        IDataMoverIntegration mappedStyle;
                        // Every node whose style name has a mapping is renamed.
                        if (entityMapping.TryFindAssociatedEntity(styleName, typeof(StyleInstance), out mappedStyle))
                        {
                            // The Value element's text becomes the mapped style's display name, so
                            // the template then refers to the style by its name on the target
                            // side.
                            node.InnerText = mappedStyle.EntityDisplayName;
                        }
                    }

                    var builder = new StringBuilder();
                    var xmlSettings = new XmlWriterSettings();
                    // Callers that store the template as a field, such as UpdateReferences, pass
                    // true so the XML declaration is not written.
                    if (omitXmlDeclaration) xmlSettings.OmitXmlDeclaration = true;
                    using (var writer = XmlWriter.Create(builder, xmlSettings))
                    {
                        // WriteContentTo writes the document's children, not a wrapper node, so
                        // the output keeps the same root element.
                        templateDoc.WriteContentTo(writer);
                    }
                    updatedTemplate = builder.ToString();
                }

                if ( entityLists != null )
                {
                    foreach (Type type in entityLists.Keys)
                    {
                        foreach (var entityGuid in entityLists[type])
                        {
                            if (entityMapping.TryFindAssociatedEntity(entityGuid, out IDataMoverIntegration mappedEntity))
                            {
                                string updatedId = mappedEntity?.EntityId.ToString() ?? string.Empty;
                                if (entityGuid != mappedEntity.EntityId)
                                {
                                    // Guid.ToString gives the lowercase hyphenated form, and
                                    // String.Replace swaps every occurrence of that exact text
                                    // anywhere in the template. Ids that map to themselves are
                                    // left alone.
                                    updatedTemplate = updatedTemplate.Replace(entityGuid.ToString(), updatedId);
                                }
                            }
                        }
                    }
                }

                if ( parameterNameList != null )
                {
                    foreach ( var name in parameterNameList )
                    {
                        if ( entityMapping.TryFindAssociatedEntity( name, typeof(ReportParameterDefinition), out IDataMoverIntegration mappedEntity) )
                        {
                            var expressionStart = "Parameters!";
                            // Example: if parameter Region maps to a definition named Area, every
                            // Parameters!Region in the text becomes Parameters!Area.
                            updatedTemplate = updatedTemplate.Replace(expressionStart + name, expressionStart + mappedEntity.EntityDisplayName);
                        }
                    }
                }

                if (settingNameList != null)
                {
                    foreach (var name in settingNameList)
                    {
                        if (entityMapping.TryFindAssociatedEntity(name, typeof(ReportSettingDefinition), out IDataMoverIntegration mappedEntity))
                        {
                            var expressionStart = "SharedSettings!";
                            // Shared settings are renamed the same way as parameters, using the
                            // SharedSettings! prefix and the mapped setting definition's display
                            // name.
                            updatedTemplate = updatedTemplate.Replace(expressionStart + name, expressionStart + mappedEntity.EntityDisplayName);
                        }
                    }
                }
            }
            return updatedTemplate;
        }
        #endregion

        #region Publishing

        /// <summary>
        /// Ignores both inputs, sets an empty reason and returns true every time.
        /// </summary>
        public static bool CheckContextForPublishing(ArchiveContext archiveContext, bool forAzure, out string reason)
        {
            reason = string.Empty;

            return true;
        }

        /// <summary>
        /// Builds two XML strings with separate package writers. The first is the definition
        /// package: template, subreports, images, styles, custom report item types, common
        /// settings, translations, parameters, caller settings, units and languages. The second
        /// holds UI requirements. settingsWriter is invoked once for each package. On any
        /// exception, both outputs carry the same error message and the method returns false.
        /// </summary>
        public static bool TryCreatePublishXmlStrings(ReportDefinition report, ArchiveContext archiveContext, 
            List<ReportParameter> requiredParameters, Action<PackageWriter> settingsWriter, bool forAzure, out string xmlString, out string xmlUiString)
        {
            try
            {
                using (var writer = PackageWriter.CreatePackageWriter())
                {
                    using (writer.CreateDefinitionWriter(report.Id, report.Name, report.Description, report.Template, UnitsManager.AreCurrentInternalUnitsImperial))
                    {
                        AddSubreportsToPublishXml(report, archiveContext, writer);
                        AddImagesToPublishXml(archiveContext, writer);
                        AddStylesToPublishXml(archiveContext, writer);
                        AddCustomReportItemsToPublishXml(archiveContext, writer);
                        AddCommonCriSettingsToPublishXml(archiveContext, writer);
                        AddTranslationsToPublishXml(archiveContext, writer);
                        AddRequiredParametersToPublishXml(requiredParameters, writer);
                        settingsWriter(writer);
                        // The definition package lists every active unit set, including the
                        // default one.
                        AddAvailableUnitsToPublishXml(archiveContext, writer, false);
                        AddAvailableLanguagesToPublishXml(archiveContext, writer);
                    }

                    xmlString = writer.GetResult();
                }

                using (var writer = PackageWriter.CreatePackageWriter())
                {
                    // The thumbnail is null when the report has no shared image.
                    using (writer.CreateUiRequirementsWriter(report.Id, report.Name, report.Description, report.SharedImage?.ThumbnailBytes))
                    {
                        AddRequiredDataContextToPublishXml(report, writer);
                        // Unit sets appear in the UI requirements only when the report uses units,
                        // and here the default set is left out.
                        if (report.UsesUnits.GetValueOrDefault(false))
                        {
                            AddAvailableUnitsToPublishXml(archiveContext, writer, true);
                        }
                        if (report.UsesLocalization.GetValueOrDefault(false))
                        {
                            AddAvailableLanguagesToPublishXml(archiveContext, writer);
                        }

                        // The UI package writes a parameter section only when parameters exist,
                        // while the definition package always writes one, even if it is empty.
                        if (requiredParameters.Any())
                        {
                            AddRequiredParametersToPublishXml(requiredParameters, writer);
                        }
                        settingsWriter(writer);
                    }

                    xmlUiString = writer.GetResult();
                }

                return true;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                xmlString = ErrorMessageHelper.BuildCompleteExceptionMessage(ex, false);
                xmlUiString = xmlString;
            }
            return false;
        }

        /// <summary>
        /// The context holds the main report together with its subreports, so a count above one
        /// means at least one subreport. The main report is recognised by id and left out.
        /// </summary>
        private static void AddSubreportsToPublishXml(ReportDefinition report, ArchiveContext archiveContext, PackageWriter writer)
        {
            if (archiveContext.ReportDefinitions.Count > 1)
            {
                using (var subreportsWriter = writer.CreateWriter<PackageWriter.SubreportsWriter>())
                {
                    foreach (var definition in archiveContext.ReportDefinitions)
                    {
                        if (definition.Id != report.Id)
                        {
                            subreportsWriter.AddSubreport(definition.Id, definition.Name, definition.Description, definition.Template);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Image bytes may not be loaded yet, so they are fetched on demand before being written.
        /// </summary>
        private static void AddImagesToPublishXml(ArchiveContext archiveContext, PackageWriter writer)
        {
            if (archiveContext.HasSharedImages)
            {
                using (var imagesWriter = writer.CreateWriter<PackageWriter.ImagesWriter>())
                {
                    foreach (SharedImage image in archiveContext.SharedImages)
                    {
                        if (image.ImageBytes == null)
                        {
                            SharedImageManagerBC.LoadImageBytes(image);
                        }
                        imagesWriter.AddImage(image.Id, image.Name, image.ImageBytes);
                    }
                }
            }
        }

        private static void AddStylesToPublishXml(ArchiveContext archiveContext, PackageWriter writer)
        {
            if (archiveContext.HasStyles)
            {
                using (var stylesWriter = writer.CreateWriter<PackageWriter.StylesWriter>())
                {
                    foreach (var reportStyle in archiveContext.ReportStyles)
                    {
                        stylesWriter.AddStyle(reportStyle.Name, reportStyle.StyleXml);
                    }
                }
            }
        }

        /// <summary>
        /// Writes every custom report item definition known to the CRI manager, in its sorted
        /// order, regardless of which ones the context references.
        /// </summary>
        private static void AddCustomReportItemsToPublishXml(ArchiveContext archiveContext, PackageWriter writer)
        {
            var criDefs = EntityCustomReportItemHelper.CriManager.SortedCriDefinitions;
            if (criDefs.Any())
            {
                using (var criWriter = writer.CreateWriter<PackageWriter.CriTypesWriter>())
                {
                    foreach (var criDef in criDefs)
                    {
                        criWriter.AddCri(criDef.CriType, criDef.CriFileName, criDef.CriClassName, criDef.CriType);
                    }
                }
            }
        }

        /// <summary>
        /// Frame and member settings are encoded only when the context references any frame or
        /// member diagram style. The section is skipped when neither is present. Each written half
        /// lists all available styles and then the ids the report actually uses.
        /// </summary>
        private static void AddCommonCriSettingsToPublishXml(ArchiveContext archiveContext, PackageWriter writer)
        {
            var frameImageSettings = archiveContext.DiagramStyleIds.Any() ? FrameImageSettingsHelper.EncodeFrameSettingsAsXmlString(FrameImageSettingsManager.FrameImageSettings) : null;
            var memberImageSettings = archiveContext.MemberDiagramStyleIds.Any() ? FrameImageSettingsHelper.EncodeMemberSettingsAsXmlString(FrameImageSettingsManager.MemberImageSettings) : null;

            if (!string.IsNullOrEmpty(frameImageSettings) || !string.IsNullOrEmpty(memberImageSettings))
            {
                using (var commonCriWriter = writer.CreateWriter<PackageWriter.CommonCriSettingsWriter>())
                {
                    if (archiveContext.DiagramStyleIds.Any())
                    {
                        commonCriWriter.AddFrameImageSettings(frameImageSettings);
                        foreach (var diagramStyle in FrameImageSettingsManager.FrameImageSettings.DiagramStyles)
                        {
                            commonCriWriter.AddAvailableDiagramStyle(diagramStyle.Id, diagramStyle.DisplayName, diagramStyle.Description);
                        }
                        foreach (var id in archiveContext.DiagramStyleIds)
                        {
                            commonCriWriter.AddReferencedDiagramStyle(id);
                        }
                    }

                    if (archiveContext.MemberDiagramStyleIds.Any())
                    {
                        commonCriWriter.AddMemberImageSettings(memberImageSettings);
                        foreach (RawDataAccess.MemberImage.MemberDiagramStyleObject diagramStyle in FrameImageSettingsManager.MemberImageSettings.DiagramStyles)
                        {
                            commonCriWriter.AddAvailableMemberDiagramStyle(diagramStyle.Id, diagramStyle.DisplayName, diagramStyle.Description);
                        }
                        foreach (var id in archiveContext.MemberDiagramStyleIds)
                        {
                            commonCriWriter.AddReferencedMemberDiagramStyle(id);
                        }
                    }
                }
            }
        }

        private static void AddTranslationsToPublishXml(ArchiveContext archiveContext, PackageWriter writer)
        {
            if (archiveContext.ReportTranslations.Any())
            {
                using (var translationWriter = writer.CreateWriter<PackageWriter.TranslationsWriter>())
                {
                    foreach (var translation in archiveContext.ReportTranslations)
                    {
                        // A translation belonging to a block is keyed by the block id. Otherwise
                        // it is keyed by the report id.
                        var objectId = translation.ReportBlockId.HasValue ? translation.ReportBlockId.Value : translation.ReportDefinitionId.Value;
                        translationWriter.AddTranslation(objectId, translation.Locale, translation.Translations);
                    }
                }
            }
        }

        private static void AddRequiredDataContextToPublishXml(ReportDefinition report, PackageWriter writer)
        {
            using (var dataContextWriter = writer.CreateWriter<PackageWriter.RequiredDataContextWriter>())
            {
                dataContextWriter.AddRequirements(report.MultiContext, report.PrimaryRequiredDataContextType, report.SecondaryRequiredDataContextType);
            }
        }

        private static void AddRequiredParametersToPublishXml(List<ReportParameter> requiredParameters, PackageWriter writer)
        {
            using (var paramWriter = writer.CreateWriter<PackageWriter.ParameterRequirementsWriter>())
            {
                foreach (var param in requiredParameters)
                {
                    paramWriter.AddParameter(param);
                }
            }
        }

        /// <summary>
        /// Lists unit sets sorted by display name. Inactive sets and the inherit set are always
        /// skipped; the default set is skipped only when excludeDefault is true.
        /// </summary>
        private static void AddAvailableUnitsToPublishXml(ArchiveContext archiveContext, PackageWriter writer, bool excludeDefault)
        {
            var unitsSets = new List<ReportingUnitSet>(ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>().GetReportingUnitSets());
            unitsSets.Sort((x, y) => x.DisplayName.CompareTo(y.DisplayName));

            using (var unitsWriter = writer.CreateWriter<PackageWriter.AvailableUnitsWriter>())
            {
                foreach (ReportingUnitSet reportingUnitSet in unitsSets)
                {
                    if (reportingUnitSet.IsActive && reportingUnitSet.Id != ReportEngine.Constants.UnitsConstants.InheritId)
                    {
                        if ( !excludeDefault || reportingUnitSet.Id != ReportEngine.Constants.UnitsConstants.DefaultId )
                        {
                            unitsWriter.AddUnitsSet(reportingUnitSet.Id, reportingUnitSet.DisplayName, 
                                                    reportingUnitSet.DisplayNameKey, reportingUnitSet.Description);
                        }
                    }
                }
            }
        }

        private static void AddAvailableLanguagesToPublishXml(ArchiveContext archiveContext, PackageWriter writer)
        {
            // The section is left out when the context holds no languages. Otherwise languages are
            // written sorted by display name.
            if (archiveContext.ReportingLanguages.Any())
            {
                var languages = new List<ReportingLanguage>(archiveContext.ReportingLanguages);
                languages.Sort((x, y) => x.DisplayName.CompareTo(y.DisplayName));

                using (var langWriter = writer.CreateWriter<PackageWriter.AvailableLanguagesWriter>())
                {
                    foreach (var language in languages)
                    {
                        langWriter.AddLanguage(language.Id, language.DisplayName, language.Description, language.Locale);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty list, never null, when the translation manager finds nothing.
        /// </summary>
        private static ICollection<IDataMoverIntegration> FindReportDependantTranslations(ReportDefinition report)
        {
            var entities = new List<IDataMoverIntegration>();
            var translations = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>().GetByReportDefinition(report);
            if (translations != null)
            {
                entities.AddRange(translations);
            }
            return entities;
        }
        #endregion

        /// <summary>
        /// Applies the same child scan as ParseNodeForSharedImage, then resolves a found id through
        /// the shared image manager. Returns null when the node is not a shared-image reference.
        /// </summary>
        static SharedImage SharedImageFromRdlNode(XmlNode node)
        {
            bool foundShared = false;
            bool foundGuid = false;
            var guid = Guid.Empty;

            // Read throught the Image or BackgroundImage node's children. If we find a Source subnode with
            // "Shared" contents, we know we're handling the right thing...
            // Similarly, if we find a subnode containing a Guid...
            for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
            {
                if (child.Name == "Source")
                {
                    foundShared = (child.InnerText == "Shared");
                    if (foundShared && !foundGuid)
                    {
                        continue;
                    }
                    break;
                }
                if (child.Name == CustomPropertyValueXmlTag)
                {
                    try
                    {
                        guid = new Guid(child.InnerText);
                        foundGuid = true;
                    }
                    catch (Exception)
                    {
                        foundGuid = false;
                        break;
                    }
                    if (foundShared)
                    {
                        break;
                    }
                }
            }

            if (foundShared && foundGuid)
            {
                return ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>().Get(guid);
            }
            return null;
        }

        /// <summary>
        /// Reads an Image or BackgroundImage node. It returns the id only when a Source child reads
        /// Shared and a Value child holds a Guid. If Source comes first, the scan continues to
        /// Value; a Source seen after Value ends the scan either way. A Source with other text,
        /// such as Embedded, or a Value that is not a Guid, yields Guid.Empty. Names are compared
        /// using the qualified Name.
        /// </summary>
        static Guid ParseNodeForSharedImage(XmlNode node)
        {
            bool foundShared = false;
            bool foundGuid = false;
            var guid = Guid.Empty;

            // Read throught the Image or BackgroundImage node's children. If we find a Source subnode with
            // "Shared" contents, we know we're handling the right thing...
            // Similarly, if we find a subnode containing a Guid...
            for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
            {
                if (child.Name == "Source")
                {
                    foundShared = (child.InnerText == "Shared");
                    if (foundShared && !foundGuid)
                    {
                        continue;
                    }
                    break;
                }
                if (child.Name == CustomPropertyValueXmlTag)
                {
                    try
                    {
                        // The Guid constructor throws on bad text. The catch turns that into a
                        // not-found result instead of an error.
                        guid = new Guid(child.InnerText);
                        foundGuid = true;
                    }
                    catch (Exception)
                    {
                        foundGuid = false;
                        break;
                    }
                    if (foundShared)
                    {
                        break;
                    }
                }
            }

            return foundShared && foundGuid ? guid : Guid.Empty;
        }


        /// <summary>
        /// Registers each style name with the context under the parent entity.
        /// </summary>
        static void FindDependantStyles(BaseEntity parent, ICollection<string> styleNames, ArchiveContext context)
        {
            foreach (var styleEntry in styleNames)
            {
                context.AddReportStyle(parent, styleEntry);
            }
        }

        /// <summary>
        /// For each node, takes the text of its first direct child with the given local name.
        /// Returns the distinct texts, or an empty set for a null or empty list.
        /// </summary>
        static HashSet<string> FindChildValues(XmlNodeList nodes, string childName)
        {
            var foundItems = new HashSet<string>();
            if (nodes != null && (nodes.Count > 0))
            {
                foreach (XmlNode node in nodes)
                {
                    if (node.HasChildNodes)
                    {
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            if (child.LocalName == childName)
                            {
                                foundItems.Add(child.InnerText);
                                break;
                            }
                        }
                    }
                }
            }
            return foundItems;
        }

        /// <summary>
        /// Collects the ControllingSettingName values from ReportSettingDefinition and
        /// ReportParameter elements and merges them into one set.
        /// </summary>
        static HashSet<string> FindControllingSettingNamesInTemplate(string rdlTemplate)
        {
            var controllingSettingNames = new HashSet<string>();

            var rdlDocument = new XmlDocument();
            rdlDocument.LoadXml(rdlTemplate);
            controllingSettingNames = FindChildValues(rdlDocument.GetElementsByTagName("ReportSettingDefinition"), "ControllingSettingName");
            foreach (var name in FindChildValues(rdlDocument.GetElementsByTagName("ReportParameter"), "ControllingSettingName"))
            {
                controllingSettingNames.Add(name);
            }

            // Remove "None", if present. We don't want this registered as a dependency controlling setting.
            var notSetSettingName = ReportingResourceHelper.GetResourceString("ReportSettings_NoControllingSetting");
            // The label is read from resources in the current culture, so only a label that
            // matches that culture's text is removed.
            controllingSettingNames.Remove(notSetSettingName);

            return controllingSettingNames;
        }

        /// <summary>
        /// Maps each ReportSettingDefinition's Name attribute to its ValueType attribute. A missing
        /// or unparsable type becomes Undefined. Dictionary.Add throws if two definitions share a
        /// name.
        /// </summary>
        static Dictionary<string, SettingValueType> FindReportSettingDefinitionNamesAndTypesInTemplate(string rdlTemplate)
        {
            var settingNames = new Dictionary<string, SettingValueType>();
            var rdlDocument = new XmlDocument();
            rdlDocument.LoadXml(rdlTemplate);
            var settingNodes = rdlDocument.GetElementsByTagName("ReportSettingDefinition");
            if (settingNodes != null && (settingNodes.Count > 0))
            {
                foreach (XmlNode node in settingNodes)
                {
                    if (node.Attributes != null)
                    {
                        var nameAttribute = node.Attributes[CustomPropertyNameXmlTag];
                        var typeAttribute = node.Attributes["ValueType"];
                        if (typeAttribute == null || !Enum.TryParse<SettingValueType>(typeAttribute.Value, out var type))
                        {
                            type = SettingValueType.Undefined;
                        }
                        settingNames.Add(nameAttribute.Value, type);
                    }
                }
            }

            return settingNames;
        }

        /// <summary>
        /// Returns parameter names referenced through Parameters! expressions, minus names declared
        /// by ReportParameter elements in the same template. What is left are parameters that must
        /// come from shared definitions.
        /// </summary>
        static HashSet<string> FindSharedParameterNamesInTemplate(string rdlTemplate)
        {
            var parameterNames = FindExpressionRefNamesInTemplate(rdlTemplate, "Parameters");
            // We should not include any parameter name defined within this RDL itself.
            var rdlDocument = new XmlDocument();
            rdlDocument.LoadXml(rdlTemplate);
            var parameterNodes = rdlDocument.GetElementsByTagName("ReportParameter");
            if (parameterNodes != null)
            {
                foreach (XmlNode node in parameterNodes)
                {
                    if (node.Attributes != null)
                    {
                        var nameAttribute = node.Attributes[CustomPropertyNameXmlTag];
                        if (nameAttribute != null)
                        {
                            parameterNames.Remove(nameAttribute.Value);
                        }
                    }
                }
            }
            return parameterNames;
        }

        static HashSet<string> FindSharedSettingNamesInTemplate(string rdlTemplate)
        {
            return FindExpressionRefNamesInTemplate(rdlTemplate, "SharedSettings");
        }

        /// <summary>
        /// Finds references such as Parameters!Region in the raw template text; the \w+ group stops
        /// at the first non-word character. Example: =Parameters!Region.Value matches
        /// Parameters!Region, and removing the prefix gives Region.
        /// </summary>
        static HashSet<string> FindExpressionRefNamesInTemplate(string rdlTemplate, string collectionName)
        {
            string variablePattern = "((" + collectionName + "!)(\\w+))"; // An escaped parameter collection item name, containing only word characters (including underscore).
            string refSectionPattern = collectionName + "!";

            var names = new HashSet<string>();
            var regEx = new Regex(variablePattern);
            foreach (Match match in regEx.Matches(rdlTemplate))
            {
                string objectName = match.Value.Substring(refSectionPattern.Length);
                if (!names.Contains(objectName))
                {
                    names.Add(objectName);
                }
            }
            return names;
        }

        /// <summary>
        /// Works out which shared parameter and setting definitions a template uses. A controlling
        /// setting name counts as a shared setting unless the template itself declares a
        /// Setting-typed definition with that name. Definitions come from the transfer set when
        /// exporting, or from the cached parameter definitions otherwise. Returns null when no
        /// names are referenced. Names with no definition are skipped.
        /// </summary>
        static IList<IDataMoverIntegration> ParseTemplateForDependantParametersAndSettings(string rdlTemplate, DataTransferEntities availableEntities)
        {
            // Check if we have any used parameter and setting definitions in the RDL.
            var usedParameterNames = FindSharedParameterNamesInTemplate(rdlTemplate);
            var usedSettingNames = FindSharedSettingNamesInTemplate(rdlTemplate);

            // Check if we have any controlling settings in the RDL that aren't setting type
            // Check the RDL for dependent parameters and find their associated Setting definitions.
            var usedControllingSettingNames = FindControllingSettingNamesInTemplate(rdlTemplate);
            var settingDefinitions = FindReportSettingDefinitionNamesAndTypesInTemplate(rdlTemplate);

            foreach (var settingName in usedControllingSettingNames)
            {
                // Example: a parameter controlled by Region, with no local ReportSettingDefinition
                // named Region of type Setting, adds Region to the shared settings to resolve.
                if (!settingDefinitions.TryGetValue(settingName, out SettingValueType type) || type != SettingValueType.Setting)
                    usedSettingNames.Add(settingName);
            }

            if ((usedParameterNames.Count > 0) || (usedSettingNames.Count > 0))
            {
                var parameterDefinitions = new Dictionary<string, ReportParameterDefinition>();
                var settingDefinitionsDictionary = new Dictionary<string, ReportParameterDefinition>();

                if (availableEntities != null)
                {
                    // We are exporting. Use the available entities available..
                    List<ReportParameterDefinition> transferParameterDefs;
                    List<IDataMoverIntegration> transferSettingDefs;
                    if (availableEntities.TryFindTransferEntities( out transferParameterDefs))
                    {
                        foreach (var param in transferParameterDefs)
                        {
                            parameterDefinitions.Add( param.Name, param );
                        }
                    }
                    if (availableEntities.TryFindSettingDefinitionEntities( out transferSettingDefs))
                    {
                        foreach (ReportParameterDefinition param in transferSettingDefs)
                        {
                            settingDefinitionsDictionary.Add( param.Name, param );
                        }
                    }
                }
                else
                {
                    // We are publishing. We only care about "live" things (ie. from cache)..
                    var parameterDefinitionManager = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
                    var allParameters = parameterDefinitionManager.GetAllCached();
                    foreach (var param in allParameters)
                    {
                        // The cached list mixes both kinds, and IsParameterDefinition is what
                        // splits them. Dictionary.Add throws if two definitions of the same kind
                        // share a name.
                        if (param.IsParameterDefinition)
                        {
                            parameterDefinitions.Add( param.Name, param );
                        }
                        else
                        {
                            settingDefinitionsDictionary.Add( param.Name, param );
                        }
                    }
                }
                
                var dependentEntities = new List<IDataMoverIntegration>();

                // Setup any dependencies.
                foreach (string paramName in usedParameterNames)
                {
                    if (parameterDefinitions.TryGetValue(paramName, out ReportParameterDefinition paramDef))
                    {
                        dependentEntities.Add(paramDef);
                    }
                }
                foreach (string settingName in usedSettingNames)
                {
                    if (settingDefinitionsDictionary.TryGetValue(settingName, out ReportParameterDefinition settingDef))
                    {
                        dependentEntities.Add(settingDef);
                    }
                }
                return dependentEntities;
            }
            return null;
        }
        #region IDataManager implementation
        /// <summary>
        /// This method gets a Report Definition record for the supplied name.
        /// </summary>
        /// <param name="reportName">The unique name.</param>
        /// <returns>The Report Definition with the supplied name.  If no name is found, returns null.</returns>
        public ReportDefinition GetByName(string reportName)
        {
            // Get all records from cache or db.
            Guid id = Guid.Empty;
            // Walks every report id without a parent and returns the first report whose Name
            // matches exactly, or null.
            bool isNested = false;
            foreach (Guid reportDefinitionId in GetIdsByParent(null, id, isNested))
            {
                if (Get(reportDefinitionId).Name == reportName)
                {
                    return Get(reportDefinitionId);
                }
            }
            return null;

        }

        /// <summary>
        /// This method gets a Report Definition record for the supplied translated name.
        /// A report whose translated name matches is preferred over a report whose untranslated name matches.
        /// </summary>
        /// <param name="translatedName">The unique name.</param>
        /// <returns>The Report Definition with the supplied name.  If no name is found, returns null.</returns>
        public ReportDefinition GetByTranslatedName(string translatedName)
        {
            if (string.IsNullOrWhiteSpace(translatedName))
            {
                return null;
            }
            ReportDefinition candidateEntity = null;
            // An exact match on the localised UiName returns at once. The first exact match on the
            // plain Name is kept as a fallback and returned only if no UiName matches. A blank
            // name returns null straight away.
            foreach (var report in GetAllItems())
            {
                if (report is ReportDefinition entity)
                {
                    var uiName = entity.UiName;
                    if (uiName == translatedName)
                    {
                        return entity;
                    }
                    if (candidateEntity == null && entity.Name == translatedName)
                    {
                        candidateEntity = entity;
                    }
                }
            }
            return candidateEntity;
        }

        /// <summary>
        /// Gets all the items of the specified type in the database
        /// </summary>
        /// <remarks>
        /// Item Sequences will be returned in the order specified by the type's Sql.SortOrderString
        /// </remarks>
        /// <returns>The list of all Entities of the specified type in the database</returns>
        public IList GetAllItems()
        {
            // Reads all items with no parent filter.
            return GetAllItems( null, Guid.Empty );
        }

        /// <summary>
        /// A report not yet in the cache is diffed against null, which yields insert changes. A
        /// cached one is diffed against its cached state. Returns an empty list, not null, for a
        /// null report or a clean save.
        /// </summary>
        public ICollection<BrokenRule> Save(ReportDefinition report, bool isSecured)
        {
            ICollection<BrokenRule> brokenRules = null;
            if (report != null)
            {
                ChangedEntity[] changes;
                if (Get(report.Id) == null)
                {
                    changes = ManagerBCHelper.GetChanges(null, report, Cache);
                }
                else
                {
                    changes = GetChanges(report);
                }

                brokenRules = UpdateChangesAndSecuredState(changes, report.Id, isSecured);
            }

            return brokenRules ?? (brokenRules = new List<BrokenRule>());
        }

        /// <summary>
        /// Saves the report changes together with the permission changes for its secured state in
        /// one update. The cache and the security table are updated only when the result is an
        /// empty, non-null list of broken rules.
        /// </summary>
        public ICollection<BrokenRule> UpdateChangesAndSecuredState(ChangedEntity[] changes, Guid reportId, bool isSecured)
        {
            var changesToSave = SecurityAPI.Instance.GetDynamicPermissionPriviledgeChangesToSave(reportId,
                                                                                                  typeof(ReportDefinition).
                                                                                                      Name, isSecured);
            var changesToSaveList = changesToSave.ToList();

            var brokenRules = UpdateChangesInternal(changes, typeof(UserPermissionPrivilege).Name,
                                                    UserPermissionPrivilegeBC.CustomFunction.SaveUserPermissionPrivileges, changesToSaveList);
            if (brokenRules != null && brokenRules.Count <= 0)
            {
                ManagerBCHelper.UpdateCache(changesToSaveList.ToArray(), CacheFactory.GetCache<BaseEntity>());
                // update the isSecured value in the ReportingSecurity table
                ReportingSecurityManager.UpdateReportDefinitionSecurity(reportId, isSecured);
            }

            return brokenRules;
        }

        /// <summary>
        /// This method contructs the archive context, representing the entity as well as all it's dependencies
        /// and relationships, ready to be exported to the export package.
        /// </summary>
        /// <param name="reports">The report definitions to be exported.</param>
        /// <returns>An ArchiveContext containing the required information for the report definitions</returns>
        public ArchiveContext CreateExportContext(IEnumerable<ReportDefinition> reports)
        {
            // The context collects each report; dependency discovery happens inside AddReport.
            ArchiveContext context = new ArchiveContext();
            foreach (var report in reports)
            {
                context.AddReport(report);
            }
            
            return context;
        }


        /// <summary>
        /// This method contructs the archive context, representing the entity as well as all it's dependencies
        /// and relationships, ready to be published.
        /// </summary>
        /// <param name="report">The report definition to be published.</param>
        /// <returns>An ArchiveContext containing the required information for the single report definition</returns>
        public static ArchiveContext CreatePublishContext(ReportDefinition report)
        {
            ArchiveContext context = new ArchiveContext();
            context.AddReport(report);

            return context;
        }

        /// <summary>
        /// Reads a package file into an archive context. Nothing is saved until the context is
        /// passed to ImportReportsFromPackage.
        /// </summary>
        public ArchiveContext ImportFromPackage(string packagePath)
        {
            var archiveContext = ArchiveSerializer.Deserialize(packagePath);
            return archiveContext;
        }

        /// <summary>
        /// Only gathers changes; nothing is saved here. Changes are collected in order: styles,
        /// parameters, images, reports, frame and member settings, blocks, reporting settings,
        /// categories when restoring them, category membership, and translations.
        /// </summary>
        public List<ChangedEntity> ImportReports(ArchiveContext context, ImportControlOptions controlOptions)
        {
            var changes = new List<ChangedEntity>();
            var reportingSettingsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();

            changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, ReportStyleSheet>().ImportStylesIntoStyleSheet(context.ReportStyles));
            changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>().ImportParameters(context.ReportParameters));
            changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>().ImportImages(context.SharedImages));
            changes.AddRange(ImportReportDefinitions(context.ReportDefinitions));
            changes.AddRange(reportingSettingsManager.ImportFrameImageSettings(context.FrameImageSettingsXml));
            changes.AddRange(reportingSettingsManager.ImportMemberImageSettings(context.MemberImageSettingsXml));
            var reportBlockCategories = new List<ReportBlockCategory>();
            bool useDefaultCategories = false;
            // Block categories come from the package when restoring, from clones of the chosen
            // categories when adding to existing ones, or otherwise from an empty list.
            if ( controlOptions.RestoreCatagory )
            {
                reportBlockCategories = new List<ReportBlockCategory>(context.BlockCategories);
            }
            else if ( controlOptions.AddToExistingCategory && controlOptions.ReportBlockCategories.Count > 0)
            {
                reportBlockCategories = new List<ReportBlockCategory>( controlOptions.ReportBlockCategories.Count );
                foreach (var category in controlOptions.ReportBlockCategories)
                {
                    reportBlockCategories.Add( category.Clone() as ReportBlockCategory );
                }
            }
            else
            {
                useDefaultCategories = true;
            }
            changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().ImportReportBlocks(context.ReportBlocks, reportBlockCategories, context.BlockCategoryRelations, controlOptions.RestoreCatagory));

            if ( useDefaultCategories )
            {
                // The same list instance given to ImportReportBlocks is stored back, so whatever
                // it holds after that call becomes the chosen block categories.
                controlOptions.ReportBlockCategories = reportBlockCategories;
            }

            changes.AddRange(reportingSettingsManager.ImportSettings(context.ReportingSettings));

            if (controlOptions.RestoreCatagory)
            {
                changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().ImportCategories(context.ReportCategories));
            }
            changes.AddRange(ImportCategoryUpdate(context, controlOptions));
            changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>().ImportTranslations(context.ReportTranslations, context.ReportingLanguages));

            return changes;
        }

        /// <summary>
        /// Saves the changes from ImportReports in one batch inside import mode. When the broken
        /// rules allow continuing, it clears parameter caches after parameter value deletions and
        /// reloads the chosen category. Exceptions become broken rules; only the non-service ones
        /// go through the exception helper.
        /// </summary>
        public ICollection<BrokenRule> ImportReportsFromPackage(ArchiveContext context, ImportControlOptions controlOptions)
        {
            var brokenRules = new List<BrokenRule>();
            try
            {
                var changes = ImportReports(context, controlOptions);
                ImportControlOptions.PostProcessImportChanges(changes);
                var hasParameterValueDeletions = ImportControlOptions.HasParameterValueDeletionChanges(changes);
                using (SecurityContext.Instance.EnterImportMode())
                {
                    brokenRules.AddRange(UpdateChangesInternal(changes));
                }
                if (ImportControlOptions.CanContinue(brokenRules))
                {
                    if (hasParameterValueDeletions)
                    {
                        // Parameter value caches may be outdated since bulk update was likely to
                        // limit queryChangedEntities to 2100 entities max query due to the sqlserver limitation and update cache
                        // using update stored proc. Clear parameter value cache in this case.
                        ParameterValueManagerBC.ClearCache();
                        ContextManagerBC.ClearCache();
                    }

                    if ( controlOptions.ReportDefinitionCategory != null && controlOptions.ReportDefinitionCategory.Id != ReportDefinitionCategoryManagerBC.NoCategoryId )
                    {
                        // Reloads the category from the manager and attaches live report instances
                        // to its relations, since the options object may hold an unsaved copy.
                        controlOptions.ReportDefinitionCategory = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().Get(controlOptions.ReportDefinitionCategory.Id);
                        foreach ( var includedReportRelation in controlOptions.ReportDefinitionCategory.ReportDefinitionCategoryRelations )
                        {
                            includedReportRelation.ReportDefinition = Get(includedReportRelation.ReportDefinitionId);
                        }
                    }
                }
            }
            catch (ServiceException ex)
            {
                brokenRules.Add(new BrokenRule(ImportControlOptions.BuildImportExceptionMessage(ex)));
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                brokenRules.Add(new BrokenRule(ImportControlOptions.BuildImportExceptionMessage(ex)));
            }

            return brokenRules;
        }

        /// <summary>
        /// Diffs each imported report against the cached one. A report not in the cache is diffed
        /// against null, which yields an insert.
        /// </summary>
        internal IEnumerable<ChangedEntity> ImportReportDefinitions(ICollection<ReportDefinition> definitions)
        {
            var changes = new List<ChangedEntity>();
            if (definitions.Count > 0)
            {
                foreach (ReportDefinition report in definitions)
                {
                    ReportDefinition currentReport = Get(report.Id);
                    changes.AddRange(ManagerBCHelper.GetChanges(currentReport, report, Cache));
                }
            }
            return changes;
        }

        public static bool IsComposedReportDefinition(ReportDefinition reportDefinition)
        {
            // A report counts as composed when its ComposerModel is neither null nor empty.
            return reportDefinition != null && !string.IsNullOrEmpty(reportDefinition.ComposerModel);
        }

        /// <summary>
        /// Asks the store which reports use any of the given reports. Ids without a cached report
        /// are dropped. An empty result gives an empty array.
        /// </summary>
        public IList<ReportDefinition> GetReferencedReports(IList<ReportDefinition> subreports)
        {
            var reportIds = new List<Guid>(subreports.Count);
            foreach (var subreport in subreports)
            {
                reportIds.Add(subreport.Id);
            }

            var customCheckResult =
                TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<Guid>, ReportDefinition>(ReportDefinitionBC.CustomFunction.GetReportsWhichUseReports, reportIds);
            if (customCheckResult == null || customCheckResult.Count == 0)
            {
                return new ReportDefinition[0];
            }

            var foundMasters = new List<ReportDefinition>(customCheckResult.Count);
            foreach (var reportDefinitionId in customCheckResult)
            {
                var reportDefinition = Get(reportDefinitionId);
                if (reportDefinition != null)
                {
                    foundMasters.Add(reportDefinition);
                }
            }

            return foundMasters;
        }

        #endregion

        /// <summary>
        /// Refreshes the security of all Report Definitions.
        /// </summary>
        public void RefreshSecurity()
        {
            Guid id = Guid.Empty;
            bool isNested = false;
            // Recomputes IsAllowed for every top-level cached report, for example after the
            // current user's permissions change.
            foreach (Guid reportDefinitionId in GetIdsByParent(null, id, isNested))
            {
                // Recalculate the value for IsAllowed.
                var reportDefinition = Get(reportDefinitionId);
                reportDefinition.IsAllowed = ReportingSecurityManager.CanCurrentUserExecuteReport(reportDefinition.Id);
            }
        }

        /// <summary>
        /// Restoring with no category relations in the package moves only stand-alone reports into
        /// the package's first category; otherwise every report follows its recorded relations. Not
        /// restoring puts stand-alone reports in the current category. Reports that gained a
        /// relation are then excluded from the composed-report fallback.
        /// </summary>
        private IEnumerable<ChangedEntity> ImportCategoryUpdate(ArchiveContext context, ImportControlOptions controlOptions)
        {
            var changes = new List<ChangedEntity>();
            
            var foundChildReports = context.StandAloneReportDefinitions;
            if ( controlOptions.RestoreCatagory)
            {
                if (context.ReportCategoryRelations.Count <= 0 )
                {
                    changes.AddRange(ImportCategoryUpdateToOriginal(context, controlOptions, foundChildReports, true));
                }
                else
                {
                    changes.AddRange(ImportCategoryUpdateToOriginal(context, controlOptions, context.ReportDefinitions, false));
                }
            }
            else
            {
                changes.AddRange(ImportCategoryUpdateToCurrent(context, controlOptions, foundChildReports));
            }

            var idSet = new HashSet<Guid>();
            foreach ( var change in changes )
            {
                if (change.Entity is ReportDefinitionCategoryRelation relation)
                {
                    // Only relations that point at a real report id count as categorised.
                    if (relation.ReportDefinitionId != Guid.Empty)
                    {
                        idSet.Add(relation.ReportDefinitionId);
                    }
                }
            }

            changes.AddRange(EnsureImportedComposedReportsHaveCategories(context, controlOptions, idSet));

            return changes;
        }

        /// <summary>
        /// Adds reports to categories taken from the package and diffs each category against its
        /// stored version. When a report has several relations, the first category it touches
        /// becomes the option's main category.
        /// </summary>
        private IEnumerable<ChangedEntity> ImportCategoryUpdateToOriginal(ArchiveContext context, 
            ImportControlOptions controlOptions, 
            ICollection<ReportDefinition> reports,
            bool standAloneOnly)
        {
            var changes = new List<ChangedEntity>();

            ReportDefinitionCategory importedCategory = null;
            ReportDefinitionCategory orgCat = null;
            var categoryBc = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
            if (context.ReportCategoryRelations.Count < 1)
            {
                //When there is no user defined category that is imported but there are category defined in the package,
                //get the first category to move the input reports.
                // An option to not restore categories leaves context.ReportCategories empty so we only import the stand alone report definitions
                if (standAloneOnly)
                {
                    importedCategory = context.ReportCategories.FirstOrDefault();
                    if (importedCategory != null)
                    {
                        orgCat = categoryBc.Get(importedCategory.Id);
                        foreach (ReportDefinition report in reports)
                        {
                            // The current cached instance is used when there is one, so the new
                            // relation is added to the live entity.
                            var updatedReport = Get(report.Id) ?? report;
                            ReportDefinitionCategoryBC.UpdateReportDefinition(importedCategory, updatedReport, false);
                        }
                        changes.AddRange( ManagerBCHelper.GetChanges( orgCat, importedCategory, CacheFactory.GetCache<ReportDefinitionCategory>() ) );
                }

                    // Set even when the package has no categories, in which case the category
                    // becomes null.
                    controlOptions.ReportDefinitionCategory = importedCategory;                    
                }
            }
            else
            {
                bool foundMainFolder = false;
                foreach (ReportDefinition report in reports)
                {
                    var updatedReport = Get(report.Id) ?? report;
                    foreach (var categoryId in context.ReportCategoryRelations[report.Id])
                    {
                        // First throws if the package has no category with that id.
                        importedCategory = context.ReportCategories.First( cat => cat.Id == categoryId );
                        ReportDefinitionCategoryBC.UpdateReportDefinition(importedCategory, updatedReport, false);
                        if (!foundMainFolder)
                        {
                            controlOptions.ReportDefinitionCategory = importedCategory;
                            foundMainFolder = true;
                        }
                    }
                }
                var cache = CacheFactory.GetCache<ReportDefinitionCategory>();
                foreach ( var category in context.ReportCategories )
                {
                    orgCat = categoryBc.Get(category.Id);
                    changes.AddRange(ManagerBCHelper.GetChanges(orgCat, category, cache));
                }
            }

            return changes;
        }

        /// <summary>
        /// Runs only when adding to an existing category and the chosen category is not the
        /// no-category sentinel. With no choice made, it falls back to the imported-reports
        /// category, or creates one if that is missing. The reports go into a clone, and the clone
        /// is diffed against the original so the changes describe the new relations.
        /// </summary>
        private IEnumerable<ChangedEntity> ImportCategoryUpdateToCurrent(ArchiveContext context, ImportControlOptions controlOptions, 
            ICollection<ReportDefinition> reports)
        {
            var changes = new List<ChangedEntity>();

            if (controlOptions.AddToExistingCategory)
            {
                if (controlOptions.ReportDefinitionCategory == null || controlOptions.ReportDefinitionCategory.Id != ReportDefinitionCategoryManagerBC.NoCategoryId)
                {
                    var orgCat = controlOptions.ReportDefinitionCategory ??
                                 ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>()
                                                .Get(ReportDefinitionCategoryManagerBC.ImportedReportsCategoryId);
                    var importedCat = orgCat != null
                                          ? orgCat.Clone() as ReportDefinitionCategory
                                          : ReportDefinitionCategoryManagerBC.CreateImportedReportsCategory();

                    foreach (ReportDefinition report in reports)
                    {
                        var updatedReport = Get(report.Id) ?? report;
                        ReportDefinitionCategoryBC.UpdateReportDefinition(importedCat, updatedReport, false);
                    }
                    changes.AddRange(ManagerBCHelper.GetChanges(orgCat, importedCat, CacheFactory.GetCache<ReportDefinitionCategory>()));
                    controlOptions.ReportDefinitionCategory = importedCat;
                }
            }
            return changes;
        }

        /// <summary>
        /// Composed reports that gained no category in this import and have none already are placed
        /// in the imported-reports category. If that set is exactly the stand-alone reports, the
        /// options switch to restoring with that category as the main one.
        /// </summary>
        private IEnumerable<ChangedEntity> EnsureImportedComposedReportsHaveCategories(ArchiveContext context, ImportControlOptions controlOptions, HashSet<Guid> categorisedReportIds)
        {
            var changes = new List<ChangedEntity>();

            var manager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();

            var noCategoryComposedReports = new Dictionary<Guid, ReportDefinition>();
            foreach (ReportDefinition report in context.ReportDefinitions.Where(IsComposedReportDefinition))
            {
                if (categorisedReportIds.Contains(report.Id))
                {
                    continue;
                }

                if (CollectionHelper.IsNullOrEmpty(manager.GetCategoriesByReportDefinition(report)))
                {
                    noCategoryComposedReports.Add(report.Id, report);
                }
            }

            if (noCategoryComposedReports.Count > 0)
            {
                var orgCat = manager.Get(ReportDefinitionCategoryManagerBC.ImportedReportsCategoryId);
                var importedCat = orgCat != null ? orgCat.Clone() as ReportDefinitionCategory : ReportDefinitionCategoryManagerBC.CreateImportedReportsCategory();
                foreach (var report in noCategoryComposedReports.Values)
                {
                    // Description: 'reports' contains all reports in the package (currently also the stand-alone ones), 
                    // but getting a new instance of Report-Definition so that new the relation may be created (the old one may
                    // already contain an (unsaved) relation for another category(e.g. stand-alone reports)  
                    var updatedReport = Get(report.Id) ?? report;
                    ReportDefinitionCategoryBC.UpdateReportDefinition(importedCat, updatedReport, false);
                }

                changes.AddRange(ManagerBCHelper.GetChanges(orgCat, importedCat, CacheFactory.GetCache<ReportDefinitionCategory>()));

                // Example: with two stand-alone reports that are both composed and uncategorised,
                // the counts are equal, and removing them leaves zero, so RestoreCatagory becomes
                // true.
                if (context.StandAloneReportDefinitions.Count == noCategoryComposedReports.Count)
                {
                    foreach (var importedReport in context.StandAloneReportDefinitions)
                    {
                        noCategoryComposedReports.Remove(importedReport.Id);
                    }

                    if (noCategoryComposedReports.Count == 0)
                    {
                        controlOptions.RestoreCatagory = true;
                        controlOptions.ReportDefinitionCategory = importedCat;
                    }
                }

                if (controlOptions.ReportDefinitionCategory == null)
                {
                    controlOptions.ReportDefinitionCategory = importedCat;
                }
            }

            return changes;
        }

        #region Secure Entities User Interface

        /// <summary>
        /// Builds one row per requested id: the report name, its category names joined with commas,
        /// and its description. Ids with no report get a localised missing-report row. Repeated ids
        /// keep their first row, and a null or empty list gives an empty model.
        /// </summary>
        public SecureEntitiesModel GetModelForSecureEntitiesDisplay(IList<Guid> secureEntitiesId)
        {
            // The main column header.
            string headerName = ReportingResourceHelper.GetResourceString("Admin_SecurityHeader_ReportName");
            // The group column header.
            string groupHeaderName = ReportingResourceHelper.GetResourceString("Admin_SecurityHeader_CategoryName");

            Dictionary<Guid, SecureEntityInfo> entityInfoList;
            if (secureEntitiesId == null || secureEntitiesId.Count <= 0)
            {
                entityInfoList = new Dictionary<Guid, SecureEntityInfo>();
            }
            else
            {
                entityInfoList = new Dictionary<Guid, SecureEntityInfo>(secureEntitiesId.Count);

                foreach (var id in secureEntitiesId)
                {
                    var report = Get(id);
                    if (report != null)
                    {
                        // A Report Definition can be part of more than one Report Definition Category.
                        var categoryList = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().GetCategoriesByReportDefinition(report);
                        string categories = String.Empty;
                        foreach (var category in categoryList)
                        {
                            if (String.IsNullOrEmpty(categories))
                            {
                                categories = category.Name;
                            }
                            else
                            {
                                categories = categories + ", " + category.Name;
                            }
                        }

                        if (!entityInfoList.Keys.Contains(id))
                        {
                            entityInfoList.Add(id, new SecureEntityInfo(report.Name, categories, report.Description));
                        }
                    }
                    else
                    {
                        if (!entityInfoList.Keys.Contains(id))
                        {
                            entityInfoList.Add(id,
                                               new SecureEntityInfo(
                                                   ReportingResourceHelper.GetResourceString("Admin_Security_MissingReport_Name"),
                                                   String.Empty,
                                                   ReportingResourceHelper.GetResourceString("Admin_Security_MissingReport_Description")));
                        }
                    }
                }
            }

            return new SecureEntitiesModel(entityInfoList, headerName, groupHeaderName);
        }
        #endregion

        /// <summary>
        /// Attempts to get the required report definition ids for the <see cref="IReportTemplateHandlingManagerBC"/> 
        /// implementation.
        /// </summary>
        /// <param name="entities">enumerable of the designated report definitions</param>
        /// <param name="reportIds">Result report definition ids hashset</param>
        /// <param name="reportsToUpdate">Result report definitions list</param>
        /// <returns>True if some required report definition ids are found</returns>
        public bool TryGetRequiredTemplateIds(IEnumerable<ReportDefinition> entities, out ICollection<Guid> reportIds, out ICollection<ReportDefinition> reportsToUpdate)
        {
            // Picks the non-null reports whose Template is still null. Returns true when at least
            // one was found. Both outputs are new collections on every call.
            reportIds = new HashSet<Guid>();
            reportsToUpdate = new List<ReportDefinition>();
            foreach (var report in entities)
            {
                if (report != null && report.Template == null)
                {
                    reportIds.Add(report.Id);
                    reportsToUpdate.Add(report);
                }
            }
            return reportIds.Count > 0;
        }

        #region Standard Delete

        /// <summary>
        /// Deletes a report definition.
        /// </summary>
        /// <param name="reportDefToDelete">The report definition to be deleted.</param>
        /// <returns>A list of broken rules... null if there are none.</returns>
        public override List<BrokenRule> Delete(ReportDefinition reportDefToDelete)
        {
            // Gathers gallery, category-relation, translation and report deletions and saves them
            // in one update. Parameter value and context caches are cleared only when no broken
            // rules come back.
            var changes = new List<ChangedEntity>();

            var reportingOutputTaskGalleryManager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();
            var galleryCache = CacheFactory.GetCache<ReportingOutputTaskGallery>();

            foreach (ReportingOutputTaskGallery gallery in reportingOutputTaskGalleryManager.GetGalleriesByReport(reportDefToDelete))
            {
                ReportingOutputTaskGallery orgGallery = gallery.Clone() as ReportingOutputTaskGallery;
                // Each gallery is edited as a clone. RemoveReport says whether it changed, and
                // only then is the original diffed against the clone.
                if ( ReportingOutputTaskGalleryManagerBC.RemoveReport(orgGallery, reportDefToDelete) )
                {
                    changes.AddRange(ManagerBCHelper.GetChanges(gallery, orgGallery, galleryCache));
                }
            }

            // Remove the relationship between report definition and the category.
            var categoryManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
            var removeCategoryRelationChanges = categoryManager.GetChangesToRemoveAllRelationFromCategoryContainReportDefinition(reportDefToDelete);
            changes.AddRange(removeCategoryRelationChanges);
            var translationManager = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>();
            var translationsForReport = translationManager.GetByReportDefinition(reportDefToDelete);
            changes.AddRange(translationManager.RetrieveDeleteChanges(translationsForReport));

            changes.AddRange(ManagerBCHelper.GetChanges(reportDefToDelete, null, Cache));
            var result = UpdateChangesInternal(changes);
            if (result == null || result.Count < 1)
            {
                // Cache cleanup only required for successful ReportDefinition DELETE. No updates to the cache are required when 0 rows are
                // deleted in the database (i.e. already deleted from another session or this session).
                // Report parameter value/logins cache will not be changed until delete operation succeeded.
                ParameterValueManagerBC.ClearCache();
                ContextManagerBC.ClearCache();
            }

            return result;
        }

        #endregion

        #region Standard Insert and Update

        /// <summary>
        /// This method saves a new ReportDefinition entity.
        /// </summary>
        /// <param name="entity">The ReportDefinition entity to insert.</param>
        /// <returns>The broken rules from validation and the database verification, if any. Null otherwise.</returns>
        public List<BrokenRule> Insert(ReportDefinition entity)
        {
            // The cast picks the base overload that takes an extra-data dictionary, passing none.
            return base.Insert(entity, (Dictionary<object, object>)null);
        }

        /// <summary>
        /// This method updates an existing ReportDefinition.
        /// </summary>
        /// <param name="entity">The ReportDefinition entity to update.</param>
        /// <returns>The broken rules from validation and the database verification, if any. Null otherwise.</returns>
        public List<BrokenRule> Update(ReportDefinition entity)
        {
            return base.Update(entity, (Dictionary<object, object>)null);
        }

        #endregion

        #region IDataMoverIntegration Members

        public override HashSet<string> ComparisonFieldsToIgnore
        {
            // A new set is built on each read. These fields are left out when a transferred report
            // is compared with an existing one.
            get { return new HashSet<string>(new[] { "_sequence", "_isActive" , "_customReportItemSettings", "_reportSettings" }); }
        }

        /// <summary>
        /// Returns false when either the transaction manager or the report is missing. Otherwise
        /// uniqueness is decided by a store-side custom function.
        /// </summary>
        public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
        {
            var report = entity as ReportDefinition;
            return transactionManager != null && report != null &&
                   (bool)transactionManager.ExecuteCustomFunction(ReportDefinitionBC.CustomFunction.IsNameUnique, typeof(ReportDefinition), report);
        }

        /// <summary>
        /// From the transfer set, returns the translations and reporting settings attached to this
        /// report, matched by report id or target id. Returns null for a non-report entity or a
        /// null transfer set.
        /// </summary>
        public override IList<IDataMoverIntegration> ContainedEntities(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            var report = entity as ReportDefinition;
            if (report != null && availableEntities != null)
            {
                var dependentEntities = new List<IDataMoverIntegration>();
                List<IDataMoverIntegration> translations;
                if (availableEntities.TryFindTransferEntities( typeof(ReportTranslation), out translations))
                {
                    foreach (var candidateEntity in translations)
                    {
                        if (candidateEntity is ReportTranslation translation)
                        {
                            if (translation.ReportDefinitionId == report.Id)
                            {
                                dependentEntities.Add(candidateEntity);
                            }
                        }
                    }
                }

                List<IDataMoverIntegration> reportingSettings;
                if (availableEntities.TryFindTransferEntities( typeof(ReportingSettings), out reportingSettings))
                {
                    foreach (var candidateEntity in reportingSettings)
                    {
                        if (candidateEntity is ReportingSettings setting)
                        {
                            if (setting.TargetId == report.Id)
                            {
                                dependentEntities.Add(setting);
                            }
                        }
                    }
                }
                return dependentEntities;
            }
            return null;
        }

        /// <summary>
        /// Produces deletion changes for the report's stored reporting settings and translations
        /// that are not in the set being kept. Settings are matched by target and owner;
        /// translations are matched by id. updatedEntity is returned unchanged.
        /// </summary>
        public override IList<ChangedEntity> RemoveContent(TransactionManager transactionManager, IDataMoverIntegration entity, DataTransferEntities entitiesToIgnore, out IDataMoverIntegration updatedEntity)
        {
            var changes = new List<ChangedEntity>();
            updatedEntity = entity;
            var report = entity as ReportDefinition;
            if (report != null)
            {
                List<IDataMoverIntegration> availableReportSettings;
                if (!entitiesToIgnore.TryFindTransferEntities(typeof (ReportingSettings), out availableReportSettings))
                {
                    availableReportSettings = new List<IDataMoverIntegration>(0);
                }
                var reportSettingsCollection = ReportingSettingsManagerBC.GetByTarget(report.Id, transactionManager);
                if (reportSettingsCollection != null)
                {
                    var reportSettingsCache = CacheFactory.GetCache<ReportingSettings>();
                    foreach (ReportingSettings reportSettings in reportSettingsCollection)
                    {
                        bool foundSameReportSetting = false;
                        foreach (ReportingSettings available in availableReportSettings)
                        {
                            if (
                                reportSettings.TargetId == available.TargetId &&
                                reportSettings.OwnerId == available.OwnerId)
                            {
                                foundSameReportSetting = true;
                                break;
                            }
                        }
                        if (!foundSameReportSetting)
                        {
                            // remove the report setting
                            changes.AddRange(ManagerBCHelper.GetChanges(reportSettings, null, reportSettingsCache));
                        }
                    }
                }

                Guid[] ids = transactionManager.GetIdsByParent(typeof(ReportTranslation), typeof(ReportDefinition), report.Id);
                if ( ids != null )
                {
                    var cache = CacheFactory.GetCache<ReportTranslation>();
                    foreach ( Guid id in ids )
                    {
                        IDataMoverIntegration dummy;
                        if ( !entitiesToIgnore.TryFindTransferEntity( id, typeof(ReportTranslation), out dummy ))
                        {
                            var translation = transactionManager.Get(typeof (ReportTranslation), id) as ReportTranslation;
                            if (translation != null)
                            {
                                changes.AddRange(ManagerBCHelper.GetChanges(translation, null, cache));
                            }
                        }
                    }
                }
                return changes;
            }
            return null;
        }

        /// <summary>
        /// Loads all reports and all templates in two calls and joins them by id. A report with no
        /// stored template keeps its Template unchanged.
        /// </summary>
        public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            var foundItems = new List<IDataMoverIntegration>();
            var items = transactionManager.GetAllItems(typeof(ReportDefinition), null, Guid.Empty) as IList;
            var function = ReportDefinitionBC.CustomFunction.LoadAllReportTemplates;
            var templates = transactionManager.ExecuteCustomFunction<Dictionary<Guid, string>, ReportDefinition>(function);
            if (items != null)
            {
                foreach (var item in items)
                {
                    if (item is ReportDefinition report)
                    {
                        string templateData;
                        if (templates != null && templates.TryGetValue(report.Id, out templateData))
                        {
                            report.Template = templateData;
                        }
                        foundItems.Add(report);
                    }
                }
            }
            return foundItems;
        }

        /// <summary>
        /// Copies a report under a new id. Custom report item settings and report settings are
        /// stored as XML strings, or as empty strings when null. Returns null for a non-report
        /// entity.
        /// </summary>
        public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
        {
            var report = copyEntity as ReportDefinition;
            if (report != null)
            {
                var customReportItemSettings = report.CustomReportItemSettings == null ? string.Empty : report.CustomReportItemSettings.ToXml();
                var reportSettings = report.ReportSettings == null ? string.Empty : report.ReportSettings.ToXml();
                return new ReportDefinition(id, report.Name, report.Description,
                                            report.Template, report.SharedImageId,
                                            report.BlockId, SqlBinary.Null,
                                            customReportItemSettings, report.PrimaryRequiredDataContextType,
                                            report.SecondaryRequiredDataContextType,
                                            reportSettings,
                                            report.IsUserDefined, report.IsActive,
                                            report.UsesUnits, report.UsesLocalization,
                                            report.HasSettings, report.HasCriSettings, report.HasPrerequisiteCommandSettings,
                                            report.ComposerModel,
                                            report.MultiContext);
            }
            return null;
        }

        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            var report = entity as ReportDefinition;
            displayNameFormat = report != null ? report.EntityDisplayName : String.Empty;
            parameters = null;
        }

        /// <summary>
        /// Points the shared image id at its mapped entity, then rewrites the template's ids and
        /// names, leaving out the XML declaration.
        /// </summary>
        public override void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, DataTransferEntityMapping entityMapping, TransferTargetInfo transferTarget)
        {
            var report = entity as ReportDefinition;
            if (report != null && entityMapping != null)
            {
                IDataMoverIntegration mappedEntity;
                // Shared Image
                if (report.SharedImageId != null)
                {
                    if (entityMapping.TryFindAssociatedEntity((Guid)report.SharedImageId, out mappedEntity))
                    {
                        report.SharedImageId = mappedEntity.EntityId;
                    }
                }
                report.Template = UpdateTemplateReferences(report, report.Template, entityMapping, true);
            }
        }

        public override EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            var report = entity as ReportDefinition;
            // Transfer dependencies never include user-level reporting settings.
            return report != null ? FindDependancies(report, availableEntities, false) : null;
        }

        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            return TransferProviderType.System;
        }

        /// <summary>
        /// In a hierarchical tree, a report is shown only if some category in the transfer set
        /// links to it. Flat views show every report.
        /// </summary>
        public override bool CanEntityBeDisplayed(IDataMoverIntegration entity, bool isHierarchicTree, DataTransferEntities availableEntities)
        {
            var reportDef = entity as ReportDefinition;
            if (reportDef == null)
            {
                return false;
            }

            if ( isHierarchicTree )
            {
                List<ReportDefinitionCategory> categories;
                if (availableEntities.TryFindTransferEntities(out categories))
                {
                    foreach (var reportDefinitionCategory in categories)
                    {
                        foreach (ReportDefinitionCategoryRelation reportRel in
                            reportDefinitionCategory.ReportDefinitionCategoryRelations)
                        {
                            //if this report definition is  found from one of the category in transfer entities list, return true
                            if (reportRel.ReportDefinitionId == reportDef.Id)
                                return true;
                        }
                    }
                }
                //if it doesn't find any in category transfer entities that match the reportDef id, return false
                return false;
            }

            //For flat tree and search, view without checking if it is only in the categories (Admin Report).
            return true;
        }
        #endregion

        /// <summary>
        /// Reads the template's DoNotOverwrite flag. Text true forbids overwriting, text false
        /// allows it, and any text that does not parse also forbids it. A missing node or blank
        /// template allows overwriting.
        /// </summary>
        public bool IsOverwriteValid(IDataMoverIntegration entity)
        {
            bool overwriteWouldBeInvalid = false;
            var report = entity as ReportDefinition;
            XmlNode doNotOverwriteNode;
            if ( (report != null) 
                 && !String.IsNullOrWhiteSpace(report.Template)
                 && TryGetDoNotOverwriteNode(report.Template, out doNotOverwriteNode)
                 && !Boolean.TryParse(doNotOverwriteNode.InnerText, out overwriteWouldBeInvalid)
               )
            {
                // When bool tryParse fails, assume it's best not to permit overwrite by default.
                overwriteWouldBeInvalid = true;
            }
            return !overwriteWouldBeInvalid;
        }
    }
}
