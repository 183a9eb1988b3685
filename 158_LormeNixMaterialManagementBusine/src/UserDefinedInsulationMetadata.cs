/*
 * Parsed metadata of user-defined insulation, adding depth and length to the shared name, width,
 * weight and max length.
 */
using System;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	internal class UserDefinedInsulationMetadata : UserDefinedMaterialMetadata
	{
		private float _depth;
		private float _length;

		public float Depth
		{
			get { return _depth; }
			set { _depth = value; }
		}

		public float Length
		{
			get { return _length; }
			set { _length = value; }
		}
	}
}
