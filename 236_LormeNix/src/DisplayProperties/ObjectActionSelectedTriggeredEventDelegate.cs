using System.ComponentModel;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the prototype for handling events driven by a particular property item being selected.
	/// </summary>
	public delegate void NotifyObjectActionSelectedTriggeredEvent(ObjectAction action, IDisplayProperties context, IDisplayPropertiesTree container, PropertyDescriptor selectedProperty);
}
