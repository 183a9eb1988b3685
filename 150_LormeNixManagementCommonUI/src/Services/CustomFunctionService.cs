/*
 * Builds a fixed list of five DevExpress custom function operators and passes it to
 * DataTableUtilities so they are registered together.
 */
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Management.Common.UI.CustomFunctions;
using LormeNix.Dashboard.UI;
using DevExpress.Data.Filtering;
using System.Collections.Generic;

namespace LormeNix.Management.Common.UI.Services
{
    public static class CustomFunctionService
    {
        /// <summary>
        /// The getter creates fresh instances on every read, so each caller, including
        /// RegisterCustomFunctions, gets its own list and objects.
        /// </summary>
        public static List<ICustomFunctionOperator> CustomFunctions
        {
            get
            {
                return new List<ICustomFunctionOperator>()
                {
                    new DateDiffWorkDayCustomFunction(),
                    new AddWorkDaysCustomFunction(),
                    new GetMondayOfWeekCustomFunction(),
                    new GetISOWeekNumberCustomFunction(),
                    new GetWeekNumberCustomFunction()
                };
            }
        }

        public static void RegisterCustomFunctions()
        {
            // Add the function to the master list
            DataTableUtilities.RegisterCustomFunctions(CustomFunctions);
        }
    }
}
