using System;
using LormeNix.Defaults;

namespace LormeNix.Bearings
{
  /// <summary>
  /// Summary description for BearingCollection.
  /// </summary>
  [Serializable]
  public class BearingCollection : ExtendedList<AlmedexBearing>, IBearingCollection
  {
    #region Constructors

    #region Default

    public BearingCollection()
      : base()
    {
      // Handled in base.
    }

    #endregion Default
    #endregion Constructors

    #region IBearingCollection Interface Implimentations

    #region IBearingCollection

    /// <summary>
    /// Yields each stored bearing through the indexer so callers see the list as IBearing without
    /// copying it.
    /// </summary>
    System.Collections.Generic.IEnumerator<IBearing> System.Collections.Generic.IEnumerable<IBearing>.GetEnumerator()
    {
      for(int i=0; i<Count; i++)
        yield return this[i];
    }

    IBearing IBearingCollection.this[int index]
    {
      get{return this[index];}
    }

    /// <summary>
    /// Only AlmedexBearing instances can be stored, so any other IBearing returns false and leaves
    /// the list unchanged.
    /// </summary>
    bool IBearingCollection.Remove(IBearing bearing)
    {
      if(bearing is AlmedexBearing)
        return base.Remove((AlmedexBearing)bearing);

      return false;
    }

    #endregion IBearingCollection
    #endregion IBearingCollection Interface Implimentations
  }
}
