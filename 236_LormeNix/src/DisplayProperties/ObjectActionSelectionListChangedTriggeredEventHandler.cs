/*
 * Handles a selection list change; unlike the notification, no action is passed.
 */
namespace LormeNix.DisplayProperties
{
	public delegate void ObjectActionSelectionListChangedTriggeredEventHandler(PropertyGridComplexListStyle gridStyle, object associatedObject);
}
