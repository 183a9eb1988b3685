namespace LormeNix.Serialization.Truss
{
    public enum MitreFace2
    {
       FRONT_FACE,              // front face of the truss
       BACK_FACE,                  // back face of the truss
       CENTRE_FACE,             // middle portion of the plate
       NO_FACE                  // for no mitering
    }
}
