namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to User Defined Fastener Material
	/// </summary>
	public interface IUserDefinedFastenerMaterial : IUserDefinedMaterial
	{
		/// <summary>
		/// Diameter of the fastener
		/// </summary>
		float Diameter { get; set; }
		/// <summary>
		/// Length of the fastener
		/// </summary>
		float Length { get; set; }
	}
}
