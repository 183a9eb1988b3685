using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace LormeNix.Infrastructure.AuditTracking.Configuration
{
    /// <summary>
    /// The audit configuration of one kind of business object: its id and names, and the
    /// properties whose changes are tracked (the audit configuration manager names paths by it).
    /// </summary>
    public abstract class BusinessObjectMap
    {
        public abstract Guid BusinessObjectId { get; }

        public abstract string Name { get; }

        public abstract IReadOnlyList<BusinessPropertyMap> Properties { get; }
    }

    /// <summary>
    /// The audit configuration of one kind of business object, the entity type T, whose tracked
    /// properties a derived map declares in InitializeProperties.
    /// </summary>
    public abstract class BusinessObjectMap<T> : BusinessObjectMap
    {
        private List<BusinessPropertyMap> _properties;

        /// <summary>
        /// The business object that precedes this one in the audit chain; none unless a map says.
        /// </summary>
        public virtual Guid PredecessorId => Guid.Empty;

        /// <summary>
        /// The description of an audited object, {0} standing for its description value.
        /// </summary>
        public virtual string DescriptionFormat => "{0}";

        public virtual bool IsUserConfigurable => true;

        /// <summary>
        /// The tracked properties, declared by InitializeProperties on the first read.
        /// </summary>
        public override IReadOnlyList<BusinessPropertyMap> Properties
        {
            get
            {
                if (_properties == null)
                {
                    _properties = new List<BusinessPropertyMap>();
                    InitializeProperties();
                }

                return _properties;
            }
        }

        protected abstract void InitializeProperties();

        /// <summary>
        /// Declares a tracked property of T, named by the member that the expression reads.
        /// </summary>
        protected void Property<TValue>(Guid id, Expression<Func<T, TValue>> property, string displayName = null,
            bool allowDefaultValue = false, bool isIgnored = false, bool isSpecial = false, bool isMultiLineValue = false,
            bool canFilterBy = false, bool isCoreProperty = false, bool isDate = false, bool useDefaultValueForAudits = true,
            string stringFormat = null)
        {
            _properties.Add(new BusinessPropertyMap
            {
                Id = id,
                PropertyName = ((MemberExpression)property.Body).Member.Name,
                DisplayName = displayName,
                AllowDefaultValue = allowDefaultValue,
                IsIgnored = isIgnored,
                IsSpecial = isSpecial,
                IsMultiLineValue = isMultiLineValue,
                CanFilterBy = canFilterBy,
                IsCoreProperty = isCoreProperty,
                IsDate = isDate,
                UseDefaultValueForAudits = useDefaultValueForAudits,
                StringFormat = stringFormat
            });
        }
    }

    /// <summary>
    /// A tracked property of a business object map and how its values are audited and shown.
    /// </summary>
    public sealed class BusinessPropertyMap
    {
        public Guid Id { get; internal set; }
        public string PropertyName { get; internal set; }
        public string DisplayName { get; internal set; }
        public bool AllowDefaultValue { get; internal set; }
        public bool IsIgnored { get; internal set; }
        public bool IsSpecial { get; internal set; }
        public bool IsMultiLineValue { get; internal set; }
        public bool CanFilterBy { get; internal set; }
        public bool IsCoreProperty { get; internal set; }
        public bool IsDate { get; internal set; }
        public bool UseDefaultValueForAudits { get; internal set; }
        public string StringFormat { get; internal set; }
    }
}
