/*
 * An ArrayList of point reference strings joined by rules, together with those rules; the copy
 * constructor shares the rules list and copies the strings.
 */
using Daldaren.Autoframe;
using System.Collections;
using System.Collections.Generic;

namespace Daldaren.EntityManager
{
  internal class AutoframePointNames : ArrayList
  {
    private List<CommonRule> rules = new List<CommonRule>();

    public List<CommonRule> Rules => rules;

    public AutoframePointNames()
    {
    }

    public AutoframePointNames(List<CommonRule> theRules)
    {
      rules = theRules;
    }

    public AutoframePointNames(AutoframePointNames pointNames)
    {
      rules = pointNames.rules;
      foreach (string pointName in pointNames)
        Add(pointName);
    }
  }
}
