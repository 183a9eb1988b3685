/*
 * Lets a type supply and restore its own undo/redo memento state.
 */
namespace LormeNix.Persistence.Utilities
{
	public interface ISpecializedUndoRedoMemento
	{
		UndoRedoMemento GetData();

		void SetData(UndoRedoMemento memento);
	}
}
