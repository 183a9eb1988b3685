/*
 * Reads a string property from a material by calling a delegate supplied at construction, pairing
 * it with its StringPropertyType through the base class. The delegate type and constructor are
 * internal to this assembly.
 */
using LormeNix.Materials.Model;


namespace LormeNix.Materials.ModelAccess
{
	public class StringAccessor : PropertyAccessor
	{
		internal delegate string ValueDelegate(MaterialHandle material);
		private readonly StringAccessor.ValueDelegate _valueDelegate;


		internal StringAccessor(StringPropertyType propertyType, StringAccessor.ValueDelegate valueDelegate) : base(propertyType)
		{
			_valueDelegate = valueDelegate;
		}

		public string GetValue(MaterialHandle material)
		{
			return _valueDelegate(material);
		}
	}
}
