/*
 * Holds one condition in a method's attribute filter: optional parenthesis text, a criterion and
 * operand, an attribute source with optional business object and property ids, a right-hand
 * variable, and an ItemOrder value. Every property setter goes through Set from ObservableObject,
 * so the change handling it provides applies uniformly, and Clone gives a shallow field copy.
 */
namespace LormeNix.Common.BusinessEntities.Methods
{
    using LormeNix.Common.BusinessEntities.FilterConfiguration;
    using LormeNix.Foundation.Utilities;
    using System;

    [Serializable]
    public class MethodAttributeCondition : ObservableObject, ICloneable, IMethodAttribute
    {
        private string _variableRight;
        private string _parenthesisLeft;
        private string _parenthesisRight;
        private int _itemOrder;
        private AttributeSourceType _sourceType;
        private Guid? _businessObjectId;
        private Guid? _businessPropertyId;
        private QueryFilterCriterion _criteria;
        private QueryFilterOperand _operand;

        /// <summary>
        /// Leaves every field at its default: null strings, zero ItemOrder, null ids, and the
        /// default enum or null for the remaining members.
        /// </summary>
        public MethodAttributeCondition() { }

        public string ParenthesisLeft
        {
            get { return _parenthesisLeft; }
            set { Set(ref _parenthesisLeft, value); }
        }

        public string ParenthesisRight
        {
            get { return _parenthesisRight; }
            set { Set(ref _parenthesisRight, value); }
        }

        public QueryFilterCriterion Criteria
        {
            get { return _criteria; }
            set { Set(ref _criteria, value); }
        }

        public QueryFilterOperand Operand
        {
            get { return _operand; }
            set { Set(ref _operand, value); }
        }

        public AttributeSourceType SourceType
        {
            get { return _sourceType; }
            set { Set(ref _sourceType, value); }
        }

        public Guid? BusinessPropertyId
        {
            get { return _businessPropertyId; }
            set { Set(ref _businessPropertyId, value); }
        }

        public Guid? BusinessObjectId
        {
            get { return _businessObjectId; }
            set { Set(ref _businessObjectId, value); }
        }

        public int ItemOrder
        {
            get { return _itemOrder; }
            set { Set(ref _itemOrder, value); }
        }

        public string VariableRight
        {
            get { return _variableRight; }
            set { Set(ref _variableRight, value); }
        }

        public object Clone()
        {
            // Copies each field value; if QueryFilterCriterion or QueryFilterOperand are classes,
            // the clone shares those objects with the original, while strings and Guid values need
            // no separate copy.
            return MemberwiseClone();
        }
    }
}
