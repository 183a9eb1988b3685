/*
 * Serializable bag of courtesy cut settings, an integer type plus float sizes and offsets, all
 * zero until set.
 */
namespace LormeNix.PlugIn.PanelObjects
{
	using System;

	/// <summary>
	/// Serializable lets serializers built on this attribute persist each auto-property's backing
	/// field.
	/// </summary>
	[Serializable]
	public class CourtesyCut
	{
		public int CourtesyCutType
		{
			get;
			set;
		}

		public float CourtesyCutDiameter
		{
			get;
			set;
		}

		public float CourtesycutLengthSize
		{
			get;
			set;
		}

		public float CourtesyCutOffset
		{
			get;
			set;
		}

		public float CourtesyCutWidthSize
		{
			get;
			set;
		}

		public float SafetyCutBottomOffsetPlate
		{
			get;
			set;
		}

		public CourtesyCut()
		{
		}
	}
}
