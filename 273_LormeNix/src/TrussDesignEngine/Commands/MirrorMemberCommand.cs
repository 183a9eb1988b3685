using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Defines the interface for a command that mirrors a member(s) horizontally or vertically.
	/// </summary>
	public abstract class MirrorMemberCommand : TrussDesignEngineCommand
	{
		#region TrussDesignEngineCommand

		/// <summary>
		/// Sealed, so mirroring in place and mirroring as a copy share one identifier. The
		/// createNewMember flag tells them apart.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.MirrorMember; }
		}

		#endregion // TrussDesignEngineCommand
				
		#region Public methods

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="trussFrame">The truss frame.</param>
		/// <param name="member">The member to mirror.</param>
		/// <param name="mirrorLine">The line to mirror with.  Members will be mirrored in X so that they are perpendicular to 
		/// the mirror line.</param>
		/// <param name="createNewMember">If true creates a new copy of the mirrored member, 
		/// otherwise mirrors the member in place.</param>
		/// <returns>true if successful.</returns>
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, Line2D mirrorLine, bool createNewMember);
        /// <summary>
        /// Takes no mirror line, so the check covers only the frame and member. A particular line
        /// may still fail in Execute.
        /// </summary>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member);
		#endregion // Public methods
	}
}
