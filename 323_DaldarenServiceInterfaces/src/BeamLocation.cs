namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Where a beam stands in the framing (once nested in the beam's properties; 328's
    /// substitutions move it here).
    /// </summary>
    public enum BeamLocation
    {
        Lateral,
        Medial
    }
}
