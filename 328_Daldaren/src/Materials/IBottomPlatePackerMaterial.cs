namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IBottomPlatePackerMaterial.
	/// </summary>
	public interface IBottomPlatePackerMaterial : IMaterial
	{
        /// <summary>
        /// Length of the packer inches.
        /// </summary>
        float Length { get; }
        /// <summary>
        /// Width of the packer inches.
        /// </summary>
        float Width { get; }
        /// <summary>
        /// Thickness of the packer in inches.
        /// </summary>
        float Thickness { get; }
	}
}
