/*
 * Runs an IMacro through headless services and collects the errors it reports. InitializeServices
 * must be called first: while the services are null, RunOrder does nothing and reports nothing.
 * Each run's error callback appends to one shared cache and can raise the severe flag, so results
 * build up across runs until ClearErrors is called. Dispose shuts the services down.
 */
using MacroHelpers;
using MacroHelpers.UserTest;
using Daldaren;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.Shared.Logging;
using Daldaren.Shared.Remoting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OrderProcessingCore
{
    /// <summary>
    /// Object that handles executing Tasks from a Macro
    /// </summary>
    public class OrderProcessHandler : IDisposable
    {
        #region fields
        private HeadlessServices _strServices;
        private List<TestRunErrorMessage> _errorCache;
        private bool _severeErrorsExist;
        #endregion fields

        #region constructor
        public OrderProcessHandler()
            : base()
        {
            _errorCache = new List<TestRunErrorMessage>();
            _severeErrorsExist = false;
        }
        #endregion constructor

        #region properties
        public IEnumerable<TestRunErrorMessage> Errors => _errorCache;
        public bool SevereErrorsExist => _severeErrorsExist;
        public bool IsHeadlessServicesInitialized => _strServices != null;
        #endregion properties

        #region methods
        /// <summary>
        /// With no status delegate, the headless services are created directly. With a delegate, a
        /// service facade wired to it is built first and passed in.
        /// </summary>
        public void InitializeServices(StatusDelegate status = null)
        {

            if(status == null)
            {
                _strServices = ServicesFactory.HeadlessServices();
            }
            else
            {
                var serviceFacade = ServicesFactory.Services(status);
                _strServices = ServicesFactory.HeadlessServices(serviceFacade);
            }
        }

        /// <summary>
        /// Runs Order via a <see cref="OrderMacro"/>
        /// </summary>
        /// <param name="order"><see cref="OrderMacro"/> to run</param>
        /// <param name="rootDirectory">Root directory of the File system</param>
        /// <param name="statusChangedHandler">status handler</param>
        public void RunOrder(IMacro order, string rootDirectory, Action<TestRunCompletionState> statusChangedHandler)
        {

            if (_strServices != null)
            {
                // Performance alerts are dropped. Every other message is cached, with a blank
                // description replaced by "N/A". Only InternalError or UserError sets the severe
                // flag; other levels are cached but leave the flag alone.
                Action<TestRunErrorMessage> errorMessageHandler = (TestRunErrorMessage testRunError) =>
                {
                    if (testRunError.Severity != ErrorLevel.PerformanceAlert)
                    {
                        if (string.IsNullOrEmpty(testRunError.Description))
                        {
                            testRunError.Description = "N/A";
                        }
                        _errorCache.Add(testRunError);

                        if (testRunError.Severity == ErrorLevel.InternalError || testRunError.Severity == ErrorLevel.UserError)
                        {
                            _severeErrorsExist = true;
                        }
                    }
                };
                // The caller's status handler is passed through unchanged, while error messages go
                // through the filtering handler above.
                TestRunOptions options = new TestRunOptions
                {
                    HeadlessServices = _strServices,
                    AbsolutePathRoot = rootDirectory,
                    ContinueOnError = false,
                    StatusChangedCallback = statusChangedHandler,
                    ErrorMessageCallback = errorMessageHandler
                };

                TestHandler.RunTest(order, options);
            }
        }

        /// <summary>
        /// Only the cache is emptied; SevereErrorsExist keeps its current value.
        /// </summary>
        public void ClearErrors()
        {
            _errorCache.Clear();
        }
        #endregion methods

        #region IDisposable

        /// <summary>
        /// Shuts down the underlying Services only when InitializeServices has run; the field
        /// itself is not cleared.
        /// </summary>
        public void Dispose()
        {
            if (IsHeadlessServicesInitialized)
            {
                _strServices?.Services.ShutDown();
            }
        }

        #endregion IDisposable
    }
}
