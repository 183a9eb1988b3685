namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the prototype for handling events driven by a particular property item being selected.
	/// </summary>
	public delegate void NotifyObjectActionGridItemSelectedTriggeredEvent(ObjectAction action, IDisplayProperties context, IDisplayPropertiesTree container, PropertyGridArgs selectedProperty);
}
