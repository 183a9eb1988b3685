namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Compares an item's pieces on import (the model import, part 182, the management
    /// integration, part 153, and its load test, part 075, register it). No file resolves it or
    /// reads a member of it yet, so the contract declares none.
    /// </summary>
    public interface IPieceComparer
    {
    }

    public class PieceComparer : IPieceComparer
    {
    }
}
