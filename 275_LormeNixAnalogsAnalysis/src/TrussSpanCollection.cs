/*
 * A list of truss spans with lookups by chord type, where a span matches a type if any of its
 * chords has that type. First and last top- or bottom-chord spans are found by scanning in list
 * order, and null is returned when no span matches.
 */
using System;

using LormeNix.Defaults;

namespace LormeNix.Analogs.Analysis
{
  [Serializable]
  public class TrussSpanCollection : ExtendedList<TrussSpan>
  {
    public TrussSpanCollection()
    {
    }
    public void Initialize()
    {
      Clear();
    }

    public TrussSpan GetFirstTCSpan()
    {
      // An index of 0 asks for the first matching span in list order.
      return getNthSpanOfType(0, ChordType.CT_TOP_CHORD);
    }
    public TrussSpan GetFirstBCSpan()
    {
      return getNthSpanOfType(0, ChordType.CT_BOT_CHORD);
    }
    public TrussSpan GetLastTCSpan()
    {
      return GetLastSpanOfType(ChordType.CT_TOP_CHORD);
    }
    public TrussSpan GetLastBCSpan()
    {
      return GetLastSpanOfType(ChordType.CT_BOT_CHORD);
    }
    public TrussSpan GetLastSpanOfType(ChordType chordType)
    {
      // Each match overwrites the previous one, so the last wins: with matches at indexes 1 and 3,
      // span 3 is returned.
      TrussSpan LastSpanWithMatch = null;
      for (int span = 0; span < base.Count; span++)
      {
        if (isNthSpanOfType(span, chordType))
        {
          LastSpanWithMatch = base[span];
        }
      }
      return LastSpanWithMatch;
    }

    public void SetNthChordFailFlag(bool bSet, int iNth, ChordType iType, bool bDeflnFlag)
    {
      int matchCount = -1;
      for (int iSpan = 0; iSpan < this.Count; iSpan++)
      {
        if (isNthSpanOfType(iSpan, iType))
        {
          matchCount++;
        }
        if (matchCount == iNth)
        {
          break;
        }
      }
    }

    #region Private methods
    
    /// <summary>
    /// Counts every span that matches; gives 0 for an empty list or when nothing matches.
    /// </summary>
    private int getNoOfSpansOfType(ChordType iType)
    {
      int iNumSpans = 0;
      for (int span = 0; span < this.Count; span++)
      {
        if (isNthSpanOfType(span, iType))
        {
          iNumSpans++;
        }
      }
      return iNumSpans;
    }

    private TrussSpan getNthSpanOfType(int iNum, ChordType iType)
    {
      // The count starts at -1, so the first match makes it 0. Example with chord types [top,
      // bottom, top] and iNum 1 for top: index 0 gives 0, index 1 keeps 0, index 2 gives 1, and
      // span 2 is returned.
      int matchCount = -1;
      for (int spanIdx = 0; spanIdx < Count; spanIdx++)
      {
        TrussSpan iSpan = this[spanIdx];
        if (iSpan.IsSpanOfType(iType))
        {
          matchCount++;
        }
        if (matchCount == iNum)
        {
          return iSpan;
        }
      }
      return null;
    }

    /// <summary>
    /// iSpan must be a valid index into the list.
    /// </summary>
    private bool isNthSpanOfType(int iSpan, ChordType iType)
    {
      return this[iSpan].IsSpanOfType(iType);
    }
    #endregion

  }
}
