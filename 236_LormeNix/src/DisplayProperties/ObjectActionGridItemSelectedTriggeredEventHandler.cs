namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the prototype for handling events driven by a particular property item being selected.
	/// </summary>
	public delegate void ObjectActionGridItemSelectedTriggeredEventHandler(IDisplayProperties context, IDisplayPropertiesTree container, PropertyGridArgs selectedProperty);
}
