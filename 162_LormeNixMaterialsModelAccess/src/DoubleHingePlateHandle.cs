/*
 * Extends PlateHandle for a DoubleHingePlate by adding an editable PerpOffset and Pieces. Both are
 * seeded from the plate given to the constructor, and Pieces is kept as an array copy.
 */
namespace LormeNix.Materials.ModelAccess
{
	using System.Collections.Generic;
	using System.Linq;

	using Model;

	/// <summary>
	/// Encapsulates a DoubleHingePlate.
	/// </summary>
	public sealed class DoubleHingePlateHandle : PlateHandle, ModelAccess.Interface.IHingePlate
	{
		/// <inheritdoc />
		public float PerpOffset
		{
			get
			{
				return _perpOffset;
			}
			set
			{
				if (value == _perpOffset)
				{
					return;
				}
				_perpOffset = value;
				OnPropertyChanged("PerpOffset");
			}
		}
		private float _perpOffset;

		/// <inheritdoc />
		public IEnumerable<PlatePiece> Pieces
		{
			get
			{
				return _pieces;
			}
			set
			{
				// This is a reference comparison, so only the array returned by the getter returns
				// early. Any other sequence is copied with ToArray and notified, and a null value
				// makes ToArray throw.
				if (value == _pieces)
				{
					return;
				}
				_pieces = value.ToArray();
				OnPropertyChanged("Pieces");
			}
		}
		private PlatePiece[] _pieces;

		internal DoubleHingePlateHandle(DoubleHingePlate doubleHingePlate, Model.ITypedMaterialProvider<Plate> materialProvider) : base(doubleHingePlate, materialProvider)
		{
			_perpOffset = doubleHingePlate.PerpOffset;
			_pieces = doubleHingePlate.Pieces.ToArray();
		}
	}
}
