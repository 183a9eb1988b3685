namespace Daldaren.Entity
{
	public partial class MaterialListItem
	{
		/// <summary>
		/// The item's material as the reports show it (part 186): the material name itself, since
		/// the member assembly report merges items by comparing this name with material.
		/// </summary>
		public string DisplayName
		{
			get { return material; }
		}
	}
}
