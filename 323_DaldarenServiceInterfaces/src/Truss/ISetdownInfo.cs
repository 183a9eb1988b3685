namespace Daldaren.ServiceInterfaces.Truss
{
	/// <summary>
	/// A truss's setdown (part 318's SetdownInfo); its chord, distances and method are read
	/// through that class, whose enumerations it declares.
	/// </summary>
	public interface ISetdownInfo
	{
		/// <summary>
		/// Whether the chord is set down at all (part 202's roof truss asks its top chord plane).
		/// </summary>
		bool IsSetDown();
	}
}
