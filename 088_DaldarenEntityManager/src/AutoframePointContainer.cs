/*
 * Ties one template point, built from rule-linked references, to the rules that linked it and to
 * the job points found to match it.
 */
using Daldaren.Autoframe;
using System.Collections.Generic;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager
{
  internal class AutoframePointContainer
  {
    private PointContainer autoframePoint;
    private List<CommonRule> rules = new List<CommonRule>();
    private List<AutoframeJobPoint> autoframeJobPoints = new List<AutoframeJobPoint>();

    public List<CommonRule> Rules
    {
      get => rules;
      set => rules = value;
    }

    public PointContainer AutoframePoint
    {
      get => autoframePoint;
      set => autoframePoint = value;
    }

    public List<AutoframeJobPoint> AutoframeJobPoints
    {
      get => autoframeJobPoints;
      // The setter copies the given elements into the existing list instead of replacing it, and
      // null just empties it.
      set
      {
        autoframeJobPoints.Clear();
        if (value == null)
          return;
        foreach (AutoframeJobPoint autoframeJobPoint in value)
          autoframeJobPoints.Add(autoframeJobPoint);
      }
    }

    public AutoframePointContainer() => autoframeJobPoints.Clear();

    /// <summary>
    /// The rules list is adopted by reference, so it stays shared with the group it came from.
    /// </summary>
    public AutoframePointContainer(List<CommonRule> theRules) => rules = theRules;

    /// <summary>
    /// The copy shares the rules list and gets its own list holding the same job point objects; the
    /// template point is left unset.
    /// </summary>
    public AutoframePointContainer(AutoframePointContainer toCopy)
    {
      rules = toCopy.Rules;
      AutoframeJobPoints = toCopy.AutoframeJobPoints;
    }
  }
}
