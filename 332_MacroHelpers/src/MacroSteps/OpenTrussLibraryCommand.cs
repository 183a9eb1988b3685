/*
 * Opens a truss library as a job in the truss view. The library is either a named library or an
 * external .lsu file set up as a working library file. For an external file, the constructor
 * prepares the working file, builds its external library name and imports it, so that work happens
 * when the step is built rather than when it runs. RunTest opens the library and primes the view.
 * It shows the first truss in name order and then runs the job load validations. The cleanup
 * action deletes the working .lsu file, if one was made.
 */
using MacroHelpers.Helpers;
using MacroHelpers.UserTest;
using LormeNix.Settings;
using Daldaren.Interfaces;
using MacroHelpers.Validation.Handlers.BaseClasses;
using Daldaren.Shared;
using Daldaren.TrussInterfaces;
using Daldaren.Truss.JobServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Foundation.Utilities.Comparers;
using Daldaren.EntityManager;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.TrussLibraries;

namespace MacroHelpers.MacroSteps
{
    internal class OpenTrussLibraryCommand : BaseTestStepCommand
    {
        readonly IServices services;
        /// <summary>
        /// Library name used both as the job name and in the open options.
        /// </summary>
        readonly string selectedLibrary;
        /// <summary>
        /// Set only for .lsu steps; null otherwise, which is what lets cleanup skip deletion.
        /// </summary>
        readonly string externalPath;


        public OpenTrussLibraryCommand(TestStep step, IServices services, string rootDirectory) : base(step)
        {
            this.services = services;
            // The default is the parameter plus the working suffix; a .lsu file name replaces it
            // below.
            selectedLibrary = step.ParameterString + TrussLibrariesHelper.GetWorkingSuffix(rootDirectory);

            // EndsWith here is case-sensitive, so only a lower-case .lsu extension takes the
            // external path.
            if (step.FileName.EndsWith(".lsu"))
            {
                externalPath = TrussLibrariesHelper.SetupExternalWorkingLibraryFile(step.FileName, rootDirectory);
                selectedLibrary = TrussLibraryUtility.BuildExternalLibraryName(externalPath);
                var trussLibraryUtility = new TrussLibraryUtility();
                // The import happens in the constructor, so the working library exists before
                // RunTest opens it.
                trussLibraryUtility.ImportLibraryTrussFile(externalPath, false, selectedLibrary, null);
            }
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            bool result;

            // EngineeringJobFile is left empty, and only trusses are opened, in the truss view,
            // ignoring any lock.
            var options = new OpenJobOptions
            {
                EngineeringJobFile = string.Empty,
                TrussLibraryName = selectedLibrary,
                ExternalTrussLibraryPath = externalPath,
                OpenTrussesOnly = true,
                IsLockFileIgnored = true,
                JobStyle = JobApplicationStyle.TrussLibrary,
                LibraryFacilityId = new TrussLibraryUtility().FacilityId,
                ViewToOpen = ViewType.Truss,
            };
            // selectedLibrary is passed as the job name as well as through TrussLibraryName.
            var openResults = services.OpenJobWithResults("AppID", selectedLibrary, options);

            if (openResults.ViewRouter != null)
            {
                viewRouter = openResults.ViewRouter;
                viewRouter.Subscribe(null, viewRouter.ViewType);
                viewRouter.Activate();
                viewRouter.GetDrawingBuffer();
                viewRouter.VisibiltyMask = Mask.MinusOne;
                var jp = viewRouter.JobPortalEx();
                // The engineered trusses come from the first DescriptiveContainer among the job's
                // top-level entities and are copied into a list so they can be sorted.
                var trusses = new List<Daldaren.Entity.TrussDesignITruss>(((IEntityParent)jp.Job).Entities.OfType<Daldaren.Entity.DescriptiveContainer>().FirstOrDefault().EngineeredTrusses);
                // The comparer ignores case under the current culture.
                IntelligentStringComparer comp = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
                // Sorted by entity name so the truss shown first is chosen by name and does not
                // depend on the order in the container.
                trusses.Sort((Daldaren.Entity.TrussDesignITruss a, Daldaren.Entity.TrussDesignITruss b) => comp.Compare(a.EntityName, b.EntityName));
                var truss = trusses.FirstOrDefault();
                // A library with no trusses leaves the viewed entity unchanged and still goes on
                // to validation.
                if (truss != null)
                {
                    viewRouter.UpdateViewedEntity(truss);
                }

                if (!BaseJobLoadValidation.RunJobLoadValidations(Step, openResults, out var jobLoadIssues))
                {
                    result = false;
                    ErrorMessage += jobLoadIssues;
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                ErrorMessage = "Unable to open provided file";
                result = false;
            }
            return result;
        }

        internal override System.Collections.Generic.IEnumerable<System.Action> GetCleanupActions()
        {
            return new[] { CleanupUsedTrussLibrary };
        }

        void CleanupUsedTrussLibrary()
        {
            // Deletes only when an external path was set and the file is still there, so named
            // libraries and repeated cleanup do nothing.
            if (!string.IsNullOrEmpty(externalPath) && File.Exists(externalPath))
                File.Delete(externalPath);
        }
    }
}
