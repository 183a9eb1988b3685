/*
 * Resolves the file paths for an include file by loading the data provider for a connection and
 * using the most capable include-file interface it implements. A multiple-file manager is used
 * only when resolveMultiple is set. Otherwise an advanced manager gets the configured value and
 * the first run-time input, and a basic manager gets only the id and context. The result is null,
 * not an empty collection, when nothing resolves.
 */
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    public static class IncludeFileHelper
    {
        public static ReadOnlyCollection<string> GetIncludeFilePaths(Guid includeFileId, string configuredValue, List<string> runTimeInputValues, bool resolveMultiple, string connection, ReadOnlyCollection<DataContextPart> context, CheckFileExistsAtClient validationDelegate)
        {
            ReadOnlyCollection<string> paths = null;

            IOutputDataProvider dataProvider;
            try
            {
                dataProvider = DataProviderHelper.LoadDataProvider(connection);
            }
            catch (Exception ex)
            {
                // A provider that fails to load is logged and treated as implementing none of the
                // interfaces, so the method returns null.
                dataProvider = null;
                Connector.LogException(ex);
            }

            var validator = dataProvider as IIncludeFileManagerValidating;
            if (validator != null)
            {
                // Set before any resolve call, so it is already in place when the resolve calls
                // below run.
                validator.SetClientFileValidationDelegate(validationDelegate);
            }

            var multiManager = dataProvider as IIncludeFileManagerMultiple;
            if (multiManager != null && resolveMultiple)
            {
                //   A lot of extra checking here via the interface does not seem to be required (which returns the last include file).
                paths = multiManager.ResolveMultipleIncludeFiles(includeFileId, context, configuredValue, runTimeInputValues);
            }
            else 
            {
                string singlePath = null;
                var advancedManager = dataProvider as IIncludeFileManagerAdvanced;
                if (advancedManager != null)
                {
                    // Only the first run-time input is used: inputs ["a","b"] pass "a", and a null
                    // or empty list passes null.
                    if (runTimeInputValues != null && runTimeInputValues.Count > 0)
                    {
                        singlePath = advancedManager.ResolveIncludeFile(includeFileId, context, configuredValue, runTimeInputValues[0]);
                    }
                    else
                    {
                        singlePath = advancedManager.ResolveIncludeFile(includeFileId, context, configuredValue, null);
                    }
                }
                else
                {
                    var simpleManager = dataProvider as IIncludeFileManager;
                    if (simpleManager != null)
                    {
                        singlePath = simpleManager.ResolveIncludeFile(includeFileId, context);
                    }
                }

                if (!String.IsNullOrEmpty(singlePath))
                {
                    paths = new List<string> { singlePath }.AsReadOnly();
                }
            }

            return paths;
        }
    }
}
