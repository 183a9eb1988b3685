/*
 * Parsed metadata of a user-defined rectangular material: grade, depth, nominal width and depth,
 * treatment, condition and size, on top of the shared name, width, weight and max length.
 */
using System;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	internal class UserDefinedRectangularMetadata : UserDefinedMaterialMetadata
	{
		private string _grade;
		private float _depth;
		private float _nominalWidth;
		private float _nominalDepth;
		private string _treatment;
		private string _condition;
		private string _size;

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

		public float NominalWidth
		{
			get { return _nominalWidth; }
			set { _nominalWidth = value; }
		}

		public float NominalDepth
		{
			get { return _nominalDepth; }
			set { _nominalDepth = value; }
		}

		public string Treatment
		{
			get { return _treatment; }
			set { _treatment = value; }
		}

		public string Condition
		{
			get { return _condition; }
			set { _condition = value; }
		}

		public string Size
		{
			get { return _size; }
			set { _size = value; }
		}

		public bool HasMissingTreatmentConditionOrSize
		{
			// True when any of the three strings is null, which is what GetPropertyValue<string>
			// leaves when the metadata lacks that attribute; an empty string still counts as
			// present.
			get { return _treatment == null || _condition == null || _size == null; }
		}
	}
}
