/*
 * Takes a serializable copy of ten roof key values: vertical and block counts, chord cut counts
 * for the top and bottom key, key height, height offset, gap, ribbon thickness and the ribbon
 * flag. Each value is read once from the source in the constructor and returned unchanged. The
 * properties keep the interface's underscored names, such as Verticals_TopKey, while the backing
 * fields drop the underscore.
 */
using System;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
	[Serializable]
	public class ExchangeRoofKeyData : IRoofKeyData
	{
		private int _verticalsTopKey;
		private int _verticalsBottomKey;
		private float _keyRibbonThickness;
		private float _keyHeight;
		private float _keyHeightOffset;
		private float _keyGap;
		private int _cutBottomChordByTopKey;
		private int _cutBottomChordByBottomKey;
		private bool _createKeyRibbon;
		private int _blocksBottomKey;

		/// <summary>
		/// Reads all ten source members. The assignments run in a different order from the field
		/// declarations, and each one writes only its own field.
		/// </summary>
		public ExchangeRoofKeyData(IRoofKeyData from)
		{
			_blocksBottomKey = from.Blocks_BottomKey;
			_createKeyRibbon = from.CreateKeyRibbon;
			_cutBottomChordByBottomKey = from.CutBottomChordBy_BottomKey;
			_cutBottomChordByTopKey = from.CutBottomChordBy_TopKey;
			_keyGap = from.KeyGap;
			_keyHeight = from.KeyHeight;
			_keyHeightOffset = from.KeyHeightOffset;
			_keyRibbonThickness = from.KeyRibbonThickness;
			_verticalsBottomKey = from.Verticals_BottomKey;
			_verticalsTopKey = from.Verticals_TopKey;
		}

		public int Blocks_BottomKey => _blocksBottomKey;

		public bool CreateKeyRibbon => _createKeyRibbon;

		public int CutBottomChordBy_BottomKey => _cutBottomChordByBottomKey;

		public int CutBottomChordBy_TopKey => _cutBottomChordByTopKey;

		public float KeyGap => _keyGap;

		public float KeyHeight => _keyHeight;

		public float KeyHeightOffset => _keyHeightOffset;

		public float KeyRibbonThickness => _keyRibbonThickness;

		public int Verticals_BottomKey => _verticalsBottomKey;

		public int Verticals_TopKey => _verticalsTopKey;
	}
}
