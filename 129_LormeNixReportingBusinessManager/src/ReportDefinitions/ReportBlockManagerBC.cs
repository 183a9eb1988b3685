/*
 * Manages report blocks (reusable report template fragments): it loads them with their shared
 * image and localized text, deletes them with their category links and translations, and lists the
 * reports that use them. It also moves blocks between systems. Export gathers a block's
 * dependencies into an archive context, and package import turns that context into one list of
 * changes that is applied in a single step. The data-mover overrides clone blocks, remap their
 * image and template references, and report the translations they contain. Several steps share the
 * fixed imported-blocks category, which receives imported blocks when no category is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.BaseClasses;

using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using System.Xml;

using mTable = LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using mBLogic = LormeNix.Reporting.BusinessLogic;
using mBEntity = LormeNix.Reporting.BusinessEntities;
using LocaleEntities = LormeNix.Reporting.BusinessEntities;
using mManagers = LormeNix.Reporting.BusinessManagers;
using mManagerHelper = LormeNix.Reporting.BusinessManagers.Helpers;
using mSettings = LormeNix.Reporting.BusinessManagers.Settings;

namespace LormeNix.Reporting.BusinessManagers.ReportDefinitions
{
    /// <summary>
    /// Save, get and cache handling come from the generic base manager; this class adds the links
    /// to categories, translations, shared images and report templates.
    /// </summary>
    public class ReportBlockManagerBC : BaseParentManagerBC<mTable.ReportBlock, ReportBlockManagerBC>, IReportTemplateHandlingManagerBC<mTable.ReportBlock>, IOverwriteValidatingDataTransferManager
    {
        /// <summary>
        /// Fixed id of the category that imported blocks are placed in when no target category is
        /// given. Import creates it with localized name and description if it does not exist yet.
        /// </summary>
        private static readonly Guid _importedBlocksCategoryId = new Guid("55CADC97-676A-44a6-8E31-111CFE66E47F");

        #region Protected Methods

        /// <summary>
        /// Called by the base manager when it loads a block. It attaches the referenced shared
        /// image and then localizes the entity. Returning false when the referenced image cannot be
        /// found means the block is not realized; a block with no image id always succeeds.
        /// </summary>
        protected override bool Realize(mTable.ReportBlock entity)
        {
            if (entity.SharedImageId != null)
            {
                mBEntity.ImageLibrary.SharedImage sharedImage = ManagerBCMapper.Instance.GetManagerBC<mManagers.ImageLibrary.SharedImageManagerBC, mBEntity.ImageLibrary.SharedImage>().Get(entity.SharedImageId.Value);
                if (sharedImage == null) return false;
                entity.SharedImage = sharedImage;
            }

            mManagers.Helpers.EntityTranslationHelper.LocalizeEntity(entity);

            return true;

        }

        /// <summary>
        /// Same steps as Realize, but the image is read with GetEntityBypassingCache, so a cached
        /// image does not stand in for the stored one.
        /// </summary>
        protected override bool RealizeBypassingCache(mTable.ReportBlock entity)
        {
            if (entity.SharedImageId != null)
            {
                mBEntity.ImageLibrary.SharedImage sharedImage = ManagerBCMapper.Instance
                                                                           .GetManagerBC<mManagers.ImageLibrary.SharedImageManagerBC, mBEntity.ImageLibrary.SharedImage>()
                                                                           .GetEntityBypassingCache(entity.SharedImageId.Value);
                if (sharedImage == null) return false;
                entity.SharedImage = sharedImage;
            }

            mManagers.Helpers.EntityTranslationHelper.LocalizeEntity(entity);

            return true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Builds every change before applying any of them: the block is unlinked from its
        /// categories, its translations are removed, and the block itself is removed last.
        /// ManagerBCHelper.GetChanges is given the block as the old value and null as the new
        /// value. All changes then go to UpdateChangesInternal together.
        /// </summary>
        public override List<BrokenRule> Delete(mTable.ReportBlock entity)
        {
            List<ChangedEntity> changes = new List<ChangedEntity>();

            changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, mTable.ReportBlockCategory>().GetChangesToRemoveReportBlock(entity));

            var transMgrBc = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, mTable.ReportTranslation>();
            EntityCollection<mTable.ReportTranslation> translations = transMgrBc.GetByReportBlock(entity);
            changes.AddRange(transMgrBc.RetrieveDeleteChanges(translations));

            changes.AddRange(ManagerBCHelper.GetChanges(entity, null, Cache));

            return UpdateChangesInternal(changes, true);
        }

        /// <summary>
        /// Bulk version of Delete. The HashSet removes duplicate ids, so a block passed twice is
        /// handled once. Category changes are computed for every id. Translation and block changes
        /// are built only for ids that Get still finds, so ids that are already gone add nothing.
        /// </summary>
        public List<BrokenRule> Delete(ICollection<mTable.ReportBlock> blocks)
        {
            HashSet<Guid> blockIds = new HashSet<Guid>();
            foreach (mTable.ReportBlock item in blocks)
            {
                blockIds.Add(item.Id);
            }

            var changes = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, mTable.ReportBlockCategory>().GetChangesToRemoveReportBlocks(blockIds);

            var transMgrBc = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, mTable.ReportTranslation>();
            foreach (Guid id in blockIds)
            {
                // The block is fetched again by id, so translations are found from the managed
                // instance and not from the caller's copy.
                mTable.ReportBlock block = this.Get(id);
                if (block != null)
                {
                    EntityCollection<mTable.ReportTranslation> translations = transMgrBc.GetByReportBlock(block);
                    changes.AddRange(transMgrBc.RetrieveDeleteChanges(translations));

                    changes.AddRange(ManagerBCHelper.GetChanges(block, null, Cache));
                }
            }
            return UpdateChangesInternal(changes, true);
        }

        /// <summary>
        /// The uniqueness check is done by the business-logic custom function, which is given the
        /// whole block.
        /// </summary>
        public bool IsNameUnique(mTable.ReportBlock block)
        {
            return (bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(mBLogic.ReportDefinitions.ReportBlockBC.CustomFunction.IsNameUnique, typeof(mTable.ReportBlock), block);
        }

        /// <summary>
        /// Returns an empty array for null or empty input, without calling the business logic.
        /// Otherwise the block ids are deduplicated, the custom function returns the ids of the
        /// reports that use any of them, and each id is loaded through the report definition
        /// manager. Ids that no longer resolve are left out, so the result can be shorter than the
        /// id list.
        /// </summary>
        public IList<mBEntity.ReportDefinitions.ReportDefinition> GetReportsWhichReferenceBlock(IList<mTable.ReportBlock> blocks)
        {
            if (blocks != null && blocks.Count > 0)
            {
                HashSet<Guid> blockIds = new HashSet<Guid>();
                foreach (var item in blocks)
                {
                    blockIds.Add(item.Id);
                }

                var reportIds = TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<Guid>, mBEntity.ReportDefinitions.ReportDefinition>(mBLogic.ReportDefinitions.ReportDefinitionBC.CustomFunction.GetReportsWhichUseBlocks, blockIds);

                List<mBEntity.ReportDefinitions.ReportDefinition> reports = new List<mBEntity.ReportDefinitions.ReportDefinition>(reportIds.Count);
                var reportMgr = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, mBEntity.ReportDefinitions.ReportDefinition>();
                foreach (Guid id in reportIds)
                {
                    mBEntity.ReportDefinitions.ReportDefinition report = reportMgr.Get(id);
                    if (report != null)
                    {
                        reports.Add(report);
                    }
                }

                return reports;
            }

            return new mBEntity.ReportDefinitions.ReportDefinition[0];
        }

        /// <summary>
        /// The image is only assigned when the imported-blocks category exists and has no image
        /// yet. The image is created from the supplied resource key and assigned to the instance
        /// that Get returned.
        /// </summary>
        public static void EnsureImportedBlocksCategoryHasImage(System.Windows.ComponentResourceKey imageResourceKey)
        {
            var category = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, mTable.ReportBlockCategory>().Get(_importedBlocksCategoryId);
            if (category != null && category.SharedImage == null)
            {
                category.SharedImage = mManagers.ImageLibrary.SharedImageManagerBC.CreateDummySharedImage(mManagers.ImageLibrary.SharedImageManagerBC.ImportedBlocksCategoryImageId, imageResourceKey);
            }
        }

        /// <summary>
        /// Adds what a block needs to an export archive. FindDependancies returns null only for a
        /// null block, so a null block adds nothing; otherwise the block's translations are added
        /// first and then its dependencies are inserted.
        /// </summary>
        internal static void FindPackageDependancies(mTable.ReportBlock block, mManagerHelper.ArchiveContext archiveContext)
        {
            var entityAssociations = FindDependancies(block, null, true);

            if (entityAssociations != null)
            {
                FindDependantTranslations(block, archiveContext);
                ReportDefinitionManagerBC.InsertPackageDependancies(entityAssociations, archiveContext);
            }
        }

        /// <summary>
        /// Collects what a block depends on: its shared image, the entities and style names found
        /// in its RDL template, any offered category that contains it, and reporting settings. When
        /// availableEntities is null, images are looked up from the block itself and no categories
        /// are checked. User settings are included only when includeUserSettings is true.
        /// </summary>
        internal static mManagerHelper.EntityAssociations FindDependancies(mTable.ReportBlock block, mManagerHelper.DataTransferEntities availableEntities, bool includeUserSettings)
        {
            if (block == null) return null;

            var entityAssociations = new mManagerHelper.EntityAssociations(block);

            if (block.SharedImageId != null)
            {
                // FindAvailableEntity may return null, and then no image association is added.
                var transferEntity = mManagerHelper.ReportingEntityHelper.FindAvailableEntity(block.SharedImageId.Value, typeof(mBEntity.ImageLibrary.SharedImage), availableEntities, block.SharedImage);
                if (transferEntity != null)
                {
                    entityAssociations.AddAssociation(transferEntity);
                }
            }

            var templateAssociations = ReportDefinitionManagerBC.AnalyseRdlTemplate(block, block.Template, availableEntities);
            if (templateAssociations != null)
            {
                entityAssociations.AddAssociationRange(templateAssociations.AssociatedEntities);
                // The style names replace any style names already on the associations object; they
                // are not merged.
                entityAssociations.StyleNames = templateAssociations.StyleNames;
            }

            // It is possible that they have provided a category which contains blocks. If so then use this.
            List<mBEntity.IDataMoverIntegration> categories;
            if (availableEntities != null && availableEntities.TryFindTransferEntities(typeof(mTable.ReportBlockCategory), out categories))
            {
                foreach (var item in categories)
                {
                    var category = item as mTable.ReportBlockCategory;
                    if (category != null)
                    {
                        foreach (var innerItem in category.ReportBlocks)
                        {
                            if (innerItem.Id == block.Id)
                            {
                                entityAssociations.AddAssociation(category);
                                // The break only stops the search inside the current category, so
                                // the block is linked to every offered category that contains it.
                                break;
                            }
                        }
                    }
                }
            }

            // The block quite possibly has overriden settings used to generate the frame images.
            entityAssociations.AddAssociationRange(mSettings.ReportingSettingsManagerBC.FindReportDependantReportingSettings(block, null, includeUserSettings));

            return entityAssociations;
        }

        /// <summary>
        /// Each block is handed to the context's AddReportBlock in the order given; the context is
        /// returned without further processing.
        /// </summary>
        public static mManagerHelper.ArchiveContext CreateExportContext(IEnumerable<mTable.ReportBlock> blocks)
        {
            var context = new mManagerHelper.ArchiveContext();

            foreach (var item in blocks)
            {
                context.AddReportBlock(item);
            }

            return context;
        }

        /// <summary>
        /// Builds the changes for importing blocks and placing them in categories; nothing is saved
        /// here. Each incoming block is compared with the stored block of the same id, and the
        /// stored instance, when there is one, is the one used for category placement. If
        /// categories are given, blocks go either to the categories named in categoryRelations or
        /// to every category. If not, new blocks go to the imported-blocks category. Nothing is
        /// done when blocks is empty.
        /// </summary>
        public IEnumerable<ChangedEntity> ImportReportBlocks(ICollection<mTable.ReportBlock> blocks, ICollection<mTable.ReportBlockCategory> categories, Dictionary<Guid, List<Guid>> categoryRelations, bool restoreCatagory)
        {
            List<ChangedEntity> changes = new List<ChangedEntity>();

            var hasCategories = categories != null && categories.Count > 0;

            if (blocks.Count > 0)
            {
                var realBlocks = new List<mTable.ReportBlock>(blocks.Count);
                foreach (var item in blocks)
                {
                    var existingBlock = this.Get(item.Id);
                    // An incoming block with no stored counterpart gives an insert-style change
                    // (null old value). A block that already exists is compared against the stored
                    // copy.
                    changes.AddRange(ManagerBCHelper.GetChanges(existingBlock, item, Cache));
                    realBlocks.Add(existingBlock ?? item);
                }

                // Save the clever effort of updating individual blocks later.
                if (hasCategories)
                {
                    // Restoring the original placement requires every block id to be a key in
                    // categoryRelations, and every given category to have at least one block
                    // mapped to it. Otherwise the dictionary lookups below throw. With an empty
                    // relation map, every block goes to every category.
                    if (restoreCatagory && categoryRelations.Count > 0)
                    {
                        Dictionary<Guid, List<mTable.ReportBlock>> categoryBlocks = new Dictionary<Guid, List<mTable.ReportBlock>>(categories.Count);
                        foreach (var block in realBlocks)
                        {
                            foreach (var categoryId in categoryRelations[block.Id])
                            {
                                if (!categoryBlocks.ContainsKey(categoryId))
                                {
                                    categoryBlocks[categoryId] = new List<mTable.ReportBlock>();
                                }
                                categoryBlocks[categoryId].Add(block);
                            }
                        }

                        foreach (var category in categories)
                        {
                            ReportBlockCategoryManagerBC.AppendBlocksToCategory(category, categoryBlocks[category.Id]);
                        }
                    }
                    else
                    {
                        // Without relation data, every imported block is appended to each of the
                        // given categories.
                        foreach (var category in categories)
                        {
                            ReportBlockCategoryManagerBC.AppendBlocksToCategory(category, realBlocks);
                        }
                    }
                }
                else
                {
                    // A null categories argument is replaced by a local list. A non-null, empty
                    // list passed in by the caller is added to directly, so the caller sees the
                    // imported-blocks category afterwards.
                    if (categories == null)
                    {
                        categories = new List<mTable.ReportBlockCategory>(1);
                    }

                    var category = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, mTable.ReportBlockCategory>().Get(_importedBlocksCategoryId);
                    if (category != null)
                    {
                        // The stored category is cloned so that appending blocks does not change
                        // the cached instance before the import changes are applied.
                        var clone = category.Clone() as mTable.ReportBlockCategory;
                        categories.Add(clone);
                        category = clone;
                    }
                    else
                    {
                        // First import on this system: the category is created in memory with the
                        // fixed id and localized text. ImportCategories then turns it into an
                        // insert.
                        category = new mTable.ReportBlockCategory(_importedBlocksCategoryId,
                                                                  LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ImportedBlockCategory_Name"),
                                                                  LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ImportedBlockCategory_Description"),
                                                                  null, 0, true, true, default(System.Data.SqlTypes.SqlBinary));
                        categories.Add(category);
                    }

                    // Only try to insert the new additional blocks
                    List<mTable.ReportBlock> additionalBlocks = new List<mTable.ReportBlock>(realBlocks.Count);
                    foreach (var item in realBlocks)
                    {
                        if (ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, mTable.ReportBlock>().Get(item.Id) == null)
                        {
                            additionalBlocks.Add(item);
                        }
                    }

                    if (additionalBlocks.Count > 0)
                    {
                        ReportBlockCategoryManagerBC.AppendBlocksToCategory(category, additionalBlocks);
                    }
                }


                // The category changes are built after the blocks have been appended, so each
                // category change includes its new block list.
                changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, mTable.ReportBlockCategory>().ImportCategories(categories));
            }

            return changes;
        }

        /// <summary>
        /// Imports a whole archive and returns the failures; ServiceException and all other
        /// exceptions are turned into BrokenRule entries and not rethrown. The order is: build
        /// changes, post-process them, apply them in import mode, then refresh caches and category
        /// references only if CanContinue accepts the errors.
        /// </summary>
        public ICollection<BrokenRule> ImportBlocksFromPackage(mManagerHelper.ArchiveContext context, mManagerHelper.ImportControlOptions controlOptions)
        {
            List<BrokenRule> errors = new List<BrokenRule>();
            try
            {
                List<ChangedEntity> changes = this.ImportReportBlocks(context, controlOptions);
                mManagerHelper.ImportControlOptions.PostProcessImportChanges(changes);

                // This is checked before the changes are applied, so the parameter-value and
                // context caches can be cleared afterwards when values were deleted.
                bool DeletingParameterValues = mManagerHelper.ImportControlOptions.HasParameterValueDeletionChanges(changes);

                // The changes are applied inside the scope returned by EnterImportMode, and the
                // using block disposes that scope as soon as the update returns.
                using (mBLogic.SecurityContext.Instance.EnterImportMode())
                {
                    errors.AddRange(this.UpdateChangesInternal(changes, true));
                }

                if (mManagerHelper.ImportControlOptions.CanContinue(errors))
                {
                    if (DeletingParameterValues)
                    {
                        OutputContext.ParameterValueManagerBC.ClearCache();
                        OutputContext.ContextManagerBC.ClearCache();
                    }

                    // The category list on controlOptions holds the working copies used for
                    // import. Here each one is replaced by the instance the manager now returns.
                    // Categories that are no longer found are dropped, so the caller's list can
                    // get shorter.
                    if (controlOptions.ReportBlockCategories.Count > 0)
                    {
                        // At this point, we may be importing into a category, so we will return updated references which will
                        // hold up to date cached info.
                        var cachedCategories = new List<mTable.ReportBlockCategory>(controlOptions.ReportBlockCategories.Count);
                        var manager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, mTable.ReportBlockCategory>();
                        foreach (var item in controlOptions.ReportBlockCategories)
                        {
                            var changedItem = manager.Get(item.Id);
                            if (changedItem != null)
                            {
                                cachedCategories.Add(changedItem);
                            }

                        }

                        controlOptions.ReportBlockCategories = cachedCategories;
                    }
                }
            }
            catch (ServiceException serviceException)
            {
                errors.Add(new BrokenRule(mManagerHelper.ImportControlOptions.BuildImportExceptionMessage(serviceException), null));
            }
            catch (Exception otherException)
            {
                // Exceptions that are not ServiceException are also passed to the shared exception
                // handler before being reported as a broken rule.
                ExceptionHelper.Instance.ProcessException(otherException);
                errors.Add(new BrokenRule(mManagerHelper.ImportControlOptions.BuildImportExceptionMessage(otherException), null));
            }

            return errors;
        }

        #endregion

        #region Private/Internal Methods

        /// <summary>
        /// Each translation stored for the block is added to the archive under that block; a block
        /// with no translations adds nothing.
        /// </summary>
        private static void FindDependantTranslations(mTable.ReportBlock block, mManagerHelper.ArchiveContext context)
        {
            var manager = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, mTable.ReportTranslation>();
            var localizedTemplates = manager.GetByReportBlock(block);
            foreach (var item in localizedTemplates)
            {
                context.AddTranslation(block, item);
            }
        }

        /// <summary>
        /// Builds the change list for a whole archive in dependency order. Styles, parameters,
        /// images, report definitions and settings come before the blocks that refer to them, and
        /// translations come last, after their blocks. The list is applied later in one call, so
        /// nothing is stored while it is built.
        /// </summary>
        private List<ChangedEntity> ImportReportBlocks(mManagerHelper.ArchiveContext context, mManagerHelper.ImportControlOptions controlOptions)
        {
            List<ChangedEntity> changes = new List<ChangedEntity>();

            var reportSettingsManager = ManagerBCMapper.Instance.GetManagerBC<mSettings.ReportingSettingsManagerBC, mBEntity.Settings.ReportingSettings>();

            changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, mTable.ReportStyleSheet>()
                                                      .ImportStylesIntoStyleSheet(context.ReportStyles));

            changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, mTable.ReportParameterDefinition>()
                                                     .ImportParameters(context.ReportParameters));

            changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<mManagers.ImageLibrary.SharedImageManagerBC, mBEntity.ImageLibrary.SharedImage>()
                                                     .ImportImages(context.SharedImages));

            changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, mTable.ReportDefinition>()
                                                     .ImportReportDefinitions(context.ReportDefinitions));

            changes.AddRange(reportSettingsManager.ImportSettings(context.ReportingSettings));
            changes.AddRange(reportSettingsManager.ImportFrameImageSettings(context.FrameImageSettingsXml));
            changes.AddRange(reportSettingsManager.ImportMemberImageSettings(context.MemberImageSettingsXml));

            // The target categories depend on the options. RestoreCatagory uses the archive's own
            // categories with their relations. AddToExistingCategory with a non-empty selection
            // uses clones of the chosen categories. Any other case passes an empty list, which
            // sends new blocks to the imported-blocks category.
            List<mTable.ReportBlockCategory> categories;
            if (controlOptions.RestoreCatagory)
            {
                categories = new List<mTable.ReportBlockCategory>(context.BlockCategories);
            }
            else if (controlOptions.AddToExistingCategory && controlOptions.ReportBlockCategories.Count > 0)
            {
                categories = new List<mTable.ReportBlockCategory>(controlOptions.ReportBlockCategories.Count);
                foreach (var item in controlOptions.ReportBlockCategories)
                {
                    // Clones keep the caller's category objects unchanged while blocks are
                    // appended for the import.
                    categories.Add(item.Clone() as mTable.ReportBlockCategory);
                }
            }
            else
            {
                categories = new List<mTable.ReportBlockCategory>();
            }

            // Passing the list instead of null lets ImportReportBlocks add the imported-blocks
            // category to it, so the options below can report that category back to the caller.
            changes.AddRange(ImportReportBlocks(context.ReportBlocks, categories, context.BlockCategoryRelations, controlOptions.RestoreCatagory));

            if (categories != null)
            {
                // categories is always assigned above, so the options always receive the working
                // list. ImportBlocksFromPackage later swaps it for cached instances.
                controlOptions.ReportBlockCategories = categories;
            }

            // Translations need the archive's language list as well as the translation records.
            changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, mTable.ReportTranslation>()
                                                     .ImportTranslations(context.ReportTranslations, context.ReportingLanguages));

            return changes;
        }

        #endregion

        #region Protected/Internal Overrides

        /// <summary>
        /// A new set is built on every read. Only the "_isActive" field is skipped when blocks are
        /// compared, so a difference in that field alone does not count as a difference.
        /// </summary>
        public override HashSet<string> ComparisonFieldsToIgnore
        {
            get { return new HashSet<string>(new string[] { "_isActive" }); }
        }
        #endregion

        #region IDataMoverIntegration Members

        /// <summary>
        /// Returns false when no transaction manager or entity is given. Otherwise it uses the same
        /// custom function as IsNameUnique, but on the supplied transaction manager rather than the
        /// default one.
        /// </summary>
        public override bool IsEntityNameUnique(TransactionManager transactionManager, mBEntity.IDataMoverIntegration entity, mBEntity.IDataMoverIntegration parentEntity, mManagerHelper.TransferTargetInfo transferTarget)
        {
            return transactionManager != null && entity != null && (bool)transactionManager.ExecuteCustomFunction(mBLogic.ReportDefinitions.ReportBlockBC.CustomFunction.IsNameUnique, typeof(mTable.ReportBlock), entity);
        }

        /// <summary>
        /// Returns an empty list, not null, when there is no transaction manager or it returns no
        /// items. Items that are not report blocks are skipped.
        /// </summary>
        public override List<mBEntity.IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, mManagerHelper.DataTransferEntities availableEntities)
        {
            var items = new List<mBEntity.IDataMoverIntegration>();
            if (transactionManager != null)
            {
                var transferItems = transactionManager.GetAllItems(typeof(mTable.ReportBlock));
                if (transferItems != null)
                {
                    foreach (var item in transferItems)
                    {
                        var report = item as mTable.ReportBlock;
                        if (report != null)
                        {
                            items.Add(report);
                        }
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Produces a copy of the block under the new id, leaving the source entity unchanged. Null
        /// is returned when the entity is not a report block or the id is Guid.Empty.
        /// </summary>
        public override mBEntity.IDataMoverIntegration CreateEntityToSave(Guid id, mBEntity.IDataMoverIntegration copyEntity, TransactionManager transactionManager, mManagerHelper.TransferTargetInfo transferTarget)
        {
            var report = copyEntity as mTable.ReportBlock;
            if (report != null && id != Guid.Empty)
            {
                var newReportBlock = report.Clone() as mTable.ReportBlock;
                newReportBlock.Id = id;
                return newReportBlock;
            }
            return null;
        }

        /// <summary>
        /// The block's display name is used as a plain format string with no parameters. A
        /// non-block entity gets an empty string.
        /// </summary>
        public override void FormattedEntityDisplayFullName(mBEntity.IDataMoverIntegration entity, out string displayNameFormat, out IList<mManagerHelper.ReportingEntityDescriptor> parameters)
        {
            var report = entity as mTable.ReportBlock;
            displayNameFormat = report != null ? report.EntityDisplayName : string.Empty;
            parameters = null;
        }

        /// <summary>
        /// Rewrites a transferred block so that it points at entities on the target side. The image
        /// id is remapped only when the mapping knows it; otherwise it is left as is. The template
        /// is always run through UpdateTemplateReferences when a mapping is given.
        /// </summary>
        public override void UpdateReferences(mBEntity.IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, mManagerHelper.DataTransferEntityMapping entityMapping, mManagerHelper.TransferTargetInfo transferTarget)
        {
            var block = entity as mTable.ReportBlock;
            if (block != null && entityMapping != null)
            {
                if (block.SharedImageId != null)
                {
                    mBEntity.IDataMoverIntegration transferEntity;
                    if (entityMapping.TryFindAssociatedEntity(block.SharedImageId.Value, out transferEntity))
                    {
                        // The loaded image object is cleared so that it does not keep referring to
                        // the source-side image once the id has changed.
                        block.SharedImage = null;
                        block.SharedImageId = transferEntity.EntityId;
                    }
                }

                block.Template = ReportDefinitionManagerBC.UpdateTemplateReferences(block, block.Template, entityMapping, true);
            }
        }

        /// <summary>
        /// User settings are excluded here (false), unlike package export, which requests them.
        /// </summary>
        public override mManagerHelper.EntityAssociations RetrieveDependencies(mBEntity.IDataMoverIntegration entity, mManagerHelper.DataTransferEntities availableEntities)
        {
            return FindDependancies(entity as mTable.ReportBlock, availableEntities, false);
        }

        /// <summary>
        /// Returns null when the entity is not a block or no available entities are given.
        /// Otherwise it returns the offered block translations whose translation points at this
        /// block; this list can be empty.
        /// </summary>
        public override IList<mBEntity.IDataMoverIntegration> ContainedEntities(mBEntity.IDataMoverIntegration entity, mManagerHelper.DataTransferEntities availableEntities)
        {
            var block = entity as mTable.ReportBlock;
            if (block != null && availableEntities != null)
            {
                var retVal = new List<mBEntity.IDataMoverIntegration>();
                List<mBEntity.IDataMoverIntegration> entityTransferList;
                if (availableEntities.TryFindTransferEntities(typeof(mTable.BlockTranslation), out entityTransferList))
                {
                    foreach (var item in entityTransferList)
                    {
                        var blockTranslation = item as mTable.BlockTranslation;
                        if (blockTranslation != null)
                        {
                            if (blockTranslation.Translation.ReportBlockId != null)
                            {
                                if (blockTranslation.Translation.ReportBlockId == block.Id)
                                {
                                    retVal.Add(item); //add the block translation used in the search
                                }
                            }
                        }
                    }
                }

                return retVal;
            }

            return null;
        }

        /// <summary>
        /// Builds delete changes for the block's stored translations, except those present in
        /// entitiesToIgnore, which are expected to replace them. updatedEntity is always the entity
        /// passed in. The result is null for a non-block and an empty list when the block has no
        /// translations.
        /// </summary>
        public override IList<ChangedEntity> RemoveContent(TransactionManager transactionManager, mBEntity.IDataMoverIntegration entity, mManagerHelper.DataTransferEntities entitiesToIgnore, out mBEntity.IDataMoverIntegration updatedEntity)
        {
            var block = entity as mTable.ReportBlock;
            updatedEntity = entity;

            if (block != null)
            {
                var changes = new List<ChangedEntity>();

                var ids = transactionManager.GetIdsByParent(typeof(mTable.ReportTranslation), typeof(mTable.ReportBlock), block.Id);
                if (ids != null)
                {
                    var translations = new List<mTable.ReportTranslation>();
                    foreach (var id in ids)
                    {
                        mBEntity.IDataMoverIntegration tempEntity;
                        // A translation found among the ignored entities is neither loaded nor
                        // deleted.
                        if (!entitiesToIgnore.TryFindTransferEntity(id, typeof(mTable.ReportTranslation), out tempEntity))
                        {
                            var translation = transactionManager.Get(typeof(mTable.ReportTranslation), id) as mTable.ReportTranslation;
                            if (translation != null) translations.Add(translation);
                        }
                    }

                    changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, mTable.ReportTranslation>().RetrieveDeleteChanges(translations));
                }
                return changes;
            }
            return null;
        }

        /// <summary>
        /// Every report block is classed as a system-provided transfer entity, whatever its
        /// content.
        /// </summary>
        public override mManagerHelper.TransferProviderType GetTransferProviderType(mBEntity.IDataMoverIntegration entity, mManagerHelper.DataTransferEntities availableEntities)
        {
            return mManagerHelper.TransferProviderType.System;
        }

        #endregion
        #region IOverWriteValidatingDataTransferManager

        /// <summary>
        /// Reads the do-not-overwrite flag from the block's template. The method returns true, so
        /// overwriting is allowed, when the block has no template or the template has no such node.
        /// If the node says "true", the result is false. If the node says "false", the result is
        /// true. If the node text is not a boolean, the parse fails, the flag is forced to true and
        /// the result is false.
        /// </summary>
        public bool IsOverwriteValid(mBEntity.IDataMoverIntegration entity)
        {
            bool overWriteIsValid = false;
            var block = entity as mTable.ReportBlock;
            if (block != null && !string.IsNullOrWhiteSpace(block.Template))
            {
                XmlNode doNotOverWritenode;
                if (ReportDefinitionManagerBC.TryGetDoNotOverwriteNode(block.Template, out doNotOverWritenode))
                {
                    if (!bool.TryParse(doNotOverWritenode.InnerText, out overWriteIsValid))
                        overWriteIsValid = true;
                }
            }
            return !overWriteIsValid;
        }

        #endregion

        #region IReportTemplateHandlingManagerBC<ReportBlock> Members

        /// <summary>
        /// Collects the ids of subreports named in the templates of the given blocks. Null entries
        /// are skipped, duplicate block ids are counted once, and blocks with a null template add
        /// no template. Blocks never require report definitions to be updated, so reportsToUpdate
        /// is always empty. The result is true only when at least one subreport id was found.
        /// </summary>
        public bool TryGetRequiredTemplateIds(IEnumerable<mTable.ReportBlock> entities, out ICollection<Guid> reportIds, out ICollection<mTable.ReportDefinition> reportsToUpdate)
        {
            HashSet<Guid> blockIds = new HashSet<Guid>();
            List<string> templates = new List<string>();

            foreach (var item in entities)
            {
                if (item != null && blockIds.Add(item.Id) && item.Template != null)
                {
                    templates.Add(item.Template);
                }
            }
            reportIds = ReportDefinitionManagerBC.GetSubreportIdsFromTemplates(templates);
            reportsToUpdate = new mTable.ReportDefinition[0];
            return reportIds.Count > 0;
        }

        #endregion
    }
}
