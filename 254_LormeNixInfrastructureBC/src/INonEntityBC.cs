using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// Denotes a business controller doesn't deal with entities.
	/// </summary>
	public interface INonEntityBC : IBusinessController, ISupportsDataContext
	{
		/// <summary>
		/// Executes a user defined method within the non entity bc.
		/// </summary>
		/// <param name="customFunction">Enumeration of the function the bc is running</param>
		/// <param name="parameters">Paramenters for the call</param>
		/// <returns></returns>
		object ExecuteNonEntityBCMethod(System.Enum customFunction, params object[] parameters);
	}
}
