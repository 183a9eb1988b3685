namespace Daldaren.Entity 
{
	/// <summary>
	/// Factory class used to create instances of IEntities without knowing the exact production 
	/// entity that is being used.
	/// </summary>
	public class CADInterfaceFactory
	{
		/// <summary>
		/// Method to create a new instance of a CADInterface.
		/// </summary>
		static public ICADInterface NewInstance()
		{
			// The concrete type is internal, so callers outside this assembly can only obtain one
			// through this method.
			return new CADInterfaceEntity();
		}
	}
}
