/*
 * Defines a stored, cacheable formula entity: descriptive and classification properties plus an
 * Instruction tree that does the computation. CalculateResult evaluates the tree with the supplied
 * calculators and rounds numeric results to the formula's Precision. IsSame compares every
 * persisted property and the instruction tree. CheckIfHasChanges uses IsSame to decide whether the
 * entity differs from a target.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities.Numeric;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Serialization;
using System.Security;
using System.Security.Permissions;
using LormeNix.Foundation.Utilities;


namespace LormeNix.Common.BusinessEntities.Formulas
{
    [Serializable]
    [PersistentlySerializable]
    public sealed class Formula : CacheableEntity
    {
        /// <summary>
        /// Chains to the Guid constructor with a fresh ID, which in turn installs an
        /// EmptyInstruction, so a new formula never starts with a null instruction.
        /// </summary>
        public Formula()
            : this(Guid.NewGuid())
        {}
        
        public Formula(Guid id)
            : this(id, new EmptyInstruction())
        {}

        public Formula(Guid id, Instruction instruction) : base(id)
        {
            // Rejects Guid.Empty passed by callers. The check runs after base(id), so the base
            // constructor has already received the value.
            if (id.Equals(Guid.Empty))
                throw new ArgumentOutOfRangeException("id", "The ID may not be empty.");
            // Assigned through the property so that a null instruction is rejected by the same
            // check as later assignments.
            this.Instruction = instruction;
        }

        public override string ToString()
        {
            return Name;
        }

        private string _name = string.Empty;
        public string Name
        {
            get { return _name; }
            // Null is stored as an empty string, which keeps the Equals calls in IsSame from
            // failing on a null Name or Description.
            set { SetString(ref _name, value ?? string.Empty, true); }
        }

        private string _description = string.Empty;
        public string Description
        {
            get { return _description; }
            set { SetString(ref _description, value ?? string.Empty, true); }
        }

        private NumericalPrecision _precision = NumericalPrecision.MaxPrecision;
        public NumericalPrecision Precision
        {
            get { return _precision; }
            // A null precision falls back to MaxPrecision, so Precision never returns null.
            set { Set(ref _precision, value ?? NumericalPrecision.MaxPrecision); }
        }

        private DataType _declaredDataType = DataType.Numeric;
        public DataType DeclaredDataType
        {
            get { return _declaredDataType; }
            set { Set(ref _declaredDataType, value); }
        }

        private Guid? _categoryId;
        public Guid? CategoryId
        {
            get { return _categoryId; }
            set { Set(ref _categoryId, value); }
        }

        private Guid? _subCategoryId;
        public Guid? SubCategoryId
        {
            get { return _subCategoryId; }
            set { Set(ref _subCategoryId, value); }
        }

        private Guid? _unitTypeId;
        public Guid? UnitTypeId
        {
            get { return _unitTypeId; }
            set { Set(ref _unitTypeId, value); }
        }

        private Guid? _parentFormulaId;
        public Guid? ParentFormulaId
        {
            get { return _parentFormulaId; }
            set { Set(ref _parentFormulaId, value); }
        }

        private Instruction _instruction;
        public Instruction Instruction
        {
            get { return _instruction; }
            set { 
                if (value == null) 
                    throw new ArgumentNullException("Instruction");
                Set(ref _instruction, value); 
            }
        }

        private bool _isActive = true;
        public bool IsActive
        {
            get { return _isActive; }
            set { Set(ref _isActive, value); }
        }


        public Result CalculateResult(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            Result result = this.Instruction.CalculateResult(calculators);
            // Only numeric results are rounded; boolean and string results are returned as
            // computed.
            if (result is NumberResult)
            {
                NumberResult number = (NumberResult)result;
                result = number.Round(this.Precision);
            }
            return result;
        }

        public bool IsSame(Formula formula)
        {
            if (formula == null)
            {
                return false;
            }
            else
            {
                // The static Equals handles the nullable IDs, so two nulls count as equal and a
                // null never throws.
                return formula.Id.Equals(base.Id)
                    && formula.Name.Equals(this.Name)
                    && formula.Description.Equals(this.Description)
                    && Equals(formula.CategoryId, this.CategoryId)
                    && Equals(formula.SubCategoryId, this.SubCategoryId)
                    && Equals(formula.UnitTypeId, this.UnitTypeId)
                    && Equals(formula.ParentFormulaId, this.ParentFormulaId)
                    && formula.DeclaredDataType.Equals(DeclaredDataType)
                    && formula.Precision.Equals(Precision)
                    && formula.Instruction.IsSame(this.Instruction)
                    && (formula.IsActive == this.IsActive);
            }
        }

        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            bool? baseResult = base.CheckIfHasChanges(context, target);
            // A definite change reported by the base wins; when the base returns false or null,
            // the property-by-property comparison decides. A target that is not a Formula becomes
            // null through the as cast, so IsSame returns false and a change is reported.
            if(baseResult == true) return true;

            return !IsSame(target as Formula);
        }


    }
}
