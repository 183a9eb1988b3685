using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Foundation.Validation;
using LormeNix.Common.BusinessLogic.UserDefinedFields;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.UserDefinedFields
{
    /// <summary>
    /// The manager controller of the user-defined values that a project, order, structure, item or
    /// group holds, as the projects screens (part 182) get it from the manager mapper.
    /// </summary>
    public partial class UserDefinedValueManagerBC : ChildEntityManagerBC<UserDefinedValue, UserDefinedValueManagerBC>
    {
        protected override bool Realize(UserDefinedValue entity)
        {
            return true;
        }

        /// <summary>
        /// A new value of the configured field for the owner, holding the field's default (the
        /// system's or the facility's, as the configuration says).
        /// </summary>
        public UserDefinedValue CreateNewUserDefinedValue(ConfigureUserDefinedField configureUserDefinedField, Guid ownerId, Type ownerType)
        {
            return UserDefinedValueBC.CreateUserDefinedValue(configureUserDefinedField, ownerId, ownerType);
        }

        /// <summary>
        /// Gives the owner a value of each configured field of its level that it has none of: active
        /// for the facility (the facility given, where one is), holding the field's default, and a
        /// formula field the formula's result over the calculators given. The cached copy of the
        /// owner, where one is given, gets a copy of each new value. The broken rules are those of
        /// the formulas that could not be worked out.
        /// </summary>
        public IList<BrokenRule> AddNewUserDefinedValuesToParent(IEnumerable<ConfigureUserDefinedField> configuredFields, UserDefinedFieldLevel level,
            IUserDefinedValuesAccessible parent, IUserDefinedValuesAccessible cachedParent = null, Guid? facilityId = null,
            IEnumerable<IDynamicPropertyCalculator> dynamicPropertyCalculators = null)
        {
            var brokenRules = new List<BrokenRule>();
            if (parent == null || configuredFields == null)
            {
                return brokenRules;
            }

            foreach (ConfigureUserDefinedField configuredField in configuredFields)
            {
                UserDefinedField field = configuredField.UserDefinedField;
                if (field == null || field.BusinessObjectType != level || !configuredField.IsActiveForFacility ||
                    (facilityId.HasValue && configuredField.FacilityId != Guid.Empty && configuredField.FacilityId != facilityId.Value) ||
                    parent.UserDefinedValues.Any(v => v.UserDefinedFieldId == configuredField.UserDefinedFieldId))
                {
                    continue;
                }

                UserDefinedValue value = CreateNewUserDefinedValue(configuredField, parent.Id, parent.GetType());
                value.OwnerDbId = parent.DatabaseId ?? 0;
                if (field.DataType == DataType.Formula)
                {
                    CalculateFormulaValue(value, dynamicPropertyCalculators, brokenRules);
                }

                parent.UserDefinedValues.Add(value);
                if (cachedParent != null && !ReferenceEquals(cachedParent, parent) &&
                    cachedParent.UserDefinedValues.All(v => v.UserDefinedFieldId != value.UserDefinedFieldId))
                {
                    cachedParent.UserDefinedValues.Add((UserDefinedValue)value.Clone());
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Works out again the formula fields' values of each owner over its calculators. With
        /// validate, a formula that can't be worked out gives a broken rule; without, it leaves its
        /// value as it was.
        /// </summary>
        public IList<BrokenRule> UpdateFormulaTypeUserDefinedFieldValues(IDictionary<IUserDefinedValuesAccessible, IEnumerable<IDynamicPropertyCalculator>> ownersAndCalculators, bool validate)
        {
            var brokenRules = new List<BrokenRule>();
            if (ownersAndCalculators == null)
            {
                return brokenRules;
            }

            foreach (KeyValuePair<IUserDefinedValuesAccessible, IEnumerable<IDynamicPropertyCalculator>> owner in ownersAndCalculators)
            {
                foreach (UserDefinedValue value in GetFormulaValues(owner.Key))
                {
                    CalculateFormulaValue(value, owner.Value, validate ? brokenRules : null);
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Works out again the owner's formula field values over the calculators given (its parent's
        /// values having changed), and gives the values that changed.
        /// </summary>
        public IList<UserDefinedValue> GetUserDefinedValueChangesFromParent(IUserDefinedValuesAccessible owner, IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            var changed = new List<UserDefinedValue>();
            foreach (UserDefinedValue value in GetFormulaValues(owner))
            {
                string oldValue = value.FieldValue;
                CalculateFormulaValue(value, calculators, null);
                if (!string.Equals(oldValue, value.FieldValue, StringComparison.Ordinal))
                {
                    changed.Add(value);
                }
            }

            return changed;
        }

        /// <summary>
        /// Reads the owner's values again from the database, in place of those it holds.
        /// </summary>
        public void RefreshUserDefinedValues(IUserDefinedValuesAccessible owner)
        {
            if (owner == null)
            {
                return;
            }

            UserDefinedValue[] values = GetByParent(owner.GetType(), owner.Id, owner.DatabaseId);
            if (values == null)
            {
                return;
            }

            owner.UserDefinedValues.Clear();
            foreach (UserDefinedValue value in values)
            {
                owner.UserDefinedValues.Add(value);
            }
        }

        private static IEnumerable<UserDefinedValue> GetFormulaValues(IUserDefinedValuesAccessible owner)
        {
            if (owner == null)
            {
                return Enumerable.Empty<UserDefinedValue>();
            }

            return owner.UserDefinedValues.Where(v => v.UserDefinedField != null && v.UserDefinedField.DataType == DataType.Formula).ToList();
        }

        /// <summary>
        /// The value of a formula field: the result of its formula (the field's system default id
        /// names it). A formula that is missing or gives errors leaves the value as it was, and
        /// adds a broken rule where the rules are kept.
        /// </summary>
        private static void CalculateFormulaValue(UserDefinedValue value, IEnumerable<IDynamicPropertyCalculator> calculators, ICollection<BrokenRule> brokenRules)
        {
            Guid? formulaId = value.UserDefinedField?.SystemDefaultId;
            Formula formula = formulaId.HasValue
                ? ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().Get(formulaId.Value)
                : null;
            if (formula == null)
            {
                brokenRules?.Add(new BrokenRule(value.UserDefinedField?.FieldName ?? string.Empty, new[] { "The field's formula was not found." }));
                return;
            }

            Result result = formula.CalculateResult(calculators ?? Enumerable.Empty<IDynamicPropertyCalculator>());
            if (result == null || result.HasError)
            {
                if (brokenRules != null)
                {
                    IEnumerable<string> details = result == null ? Enumerable.Empty<string>() : result.Errors.Select(e => e.Summary);
                    brokenRules.Add(new BrokenRule(value.UserDefinedField.FieldName, details));
                }

                return;
            }

            value.FieldValue = result.ToString();
        }
    }
}
