using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.DataAccess.OperationsCostsManagement;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.OperationsCostsManagement
{
    /// <summary>
    /// This is the business class that contains all the business rule for the entity, TaxRateType
    /// </summary>
    public class TaxRateTypeBC : RootEntityBC<TaxRateType>
    {
        #region ICommonBC Methods
        /// <summary>
        /// Validate an entity before adding that entity into database.
        /// </summary>
        /// <param name="entity">Entity to be validated.</param>
        /// <returns>List of broken rules.</returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            TaxRateType taxRateType = entity as TaxRateType;
            if (taxRateType != null)
            {
                // Tax rate types share the rate-type resource key and the Name property for the
                // duplicate-name rule.
                if (!MyDAC.IsRateTypeNameUnique(taxRateType))
                {
                    brokenRules.Add(new BrokenRule(taxRateType, "Name", "RateType_Name_NotUnique"));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Validate an entity before updating that entity into database.
        /// </summary>
        /// <param name="entity">Entity to be validated.</param>
        /// <returns>List of broken rules.</returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // Need to validate for the insert or update the same.
            return ValidateForDatabaseInsert(entity);
        }

        /// <summary>
        /// Create an instance of the child type of the given parent type
        /// </summary>
        /// <param name="parent">Parent entity</param>
        /// <returns>New instance of rate type</returns>
        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            TaxRateType taxRateType = null;
            ConfigurationBlock configBlock = parent as ConfigurationBlock;
            // A non-ConfigurationBlock parent yields null and no effective date.
            if (configBlock != null)
            {
                taxRateType = new TaxRateType();
                taxRateType.ConfigurationBlock = configBlock;
                taxRateType.ConfigurationBlockId = configBlock.Id;                
                // TaxingAuthority starts as an empty string rather than null.
                taxRateType.TaxingAuthority = string.Empty;

                // Every new tax rate type gets one effective date of today at 0.0 percent, tied to
                // its Id. This makes sure a tax rate type is never created with zero effective
                // dates, which the removal rule below depends on.
                TaxRateTypeEffectiveDate effectiveDate =
                    new TaxRateTypeEffectiveDate(Guid.NewGuid(), taxRateType.Id, DateTime.Today, 0.0m, null);
                taxRateType.GetEffectiveDates().Add(effectiveDate);
                
            }
            return taxRateType;
        }
        #endregion

        #region Static Functions
        /// <summary>
        /// Method to get the Tax Rate Types by the configuration block, including it's effective dates.
        /// </summary>
        /// <param name="blockId">Guid, configuration block id</param>
        /// <returns>List RateType</returns>
        public List<TaxRateType> GetTaxRateTypesByConfigurationBlock(Guid blockId)
        {
            // If blockId is Guid.Empty, this returns null and does not query.
            List<TaxRateType> taxRates = null;
            if (blockId != Guid.Empty)
            {
                // The effective-date BC is looked up by the entity type name. If it cannot be
                // resolved, the tax rates are returned without effective dates.
                TaxRateTypeEffectiveDateBC effectiveDateBC = BCMapper.Instance.GetBC(
                    DataContext, typeof(TaxRateTypeEffectiveDate).Name) as TaxRateTypeEffectiveDateBC;
                taxRates = MyDAC.GetTaxRateTypesByConfigurationBlock(blockId);
                if (taxRates != null && effectiveDateBC != null)
                {
                    foreach (TaxRateType taxRate in taxRates)
                    {
                        // Each tax rate is loaded separately, so this makes one GetByParent call
                        // for every tax rate in the block.
                        TaxRateTypeEffectiveDate[] effectiveDates =
                            (TaxRateTypeEffectiveDate[])effectiveDateBC.GetByParent(taxRate.GetType(), taxRate.Id, null);
                        if (effectiveDates != null)
                        {
                            // AddRange appends to the existing effective dates. Calling this on a
                            // tax rate that already has dates loaded would duplicate them.
                            taxRate.GetEffectiveDates().AddRange(effectiveDates);
                        }
                    }
                }
            }
            return taxRates;
        }

        /// <summary>
        /// Check if the Tax rate type name is duplcated
        /// </summary>
        /// <param name="taxRateType">Tax rate type to check.</param>        
        /// <param name="blockId">Guid, configuration block id</param>
        /// <returns>List of tax rate type id that has the same name.</returns>
        private List<Guid> GetDuplicateTaxRateTypeNameId(TaxRateType taxRateType, Guid blockId)
        {
            return MyDAC.GetDuplicateTaxRateTypeNameId(taxRateType, blockId);
        }
        #endregion


        #region ICommonBC Methods
        /// <summary>
        /// Execute one custom function. 
        /// </summary>
        /// <param name="customFunction">An enumeration value specified what custom function is going to be invoked.</param>
        /// <param name="parameters">An array of objects that is used to pass parameters to the custom function.</param>
        /// <returns>An instance of object that is the result of the call of the custom function.</returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Execute one custom function. 
        /// </summary>
        /// <param name="customFunction">An enumeration value specified what custom function is going to be invoked.</param>
        /// <param name="parameters">An array of objects that is used to pass parameters to the custom function.</param>
        /// <returns>An instance of object that is the result of the call of the custom function.</returns>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            switch (customFunction)
            {
                case CustomFunction.IsTaxRateTypeInUsed:
                    VerifyParameters<Guid>(customFunction, parameters);
                    // The single Guid is the tax rate type id. The result is a boxed bool.
                    return IsTaxRateTypeInUsed((Guid)parameters[0]);
                case CustomFunction.GetDuplicateTaxRateTypeNameId:
                    VerifyParameters<TaxRateType, Guid>(customFunction, parameters);
                    return GetDuplicateTaxRateTypeNameId(parameters[0] as TaxRateType, (Guid)parameters[1]);
                default:
                    // Unknown functions return null and are not passed to
                    // VerifyNotImplementedFunction.
                    return null;
            }
        }

        /// <summary>
        /// Check if a given tax rate type is currently in used somewhere in the production data.
        /// </summary>
        /// <param name="taxRateTypeId">Tax rate type id.</param>
        /// <returns>return true where the tax rate type is used in production.</returns>
        private bool IsTaxRateTypeInUsed(Guid taxRateTypeId)
        {
            return MyDAC.IsTaxRateTypeInUsed(taxRateTypeId);
        }
        #endregion

        #region BC
        /// <summary>
        /// Method to add tax rate type's effective date
        /// </summary>
        /// <param name="taxRateType">The tax rate type entity</param>
        /// <param name="effectiveData">New effective date to add</param>
        public static void AddTaxRateTypeEffectiveDate(TaxRateType taxRateType, TaxRateTypeEffectiveDate effectiveData)
        {
            // Null arguments are ignored silently. No duplicate check is made before adding.
            if (taxRateType != null && effectiveData != null)
            {
                taxRateType.GetEffectiveDates().Add(effectiveData);
            }
        }

        /// <summary>
        /// Method to remove tax rate type's effective date
        /// </summary>
        /// <param name="taxRateType">The tax rate type entity</param>
        /// <param name="effectiveData">The effective date to remove</param>
        public static void RemoveTaxRateTypeEffectiveDate(TaxRateType taxRateType, BaseEntity effectiveData)
        {
            if (taxRateType != null && effectiveData != null)
            {
                // The match is by Id, not by reference, so a copy of the entity can be used to
                // remove the stored one.
                foreach (TaxRateTypeEffectiveDate effectiveDate in taxRateType.EffectiveDates)
                {
                    if (effectiveDate.Id == effectiveData.Id)
                    {
                        taxRateType.GetEffectiveDates().Remove(effectiveDate);
                        // It returns right after removing, so the enumeration is not continued
                        // over a modified collection.
                        return;
                    }
                }                
            }
        }

        /// <summary>
        /// Check if  user can remove the current effective date.
        /// </summary>
        /// <param name="taxRateType">The current tax rate type, where effective date should be in.</param>
        /// <param name="effectiveDate">The effective date to check.</param>
        /// <returns>Return null if can be removed, else a broken rule.</returns>
        public static BrokenRule CanRemoveTaxRateTypeEffectiveDate(TaxRateType taxRateType, BaseEntity effectiveDate)
        {
            BrokenRule brokenRule = null;
            if (taxRateType != null && effectiveDate != null)
            {
                // A tax rate type must keep at least one effective date, so the last one can never
                // be removed.
                if (taxRateType.EffectiveDates.Count == 1)
                {
                    return new BrokenRule(effectiveDate, "EffectiveDate",
                        "TaxRateType_EffectiveDate_CannotRemoveTheOnlyLeft");
                }
                else if (taxRateType.CurrentEffectiveDate != null && taxRateType.CurrentEffectiveDate == effectiveDate)
                {
                    // The current date may only be removed when some other effective date is
                    // earlier. For example, with dates 1 March and 1 June where 1 March is
                    // current, removing 1 March is refused.
                    bool isNotCurrentLessThenTheRest = false;
                    foreach (TaxRateTypeEffectiveDate dateItem in taxRateType.EffectiveDates)
                    {
                        if (dateItem.EffectiveDate < taxRateType.CurrentEffectiveDate.EffectiveDate)
                        {
                            isNotCurrentLessThenTheRest = true;
                            break;
                        }
                    }
                    if (!isNotCurrentLessThenTheRest)
                    {
                        return new BrokenRule(effectiveDate, "EffectiveDate",
                            "TaxRateType_EffectiveDate_CannotRemoveTheOnlyLeft");
                    }
                }
            }
            return brokenRule;
        }

        /// <summary>
        /// To check if the effective date is valid
        /// </summary>
        /// <param name="taxRateType">The current tax rate type that the effective date should in.</param>
        /// <param name="effectiveDate">The effective date to check.</param>
        /// <returns>BrokenRule, null if checked valid.</returns>
        public static BrokenRule IsEffectiveDateValid(TaxRateType taxRateType, TaxRateTypeEffectiveDate effectiveDate)
        {
            if (taxRateType != null && effectiveDate != null)
            {
                // When the date being checked is the only one, it is valid whatever its value.
                if (taxRateType.EffectiveDates.Count == 1 && taxRateType.EffectiveDates[0].Id == effectiveDate.Id)
                {
                    return null;
                }
                foreach (TaxRateTypeEffectiveDate theEffectiveDate in taxRateType.EffectiveDates)
                {
                    // Two effective dates of the same tax rate type may not share a date. The
                    // entity itself is excluded by Id.
                    if (theEffectiveDate.EffectiveDate == effectiveDate.EffectiveDate &&
                        theEffectiveDate.Id != effectiveDate.Id)
                    {
                        return new BrokenRule(effectiveDate, "EffectiveDate", "TaxRateType_EffectiveDate_NotUnique");
                    }
                }

                if (taxRateType.EffectiveDates.Count >= 1)
                {
                    // Past dates are refused. Today is allowed, since the comparison is strict.
                    if (effectiveDate.EffectiveDate < DateTime.Today)
                    {
                        return new BrokenRule(effectiveDate, "EffectiveDate", "TaxRateType_EffectiveDate_Invalid");
                    }
                    TaxRateTypeEffectiveDate greatestEffectiveDate = GetGreatestEffectiveDate(taxRateType);
                    // The new date may not be earlier than the date returned by
                    // GetGreatestEffectiveDate. For example, if that date is 1 July, then 30 June
                    // is refused and 1 July passes the check.
                    if (greatestEffectiveDate != null &&
                        effectiveDate.EffectiveDate < greatestEffectiveDate.EffectiveDate)
                    {
                        return new BrokenRule(effectiveDate, "EffectiveDate", "TaxRateType_EffectiveDate_Invalid");
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get the greatest effective date (the effective date that is in the furtherest date in the future)
        /// which is not editable, that suppose to be the current effective date.
        /// </summary>
        /// <param name="taxRateType">The tax rate type where the effective dates</param>
        /// <returns>The greatest effective date.</returns>
        private static TaxRateTypeEffectiveDate GetGreatestEffectiveDate(TaxRateType taxRateType)
        {
            TaxRateTypeEffectiveDate greatestEffectiveDate = null;
            if (taxRateType.EffectiveDates.Count >= 1)
            {
                // It starts from the first entry. A null return happens only when the collection
                // is empty.
                greatestEffectiveDate = taxRateType.EffectiveDates[0];

                foreach (TaxRateTypeEffectiveDate effectiveDate in taxRateType.EffectiveDates)
                {
                    // The candidate advances to a later date only while the current candidate is
                    // not editable. Once an editable entry becomes the candidate, it stays the
                    // result.
                    if (!greatestEffectiveDate.IsEditable && (greatestEffectiveDate.EffectiveDate < effectiveDate.EffectiveDate))
                    {
                        greatestEffectiveDate = effectiveDate;
                    }
                }
            }
            return greatestEffectiveDate;
        }
        #endregion

        /// <summary>
        /// Local property to retrieve an instance of the DAC.
        /// </summary>
        private TaxRateTypeDAC MyDAC
        {
            get
            {
                return ((TaxRateTypeDAC)DAC);
            }
        }

        #region Nested Class
        /// <summary>
        /// Enum defined for the supported custom functions
        /// </summary>
        public enum CustomFunction
        {
        
            /// <summary>
            /// Checks if an instance of a tax rate type exists in a Quote, Job or Invoice.
            /// </summary>
            IsTaxRateTypeInUsed,

            /// <summary>
            /// Get the duplicated tax rate type name id
            /// </summary>
            GetDuplicateTaxRateTypeNameId,
        }
        #endregion
    }
}
