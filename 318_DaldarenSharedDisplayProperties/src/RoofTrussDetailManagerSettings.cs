using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The settings of the roof truss details: how the details' grids name their rows.
	/// </summary>
	public partial class RoofTrussDetailManagerSettings
	{
		/// <summary>
		/// A row's name, followed by as many spaces as its category's sort hint, so that rows of
		/// the same name in different detail categories stay apart in the grid and read the same.
		/// </summary>
		public static string PadDisplayName(Strings.ID id, int categorySortHint)
		{
			return Strings.Text(id) + new string(' ', System.Math.Max(0, categorySortHint));
		}
	}
}
