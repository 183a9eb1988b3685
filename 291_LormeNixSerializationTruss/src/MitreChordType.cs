namespace LormeNix.Serialization.Truss
{
    public enum MitreChordType
    {
       TOP_CHORD,                  // top chord
       BOTTOM_CHORD,            // bottom chord
       NO_CHORD // when both the plates are to be cut
    }
}
