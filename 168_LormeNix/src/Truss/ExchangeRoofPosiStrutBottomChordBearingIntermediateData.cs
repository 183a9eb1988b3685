/*
 * Takes a serializable copy of nine PosiStrut intermediate bearing values: the member orientation,
 * the two vertical counts, the strongback vertical options, the webbing style and the field-cut
 * settings. Each value is read once from the source in the constructor and returned unchanged.
 * InteriorDetailVerticalJustification is not read from the source, and it always returns the
 * enum's default value.
 */
using System;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
	[Serializable]
	public class ExchangeRoofPosiStrutBottomChordBearingIntermediateData : IRoofPosiStrutBottomChordBearingIntermediateData
	{
		/// <summary>
		/// NumberOfVerticals and _verticals are separate fields, each copied from its own source
		/// member.
		/// </summary>
		private int _numberOfVerticals;
		private MemberOrientationType _memberOrientation;
		private int _verticals;
		private bool _addStrongbackVertical;
		private StrongbackVerticalsHorizontalPlacement _strongbackVerticalHorizontalPlacement;
		private StrongbackVerticalsVerticalPlacement _strongbackVerticalVerticalPlacement;
		private VerticalDetailWebbingStyles _verticalDetailWebbingStyle;
		private bool _cutInField;
		private float _fieldCutGap;

		public ExchangeRoofPosiStrutBottomChordBearingIntermediateData(IRoofPosiStrutBottomChordBearingIntermediateData from)
		{
			// Assigns the orientation first, although it is declared second; each statement writes
			// only its own field.
			_memberOrientation = from.MemberOrientation;
			_numberOfVerticals = from.NumberOfVerticals;
			_verticals = from.Verticals;
			_addStrongbackVertical = from.AddStrongbackVertical;
			_strongbackVerticalHorizontalPlacement = from.StrongbackVerticalHorizontalPlacement;
			_strongbackVerticalVerticalPlacement = from.StrongbackVerticalVerticalPlacement;
			_verticalDetailWebbingStyle = from.VerticalDetailWebbingStyle;
			_cutInField = from.CutInField;
			_fieldCutGap = from.FieldCutGap;
		}

		public MemberOrientationType MemberOrientation => _memberOrientation;

		public int NumberOfVerticals => _numberOfVerticals;

		public int Verticals => _verticals;

		public bool AddStrongbackVertical => _addStrongbackVertical;

		public StrongbackVerticalsHorizontalPlacement StrongbackVerticalHorizontalPlacement => _strongbackVerticalHorizontalPlacement;

		public StrongbackVerticalsVerticalPlacement StrongbackVerticalVerticalPlacement => _strongbackVerticalVerticalPlacement;

		public VerticalDetailWebbingStyles VerticalDetailWebbingStyle => _verticalDetailWebbingStyle;

		public bool CutInField => _cutInField;

		public float FieldCutGap => _fieldCutGap;

		/// <summary>
		/// default(InteriorDetailVerticalJustification) is the enum value 0, whichever member that
		/// is, and it does not depend on the source.
		/// </summary>
		public InteriorDetailVerticalJustification InteriorDetailVerticalJustification => default(InteriorDetailVerticalJustification);
	}
}
