/*
 * A category holding only a name given at construction, which always reports itself as a manual
 * entry.
 */
namespace LormeNix.Management.Common.UI.DisplayModels
{
	public class DisplayManualEntryCategory : DisplayCategory
	{
		private readonly string _name;
		public override string Name { get { return _name; } }

		public override bool IsManualEntry { get { return true; } }

		public DisplayManualEntryCategory(string name)
		{
			_name = name;
		}
	}
}
