namespace Daldaren.Entity
{
  /// <summary>
  /// Interconnection of Cantilever Reinforcement engine and Accessory / joint and other object
  /// </summary>
  public interface ICantileverReinforcement
  {
    /// <summary>
    /// Gets or sets the cantilever type.
    /// </summary>
    Daldaren.Engineering.CantileverReinforcementType CantileverType
    {
      // The type comes from Daldaren.Engineering, so implementers must reference that namespace
      // even though the interface sits in Daldaren.Entity.
      get;
      set;
    }
  }
}
