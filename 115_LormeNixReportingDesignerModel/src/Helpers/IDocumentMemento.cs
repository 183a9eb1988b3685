/*
 * Declares saving a document part to a string memento and restoring from it.
 */
namespace LormeNix.Reporting.DesignerModel.Helpers
{
	public interface IDocumentMemento
	{
		string BuildMemento( object context );
		void RestoreFromMemento( string memento, DocumentUpdateResult result );
	}
}
