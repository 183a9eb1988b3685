namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// This interface typically used by parent/host/containers that have a set of standard values
	/// as a list of strings
	/// </summary>
	public interface IHaveStandardValuesAsStrings
	{
		/// <summary>
		/// Gets the Standard values as a list of strings
		/// </summary>
		StringPicker StandardValues
		{
			// Read-only; the picker holds the set of standard string values.
			get;
		}
	}
}
