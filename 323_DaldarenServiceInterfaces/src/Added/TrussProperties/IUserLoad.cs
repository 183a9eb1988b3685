namespace Daldaren.ServiceInterfaces
{
	/// <summary>
	/// A load the user placed in the model; mechanical zones (part 318) keep the loads that stand
	/// on them.
	/// </summary>
	public interface IUserLoad
	{
	}
}
