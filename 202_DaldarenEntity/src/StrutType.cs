// How a truss end is strutted, which no part declares: written from the roof truss (this part),
// which marks and clears its ends' struts.
namespace Daldaren.Entity
{
    /// <summary>
    /// A truss end's strut: none, placed by hand, placed automatically, or kept off even where the
    /// automatic placing would add one.
    /// </summary>
    public enum StrutType
    {
        NO_STRUT,
        MANUAL_STRUT,
        AUTOMATIC_STRUT,
        FORCE_NO_STRUT
    }
}
