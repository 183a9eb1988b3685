using System;
using System.IO;
using System.Linq;

namespace MacroHelpers.Helpers
{
    /// <summary>
    /// Makes per root working copies of truss libraries so replays never edit the libraries they
    /// were recorded with.
    /// </summary>
    internal class TrussLibrariesHelper
    {
        internal static string GetWorkingSuffix(string rootDirectory)
        {
            // String.GetHashCode is not stable across processes on all runtimes, so suffixes may
            // differ between runs.
            return $"_working{rootDirectory.GetHashCode()}";
        }

        internal static string SetupExternalWorkingLibraryFile(string externalPath, string rootDirectory)
        {
            // Copy the external library.
            string fileName = Path.Combine(Path.GetDirectoryName(externalPath), $"{Path.GetFileNameWithoutExtension(externalPath)}{GetWorkingSuffix(rootDirectory)}{Path.GetExtension(externalPath)}");
            // An existing copy is reused, so changes from an earlier run stay in the working file.
            if (!File.Exists(fileName))
            {
                File.Copy(externalPath, fileName);
                // Clears read-only, so the copy can be written even when the source was read-only.
                File.SetAttributes(fileName, FileAttributes.Normal);
            }

            return fileName;
        }

        internal static string SetupExternalLibraryTestStep(string externalPath, UserTest.TestStep step, string rootDirectory)
        {
            // Copy the external library.
            string fileName = SetupExternalWorkingLibraryFile(externalPath, rootDirectory);

            // Update all references to the library to the new copy.
            foreach (var userStep in step.UserSteps.Where(us => us.PropertyChanges != null).SelectMany(us => us.PropertyChanges))
            {
                // Property changes with no key naming the library selection are skipped.
                string key = userStep.PropertyTracker.PropertyModifications.Keys.FirstOrDefault(k => k.Contains("DisplayTrussLibraryLayoutProperties.SelectedItem"));
                if (key != null && userStep.PropertyTracker.PropertyModifications.TryGetValue(key, out string selectedItem))
                {
                    string[] selectedSplit = selectedItem.Split('α');
                    // The selected item is four 'α' separated parts with the file path last; other
                    // shapes are written back unchanged.
                    if (selectedSplit.Length == 4)
                    {
                        selectedSplit[3] = fileName;
                    }

                    userStep.PropertyTracker.PropertyModifications[key] = string.Join(('α').ToString(), selectedSplit);
                }
            }

            return fileName;
        }

        /// <summary>
        /// Append to the end of the library in the test step.reference.
        /// </summary>
        /// <param name="step">The test step to apply to.</param>
        /// <param name="rootDirectory">The root directory, used for a unique hash. </param>
        /// <returns>The updated internal path if the internal file is used. Empty string if not. </returns>
        internal static string SetupInternalLibraryTestStep(UserTest.TestStep step, string rootDirectory)
        {
            string bonusText = GetWorkingSuffix(rootDirectory);
            string newInternalPath = string.Empty;

            foreach (var userStep in step.UserSteps.Where(us => us.PropertyChanges != null).SelectMany(us => us.PropertyChanges))
            {
                string key = userStep.PropertyTracker.PropertyModifications.Keys.FirstOrDefault(k => k.Contains("DisplayTrussLibraryLayoutProperties.SelectedItem"));
                if (key != null && userStep.PropertyTracker.PropertyModifications.TryGetValue(key, out string selectedItem))
                {
                    string[] selectedSplit = selectedItem.Split('α');
                    // Only appends the suffix once, so repeated setup of the same step stays
                    // idempotent.
                    if (!selectedSplit[1].EndsWith(bonusText))
                    {
                        selectedSplit[1] = $"{selectedSplit[1]}{bonusText}";
                        userStep.PropertyTracker.PropertyModifications[key] = string.Join(('α').ToString(), selectedSplit);
                    }

                    // The last matching change wins when several are present.
                    newInternalPath = selectedSplit[1];
                }
            }

            return newInternalPath;
        }
    }
}
