using System;

namespace LormeNix.Settings
{
  // Flags enum used to provide a mask of configurations.
  [Flags]
  public enum Configuration
  {
    /// <summary>
    /// No region: the empty mask, which matches no configuration.
    /// </summary>
    None = 0,
    /// <summary>
    /// Each region has its own bit so regions can be combined into a mask; 1 &lt;&lt; 10 gives
    /// 1024.
    /// </summary>
    USA = (1 << 0),
    Canada = (1 << 1),
    Mexico = (1 << 2),
    Australia = (1 << 5),
    NewZealand = (1 << 6),
    /// <summary>
    /// England is not included in NorthAmerica, AsiaPacific, LormeNix or All.
    /// </summary>
    England = (1 << 10),

  /// <summary>
  /// NorthAmerica is 1 | 2 | 4 = 7, and AsiaPacific is 32 | 64 = 96.
  /// </summary>
  NorthAmerica = (USA | Canada | Mexico),
    AsiaPacific = (Australia | NewZealand),
    LormeNix = NorthAmerica | AsiaPacific,
    /// <summary>
    /// All is equal to LormeNix, which is 103.
    /// </summary>
    All = LormeNix,
    Symphony = England,
    Germany = (1 << 11),
    CanadaBlue = (1 << 12),
    China = (1 << 13)
  }

    /// <summary>
    /// Enum to make it easier to track where the the job is coming from.  Made it flags style
    /// so it can be extended to support different variations.
    /// </summary>
    public enum JobApplicationStyle
  { //for the flags, but Undefined should ALWAYS actually call a true something, but make it easier to debug if we get no data
        /// <summary>
        /// Zero means no style was set; a real job always sets at least one bit.
        /// </summary>
        Undefined = 0, //This should never occur
        Modeling = 1,
        IntegratedTruss = 2,
        ComponentEditor = 4,
        /// <summary>
        /// Equals 3, meaning both the Modeling and IntegratedTruss bits are set.
        /// </summary>
        ModelingWithIntegration = Modeling | IntegratedTruss
    }
}
