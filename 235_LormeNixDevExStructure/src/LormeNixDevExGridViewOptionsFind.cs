/*
 * Wraps a grid view's find-panel options and passes each property through to the DevExpress
 * object. FindMode is the one value translated, through FindModeConverter, in both directions.
 */
using LormeNix.DevEx.Structure.Enums;
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExGridViewOptionsFind
	{
		private GridViewOptionsFind _gridViewOptionsFind;
		public LormeNixDevExGridViewOptionsFind(GridViewOptionsFind options)
		{
			_gridViewOptionsFind = options;
		}

		/// <summary>
		/// The string is stored and returned exactly as DevExpress holds it; nothing here parses
		/// it.
		/// </summary>
		public string FindFilterColumns
		{
			get => _gridViewOptionsFind.FindFilterColumns;
			set => _gridViewOptionsFind.FindFilterColumns = value;
		}
		public LormeNixDevExFindMode FindMode
		{
			get => FindModeConverter.ConvertFromDevExpress(_gridViewOptionsFind.FindMode);
			set => _gridViewOptionsFind.FindMode = FindModeConverter.ConvertFromLormeNix(value);
		}
		public bool ShowCloseButton
		{
			get => _gridViewOptionsFind.ShowCloseButton;
			set => _gridViewOptionsFind.ShowCloseButton = value;
		}
		public bool ShowFindButton
		{
			get => _gridViewOptionsFind.ShowFindButton;
			set => _gridViewOptionsFind.ShowFindButton = value;
		}
		/// <summary>
		/// The delay is passed through unchanged, so whatever units and range DevExpress applies
		/// also hold here.
		/// </summary>
		public int FindDelay
		{
			get => _gridViewOptionsFind.FindDelay;
			set => _gridViewOptionsFind.FindDelay = value;
		}
	}
}
