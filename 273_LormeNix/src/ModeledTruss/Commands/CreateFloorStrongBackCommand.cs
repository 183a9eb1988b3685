using LormeNix.TrussDesignEngine.Commands;
 
namespace LormeNix.ModeledTruss.Commands
{
	/// <summary>
	/// Command that creates floor strong backs; the command ID is sealed so derived commands always
	/// report CreateFloorStrongBack.
	/// </summary>
	public abstract class CreateFloorStrongBackCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the Command ID.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.CreateFloorStrongBack;
		public abstract bool Execute(IModeledTrussFrame trussFrame);
		public abstract bool CanExecute(IModeledTrussFrame trussFrame);
 
		/// <summary>
		/// Creates a Floor Strong Back
		/// </summary> 
		public virtual void CreateFloorStrongBack(IModeledTrussFrame trussFrame) 
		{ 
		} 
	}
}
