using DevExpress.XtraTab;

namespace LormeNix.DevEx.Structure
{
	/// <summary>
	/// Header appearance wrapper over a tab page's appearance.
	/// </summary>
	public class LormeNixDevExPageAppearance
	{
		/// <summary>
		/// The wrapped page apperance.
		/// </summary>
		private PageAppearance _wrappedPageAppearance;
		internal PageAppearance WrappedPageApperance
		{
			get
			{
				return _wrappedPageAppearance;
			}
		}

		public LormeNixDevExPageAppearance(PageAppearance appearance)
		{
			_wrappedPageAppearance = appearance;
		}

		/// <summary>
		/// Gets the header.
		/// </summary>
		/// <value>The header.</value>
		public LormeNixDevExAppearanceObject Header
		{
			get
			{
				// A new wrapper is built on every read; settings made through it land on the
				// shared header appearance.
				return new LormeNixDevExAppearanceObject(_wrappedPageAppearance.Header);
			}
		}
	}
}
