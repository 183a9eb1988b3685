using Daldaren.Shared;

// The edit that runs a linear entity's end to a plane, which no part declares: written from part
// 088's auto-frame manager, which hands a ledger it made to the ledger manager to be extended to the
// planes that cut its ends; with only the members it calls.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A linear entity whose end can be run to a plane (a ledger), besides the linear edits.
    /// </summary>
    public interface ILinearModifyToPlane : ILinearModify
    {
    }

    /// <summary>
    /// A manager whose linear entities can be extended to a plane (the ledger manager).
    /// </summary>
    public interface IManageLinearModifyToPlane
    {
        /// <summary>
        /// Runs the end of the entity that the detail's closest end names to the plane that the
        /// plane detail's segment is of; true when the entity changed.
        /// </summary>
        bool ExtendToPlane(ILinearModifyToPlane myEntity, HitTestDetail detail, HitTestDetail planeDetail);
    }
}
