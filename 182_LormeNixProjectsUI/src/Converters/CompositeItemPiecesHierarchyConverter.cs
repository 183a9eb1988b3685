using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// Converter for the treeview in the AddMaterialToJob dialog.  The Dictionary contains the hierarchy of
	/// selected pieces already applied to the project, while the Piece is any pieces that can possibly be applied.
	/// 
	/// The tooltip in the TreeViewItem for a piece will bind to this converter to keep it loolding fresh.  Unsetting the ToolTip_Opened
	/// so that it will update.
	/// </summary>
    public class CompositeItemPiecesHierarchyConverter : IMultiValueConverter
	{
		/// <summary>
		/// Returns the hierarchy text for a piece, matched by Id; a missing list or piece gives an
		/// empty string.
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var itemsProjectTreeHierarchy = values[0] as List<KeyValuePair<Piece, string>>;
			var piece = values[1] as Piece;

			if(piece == null || itemsProjectTreeHierarchy == null)
			{
				return string.Empty;
			}
			// FirstOrDefault on a struct never gives null, so a miss yields a default pair whose
			// Value is null, not an empty string.
			KeyValuePair<Piece, string>? keyVal = itemsProjectTreeHierarchy.FirstOrDefault(kvp => kvp.Key.Id == piece.Id);
			return keyVal.Value.Value ?? string.Empty;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
    }
}
