/*
 * Extends the export packager so that exporting report-related objects also exports the objects
 * they depend on. InitialiseObjectData realises report templates in batches of up to 250.
 * OnExportObject loads each report definition, report block or parameter definition and registers
 * what it refers to through ExportPrerequisites: the entities, diagram and viewport styles, custom
 * report items and shared style names found in a template, or the controlling setting named in a
 * parameter definition. Diagram styles also pull in one fixed logging options record. The shared
 * style names are read once at construction and used for every template analysed afterwards.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.DataAccess;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.MemberImage;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Xml;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Extends the raw data access ExportPackager to deal with Design Reporting-specific entity types, particularly those which are report, block and setting definitions.
    /// </summary>
    public class ReportingExportPackager : ExportPackager
    {
        #region fields
        /// <summary>
        /// Upper bound on how many report definition ids go into one RealiseReportTemplates call in
        /// InitialiseObjectData.
        /// </summary>
        private const int MaxTemplatesPerBatch = 250;

        /// <summary>
        /// Names of the global style sheet styles, captured in the constructor. A style name found
        /// in a template is exported only if it is in this set, and styles added after construction
        /// are not seen by this instance.
        /// </summary>
        private HashSet<string> _sharedStyleNames;
        #endregion

        #region properties
        public static ICollection<Type> PreferredTypesOrder
        {
            get
            {
                // Hands back the factory's collection itself rather than a copy made here.
                return ReportingDACFactory.SortedDisplayType;
            }
        }
        #endregion

        #region construction
        public ReportingExportPackager(DbPackageManager manager)
            : base(manager, ReportingDACFactory.Profiles)
        {
            // Loads every global style once so that each template analysed later only needs a hash
            // lookup per style name.
            _sharedStyleNames = new HashSet<string>(ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, ReportStyleSheet>().GetGlobalStyles().Keys);
        }
        #endregion

        #region utility methods
        public static DbPackageManager CreateDefaultManager()
        {
            // The null argument is passed straight to the factory, which decides what it means.
            return ReportingDACFactory.CreateExportPackageManager(null);
        }

        /// <summary>
        /// Analyses a report or block template and, for each dependency type found, registers the
        /// dependent ids as export prerequisites of the parent. Dependencies are grouped by type
        /// first, so ExportPrerequisites runs once per type and not once per dependency.
        /// </summary>
        private void FindReportDefinitionDependencies(BaseEntity parent, string template)
        {
            var dependencies = ReportDefinitionManagerBC.AnalyseRdlTemplate(parent as IDataMoverIntegration, template, null, true);

            var remaining = new MultiMap<Type, object>();
            foreach (var entity in dependencies.AssociatedEntities)
            {
                var baseEntity = entity as BaseEntity;
                if (baseEntity != null)
                {
                    // Of the base entities returned, only these four types are kept, keyed by
                    // their Guid Id. Any other base entity is ignored.
                    if (baseEntity is ReportDefinition || baseEntity is ReportBlock || baseEntity is LormeNix.Reporting.BusinessEntities.ImageLibrary.SharedImage || baseEntity is ReportParameterDefinition)
                    {
                        remaining.Add(baseEntity.GetType(), baseEntity.Id);
                    }
                }
                else if (entity is DataMoverDiagramStyle)
                {
                    // Data mover wrapper types are registered under the matching raw data object
                    // type and their EntityId, because ExportPrerequisites is keyed by the type
                    // that is exported.
                    remaining.Add(typeof(DiagramStyleObject), entity.EntityId);
                }
                else if (entity is DataMoverViewportDefinition)
                {
                    remaining.Add(typeof(ViewportDefinitionObject), entity.EntityId);
                }
                else if (entity is BusinessEntities.Settings.DataMoverMemberDiagramStyle)
                {
                    remaining.Add(typeof(MemberDiagramStyleObject), entity.EntityId);
                }
                else if (entity is CustomReportItemEntry)
                {
                    // Custom report items are keyed by their CriType value rather than by an
                    // entity id, so the id list for this type holds those values.
                    remaining.Add(typeof(CustomReportItemEntry), ((CustomReportItemEntry)entity).CriType);
                }
            }

            foreach (var styleName in dependencies.StyleNames)
            {
                // Style names that are not global are not registered here, so styles defined only
                // inside the template add no prerequisites.
                if (_sharedStyleNames.Contains(styleName))
                {
                    remaining.Add(typeof(StyleInstance), styleName);
                }
            }


            foreach (var dataType in remaining.Keys)
            {
                var dependentIds = new List<object>(remaining[dataType]);
                // All prerequisites are recorded against the parent's runtime type and Id. For
                // example, a block template that refers to two shared images and one shared style
                // leads to two calls: one for SharedImage with both image ids and one for
                // StyleInstance with the style name.
                ExportPrerequisites(parent.GetType(), parent.Id, dataType, dependentIds, false);
            }
        }

        /// <summary>
        /// Reads the parameter or setting definition XML and, if it names a controlling setting,
        /// exports that setting definition as a prerequisite. A definition with no
        /// ControllingSettingName element, or whose first such element holds the localised "no
        /// controlling setting" text, exports nothing.
        /// </summary>
        private void ExportControllingSettingDependencies(ReportParameterDefinition parameterOrSettingDefinition)
        {
            var xmlDefinition = new XmlDocument();
            xmlDefinition.LoadXml(parameterOrSettingDefinition.Definition);

            var controllingSettingNodes = xmlDefinition.GetElementsByTagName("ControllingSettingName");
            if (controllingSettingNodes != null && controllingSettingNodes.Count > 0)
            {
                // Only the first ControllingSettingName element is used, and any later ones are
                // ignored.
                var controllingSettingName = controllingSettingNodes[0].InnerText;

                // The comparison is ordinal against the resource string for the current resources,
                // so the stored text has to match it exactly, including case.
                if (string.CompareOrdinal(controllingSettingName, ReportingResourceHelper.GetResourceString("ReportSettings_NoControllingSetting")) != 0)
                {
                    var availableSettings = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>().GetAllSettingDefinitions();

                    // Settings are matched by display name, not by id, with an ordinal and
                    // case-sensitive comparison. Only the first setting whose name matches is
                    // exported, and if none matches, nothing is exported.
                    foreach (var setting in availableSettings)
                    {
                        if (string.CompareOrdinal(controllingSettingName, setting.EntityDisplayName) == 0)
                        {
                            object[] controllingSettingId = { setting.Id };
                            ExportPrerequisites(parameterOrSettingDefinition.GetType(), parameterOrSettingDefinition.Id, typeof(ReportParameterDefinition), controllingSettingId, false);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetches an entity by id through its manager and reports whether one came back.
        /// OnExportObject uses this so that an id that no longer resolves adds no dependencies.
        /// </summary>
        private static bool TryGetEntity<TManagerBC, TEntity>(Guid id, out TEntity entity) where TManagerBC : RootEntityManagerBC<TEntity, TManagerBC>, new() where TEntity : BaseEntity
        {
            var bc = ManagerBCMapper.Instance.GetManagerBC<TManagerBC, TEntity>();
            entity = bc.Get(id, null, false);
            return entity != null;
        }
        #endregion

        #region overrides
        /// <summary>
        /// Only report definitions need preparation, and every other data type passes through with
        /// no work.
        /// </summary>
        public override void InitialiseObjectData(Type dataType, IList<object> ids)
        {
            if (dataType == typeof(ReportDefinition))
                // Report templates have to be realised, do it here in batches for all report templates.
            {
                var realisedIds = new HashSet<Guid>();
                var rdMan = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
                foreach (var id in ids)
                {
                    // Ids that are not Guids are skipped. Because the set removes duplicates, a
                    // repeated Guid does not count towards the batch size.
                    var gId = id as Guid?;
                    if (gId != null)
                    {
                        realisedIds.Add(gId.Value);
                    }

                    // A batch is sent as soon as it reaches 250 distinct ids. For example, 600
                    // distinct ids give calls with 250, 250 and then 100 ids, the last one made
                    // after the loop.
                    if (realisedIds.Count == MaxTemplatesPerBatch)
                    {
                        rdMan.RealiseReportTemplates(null, realisedIds, false);
                        realisedIds.Clear();
                    }
                }

                // Sends the final partial batch. When there are no ids, or no Guid ids, no call is
                // made.
                if (realisedIds.Count > 0)
                {
                    rdMan.RealiseReportTemplates(null, realisedIds, false);
                }
            }
        }

        /// <summary>
        /// Called per exported object. It casts id to Guid for the three report types, which throws
        /// InvalidCastException if the id is not a Guid. If the entity cannot be loaded, it adds no
        /// prerequisites.
        /// </summary>
        public override void OnExportObject(Type dataType, object id)
        {
            // Deal with composer dependencies.
            if (dataType == typeof(LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportDefinition))
            {
                ReportDefinition rd;
                // Report definitions and blocks share the same template analysis, with the loaded
                // entity as parent, so its runtime type and Id identify the prerequisites.
                if (TryGetEntity<ReportDefinitionManagerBC, ReportDefinition>(((Guid)id), out rd))
                {
                    FindReportDefinitionDependencies(rd, rd.Template);
                    return;
                }
            }
            else if (dataType == typeof(LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportBlock))
            {
                ReportBlock block;
                if (TryGetEntity<ReportBlockManagerBC, ReportBlock>(((Guid)id), out block))
                {
                    FindReportDefinitionDependencies(block, block.Template);
                    return;
                }
            }
            else if (dataType == typeof(LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportParameterDefinition))
            {
                ReportParameterDefinition parameterOrSettingDefinition;

                if (TryGetEntity<ReportParameterDefinitionManagerBC, ReportParameterDefinition>(((Guid)id), out parameterOrSettingDefinition))
                {
                    ExportControllingSettingDependencies(parameterOrSettingDefinition);
                    return;
                }
            }
            else if (dataType == typeof(DiagramStyleObject))
            {
                // Every exported diagram style gets the same single logging options record as a
                // prerequisite, identified by a fixed constant id, whatever the style's contents.
                ExportPrerequisites(dataType, id, typeof(LoggingOptionsObject), new object[] { FrameImageConstants.LormeNixLoggingOptionsId }, false);
            }
        }
        #endregion
    }
}
