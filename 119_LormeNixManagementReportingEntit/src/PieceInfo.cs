namespace LormeNix.Management.Reporting.Entities
{
	/// <summary>
	/// This class represents a piece information for the Management Reporting module.  This class should not be used in UI components and other modules.
	/// </summary>
	public class PieceInfo
	{
		#region private fields

		/// <summary>
		/// PieceInfo holds only an id, a quantity and a sort order. All of them default to zero.
		/// </summary>
		private long _piecesId;
		private int _quantity;
		private int _sortOrder;
		
		#endregion
	
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PieceInfo" /> class.
		/// </summary>
		public PieceInfo()
		{ }

		#endregion

		#region public properties

		/// <summary>
		/// Gets or sets the piece Id.
		/// </summary>
		public long PiecesId
        {
			get { return _piecesId; }
			set { _piecesId = value; }
		}

        /// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        /// <summary>
        /// The sort order defaults to zero, so unsorted pieces share the same key.
        /// </summary>
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }
		#endregion
	}
}
