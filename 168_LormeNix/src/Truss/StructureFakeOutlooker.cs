/*
 * Holds a read-only set of outlooker settings behind IFakeOutlooker, copied from another
 * IFakeOutlooker or filled with defaults from a Truss. The material object is not serialized, only
 * its Guid; the getter looks it up again by that Guid when the reference is missing. Every other
 * property is a plain getter over a field set once in a constructor.
 */
using System;

using LormeNix.EntityTypes;
using static LormeNix.Foundation.Units.Constants;
using LormeNix.ModeledTruss;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Objects;
using LormeNix.Utilities;

namespace LormeNix.Truss
{
	[Serializable]
	public class StructureFakeOutlooker : IFakeOutlooker
	{
		public StructureFakeOutlooker(IFakeOutlooker outlooker)
		{
			// The scalar settings are read once here, so later changes to the source outlooker are
			// not reflected.
			_memberDepth = outlooker.MemberDepth;
			_notch = outlooker.Notch;
			_notchFrom = outlooker.NotchFrom;
			_offsetFromLeft = outlooker.OffsetFromLeft;
			_offsetFromRight = outlooker.OffsetFromRight;
			_orientation = outlooker.Orientation;
			_outlookerMethod = outlooker.OutlookerMethod;
			SecondaryTopChordMaterial = outlooker.SecondaryTopChordMaterial;
			_spacing = outlooker.Spacing;
		}

		public StructureFakeOutlooker(Truss truss)
		{
			// Defaults from a truss: 42-inch member depth, 24-inch offsets from each end and
			// 24-inch spacing, each stored as float after multiplying by Length.Inch.
			_memberDepth = (float)(Length.Inch * 42);
			_notch = true;
			_notchFrom = SpacingMethod.UserDefinedAverage;
			_offsetFromLeft = (float)(Length.Inch * 24);
			_offsetFromRight = (float)(Length.Inch * 24);
			_orientation = Orientation.Vertical;
			_outlookerMethod = OutlookerMethod.ByDefineDistances;
			// truss.Defaults and its default top-chord material must exist, since the material's
			// Id is read on the next line.
			SecondaryTopChordMaterial = truss.Defaults.MaterialOptions.GetDefaultMaterial(EntityTypeMember.TopChord);
			_secondaryTopChordMaterialID = SecondaryTopChordMaterial.Id;
			_spacing = (float)(24 * Length.Inch);
		}

		public float MemberDepth
		{
			get { return _memberDepth; }
		}

		public bool Notch
		{
			get { return _notch; }
		}

		public SpacingMethod NotchFrom
		{
			get { return _notchFrom; }
		}

		public float OffsetFromLeft
		{
			get { return _offsetFromLeft; }
		}

		public float OffsetFromRight
		{
			get { return _offsetFromRight; }
		}

		public Orientation Orientation
		{
			get { return _orientation; }
		}

		public OutlookerMethod OutlookerMethod
		{
			get { return _outlookerMethod; }
		}

        public IMaterial SecondaryTopChordMaterial
        {
            get
            {
                // An empty Guid means no material, so null is returned without a lookup; otherwise
                // a missing reference, as after deserialization, is fetched by Guid and cached.
                if (_secondaryTopChordMaterial == null && _secondaryTopChordMaterialID != System.Guid.Empty)
                {
                    _secondaryTopChordMaterial = MaterialDeserializeUtils.GetSerializedMaterial(_secondaryTopChordMaterial, _secondaryTopChordMaterialID, null);
                }

                return _secondaryTopChordMaterial;
            }
            private set
            {
                _secondaryTopChordMaterial = value;
                // Keeping the Guid in step with the reference lets the material come back after
                // serialization, because only the Guid field is written.
                if (value != null)
                {
                    _secondaryTopChordMaterialID = value.Id;
                }
                else
                {
                    _secondaryTopChordMaterialID = System.Guid.Empty;
                }
            }
        }

		public float Spacing
		{
			get { return _spacing; }
		}

		private float _memberDepth;
		private bool _notch;
        private SpacingMethod _notchFrom;
		private float _offsetFromLeft;
		private float _offsetFromRight;
		private Orientation _orientation;
		private OutlookerMethod _outlookerMethod;
        [NonSerialized]
        private IMaterial _secondaryTopChordMaterial;
        private Guid _secondaryTopChordMaterialID = System.Guid.Empty;
		private float _spacing;
	}
}
