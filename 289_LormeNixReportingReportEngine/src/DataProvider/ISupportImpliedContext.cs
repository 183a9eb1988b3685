using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This interface is implemented to provide a standard solution for the case of optional secondary items being implied
    /// from another item selection.  An option for this is a building using structure that references the file data context for
    /// the original context.
    /// </summary>
    public interface ISupportImpliedContext : IContextManager
    {
        /// <summary>
        /// The function taking a set of typed data guids for each component of the report context selection, returns an implied
        /// set of context selections based on the interpretation of the Context Manager for those part/association
        /// pairs.
        /// </summary>
        /// <param name="partAndAssociationData">Each DataContextPartTypeAssociation in the collection contains the type of a guid
        /// along with the type of the association to the next guid in the collection.</param>
        /// <returns>The implied context based on the part and association data provided.</returns>
    IEnumerable<DataAssociation> GetImpliedContext(IEnumerable<DataContextPartTypeAssociation> partAndAssociationData);
    }
}
