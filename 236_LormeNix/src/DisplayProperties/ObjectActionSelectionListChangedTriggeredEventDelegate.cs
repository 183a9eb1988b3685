/*
 * Notifies that a selection list changed, passing the action that triggered it.
 */
namespace LormeNix.DisplayProperties
{
	public delegate void NotifyObjectActionSelectionListChangedTriggeredEvent(ObjectAction action, PropertyGridComplexListStyle gridStyle, object associatedObject);
}
