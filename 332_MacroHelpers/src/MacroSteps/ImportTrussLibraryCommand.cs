/*
 * Imports a truss file into a working truss library and registers a cleanup action that removes
 * that library. The library name is fixed in the constructor, so RunTest and the cleanup refer to
 * the same library.
 */
using MacroHelpers.Helpers;
using MacroHelpers.UserTest;
using Daldaren.ServiceManager.TrussLibraries;
using System.IO;

namespace MacroHelpers.MacroSteps
{
    internal class ImportTrussLibraryCommand : BaseTestStepCommand
    {
        readonly string libraryName;
        public ImportTrussLibraryCommand(TestStep step, string rootDirectory) : base(step)
        {
            // For example, Roof.tre under any folder gives Roof followed by the working suffix for
            // rootDirectory.
            libraryName = Path.GetFileNameWithoutExtension(Step.FileName) + TrussLibrariesHelper.GetWorkingSuffix(rootDirectory);
        }

        protected override bool RunTest(ref Daldaren.Interfaces.IViewRouter viewRouter)
        {
            var trussLibraryUtility = new TrussLibraryUtility();
            trussLibraryUtility.ImportLibraryTrussFile(Step.FileName, true, libraryName, null);
            // The import result is not checked; the step always returns true.
            return true;
        }

        /// <summary>
        /// Cleanup consists of a single action, which removes the library this step imported.
        /// </summary>
        internal override System.Collections.Generic.IEnumerable<System.Action> GetCleanupActions()
        {
            return new[] { CleanupUsedTrussLibrary };
        }
        void CleanupUsedTrussLibrary()
        {
            // A fresh utility instance is used, so cleanup depends only on libraryName.
            var trussLibraryUtility = new TrussLibraryUtility();
            trussLibraryUtility.RemoveTrussLibrary(libraryName);
        }
    }
}
