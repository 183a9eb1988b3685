/*
 * Read-only settings for a truss end that bears on the bottom chord. They cover the ribbon notch
 * count and depths, short and full end vertical counts and material, and the setback and gap. They
 * also give how many verticals cut each chord and the truss extension. Ribbon depth and short end
 * vertical count come both as a list and as a single value.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss.Details
{
  public interface IDetailTrussBottomChordEndData : ITrussDetailData
  {
    int NumberRibbonNotches { get; }
    IList<float> TopRibbonDepths { get; }
    float TopRibbonDepth { get; }
    float BottomRibbonDepth { get; }
    IList<int> ShortEndVerticalCounts { get; }
    int ShortEndVerticals { get; }
    IMaterial ShortEndVerticalsMaterial { get; }
    int EndVerticals { get; }
    float EndVerticalSetback { get; }
    float EndVerticalsGap { get; }
    int CutTopChordByVerticals { get; }
    int CutBottomChordByVerticals { get; }
    float TrussExtension { get; }

    bool HasTopRibbon { get; }
    bool HasBottomRibbon { get; }
    bool HasRibbon { get; }

    bool HasEndVerticalOffsets { get; }
  }

}
