namespace Daldaren.Materials
{
	/// <summary>
	/// Public read-only interface for a generic Nail Plate
	/// </summary>
	public interface INailPlate : IMaterial
	{
		/// <summary>
		/// The generic type name of the Nail Plate
		/// </summary>
		string PlateType {get;}
	}
}
