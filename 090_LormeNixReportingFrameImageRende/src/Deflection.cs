using System;
using System.Collections.Generic;

using LormeNix.Reporting.Utilities.GraphicsHelper;
using static LormeNix.Reporting.Utilities.MathHelper.Legacy;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
  /// <summary>
  /// A Deflection represents one or more lines to show an objects movement in the
  /// frame.
  /// </summary>
  internal class Deflection : ICloneable
  {
    #region Private Members

    private List<DeflectionEntry> _deflectionEntries;

    #endregion Private Members
    #region DeflectionEntry Class

    private class DeflectionEntry
    {
      private LineSegment2 _memberLine; // a copy of the member's position and size
      private int _memberLength; // length of member.

      public LineSegment2 MemberLine
      {
        get { return _memberLine; }
        set { _memberLine = value; }
      }

      public int MemberLength
      {
        get { return _memberLength; }
        set { _memberLength = value; }
      }
    } // class DeflectionEntry

    #endregion DeflectionEntry Class
    #region Constructors

    public Deflection()
    {
      _deflectionEntries = new List<DeflectionEntry>();
    }

    /// <summary>
    /// Each entry is copied, so Transform on a clone leaves the original's lines where they are.
    /// </summary>
    private Deflection(Deflection initialDeflection)
    {
      _deflectionEntries = new List<DeflectionEntry>(initialDeflection._deflectionEntries.Count);

      // Copy the points
      foreach (var deflectionPoint in initialDeflection._deflectionEntries)
      {
        _deflectionEntries.Add(new DeflectionEntry { MemberLine = deflectionPoint.MemberLine, MemberLength = deflectionPoint.MemberLength });
      }
    }

    #endregion Constructors
    #region Public Methods

    /// <summary>
    /// Selects a blue main pen for the deflection lines, then releases it to the null pen
    /// afterwards.
    /// </summary>
    public void Draw(OutputContext output, double m_fSetScale)
    {
      Colour deflectionColor = new Colour(0, 0, 0xFF);

      output.SelectPen(PenList.Main, deflectionColor);
      DrawDeflections(output, m_fSetScale);
      output.SelectStockObject(StockObject.NullPen);
    }

    public void DrawDeflections(OutputContext output, double dScale)
    {
      Vector2 currentPoint;
      int lineStep;

      // Draw the deflection for each member
      foreach (DeflectionEntry deflectEntry in _deflectionEntries)
      {
        // Get the start and end points
        currentPoint = deflectEntry.MemberLine.Start;
        output.MoveToWorldPosition(currentPoint);

        // Calculate the length of each step (at least 2 inches, break the line into no more than 10 pieces)
        lineStep = deflectEntry.MemberLength / 100;
        if (lineStep < 2)
          lineStep = 2;
        if (10 < lineStep)
          lineStep = 10;

        // stepLength is worked out here but the line below is still drawn in one piece.
        int stepLength = deflectEntry.MemberLength/lineStep;

        currentPoint = deflectEntry.MemberLine.End;
        output.DrawWorldLineTo(currentPoint);
      }
    } // DrawDeflections()


    public void Transform(TransformationMatrix2 transform)
    {
      foreach (DeflectionEntry deflectionEntry in _deflectionEntries)
      {
        // The entry's line is replaced by the transformed line; the entry object itself stays the
        // same.
        deflectionEntry.MemberLine = transform.Transform(deflectionEntry.MemberLine);
      }
    }

    public object Clone()
    {
      return new Deflection(this);
    }

    #endregion Public Methods
  } // class Deflection
}
