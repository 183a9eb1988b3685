/*
 * A list view sub-item with a float sort key, a flag choosing that key over the text when sorting,
 * and image display settings.
 */
using System.Windows.Forms;

namespace Daldaren.UI
{
	public class EntityListViewSubItem : ListViewItem.ListViewSubItem
	{
		private bool useSpecialSort;
		private float sortHint;
		private bool displayImage;
		/// <summary>
		/// -1 means no image; it stays so until an icon name is resolved.
		/// </summary>
		private int imageIndex = -1;

		public EntityListViewSubItem( string text, bool useSortHint, float sortHint )
		{
			Text = text;
			UseSortHint = useSortHint;
			SortHint = sortHint;
		}

		/// <summary>
		/// Copies text and sort settings only; DisplayImage and ImageIndex start at false and -1.
		/// </summary>
		public EntityListViewSubItem(EntityListViewSubItem subItem )
		{
			Text        = subItem.Text;
			UseSortHint = subItem.UseSortHint;
			SortHint    = subItem.SortHint;
		}

		public bool UseSortHint
		{
			get { return useSpecialSort; }
			set { useSpecialSort = value; }
		}

		public float SortHint
		{
			get { return sortHint; }
			set { sortHint = value; }
		}

		public bool DisplayImage
		{
			get { return displayImage; }
			set { displayImage = value; }
		}

		public int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; }
		}
	}
}
