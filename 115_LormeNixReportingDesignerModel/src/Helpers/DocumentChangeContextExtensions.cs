namespace LormeNix.Reporting.DesignerModel.Helpers
{
    /// <summary>
    /// A memento change source given under its declared type (a context types descriptor, a list of
    /// cells or value lists): recorded where the object is a memento, as the casting callers do.
    /// </summary>
    public static class DocumentChangeContextExtensions
    {
        public static void AddMementoChangeSource(this IDocumentChangeContext context, IDocumentPathNode parent, object memento)
        {
            context.AddMementoChangeSource(parent, memento as IDocumentMemento);
        }
    }
}
