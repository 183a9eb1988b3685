namespace LormeNix.ConnectionDesign.Objects
{
  /// <summary>
  /// None is zero; the members after it number upward from one implicitly.
  /// </summary>
  public enum ElementType
  {
    None = 0,
    BottomChord,
    TopChord,
    EndVertical,
    Web,
    VerticalWeb,
    Wedge,
    Slider,
    Ledger,
    TopPlate,
    Stud,
    BottomPlate,
    Header,
    Block,
    Nog,
    Wall,
    etHgrcontrol,
    etPost,
    etScissor,
    WOP,
    // Read by part 108 (connection design of a truss's hangers).
    Chord,
    CrossWeb,
    SetWeb,
    VertDiagWeb,
    VertHorzWeb,
  };
}
