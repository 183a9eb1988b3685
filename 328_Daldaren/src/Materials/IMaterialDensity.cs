namespace Daldaren.Materials
{
	/// <summary>
	/// Only really for Odd-size Materials
	/// </summary>
	public interface IMaterialDensity
	{
		/// <summary>
		/// The weight per volume unit* of the material
		/// *Current implementatio is pounds per cubic foot
		/// </summary>
		float Density {get;}
	}
}
