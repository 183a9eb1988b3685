namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface ITrussDesignManager
    {
        /// <summary>
        /// Analyses and seals every truss of the job without a user (part 020's seals run): the
        /// seal mapping file gives the trusses their reference numbers, and each step is written
        /// to the log file. True only when every truss was analysed.
        /// </summary>
        bool RunSeals(IJobPortalEx jobPortal, string sealMappingFile, string logFileName);
    }
}
