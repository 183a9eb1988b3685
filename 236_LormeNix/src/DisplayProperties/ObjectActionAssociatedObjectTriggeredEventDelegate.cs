namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the prototype for handling events driven by association events.
	/// </summary>
	public delegate void NotifyObjectActionAssociatedObjectTriggeredEvent(ObjectAction action, IDisplayProperties context, IDisplayPropertiesTree container, object associatedObject);
}
