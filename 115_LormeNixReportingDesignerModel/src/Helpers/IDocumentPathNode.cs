/*
 * Declares a named node in a parent chain, with string-keyed properties and a lookup of its root
 * design item.
 */
namespace LormeNix.Reporting.DesignerModel.Helpers
{
	public interface IDocumentPathNode
	{
		string DocumentNodeName { get; }
		IDocumentPathNode PathNodeParent { get; }
		
		object GetNamedProperty( string name );
		void SetNamedProperty( string name, object value );
		BaseDesignItem GetDocumentPathRoot();
	}
}
