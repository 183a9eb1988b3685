/*
 * Declares index-based access to the document nodes under a parent, for reading, replacing,
 * inserting, removing and locating nodes.
 */
namespace LormeNix.Reporting.DesignerModel.Helpers
{
	public interface IDocumentNodeCollection
	{
		IDocumentPathNode DocumentParent { get; }
		int NodeCount { get; }
		
		IDocumentPathNode GetDocumentNodeAt( int index );
		void SetDocumentNodeAt( int index, IDocumentPathNode node );
		int GetNodeIndex( IDocumentPathNode node );
		void InsertNodeAt( int index, IDocumentPathNode node );
		void RemoveNodeAt( int index );
	}
}
