/*
 * Summarises a job as counts and lists of values. It gives a class value and counts of roof and
 * ceiling planes, attic objects and attic trusses, trays, valleys, hips, ridges and framing sets.
 * It also gives counts grouped by category, lists of heel heights and plane pitches, and per-key
 * wall height differences.
 */
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    public interface IJobInformation
    {
        double JobClassValue { get; }
        int NumberOfRoofPlanes { get; }
        int NumberOfCeilingPlanes { get; }
        int NumberOfAtticObjects { get; }
        int NumberOfAtticTrusses { get; }
        int NumberOfTrays { get; }
        int NumberOfValleys { get; }
        int NumberOfHips { get; }
        int NumberOfRidges { get; }
        int NumberOfFramingSets { get; }
        /// <summary>
        /// Each categorized count pairs a key with a tally. The key is an int for truss counts, a
        /// float for truss and joist spacings, and a string for floor containers, openings and
        /// multi-family units.
        /// </summary>
        IEnumerable<ICategorizedCount<int>> CategorizedCountOfRoofTrusses { get; }
        IEnumerable<ICategorizedCount<int>> CategorizedCountOfFloorTrusses { get; }
        IEnumerable<ICategorizedCount<float>> CategorizedCountOfRoofTrussSpacing { get; }
        IEnumerable<ICategorizedCount<float>> CategorizedCountOfFloorTrussSpacing { get; }
        IEnumerable<ICategorizedCount<float>> CategorizedCountOfFloorJoistSpacing { get; }
        IEnumerable<ICategorizedCount<string>> CategorizedCountOfFloorContainers { get; }
        IEnumerable<ICategorizedCount<string>> CategorizedCountOfOpennings { get; }
        IEnumerable<ICategorizedCount<string>> CategorizedCountOfMultiFamilyUnits { get; }
        IEnumerable<float> UniqueHeelHeights { get; }
        IEnumerable<float> UniqueRoofPlanePitches { get; }
        IEnumerable<float> UniqueCeilingPlanePitches { get; }
        /// <summary>
        /// Maps each string key to a list of floats, so one key can hold several height
        /// differences.
        /// </summary>
        Dictionary<string, List<float>> UniqueLevelWallHeightDifferences { get; }
    }
}
