using System.ComponentModel;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the prototype for handling events driven by a particular property item being selected.
	/// </summary>
	public delegate void ObjectActionSelectedTriggeredEventHandler(IDisplayProperties context, IDisplayPropertiesTree container, PropertyDescriptor selectedProperty);
}
