/*
 * Abstract command whose identifier is fixed to EditLibraryTrussID that reads and sets a library
 * truss Guid. It has one CanExecute/Execute pair for a modeled truss frame and a matching pair for
 * a design truss.
 */
using System;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class EditLibraryTrussIdCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.EditLibraryTrussID; }
		}

		public abstract bool CanExecute(IModeledTrussFrame truss, out Guid libraryTrussID);
		public abstract bool Execute(IModeledTrussFrame truss, Guid libraryTrussID);
		public abstract bool CanExecute(IDesignTruss truss, out Guid libraryTrussID);
		public abstract bool Execute(IDesignTruss truss, Guid libraryTrussID);
	}
}
