using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Defines the interface for an web member command.
    /// </summary>
    public abstract class DeleteWebMemberCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the current command id
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Sealed so that every delete-web-member implementation shares one identifier.
			get { return TrussDesignEngineCommandIdentifier.DeleteWebMember; }
		}

        /// <summary>
        /// Callers should check this first for the given frame and member. The member may be
        /// rejected even when the frame is valid.
        /// </summary>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member);

        /// <summary>
		/// Executes the delete web member command.
		/// </summary>
		/// <param name="member">The web member.</param>
		/// <param name="trussFrame">The truss frame.</param>
		/// <returns>true if success</returns>
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member);
    }
}
