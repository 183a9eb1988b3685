/*
 * Reads and writes the system-wide unit scheme choice. The choice is stored as a string global
 * setting under a fixed Guid and reached through TransactionManager custom functions on the
 * caller's context. Reading falls back to the first known scheme when the stored name matches
 * none. Writing accepts only a name that matches a known scheme, ignoring case, and stores that
 * scheme's own name.
 */
using System;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public static class UnitSchemeManagerBC
    {
        /// <summary>
        /// The key of the global setting that holds the scheme name; both the read and the write
        /// use it.
        /// </summary>
        private static readonly Guid _systemUnitSchemeId = new Guid("35B2212D-FB23-4C93-9F36-440703E80D12");

        public static UnitScheme GetSystemUnitScheme(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            var transactionManager = new TransactionManager(context);
            // Goes through the typed, transactional custom-function path, so a result that is not
            // a string throws ServiceException.
            string unitSchemeName = transactionManager.ExecuteCustomFunction<string, GlobalSetting>(BC.GlobalSettingsBC.CustomFunction.GetStringSetting, _systemUnitSchemeId);

            // This match is case-sensitive, unlike the write. No match picks the first scheme, and
            // First throws if UnitSchemes is empty.
            return UnitsAPI.Instance.UnitSchemes.FirstOrDefault(item => item.Name == unitSchemeName) ?? UnitsAPI.Instance.UnitSchemes.First();
        }

        public static void SetSystemUnitScheme(IDataContext context, string unitSchemeName)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (unitSchemeName == null)
            {
                unitSchemeName = String.Empty;
            }

            // The match ignores case: for example, "metric" finds a scheme named "Metric", and the
            // scheme's own spelling is what gets stored.
            var defaultUnitScheme = UnitsAPI.Instance.UnitSchemes.FirstOrDefault(item => String.Compare(item.Name, unitSchemeName, true) == 0);
            if (defaultUnitScheme == null)
            {
                throw new ArgumentException("Invalid unit scheme name.", "unitSchemeName");
            }

            var transactionManager = new TransactionManager(context);
            // The string this custom function returns is not used.
            transactionManager.ExecuteCustomFunction<string, GlobalSetting>(BC.GlobalSettingsBC.CustomFunction.SetStringSetting, _systemUnitSchemeId, "DefaultUnitScheme", defaultUnitScheme.Name);
        }
    }
}
