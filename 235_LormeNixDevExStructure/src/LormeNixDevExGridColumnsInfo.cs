/*
 * Enumerates the grid's column header layout infos, yielding each as a
 * LormeNixDevExGridColumnInfoArgs.
 */
using System.Collections;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExGridColumnsInfo : IEnumerable
	{
		private GridColumnsInfo _wrappedGridColumnsInfo;

		internal GridColumnsInfo WrappedGridColumnsInfo
		{
			get { return _wrappedGridColumnsInfo; }
		}

		public LormeNixDevExGridColumnsInfo(GridColumnsInfo info)
		{
			_wrappedGridColumnsInfo = info;
		}

		public IEnumerator GetEnumerator()
		{
			foreach (var col in _wrappedGridColumnsInfo)
			{
				// A fresh wrapper is created per item on every pass, so wrappers are not reused
				// between enumerations.
				yield return new LormeNixDevExGridColumnInfoArgs(col);
			}
		}
    }
}
