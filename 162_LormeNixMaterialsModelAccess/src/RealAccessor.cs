/*
 * Reads a float property from a material by calling a delegate supplied at construction, pairing
 * it with its RealPropertyType through the base class. The delegate type and constructor are
 * internal to this assembly.
 */
using LormeNix.Materials.Model;


namespace LormeNix.Materials.ModelAccess
{
	public class RealAccessor : PropertyAccessor
	{
		internal delegate float ValueDelegate(MaterialHandle material);
		private readonly RealAccessor.ValueDelegate _valueDelegate;


		internal RealAccessor(RealPropertyType propertyType, RealAccessor.ValueDelegate valueDelegate) : base(propertyType)
		{
			_valueDelegate = valueDelegate;
		}

		public float GetValue(MaterialHandle material)
		{
			return _valueDelegate(material);
		}
	}
}
