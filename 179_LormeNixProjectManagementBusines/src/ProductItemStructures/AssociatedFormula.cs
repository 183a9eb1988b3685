/*
 * Binds a formula to an owner, recording the owner's id and database id, an owner type, a formula
 * type and a string value. Owner type and formula type are fixed at construction. The formula can
 * be supplied as an object or only by id, and FormulaId follows the Formula whenever a different
 * one is assigned. When the entity is copied, ResolveDependencies points the copy at the copied
 * formula and the remapped owner id.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Serializable]
    public class AssociatedFormula : BaseEntity
    {
        private Guid _ownerId;
        private long _ownerDbId;
        private string _value;
        /// <summary>
        /// Readonly, so it is set only in constructors; the parameterless constructor leaves both
        /// types at their defaults.
        /// </summary>
        private readonly AssociatedFormulaOwnerType _ownerType;
        private readonly AssociatedFormulaFormulaType _formulaType;
        private Guid _formulaId;

        private Formula _formula;

        public AssociatedFormula()
        {
            // Value starts as an empty string, not null.
            _value = string.Empty;
        }

        /// <summary>
        /// Chains to the id-based constructor and then keeps the formula object itself; both owner
        /// ids stay at their defaults.
        /// </summary>
        public AssociatedFormula(Formula formula, AssociatedFormulaOwnerType ownerType, AssociatedFormulaFormulaType formulaType, string value)
            : this(formula.Id, ownerType, formulaType, value)
        {
            _formula = formula;
        }

        /// <summary>
        /// The ownerId argument is a database id and goes into _ownerDbId, not _ownerId.
        /// </summary>
        public AssociatedFormula(Formula formula, long ownerId, AssociatedFormulaOwnerType ownerType, AssociatedFormulaFormulaType formulaType, string value)
            : this(formula.Id, ownerType, formulaType, value)
        {
            _ownerDbId = ownerId;
            _formula = formula;
        }

        public AssociatedFormula(Guid formulaId, AssociatedFormulaOwnerType ownerType, AssociatedFormulaFormulaType formulaType, string value)
        {
            _formulaId = formulaId;
            _ownerType = ownerType;
            _formulaType = formulaType;
            _value = value;
        }

        public AssociatedFormula(Guid id, Guid formulaId, long ownerId, AssociatedFormulaOwnerType ownerType, AssociatedFormulaFormulaType formulaType, string value, long databaseId, SqlBinary timeStamp)
            : base(id, databaseId)
        {
            _formulaId = formulaId;
            _ownerDbId = ownerId;
            _ownerType = ownerType;
            _formulaType = formulaType;
            _value = value;
            TimeStamp = timeStamp;
        }

        public long OwnerDbId
        {
            get { return _ownerDbId; }
            set { Set(ref _ownerDbId, value); }
        }

        public Guid OwnerId
        {
            get { return _ownerId; }
            set { Set(ref _ownerId, value); }
        }

        public AssociatedFormulaOwnerType OwnerType
        {
            get { return _ownerType; }
        }

        public AssociatedFormulaFormulaType FormulaType
        {
            get { return _formulaType; }
        }

        public string Value
        {
            get { return _value; }
            set { Set(ref _value, value); }
        }


        public Guid FormulaId
        {
            get { return _formulaId; }
        }

        public Formula Formula
        {
            get { return _formula; }
            set
            {
                // FormulaId is refreshed from the new formula only when the assignment is a
                // change.
                if (Set(ref _formula, value))
                {
                    _formulaId = _formula.Id;
                }
            }
        }

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);
            AssociatedFormula thisCopy = (AssociatedFormula)copy;
            // Requires _formula to be set and _ownerId to be a key in idDictionary; a missing key
            // makes the indexer throw KeyNotFoundException.
            thisCopy.Formula = (Formula)_formula.GetCopy(idDictionary);
            thisCopy.OwnerId = idDictionary[_ownerId];
            // The copy's database owner id is reset to 0, so it carries none from the original
            // owner.
            thisCopy.OwnerDbId = 0;
        }
    }
}
