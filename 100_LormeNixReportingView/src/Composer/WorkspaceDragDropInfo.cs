// System
using System;
using System.Windows;

namespace LormeNix.Reporting.View.Composer {
	/// <summary>
	/// GlobalDrag: (youIndicateIsPressedOn) means dropping one item out to canvas somewhere
	/// LocalDragDelta: (youIndicateInsertedAfter) means dragging one item up and down in current canvas
	/// CollectionItemDrag: (youIndicateIsPressedOn) means dragging one item inside a database block
	/// </summary>
	public enum WorkspaceDragAction { GlobalDrag, LocalDragDelta, CollectionItemDrag };
	/// <summary>
	/// Carries what a drag-and-drop did: the action, the dragged item, the target context and the
	/// drop point.
	/// </summary>
	public class WorkspaceDragDropInfo {
		#region Data
		private WorkspaceDragAction _action;
		private object _droppedItem;
		private object _dropTargetContext;
		private object _insertAfter;
		private Point _dropTargetPosition;
		#endregion

		#region Constructors
		/// <summary>
		/// InsertAfter is not set here and stays null until the setter is called; only
		/// DropTargetPosition can be changed later.
		/// </summary>
		public WorkspaceDragDropInfo(WorkspaceDragAction action, object droppedItem, object targetContext, Point targetPosition)
		{
			_action = action;
			_droppedItem = droppedItem;
			_dropTargetContext = targetContext;
			_dropTargetPosition = targetPosition;
			return;
		}
		#endregion

		#region Properties
		public WorkspaceDragAction Action
		{
			get { return _action; }
		}

		public object DroppedItem
		{
			get { return _droppedItem; }
		}

		public object DropTargetContext
		{
			get { return _dropTargetContext; }
		}

		/// <summary>
		/// Null means no item to insert after; the enum notes tie it to LocalDragDelta.
		/// </summary>
		public object InsertAfter
		{
			get { return _insertAfter; }
			set { _insertAfter = value; }
		}

		public Point DropTargetPosition
		{
			get { return _dropTargetPosition; }
			set { _dropTargetPosition = value; }
		}
		#endregion
	}
}
