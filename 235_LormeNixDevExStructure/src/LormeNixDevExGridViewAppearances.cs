/*
 * Wraps a grid view's appearance settings and hands each one out as a library appearance object.
 */
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExGridViewAppearances
	{
		private GridViewAppearances _wrappedGridViewAppearances;
		public LormeNixDevExGridViewAppearances(GridViewAppearances appearances)
		{
			_wrappedGridViewAppearances = appearances;
		}
		/// <summary>
		/// Every property read builds a new wrapper around the DevExpress appearance, so two reads
		/// of the same property return distinct wrapper instances.
		/// </summary>
		public LormeNixDevExAppearanceObject SelectedRow => new LormeNixDevExAppearanceObject(_wrappedGridViewAppearances.SelectedRow);
		public LormeNixDevExAppearanceObject VertLine => new LormeNixDevExAppearanceObject(_wrappedGridViewAppearances.VertLine);
		public LormeNixDevExAppearanceObject HorzLine => new LormeNixDevExAppearanceObject(_wrappedGridViewAppearances.HorzLine);
		public LormeNixDevExAppearanceObject FixedLine => new LormeNixDevExAppearanceObject(_wrappedGridViewAppearances.FixedLine);
		public LormeNixDevExAppearanceObject EvenRow => new LormeNixDevExAppearanceObject(_wrappedGridViewAppearances.EvenRow);
		public LormeNixDevExAppearanceObject HeaderPanel => new LormeNixDevExAppearanceObject(_wrappedGridViewAppearances.HeaderPanel);
		/// <summary>
		/// ViewCaption is reached through a cast to ColumnViewAppearances. The cast changes only
		/// which type's member is looked up; the wrapped object stays the same.
		/// </summary>
		public LormeNixDevExAppearanceObject ViewCaption => new LormeNixDevExAppearanceObject(((ColumnViewAppearances)_wrappedGridViewAppearances).ViewCaption);
	}
}
