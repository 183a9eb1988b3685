using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>A stud tie: its material, how it is attached, where on the stud it sits and the
    /// way it is twisted.</summary>
    [Serializable]
    public sealed class StudTieProperties
    {
        /// <summary>Where on the member the tie sits.</summary>
        public enum ZLocationReference
        {
            Top,
            Lintel,
            BottomOfStud,
        }

        public enum TwistDirection
        {
            Center,
            FromLeft,
            FromRight
        }

        public NonDesignMaterialSelection StudTieMaterialSelector { get; set; }

        public Attachment Attachment { get; set; }

        public ZLocationReference ElevationLocation { get; set; }

        public TwistDirection TwistType { get; set; }
    }

    /// <summary>
    /// The stud ties placed on a member: at its top, at its bottom and at a lintel, each with its
    /// material (chosen automatically from the plate it meets, or none) and attachment.
    /// </summary>
    [Serializable]
    public class StudTieInputProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public override void InitializeDefaultValues()
        {
        }

        public StudTieInputProperties()
        {
        }

        public StudTieInputProperties(StudTieInputProperties source)
        {
            if (source == null)
                return;
            TopStudTieMaterialSelector = source.TopStudTieMaterialSelector;
            TopStudTieMaterialAuto = source.TopStudTieMaterialAuto;
            TopStudTieMaterialNone = source.TopStudTieMaterialNone;
            TopAttachment = source.TopAttachment;
            BottomStudTieMaterialSelector = source.BottomStudTieMaterialSelector;
            BottomStudTieMaterialAuto = source.BottomStudTieMaterialAuto;
            BottomStudTieMaterialNone = source.BottomStudTieMaterialNone;
            BottomAttachment = source.BottomAttachment;
            LintelStudTieMaterialSelector = source.LintelStudTieMaterialSelector;
            LintelStudTieMaterialAuto = source.LintelStudTieMaterialAuto;
            LintelStudTieMaterialNone = source.LintelStudTieMaterialNone;
            LintelAttachment = source.LintelAttachment;
            GenerateStudTiesWhenLintelIsUp = source.GenerateStudTiesWhenLintelIsUp;
        }

        public NonDesignMaterialSelection TopStudTieMaterialSelector { get; set; }

        /// <summary>True when the top tie's material is chosen to fit the plate it meets.</summary>
        public bool TopStudTieMaterialAuto { get; set; }

        /// <summary>True when no top tie is placed.</summary>
        public bool TopStudTieMaterialNone { get; set; }

        public Attachment TopAttachment { get; set; }

        public NonDesignMaterialSelection BottomStudTieMaterialSelector { get; set; }

        public bool BottomStudTieMaterialAuto { get; set; }

        public bool BottomStudTieMaterialNone { get; set; }

        public Attachment BottomAttachment { get; set; }

        public NonDesignMaterialSelection LintelStudTieMaterialSelector { get; set; }

        public bool LintelStudTieMaterialAuto { get; set; }

        public bool LintelStudTieMaterialNone { get; set; }

        public Attachment LintelAttachment { get; set; }

        /// <summary>True when a header gets ties to the studs when it is a lintel set up.</summary>
        public bool GenerateStudTiesWhenLintelIsUp { get; set; }
    }

    /// <summary>The stud ties a wood wall places by itself: the ties and which members get them.</summary>
    [Serializable]
    public sealed class StudTieAutomaticPlacementProperties : StudTieInputProperties
    {
        public enum Location
        {
            None,
            BestLocation,
            EveryJack,
            EveryOtherSpace,
            EveryThirdSpace,
            SpacingAlongWall,
        }

        public Location PlacementLocation { get; set; }

        /// <summary>The spacing of the ties along the wall (SpacingAlongWall).</summary>
        public float Spacing { get; set; }

        /// <summary>How far a tie may be moved from its spacing to reach a stud.</summary>
        public float SpacingTolerance { get; set; }

        public bool IncludeTopJackStuds { get; set; }

        public bool PlaceOnKingStuds { get; set; }

        public bool PlaceOnTrimmers { get; set; }

        public bool PlaceOnBeamPockets { get; set; }
    }

    /// <summary>The view of the stud ties placed on a member.</summary>
    [Serializable]
    public class DisplayStudTieInputProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayStudTieInputProperties(StudTieInputProperties properties)
        {
            Properties = properties;
        }

        [System.ComponentModel.Browsable(false)]
        public StudTieInputProperties Properties { get; }

        /// <summary>Where the stud ties' category stands among the categories of the grid they are shown in (a strip brace's).</summary>
        [System.ComponentModel.Browsable(false)]
        public int CategorySortHint { get; set; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
