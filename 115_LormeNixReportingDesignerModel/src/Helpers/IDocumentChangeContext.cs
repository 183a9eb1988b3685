/*
 * Declares a disposable context that collects change sources, such as nodes, mementos, properties
 * and collections, then processes them, with a settable merge timeout.
 */
using System;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
	public interface IDocumentChangeContext : IDisposable
	{
		TimeSpan MergeTimeout { get; set; }
		
		void AddChangeSource( IDocumentPathNode node );
		void AddMementoChangeSource( IDocumentPathNode parent, IDocumentMemento memento );
		/// <summary>
		/// This overload also passes a context object, the same kind of argument
		/// IDocumentMemento.BuildMemento takes.
		/// </summary>
		void AddMementoChangeSource( IDocumentPathNode parent, IDocumentMemento memento, object context );
		void AddPropertyChangeSource( ObservableItem node, string propertyName );
		void AddNamedCollectionChangeSource( IDocumentNamedCollection collection );
		void AddIndexedCollectionChangeSource( IDocumentNodeCollection collection );
		void ProcessChanges();
	}
}
