using System;


namespace LormeNix.Analogs.Analysis
{
  /// <summary>
  /// NO_CHECK is -1, so REACTION_CHK is 0 and the default value of the enum is a reaction check,
  /// not "no check".
  /// </summary>
  [Serializable]
  public enum CheckTypeEnum
  {
                    // frame           ChkLdCond                            SupportRxns
    NO_CHECK = -1,  // NO_LOAD         None                                 False
    REACTION_CHK,   // NO_LOAD         None                                 True
    STRESS_CHK,     // CAC_LOAD | LL   LLCSI_000090 | TLSSI_000090          False
    DEFL_CHK,       // NO_LOAD         LLDEF_ | TLDEF_                      False
    STRESS_AND_DEFL_CHK, //hWOOD2716 the truss is being loaded with the CAC and Partial Wind case to test panel deflection.
    INSTALLATION_CHK,  // The load case DEADINSTALL is added so that the trusses are really loaded.
    // Read by the load cases and templates (part 278) under these names.
    ALLOW,
    LOAD_DURATION,
    // Part 168's names: where it means a value above, the same value; else a new one after them.
    CheckAll = 7,
  } // public enum CheckTypeEnum


} // namespace LormeNix.Analogs.Analysis
