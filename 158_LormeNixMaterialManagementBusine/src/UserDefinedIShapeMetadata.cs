/*
 * Parsed metadata of a user-defined I-shape: grade and treatment strings plus depth, web thickness
 * and flange depth, on top of the shared name, width, weight and max length. Strings stay null and
 * floats 0 when the metadata lacked the attribute.
 */
using System;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	internal class UserDefinedIShapeMetadata : UserDefinedMaterialMetadata
	{
		private string _grade;
		private float _depth;
		private float _webThickness;
		private string _treatment;
		private float _flangeDepth;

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

		public float WebThickness
		{
			get { return _webThickness; }
			set { _webThickness = value; }
		}

		public string Treatment
		{
			get { return _treatment; }
			set { _treatment = value; }
		}

		public float FlangeDepth
		{
			get { return _flangeDepth; }
			set { _flangeDepth = value; }
		}
    }
}
