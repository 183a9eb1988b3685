/*
 * Parsed metadata of a user-defined strip, adding depth and grade to the shared name, width,
 * weight and max length.
 */
using System;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	internal class UserDefinedStripMetadata : UserDefinedMaterialMetadata
	{
		private float _depth;
		private string _grade;

		public float Depth
		{
			get { return _depth; }
			set { _depth = value; }
		}

		public string Grade
		{
			get { return _grade; }
			set { _grade = value; }
		}
	}
}
