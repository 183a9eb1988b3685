/*
 * Static entry points for system information. Each method builds a TransactionManager over the
 * given context, runs a named function of SysInfoBC through ExecuteMethodInNonEntityBC with any
 * extra arguments and returns the typed result.
 */
using System;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Common;
using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.Infrastructure.ManagerBC
{
    public static class SysInfoManagerBC
    {
        public static SysInfo GetSysInfo(IDataContext context)
        {
            TransactionManager transactionManager = new TransactionManager(context);

            return transactionManager.ExecuteMethodInNonEntityBC<SysInfo, SysInfoBC>(SysInfoBC.CustomFunction.GetSysInfo);
        }

        public static bool IsDatasetCompatible(IDataContext context, SchemaVersion dbVersion, DatasetType dataset)
        {
            TransactionManager transactionManager = new TransactionManager(context);

            // dbVersion and dataset are passed on in that order, after the function name.
            return transactionManager.ExecuteMethodInNonEntityBC<bool, SysInfoBC>(SysInfoBC.CustomFunction.IsDatasetCompatible, dbVersion, dataset);
        }

        public static void UpdateSysInfo(IDataContext context, SysInfo.Updates updates)
        {
            // Only updates is checked for null here; context is passed on without a check.
            if (updates is null)
            {
                throw new ArgumentNullException("updates");
            }

            TransactionManager transactionManager = new TransactionManager(context);

            // The result type is object because the returned value is discarded.
            transactionManager.ExecuteMethodInNonEntityBC<object, SysInfoBC>(SysInfoBC.CustomFunction.UpdateSysInfo, updates);
        }
    }
}
