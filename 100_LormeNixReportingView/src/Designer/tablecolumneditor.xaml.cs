/*
 * Code-behind for a table column editor that, on each measure pass, sets its OffsetTop to the
 * negative of its own measured height.
 */
using System.ComponentModel;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.DesignerModel.Services.Messages;
using System.Windows;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for TableColumnEditor.xaml
	/// </summary>
	public partial class TableColumnEditor : VisualItemControl
	{
		public TableColumnEditor()
		{
			InitializeComponent();
		}
		protected override Size MeasureOverride(Size constraint)
		{
			Size measureResult = base.MeasureOverride(constraint);
			// Example: a measured height of 24 gives OffsetTop = -24.
			double newOffsetTop = -measureResult.Height;
			// The value is written only when it changes, so repeated measures with the same height
			// leave OffsetTop untouched.
			if (newOffsetTop != OffsetTop)
			{
				OffsetTop = newOffsetTop;
			}
			return measureResult;
		}
	}
}
