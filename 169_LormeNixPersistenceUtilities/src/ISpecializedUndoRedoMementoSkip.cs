namespace LormeNix.Persistence.Utilities
{
	/// <summary>
	/// Marks a type that the specialized undo/redo snapshot (ISpecializedUndoRedoMemento) skips.
	/// </summary>
	public interface ISpecializedUndoRedoMementoSkip
	{
	}
}
