using System.Collections.Generic;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// Method signatures for NumberingSystemCollection.
	/// </summary>
	public interface INumberingSystemCollection
	{
		/// <summary>
		/// Gets a collection o selectedReferenceItems.
		/// </summary>
		/// <returns></returns>
		IEnumerable<SelectedReferenceItem> GetSelectedReferenceItems();
	}
}
