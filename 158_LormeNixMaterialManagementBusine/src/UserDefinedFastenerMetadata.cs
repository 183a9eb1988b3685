/*
 * Parsed metadata of a user-defined fastener: diameter and length on top of the name, width,
 * weight and max length shared by the base.
 */
using System;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	internal class UserDefinedFastenerMetadata : UserDefinedMaterialMetadata
	{
		private float _diameter;
		private float _length;

		public float Diameter
		{
			get { return _diameter; }
			set { _diameter = value; }
		}

		public float Length
		{
			get { return _length; }
			set { _length = value; }
		}
	}
}
