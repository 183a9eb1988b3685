/*
 * Holds one splice record for a member: a location string, three status flags, an end index, three
 * end cut lines and two points. Each value can be read and written through a matching property.
 */
using System;

using LormeNix.Pieces;
using LormeNix.Geometry;

namespace LormeNix.Truss.CuttingVars {
  public class PreviousSplice {
    Member _mpMbr;
    string _szLocation;
    bool _removed;
    bool _checked;
    bool _failed;
    int _iEnd;
    MLine[] _endCuts;
    Point2D _fpSplEdge;
    Point2D _fpSplCntr;

    /// <summary>
    /// Every field is assigned through its property, so any property setter runs here too.
    /// </summary>
    public PreviousSplice(Member mpMbr, string szLocation, bool removed, bool chcked, bool failed, int iEnd, MLine endCut1,
      MLine endCut2, MLine endCut3, Point2D fpSplEdge, Point2D fpSplCntr) {
      MpMbr = mpMbr;
      SzLocation = szLocation;
      Removed = removed;
      Checked = chcked;
      Failed = failed;
      IEnd = iEnd;
      // The three cut arguments are packed into a new array in argument order, so endCut1 is at
      // index 0 and endCut3 at index 2.
      EndCuts = new MLine[] { endCut1, endCut2, endCut3 };
      FpSplEdge = fpSplEdge;
      FpSplCntr = fpSplCntr;
    }

    public Boolean Removed {
      set { _removed = value; }
      get { return _removed; }
    }
    public Boolean Failed {
      set { _failed = value; }
      get { return _failed; }
    }
    public int IEnd {
      set { _iEnd = value; }
      get { return _iEnd; }
    }
    public Member MpMbr {
      set { _mpMbr = value; }
      get { return _mpMbr; }
    }
    public String SzLocation {
      set { _szLocation = value; }
      get { return _szLocation; }
    }
    public Boolean Checked {
      set { _checked = value; }
      get { return _checked; }
    }
    public Point2D FpSplEdge {
      set { _fpSplEdge = value; }
      get { return _fpSplEdge; }
    }
    public Point2D FpSplCntr {
      set { _fpSplCntr = value; }
      get { return _fpSplCntr; }
    }

    /// <summary>
    /// The constructor always builds a three-element array, but this setter accepts an array of any
    /// length.
    /// </summary>
    public MLine [] EndCuts {
      set { _endCuts = value; }
      get { return _endCuts; }
    }

  }
}
