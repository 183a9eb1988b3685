using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Base contract for mitering two truss members against each other; each member is paired with
    /// a flag choosing which end receives the cut, so the same two members can be mitered at either
    /// end. Hosts supply both the check and the action.
    /// </summary>
    public abstract class MiterMembersCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // The identifier is sealed here, so derived hosts cannot rebind this command to
            // another slot in the identifier enum.
            get
            {
                // The fixed identifier is what ties any host implementation to this command's
                // slot; changing it would route calls meant for mitering elsewhere.
                return TrussDesignEngineCommandIdentifier.MiterMembersCommand;
            }
        }

        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <param name="member1">The first member</param>
        /// <param name="isMiterAtStartOfMember1">Specifies if the mitering cut is made on the start or end of the first member.</param>
        /// <param name="member2">The second member.</param>
        /// <param name="isMiterAtStartOfMember2">Specifies if the mitering cut is made on the start or end of the second member.</param>
        /// <returns>
        ///   <c>true</c> if the member can be determined to mitered or not, <c>false</c> if not.
        /// </returns>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member1, bool isMiterAtStartOfMember1, ITrussMember member2, bool isMiterAtStartOfMember2);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <param name="member1">The first member</param>
        /// <param name="isMiterAtStartOfMember1">Specifies if the mitering cut is made on the start or end of the first member.</param>
        /// <param name="member2">The second member.</param>
        /// <param name="isMiterAtStartOfMember2">Specifies if the mitering cut is made on the start or end of the second member.</param>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member1, bool isMiterAtStartOfMember1, ITrussMember member2, bool isMiterAtStartOfMember2);

    }
}
