/*
 * Handles variable values, reached only through custom functions. Two functions read values by a
 * long database id: one by transaction, one by owner and level. The third inserts default values
 * for an order transaction, either once at transaction level when no structures are given or once
 * for each structure. It stops at the first failure. Data-access exceptions come back as broken
 * rules instead of being thrown.
 */
namespace LormeNix.Administration.BusinessLogic.OperationsCostsManagement
{
    #region Using Statements

    using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
    using LormeNix.Administration.DataAccess.OperationsCostsManagement;
    using LormeNix.Administration.Resources;
    using LormeNix.Common;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessLogic;
    using LormeNix.Common.BusinessEntities.InstanceFactories;
    using LormeNix.Foundation.Core;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.DAC;
    using LormeNix.Infrastructure.Resources;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    #endregion // Using Statements

    public class VariableValueBC : RootEntityBC<VariableValue>
    {
        #region Custom Functions

        public enum CustomFunction
        {
            GetVariableValuesForBothTransactionAndStructures,
            GetVariableValuesByOwnerId,
            InsertDefaultVariableValues
        }

        /// <summary>
        /// The general enum is checked against CustomFunction before it is cast to the typed
        /// overload.
        /// </summary>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Each case checks its parameter shapes before casting. A value without a case falls
        /// through and returns null.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object returnData = null;
            switch (customFunction)
            {
                case CustomFunction.GetVariableValuesForBothTransactionAndStructures:
                    VerifyParameters<long>(customFunction, parameters);
                    returnData = ((VariableValueDAC)DAC).GetVariableValuesForBothTransactionAndStructures((long)parameters[0]);
                    break;

                case CustomFunction.GetVariableValuesByOwnerId:
                    VerifyParameters<long, ApplyToLevel>(customFunction, parameters);
                    returnData = ((VariableValueDAC)DAC).GetVariableValuesForOwner((long)parameters[0], (ApplyToLevel)parameters[1]);
                    break;

                case CustomFunction.InsertDefaultVariableValues:
                    {
                        VerifyParameters<OrderTransaction, IEnumerable<Structure>>(customFunction, parameters);
                        // DatabaseId.Value throws if the transaction has no database id. Broken
                        // rules are returned only when there are some, so success gives null.
                        IList<BrokenRule> insertBrokenRules = this.InsertDefaultVariableValues(((OrderTransaction)parameters[0]).DatabaseId.Value, (IEnumerable<Structure>)parameters[1]);
                        if (insertBrokenRules != null && insertBrokenRules.Any())
                            returnData = insertBrokenRules;
                    }
                    break;
            }
            return returnData;
        }

        #endregion

        #region Insert Default Variable Values

        /// <summary>
        /// With no structures, one insert runs with the transaction id as owner at OrderTransaction
        /// level. Otherwise each structure is inserted at Structure level, and the loop stops at
        /// the first failing one. For example, with structures 10, 11 and 12 and a failure at 11,
        /// structure 12 is not attempted and the list holds 11's error. A null sequence throws at
        /// Any.
        /// </summary>
        private IList<BrokenRule> InsertDefaultVariableValues(long transactionDbId, IEnumerable<Structure> structures)
        {
            IList<BrokenRule> brokenRules = new List<BrokenRule>();
            if (!structures.Any())//Insert variable values for transaction
            {
                return this.InsertDefaultVariableValues(transactionDbId, transactionDbId, ApplyToLevel.OrderTransaction);
            }

            //Insert variable values for all structures
            foreach (long id in structures.Select(st => st.DatabaseId.Value))
            {
                brokenRules = this.InsertDefaultVariableValues(transactionDbId, id, ApplyToLevel.Structure);
                if (brokenRules != null && brokenRules.Any())
                    break;
            }
            return brokenRules;
        }

        /// <summary>
        /// Makes one data-access call, and any exception becomes a single broken rule through
        /// HandleException.
        /// </summary>
        private IList<BrokenRule> InsertDefaultVariableValues(long transactionDbId, long owner_Id, ApplyToLevel level)
        {
            IList<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                ((VariableValueDAC)DAC).InsertDefaultVariableValues(transactionDbId, owner_Id, level);
            }
            catch (Exception ex)
            {
                brokenRules.Add(this.HandleException(ex));
            }
            return brokenRules;
        }

        #endregion // Insert Default Variable Values
    }
}
