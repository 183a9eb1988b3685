/*
 * Checks that numbers for the project, the order and its structures can be produced for a new job.
 * Each number must either be supplied as a reference by the caller or come from a numbering system
 * whose method is Auto or AutoWithEdit. The first violation is returned as an error Result.
 */
using System;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    public class NumberingSystemDataVerificationService : INumberingSystemDataVerificationService
    {
        #region Constructor

        public NumberingSystemDataVerificationService()
        {

        }

        #endregion

        #region ValidateData

        public Result VerifyNumberSystemData(OrderTransactionData orderTransactionData, TransactionStatusBlockDetail transactionStatusBlockDetail, NumberingSystem projectNumberingSystem, NumberingSystem orderNumberingSystem, NumberingSystem structureNumberingSystem)
        {
            // A missing status block detail or order numbering system is reported against the
            // requested StatusId.
            if (transactionStatusBlockDetail == null || orderNumberingSystem == null)
            {
                return
                    ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_InvalidValue, "CreateJob",
                                                    "OrderTransactionStatusData", "StatusId",
                                                    orderTransactionData.TransactionStatus.StatusId));
            }
            // No project reference is consulted here, so the project numbering system must be
            // automatic in every case; the order system only matters when TransactionReference is
            // blank. projectNumberingSystem is dereferenced directly and must be non-null.
            if ((projectNumberingSystem.NumberingMethod != NumberingMethod.Auto
                 && projectNumberingSystem.NumberingMethod != NumberingMethod.AutoWithEdit) ||
                (String.IsNullOrWhiteSpace(orderTransactionData.TransactionReference) &&
                 orderNumberingSystem.NumberingMethod != NumberingMethod.Auto
                 && orderNumberingSystem.NumberingMethod != NumberingMethod.AutoWithEdit))
            {
                return ResultHelper.CreateErrorMessage(Administration.Resources.Resource.CreateJobPrototype_Error_NumberingSystem);
            }
            foreach (var sData in orderTransactionData.Structures)
            {
                // A structure with a reference such as "S1" passes even under a manual structure
                // system, while a blank one fails; structureNumberingSystem is only read when a
                // structure lacks a reference.
                if (String.IsNullOrWhiteSpace(sData.StructureReference) &&
                    structureNumberingSystem.NumberingMethod != NumberingMethod.Auto
                    && structureNumberingSystem.NumberingMethod != NumberingMethod.AutoWithEdit)
                {
                    return ResultHelper.CreateErrorMessage(Administration.Resources.Resource.CreateJobPrototype_Error_StructureNumberingSystem);
                }
            }
            return new Result();
        }

        #endregion
    }
}
