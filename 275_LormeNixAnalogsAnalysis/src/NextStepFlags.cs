/*
 * Names eight serializable next-step choices, valued 0 to 7 by declaration order.
 */
using System;


namespace LormeNix.Analogs.Analysis
{
  [Serializable]
  public enum NextStepFlags
  {
    Continue,
    DoAgain,
    LovrD_Check,
    RecompStiffMat,
    RecutTruss,
    RecutAndDoublePosis,
    PrintErrNExit,
    Stackwebs,
  }
}
