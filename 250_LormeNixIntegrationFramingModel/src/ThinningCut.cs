/*
 * An immutable pair of the side a member is thinned on and the amount of thinning, set once in the
 * constructor and read through getter-only properties.
 */
using System;
using LormeNix.FabricatedItems;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public class ThinningCut : IThinningCut
  {
    private ThinningSide _thinningSide;
    private float _thinningAmount;

    public ThinningCut(ThinningSide thinningSide, float thinningAmount)
    {
      _thinningSide = thinningSide;
      _thinningAmount = thinningAmount;
    }

    public ThinningSide ThinningSide
    {
      get { return _thinningSide; }
    }

    public float ThinningAmount
    {
      get { return _thinningAmount; }
    }
  }
}
