using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml;

using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;

using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.DataAccess.ImageLibrary;

using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessManagers.ImageLibrary
{
    /// <summary>
    /// BC API for the <see cref="SharedImage"/> LormeNix.Infrastructure.ManagerBC.
    /// </summary>
    public class SharedImageManagerBC : BaseParentManagerBC<SharedImage, SharedImageManagerBC>
    {
        /// <summary>
        /// ID for the Shared Image Category in which all imported images are placed if they have no category.
        /// </summary>
        public static readonly Guid NoCategoryImageId = new Guid("{AAB829AE-2CF9-4df1-806D-918C0ED74F14}");

        /// <summary>
        /// The GUID identifying an images category that is shrared between all users of LormeNix Design.
        /// </summary>
        public static readonly Guid ImportedImageCategoryId = new Guid("{334B7579-B3EC-424e-803A-1C7390C99AA5}");

        /// <summary>
        /// The GUID identifying an images category that is shrared between all users of LormeNix Design.
        /// </summary>
        public static readonly Guid ImportedBlocksCategoryImageId = new Guid("{B4F0FCE9-9FA0-4744-9632-21BC5BC2EE23}");

        /// <summary>
        /// Event raised when the shared images have changed.
        /// </summary>
        public static event Action OnSharedImagesChanged;


        #region ManagerBC Overrides


        /// <summary>
        /// Realizes the given entity by substituting rehydrated children
        /// and parent entities for any that this entity may have. This
        /// is a front door to the Get method.
        /// </summary>
        /// <param name="entity">
        /// The entity for which to get the parent and children realized
        /// for it.
        /// </param>
        /// <returns>
        /// True if successful, False if not. Returns False if there was
        /// a problem realizing the parent or children for this entity and
        /// they ended up not being realized.
        /// </returns>
        protected override bool Realize(SharedImage entity)
        {
            // safeguard
            if (entity.SharedImageCategoryId != Guid.Empty)
            {
                // A non-empty category id that cannot be resolved makes realization fail instead
                // of leaving a dangling reference; an empty id skips the lookup and still
                // succeeds.
                SharedImageCategory sharedImageCategory = ManagerBCMapper.Instance.GetManagerBC<SharedImageCategoryManagerBC, SharedImageCategory>().Get(entity.SharedImageCategoryId);

                if (sharedImageCategory == null)
                {
                    return false;
                }

                entity.SharedImageCategory = sharedImageCategory;
            }

            EntityTranslationHelper.LocalizeEntity(entity);

            return true;
        }

        /// <summary>
        /// Realizes the given entity by substituting rehydrated children and parent entities for any that this
        /// entity may have, bypassing the cache to query the database once to get the actual entity.  This
        /// is a front door to the GetEntityBypassingCache method.
        /// </summary>
        /// <param name="entity">The entity for which to get the parent and children realized for it.</param>
        /// <returns>
        /// True if successful, False if not.  Returns False if there was a problem realizing the parent or
        /// children for this entity and they ended up not being realized.
        /// </returns>
        protected override bool RealizeBypassingCache(SharedImage entity)
        {
            // safeguard
            if (entity.SharedImageCategoryId != Guid.Empty)
            {
                // Same rule as Realize, but the category is read from the database so a stale
                // cached category is not attached.
                SharedImageCategory sharedImageCategory = ManagerBCMapper.Instance.GetManagerBC<SharedImageCategoryManagerBC, SharedImageCategory>().GetEntityBypassingCache(entity.SharedImageCategoryId);

                if (sharedImageCategory == null)
                {
                    return false;
                }

                entity.SharedImageCategory = sharedImageCategory;
            }

            EntityTranslationHelper.LocalizeEntity(entity);

            return true;
        }


        #endregion


        #region ManagerBC Public Methods


        /// <summary>
        /// Load the image bytes of the <see cref="SharedImage"/>.
        /// </summary>
        /// <param name="sharedImage"></param>
        public static void LoadImageBytes(SharedImage sharedImage)
        {
            LoadImageBytes(sharedImage, TransactionManager.DefaultInstance);
        }

        /// <summary>
        /// Load the image bytes of the <see cref="SharedImage"/> using the specified <see cref="TransactionManager"/>.
        /// </summary>
        /// <param name="sharedImage"></param>
        /// <param name="transactionManager"></param>
        public static void LoadImageBytes(SharedImage sharedImage, TransactionManager transactionManager)
        {
            // A null transaction manager is silently ignored and the image keeps its current
            // bytes.
            if (transactionManager != null)
            {
                transactionManager.ExecuteCustomFunction(SharedImageBC.CustomFunction.LoadImageBytes, typeof(SharedImage), sharedImage);
            }
        }

        /// <summary>
        /// Create a temporary image that belongs to the specified category without actually persisting it
        /// until the caller decides.
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public static SharedImage CreateImageInCategory(SharedImageCategory category)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction(SharedImageBC.CustomFunction.CreateEntityByParent, typeof(SharedImage), category) as SharedImage;
        }

        /// <summary>
        /// Returns the SharedImageId of the supplied SharedImage.
        /// </summary>
        /// <param name="sharedImage">
        /// The SharedImage instance from which to retrieve the SharedImageId
        /// </param>
        /// <returns>
        /// The SharedImageId, or Guid.Empty if given a null instence.
        /// </returns>
        public static Guid GetSharedImageID(SharedImage sharedImage)
        {
            return sharedImage != null ? sharedImage.Id : Guid.Empty;
        }

        /// <summary>
        /// Find a single entity by its GUID using the specified <see cref="TransactionManager"/>.
        /// </summary>
        /// <param name="transactionManager">The source of the GUID.</param>
        /// <param name="entityId">The GUID of the entity to find.</param>
        /// <returns></returns>
        public static SharedImage FindEntity(TransactionManager transactionManager, Guid entityId)
        {
            if (transactionManager != null)
            {
                SharedImage foundEntity = transactionManager.Get(typeof(SharedImage), entityId) as SharedImage;
                if (foundEntity != null)
                {
                    // The cached entity is cloned so that loading bytes and attaching the category
                    // never alter the instance held by the transaction manager.
                    SharedImage copiedEntity = foundEntity.Clone() as SharedImage;
                    // Only local-cache images need their bytes fetched separately; other locations
                    // are returned as stored.
                    if (copiedEntity.DataLocation == DataLocation.EmbeddedImage)
                    {
                        LoadImageBytes(copiedEntity, transactionManager);
                    }

                    SharedImageCategory parentImageCategory = SharedImageCategoryManagerBC.FindEntity(transactionManager, copiedEntity.SharedImageCategoryId, Guid.Empty, null);
                    // When the category cannot be found the clone keeps whatever category
                    // reference it already had.
                    if (parentImageCategory != null)
                    {
                        copiedEntity.SharedImageCategory = parentImageCategory;
                    }

                    return copiedEntity;
                }                
            }

            return null;
        }

        /// <summary>
        /// Write the specified <see cref="SharedImage"/> using the specified writer.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="image"></param>
        /// <param name="package"></param>
        public static void SaveImageToXml(XmlWriter writer, SharedImage image, Package package)
        {
            if (writer != null && image != null)
            {
                writer.WriteStartElement("Entity");
                writer.WriteAttributeString("TypeName", typeof(SharedImage).Name);

                image.SaveToXml(writer, package);

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Notify all subscribers that Shared Images had changed.
        /// </summary>
        public static void NotifySharedImagesChanged()
        {
            // The handler is read twice, so an unsubscribe from another thread between the check
            // and the call can leave it null.
            if (OnSharedImagesChanged != null)
            {
                OnSharedImagesChanged();
            }
        }

        /// <summary>
        /// Construct a dummy image object to represent the image for the spercified Category, but which isn't persisted
        /// in the data model it just references the image embedded into the running assembly that is loaded based
        /// on the supplied resource key.
        /// </summary>
        /// <param name="sharedImageId"></param>
        /// <param name="imageResourceKey"></param>
        /// <returns></returns>
        public static SharedImage CreateDummySharedImage(Guid sharedImageId, ComponentResourceKey imageResourceKey)
        {
            SharedImage retImage;

            // This search is performed directly against the EntityCache Singleton Instance
            // it has to be, as it should never leverage the database to find these images
            EntityCache<SharedImage> entityCache = EntityCacheFactory.Instance.GetCache<SharedImage>();
            // The image is created and cached only on the first call for an id; later calls return
            // the cached instance and ignore the resource key.
            if (!entityCache.GetEntity<SharedImage>(sharedImageId, out retImage))
            {
                // If the resource is missing or is not a BitmapImage, the cast yields null and
                // that null goes to the byte conversion.
                retImage = new SharedImage(sharedImageId,
                                           imageResourceKey.ToString(),
                                           ImageHelper.ConvertImageToByteArray(Application.Current.TryFindResource(imageResourceKey) as BitmapImage),
                                           DataLocation.EmbeddedImage, null, Guid.Empty, null, System.Data.SqlTypes.SqlBinary.Null, false, true);

                entityCache.Update(retImage);
            }

            return retImage;
        }

        /// <summary>
        /// Find all of the images that are referenced anywhere in the database, and create a collection
        /// of those by GUID ID.
        /// </summary>
        /// <returns></returns>
        public static HashSet<Guid> FindReferencedImageIds()
        {
            // A HashSet collapses an image used by several entities into one id.
            HashSet<Guid> referencedImageIds = new HashSet<Guid>();

            ReportDefinitionCategory[] reportDefinitionCategories = GetAllEntities<ReportDefinitionCategory, ReportDefinitionCategoryManagerBC>();
            foreach (ReportDefinitionCategory reportDefinitionCategory in reportDefinitionCategories)
            {
                if (reportDefinitionCategory.SharedImageId.HasValue)
                {
                    referencedImageIds.Add(reportDefinitionCategory.SharedImageId.Value);
                }

            }

            ReportDefinition[] reportDefinitions = GetAllEntities<ReportDefinition, ReportDefinitionManagerBC>();
            foreach (ReportDefinition reportDefinition in reportDefinitions)
            {
                if (reportDefinition.SharedImageId.HasValue)
                {
                    referencedImageIds.Add(reportDefinition.SharedImageId.Value);
                }

            }

            SchemeCategory[] schemeCategories = GetAllEntities<SchemeCategory, SchemeCategoryManagerBC>();
            foreach (SchemeCategory schemeCategory in schemeCategories)
            {
                if (schemeCategory.SharedImageId.HasValue)
                {
                    referencedImageIds.Add(schemeCategory.SharedImageId.Value);
                }

            }

            OutputScheme[] outputSchemes = GetAllEntities<OutputScheme, OutputSchemeManagerBC>();
            foreach (OutputScheme outputScheme in outputSchemes)
            {
                if (outputScheme.SharedImageId.HasValue)
                {
                    referencedImageIds.Add(outputScheme.SharedImageId.Value);
                }

            }

            ReportBlockCategory[] reportBlockCategories = GetAllEntities<ReportBlockCategory, ReportBlockCategoryManagerBC>();
            foreach (ReportBlockCategory reportBlockCategory in reportBlockCategories)
            {
                if (reportBlockCategory.SharedImageId.HasValue)
                {
                    referencedImageIds.Add(reportBlockCategory.SharedImageId.Value);
                }

            }

            ReportBlock[]   reportBlocks = GetAllEntities<ReportBlock, ReportBlockManagerBC>();
            foreach (ReportBlock reportBlock in reportBlocks)
            {
                if (reportBlock.SharedImageId.HasValue)
                {
                    referencedImageIds.Add(reportBlock.SharedImageId.Value);
                }

            }

            // Output tasks are child entities, so they are fetched across all parents by passing
            // no parent and an empty parent id.
            OutputTask[] outputTasks = GetAllChildEntities<OutputTask, OutputTaskManagerBC>();
            foreach (OutputTask outputTask in outputTasks)
            {
                if (outputTask.SharedImageId.HasValue)
                {
                    referencedImageIds.Add(outputTask.SharedImageId.Value);
                }
            }

            return referencedImageIds;
        }



        #endregion


        #region DataTransferProvider Support


        private static TEntity[] GetAllEntities<TEntity, TManagerBC>() where TEntity : BaseEntity where TManagerBC : RootEntityManagerBC<TEntity, TManagerBC>, new()
        {
            // Items that are not of type TEntity are skipped, and a null list gives an empty
            // array, so callers never get null.
            IList entities = (ManagerBCMapper.Instance.GetManagerBC<TManagerBC, TEntity>() as TManagerBC).GetAllItems();
            if (entities != null)
            {
                List<TEntity> realEntities = new List<TEntity>(entities.Count);
                foreach (object entity in entities)
                {
                    TEntity realEntity = entity as TEntity;
                    if (realEntity != null)
                    {
                        realEntities.Add(realEntity);
                    }
                }

                return realEntities.ToArray();
            }

            return new TEntity[0];
        }

        private static TEntity[] GetAllChildEntities<TEntity, TManagerBC>() where TEntity : BaseEntity where TManagerBC : ChildEntityManagerBC<TEntity, TManagerBC>, new()
        {
            // A null result from GetByParent becomes an empty array.
            return (ManagerBCMapper.Instance.GetManagerBC<TManagerBC, TEntity>() as TManagerBC).GetByParent(null, Guid.Empty) ?? new TEntity[0];
        }


        /// <summary>
        /// Methods used to import binary data that the user has clicked a button to import
        /// into the local sysytem.
        /// </summary>
        /// <param name="importImages"></param>
        /// <returns></returns>
        public IEnumerable<ChangedEntity> ImportImages(ICollection<SharedImage> importImages)
        {
            List<ChangedEntity>     importChanges = new List<ChangedEntity>();

            // An empty collection yields an empty change list; a null collection throws here.
            if (importImages.Count > 0)
            {
                SharedImageCategoryManagerBC    shareImageCatMan = ManagerBCMapper.Instance.GetManagerBC<SharedImageCategoryManagerBC, SharedImageCategory>();

                SharedImageCategory             missingCategory = null;
                SharedImageCategory             dataCategory = null;

                foreach (SharedImage imgToImport in importImages)
                {
                    // Imported images are always stored as local-cache data, whatever location the
                    // incoming record carried.
                    imgToImport.DataLocation = DataLocation.EmbeddedImage;

                    // A category id that resolves to nothing, including Guid.Empty, sends the
                    // image to the shared imported-images category.
                    SharedImageCategory     shareImageCat= shareImageCatMan.Get(imgToImport.SharedImageCategoryId);
                    if (shareImageCat == null)
                    {
                        if (dataCategory == null)
                        {
                            // Setting this value to Guid.Empty if it is unknwon eses this method to create a new empty Category to recieve the image into.
                            // We are using a particular Category in this case that the user might move their image after it gets into the system like this
                            // and also because we might have several dummy Categories to place images in we don't want the EntityCache filled up
                            // with unecessary dummy create record changes. This routine will create the dummy Category once and if new images are
                            // imported and put in the Category it will just use that one so we only want to create a DummyChange record for it if it
                            // is actually placed in the System.
                            missingCategory = shareImageCatMan.Get(ImportedImageCategoryId);
                            if (missingCategory == null)
                            {
                                dataCategory = new SharedImageCategory(ImportedImageCategoryId,
                                                                       ReportingResourceHelper.GetResourceString("ImportedImageCategory_Name"),
                                                                       ReportingResourceHelper.GetResourceString("ImportedImageCategory_Description"),
                                                                       SharedImageCategoryManagerBC.GetRootCategory().Id, null, System.Data.SqlTypes.SqlBinary.Null, true, true);
                            }
                            else
                            {
                                // The cached category is cloned so that the change set compares
                                // the copy against the cached original instead of mutating the
                                // cached entity.
                                dataCategory = missingCategory.Clone() as SharedImageCategory;
                            }

                        }

                        shareImageCat = dataCategory;
                    }
                    imgToImport.SharedImageCategory = shareImageCat;

                    // When no image with this id exists, existingImage is null and the resulting
                    // change is a create; otherwise it is an update against the cached record.
                    SharedImage existingImage = Get(imgToImport.Id);

                    importChanges.AddRange(ManagerBCHelper.GetChanges(existingImage, imgToImport, Cache));
                }

                if (dataCategory != null)
                {
                    // Category changes go first so the category exists before the images that
                    // point at it are applied; missingCategory is null when the category is new,
                    // which makes the change a create rather than an update.
                    importChanges.InsertRange(0, ManagerBCHelper.GetChanges(missingCategory, dataCategory, CacheFactory.GetCache<SharedImageCategory>()));
                }
            }

            return importChanges;
        }

        public bool PopulateEntity(Package archive, XmlNode node, IDataMoverIntegration transferEntity)
        {
            // Make sure that the node that was passed to us represetns a xmlns:Entity node tree and
            // that we can cast the given IDataMoverIntegration entity to a SharedImage.
            SharedImage     shareImage = transferEntity as SharedImage;

            // The entity element must have a child node because the image data is read from its
            // first child.
            if (shareImage != null && node != null && node.LocalName == "Entity" && node.HasChildNodes)
            {
                // node.FirstChild is the xmlns:Entity node havin been passed this SharedImage it contains anything that the SharedImage.LoadXml method needs.
                return shareImage.LoadXml(node.FirstChild, archive);
            }

            return false;
        }

        #region IDataMoverIntegration

        /// <summary>
        /// When comparing the image records, the attribute _isActive must be removed, because if the the image
        /// is not in use by the component that is importing it, the ReportingServer will mark this record as
        /// inactive, and if this attrinute is in the change set, the system will fail because it will test to
        /// make sure that the _isActive attribute is not there and the operation will die, because the
        /// rest of the process just didn't fully shut that pipeline down.
        /// </summary>
        public override HashSet<string> ComparisonFieldsToIgnore
        {
            // A new set is built on every read, so callers may change it without affecting other
            // callers.
            get { return new HashSet<string>(new string[] { "_sequence", "_isActive" }); }
        }

        public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
        {
            SharedImage     sharedImage = entity as SharedImage;

            // when the TransactionManager is not available we have
            // to let the save proceed within its context, because it may not be a database query (like when
            // saving to XML).
            return transactionManager == null || sharedImage == null || (bool)transactionManager.ExecuteCustomFunction(SharedImageBC.CustomFunction.IsNameUnique, typeof(SharedImage), sharedImage);
        }

        /// <summary>
        /// Based upon the given TransactionManager retrieve all of the SharedImages that exist in the ReportingServer.
        /// </summary>
        /// <param name="transactionManager">
        /// Client supplied TransactionManager that will have a reference to the database connection defined within itself.
        /// </param>
        /// <returns>All SharedImages that are retrieved from the server.</returns>
        public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            List<IDataMoverIntegration> daAllImages = new List<IDataMoverIntegration>();

            if (transactionManager != null)
            {
                IList sharedImages = transactionManager.GetAllItems(typeof(SharedImage));
                if (sharedImages != null)
                {
                    foreach (object entity in sharedImages)
                    {
                        SharedImage sharedImage = entity as SharedImage;
                        if (sharedImage != null)
                        {
                            if (sharedImage.DataLocation == DataLocation.EmbeddedImage)
                            {
                                LoadImageBytes(sharedImage, transactionManager);
                            }

                            SharedImageCategory     parentCategory;
                            // A category already in the transfer set is preferred so the image
                            // links to the same instance being transferred; the lookup through the
                            // transaction manager is only the fallback.
                            if (!availableEntities.TryFindTransferEntity<SharedImageCategory>(sharedImage.SharedImageCategoryId, out parentCategory))
                            {
                                parentCategory = SharedImageCategoryManagerBC.FindEntity(transactionManager, sharedImage.SharedImageCategoryId, Guid.Empty, null);
                            }

                            if (parentCategory != null)
                            {
                                sharedImage.SharedImageCategory = parentCategory;
                            }

                            daAllImages.Add(sharedImage);
                        }
                    }
                }
            }
            return daAllImages;
        }

        public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
        {
            SharedImage sharedImage = copyEntity as SharedImage;
            // An empty target id yields null and nothing is created; otherwise the clone takes the
            // new id and the source is left unchanged.
            if (sharedImage != null && id != Guid.Empty)
            {
                SharedImage copyImage = sharedImage.Clone() as SharedImage;
                copyImage.Id = id;

                return copyImage;
            }

            return null;
        }

        /// <summary>
        /// Saves the given IDataMoverIntegration entity to the XmlWriter.
        /// </summary>
        /// <param name="writer">
        /// Client supplied object that provides XML writing capabilities.
        /// </param>
        /// <param name="transferEntity">
        /// The IDataMoverIntegration entity that needs to be parsed into XML for
        /// SharedImage provider.
        /// </param>
        public override void SaveReportingEntityToXml(XmlWriter writer, IDataMoverIntegration transferEntity)
        {
            SharedImage     shareImage = transferEntity as SharedImage;

            // No package is passed, so image data is written only in whatever form SaveToXml uses
            // without a package.
            SaveImageToXml(writer, shareImage, null);
        }


        /// <summary>
        /// SharedImages need to reference their SharedImageCategories so that we can serialize these entities to
        /// the XML file using the target guid instead of the origin database guid.
        /// </summary>
        /// <param name="entity">
        /// The IDataMoverIntegration entity that should have its references updated.
        /// </param>
        /// <param name="availableEntityIds">
        /// The list of Ids that are available to this entity to link to.
        /// </param>
        /// <param name="entityMapping">
        /// Client supplied entity id map.
        /// </param>
        /// <param name="transferTarget">
        /// Client suppiled <see cref="TransferTargetInfo"/> to provide information about the target of the transfer operation.
        /// </param>
        public override void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, DataTransferEntityMapping entityMapping, TransferTargetInfo transferTarget)
        {
            SharedImage     sharedImage = entity as SharedImage;

            IDataMoverIntegration targetEntity;
            // Unmapped categories leave the id unchanged, so the image keeps pointing at its
            // source category id.
            if (sharedImage != null && entityMapping != null && entityMapping.TryFindAssociatedEntity(sharedImage.SharedImageCategoryId, out targetEntity))
            {
                sharedImage.SharedImageCategoryId = targetEntity.EntityId;
            }
        }

        /// <summary>
        /// Return the dependencies of a SharedImage, which is the <see cref="SharedImageCategory"/> that is associated with this work.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="availableEntities"></param>
        /// <returns></returns>
        public override EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            SharedImage shareImage = entity as SharedImage;

            IDataMoverIntegration associatedEntity;
            // An image whose category is absent from the transfer set reports no dependencies at
            // all and returns null.
            if (shareImage != null && shareImage.SharedImageCategoryId != Guid.Empty && (availableEntities.TryFindTransferEntity(shareImage.SharedImageCategoryId, typeof(SharedImageCategory), out associatedEntity)))
            {
                EntityAssociations associations = new EntityAssociations(shareImage);
                associations.AddAssociation(associatedEntity);
                return associations;
            }

            return null;
        }

        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out String displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            SharedImage shareImage = entity as SharedImage;

            displayNameFormat = shareImage != null ? shareImage.EntityDisplayName : String.Empty;
            // The display name is used as-is with no format parameters.
            parameters = null;
        }

        /// <summary>
        /// All SharedImages are treated as System entities by the transfer provider.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            // Every image is reported as a System entity regardless of its content.
            return TransferProviderType.System;
        }
        #endregion

        #endregion
    }
}
