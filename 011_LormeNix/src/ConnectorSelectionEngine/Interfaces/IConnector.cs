/*
 * Gives the common read-only view of any connector: identity, type, group and option flags,
 * catalog details, a Passed flag with its messages, and extra info; IOutputSolution extends it.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    /// <summary>
    /// This interface defines the base class for all possible connectors.
    /// </summary>
    public interface IConnector
    {
        string Name { get; }
        Guid ConnectorId { get; }
        ConnectorType Type { get; }
        ConnectorGroup ConnectorGroup { get; }
        ConnectorOption ConnectorOption { get; }
        string ConnectorSeries { get; }
        string ConnectorFinish { get; }
        string CatalogPage { get; }
        Boolean Passed { get; }
        IList<IErrorMessage> Messages { get; }
        IConnectorInfo ExtraInfo { get; }
    }
}
