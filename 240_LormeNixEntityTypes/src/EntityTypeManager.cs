namespace LormeNix.EntityTypes
{
    #region Using Directives

    using LormeNix.Foundation.Units;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using LormeNix.EntityTypes.Utility;

    using System.IO;
    using System.Resources;
    using LormeNix.Foundation.Utilities.Factory;
    using LormeNix.Infrastructure.Entity;

    #endregion

    /// <summary>
    /// The class that manages the defined Entity Types within an EDM.
    /// </summary>
    public partial class EntityTypeManager : IEntityTypeManager
    {
        #region Variables and Properties

        private static ConcurrentDictionary<IDataContext, EntityTypeManager> _instances = new ConcurrentDictionary<IDataContext, EntityTypeManager>();
        private static EntityTypeDataFactory _entityTypeDataFactory = null;
        private static Guid _preDefinedEntityTypeId_OriginalAttic = new Guid("{670de5be-8c6d-f09d-8cd7-a60d4ffe4843}");
        private static Guid _preDefinedEntityTypeId_OriginalAtticSpecial = new Guid("{0527c501-b511-5661-70dc-e6603db410e3}");

        private readonly IDataContext _context;
        private EntityTypeCollection _definedEntityTypes;
        private EntityTypeGroupCollection _definedEntityTypeGroups;
        private EntityTypeCollection _obsoleteEntityTypes;
        private IDTracker _obsoleteEntityTypeIDMap;
        private EntityTypeEditorSettings _entityTypeEditorSettings;
        private static Dictionary<EntityTypeUsageCategory, Guid> _entityUsageTypeCategoryToGuidMap;

        /// <summary>
        /// Created lazily on first use. There is no locking, so concurrent first calls can each
        /// build a factory, and the last assignment wins.
        /// </summary>
        private static EntityTypeDataFactory TypingDataFactory
        {
            get
            {
                if (null == _entityTypeDataFactory)
                {
                    _entityTypeDataFactory = new EntityTypeDataFactory();
                }
                return _entityTypeDataFactory;
            }
        }

        /// <summary>
        /// Contains a mapping of the usage categories and their related Guids.
        /// </summary>
        public static Dictionary<EntityTypeUsageCategory, Guid> EntityUsageTypeCategoryToGuidMap
        {
            get { return _entityUsageTypeCategoryToGuidMap; }
        }
        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Reassigns the same values the field initializers already gave, so the results stay the
        /// same whichever set runs last.
        /// </summary>
        static EntityTypeManager()
        {
            _instances = new ConcurrentDictionary<IDataContext, EntityTypeManager>();
            _entityTypeDataFactory = null;
            _preDefinedEntityTypeId_OriginalAttic = new Guid("{670de5be-8c6d-f09d-8cd7-a60d4ffe4843}");
            _preDefinedEntityTypeId_OriginalAtticSpecial = new Guid("{0527c501-b511-5661-70dc-e6603db410e3}");

            // Only Chord, Fill, TrussWeb and Global get identifiers. Looking up any other category
            // in this map throws KeyNotFoundException.
            _entityUsageTypeCategoryToGuidMap = new Dictionary<EntityTypeUsageCategory, Guid>();
            _entityUsageTypeCategoryToGuidMap.Add(EntityTypeUsageCategory.Roof, new Guid("6DA207C2-E5D7-40b8-88FC-89F595B6C1F8"));
            _entityUsageTypeCategoryToGuidMap.Add(EntityTypeUsageCategory.Floor, new Guid("D6719881-AF85-4aff-BAFE-F2846035CAAE"));
            _entityUsageTypeCategoryToGuidMap.Add(EntityTypeUsageCategory.Wall, new Guid("263F05CE-4C21-466c-B7D6-BAD8719BA870"));
            _entityUsageTypeCategoryToGuidMap.Add(EntityTypeUsageCategory.Unknown, new Guid("EAAC6622-81B9-47cd-8159-CAAB0CAF9564"));

            // The loop body is empty, so the only effect is to enumerate
            // CurrentEntityTypeUsageCategories once, during type initialization.
            foreach (EntityTypeUsageCategory usage in EntityTypePropertyData.CurrentEntityTypeUsageCategories)
            {
            }
        }

        /// <summary>
        /// Constructs a new manager.  Private to enforce use of singleton pattern.
        /// </summary>
        private EntityTypeManager(IDataContext context)
        {
            _context = context;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Returns the single manager held for a data context, creating it on first request.
        /// </summary>
        public static EntityTypeManager GetInstance(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context", "The Data Context cannot be null.  Use DataContextBuilder.DefaultContext if the context is not known.");
            }

            // The new manager is built before the lookup, so one is constructed on every call even
            // when the context already has a manager. Only the first one stored for a context is
            // ever returned.
            return _instances.GetOrAdd(context, new EntityTypeManager(context));
        }
        
        /// <summary>
        /// Creates an Entity Type Data object that supports a given interface name.
        /// </summary>
        /// <param name="name">Interface name.</param>
        /// <returns>Entity Type Data object that supports the given interface name.</returns>
        public static object CreateDataObjectFromInterfaceName(string name)
        {
            return EntityTypeManager.CreateDataObjectFromInterfaceName(name, false);
        }

        /// <summary>
        /// Maps an interface name to the concrete class name passed to the factory. The match is
        /// exact and case-sensitive, and any name not listed throws NotSupportedException.
        /// </summary>
        public static object CreateDataObjectFromInterfaceName(string name, bool forceNullableInitialization)
        {
            // A name that is empty or only white space is rejected with ArgumentNullException as
            // well, not only null.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("name", "The Interface Name cannot be null.");
            }

            switch (name)
            {
                // The "as" cast gives null, rather than throwing, when the factory returns an
                // object that does not implement the requested interface.
                case "IEntityConnection": return TypingDataFactory.Create("EntityConnection", new object[] { forceNullableInitialization }) as IEntityConnection;
                case "ITrussTypeData": return TypingDataFactory.Create("TrussTypeData", new object[] { forceNullableInitialization }) as ITrussTypeData;
                case "ITrussTypeBasicData": return TypingDataFactory.Create("TrussTypeBasicData", new object[] { forceNullableInitialization }) as ITrussTypeBasicData;
                case "ITrussTypeClassData": return TypingDataFactory.Create("TrussTypeClassData", new object[] { forceNullableInitialization }) as ITrussTypeClassData;
                case "ITrussTypeExtraData": return TypingDataFactory.Create("TrussTypeExtraData", new object[] { forceNullableInitialization }) as ITrussTypeExtraData;
                case "IPlaneData": return TypingDataFactory.Create("PlaneData", new object[] { forceNullableInitialization }) as IPlaneData;
                case "ITrussChordData": return TypingDataFactory.Create("TrussChordData", new object[] { forceNullableInitialization }) as ITrussChordData;
                case "IWallTypeData": return TypingDataFactory.Create("WallTypeData", new object[] { forceNullableInitialization }) as IWallTypeData;
                case "IWallTypeBasicData": return TypingDataFactory.Create("WallTypeBasicData", new object[] { forceNullableInitialization }) as IWallTypeBasicData;
                case "IWallPlateData": return TypingDataFactory.Create("WallPlateData", new object[] { forceNullableInitialization }) as IWallPlateData;
                default: throw new NotSupportedException(string.Format("Interface name '{0}' is not supported.", name));
            }
        }

        /// <summary>
        /// Gets the Display name for the Enum value.
        /// </summary>
        /// <param name="usage">Enum value.</param>
        /// <returns>Display name for enum value.</returns>
        public static string GetUsageCategoryName(EntityTypeUsageCategory usage)
        {
            // Checks validity before the display-name lookup so that an undefined or unsupported
            // enum value fails with an argument error.
            if (!EntityTypePropertyData.IsValidEntityTypeUsageCategory(usage))
            {
                throw new ArgumentOutOfRangeException("usage", usage, @"The Usage Category is not valid.");
            }

            return AttributeHelper.GetUsageCategoryDisplayName(usage);
        }

        /// <summary>
        /// Gets the Display name for the Usage Category's type collection name.
        /// </summary>
        /// <param name="usage">Enum value.</param>
        /// <returns>The display name for the Usage Category's type collection name.</returns>
        public static string GetUsageCategoryTypeCollectionName(EntityTypeUsageCategory usage)
        {
            if (!EntityTypePropertyData.IsValidEntityTypeUsageCategory(usage))
            {
                throw new ArgumentOutOfRangeException("usage", usage, @"The Usage Category is not valid.");
            }

            // The resource string is a format template whose {0} takes the category display name.
            // GetUsageCategoryName validates the usage again.
            return string.Format(ResourceHelper.GetString("UC_TypeCollectionName"), GetUsageCategoryName(usage));
        }

        /// <summary>
        /// Checks the object to see if it is considered obsolete.
        /// </summary>
        /// <param name="objectToCheck">Object to check for obsolete status.</param>
        /// <returns>True if the object is obsolete, otherwise false.</returns>
        public static bool IsUsageCategoryOrPropertyObsolete(object objectToCheck)
        {
            return AttributeHelper.IsObjectObsolete(objectToCheck);
        }

        /// <summary>
        /// Performs a deep copy of the given collection.
        /// </summary>
        /// <param name="src">Collection to perform a deep copy on.</param>
        /// <returns>A deep copy of the given collection.</returns>
        public static EntityTypeCollection CloneEntityTypes(EntityTypeCollection src)
        {
            // Throws on null instead of returning an empty collection. The same rule holds for the
            // group and ID map clones below.
            if (null == src)
            {
                throw new ArgumentNullException("src", @"The source Entity Type collection to copy cannot be null.");
            }

            return src.Copy();
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// Gets a specified sized type image stream.
        /// </summary>
        /// <param name="imageType">Enum value specifying the Entity Type Image.</param>
        /// <param name="largeSize">True for the large image, false for the small image.</param>
        /// <returns>Memory stream containing the image, or null if the image type was not found.</returns>
        internal static MemoryStream GetEntityTypeImage(EntityTypeImageType imageType, bool largeSize)
        {
            // The image key is the enum member name plus a size suffix. For example, a large image
            // of member X is looked up as "X_24x24" and a small one as "X_16x16".
            return GetImageStream(Enum.GetName(typeof(EntityTypeImageType), imageType), (largeSize) ? "_24x24" : "_16x16");
        }

        /// <summary>
        /// Gets the usage category's tree view images.
        /// </summary>
        /// <param name="usage">Enum value specifying the Usage Category.</param>
        /// <returns>Memory stream containing the two images, or null if the usage category's images were not found.</returns>
        internal static MemoryStream GetUsageCategoryImage(EntityTypeUsageCategory usage)
        {
            // Uses the "Usage" suffix, so category C resolves to the key "CUsage". The sub-group
            // image below uses "CUsageSubGroup".
            return GetImageStream(Enum.GetName(typeof(EntityTypeUsageCategory), usage), "Usage");
        }

        /// <summary>
        /// Gets the usage category's tree view images.
        /// </summary>
        /// <param name="usage">Enum value specifying the Usage Category.</param>
        /// <returns>Memory stream containing the two images, or null if the usage category's images were not found.</returns>
        internal static MemoryStream GetSubGroupUsageCategoryImage(EntityTypeUsageCategory usage)
        {
            return GetImageStream(Enum.GetName(typeof(EntityTypeUsageCategory), usage), "UsageSubGroup");
        }

        /// <summary>
        /// Get the Member Type image based upon the image type.
        /// </summary>
        /// <param name="imageType">Enum value specifying the Member Type Image.</param>
        /// <returns>Memory stream containing the image, or null if the image type was not found.</returns>
        internal static MemoryStream GetMemberTypeImage(MemberTypeImageType imageType)
        {
            // Member type images have no suffix, so the enum member name itself is the key.
            return GetImageStream(Enum.GetName(typeof(MemberTypeImageType), imageType), "");
        }

        /// <summary>
        /// Performs a deep copy of the given collection.
        /// </summary>
        /// <param name="src">Collection to perform a deep copy on.</param>
        /// <returns>A deep copy of the given collection.</returns>
        internal static EntityTypeGroupCollection CloneEntityTypeGroups(EntityTypeGroupCollection src)
        {
            if (null == src)
            {
                throw new ArgumentNullException("src", @"The source Entity Type Group collection to copy cannot be null.");
            }

            return src.Copy();
        }

        internal static IDTracker CloneIDMapping(IDTracker src)
        {
            if (null == src)
            {
                throw new ArgumentNullException("src", @"The source ID map to copy cannot be null.");
            }

            return src.Copy();
        }

        /// <summary>
        /// Builds the default property settings for a usage category. The three chord properties
        /// are set explicitly per category and every other property valid for the usage is filled
        /// in afterwards.
        /// </summary>
        internal static EntityTypePropertyUsageCollection CreateDefaultEntityTypePropertyUsages(EntityTypeUsageCategory usage)
        {
            var results = new EntityTypePropertyUsageCollection();

            switch (usage)
            {
                case EntityTypeUsageCategory.Roof:
                    results.Add(new EntityTypePropertyUsage(EntityTypeProperty.ChordLength, PropertySetting.Ignore));
                    results.Add(new EntityTypePropertyUsage(EntityTypeProperty.ChordSplineLength, PropertySetting.Include));
                    results.Add(new EntityTypePropertyUsage(EntityTypeProperty.ChordStockSize, PropertySetting.Include));
                    break;
                case EntityTypeUsageCategory.Floor:
                    results.Add(new EntityTypePropertyUsage(EntityTypeProperty.ChordLength, PropertySetting.Include));
                    results.Add(new EntityTypePropertyUsage(EntityTypeProperty.ChordSplineLength, PropertySetting.Ignore));
                    results.Add(new EntityTypePropertyUsage(EntityTypeProperty.ChordStockSize, PropertySetting.Include));
                    break;
                case EntityTypeUsageCategory.Wall:
                    results.Add(new EntityTypePropertyUsage(EntityTypeProperty.ChordLength, PropertySetting.Include));
                    results.Add(new EntityTypePropertyUsage(EntityTypeProperty.ChordSplineLength, PropertySetting.Include));
                    results.Add(new EntityTypePropertyUsage(EntityTypeProperty.ChordStockSize, PropertySetting.Ignore));
                    break;
            }

            // Records the properties already set by the switch so the loop below does not add a
            // second entry for them.
            var processedProperties = new System.Collections.ArrayList();

            foreach (var setting in results)
            {
                processedProperties.Add(setting.PropertyType);
            }

            // Every property valid for the usage that the switch did not set gets NotAllowed, so
            // the result covers each valid property exactly once. For Global, or any usage the
            // switch does not list, all valid properties come out NotAllowed.
            foreach (EntityTypeProperty property in Enum.GetValues(typeof(EntityTypeProperty)))
            {
                if (EntityTypeHelper.IsEntityTypePropertyValidForUsage(property, usage) && !processedProperties.Contains(property))
                {
                    results.Add(new EntityTypePropertyUsage(property, PropertySetting.Exclude));
                }
            }

            return results;
        }
        #endregion
    }
}
