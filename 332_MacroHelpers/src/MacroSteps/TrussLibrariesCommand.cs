/*
 * Sets up a truss library for a multi-step test and later removes it. The constructor picks
 * external or internal setup by file extension and records which one it used, and the cleanup
 * action reads that record to undo the matching setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MacroHelpers.Helpers;
using MacroHelpers.UserTest;
using Daldaren.Interfaces;
using Daldaren.ServiceManager.TrussLibraries;
using Daldaren.Shared;

namespace MacroHelpers.MacroSteps
{
    /// <summary>
    /// This command is used to test the behavior of truss library opening or importing
    /// </summary>
    internal class TrussLibrariesCommand : MultiStepCommand
    {
        private readonly bool internalLibrary;
        private readonly string selectedLibrary;

        public TrussLibrariesCommand(TestStep step, IAppPortal appPortal, string rootDirectory) : base(step, appPortal)
        {
            // EndsWith with one string argument compares by current culture and is case-sensitive,
            // so a name ending in .LSU takes the internal branch.
            if(step.FileName.EndsWith(Constants.Lsu))
            {
                selectedLibrary = TrussLibrariesHelper.SetupExternalLibraryTestStep(step.FileName, step, rootDirectory);
                internalLibrary = false;
            }
            else
            {
                selectedLibrary = TrussLibrariesHelper.SetupInternalLibraryTestStep(step, rootDirectory);
                internalLibrary = true;
            }

        }


        internal override IEnumerable<Action> GetCleanupActions()
        {
            return new Action[] {CleanupUsedTrussLibrary};
        }

        /// <summary>
        /// An internal library is removed by the library utility; an external file is deleted only
        /// if it still exists, so a missing file is not an error.
        /// </summary>
        private void CleanupUsedTrussLibrary()
        { 
            if(internalLibrary)
            {
                new TrussLibraryUtility().RemoveTrussLibrary(selectedLibrary);
            }
            else
            {
                if (File.Exists(selectedLibrary))
                {
                    File.Delete(selectedLibrary);
                }
            }
        }
    }
}
