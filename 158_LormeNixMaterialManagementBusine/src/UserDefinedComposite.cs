/*
 * Models a user-defined composite material that, besides the base material data, owns four
 * collections: composite material properties, their values, configurations and member items. The
 * constructors either set the base identity fields or pass them to the base constructor.
 * ConstructEntityWithDefaults then marks the entity as user-defined and composite and creates
 * three of the collections; the value collection is created with its field. CheckIfHasChanges
 * extends the base change detection with the consumer-modifiable flag and, for flat-data
 * comparison, with the contents of all four collections.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.CommonResources;
using System.Linq;
using LormeNix.Common.SyncService;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class UserDefinedComposite : UserDefinedMaterial, IUserdefinedComposite, ICompositePackage
    {
        private bool _isConsumerModifiable;
        private EntityCollection<MaterialProperty> _compositeMaterialProperties;
        private EntityCollection<CompositeConfiguration> _compositeConfigurations;
        private EntityCollection<CompositeMemberItem> _compositeMembers;

        /// <summary>
        /// Special Constructor used in case of buy composite web services/rest api where the client does not send the guids for materials and material categories
        /// </summary>
        public UserDefinedComposite() : this(System.Guid.Empty, string.Empty, System.Guid.Empty) { }

        /// <summary>
        /// Being readonly and created here, this collection exists before any constructor body runs
        /// and stays the same instance for the life of the object.
        /// </summary>
        [CopyEntityCollection]
        private readonly EntityCollection<IMaterialPropertyValue> _compositeMaterialPropertyValues = new EntityCollection<IMaterialPropertyValue>();

        /// <summary>
        /// Calls the parameterless base constructor and assigns id, name and category straight into
        /// the inherited fields, so no change notifications are raised for them.
        /// </summary>
        public UserDefinedComposite(Guid newId, string name, Guid materialCategoriesId)
            : base()
        {
            this._id = newId;
            this._name = name;
            this._materialCategoriesId = materialCategoriesId;
            this._isConsumerModifiable = false;

            ConstructEntityWithDefaults();
        }

        public UserDefinedComposite(Guid materialsId, string name, string description, Guid? imagesID, Object image, Guid materialCategoriesId, bool isObsolete, bool isConsumerModifiable, SqlBinary timestamp)
            : base(materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timestamp)
        {
            _isConsumerModifiable = isConsumerModifiable;
            ConstructEntityWithDefaults();
        }

        /// <summary>
        /// Both constructors must call this. Without it the three collections stay null, and
        /// HasCompositeConfigurations or CompositeConfigurationCategoryIds would throw on first
        /// use.
        /// </summary>
        private void ConstructEntityWithDefaults()
        {
            _isUserDefined = true;
            _isComposite = true;
            _compositeMaterialProperties = new EntityCollection<MaterialProperty>();
            _compositeConfigurations = new EntityCollection<CompositeConfiguration>();
            _compositeMembers = new EntityCollection<CompositeMemberItem>();
        }

        public override MaterialClassType MaterialClassType
        {
            get { return MaterialClassType.UserDefinedComposite; }
        }

        public Boolean IsConsumerModifiable
        {
            get { return _isConsumerModifiable; }
            set { Set(ref _isConsumerModifiable, value); }
        }

        public EntityCollection<MaterialProperty> CompositeMaterialProperties
        {
            get
            {
                return _compositeMaterialProperties;
            }
        }

        public EntityCollection<IMaterialPropertyValue> CompositeMaterialPropertyValues
        {
            get { return _compositeMaterialPropertyValues; }
        }

        public IEnumerable<Guid> CompositeConfigurationCategoryIds
        {
            get
            {
                List<Guid> compositeConfigurationCategoryIds = new List<Guid>();

                // Only the first configuration is consulted, and the keys of its category-to-item
                // map are returned; a map {A→x, B→y} yields [A, B].
                CompositeConfiguration compositeConfig = _compositeConfigurations.FirstOrDefault();

                // With no configuration at all, the result is an empty list rather than null.
                if (compositeConfig == null)
                    return compositeConfigurationCategoryIds;

                foreach (var keyValue in compositeConfig.ConfigurationCategoryIdItemIdMap)
                    compositeConfigurationCategoryIds.Add(keyValue.Key);

                return compositeConfigurationCategoryIds;
            }
        }

        public IEnumerable<ICompositeMemberItem> CompositeMembers
        {
            get { return _compositeMembers; }
        }

        /// <summary>
        /// Returns the live collection, so changes the caller makes act on this entity directly.
        /// </summary>
        internal EntityCollection<CompositeConfiguration> GetCompositeConfigurations()
        {
            return _compositeConfigurations;
        }

        public bool HasCompositeConfigurations { get { return _compositeConfigurations.Count > 0; } }

        /// <summary>
        /// Also returns the live collection; CompositeMembers exposes the same items typed as
        /// ICompositeMemberItem.
        /// </summary>
        public EntityCollection<CompositeMemberItem> GetCompositeMembers()
        {
            return _compositeMembers;
        }

        protected override Boolean? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // A true from the base ends the check at once. A false or null from the base both go
            // on to the composite-specific comparison.
            if (base.CheckIfHasChanges(context, target) == true)
            {
                return true;
            }

            // A target that is not a UserDefinedComposite counts as changed.
            UserDefinedComposite targetObj = target as UserDefinedComposite;
            if (targetObj != null)
            {
                if (_id != target.Id || _isConsumerModifiable != targetObj._isConsumerModifiable)
                {
                    return true;
                }

                // Only flat-data comparison looks into the four collections, stopping at the first
                // one that differs. Any other detection method reports no change once the id and
                // the flag match.
                if (context.ChangeDetectionMethod == ChangeDetectionMethod.FlatData)
                {
                    return (ChangedEntityHelper.HasChanges(context, _compositeMaterialProperties, targetObj._compositeMaterialProperties)
                        || ChangedEntityHelper.HasChanges(context, _compositeMaterialPropertyValues, targetObj._compositeMaterialPropertyValues)
                        || ChangedEntityHelper.HasChanges(context, _compositeConfigurations, targetObj._compositeConfigurations)
                        || ChangedEntityHelper.HasChanges(context, _compositeMembers, targetObj._compositeMembers)
                        );
                }

                return false;
            }
            else
            {
                return true;
            }
        }
        IUserdefinedComposite IUserdefinedComposite.MakeCopy()
        {
            // The copy comes from Clone and is cast to the interface.
            return (IUserdefinedComposite)Clone();
        }

        /// <summary>
        /// The package interface sees the same collection as CompositeMaterialPropertyValues, not a
        /// copy.
        /// </summary>
        IEnumerable<IMaterialPropertyValue> ICompositePackage.CompositeMaterialPropertyValues => CompositeMaterialPropertyValues;
    }
}
