namespace LormeNix.ConnectionDesign.Objects
{
  public enum ConnectedElementArrangement
  {
    /// <summary>
    /// None is zero, so an unset field reads as no arrangement.
    /// </summary>
    None = 0,
    SingleTopChord,
    SingleBottomChord,
    NormalHeel,
    Single,
    Double,
    Triple,
    // Read by part 108 (connection design of a truss's hangers).
    Continuous = Triple + 1,
  }
}
