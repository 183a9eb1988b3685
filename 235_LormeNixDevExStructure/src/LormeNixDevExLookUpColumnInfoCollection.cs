/*
 * Builds lookup column lists from library types. A column definition object creates the DevExpress
 * column info, and the collection wrapper adds it to a new or an existing DevExpress collection.
 */
using DevExpress.XtraEditors.Controls;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExLookUpColumnInfoCollection
	{
		private LookUpColumnInfoCollection _wrappedInfoCollection;

		public LormeNixDevExLookUpColumnInfoCollection()
		{
			_wrappedInfoCollection = new LookUpColumnInfoCollection();
		}

		public LormeNixDevExLookUpColumnInfoCollection(LookUpColumnInfoCollection collection)
		{
			_wrappedInfoCollection = collection;
		}

		public int Add(LormeNixDevExpressLookUpColumnInfo column)
		{
			return _wrappedInfoCollection.Add(column.ColumnInfo);
		}

		/// <summary>
		/// The position indexes the wrapped collection directly, so it must be a valid position
		/// there. The library sort order is converted to the DevExpress enum through an extension
		/// method.
		/// </summary>
		public void SetSortOrderByPosition(int position, LormeNixDevExColumnSortOrder order)
		{
			_wrappedInfoCollection[position].SortOrder = order.ConvertFromLormeNix();
		}
	}

  /// <summary>
  /// Holds a lookup column definition until it is added to a
  /// LormeNixDevExLookUpColumnInfoCollection.
  /// </summary>
  public class LormeNixDevExpressLookUpColumnInfo
  {
    /// <summary>
    /// Holds the DevExpress column info made by either constructor. The parameterless form leaves
    /// field name, caption and width at their DevExpress defaults.
    /// </summary>
    private LookUpColumnInfo _columnInfo;
    internal LookUpColumnInfo ColumnInfo => _columnInfo;

	 public LormeNixDevExpressLookUpColumnInfo()
    {
      _columnInfo = new LookUpColumnInfo();
    }
    public LormeNixDevExpressLookUpColumnInfo(string fieldName, string caption, int width)
    {
      _columnInfo = new LookUpColumnInfo(fieldName, caption, width);
    }
  }
}
