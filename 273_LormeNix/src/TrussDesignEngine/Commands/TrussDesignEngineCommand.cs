namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// The base of the truss design engine's commands: each command names itself by its identifier,
	/// the key under which the engine's GetCommand hands it out.
	/// </summary>
	public abstract class TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the command identifier.
		/// </summary>
		public abstract TrussDesignEngineCommandIdentifier CommandID { get; }
	}
}
