using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Xml.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessLogic.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// The query builder's view of the business object metadata held by <see cref="BusinessEntities.Metadata"/>:
    /// its loading, the objects and properties it offers, their display names and enum types.
    /// </summary>
    public static class MetadataHelper
    {
        /// <summary>
        /// The file beside this assembly that defines the business objects, their properties and
        /// relations (see <see cref="LoadMetadata"/>).
        /// </summary>
        public const string MetadataFileName = "LormeNix.Common.Metadata.xml";

        private static readonly object _loadLock = new object();
        private static bool _isLoaded;

        /// <summary>
        /// Loads the business object definitions of <see cref="MetadataFileName"/> into the
        /// metadata registry, once. Each BusinessObject element (Id, TypeName, Alias, TableName,
        /// IsDisplayed, DynamicFieldName) holds Property elements (Id, Name, FieldName, DataType,
        /// IsPrimary, IsUniqueIdentifier, Hide, AssemblyDll, TypeFullName, SqlExpr, ResourceKey,
        /// GroupName, SubGroupName, HasDynamicDataType) and Relation elements (RelatedObjectId,
        /// ForeignPropertyId, Type, UseInnerJoin).
        /// </summary>
        public static void LoadMetadata()
        {
            lock (_loadLock)
            {
                if (_isLoaded)
                {
                    return;
                }

                string path = Path.Combine(Path.GetDirectoryName(typeof(MetadataHelper).Assembly.Location) ?? string.Empty, MetadataFileName);
                if (File.Exists(path))
                {
                    LoadMetadata(XDocument.Load(path));
                }

                _isLoaded = true;
            }
        }

        internal static void LoadMetadata(XDocument document)
        {
            var mapper = (IIdMapper)BusinessEntities.Metadata.Instance;
            var objects = new List<Tuple<BusinessObjectMetadata, XElement>>();
            foreach (var element in document.Root.Elements("BusinessObject"))
            {
                var businessObject = new BusinessObjectMetadata(
                    (Guid)element.Attribute("Id"), (string)element.Attribute("TypeName"), (string)element.Attribute("Alias"),
                    (string)element.Attribute("TableName"), (bool?)element.Attribute("IsDisplayed") ?? true,
                    (string)element.Attribute("DynamicFieldName"), null, null, false, false);
                foreach (var p in element.Elements("Property"))
                {
                    var dataType = (string)p.Attribute("DataType");
                    var property = new BusinessPropertyMetadata((Guid)p.Attribute("Id"), businessObject.Id, (string)p.Attribute("Name"),
                        (string)p.Attribute("FieldName"), null, null, dataType == null ? typeof(string) : Type.GetType(dataType, true),
                        false, (bool?)p.Attribute("IsPrimary") ?? false, (bool?)p.Attribute("IsUniqueIdentifier") ?? false, null,
                        (bool?)p.Attribute("Hide") ?? false, Guid.Empty, Guid.Empty, null,
                        (string)p.Attribute("AssemblyDll"), (string)p.Attribute("TypeFullName"), (string)p.Attribute("SqlExpr"),
                        Guid.Empty, string.Empty, null, null, (string)p.Attribute("ResourceKey"), null,
                        (bool?)p.Attribute("HasDynamicDataType") ?? false, null, false, false, false, false, false, false, false,
                        false, false, false, false, false, false, null, false, false, null, false, false, false, false, false, Guid.Empty)
                    {
                        GroupName = (string)p.Attribute("GroupName"),
                        SubGroupName = (string)p.Attribute("SubGroupName"),
                    };
                    businessObject.Properties.Add(property);
                    mapper.Add(property.Id, property);
                }

                mapper.Add(businessObject.Id, businessObject);
                objects.Add(Tuple.Create(businessObject, element));
            }

            // Relations name other objects, so they are read once every object is registered.
            foreach (var item in objects)
            {
                foreach (var r in item.Item2.Elements("Relation"))
                {
                    var related = BusinessEntities.Metadata.GetBusinessObjectMetadata((Guid)r.Attribute("RelatedObjectId"));
                    var foreignProperty = GetBusinessPropertyMetadata((Guid)r.Attribute("ForeignPropertyId"));
                    item.Item1.Relations.Add(new BusinessRelationMetadata(related, (string)r.Attribute("Type") ?? string.Empty, foreignProperty, false,
                        string.Empty, item.Item1.Id, Guid.NewGuid(), true, null, null, null, (bool?)r.Attribute("UseInnerJoin") ?? false));
                }
            }
        }

        /// <summary>
        /// Every business object the registry holds that is displayed, sorted by alias.
        /// </summary>
        public static ListCollectionView GetAllBusinessObjectMetadata()
        {
            return new ListCollectionView(AllBusinessObjects().Where(bo => bo.IsDisplayed).OrderBy(bo => bo.Alias).ToList());
        }

        internal static IEnumerable<BusinessObjectMetadata> AllBusinessObjects()
        {
            return BusinessEntities.Metadata.Instance.Entities.OfType<BusinessObjectMetadata>();
        }

        /// <summary>
        /// The property with the id, or null where the registry holds none.
        /// </summary>
        public static BusinessPropertyMetadata GetBusinessPropertyMetadata(Guid id)
        {
            return BusinessEntities.Metadata.Instance.Lookup(id) as BusinessPropertyMetadata
                ?? AllBusinessObjects().SelectMany(bo => bo.Properties).FirstOrDefault(p => p.Id == id);
        }

        /// <summary>
        /// The text a user sees for a property: the common string table's text for its resource
        /// key, else its name; with includeDynamicName, an item of dynamic data (a tracking point,
        /// a user-defined field) is named first, as "Item: Property".
        /// </summary>
        public static string GetBusinessPropertyLocalizedName(BusinessPropertyMetadata property, bool includeDynamicName)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            string name = (string.IsNullOrEmpty(property.ResourceKey) ? null : Resource.ResourceManager.GetString(property.ResourceKey, Resource.Culture))
                ?? property.Name;
            return includeDynamicName && !string.IsNullOrEmpty(property.DynamicName) ? property.DynamicName + ": " + name : name;
        }

        /// <summary>
        /// The name a user reads for a property wherever it is named apart from its business
        /// object (a shortcut's command line): the business object's name, a dot, and the
        /// property's name with the item of dynamic data it belongs to.
        /// </summary>
        public static string GetBusinessPropertyLocalizedLongName(BusinessPropertyMetadata property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            BusinessObjectMetadata businessObject = AllBusinessObjects().FirstOrDefault(bo => bo.Id == property.BusinessObjectMetadataId);
            string name = GetBusinessPropertyLocalizedName(property, true);
            return businessObject == null ? name : businessObject.Name + "." + name;
        }

        /// <summary>
        /// The name that stands for a property in stored settings whatever the user's language:
        /// its metadata name, after the item of dynamic data it belongs to ("Item: Property") where
        /// it has one.
        /// </summary>
        public static string GetBusinessPropertyInvariantName(BusinessPropertyMetadata property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            return string.IsNullOrEmpty(property.DynamicName) ? property.Name : property.DynamicName + ": " + property.Name;
        }

        /// <summary>
        /// The enum type whose values a property holds (its TypeFullName in its AssemblyDll), or
        /// null where the property holds no enum.
        /// </summary>
        public static Type GetEnumType(BusinessPropertyMetadata property)
        {
            if (property == null || string.IsNullOrEmpty(property.TypeFullName) || string.IsNullOrEmpty(property.AssemblyDll))
            {
                return null;
            }

            try
            {
                Type type = Assembly.Load(Path.GetFileNameWithoutExtension(property.AssemblyDll)).GetType(property.TypeFullName);
                return type != null && type.IsEnum ? type : null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        /// <summary>
        /// The feature whose suppression hides a kind of record.
        /// </summary>
        public static FeatureSuppressionTypes GetBusinessObjectMetadataFeatureSuppressionType(BusinessObjectMetadata businessObject)
        {
            if (businessObject == null)
            {
                throw new ArgumentNullException(nameof(businessObject));
            }

            if (businessObject.Id == BusinessEntities.Metadata.BusinessObjectDeliveryGroup)
                return FeatureSuppressionTypes.DeliveryGroups;
            if (businessObject.Id == BusinessEntities.Metadata.BusinessObjectProductionGroup)
                return FeatureSuppressionTypes.ProductionGroups;
            if (businessObject.Id == BusinessEntities.Metadata.BusinessObjectInvoiceGroup)
                return FeatureSuppressionTypes.InvoiceGroups;
            if (businessObject.Id == BusinessEntities.Metadata.BusinessObjectSupplierGroup)
                return FeatureSuppressionTypes.SupplierGroups;
            if (businessObject.Id == BusinessEntities.Metadata.BusinessObjectTrackingPoint)
                return FeatureSuppressionTypes.TrackingPoints;
            return FeatureSuppressionTypes.None;
        }

        /// <summary>
        /// The properties of a business object a user may pick: those not hidden; for an object of
        /// dynamic data (its DynamicFieldName set), those of the items that belong to the driver
        /// object, where one is given.
        /// </summary>
        public static List<BusinessPropertyMetadata> DisplayedProperties(this BusinessObjectMetadata businessObject, BusinessObjectMetadata driverBusinessObject = null)
        {
            if (businessObject == null)
            {
                throw new ArgumentNullException(nameof(businessObject));
            }

            IEnumerable<BusinessPropertyMetadata> properties = businessObject.Properties.Where(p => !p.Hide);
            CommonBusinessObjectType driverType;
            if (driverBusinessObject != null && !string.IsNullOrEmpty(businessObject.DynamicFieldName)
                && Enum.TryParse(driverBusinessObject.Name, out driverType))
            {
                properties = properties.Where(p => string.IsNullOrEmpty(p.DynamicId) || p.DynamicDataBusinessObjectType == driverType);
            }

            return properties.ToList();
        }

        /// <summary>
        /// <see cref="DisplayedProperties"/> that pass a predicate.
        /// </summary>
        public static List<BusinessPropertyMetadata> GetFilteredDisplayedProperties(BusinessObjectMetadata businessObject, BusinessObjectMetadata driverBusinessObject, Func<BusinessPropertyMetadata, bool> predicate)
        {
            return DisplayedProperties(businessObject, driverBusinessObject).Where(predicate).ToList();
        }

        /// <summary>
        /// Reads the dynamic data (tracking points, user-defined fields, …) of the objects of
        /// dynamic data, or of the one given, and gives each of their template properties (those
        /// with a dynamic data type and no dynamic id) a copy per item.
        /// </summary>
        public static void BuildDynamicProperties(BusinessObjectMetadata businessObject = null)
        {
            var objects = businessObject != null ? new[] { businessObject } : AllBusinessObjects().ToArray();
            foreach (var bo in objects.Where(o => !string.IsNullOrEmpty(o.DynamicFieldName)))
            {
                var dynamicData = GetDynamicData(bo);
                foreach (var template in bo.Properties.Where(p => p.HasDynamicDataType && string.IsNullOrEmpty(p.DynamicId)).ToList())
                {
                    foreach (var data in dynamicData ?? new List<DynamicData>())
                    {
                        if (!bo.Properties.Any(p => p.Id == template.Id && p.DynamicId == data.DynamicId))
                        {
                            bo.Properties.Add(template.CreateDynamicCopy(data));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The items of dynamic data of an object of dynamic data (a business object named after
        /// its kind: TrackingPoint, UserDefinedField, …), read from the database.
        /// </summary>
        internal static List<DynamicData> GetDynamicData(BusinessObjectMetadata businessObject)
        {
            if (!Enum.TryParse(businessObject.Name, out CommonBusinessObjectType dynamicType))
            {
                return new List<DynamicData>();
            }

            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<DynamicData>, DynamicAttributesBC>(
                DynamicAttributesBC.CustomFunction.GetDynamicData, ((int)dynamicType).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The text a user sees for a business object (the management metadata API, part 153, names
        /// information sources by it): the common string table's text for its name, else its alias,
        /// else its name.
        /// </summary>
        public static string GetBusinessObjectLocalizedName(BusinessObjectMetadata businessObject)
        {
            if (businessObject == null)
            {
                throw new ArgumentNullException(nameof(businessObject));
            }

            string text = string.IsNullOrEmpty(businessObject.Name) ? null : Resource.ResourceManager.GetString(businessObject.Name, Resource.Culture);
            return text ?? (string.IsNullOrEmpty(businessObject.Alias) ? businessObject.Name : businessObject.Alias);
        }

        /// <summary>
        /// The description of a property that a column shows as its header (part 153): its
        /// localized name, after the item of dynamic data it belongs to where it has one.
        /// </summary>
        public static string GetBusinessPropertyLocalizedDescription(BusinessPropertyMetadata property)
        {
            return GetBusinessPropertyLocalizedName(property, true);
        }
    }
}
