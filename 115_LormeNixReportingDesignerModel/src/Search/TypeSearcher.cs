/*
 * Collects design items of type T without using the find text; each closed type TypeSearcher<T>
 * has its own shared instance and its own result list.
 */
namespace LormeNix.Reporting.DesignerModel.Search
{
	public class TypeSearcher<T> : BaseSearcher
		where T : VisualDesignItem
	{
		#region Private Variables

		private static TypeSearcher<T> _instance;

		#endregion

		#region Constructors

		static TypeSearcher()
		{
			_instance = new TypeSearcher<T>();
		}
		private TypeSearcher()
		{

		}
		
		#endregion

		#region Public Properties

		/// <summary>
		/// Singleton instance
		/// </summary>
		public static TypeSearcher<T> Instance
		{
			get { return _instance; }
		}

		#endregion

		#region Public Overrides

		/// <summary>
		/// Only calls for the item itself (null name and value) count, so an item is added once per
		/// visit; "is T" also accepts types derived from T.
		/// </summary>
		public override void Search(VisualDesignItem item, string propertyName, object property)
		{
			// Only looking for items of exact type
			if (propertyName == null && property == null && item is T)
				AddResultWithContext(new SearchResult(item));
		}

		#endregion
	}
}
