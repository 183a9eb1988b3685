/*
 * Supplies the report engine with a data provider and a context manager. Each is a single static
 * instance, created on first access through the internal properties and returned by every later
 * call of the public getters. Because the fields are static, all factory objects share the same
 * two instances.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Reporting.OutputDataProvider
{
    #region OutputDataProviderFactory class
    public class OutputDataProviderFactory : LormeNix.Reporting.ReportEngine.DataProvider.IOutputDataProviderFactory
    {
        private static OfsOutputDataProvider outputDataProvider = null;
        private static OfsContextManager contextManager = null;

        // -------------------------------------------------------------
        internal static OfsOutputDataProvider OutputDataProvider
        {
            get
            {
                // Null means the provider has not been built yet. The first read creates it, and
                // every later read returns that same object.
                if (outputDataProvider == null)
                {
                    outputDataProvider = new OfsOutputDataProvider();
                }
                return outputDataProvider;
            }
        }
        
        // -------------------------------------------------------------
        internal static OfsContextManager ContextManager
        {
            get
            {
                if (contextManager == null)
                {
                    contextManager = new OfsContextManager();
                }
                return contextManager;
            }
        }

        // -------------------------------------------------------------
        public IOutputDataProvider GetDataProvider(string connectionString)
        {
            // Returns the shared provider built on first use, so every caller gets the same
            // instance.
            return OutputDataProvider;
        }

        public IContextManager GetContextManager(string connectionString)
        {
            return ContextManager;
        }
    }
    #endregion

}
