/*
 * Exposes a grid row-cell style event through wrapper types. Each read of Column or Appearance
 * builds a fresh wrapper around the object the underlying event holds, while RowHandle passes
 * straight through.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExRowCellStyleEventArgs
	{
		private RowCellStyleEventArgs _wrappedRowStyleEventArgs;

		public LormeNixDevExRowCellStyleEventArgs(RowCellStyleEventArgs args)
		{
			_wrappedRowStyleEventArgs = args;
		}

		public int RowHandle => _wrappedRowStyleEventArgs.RowHandle;
		public LormeNixDevExGridColumn Column => _wrappedRowStyleEventArgs.Column.ToLormeNix();
		public LormeNixDevExAppearanceObject Appearance => new LormeNixDevExAppearanceObject(_wrappedRowStyleEventArgs.Appearance);
	}
}
