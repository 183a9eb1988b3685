namespace Daldaren.Interfaces
{
	/// <summary>
	/// Describes which direction we are serializing.
	/// </summary>
	public enum SurrogateDirection
	{
		/// <summary>
		/// Passed to CheckSurrogateRequired so a surrogate can apply to only one direction.
		/// </summary>
		Serialization,
		Deserialization,
	}
}
