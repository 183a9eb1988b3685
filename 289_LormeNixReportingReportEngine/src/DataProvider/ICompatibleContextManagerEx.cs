using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    ///   This interface adds additional services to the ICompatibleContextManager.
    /// </summary>
    public interface ICompatibleContextManagerEx : ICompatibleContextManager
    {
        /// <summary>
        /// This function determines if the foreignContextType is the equivilent context type, one DataContextType to another, without any
        /// conversion operation needing to happen.  That is, is Inventory's Project DataContextType the exact same concept defined by another
        /// We're the same but different question.
        /// </summary>
        /// <param name="foreignContextType">The DataContextType as defined in the foreign data provider, who's name must be passed as the foreign context manager to be investigated.</param>
        /// <param name="foreignContextManager">The Context Manager name of the foreignContextType being assessed for equivulency.</param>
        /// <returns>True if the two are the same, false otherwise.</returns>
        bool CanCreateEquivalentContextPart(DataContextType foreignContextType, string foreignContextManager);
        /// <summary>
        /// This function determines all the context types that are defined by foreignContextType when an EquivelentContext type can be defined.
        /// Generally one returns a single thing from this function, but for example in the case of ATS and PSM, due to naming reasons both IVDProject and IVDStructure are equivlent ProjectCatalogStructures.
        /// </summary>
        /// <param name="foreignContextType">The DataContextType as defined in the foreign data provider, who's name must be passed as the foreign context manager to be investigated.</param>
        /// <param name="foreignContextManager">The Context Manager name of the foreignContextType being assessed for equivulency.</param>
        /// <returns>All the equivalent context types, an empty enumerable otherwise.</returns>
        IEnumerable<DataContextType> GetEquivalentContextType(DataContextType foreignContextType, string foreignContextManager);
    }
}
