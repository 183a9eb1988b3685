namespace LormeNix.Reporting.DesignerModel.Helpers
{
	/// <summary>
	/// Represents collections where there is a named reference for each child in the
	/// collection
	/// </summary>
	public interface IDocumentNamedCollection : IDocumentPathNode
	{
		/// <summary>
		/// Returns false when the child has no name in this collection.
		/// </summary>
		bool TryGetChildName( IDocumentPathNode child, out string name );
		void RemoveNamed( string idToRemove );
		/// <summary>
		/// The new node goes after the named child.
		/// </summary>
		void InsertNamed( string idToInsertAfter, IDocumentPathNode nodeToInsert );
	}
}
