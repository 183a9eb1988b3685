using Daldaren.Interfaces;

namespace Daldaren
{
    /// <summary>
    /// The service manager's entry point (part 325's ClientHelper finds it by this name in
    /// ServiceManager.dll; parts 013, 020, 047 and 185 call it): the services of this process, the
    /// service manager's Services once the program has made them (null before).
    /// </summary>
    public partial class ServicesFactory
    {
        internal static IServices Current { get; set; }

        private static readonly object servicesLock = new object();

        private static Daldaren.ServiceManager.InteropServices interopServices;

        /// <summary>
        /// The file exporters of the add-ins beside the program (its Addins folder), found on first use.
        /// </summary>
        public static Daldaren.ServiceManager.InteropServices InteropServices
        {
            get
            {
                return interopServices ?? (interopServices = new Daldaren.ServiceManager.InteropServices(
                    System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Addins")));
            }
        }

        /// <summary>
        /// The process's services, made on the first call: the program's window services, its
        /// autosave folder (AutoSaveFolder), and the job portal's job reader, maker and closer (a
        /// job file opens through part 296 into a portal of the program that asked), and the truss
        /// design engine handed to part 107 (the viewer's when the program runs as the viewer). The
        /// status callback is for the start-up steps; making the services reports none.
        /// </summary>
        public static IServices Services(Daldaren.Shared.Remoting.StatusDelegate status = null)
        {
            // Part 329 starts them on a background task while the program may ask for them too.
            lock (servicesLock)
            {
                if (Current == null)
                {
                    new Daldaren.ServiceManager.Services(new Daldaren.ServiceManager.UIServices(), AutoSaveFolder, Daldaren.ServiceManager.JobPortal.OpenJob,
                        Daldaren.ServiceManager.JobPortal.NewJob, Daldaren.ServiceManager.JobPortal.CloseJob);
                    // The truss design engine of the run: the viewer's own, else the design engine's stand-in.
                    var viewerEngine = new LormeNix.TrussDesignEngine.TrussSerialization.ViewerDesignEngine();
                    Daldaren.Engineering.TrussDesignEngineUtility.Engine = Daldaren.Security.SecurityChecker.IsViewerApplication
                        ? viewerEngine : (LormeNix.TrussDesignEngine.ITrussDesignEngine)new LormeNix.TrussDesignEngine.StandIn.StandInTrussDesignEngine(viewerEngine);
                }
                return Current;
            }
        }

        /// <summary>
        /// The set-up of a structure integration run, which needs no services of the program.
        /// </summary>
        public static Daldaren.ServiceManager.IntegrationServices ServicesForIntegration()
        {
            return new Daldaren.ServiceManager.IntegrationServices();
        }

        /// <summary>
        /// The process's services for a run without windows; null while there are none (the
        /// program has not made them, as when it is not licensed).
        /// </summary>
        public static Daldaren.ServiceManager.HeadlessServices HeadlessServices()
        {
            return HeadlessServices(Current);
        }

        /// <summary>
        /// The given services for a run without windows; null for none.
        /// </summary>
        public static Daldaren.ServiceManager.HeadlessServices HeadlessServices(IServices services)
        {
            return services == null ? null : new Daldaren.ServiceManager.HeadlessServices(services);
        }
    }
}
