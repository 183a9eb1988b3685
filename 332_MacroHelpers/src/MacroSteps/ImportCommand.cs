/*
 * Imports a single file into the open job, using whichever importer the interop services find for
 * that file. Three checks run in order: the file must exist, an importer must be found, and the
 * import must succeed. Each failure sets ErrorMessage and returns false.
 */
using System.IO;
using MacroHelpers.UserTest;
using MacroHelpers.Validation.Handlers.BaseClasses;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace MacroHelpers.MacroSteps
{
    public class ImportCommand : BaseTestStepCommand
    {
        IServices Services { get; }

        public ImportCommand(TestStep step, IServices services) : base(step)
        {
            Services = services;
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            bool result;
            if (File.Exists(Step.FileName))
            {
				// The importer is chosen from the file itself; null is treated as an unsupported
				// or unlicensed type.
				IFileImporter importer = Services.InteropServices.FileImporters.FindImporterForFile(Step.FileName);
                if (importer != null)
                {
                    var reportArgs = new ReportProgressArgs();
                    // viewRouter is dereferenced here without a null check, so a job must already
                    // be open when this step runs.
                    if (importer.ImportFile(Step.FileName, viewRouter.JobPortalEx(), reportArgs))
                        result = true;
                    else
                    {
                        ErrorMessage = "Unable to import file " + Path.GetFileName(Step.FileName);
                        result = false;
                    }
                }
                else
                {
                    // For a file such as plan.xyz with no importer, the message names '.xyz'; a
                    // file with no extension yields empty quotes.
                    ErrorMessage = "Unsupported File Type '" +
                                   Path.GetExtension(Step.FileName) +
                                   "'. This either means the importer is not licensed or an importer for this file type does not exist.";
                    result = false;
                }
            }
            else
            {
                // Reported with the full path as given, unlike the later messages, which show only
                // the file name or extension.
                ErrorMessage = "Unable to find provided file " + Step.FileName;
                result = false;
            }
            return result;
        }
    }
}
