namespace LormeNix.Reporting.ViewModel.MemberImage
{
    /// <summary>
    /// Defines special features that certain member shapes provide and which member images
    /// may need to take in consideration in some way (i.e. member shape visibility).
    /// </summary>
    public enum MemberShapeFeature
    {
        /// <summary>Does not specify any particular member shape feature.</summary>
        None = 0,

        /// <summary>Indicates that the shape includes a bird's mouth cut.</summary>
        BirdsMouth = 1,

        /// <summary>Indicates the shape includes a notch cut.</summary>
        Notch = 2,

        /// <summary>Indicates that the shape includes a front bevel cut.</summary>
        SingleFrontBevel = 3,

        /// <summary>Indicates that the shape includes a back bevel cut.</summary>
        SingleBackBevel = 4,

        /// <summary>Indicates that the shape includes a symmetrical double bevel cut.</summary>
        SymmetricDoubleBevel = 5,

        /// <summary>Indicates that the shape includes an asymmetrical double bevel cut.</summary>
        AsymmetricDoubleBevel = 6,

        /// <summary>Indicates the shape includes a complex set of bevel cuts.</summary>
        ComplexBevels = 7,

        /// <summary>Indicates that the shape includes a taper cut.</summary>
        TaperCut = 8,

        /// <summary>Indicates that the shape includes a long bevel cut on its front face.</summary>
        LongBevelFrontFace = 9,

        /// <summary>Indicates that the shape includes a long bevel cut on its back face.</summary>
        LongBevelBackFace = 10,
    }
}
