namespace LormeNix.Reporting.BusinessManagers.ReportDefinitions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Reporting.BusinessEntities;
    using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
    using LormeNix.Reporting.BusinessEntities.SelectionLists;
    using LormeNix.Reporting.BusinessLogic;
    using LormeNix.Reporting.BusinessManagers.Helpers;
    using LormeNix.Reporting.BusinessManagers.OutputContext;
    using LormeNix.Reporting.BusinessManagers.SelectionLists;
    using LormeNix.Reporting.Resources;

    #region ReportTranslationManagerBC

    public class ReportTranslationManagerBC : 
        BaseParentManagerBC<ReportTranslation, ReportTranslationManagerBC>, 
        ICompositeIdDataTransferManager
    #endregion
    {
        /// <summary>
        /// Inserts, updates or deletes a ReportTranslation.
        /// Called by the cache thread.
        /// </summary>
        /// <param name="entity">the ReportTranslation we want to map with the real database</param>
        /// <returns>true if successful</returns>
        protected override bool Realize(ReportTranslation entity)
        {
            // Nothing is written here, and success is always reported.
            return true;
        }

        /// <summary>
        /// Inserts, updates or deletes a ReportTranslation bypassing the cache.
        /// Called by the cache thread.
        /// </summary>
        /// <param name="entity">the ReportTranslation we want to map with the real database</param>
        /// <returns>true if successful</returns>
        protected override bool RealizeBypassingCache(ReportTranslation entity)
        {
            // Nothing is written here, and success is always reported.
            return true;

        }    

        #region Translations By ReportDefinition/ReportBlock

        /// <summary>
        /// This method returns collection of report translations for the specified report definition
        /// </summary>
        /// <param name="reportDefinition">Report Definition for which we want the block translations</param>
        /// <returns>Collection of block translations that corrspond to the list of block ids</returns>
        public EntityCollection<ReportTranslation> GetByReportDefinition(ReportDefinition reportDefinition)
        {            
            // A null reportDefinition throws here. The result is an empty collection if the report
            // has no translations.
            Guid[] translationIds = GetIdsByParent(typeof(ReportDefinition), reportDefinition.Id);
            EntityCollection<ReportTranslation> translations = this.FindTranslationsById(translationIds);
            return translations;            
        }

        /// <summary>
        /// This method returns collection of report translations for the specified report block
        /// </summary>
        /// <param name="reportBlock">ReportBlock for which we want the block translations</param>
        /// <returns>Collection of block translations that corrspond to the list of block ids</returns>
        public EntityCollection<ReportTranslation> GetByReportBlock(ReportBlock reportBlock)
        {
            // A null reportBlock throws here. The result holds only translations that still
            // resolve through Get.
            Guid[] translationIds = GetIdsByParent(typeof(ReportBlock), reportBlock.Id);
            EntityCollection<ReportTranslation> translations = this.FindTranslationsById(translationIds);
            return translations;
        }

        /// <summary>
        /// This method returns report translation for the specified report definition and locale.
        /// </summary>
        /// <param name="reportDefinition">Report definition for which we want the report translation</param>
        /// <param name="locale">locale for which we want the report translation, null if we need
        /// the original report text (meaning translation that has null locale)</param>
        /// <returns>Report translation</returns>
        public ReportTranslation GetByReportDefinitionAndLocale(ReportDefinition reportDefinition, string locale)
        {
            return GetByReportDefinitionIdAndLocale(reportDefinition.Id, locale);
        }

        /// <summary>
        /// This method returns report translation for the specified report definition id and locale.
        /// </summary>
        /// <param name="reportDefinitionId">Output mode report id for which we want the block translation</param>
        /// <param name="locale">locale for which we want the block translations</param>
        /// <returns>Report translation</returns>
        public ReportTranslation GetByReportDefinitionIdAndLocale(Guid reportDefinitionId, string locale)
        {            
            Guid[] translationIds = GetIdsByParent(typeof(ReportDefinition), reportDefinitionId);

            foreach (Guid translationId in translationIds)
            {
                ReportTranslation translation = this.Get(translationId);

                // compare case insensitive with invariant culture
                if (translation != null && 
                    string.Compare(translation.Locale, locale, true, CultureInfo.InvariantCulture) == 0)
                {
                    return translation;
                }                
            }
            return null;         
        }

        /// <summary>
        /// This method returns report translation for the specified report block id and locale.
        /// </summary>
        /// <param name="reportBlockId">Output mode report id for which we want the block translation</param>
        /// <param name="locale">locale for which we want the block translations</param>
        /// <returns>Report translation</returns>
        public ReportTranslation GetByReportBlockIdAndLocale(Guid reportBlockId, string locale)
        {
            Guid[] translationIds = GetIdsByParent(typeof(ReportBlock), reportBlockId);
            EntityCollection<ReportTranslation> translations = this.FindTranslationsById(translationIds);
            
            foreach (ReportTranslation translation in translations)
            {
                // This match uses ==, so it is case-sensitive, unlike the report definition
                // lookups. A null locale matches only a null locale.
                if (translation.Locale == locale)
                {
                    return translation;
                }
            }
            return null;
        }

        /// <summary>
        /// This method returns report translation for the specified report definition and locale.
        /// If necessary, report translation will always be requested from the database and not from the cache!
        /// </summary>
        /// <param name="reportDefinition">Report definition for which we want the report translation</param>
        /// <param name="locale">locale for which we want the report translation, null if we need
        /// the original report text (meaning translation that has null locale)</param>
        /// <returns>Report translation</returns>
        public ReportTranslation GetByReportDefinitionAndLocaleBypassingCache(ReportDefinition reportDefinition, string locale)
        {
            return this.GetByReportDefinitionIdAndLocaleBypassingCache(reportDefinition.Id, locale);
        }

        /// <summary>
        /// This method returns report translation for the specified report definition id and locale.
        /// If necessary, report translation will always be requested from the database and not from the cache!
        /// </summary>
        /// <param name="reportDefinitionId">Output mode report id for which we want the block translation</param>
        /// <param name="locale">locale for which we want the block translations</param>
        /// <returns>Report translation</returns>
        public ReportTranslation GetByReportDefinitionIdAndLocaleBypassingCache(Guid reportDefinitionId, string locale)
        {
            Guid[] translationIds = GetIdsByParent(typeof(ReportDefinition), reportDefinitionId);
            
            foreach (Guid translationId in translationIds)
            {
                ReportTranslation translation = this.GetEntityBypassingCache(translationId);

                // compare case insensitive with invariant culture
                if (translation != null &&
                    string.Compare(translation.Locale, locale, true, CultureInfo.InvariantCulture) == 0)
                {
                    return translation;
                }
            }
            return null;
        }

        /// <summary>
        /// This method returns all report translations.
        /// </summary>
        public EntityCollection<ReportTranslation> GetReportTranslations()
        {
            return GetFilteredTranslations(true);
        }

        /// <summary>
        /// This method returns all block translations. 
        /// </summary>
        public EntityCollection<ReportTranslation> GetBlockTranslations()
        {
            return this.GetFilteredTranslations(false);
        }

        #endregion

        #region Import/Export Translations

        /// <summary>
        /// Imports report and block translations from archive.
        /// </summary>
        /// <param name="packageFileName">ReportDef file name</param>        
        /// <returns>Instance of ArchiveContext containing a number of specific reporting entities, maps by built-in entity type, otherwise null.</returns>
        public ArchiveContext ImportTranslationsFromFile(string packageFileName)
        {
            // The whole package is read. Translations are not applied until
            // ImportTranslationsFromPackage is called.
            return ArchiveSerializer.Deserialize(packageFileName);
        }

        /// <summary>
        /// This method imports all translations - both for report definition and for report block.
        /// </summary>
        /// <param name="translations">Report translations</param>
        /// <param name="locales">Report languages</param>
        /// <returns>List of changed entities</returns>
        public IEnumerable<ChangedEntity> ImportTranslations(ICollection<ReportTranslation> translations, ICollection<ReportingLanguage> locales)
        {
            List<ChangedEntity> changedTranslations = new List<ChangedEntity>();

            // ImportTranslationsByType imports the given languages on each call, so their changes
            // appear in the result of both passes. Block translations come first, then report
            // translations.
            changedTranslations.AddRange(ImportTranslationsByType(translations, locales, true)); // block translations
            changedTranslations.AddRange(ImportTranslationsByType(translations, locales, false)); // report translations
            return changedTranslations;
        }

        /// <summary>
        /// This method imports translations of a specified type.
        /// </summary>
        /// <param name="translations">Report translations</param>
        /// <param name="locales">Report languages</param>
        /// <param name="importBlockTranslations">True if we import block translations, false otherwise (report translations)</param>
        /// <returns>List of changed entities</returns>
        public IEnumerable<ChangedEntity> ImportTranslationsByType(ICollection<ReportTranslation> translations, ICollection<ReportingLanguage> locales, bool importBlockTranslations)
        {
            List<ChangedEntity> changedTranslations = new List<ChangedEntity>(ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>().ImportLanguages(locales));
            foreach (ReportTranslation translation in translations)
            {
                // Each translation goes into only the pass whose parent id it has. A translation
                // with neither id produces no change in either pass.
                if (importBlockTranslations ? translation.ReportBlockId.HasValue : translation.ReportDefinitionId.HasValue)
                {
                    // Get may return null when the translation is not stored yet. The change set
                    // is then computed against null.
                    ReportTranslation databaseTranslation = Get(translation.Id);
                    changedTranslations.AddRange(ManagerBCHelper.GetChanges(databaseTranslation, translation, Cache));
                }
            }

            return changedTranslations;
        }
        

        /// <summary>
        /// Imports report and block translations from the specific packages.
        /// </summary>
        /// <param name="context">Archive context instance.</param>
        /// <returns>Colleciton of broken business rules</returns>
        public ICollection<BrokenRule> ImportTranslationsFromPackage(ArchiveContext context, bool ensureReportExists)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            List<ChangedEntity> changedTranslations = new List<ChangedEntity>();

            // With ensureReportExists set, a translation is kept only if its report definition or
            // block is found through its manager. A translation with neither id is dropped.
            // Without the flag, every translation in the package is imported as is.
            if (ensureReportExists)
            {
                // ensure only translations for existing reports are imported - otherwise transaction fails and data are inconsistent!
                List<ReportTranslation> existingTranslations = new List<ReportTranslation>();

                ReportDefinitionManagerBC reportManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
                ReportBlockManagerBC blockManager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();

                foreach (ReportTranslation translation in context.ReportTranslations)
                {
                    // The report definition id is checked first, so if both ids are set, only the
                    // report definition's existence decides.
                    if (translation.ReportDefinitionId != null)
                    {
                        if (reportManager.Get(translation.ReportDefinitionId.Value) != null)
                        {
                            existingTranslations.Add(translation);
                        }
                    }
                    else if (translation.ReportBlockId != null)
                    {
                        if (blockManager.Get(translation.ReportBlockId.Value) != null)
                        {
                            existingTranslations.Add(translation);
                        }
                    }
                }

                changedTranslations.AddRange(ImportTranslations(existingTranslations, context.ReportingLanguages));
            }
            else
            {
                changedTranslations.AddRange(ImportTranslations(context.ReportTranslations, context.ReportingLanguages));
            }

            ImportControlOptions.PostProcessImportChanges(changedTranslations);
            // This is read after PostProcessImportChanges, so it sees the changes as they will be
            // applied.
            var hasParameterValueDeletionChanges = ImportControlOptions.HasParameterValueDeletionChanges(changedTranslations);

            // All changes are applied in one call inside import mode, which ends when the using
            // block exits, even if the update throws.
            using (SecurityContext.Instance.EnterImportMode())
            {
                // process changes!
                brokenRules.AddRange(this.UpdateChangesInternal(changedTranslations, true));
            }

            // Caches are cleared only when the update produced no broken rules and the changes
            // include parameter value deletions. The `brokenRules == null` check never holds here,
            // because the list is created above.
            if ((brokenRules == null || brokenRules.Count < 1) && hasParameterValueDeletionChanges)
            {
                ParameterValueManagerBC.ClearCache();
                ContextManagerBC.ClearCache();
            }

            return brokenRules;
        }

        /// <summary>
        /// Export the specified report translations into a single archive (ZIP). The report translations can be re-imported
        /// at a later or different time.
        /// </summary>
        /// <param name="packagePath">Destination package path</param>
        /// <param name="translations">Collection of report translations</param>
        /// <returns>True if the translations were serialized</returns>
        public bool ExportTranslationsToPackage(string packagePath, ICollection<ReportTranslation> translations)
        {
            bool serialization = false;

            // Nothing is written for an empty path or an empty collection, and false is returned.
            // A null collection throws here.
            if (!string.IsNullOrEmpty(packagePath) && translations.Count > 0)
            {
                ArchiveContext context = new ArchiveContext();

                foreach (var translation in translations)
                {
                    context.AddTranslation(translation);
                }

                // The result is whatever the serializer reports. All translations go into one
                // archive.
                serialization = ArchiveSerializer.Serialize(packagePath, context, new ExportControlOptions());
            }

            return serialization;
        }
        #endregion

        #region Additional methods

        public IEnumerable<ChangedEntity> RetrieveDeleteChanges(IEnumerable<ReportTranslation> translationsToDelete)
        {
            var changedEntities = new List<ChangedEntity>();
            if (translationsToDelete != null)
            {
                foreach (ReportTranslation translation in translationsToDelete)
                {
                    // Each change set is computed against null, which describes the removal of
                    // that translation. A null input gives an empty list.
                    changedEntities.AddRange(ManagerBCHelper.GetChanges(translation, null, this.Cache));
                }
            }

            return changedEntities;
        }

        public List<BrokenRule> SaveTranslations(IEnumerable<ReportTranslation> translationsToSave)
        {
            var brokenRules = new List<BrokenRule>();
            foreach (ReportTranslation translation in translationsToSave)
            {
                List<BrokenRule> brokens = null;

                // Whether a translation is stored is decided only by the cache. A cached
                // translation with no texts is deleted rather than updated. An uncached one with
                // no texts is skipped and adds no broken rules.
                if (this.Cache.Contains(translation.Id))
                {
                    if (translation.Translations.Count > 0)
                    {
                        brokens = this.Update(translation);
                    }
                    else
                    {
                        brokens = this.Delete(translation);
                    }
                }
                else if (translation.Translations.Count > 0)
                {
                    brokens = this.Insert(translation);
                }

                if (brokens != null)
                {
                    brokenRules.AddRange(brokens);
                }
            }

            return brokenRules;
        }

        #endregion

        #region private methods
        
        /// <summary>
        /// This method fetches translations, that correspond to specified ids.
        /// </summary>
        /// <param name="translationIds">list of block translation ids</param>
        /// <returns></returns>
        private EntityCollection<ReportTranslation> FindTranslationsById(Guid[] translationIds)
        {
            EntityCollection<ReportTranslation> translations = new EntityCollection<ReportTranslation>();
            // A null id array gives an empty collection. Ids that no longer resolve are skipped.
            if (translationIds != null)
            {
                foreach (Guid translationId in translationIds)
                {
                    ReportTranslation translation = this.Get(translationId);
                    if (translation != null)
                    {
                        translations.Add(translation);
                    }
                }
            }
            return translations;
        }

        /// <summary>
        /// This method returns collection of report/block translations. 
        /// </summary>
        /// <param name="filterByReport">Determines if we need report translations or block translations</param>
        /// <returns></returns>
        private EntityCollection<ReportTranslation> GetFilteredTranslations(bool filterByReport)
        {
            EntityCollection<ReportTranslation> filteredTranslations = new EntityCollection<ReportTranslation>();
            // A null parent type with Guid.Empty is used here to request ids across all parents.
            Guid[] translationIds = GetIdsByParent(null, Guid.Empty);

            foreach (Guid translationId in translationIds)
            {
                ReportTranslation translation = this.Get(translationId);
                if (translation == null)
                {
                    continue;
                }

                // A translation appears in only one result, depending on which parent id it has.
                // One with neither id appears in neither.
                if (filterByReport)
                {
                    if (translation.ReportDefinitionId.HasValue)
                    {
                        filteredTranslations.Add(translation);
                    }
                }
                else
                {
                    if (translation.ReportBlockId.HasValue)
                    {
                        filteredTranslations.Add(translation);
                    }
                }
            }
            return filteredTranslations;
        }

        #endregion

        #region ICompositeIdDataTransferManager

        public bool AlwaysOverwrite 
        {
            get
            {
                // Incoming translations always replace existing ones at the target.
                return true;
            }
        }

        public override HashSet<string> ComparisonFieldsToIgnore
        {
            get
            {
                // _isActive is ignored when comparing entities, so a change only to it does not
                // count as a difference. A new set is built on each read.
                return new HashSet<string>(new string[] { "_isActive" });
            }
        }

        public override bool IsCopyAllowed(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            ReportTranslation translation = entity as ReportTranslation;

            // Copying is allowed only when no available entity already has the same report
            // definition id and locale.
            return translation != null && ReportingEntityHelper.FindMatchingEntity(translation, this, availableEntities) == null;
        }

        #region Source context (export)

        public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            List<IDataMoverIntegration> result = new List<IDataMoverIntegration>();

            if (transactionManager != null)
            {
                var entities = transactionManager.GetAllItems(typeof(ReportTranslation), null);

                if (entities != null)
                {
                    foreach (var entity in entities)
                    {
                        ReportTranslation tr = entity as ReportTranslation;

                        // Only report definition translations are offered for transfer. Block
                        // translations are never exported by this path.
                        if (tr.ReportDefinitionId.HasValue)
                        {
                            result.Add(tr);
                        }
                    }
                }
            }

            return result;
        }

        #endregion

        #region Entity association

        public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
        {
            ReportTranslation reportTranslation = copyEntity as ReportTranslation;

            // With no translation or an empty target id, no entity is created and null is
            // returned.
            if (reportTranslation != null && id != Guid.Empty)
            {
                // clone original (source) translation and its entity id!
                ReportTranslation cloneTranslation = reportTranslation.Clone() as ReportTranslation;
                // The clone keeps all source values except the id, which becomes the target id.
                // ReportDefinitionId is remapped later in UpdateReferences.
                cloneTranslation.Id = id;
                return cloneTranslation;
            }

            return null;
        }

        #region Reporting Entity Formatting

        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            ReportTranslation translation = entity as ReportTranslation;
            if (translation != null)
            {
                // The locale is inserted as literal text, and the report definition name fills
                // {0}. For example, the "de-DE" translation of a report named Sales is shown as
                // "Sales (de-DE)". A block translation adds no parameter.
                displayNameFormat = "{0} (" + translation.Locale + ")";
                parameters = new List<ReportingEntityDescriptor>(1);

                if (translation.ReportDefinitionId != null)
                {
                    parameters.Add(new ReportingEntityDescriptor(translation.ReportDefinitionId.Value, typeof(ReportDefinition)));
                }
            }
            else
            {
                displayNameFormat = string.Empty;
                parameters = null;
            }
        }

        public override void FormattedEntityDisplayName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            ReportTranslation translation = entity as ReportTranslation;

            parameters = null;
            // The resource format receives the locale as its only argument, formatted with the
            // invariant culture.
            displayNameFormat = translation != null ?
                                string.Format(CultureInfo.InvariantCulture, 
                                              ReportingResourceHelper.GetResourceString("DataMover_DisplayName_Translation"), 
                                              translation.Locale) :
                                string.Empty;
        }

        #endregion

        public override void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, DataTransferEntityMapping entityMapping, TransferTargetInfo transferTarget)
        {
            ReportTranslation reportTranslation = entity as ReportTranslation;

            if (reportTranslation != null)
            {
                if (entityMapping != null)
                {
                    IDataMoverIntegration mappedEntity;

                    // The id is rewritten only when the mapping holds an associated entity for the
                    // source report definition. Otherwise the source id stays.
                    if (reportTranslation.ReportDefinitionId.HasValue && entityMapping.TryFindAssociatedEntity(reportTranslation.ReportDefinitionId.Value, out mappedEntity))
                    {
                        reportTranslation.ReportDefinitionId = mappedEntity.EntityId;
                    }
                }
                // else retain original value!
            }
        }

        public override EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            ReportTranslation reportTranslation = entity as ReportTranslation;

            if (reportTranslation != null)
            {
                EntityAssociations associations = new EntityAssociations(reportTranslation);

                // add report/block translate locale dependency
                List<IDataMoverIntegration> availableLocales;
                
                if (availableEntities.TryFindTransferEntities(typeof(ReportingLanguage), out availableLocales))
                {
                    foreach (IDataMoverIntegration availableLocale in availableLocales)
                    {
                        ReportingLanguage locale = availableLocale as ReportingLanguage;

                        // Locales are compared exactly here (case-sensitive). Only the first
                        // matching language is added as a dependency.
                        if (locale != null && locale.Locale == reportTranslation.Locale)
                        {
                            associations.AddAssociation(locale);
                            break;
                        }
                    }
                }

                // The report definition becomes a dependency only if it is among the available
                // transfer entities.
                if (reportTranslation.ReportDefinitionId.HasValue)
                {
                    var availableReport = ReportingEntityHelper.FindAvailableEntity(reportTranslation.ReportDefinitionId.Value, typeof(ReportDefinition), availableEntities);

                    if (availableReport != null)
                    {
                        associations.AddAssociation(availableReport);
                    }
                }

                return associations;
            }

            return null;
        }

        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            // Translations are always transferred by the system provider, whatever the entity.
            return TransferProviderType.System;
        }

        #endregion

        public override bool CanEntityBeDisplayed(IDataMoverIntegration entity, bool isHierarchicTree, DataTransferEntities availableEntities)
        {
            ReportTranslation translation = entity as ReportTranslation;
            if (translation == null)
            {
                return false;
            }

            // In the tree view a translation is shown only under a report definition that is
            // present and displayable itself. The flat view always shows it.
            if (isHierarchicTree)
            {
                // we are displaying hierarchic tree structure, translation can only be dependent on report definition
                ReportDefinition report;
                if (availableEntities.TryFindTransferEntity(translation.ReportDefinitionId.Value, out report))
                {
                    return ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().CanEntityBeDisplayed(report, isHierarchicTree, availableEntities);
                }

                return false;
            }

            return true;
        }

        public IDataMoverIntegration FindMatchingEntity(IDataMoverIntegration matchingEntity, IEnumerable<IDataMoverIntegration> availableEntities)
        {
            if (availableEntities != null)
            {
                var translation = matchingEntity as ReportTranslation;

                if (translation != null)
                {
                    foreach (IDataMoverIntegration entity in availableEntities)
                    {
                        var t = entity as ReportTranslation;

                        // Two translations match when their report definition ids are equal, with
                        // both null counting as equal, and their locales are equal ignoring case
                        // under the invariant culture. Block ids are not compared.
                        if (t != null && t.ReportDefinitionId == translation.ReportDefinitionId && String.Compare(t.Locale, translation.Locale, true, CultureInfo.InvariantCulture) == 0)
                        {
                            return t;
                        }
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
