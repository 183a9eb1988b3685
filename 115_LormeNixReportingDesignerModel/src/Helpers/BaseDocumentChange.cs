namespace LormeNix.Reporting.DesignerModel.Helpers
{
	#region Base class

	/// <summary>
	/// Base for one undoable change in a report document. Derived classes undo and redo it against
	/// a DesignReport and report the outcome through a DocumentUpdateResult.
	/// </summary>
	internal abstract class BaseDocumentChange
	{
		#region properties
		private bool _isLongDuration;
		#endregion

		#region properties
		public bool IsLongDuration
		{
			get { return _isLongDuration; }
			set { _isLongDuration = value; }
		}
		private string _sourcePath;
		/// <summary>
		/// Identify where this change is recorded. Usually the the value is
		/// the path of the change's originator. Which means that if
		/// SourcePath properties are unequal, we can reject merging.
		/// </summary>
		public string SourcePath
		{
			get { return _sourcePath; }
		}
		#endregion

		#region construction

		/// <summary>
		/// The location is kept as SourcePath and is also what ToString returns, so it may be null
		/// if the caller passes null.
		/// </summary>
		public BaseDocumentChange(string location)
		{
			_sourcePath = location;
		}

		#endregion

		#region methods
		/// <summary>
		/// Called by a derived class to undo the changes this instance represents.
		/// </summary>
		public abstract void Undo(Layout.DesignReport report, DocumentUpdateResult result);

        /// <summary>
        /// Called by a derived class to re-apply the changes this instance represents.
        /// </summary>
        public abstract void Redo(Layout.DesignReport report, DocumentUpdateResult result);

        /// <summary>
        /// Determine if this set of changes can be merged with another.
        /// </summary>
        public virtual bool CanMerge(BaseDocumentChange change)
        {
            // By default no change merges with another, so each one stays a separate undo step
            // until a derived class overrides this.
            return false;
        }

        /// <summary>
        /// Merge another set of changes with this set, normally by adding (deep clone) the change to a list.
        /// Derived class need to override this method if another of itself can be merged.
        /// </summary>
        public virtual void Merge(BaseDocumentChange change)
        {
        }

		#endregion

		#region Overrides

		public override string ToString()
		{
			return _sourcePath;
        }
        #endregion
    }
	#endregion
}
