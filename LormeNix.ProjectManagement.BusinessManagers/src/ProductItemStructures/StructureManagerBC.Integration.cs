using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    public partial interface IStructureManagerBC
    {
        void UpdateAuditDescription(Structure structure, string transactionReference, string structureReference);
    }

    /// <summary>
    /// The audit description of a structure that the management integration (part 153) sets
    /// before it changes the structure's tracking points: its transaction's reference and the
    /// structure's reference in the form the caller gives (e.g. in parentheses).
    /// </summary>
    public partial class StructureManagerBC
    {
        public void UpdateAuditDescription(Structure structure, string transactionReference, string structureReference)
        {
            transactionReference = GetTransactionReference(structure, transactionReference);
            structure.AuditDescription = string.IsNullOrEmpty(transactionReference)
                ? structureReference
                : string.Format("{0} {1}", transactionReference, structureReference);
        }
    }
}
