/*
 * Parsed metadata of a user-defined sheet, adding grade, depth, length and an integer product type
 * to the shared name, width, weight and max length.
 */
using System;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	internal class UserDefinedSheetMetadata : UserDefinedMaterialMetadata
	{
		private string _grade;
		private float _depth;
		private float _length;
		private int _productType;

		public string Grade
		{
			get { return _grade; }
			set { _grade = value; }
		}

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

		public int ProductType
		{
			get { return _productType; }
			set { _productType = value; }
		}
	}
}
