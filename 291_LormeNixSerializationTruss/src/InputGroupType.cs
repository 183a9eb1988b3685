namespace LormeNix.Serialization.Truss
{
    public enum InputGroupType
    {
        /// <summary>
        /// Each input kind is one bit, so kinds can be combined; NormalInput 0 means no bit is set.
        /// </summary>
        NormalInput = 0x0,
        WebInput = 0x1,
        TempLine = 0x2,
        DetailInput = 0x4,
        DetailModified = 0x8,
        LetInInput = 0x10,
        /// <summary>
        /// One bit each: OutlookerInput 0x20 and LocalWallInput 0x40.
        /// </summary>
        OutlookerInput = 0x20,//Local wall
        LocalWallInput = 0x40,//Local wall heel
        WallInput = 0x80,
        InteriorTrussLetInInput = 0x100,
        BeamPocketInput = 0x200,
        LeftDetailInput = 0x400,
        RightDetailInput = 0x800,
        ScabFrameMember = 0x1000,//Scab
        HingeFlatTopChord = 0x2000,//LCP files support the value
        HipOverframing = 0x4000,//Hip Overframing
        DroppedOuterChord = 0x8000,//Dropped Outer Chord
    }
}
