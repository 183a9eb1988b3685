namespace LormeNix.TrussDesignEngine.Commands
{
    // Commands allow for custom handling.
    // Commands allow for notifying plug-ins when something is happening.
    public abstract class HandleTpiJointQCDetailsReportCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// TPI prerequisite users may not be interested in writing out
        /// this data to a file during the truss design, but might want
        /// it available to them via an API call.
        /// </summary>
        private static bool _shouldWriteQCReportData;

        /// <summary>
        /// Sealed, so every subclass reports HandleTpiJointQCDetailsReport.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get { return TrussDesignEngineCommandIdentifier.HandleTpiJointQCDetailsReport; }
        }

        /// <summary>
        /// HandleBeforeReportRuns Command, TPI needs to know if a report will be run against
        /// the current job/truss JSON file or the Scheme JSON file. By overriding this
        /// function we can replace the JSON file in the reports directory with the
        /// Scheme version.
        /// </summary>
        /// <returns></returns>
        public virtual bool HandleBeforeReportRuns()
        {
            // Default returns false and replaces no data file. HandleAfterReportRuns is the
            // matching step that restores the original file, so a subclass overriding one should
            // override both.
            return false;
        }

        /// <summary>
        /// HandleAfterReportRuns Command, this cleanup step is needed because report files
        /// in the Reports directory may be dependent on the current job/truss data file
        /// so we need to perform an after cleanup so the data file in the Reports
        /// directory gets replaced with the original Job/truss data.
        /// </summary>
        /// <returns></returns>
        public virtual bool HandleAfterReportRuns()
        {
            // Default returns false and does nothing. This must run after the report so the data
            // file replaced in HandleBeforeReportRuns is put back.
            return false;
        }

        /// <summary>
        /// Static, so a single value is shared by every instance and subclass in the process. It is
        /// false until something sets it.
        /// </summary>
        public static bool ShouldWriteQCReportData
        {
            get { return _shouldWriteQCReportData; }
            set { _shouldWriteQCReportData = value; }
        }
    }
}
