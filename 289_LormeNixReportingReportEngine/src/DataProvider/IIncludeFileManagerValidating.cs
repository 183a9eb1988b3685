using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This interface iis used to inform the IIDM a delegate it can use to determine file existence for files that are going to be checked by the client 
    /// for file existence for the ofgset id.  It does this prior to making the first offset resolution fro the client to allow for queried client file exist checking if that is supported.
    /// This needs to be called after the constructor and before the first call to ResolveOffset.
    /// </summary>
    public interface IIncludeFileManagerValidating : IIncludeFileManager
    {
        /// <summary>
        /// <param name ="validationDelegate">validation function provided.</param>
        /// </summary>
        void SetClientFileValidationDelegate(CheckFileExistsAtClient validationDelegate);
    }
}
