/*
 * Forwards data context, preferred adaptor and test configuration settings to the
 * CommandLineManager singleton, which holds them for later use. The string overload of
 * SetDataContext parses its input with DataContextHelper and then hands the parts to the object
 * overload. The checked SetTestConfiguration builds a test configuration from the descriptor first
 * and stores the descriptor only if that succeeds.
 */
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ViewModel.Viewer;
using System.Collections.Generic;

namespace LormeNix.Reporting.UI
{
    public static class ReportingController
    {
        /// <summary>
        /// Returns false without touching CommandLineManager when parsing fails; errorMessage then
        /// carries the parser's message, and on success it holds whatever the parser set.
        /// </summary>
        public static bool SetDataContext(string context, out string errorMessage)
        {
            DataContextPart primaryContext;
            List<DataContextPart> secondaryContext;

            if (DataContextHelper.TryParseContextString(context, out primaryContext, out secondaryContext, out errorMessage))
            {
                SetDataContext(primaryContext, secondaryContext);
                return true;
            }

            return false;
        }

        public static void SetDataContext(DataContextPart primaryContext, IEnumerable<DataContextPart> secondaryContext)
        {
            CommandLineManager commandLineMgr = CommandLineManager.Instance;

            // A null primary context clears any stored context instead of storing a partial one,
            // so the secondary parts are ignored in that case.
            if (primaryContext == null)
            {
                commandLineMgr.ClearDataContext();
            }
            else
            {
                commandLineMgr.SetDataContext(primaryContext, secondaryContext);
            }
        }

        /// <summary>
        /// Setup Context Manager data contexts.
        /// </summary>
        public static void SetDataContexts(IEnumerable<ExternalDataContext> dataContexts)
        {
            CommandLineManager commandLineMgr = CommandLineManager.Instance;
            commandLineMgr.SetDataContexts(dataContexts);
        }

        /// <summary>
        /// Sets the preferred adaptor.
        /// </summary>
        /// <param name="preferredAdaptor">The preferred adaptor.</param>
        public static void SetContextManagerPreferredAdaptor(string preferredAdaptor)
        {
            CommandLineManager commandLineMgr = CommandLineManager.Instance;
            commandLineMgr.ContextManagerPreferredAdaptor = preferredAdaptor;
        }

        /// <summary>
        /// Sets the test configuration from he reconstituted entity.
        /// </summary>
        /// <param name="testConfiguration">The test configuration.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>true if successfully set else false</returns>
        public static bool SetTestConfiguration(TestConfigurationDescriptor testConfiguration, out string errorMessage)
        {
            // The built configuration serves only as a check; the descriptor itself, not the
            // result, is what gets stored.
            if (BusinessManagers.Helpers.TestManager.TestConfiguration.CreateFromDescriptor(testConfiguration, out errorMessage) != null)
            {
                CommandLineManager commandLineMgr = CommandLineManager.Instance;
                commandLineMgr.ExternalTestConfiguration = testConfiguration;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the test configuration from he reconstituted entity.
        /// </summary>
        /// <param name="testConfiguration">The test configuration.</param>
        public static void SetTestConfiguration(TestConfigurationDescriptor testConfiguration)
        {
            // Stores the descriptor without the CreateFromDescriptor check done by the overload
            // above.
            CommandLineManager commandLineMgr = CommandLineManager.Instance;
            commandLineMgr.ExternalTestConfiguration = testConfiguration;
        }
    }
}
