/*
 * Describes one fastener in a solution: its type, its count and where it goes.
 */
using System;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface IFastenerSolution
    {
        string Type { get; }
        int Quantity { get; }
        string LocationDescription { get; }
    }
}
