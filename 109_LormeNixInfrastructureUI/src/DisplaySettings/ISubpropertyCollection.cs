/*
 * Typed display settings and type descriptor that also extracts its subcomponent from a given
 * component.
 */
using System.ComponentModel;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	internal interface ISubpropertyCollection<T> : IDisplaySettings<T>, IDisplaySettings, ICustomTypeDescriptor
	{
		#region Methods

		T GetSubcomponent(object component);

		#endregion
	}
}
