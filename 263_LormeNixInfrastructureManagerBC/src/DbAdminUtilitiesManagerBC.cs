/*
 * Runs database administration tasks (role membership checks, log file shrinking and index
 * rebuilds) by passing named custom functions of DbAdminUtilitiesBC to a TransactionManager built
 * on the caller's context. Each method creates its own TransactionManager, so no state is shared
 * between calls.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BC;
using LormeNix.Foundation.Validation;

namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    ///  Manager class for the DbAdminUtilitiesBC
    /// </summary>
    public static class DbAdminUtilitiesManagerBC
    {
        #region OTHER METHODS

        public static bool CheckDatabaseRoleMembership(IDataContext context, ref DbRoleCheckSettings roleCheckSettings)
        {
            TransactionManager tManager = new TransactionManager(context);

            // The caller's settings object is the only argument handed to the role-check function.
            DbRoleCheckSettings tmpSettings =
                tManager.ExecuteMethodInNonEntityBC<DbRoleCheckSettings, DbAdminUtilitiesBC>(
                    DbAdminUtilitiesBC.CustomFunction.CheckRoleMembership,
                    new object[] { roleCheckSettings });

            // Only these three fields are copied back onto the caller's object, so any other
            // fields keep the values the caller set.
            roleCheckSettings.UserName = tmpSettings.UserName;
            roleCheckSettings.HasRoleMembership = tmpSettings.HasRoleMembership;
            roleCheckSettings.ErrorMessage = tmpSettings.ErrorMessage;

            return roleCheckSettings.HasRoleMembership;
        }

        public static BrokenRule ShrinkDatabaseLogFile(IDataContext context)
        {
            TransactionManager tManager = new TransactionManager(context);

            // An empty argument array is passed, so the log shrink is driven only by the context.
            return
                tManager.ExecuteMethodInNonEntityBC<BrokenRule, DbAdminUtilitiesBC>(
                    DbAdminUtilitiesBC.CustomFunction.ShrinkDatabaseLogFile,
                    new object[] { });
        }

        public static void RebuildIndexes(IDataContext context)
        {
            TransactionManager tManager = new TransactionManager(context);

            // This overload names the business component by its type name and returns nothing.
            tManager.ExecuteMethodInNonEntityBC(
                    typeof(DbAdminUtilitiesBC).Name,
                    DbAdminUtilitiesBC.CustomFunction.RebuildIndexes,
                    new object[] { });
        }

        #endregion
    }
}
