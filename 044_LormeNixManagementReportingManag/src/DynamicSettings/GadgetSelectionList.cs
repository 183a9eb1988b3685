/*
 * Serves selection lists built from business property metadata; each list is keyed by a Guid, and
 * its values come from look-ahead lookup data, enum members or the two boolean values. A static
 * dictionary shared by every instance acts as a registry of known properties.
 * GetSpecificGadgetList and GetValidValuesForGadgetStandardList add entries to it, and callers can
 * also add entries through GadgetProperties. GetAllGadgetLists turns each entry into a lightweight
 * list object carrying only Id, DisplayName and ValueType, so a property is listed there only once
 * something has registered it.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Reporting.ReportEngine.DataProvider;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class GadgetSelectionList : IExternalSelectionList
    {
        /// <summary>
        /// Created on first read of Instance and reused afterwards; the public constructor still
        /// allows separate instances, and they all share the same static registry.
        /// </summary>
        private static GadgetSelectionList _instance;

        /// <summary>
        /// Static, so one registry serves the singleton and every instance created by
        /// GetAllGadgetLists or GetSpecificGadgetList. Keys are the parsed DynamicId when a
        /// property has one, otherwise the property Id.
        /// </summary>
        private static Dictionary<Guid, BusinessPropertyMetadata> _gadgetProperties = new Dictionary<Guid, BusinessPropertyMetadata>();

        private Guid _id;
        private string _displayName;
        private ExternalListValueType _valueType;

        internal static GadgetSelectionList Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GadgetSelectionList();
                }
                return _instance;
            }
        }

        public GadgetSelectionList()
        {
        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public ExternalListValueType ValueType
        {
            get { return _valueType; }
            set { _valueType = value; }
        }

        public Dictionary<Guid, BusinessPropertyMetadata> GadgetProperties
        {
            get
            {
                return _gadgetProperties;
            }
        }
        /// <summary>
        /// Resolves the property for listId from the registry first and falls back to a metadata
        /// lookup. It then builds a dictionary keyed by each value's name, so Dictionary.Add throws
        /// if two values share a name. Reading the values also registers the property, through
        /// GetValidValuesForGadgetStandardList.
        /// </summary>
        public Dictionary<string, ExternalSelectionListValue> GetSelectionListValues(Guid listId)
        {
            // Fetched before the registry is checked, so the metadata lookup runs even when the
            // registry already holds the property.
            BusinessPropertyMetadata businessPropertyMetadata = MetadataHelper.GetBusinessPropertyMetadata(listId);
            Dictionary<string, ExternalSelectionListValue> values = new Dictionary<string, ExternalSelectionListValue>();
            // When listId is not registered, FirstOrDefault yields a default pair whose Value is
            // null, and the metadata fetched above is used instead.
            BusinessPropertyMetadata property = _gadgetProperties.Where(x => x.Key == listId).FirstOrDefault().Value ?? businessPropertyMetadata;
            foreach (var lv in GetValidValuesForGadgetStandardList(property))
            {
                // The name is used as the key and as the first two constructor arguments; the
                // underlying value (row cell, enum integer or bool) is kept as the third.
                values.Add(lv.Name, new ExternalSelectionListValue(lv.Name, lv.Name, lv.Value));
            }
            return values;
        }

        /// <summary>
        /// Builds a fresh object per registry entry rather than exposing the registry, in the
        /// dictionary's enumeration order. Returns an empty list when nothing has been registered
        /// yet.
        /// </summary>
        public List<IExternalSelectionList> GetAllGadgetLists()
        {
            List<IExternalSelectionList> lists = new List<IExternalSelectionList>();

            foreach (var gadgetProperty in _gadgetProperties)
            {
                var list = new GadgetSelectionList();
                list.Id = gadgetProperty.Key;
                list.DisplayName = gadgetProperty.Value.Name;
                // Maps the property's CLR type to the list value type; unrecognised types become
                // String.
                list.ValueType = ConvertToListType(gadgetProperty.Value.DataType);
                lists.Add(list);
            }
            return lists;

        }
        /// <summary>
        /// Registers the property on its first request and returns a list object carrying its Id
        /// and Name. When no metadata exists for listId, the returned list keeps a default Id and a
        /// null DisplayName.
        /// </summary>
        public IExternalSelectionList GetSpecificGadgetList(Guid listId)
        {
            GadgetSelectionList list = new GadgetSelectionList();
            BusinessPropertyMetadata property = null;

            if (!_gadgetProperties.Any(x => x.Key == listId))
            {
                property = MetadataHelper.GetBusinessPropertyMetadata(listId);
                if (property != null)
                {
                    // The registry key can differ from listId: a property with a DynamicId is
                    // stored under that parsed Guid, and Guid.Parse throws FormatException if
                    // DynamicId is not in Guid form. The ContainsKey check avoids an exception
                    // when that key is already taken.
                    Guid key = !string.IsNullOrEmpty(property.DynamicId) ? Guid.Parse(property.DynamicId) : property.Id;
                    if (!_gadgetProperties.ContainsKey(key))
                    {
                        _gadgetProperties.Add(key, property);
                    }
                }
            }
            else
            {
                property = _gadgetProperties.Where(x => x.Key == listId).FirstOrDefault().Value;
            }

            if (property != null)
            {
                // Id comes from the metadata, not from the registry key, so for a property with a
                // DynamicId the returned Id and its key may differ.
                list.Id = property.Id;
                list.DisplayName = property.Name;
            }

            return list;
        }

        /// <summary>
        /// Types are compared exactly; any type not listed, for instance int?, keeps the String
        /// default.
        /// </summary>
        private ExternalListValueType ConvertToListType(Type type)
        {
            ExternalListValueType valueType = ExternalListValueType.String;
            if (type == typeof(bool))
            {
                valueType = ExternalListValueType.Boolean;
            }
            else if (type == typeof(int) || type == typeof(Enum))
            {
                valueType = ExternalListValueType.Integer;
            }
            else if (type == typeof(long))
            {
                valueType = ExternalListValueType.Long;
            }
            else if (type == typeof(float))
            {
                valueType = ExternalListValueType.Float;
            }
            else if (type == typeof(decimal))
            {
                valueType = ExternalListValueType.Decimal;
            }
            else if (type == typeof(string))
            {
                valueType = ExternalListValueType.String;
            }
            else if (type == typeof(DateTime))
            {
                valueType = ExternalListValueType.DateTime;
            }
            return valueType;
        }

        /// <summary>
        /// Registers the property in the shared registry if absent, then picks one value source in
        /// priority order: look-ahead lookup data, then enum members, then the two booleans. Any
        /// other property yields an empty list.
        /// </summary>
        private List<ExternalSelectionListValue> GetValidValuesForGadgetStandardList(BusinessPropertyMetadata property)
        {
            var values = new List<ExternalSelectionListValue>();
            if (!string.IsNullOrEmpty(property.DynamicId))
            {
                Guid guidDynamicId;
                // The parse result is not checked; guidDynamicId is used as the registry key
                // either way.
                Guid.TryParse(property.DynamicId, out guidDynamicId);
                if (!GadgetProperties.Any(x => x.Key == guidDynamicId))
                {
                    GadgetProperties.Add(guidDynamicId, property);
                }
            }
            else if (!GadgetProperties.Any(x => x.Key == property.Id))
            {
                GadgetProperties.Add(property.Id, property);
            }

            // Look ahead properties
            if (Metadata.Instance.LookAheadBusinessPropertyInfo.ContainsKey(property.Id))
            {
                // The provider result is used only when it is a DataTable; any other result leaves
                // the list empty.
                var managerValues = BusinessPropertyLookupValuesProvider.Instance.GetBusinessPropertyValues(property) as DataTable;

                if (managerValues != null)
                {
                    // The column check runs per row but gives the same answer for every row of the
                    // table, so a table without a Value column contributes nothing. Example: Value
                    // cells "North", " ", "South" give two entries, because blank cells are
                    // skipped.
                    foreach (var row in managerValues.AsEnumerable().Where(r => r.Table.Columns.Contains("Value")))
                    {
                        if (!string.IsNullOrWhiteSpace(row["Value"].ToString()))
                        {
                            values.Add(new ExternalSelectionListValue(row["Value"].ToString(), row["Value"].ToString(), row["Value"]));
                        }
                    }
                }
            }
                // Enums
            else if (MetadataHelper.GetEnumType(property) is Type enumType)
            {
                foreach (var enumValue in Enum.GetValues(enumType).OfType<Enum>())
                {
                    var valueString = EnumToDisplayConverter.ToDisplayString(enumValue);
                    // The display text from EnumToDisplayConverter serves as both name and label,
                    // while the stored value is the member's integer; for example, a member with
                    // numeric value 2 stores 2.
                    values.Add(new ExternalSelectionListValue(valueString, valueString, Convert.ToInt32(enumValue)));
                }
            }
            // Booleans
            else if (property.DataType == typeof(bool))
            {
                // bool.TrueString and bool.FalseString are "True" and "False", each paired with
                // the matching bool value.
                values.Add(new ExternalSelectionListValue(bool.TrueString, bool.TrueString, true));
                values.Add(new ExternalSelectionListValue(bool.FalseString, bool.FalseString, false));
            }

            return values;
        }
    }
}
