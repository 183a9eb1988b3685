namespace LormeNix.Foundation.Utilities.UI.Converters
{
	/// <summary>
	/// Base for converters between booleans and a pair of results; the results default to
	/// <c>true</c> and <c>false</c> and can be set in XAML.
	/// </summary>
	public abstract class BooleanConverterBase
	{
		public object TrueResult { get; set; } = true;

		public object FalseResult { get; set; } = false;
	}
}
