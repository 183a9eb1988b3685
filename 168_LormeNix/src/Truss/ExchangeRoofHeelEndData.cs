/*
 * Extends the shared roof end-detail snapshot with heel-end values: the detail type, offsets,
 * flags, reduction and slider lengths, and the heel member material. As with block materials
 * elsewhere, the material reference is not serialized; only its Guid is stored, and the getter
 * resolves it again when needed. Five box-gutter and parapet values are readonly and marked
 * NonSerialized, and the constructor never assigns them, so they always return 0 or false.
 * NonEndVerticalHeelType is the only value with a public setter.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss.Details;
using LormeNix.Utilities;

namespace LormeNix.Truss
{
	[Serializable]
	public class ExchangeRoofHeelEndData : ExchangeRoofEndDetailData, IRoofHeelEndData
	{
		private float _sliderLength;
		private float _reductionDistance;
		private RoofNonEndVerticalHeelTypes _nonEndVerticalHeelType;
		private bool _includeWeb;
		/// <summary>
		/// Excluded from serialization; _heelMemberMatID carries the material across, and
		/// Guid.Empty stands for no material.
		/// </summary>
		[NonSerialized]
		private IMaterial _heelMemberMat;
		private Guid _heelMemberMatID = Guid.Empty;
		private bool _extendVertical;
		private float _endOffsetDistance;
		private OffsetFromBevel _offsetFrom;
		private RoofHeelEndDetailTypes _endDetailType;
		private bool _useFourSidedWedge;
		/// <summary>
		/// This field and the four below it are readonly and are not set in the constructor, so
		/// they keep their default values of 0.0f or false in every instance.
		/// </summary>
		[NonSerialized]
		private readonly float _boxGutterWidth;
		[NonSerialized]
		private readonly float _boxGutterDepth;
		[NonSerialized]
		private readonly float _parapetHeight;
		[NonSerialized]
		private readonly bool _runDiagonalWebThrough;
		[NonSerialized]
		private readonly bool _placeBoxGutterFillerWeb;

		public ExchangeRoofHeelEndData(IRoofHeelEndData from)
			: base(from)
		{
			_endDetailType = from.EndDetailType;
			_endOffsetDistance = from.EndOffsetDistance;
			_offsetFrom = from.OffsetFrom;
			_extendVertical = from.ExtendVertical;
			// Assigned through the private setter so that the Guid is recorded together with the
			// reference.
			HeelMemberMat = from.HeelMemberMat;
			_includeWeb = from.IncludeWeb;
			_nonEndVerticalHeelType = from.NonEndVerticalHeelType;
			_reductionDistance = from.ReductionDistance;
			_sliderLength = from.SliderLength;
			_useFourSidedWedge = from.UseFourSidedWedge;
		}

		public RoofHeelEndDetailTypes EndDetailType => _endDetailType;

		public float EndOffsetDistance => _endOffsetDistance;

		public OffsetFromBevel OffsetFrom => _offsetFrom;

		public bool ExtendVertical => _extendVertical;

		public IMaterial HeelMemberMat
		{
			get
			{
				// Resolves the material only when the reference is null and an id exists. A null
				// result leaves the condition true, so the next get tries the lookup again.
				if (_heelMemberMat == null && _heelMemberMatID != Guid.Empty)
				{
					_heelMemberMat = MaterialDeserializeUtils.GetSerializedMaterial(_heelMemberMat, _heelMemberMatID);
				}

				return _heelMemberMat;
			}
			// Setting null clears the id as well, so the getter does not bring back an earlier
			// material.
			private set
			{
				_heelMemberMat = value;
				if (value != null)
				{
					_heelMemberMatID = value.Id;
				}
				else
				{
					_heelMemberMatID = Guid.Empty;
				}
			}
		}

		public bool IncludeWeb => _includeWeb;

		public RoofNonEndVerticalHeelTypes NonEndVerticalHeelType
		{
			// The only publicly writable value on this class; changing it alters the copy and does
			// not touch the source it was built from.
			get => _nonEndVerticalHeelType;
			set => _nonEndVerticalHeelType = value;
		}

		public float ReductionDistance => _reductionDistance;

		public float SliderLength => _sliderLength;

		public bool UseFourSidedWedge => _useFourSidedWedge;

		public float BoxGutterWidth => _boxGutterWidth;

		public float BoxGutterDepth => _boxGutterDepth;

		public float ParapetHeight => _parapetHeight;

		public bool RunDiagonalWebThrough => _runDiagonalWebThrough;

		public bool PlaceBoxGutterFillerWeb => _placeBoxGutterFillerWeb;
	}
}
