using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Describes the visual appearance of the action.
	/// </summary>
	/// <remarks>
	/// This enumeration is additive; multiple values may be OR'd to provide multiple
	/// appearances for the same action.
	/// </remarks>
	[Flags]
	public enum ActionType
	{
		/// <summary>
		/// Indicates that the action should be displayed in the input form command
		/// menu as a bar button.
		/// </summary>
		Button = 1 << 0,
		/// <summary>
		/// Indicates that the action should be displayed in the input form command
		/// menu as a context menu entry for an object.
		/// </summary>
		ContextMenu = 1 << 1,
		/// <summary>
		/// Indicates that the action should be displayed in the input form command
		/// menu as a menu entry.
		/// </summary>
		StandardMenu = 1 << 2,
		/// <summary>
		/// Appearances that the library actions of the building code and loading settings
		/// (part 225) ask for; the grid gives them no look of their own.
		/// </summary>
		BeginText = 1 << 3,
		Model = 1 << 4,
		Edit = 1 << 5,
		/// <summary>
		/// The second action of an edited list (part 020's shopping cart dialog: add the cart
		/// to the scheme library beside editing it); no look of its own.
		/// </summary>
		Action2 = 1 << 20,
		/// <summary>
		/// An action applied to all the settings a dialog shows at once (part 020's custom
		/// button that applies the job's settings as program settings); no look of its own.
		/// </summary>
		SelectAll = 1 << 21,
		/// <summary>
		/// Asked for by the model fixture template actions (part 312); no look of its own.
		/// </summary>
		View = 1 << 14,
		/// <summary>
		/// Indicates that the action should be accessible from a dialog accept button.
		/// </summary>
		DialogAccept = 1 << 6,
		/// <summary>
		/// Indicates that the action should be accessible from a dialog close button.
		/// </summary>
		DialogDecline = 1 << 7,
		/// <summary>
		/// Indicates that the action executes a special command.
		/// </summary>
		/// <remarks>
		/// IDisplayProperties implementing classes must supply an implementation for the
		/// OnActionTriggered function.
		/// </remarks>
		ExecuteCommand = 1 << 10,
		/// <summary>
		/// Indicates that the action will display a selection dialog when executed.
		/// </summary>
		/// <remarks>
		/// IDisplayProperties implementing classes must supply an implementation for the
		/// OnActionTriggered function.
		/// </remarks>
		SelectionList = 1 << 11,
		Grouping = 1 << 12,
		DrawingSet = 1 << 13,
	}
}
