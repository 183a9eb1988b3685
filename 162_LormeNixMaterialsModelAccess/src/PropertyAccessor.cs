/*
 * Base for accessors that pair a material property type, fixed at construction, with a way to read
 * that property from a material.
 */
using LormeNix.Materials.Common;


namespace LormeNix.Materials.ModelAccess
{
	public abstract class PropertyAccessor
	{
		private MaterialPropertyType _propertyType;
		public MaterialPropertyType MaterialPropertyType { get { return _propertyType; } }

		public PropertyAccessor(MaterialPropertyType propertyType)
		{
			_propertyType = propertyType;
		}
	}
}
