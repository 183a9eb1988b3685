using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using LormeNix.Foundation.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.MaterialManagement.BusinessEntities.Accumulation
{
    /// <summary>
    /// Represents a base class for creating rules for accumulation. The rules will allow
    /// the material manager to accumulate similar materials based on user defined rules.
    /// </summary>
    /// <seealso cref="LormeNix.Foundation.Utilities.ObservableObject" />
    /// <seealso cref="LormeNix.MaterialManagement.BusinessInterfaces.Accumulation.IAccumulationRule" />
    [Serializable()]
    public abstract class AccumulationRule : ObservableObject, IAccumulationRule, ICloneable
    {
        /// <summary>
        /// The ID of the accumulation rule.
        /// </summary>
        private Guid _id;
        /// <summary>
        /// The rule's name.
        /// </summary>
        private String _ruleName;
        /// <summary>
        /// The list of material ids for this rule.
        /// </summary>
        private IList<Guid> _materialsIds = new List<Guid>();
        private Guid _parentSchemeID;
        private int _sortOrder;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccumulationRule"/> class.
        /// </summary>
        public AccumulationRule()
        {
            // A fresh id for every new rule. Clone also goes through here and then overwrites the
            // id with the source's.
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccumulationRule"/> class.
        /// </summary>
        /// <param name="id">The accumulation rule id.</param>
        /// <param name="name">The accumulation rule name.</param>
        /// <param name="parentSchemeID">The ID of the parent scheme the rule is attached to.</param>
        public AccumulationRule(Guid id, String name, Guid parentSchemeID)
        {
            // The id is used as given, and the material list starts empty from the field
            // initializer.
            _id = id;
            _ruleName = name;
            _parentSchemeID = parentSchemeID;
        }

        /// <summary>
        /// Gets or sets the id of the accumulation rule.
        /// </summary>
        /// <value>
        /// The id of the accumulation rule.
        /// </value>
        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the accumulation rule.
        /// </summary>
        /// <value>
        /// The name of the accumulation rule.
        /// </value>
        public string RuleName
        {
            get
            {
                return _ruleName;
            }
            set
            {
                // Only this setter and Properties go through the ObservableObject helpers. The
                // other setters assign their fields directly.
                Set(ref _ruleName, value, () => RuleName);
            }
        }

        /// <summary>
        /// Gets or sets the unique ID of the parent scheme the rule is attached to.
        /// </summary>
        public Guid ParentSchemeID
        {
            get
            {
                return _parentSchemeID;
            }
            set
            {
                _parentSchemeID = value;
            }
        }

        /// <summary>
        /// Gets or sets the db sort order.
        /// </summary>
        /// <value>
        /// The db sort order.
        /// </value>
        public int DbSortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                _sortOrder = value;
            }
        }

        /// <summary>
        /// Gets or sets the material ids.
        /// </summary>
        /// <value>
        /// The material ids.
        /// </value>
        public IList<Guid> MaterialIds
        {
            get
            {
                return _materialsIds;
            }
            set
            {
                // Null becomes an empty list, so MaterialIds is never null. Any other list is
                // stored by reference, so later changes to the caller's list show up here.
                _materialsIds = value ?? new List<Guid>();
            }
        }

        /// <summary>
        /// Gets the properties object of the rule.
        /// </summary>
        /// <value>
        /// The properties object of the rule.
        /// </value>
        IAccumulationRuleProperties IAccumulationRule.Properties
        {
            // Routed through the abstract GetProperties, so callers that hold only
            // IAccumulationRule still get the subclass's properties object.
            get { return GetProperties(); }
        }

        /// <summary>
        /// Gets the rule type for this rule.
        /// </summary>
        /// <value>
        /// The type of the rule.
        /// </value>
        public abstract AccumulationRuleType RuleType { get; }

        /// <summary>
        /// Exports to a database-importable class from the rule.
        /// </summary>
        /// <returns>An instance of the object to save to the database.</returns>
        public abstract AccumulationRuleItem ExportFromDB();

        /// <summary>
        /// Returns a shallow-copied version of a material rule.
        /// </summary>
        /// <returns>
        /// A shallow-copied version of a material rule.
        /// </returns>
        public object Clone()
        {
            // The runtime type must have a public parameterless constructor, or this throws. That
            // constructor runs first, and any field CopyFieldsFrom does not assign keeps the value
            // it set.
            var retVal = (AccumulationRule)Activator.CreateInstance(GetType());
            retVal.CopyFieldsFrom(this);
            return retVal;
        }

        /// <summary>
        /// Creates a shallow copy of the rule from anohter instance.
        /// </summary>
        /// <param name="rule">The rule to copy.</param>
        protected virtual void CopyFieldsFrom(AccumulationRule rule)
        {
            // Overrides should call this base version so these shared fields are still copied.
            _id = rule._id;
            _ruleName = rule._ruleName;
            _parentSchemeID = rule._parentSchemeID;
            _sortOrder = rule._sortOrder;
            // The material list is copied, so adding or removing ids on the clone leaves the
            // source rule's list unchanged.
            _materialsIds = new List<Guid>(rule._materialsIds);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Returns null when the rule was made with the parameterless constructor and no name
            // was set.
            return RuleName;
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        /// <returns></returns>
        public virtual AccumulationRule Copy()
        {
            AccumulationRule retVal = (AccumulationRule)Clone();
            // Unlike Clone, which keeps the source's id, a copy gets a fresh id so it can exist
            // next to the original as a separate rule.
            retVal.Id = Guid.NewGuid();
            return retVal;
        }

        /// <summary>
        /// Gets the properties object of the rule.
        /// </summary>
        /// <value>
        /// The properties object of the rule.
        /// </value>
        protected abstract IAccumulationRuleProperties GetProperties();

    }

    /// <summary>
    /// Represents a base class for creating rules for accumulation. The rules will allow
    /// the material manager to accumulate similar materials based on user defined rules.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="LormeNix.MaterialManagement.BusinessEntities.Accumulation.AccumulationRule" />
    [Serializable()]
    public abstract class AccumulationRule<T> : AccumulationRule 
        where T : ObservableObject, IAccumulationRuleProperties, new()
    {
        /// <summary>
        /// The properties object
        /// </summary>
        private T _properties = new T();

        /// <summary>
        /// Initializes a new instance of the <see cref="AccumulationRule"/> class.
        /// </summary>
        public AccumulationRule() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccumulationRule"/> class.
        /// </summary>
        /// <param name="id">The accumulation rule id.</param>
        /// <param name="name">The accumulation rule name.</param>
        /// <param name="parentSchemeID">The ID of the parent scheme the rule is attached to.</param>
        public AccumulationRule(Guid id, String name, Guid parentSchemeID) : base(id, name, parentSchemeID)
        { }

        /// <summary>
        /// Gets or sets the rule's properties object.
        /// </summary>
        /// <value>
        /// The rule's properties object.
        /// </value>
        public T Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                // Null is replaced with a new T, so Properties and GetProperties never return
                // null.
                SetObject(ref _properties, value ?? new T(), () => Properties);
            }
        }

        /// <summary>
        /// Gets the properties object of the rule.
        /// </summary>
        /// <value>
        /// The properties object of the rule.
        /// </value>
        protected sealed override IAccumulationRuleProperties GetProperties()
        {
            // Sealed so that every subclass exposes the same object through the interface as
            // through the typed Properties.
            return _properties;
        }

    }
}
