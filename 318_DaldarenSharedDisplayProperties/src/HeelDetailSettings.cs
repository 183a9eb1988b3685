/*
 * Holds the settings for a heel end detail of a roof truss. These settings cover the detail type,
 * web and vertical options, slider and wedge dimensions and materials, the leg method, a kicker
 * web, and box gutter and parapet sizes. It extends EndDetailSettingsBase and reports itself as a
 * heel condition, as custom when the type is Custom, and as leg-down when the type is LegDown.
 * Slider and wedge materials are created on first read, replaced with new instances when copied,
 * interned after deserialization, and rebuilt from a truss type's materials by
 * UpdateMemberMaterialSelections. Copy builds a new instance through the copy constructor.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.Truss.Objects;
using LormeNix.Foundation.Units;
using LormeNix.Toolbox.WinForm;
using LormeNix.EntityTypes;
using Daldaren.Serialization;
using Daldaren.Materials;
using Daldaren.SuiteHelpers;
using LormeNix.Truss.Definitions;
using LormeNix.EntityType;
using LormeNix.ModeledTruss.Details.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Serialization is handled by the base class. This class only adds a fallback for a missing
    /// offsetFrom entry and an interning pass after deserialization.
    /// </summary>
    [Serializable]
    public class HeelDetailSettings : EndDetailSettingsBase
    {
        private HeelDetailTypes _endDetailType;
        private bool _includeWeb = true;
        private bool _extendVertical = false;
        private NonEndVerticalHeelTypes _nonEndVerticalHeelType;
        private float _sliderLength;
        private float _offsetDistance;
        private float _reductionDistance;
        /// <summary>
        /// Defaults to BevelStart for new settings and to BevelEnd when deserialized data has no
        /// offsetFrom entry.
        /// </summary>
        private OffsetFromDetailTypes _offsetFrom;
        private bool _useFourSidedWedge;
        /// <summary>
        /// Stays null until SliderMaterial is first read. The getter then fills it with a
        /// WoodNonDesign selection for the root organization.
        /// </summary>
        private NonDesignMaterialSelection _sliderMaterial;
        private NonDesignMaterialSelection _wedgeMaterial;

        private LegMethod _legMethod;
        private bool addKickerWeb = false;
        private float kickerOffset = 0;
        /// <summary>
        /// Stored in radians: 45 * π / 180 ≈ 0.7854 for the default.
        /// </summary>
        private float kickerAngle = (float)(45.0 * System.Math.PI / 180.0);
        /// <summary>
        /// These defaults for box gutter and parapet sizes apply only to the default constructor;
        /// the copy constructor overwrites them from the source.
        /// </summary>
        private float _boxGutterWidth = 0.25f;
        private float _boxGutterDepth = 0.15f;
        private float _parapetHeight = 0.5f;
        private bool _runDiagonalWebThrough = true;
        private bool _placeBoxGutterFillerWeb = false;

        public HeelDetailTypes EndDetailType
        {
            get { return _endDetailType; }
            set { _endDetailType = value; }
        }

        public override bool IsCustomDetail
        {
            get { return EndDetailType == HeelDetailTypes.Custom; }
        }

        public bool ExtendVertical
        {
            get { return _extendVertical; }
            set { _extendVertical = value; }
        }

        public bool IncludeWeb
        {
            get { return _includeWeb; }
            set { _includeWeb = value; }
        }

        public NonEndVerticalHeelTypes NonEndVerticalHeelType
        {
            get { return _nonEndVerticalHeelType; }
            set { _nonEndVerticalHeelType = value; }
        }

        public float SliderLength
        {
            get { return _sliderLength; }
            set { _sliderLength = value; }
        }

        public float OffsetDistance
        {
            get { return _offsetDistance; }
            set { _offsetDistance = value; }
        }

        public float ReductionDistance
        {
            get { return _reductionDistance; }
            set { _reductionDistance = value; }
        }

        public OffsetFromDetailTypes OffsetFrom
        {
            get { return _offsetFrom; }
            set { _offsetFrom = value; }
        }

        public bool UseFourSidedWedge
        {
            get { return _useFourSidedWedge; }
            set { _useFourSidedWedge = value; }
        }

        public override bool IsLegDown
        {
            get
            {
                return EndDetailType == HeelDetailTypes.LegDown;
            }
        }

        /// <summary>
        /// The getter never returns null. A missing material is replaced by a default WoodNonDesign
        /// selection, and that selection is kept in the field.
        /// </summary>
        public NonDesignMaterialSelection SliderMaterial
        {
            get
            {
                if (_sliderMaterial is null)
                {
                    _sliderMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WoodNonDesign, Facilities.RootOrganization.Id);
                }
                return _sliderMaterial;
            }
            set
            {
                _sliderMaterial = value;
            }
        }

        public NonDesignMaterialSelection WedgeMaterial
        {
            get
            {
                if (_wedgeMaterial is null)
                {
                    _wedgeMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WoodNonDesign, Facilities.RootOrganization.Id);
                }
                return _wedgeMaterial;
            }
            set
            {
                _wedgeMaterial = value;
            }
        }

        public LegMethod LegMethod
        {
            get { return _legMethod; }
            set { _legMethod = value; }
        }

        public bool AddKickerWeb
        {
            get { return addKickerWeb; }
            set { addKickerWeb = value; }
        }

        public float KickerWebOffset
        {
            get { return kickerOffset; }
            set { kickerOffset = value; }
        }

        public float KickerWebAngle
        {
            get { return kickerAngle; }
            set { kickerAngle = value; }
        }

        public float BoxGutterWidth
        {
            get { return _boxGutterWidth; }
            set { _boxGutterWidth = value; }
        }

        public float BoxGutterDepth
        {
            get { return _boxGutterDepth; }
            set { _boxGutterDepth = value; }
        }

        public float ParapetHeight
        {
            get { return _parapetHeight; }
            set { _parapetHeight = value; }
        }

        public bool RunDiagonalWebThrough
        {
            get { return _runDiagonalWebThrough; }
            set { _runDiagonalWebThrough = value; }
        }

        public bool PlaceBoxGutterFillerWeb
        {
            get
            {
                return _placeBoxGutterFillerWeb;
            }
            set
            {
                _placeBoxGutterFillerWeb = value;
            }
        }

        /// <summary>
        /// Always Heel, whatever the detail type, so custom heel details are grouped under the heel
        /// condition.
        /// </summary>
        public override CustomDetailCondition DetailConditionType
        {
            get
            {
                return CustomDetailCondition.Heel;
            }
        }

        /// <summary>
        /// New settings measure their offset from BevelStart. Every other field keeps its declared
        /// default, or the type's default where none is declared.
        /// </summary>
        public HeelDetailSettings()
            : base()
        {
            _offsetFrom = OffsetFromDetailTypes.BevelStart;
        }
        /// <summary>
        /// Copies every setting from src. Materials get fresh NonDesignMaterialSelection instances
        /// built from the source's materials rather than the same references.
        /// </summary>
        public HeelDetailSettings(HeelDetailSettings src)
            : base(src)
        {
            EndDetailType = src.EndDetailType;
            OffsetDistance = src.OffsetDistance;
            OffsetFrom = src.OffsetFrom;
            ExtendVertical = src.ExtendVertical;
            IncludeWeb = src.IncludeWeb;
            NonEndVerticalHeelType = src.NonEndVerticalHeelType;
            SliderLength = src.SliderLength;
            ReductionDistance = src.ReductionDistance;
            // Reading src.SliderMaterial goes through its lazy getter. A source with no slider
            // material therefore gets a default one created on it before it is copied here.
            SliderMaterial = src.SliderMaterial is null ? null : NonDesignMaterialSelection.NewInstance(src.SliderMaterial);
            WedgeMaterial = src.WedgeMaterial is null ? null : NonDesignMaterialSelection.NewInstance(src.WedgeMaterial);
            LegMethod = src.LegMethod;
            UseFourSidedWedge = src.UseFourSidedWedge;
            // The kicker fields are written directly. This has the same effect as their setters,
            // which only assign.
            addKickerWeb = src.AddKickerWeb;
            kickerOffset = src.KickerWebOffset;
            kickerAngle = src.KickerWebAngle;

            BoxGutterDepth = src.BoxGutterDepth;
            BoxGutterWidth = src.BoxGutterWidth;
            ParapetHeight = src.ParapetHeight;
            RunDiagonalWebThrough = src.RunDiagonalWebThrough;
            PlaceBoxGutterFillerWeb = src.PlaceBoxGutterFillerWeb;
        }

        // Serialization
        private HeelDetailSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Streams written without an offsetFrom entry get BevelEnd. This differs from the
            // BevelStart that the default constructor sets.
            if (!info.Contains("offsetFrom"))
            {
                OffsetFrom = OffsetFromDetailTypes.BevelEnd;
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        // Called after deserialization
        public override void OnDeserialization(System.Object sender)
        {
            // The base finishes its own deserialization first. Each material is then read through
            // its getter, which supplies a default if the stream left it null, and replaced with
            // the result of Intern.
            base.OnDeserialization(sender);

            // Ensure all material assignments are interned
            SliderMaterial = NonDesignMaterialSelection.Intern(SliderMaterial);
            WedgeMaterial = NonDesignMaterialSelection.Intern(WedgeMaterial);
        }

        /// <summary>
        /// Rebuilds both materials from the truss type's selections. useLeftEndMaterials picks
        /// HeelSlider and HeelWedge; otherwise ExtendingHeelSlider and ExtendingHeelWedge are used.
        /// For example, false reads the ExtendingHeelSlider selection for the slider.
        /// </summary>
        public override void UpdateMemberMaterialSelections(TrussTypeMaterialProperties materials, bool useLeftEndMaterials, Guid facilityId)
        {
            base.UpdateMemberMaterialSelections(materials, useLeftEndMaterials, facilityId);

            var member = useLeftEndMaterials ? EntityTypeMember.HeelSlider : EntityTypeMember.ExtendingHeelSlider;
            var selection = materials.GetSelectedMaterialForMemberType(member);
            // A blank selection is first made for the member's application category and the given
            // facility. The consider list, inventory material and flat flag from the chosen
            // selection are then applied to it in a second NewInstance.
            var item = NonDesignMaterialSelection.NewInstance(selection.ApplicationCategory, facilityId);
            SliderMaterial = NonDesignMaterialSelection.NewInstance(item, selection.SelectedInventoryConsiderList, selection.SelectedInventoryMaterial, selection.SelectedMaterialIsFlat);

            member = useLeftEndMaterials ? EntityTypeMember.HeelWedge : EntityTypeMember.ExtendingHeelWedge;
            selection = materials.GetSelectedMaterialForMemberType(member);
            item = NonDesignMaterialSelection.NewInstance(selection.ApplicationCategory, facilityId);
            WedgeMaterial = NonDesignMaterialSelection.NewInstance(item, selection.SelectedInventoryConsiderList, selection.SelectedInventoryMaterial, selection.SelectedMaterialIsFlat);
        }

        /// <summary>
        /// Left and extending slider members both map to the one SliderMaterial, and both wedge
        /// members map to WedgeMaterial. Any other member is answered by the base class.
        /// </summary>
        public override NonDesignMaterialSelection SelectedMemberMaterial(EntityTypeMember member)
        {
            switch (member)
            {
                case EntityTypeMember.HeelSlider:
                case EntityTypeMember.ExtendingHeelSlider:
                    return SliderMaterial;
                case EntityTypeMember.HeelWedge:
                case EntityTypeMember.ExtendingHeelWedge:
                    return WedgeMaterial;
            }

            return base.SelectedMemberMaterial(member);
        }

        public override IRoofTrussDetailProperty Copy()
        {
            return new HeelDetailSettings(this);
        }
    }
}
