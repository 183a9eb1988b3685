namespace Daldaren.LocalizedStrings
{
	public partial class Strings
	{
		/// <summary>
		/// The text of another table's key (part 313 reads the building code strings through this
		/// class).
		/// </summary>
		public static string Text(System.Enum id)
		{
			return LormeNix.Infrastructure.Resources.Strings.Strings.Text(id);
		}
	}
}
