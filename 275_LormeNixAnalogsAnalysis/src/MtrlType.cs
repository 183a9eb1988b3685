/*
 * Enumerates five serializable material kinds, valued 0 to 4 by declaration order.
 */
using System;


namespace LormeNix.Analogs.Analysis
{
  [Serializable]
  public enum MtrlType
  {
    MT_LMBR,
    MT_STEEL,
    MT_POSI,
    MT_FICTIVE,
    MT_INFINITE
  } // enum MtrlType
} // namespace LormeNix.Analogs.Analysis
