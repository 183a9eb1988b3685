using System;
using LormeNix.Geometry;

namespace LormeNix.DesignData
{
  /// <summary>
  /// Possible intersection points between two joint members.
  /// </summary>
  [Serializable]
  public class ComPnt : ICloneable
  {
    private JntMem _pjmem1;	// jntmemPtr for the first member
    private JntMem _pjmem2;	// jntmemPtr for the second member
    /// <summary>
    /// Initialize makes this 2 elements long. nComPts tells how many of those slots are in use.
    /// </summary>
    private Point2D[] _fptComPnts;           // an array of the possible intersection points
    private int _nComPts;			// the number of possible intersections

    // Constructors
    public ComPnt()
    {
        this.Initialize();
    }

    public JntMem pjmem1
    {
      get { return _pjmem1; }
      set { _pjmem1 = value; }
    }

    public JntMem pjmem2
    {
      get { return _pjmem2; }
      set { _pjmem2 = value; }
    }

    public Point2D[] fptComPnts
    {
      get { return _fptComPnts; }
      set { _fptComPnts = value; }
    }

    public int nComPts
    {
      get { return _nComPts; }
      set { _nComPts = value; }
    }

    /// <summary>
    /// Initialize the class.
    /// </summary>
    public virtual void Initialize()
    {
        // Both joint member links start out null and the point count starts at zero.
        this.pjmem1 = null;
        this.pjmem2 = null;
		this.fptComPnts = new Point2D[2];
        this.nComPts = 0;
    }

    /// <summary>
    /// Make a copy of a ComPnt object.
    /// </summary>
    /// <param name="from">Object to be copied.</param>
    public virtual void Copy(ComPnt from)
    {
        // A null or self source is a no-op.
        if (null == from || ReferenceEquals(this, from))
        {
            return;
        }

        // Copy primitive members
        this.pjmem1 = from.pjmem1;
        // Joint member links are copied by reference, so both objects refer to the same members.
        this.pjmem2 = from.pjmem2;
        this.nComPts = from.nComPts;

        // Copy contained objects
		for (int i = 0; i < from.fptComPnts.Length; i++)
		{
			// Writes into this object's existing array, so the target needs at least as many slots
			// as the source or an IndexOutOfRangeException is thrown.
			this.fptComPnts[i] = from.fptComPnts[i];
		}                
    } // end of Copy()

    /// <summary>
    /// Make a copy of a ComPnt object with its own array of intersection points.
    /// </summary>
    /// <returns>New ComPnt object that is a clone of this ComPnt object.</returns>
    public virtual object Clone()
    {
        // Member references stay shared with the original, but the point array is copied into a
        // new one.
        ComPnt comPnt = (ComPnt)this.MemberwiseClone();
        comPnt.fptComPnts = (Point2D[]) this.fptComPnts.Clone();
        return comPnt;
    } // end of Clone()
  }
}
