/*
 * Manages transaction statuses. It creates new ones in memory, requires a unique status name on
 * insert and on update, and dispatches two custom queries to TransactionStatusDAC. As an
 * associates provider, it builds a status from a data reader. Every data call casts the inherited
 * DAC to TransactionStatusDAC, so that property must hold that type for any of these calls to
 * work.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.DataAccess.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.SystemConfiguration
{
    /// <summary>
    /// Default Constructor Call for TransactionStatusBC
    /// </summary>
    public class TransactionStatusBC : RootEntityBC<TransactionStatus>, IAssociatesProviderBC
    {
        #region Private Constants

        /// <summary>
        /// The rule id attached, together with the failing status, to the broken rule for a status
        /// name that is not unique.
        /// </summary>
        private const string TransactionStatus_StatusNameUniqueRuleId = "TransactionStatus_StatusNameUnique";

        #endregion

        #region Methods

        /// <summary>
        /// Only the name and image id are set, and the status is not saved here. imageid may be
        /// null.
        /// </summary>
        public static TransactionStatus CreateNewTransactionStatus(string defaultName, Guid? imageid)
        {

            TransactionStatus newStatus = new TransactionStatus
            {
                StatusName = defaultName,
                ImageId = imageid,
            };
            return newStatus;
        }

        #endregion

        #region Custom Functions

        public enum CustomFunction { GetAllActiveStatusIdsAndNames, GetTransactionStatusByBlock }

        /// <summary>
        ///  Calls the BC Custom Function.
        /// </summary>
        /// <param name="customFunction">The custom function to call</param>
        /// <param name="parameters">Function specific parameters</param>
        /// <returns>Function specific return type</returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Verification runs before the cast to this class's CustomFunction.
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            switch (customFunction)
            {
                case CustomFunction.GetAllActiveStatusIdsAndNames:
                    // Takes no parameters, and none are verified on this path.
                    return ((TransactionStatusDAC)DAC).GetAllActiveStatusIdsAndNames();
                case CustomFunction.GetTransactionStatusByBlock:
                    // Expects two Guids, which go to the DAC in order as parameters[0] and
                    // parameters[1].
                    VerifyParameters<Guid, Guid>(CustomFunction.GetTransactionStatusByBlock, parameters);
                    return ((TransactionStatusDAC)DAC).GetTransactionStatusByBlock((Guid)parameters[0], (Guid)parameters[1]);
                default:
                    // Values with no case fall through to the return of null.
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return null;
        }
        #endregion

        #region validations

        /// <summary>
        /// The same check as insert. Entities that are not a TransactionStatus pass, and otherwise
        /// the DAC decides uniqueness, so keep the two methods in step.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            List<BrokenRule> retList = new List<BrokenRule>();
            TransactionStatus txnStatus = entity as TransactionStatus;
            if (txnStatus != null && !((TransactionStatusDAC) DAC).IsUniqueStatusName(txnStatus))
            {
                retList.Add(new BrokenRule(txnStatus, TransactionStatus_StatusNameUniqueRuleId));
            }
            return retList;
        }


        /// <summary>
        /// Returns at most one broken rule, which carries the status entity as well as the rule id.
        /// </summary>
        public override List<BrokenRule>ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> retList = new List<BrokenRule>();
            TransactionStatus txnStatus = entity as TransactionStatus;
            if (txnStatus != null && !((TransactionStatusDAC)DAC).IsUniqueStatusName(txnStatus))
            {
                retList.Add(new BrokenRule(txnStatus, TransactionStatus_StatusNameUniqueRuleId));
            }
            return retList;
        }
        #endregion

        #region IAssociatesProviderBC implementation
        /// <summary>
        /// ownerType is not used; the DAC turns the current row of dataReader into an entity.
        /// </summary>
        public object GetPropertiesOfAssociate(TypedDataReader dataReader, Type ownerType)
        {
            return ((TransactionStatusDAC)DAC).CreateEntityFromDataReader(dataReader);
        }
        #endregion
    }
}
