using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;

namespace Daldaren.DbManager
{
    // The program's database environment check at start (part 020's Program.Main and its Seals run),
    // which no part declares: written from those callers, on the suite's own version check.
    public static class DbEnvironment
    {
        /// <summary>
        /// Whether the suite's database (the default data context) has the version this program
        /// needs; an incompatible or incomplete database is reported to the user.
        /// </summary>
        public static bool ValidateDBCompatibility()
        {
            return ValidateDBCompatibility(true);
        }

        /// <summary>
        /// Whether the suite's database has the version this program needs; showErrorMessage false
        /// (an unattended run) reports nothing to the user.
        /// </summary>
        public static bool ValidateDBCompatibility(bool showErrorMessage)
        {
            return DBVersionChecker.CheckDBCompatibility(DataContextBuilder.DefaultContext, showErrorMessage)
                == DBVersionCheckResult.DBVersionCheckSuccessful;
        }
    }
}
