/*
 * Base for integer material properties that carries an external-units number, passes it into each
 * new property definition, and wraps int values in an IntegerCell together with the converter's
 * result.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class IntegerPropertyType : MaterialPropertyType
	{
		public override MaterialPropertyType.TypeEnum Type { get { return MaterialPropertyType.TypeEnum.Int; } }

		private int _externalUnits;
		public int ExternalUnits
		{
			get { return _externalUnits; }
			protected set { _externalUnits = value; }
		}

		public override PropertyDefinitionHandle CreateNewPropertyDefinition()
		{
			return new PropertyDefinitionHandle(this.PropertyTypeID, _externalUnits);
		}

		public IntegerCell Convert(int value)
		{
			return new IntegerCell(value, DataHandle.IntegerConverter(value, this));
		}

		/// <summary>
		/// This factory is needed because the setter is protected: it builds a T with its
		/// parameterless constructor and sets ExternalUnits, which CreateNewPropertyDefinition then
		/// passes along.
		/// </summary>
		public static T Create<T>(int externalUnits) where T : IntegerPropertyType, new()
		{
			T newType = new T();
			newType.ExternalUnits = externalUnits;
			return newType;
		}
	}
}
