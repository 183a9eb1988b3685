/*
 * Queries connectors in two ways: solve a design problem and return success plus the solutions
 * through an out list, which every implementation must assign, or list connectors for a region by
 * type, group and option.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface IConnectorSelectionEngine
    {
        Boolean Select(IInputDesignProblem input, out IList<IOutputSolution> solutions);
        IList<IConnector> Select(Region region, ConnectorType connectorType, ConnectorGroup connectorGroup, ConnectorOption connectorOption);
    }
}
