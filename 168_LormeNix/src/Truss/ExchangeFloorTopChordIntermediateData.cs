/*
 * Takes a serializable snapshot of an IFloorTopChordIntermediateData: the constructor copies each
 * source value once into private fields, and the properties expose them read-only. The block
 * material is handled differently from the plain values. Its object reference is kept out of
 * serialization, and only its Guid is written. The getter rebuilds the reference from that Guid
 * when needed, for example after deserialization has left the reference null.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss.Details;
using LormeNix.Utilities;

namespace LormeNix.Truss
{
	[Serializable]
	public class ExchangeFloorTopChordIntermediateData : IFloorTopChordIntermediateData
	{
		private bool _addAdditionalTopChord;
		private int _additionalTopChordPly;
		private float _bearingGap;
		/// <summary>
		/// The material object is not written when the instance is serialized; _blockMaterialID
		/// carries it instead.
		/// </summary>
		[NonSerialized]
		private IMaterial _blockMaterial;
		/// <summary>
		/// Guid.Empty means no block material, and the getter then skips the lookup and returns
		/// null.
		/// </summary>
		private Guid _blockMaterialID = Guid.Empty;
		private bool _continuousBottomChord;
		private bool _cutInField;
		private bool _includeBlock;
		private bool _specifyBlockMaterial;
		private int _verticalsLeftOfSupport;
		private int _verticalsRightOfSupport;

		public ExchangeFloorTopChordIntermediateData(IFloorTopChordIntermediateData from)
		{
			_addAdditionalTopChord = from.AddAdditionalTopChord;
			_additionalTopChordPly = from.AdditionalTopChordPly;
			_bearingGap = from.BearingGap;
			// Goes through the private setter rather than the field so that _blockMaterialID is
			// captured together with the reference.
			BlockMaterial = from.BlockMaterial;
			_continuousBottomChord = from.ContinuousBottomChord;
			_cutInField = from.CutInField;
			_includeBlock = from.IncludeBlock;
			_verticalsLeftOfSupport = from.VerticalsLeftOfSupport;
			_verticalsRightOfSupport = from.VerticalsRightOfSupport;
			_specifyBlockMaterial = from.SpecifyBlockMaterial;
		}

		public bool AddAdditionalTopChord => _addAdditionalTopChord;

		public int AdditionalTopChordPly => _additionalTopChordPly;

		public float BearingGap => _bearingGap;

		public IMaterial BlockMaterial
		{
			get
			{
				// A lookup happens only when the reference is missing but an id is present. If the
				// lookup returns null, the condition stays true, so the lookup is tried again on
				// each later get.
				if (_blockMaterial == null && _blockMaterialID != Guid.Empty)
				{
					_blockMaterial = MaterialDeserializeUtils.GetSerializedMaterial(_blockMaterial, _blockMaterialID);
				}

				return _blockMaterial;
			}
			// Keeps the reference and its id in step: a null material also resets the id to
			// Guid.Empty, so a later get does not resolve a stale material.
			private set
			{
				_blockMaterial = value;
				if (value != null)
				{
					_blockMaterialID = value.Id;
				}
				else
				{
					_blockMaterialID = Guid.Empty;
				}
			}
		}

		public bool ContinuousBottomChord => _continuousBottomChord;

		public bool CutInField => _cutInField;

		public bool IncludeBlock => _includeBlock;

		public int VerticalsLeftOfSupport => _verticalsLeftOfSupport;

		public int VerticalsRightOfSupport => _verticalsRightOfSupport;

		public bool SpecifyBlockMaterial => _specifyBlockMaterial;
	}
}
