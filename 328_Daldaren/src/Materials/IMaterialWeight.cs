namespace Daldaren.Materials
{
	/// <summary>
	/// Used to specify that the material has weight that needs to be accumulated in calculations
	/// </summary>
	public interface IMaterialWeight
	{
		/// <summary>
		/// The weight value (in pounds) of the material
		/// </summary>
		float ProductWeight {get;}
	}
}
