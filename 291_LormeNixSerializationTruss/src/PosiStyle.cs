namespace LormeNix.Serialization.Truss
{
    public enum PosiStyle
    {
        /// <summary>
        /// Zero is the default, meaning no PosiStrut.
        /// </summary>
        NO_POSI = 0,
        //ready to use PosiV (the most economical / efficient PosiStrut type). For trusses.
        FULL_POSI = 1,
        //For trusses with 1 or 2-ply members
        NEAR_POSI = 2,
        //For trusses with 6 1/4" bottom chords only.
        FAR_POSI = 3,
        //ready to use LinitekV - metal connectors for LSL I-Joists. For trusses.
        ISMETAL = 4
    }
}
