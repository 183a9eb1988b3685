namespace Daldaren.Interfaces
{
	/// <summary>
	/// Describes the type of surrogate we are talking about.
	/// </summary>
	public enum SurrogateType
	{
		/// <summary>
		/// Passed to CheckSurrogateRequired to tell job content from other data.
		/// </summary>
		Job,
		Data,
	}
}
