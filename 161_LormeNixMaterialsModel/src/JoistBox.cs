/*
 * Holds a joist box material: the catalogue data goes to SystemMaterial, and manufacturer, height,
 * length, series and width are kept as readonly values with plain getters, reporting
 * MaterialType.JoistBox.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class JoistBox : SystemMaterial
	{
		/// <summary>
		/// Height and length come before series and width after it, so the string argument
		/// separates the floats in the positional order.
		/// </summary>
		public JoistBox(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete
			, Guid manufacturerId, float height, float length, string series, float width
			)
			: base(key, name, description, alias, applicationGroup, isObsolete)
		{
			_manufacturerId = manufacturerId;
			_height = height;
			_length = length;
			_series = series;
			_width = width;
		}
		public override MaterialType MaterialType { get { return MaterialType.JoistBox; } }

		public Guid ManufacturerId { get { return _manufacturerId; } }

		public float Height { get { return _height; } }

		public float Length { get { return _length; } }

		public string Series { get { return _series; }	}

		public float Width { get { return _width; } }

		private readonly Guid _manufacturerId;
		private readonly float _height;
		private readonly float _length;
		private readonly string _series;
		private readonly float _width;
	}
}
