/*
 * Runs the analysis facade in a separate child process and forwards each AnalysisFacade call to it
 * over a named pipe. GetInstance creates one instance lazily. Its constructor builds a pipe suffix
 * for that instance, starts RallaViaService.exe with that suffix and the current process id, and
 * then creates the Sender that talks to the child. Before every forwarded call, ValidState checks
 * that the child is still running and restarts the process and the Sender if it is not, so calls
 * made after Dispose or after the child exits start a new child. Dispose and the finalizer share
 * one teardown that disposes the Sender and kills the child.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using BCGenericAPI.BCGenericAPIWCF;
using CSUtil.Logging;

namespace BCGenericAPI
{
    /// <summary>
    /// Out-of-process AnalysisFacade. It starts RallaViaService.exe as a child process and
    /// forwards each call to it through a named-pipe Sender. BCGenericAPIEngine uses it only when
    /// the in-process wrapper cannot be built.
    /// </summary>
    internal class AnalysisFacadeService : AnalysisFacade, IDisposable
    {
        /// <summary>
        /// Shared instance set by GetInstance; it stays null if the constructor throws, so a later
        /// GetInstance call tries again.
        /// </summary>
        static AnalysisFacadeService _instance = null;

        /// <summary>
        /// Handle of the child process; it is null before the first start and after Dispose, and
        /// ValidState treats null the same as an exited child.
        /// </summary>
        Process _rallaViaServiceProcess;
        private Sender<AnalysisFacade> _analysisFcdService;
        /// <summary>
        /// Stops Dispose(bool) from tearing down twice; ValidState clears it when it starts a new
        /// child.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Base pipe address; the Sender always connects to this plus _namePipeSuffix, never to the
        /// bare base.
        /// </summary>
        private string _namePipe = "net.pipe://localhost/BCGAPI/AnalysisFcd/";
        private string _namePipeSuffix;

        AnalysisFacadeService()
        {

            _namePipeSuffix = Guid.NewGuid().ToString();
            Logger.Log("**************** BCGenericAPI -  AnalysisFacadeService _namePipeSuffix " + _namePipeSuffix, LoggingLevel.Information);


            // The dashes are removed after the log line, so the log shows the dashed GUID while
            // the pipe and the child's argument use 32 hex digits, e.g.
            // 12345678-90ab-cdef-1234-567890abcdef becomes 1234567890abcdef1234567890abcdef; the
            // suffix is kept for the whole life of the instance, so restarts reuse the same
            // address.
            _namePipeSuffix = _namePipeSuffix.Replace("-", "");
            // Any exception from starting the child escapes the constructor and, from there,
            // GetInstance.
            Init();
        }

        ~AnalysisFacadeService()
        {
            Dispose(false);
        }

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards; the success
        /// message is logged on every call.
        /// </summary>
        public static AnalysisFacadeService GetInstance()
        {
            if (_instance == null)
            {
                _instance = new AnalysisFacadeService();
                

            }
            Logger.Log("**************** BCGenericAPI -  instance = new AnalysisFacadeService OK", LoggingLevel.Information);

            return _instance;
        }

        /// <summary>
        /// Every forwarding method follows one pattern: ValidState first, so a dead or missing
        /// child is restarted, then the call goes through the current Sender's ServiceInterface and
        /// any result is returned unchanged.
        /// </summary>
        public void SendToCalc(Stream reportStream)
        {
            ValidState();
            getAnalysisFcdService().ServiceInterface.SendToCalc(reportStream);
        }

        public Stream RunAnalysis(Stream payloadInputStream)
        {
            ValidState();
            return getAnalysisFcdService().ServiceInterface.RunAnalysis(payloadInputStream);
        }

        public Stream RunAnalysisWithReportParameters(Stream payloadInputStream)
        {
            ValidState();
            return getAnalysisFcdService().ServiceInterface.RunAnalysisWithReportParameters(payloadInputStream);
        }

        public Stream RunFloorAnalysis(Stream payloadInputStream)
        {
            ValidState();
            return getAnalysisFcdService().ServiceInterface.RunFloorAnalysis(payloadInputStream);
        }

        public string RunAnalysisXML(string payloadInputXML)
        {
            ValidState();
            return getAnalysisFcdService().ServiceInterface.RunAnalysisXML(payloadInputXML);
        }

        public Stream GenerateMemberReport(Stream payloadInputStream)
        {
            ValidState();
            return getAnalysisFcdService().ServiceInterface.GenerateMemberReport(payloadInputStream);
        }

        public Stream GenerateOldMemberReport(Stream payloadInputStream)
        {
            ValidState();
            return getAnalysisFcdService().ServiceInterface.GenerateOldMemberReport(payloadInputStream);
        }

        public Stream GenerateMemberReportWithEngineering(Stream payloadInputStream)
        {
            ValidState();
            return getAnalysisFcdService().ServiceInterface.GenerateMemberReportWithEngineering(payloadInputStream);
        }

        public Stream GenerateMemberReportAndResults(Stream payloadInputStream)
        {
            ValidState();
            return getAnalysisFcdService().ServiceInterface.GenerateMemberReportAndResults(payloadInputStream);
        }

        public string GenerateMemberReportXML(string payloadInputXML)
        {
            ValidState();
            return getAnalysisFcdService().ServiceInterface.GenerateMemberReportXML(payloadInputXML);
        }

        public int GetVersion()
        {
            ValidState();
            return getAnalysisFcdService().ServiceInterface.GetVersion();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The child is started with the suffix before a Sender is created for the same address.
        /// </summary>
        private void Init()
        {
           
            StartProcess();
            StartAnalysisFcd();
        }

        private void StartProcess()
        {
            Logger.Log("**************** BCGenericAPI -  StartProcess ", LoggingLevel.Information);

            // Disposing the Process object releases the handle only; it does not end the old
            // child.
            if (_rallaViaServiceProcess != null)
            {
                _rallaViaServiceProcess.Dispose();
                Logger.Log("BCGenericAPI - The RallaVia Exist we will dispose it", LoggingLevel.Information);
            }

            var currentPath = Path.GetDirectoryName(GetType().Assembly.Location);

            Logger.Log("**************** BCGenericAPI -  currentPath  = " + currentPath, LoggingLevel.Information);

            // Both folder lookups are logged, but only this value from AssemblyDirectory is used
            // to locate the executable.
            currentPath = AssemblyDirectory;

            Logger.Log("**************** BCGenericAPI -  currentPath2  = " + currentPath, LoggingLevel.Information); 

            var currentPid = Process.GetCurrentProcess().Id;

            var deName = "RallaViaService.exe";

            // Lookup order: first next to this assembly, then in the Dordatix subfolder. If
            // neither exists, FileNotFoundException is thrown and nothing is started.
            if (!File.Exists(currentPath + "/" + deName))
            {
                deName = @"Dordatix/" + deName;


                Logger.Log("**************** BCGenericAPI -  servicePath  = " + deName, LoggingLevel.Information);
                if (!File.Exists(currentPath + "/" + deName))
                {
                    var bdePath = currentPath + "/" + deName;
                    Logger.Log($"BCGenericAPI - RallaViaService.exe was not found under the path: {bdePath} ", LoggingLevel.Error);

                    throw new FileNotFoundException("RallaViaService.exe");
                }
            }
            

            // The arguments are the pipe suffix and this process's id, separated by one space;
            // WaitForInputIdle blocks until the child reports that it is idle.
            _rallaViaServiceProcess = Process.Start(currentPath + "/" + deName, _namePipeSuffix + " " + currentPid);
            _rallaViaServiceProcess.WaitForInputIdle();
            Logger.Log("**************** BCGenericAPI - Process.Start ", LoggingLevel.Information);

            Thread.Sleep(1);
        }




        /// <summary>
        /// Derives the folder from CodeBase, which is a file URI, and not from Location;
        /// UnescapeDataString turns escaped characters back, e.g. %20 into a space, before the file
        /// name is stripped.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }



        /// <summary>
        /// Replaces any previous Sender. A failure is logged and not rethrown, so the field may
        /// stay null or still hold the Sender disposed above; on the next call ValidState rebuilds
        /// a null one and getAnalysisFcdService rebuilds a disposed one.
        /// </summary>
        private void StartAnalysisFcd()
        {
            if (_analysisFcdService != null)
            {
                _analysisFcdService.Dispose();
                Logger.Log("BCGenericAPI - Analysis Facade Service exist we will dispose it", LoggingLevel.Information);
            }
            try
            {

                var baseAddress = new Uri(_namePipe);
                var host = new ServiceHost(typeof(AnalysisFacadeService), baseAddress);
                var behavior = host.Description.Behaviors.Find<ServiceMetadataBehavior>();
                if (behavior == null)
                {
                    behavior = new ServiceMetadataBehavior();
                    host.Description.Behaviors.Add(behavior);
                }
                host.AddServiceEndpoint(typeof(IMetadataExchange), MetadataExchangeBindings.CreateMexNamedPipeBinding(), _namePipe);
                // This is the same address as the suffix handed to the child in StartProcess.
                _analysisFcdService = new Sender<AnalysisFacade>(_namePipe + _namePipeSuffix);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, string.Format("BCGenericAPI - Error while initializing the AnalysisFacade for the Pipe {0}: ", _namePipe + _namePipeSuffix), LoggingLevel.Error);
            }

        }

        /// <summary>
        /// Returns the current Sender, or builds a new one on the same address when none exists or
        /// the old one is disposed.
        /// </summary>
        private Sender<AnalysisFacade> getAnalysisFcdService()

        {
            if (_analysisFcdService == null || _analysisFcdService.IsDisposed)
            {
                _analysisFcdService = new Sender<AnalysisFacade>(_namePipe + _namePipeSuffix);
                return _analysisFcdService;
            }

            else return _analysisFcdService;
        }

        /// <summary>
        /// A missing or exited child triggers a full restart, process first and then Sender, with
        /// the unchanged suffix; clearing _disposed lets a later Dispose tear the new child down.
        /// If the child is alive but no Sender exists, only the Sender is rebuilt.
        /// </summary>
        private void ValidState()

        {
            if (_rallaViaServiceProcess == null || _rallaViaServiceProcess.HasExited)
            {
                StartProcess();
                StartAnalysisFcd();
                _disposed = false;
            }
            else if (_analysisFcdService == null)
            {
                StartAnalysisFcd();
            }


        }

        /// <summary>
        /// Dispose and the finalizer get the same work, because the disposing flag is not read. The
        /// Sender goes first, then a child that is still running is killed; both fields end null,
        /// so ValidState restarts everything on the next call.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (_analysisFcdService != null)
                {
                    _analysisFcdService.Dispose();
                    _analysisFcdService = null;
                }
                if (_rallaViaServiceProcess != null)
                {
                    if (!_rallaViaServiceProcess.HasExited)
                    {
                        _rallaViaServiceProcess.Kill();
                    }
                    _rallaViaServiceProcess = null;
                }
            }
            _disposed = true;
        }

    }
}
