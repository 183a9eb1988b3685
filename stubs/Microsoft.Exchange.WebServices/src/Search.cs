// Stand-in for the Exchange Web Services managed API: property definitions, property sets and
// search filters (see ExchangeService.cs). They describe a request; only the server evaluates them.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum BasePropertySet
    {
        IdOnly,
        FirstClassProperties
    }

    public enum LogicalOperator
    {
        And,
        Or
    }

    public abstract class PropertyDefinitionBase
    {
        protected PropertyDefinitionBase(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    public sealed class PropertyDefinition : PropertyDefinitionBase
    {
        internal PropertyDefinition(string name) : base(name)
        {
        }
    }

    public static class ItemSchema
    {
        public static readonly PropertyDefinition ConversationId = new PropertyDefinition("ConversationId");
        public static readonly PropertyDefinition DateTimeReceived = new PropertyDefinition("DateTimeReceived");
        public static readonly PropertyDefinition Subject = new PropertyDefinition("Subject");
        public static readonly PropertyDefinition Attachments = new PropertyDefinition("Attachments");
    }

    public static class EmailMessageSchema
    {
        public static readonly PropertyDefinition IsRead = new PropertyDefinition("IsRead");
    }

    public static class FolderSchema
    {
        public static readonly PropertyDefinition TotalCount = new PropertyDefinition("TotalCount");
    }

    public sealed class PropertySet
    {
        public PropertySet(BasePropertySet basePropertySet, params PropertyDefinitionBase[] additionalProperties)
        {
            BasePropertySet = basePropertySet;
            AdditionalProperties = new List<PropertyDefinitionBase>(additionalProperties);
        }

        public BasePropertySet BasePropertySet { get; }

        public List<PropertyDefinitionBase> AdditionalProperties { get; }

        public BodyType? RequestedBodyType { get; set; }
    }

    public abstract class SearchFilter
    {
        /// <summary>A comparison of a property with a value.</summary>
        public abstract class RelationalFilter : SearchFilter
        {
            protected RelationalFilter(PropertyDefinitionBase propertyDefinition, object value)
            {
                PropertyDefinition = propertyDefinition;
                Value = value;
            }

            public PropertyDefinitionBase PropertyDefinition { get; }

            public object Value { get; }
        }

        public sealed class IsEqualTo : RelationalFilter
        {
            public IsEqualTo(PropertyDefinitionBase propertyDefinition, object value) : base(propertyDefinition, value)
            {
            }
        }

        public sealed class IsGreaterThan : RelationalFilter
        {
            public IsGreaterThan(PropertyDefinitionBase propertyDefinition, object value) : base(propertyDefinition, value)
            {
            }
        }

        public sealed class IsGreaterThanOrEqualTo : RelationalFilter
        {
            public IsGreaterThanOrEqualTo(PropertyDefinitionBase propertyDefinition, object value) : base(propertyDefinition, value)
            {
            }
        }

        public sealed class ContainsSubstring : RelationalFilter
        {
            public ContainsSubstring(PropertyDefinitionBase propertyDefinition, string value) : base(propertyDefinition, value)
            {
            }
        }

        /// <summary>Filters joined by one logical operator.</summary>
        public sealed class SearchFilterCollection : SearchFilter, IEnumerable<SearchFilter>
        {
            private readonly List<SearchFilter> _filters = new List<SearchFilter>();

            public SearchFilterCollection(LogicalOperator logicalOperator)
            {
                LogicalOperator = logicalOperator;
            }

            public LogicalOperator LogicalOperator { get; }

            public void Add(SearchFilter searchFilter)
            {
                _filters.Add(searchFilter);
            }

            public IEnumerator<SearchFilter> GetEnumerator()
            {
                return _filters.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
