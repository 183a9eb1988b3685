/*
 * Describes one candidate connector from Select, with its Passed flag and messages, capacities up
 * and down, required extras, notes and fasteners.
 */
using System.Collections.Generic;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface IOutputSolution : IConnector
    {
        float CapacityDown { get; }
        float CapacityUp { get; }
        SolutionRequirements Requirements { get; }
        IList<string> DesignNotes { get; }
        IList<IFastenerSolution> Fasteners { get; }
        string FixingDescription { get; }
    }
}
