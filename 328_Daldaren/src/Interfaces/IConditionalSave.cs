namespace Daldaren.Interfaces
{
	/// <summary>
	/// Indicates whether saving is currently allowed.
	/// </summary>
	public interface IConditionalSave
	{
		/// <summary>
		/// Settable, so callers can switch saving on or off at run time.
		/// </summary>
		bool CanSave
		{
			get; set;
		}
	}
}
