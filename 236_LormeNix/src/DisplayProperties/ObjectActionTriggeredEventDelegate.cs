namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the prototype for handling events driven by the action executing on an object.
	/// </summary>
	public delegate void NotifyObjectActionTriggeredEvent(ObjectAction action, IDisplayProperties context, IDisplayPropertiesTree container);
}
