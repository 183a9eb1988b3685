/*
 * Keeps one data connector per thread, loaded on demand from a connector assembly found by file
 * name, and sends exception logging to the logger that connector supplies. Each load method
 * releases and clears any connector the thread already holds, loads the assembly, creates its
 * DataConnectorFactory by type name, and asks it for a connector, reporting problems through an
 * OperationResult. Current falls back to a default load when the thread has none, trying the
 * Sapphire connector first and then the suite independent one. Success is judged only by whether a
 * connector was stored, so a failed load leaves the thread with no connector.
 */
using System;
using System.Reflection;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Schemes;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataConnector
{
    public static class Connector
    {
        /// <summary>
        /// ThreadStatic gives each thread its own slot, starting as null, so a connector loaded on
        /// one thread is not seen by others and every new thread triggers its own default load.
        /// </summary>
        [ThreadStatic]
        private static IDataConnector _currentConnector;

        /// <summary>
        /// Thread-static, like _currentConnector, so each thread logs through the logger of its own
        /// connector.
        /// </summary>
        [ThreadStatic]
        private static ExceptionLogger _exceptionLogger;

        public static IDataConnector Current
        {
            get
            {
                // When the thread has no connector, tries the Sapphire connector and, only if that
                // fails, the suite independent one, both as default loads so exceptions are not
                // reported; the result is discarded, and the getter can still return null if both
                // fail.
                OperationResult result;
                if (_currentConnector == null)
                    if (!LoadSapphireConnector(true, out result))
                        LoadSuiteIndependentConnector(true, out result);
                return _currentConnector;
            }
        }

        /// <summary>
        /// Public loads pass defaultLoad as false, so exceptions are recorded in result for the
        /// caller.
        /// </summary>
        public static bool LoadSapphireConnector(out OperationResult result)
        {
            return LoadSapphireConnector(false, out result);
        }

        public static bool LoadSuiteIndependentConnector(out OperationResult result)
        {
            return LoadSuiteIndependentConnector(false, out result);
        }

        /// <summary>
        /// Replaces the thread's connector with one built by the package connector assembly for the
        /// given job.
        /// </summary>
        public static bool LoadPackageConnector(PackagedReportJob reportJob, out OperationResult result)
        {
            // Releases the old connector first; if the new load then fails, the thread is left
            // with none, and the next read of Current falls back to a default load.
            if (_currentConnector != null)
            {
                _currentConnector.Release();
                _currentConnector = null;
                // The logger is cleared together with the connector, so LogException stops using a
                // logger tied to a released connector.
                _exceptionLogger = null;
            }
            result = null;
            try
            {
                // The factory is created by its full type name and cast with as, so a type that is
                // missing or does not implement IDataConnectorFactory yields null rather than
                // throwing.
                var connectorAssembly = Assembly.LoadFrom(PathHelper.ResolveAssemblyPath("LormeNix.Reporting.ReportEngine.PackageConnector.dll"));
                if (connectorAssembly != null)
                {
                    var connectorFactory = connectorAssembly.CreateInstance("LormeNix.Reporting.ReportEngine.DataConnector.DataConnectorFactory") as IDataConnectorFactory;
                    if (connectorFactory != null)
                    {
                        // The factory fills result itself; it is left as returned when a connector
                        // comes back.
                        _currentConnector = connectorFactory.GetDataConnector(reportJob, out result);
                        if (_currentConnector != null)
                        {
                            // Runs only after _currentConnector is assigned, so Current already
                            // returns the new connector during this call.
                            RdlEngineConfig.RdlEngineConfigInit();
                            _exceptionLogger = _currentConnector.SupplyExceptionLogger();
                        }
                        else
                            result.InsertMessage("PackageDataConnector factory method did not return a connector.");
                    }
                    else
                        result = OperationResult.CreateFailedResult("PackageDataConnector factory method could not be loaded.");
                }
                else
                    result = OperationResult.CreateFailedResult("PackageDataConnector assembly could not be loaded.");
            }
            catch (Exception ex)
            {
                // Messages already set by the factory are kept and the exception text is added to
                // them; otherwise a new failed result carries it.
                if (result == null)
                    result = OperationResult.CreateFailedResult("Exception thrown loading package data connector:", ex.ToString());
                else
                    result.InsertMessages("Exception thrown loading package data connector:", ex.ToString());
            }
            // Success means a connector is stored; the content of result does not decide it.
            return _currentConnector != null;
        }

        /// <summary>
        /// Same steps as LoadPackageConnector, but with the Azure connector assembly.
        /// </summary>
        public static bool LoadAzureConnector(PackagedReportJob reportJob, out OperationResult result)
        {
            if (_currentConnector != null)
            {
                _currentConnector.Release();
                _currentConnector = null;
                _exceptionLogger = null;
            }
            result = null;
            try
            {
                var connectorAssembly = Assembly.LoadFrom(PathHelper.ResolveAssemblyPath("LormeNix.Reporting.ReportEngine.AzureConnector.dll"));
                if (connectorAssembly != null)
                {
                    var connectorFactory = connectorAssembly.CreateInstance("LormeNix.Reporting.ReportEngine.DataConnector.DataConnectorFactory") as IDataConnectorFactory;
                    if (connectorFactory != null)
                    {
                        _currentConnector = connectorFactory.GetDataConnector(reportJob, out result);
                        if (_currentConnector != null)
                        {
                            RdlEngineConfig.RdlEngineConfigInit();
                            _exceptionLogger = _currentConnector.SupplyExceptionLogger();
                        }
                        else
                            result.InsertMessage("AzureDataConnector factory method did not return a connector.");
                    }
                    else
                        result = OperationResult.CreateFailedResult("AzureDataConnector factory method could not be loaded.");
                }
                else
                    result = OperationResult.CreateFailedResult("AzureDataConnector assembly could not be loaded.");
            }
            catch (Exception ex)
            {
                if (result == null)
                    result = OperationResult.CreateFailedResult("Exception thrown loading Azure data connector:", ex.ToString());
                else
                    result.InsertMessages("Exception thrown loading Azure data connector:", ex.ToString());
            }
            return _currentConnector != null;
        }

        /// <summary>
        /// Overload for scheme jobs: asks the factory for a scheme connector instead of a report
        /// one.
        /// </summary>
        public static bool LoadAzureConnector(PackagedSchemeJob schemeJob, out OperationResult result)
        {
            if (_currentConnector != null)
            {
                _currentConnector.Release();
                _currentConnector = null;
                _exceptionLogger = null;
            }
            result = null;
            try
            {
                var connectorAssembly = Assembly.LoadFrom(PathHelper.ResolveAssemblyPath("LormeNix.Reporting.ReportEngine.AzureConnector.dll"));
                if (connectorAssembly != null)
                {
                    var connectorFactory = connectorAssembly.CreateInstance("LormeNix.Reporting.ReportEngine.DataConnector.DataConnectorFactory") as IDataConnectorFactory;
                    if (connectorFactory != null)
                    {
                        _currentConnector = connectorFactory.GetSchemeDataConnector(schemeJob, out result);
                        if (_currentConnector != null)
                        {
                            RdlEngineConfig.RdlEngineConfigInit();
                            _exceptionLogger = _currentConnector.SupplyExceptionLogger();
                        }
                        else
                            result.InsertMessage("AzureDataConnector factory method did not return a connector.");
                    }
                    else
                        result = OperationResult.CreateFailedResult("AzureDataConnector factory method could not be loaded.");
                }
                else
                    result = OperationResult.CreateFailedResult("AzureDataConnector assembly could not be loaded.");
            }
            catch (Exception ex)
            {
                if (result == null)
                    result = OperationResult.CreateFailedResult("Exception thrown loading Azure data connector:", ex.ToString());
                else
                    result.InsertMessages("Exception thrown loading Azure data connector:", ex.ToString());
            }
            return _currentConnector != null;
        }

        /// <summary>
        /// Does nothing when the thread has no logger, either because no connector is loaded or
        /// because the connector supplied none; it does not trigger a default load.
        /// </summary>
        public static void LogException(Exception ex)
        {
            _exceptionLogger?.Invoke(ex);
        }

        /// <summary>
        /// Unlike the job-based loaders, passes a null job to the factory and does not call
        /// RdlEngineConfigInit after a connector is returned.
        /// </summary>
        private static bool LoadSapphireConnector(bool defaultLoad, out OperationResult result)
        {
            if (_currentConnector != null)
            {
                _currentConnector.Release();
                _currentConnector = null;
                _exceptionLogger = null;
            }
            result = null;
            try
            {
                var connectorAssembly = Assembly.LoadFrom(PathHelper.ResolveAssemblyPath("LormeNix.Reporting.ReportEngine.SapphireConnector.dll"));
                if (connectorAssembly != null)
                {
                    var connectorFactory = connectorAssembly.CreateInstance("LormeNix.Reporting.ReportEngine.DataConnector.DataConnectorFactory") as IDataConnectorFactory;
                    if (connectorFactory != null)
                    {
                        _currentConnector = connectorFactory.GetDataConnector(null, out result);
                        _exceptionLogger = _currentConnector.SupplyExceptionLogger();
                    }
                    else
                        result = OperationResult.CreateFailedResult("SapphireDataConnector factory method could not be loaded.");
                }
                else
                    result = OperationResult.CreateFailedResult("SapphireDataConnector assembly could not be loaded.");
            }
            catch (Exception ex)
            {
                // During a default load the exception is swallowed and result keeps whatever value
                // it had, so Current can move on to the next connector without reporting.
                if (!defaultLoad)
                {
                    if (result == null)
                        result = OperationResult.CreateFailedResult("Exception thrown loading LormeNix Suite data connector:", ex.ToString());
                    else
                        result.InsertMessages("Exception thrown loading LormeNix Suite data connector:", ex.ToString());
                }
            }
            return _currentConnector != null;
        }

        /// <summary>
        /// Same steps as LoadSapphireConnector, with the suite independent connector assembly;
        /// Current reaches it only after the Sapphire load fails.
        /// </summary>
        private static bool LoadSuiteIndependentConnector(bool defaultLoad, out OperationResult result)
        {
            if (_currentConnector != null)
            {
                _currentConnector.Release();
                _currentConnector = null;
                _exceptionLogger = null;
            }
            result = null;
            try
            {
                var connectorAssembly = Assembly.LoadFrom(PathHelper.ResolveAssemblyPath("LormeNix.Reporting.ReportEngine.SIConnector.dll"));
                if (connectorAssembly != null)
                {
                    var connectorFactory = connectorAssembly.CreateInstance("LormeNix.Reporting.ReportEngine.DataConnector.DataConnectorFactory") as IDataConnectorFactory;
                    if (connectorFactory != null)
                    {
                        _currentConnector = connectorFactory.GetDataConnector(null, out result);
                        _exceptionLogger = _currentConnector.SupplyExceptionLogger();
                    }
                    else
                        result = OperationResult.CreateFailedResult("Suite independent DataConnector factory method could not be loaded.");
                }
                else
                    result = OperationResult.CreateFailedResult("Suite independent DataConnector assembly could not be loaded.");
            }
            catch (Exception ex)
            {
                if (!defaultLoad)
                {
                    if (result == null)
                        result = OperationResult.CreateFailedResult("Exception thrown loading the suite independent data connector:", ex.ToString());
                    else
                        result.InsertMessages("Exception thrown loading the suite independent data connector:", ex.ToString());
                }
            }
            return _currentConnector != null;
        }
    }
}
