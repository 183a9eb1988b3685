/*
 * Exposes static entry points for database version checks. TestDbConnection and
 * GetDatabaseManagementSystemVersion each build a TransactionManager over the given context and
 * run a named custom function of DbVersionSettingsBC through it. GetResourceString maps a
 * data-context mode to a resource key and looks that key up in GlobalResources.
 */
using LormeNix.Foundation.Core;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Infrastructure.ManagerBC
{
    public class DbVersionSettingsManagerBC : ChildEntityManagerBC<DbVersionSettings, DbVersionSettingsManagerBC>
    {
        public static void TestDbConnection(IDataContext context)
        {
            TransactionManager transactionManager = new TransactionManager(context);

            // The result type is object because the returned value is discarded here.
            transactionManager.ExecuteCustomFunction<object, DbVersionSettings>(DbVersionSettingsBC.CustomFunction.TestDbConnection);
        }

        public static string GetDatabaseManagementSystemVersion(IDataContext context)
        {
            TransactionManager transactionManager = new TransactionManager(context);

            return transactionManager.ExecuteCustomFunction<string, DbVersionSettings>(DbVersionSettingsBC.CustomFunction.GetDatabaseManagementSystemVersion);
        }

        public static string GetResourceString(DataContextMode mode)
        {
            // UseDefault is first resolved to a concrete mode: when failed over or in dual mode it
            // becomes UseSecondary, and otherwise UsePrimary.
            if (mode == DataContextMode.UseDefault)
            {
                mode = (DatabaseFactoryWrapper.IsFailedOver || DatabaseFactoryWrapper.InDualMode) ? 
                    DataContextMode.UseSecondary : DataContextMode.UsePrimary;
            }

            // The key is the enum type name, then "_", then the member name; for example,
            // UseDefault while failed over gives "DataContextMode_UseSecondary".
            return GlobalResources.GetString(mode.GetType().Name + "_" + mode.ToString());
        }

        protected override bool Realize(DbVersionSettings entity)
        {
            // Every entity is reported as realized, and none is ever rejected.
            return true;
        }
    }
}
