namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The group of an angle or strap; the values are those of the catalogue's AngleAndStrapGroupType.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    public enum AngleAndStrapGroupEnum
    {
        None,
        FramingAngle,
        Miscellaneous,
        CoiledStrapping,
        HeaderHanger,
        TwistStrap,
        MasonryStrap,
        ConnectorStrap,
        Strap,
        KneeBrace,
        LaterialJoistConnector,
        FramingPlate,
        PreBentStrap,
        PermanentWoodFoundationStrap,
        StudPlateTie,
        PlateTie,
        StudStrap,
        WallStrap,
    }
}
