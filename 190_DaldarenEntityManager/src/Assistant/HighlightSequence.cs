using System;
using System.Drawing;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Primitive=Daldaren.Shared.DrawingPrimitives.Primitive;

namespace Daldaren.EntityManager.Assistant
{
	/// <summary>
	/// Ordered outline of picked lines. The first line is primary; each later line is secondary.
	/// Once a line has neighbours on both sides it is trimmed to the segment between its two
	/// corners. The lines and the close flag are not serialized.
	/// </summary>
	[Serializable]
	public class HighlightSequence : Highlight
	{
		private class HighLine
		{
			public LineEq _lineEq;
			public HighlightID _highlightType;

			public HighLine(LineEq lineEq, HighlightID highlightType)
			{
				_lineEq = lineEq;
				_highlightType = highlightType;
			}

			public virtual void AddPrimitive(GroupPrimitive gp)
			{
				Mask highlightPen = Types.MaskDetail(FamilyType.Highlighter, _highlightType);
				var lp = new LineEquation(highlightPen, _lineEq.A, _lineEq.B, _lineEq.C);
				lp.ColorMask = highlightPen;
				lp.DrawOrderHint = Primitive.DrawingOrderHint.Topmost;
				gp.Primitives.Add(lp);
				gp.HasBounds = false;
			}
		}
		private class HighSegment : HighLine
		{
			public LineSeg _lineSeg;

			public HighSegment(LineSeg lineSeg, HighlightID highlightId) : base(new LineEq(lineSeg), highlightId)
			{
				_lineSeg = lineSeg;
			}

			public override void AddPrimitive(GroupPrimitive gp)
			{
				Mask highlightPen = Types.MaskDetail(FamilyType.Highlighter, _highlightType);
				var l = new Line(highlightPen, (PointF) _lineSeg[0], (PointF) _lineSeg[1]);
				l.ColorMask = highlightPen;
				l.DrawOrderHint = Primitive.DrawingOrderHint.Topmost;
				gp.Primitives.Add(l);
			}	
		}

		[NonSerialized]
		private HighLine[] _lines;
		[NonSerialized]
		private bool _canClose;
		private HighlightSequenceChangeType lastChange;
		
		public bool CanClose
		{
			get { return _canClose; }
		}

		public HighlightSequenceChangeType LastChange
		{
			get { return lastChange; }
		}

		public HighlightSequence()
		{
			_lines = new HighLine[0];
			_canClose = false;
		}

		public int Count
		{
			get { return _lines.Length; }
		}

		/// <summary>
		/// Returns false and leaves the sequence unchanged when the new line is parallel to the
		/// last line. It also returns false when its corner with the last line lies within the
		/// tolerance of the last line's earlier corner, which would trim the last line to nothing.
		/// Any call clears the close flag before a line is accepted.
		/// </summary>
		public bool AddLine(LineEq newLine)
		{
			int newLength = _lines.Length;

			_canClose = false;
			if (newLength < 1) //we copied the line into the list
			{
				_lines = new HighLine[] { new HighLine(newLine, HighlightID.HighlightPrimary) };
				lastChange = HighlightSequenceChangeType.LineAdded;
				return true;
			}
			
			int lastIdx = newLength - 1;
			LineEq lastLineEq = _lines[lastIdx]._lineEq;
			if (lastLineEq.IsParallel(newLine))
				return false; //Operation failed, no lines Added!			

			//Expand storage with room for the new guys
			var newLines = new HighLine[newLength + 1];
			Array.Copy(_lines, newLines, newLength);
			
			//Store the (nth)selected line at the end of the list!
			newLines[newLength] = new HighLine(newLine, HighlightID.HighlightSecondary);
			
			//Only 1 or 2 line, no need for NEW lines, just modify the endpoints of the existing last line
			//if we are here! (least one line already existed)
			//(2 lines is promotion from 1, there is no new HighLine added for the 2 lines situation!)
			//(3+ line, we need to allow the new line to take intersect points from two lines in the list.
			//we have just added the new line at the end of our list)
			int linelength2 = lastIdx - 1;
			// With three or more lines, the previous last line becomes the segment from its corner
			// with the line before it to its corner with the new line. The area can close only if
			// the new line is not parallel to the first line.
			if (linelength2 >= 0)
			{
				LineEq secondToLastLine = newLines[linelength2]._lineEq;
				FPoint SecNthSegPoint = lastLineEq.Intersect(secondToLastLine);
				FPoint RealNthPoint = lastLineEq.Intersect(newLine);
				if (SecNthSegPoint.Distance(RealNthPoint) < Units.TolSixtyFourthInchToInternal)
					return false;
				
				var RealNthLine = new LineSeg(SecNthSegPoint, RealNthPoint);
				newLines[lastIdx] = new HighSegment(RealNthLine, newLines[lastIdx]._highlightType);

				_canClose = !newLine.IsParallel(newLines[0]._lineEq);
			}
			_lines = newLines;
			
			lastChange = HighlightSequenceChangeType.LineAdded;
			return true;
		}
		
		public bool ShiftLastLine(float distance)
		{
			bool ret = false;
			if(null != _lines && _lines.Length > 0)
			{
				HighLine hl = _lines[Count - 1];
				if (hl is HighSegment)
				{
					hl = new HighLine(hl._lineEq, hl._highlightType);
					_lines[Count - 1] = hl;
				}
				hl._lineEq = hl._lineEq.ParallelDis(distance);
				
				int idx = Count - 2;
				// idx > 0 means the second-to-last line is re-trimmed only with four or more
				// lines.
				if(idx > 0 && _lines[idx] is HighSegment)
				{
					HighSegment hs = (HighSegment)_lines[idx];
					hs._lineSeg = new LineSeg(hs._lineSeg.StartPoint, hs._lineEq.Intersect(hl._lineEq));
				}
				ret = true;
			}			
			
			return ret;
		}

		/// <summary>
		/// Removing from an empty sequence returns false. Trimmed segments are kept as they were;
		/// the close flag is recomputed for the new last line.
		/// </summary>
		public bool RemoveLastLine()
		{
			int newLength = _lines.Length - 1;
			if (newLength < 0)
				return false;
			var newLines = new HighLine[newLength];
			Array.Copy(_lines, newLines, newLength);
			_lines = newLines;
			_canClose = newLength >= 3 && !newLines[newLength - 1]._lineEq.IsParallel(newLines[0]._lineEq);
			lastChange = HighlightSequenceChangeType.LineRemoved;
			return true;
		}

		public void RemoveAllLines()
		{
			_lines = new HighLine[0];
			lastChange = HighlightSequenceChangeType.LineRemoved;
		}

		/// <summary>
		/// Fewer than three lines gives an empty array. Point 0 is where the first and last lines
		/// meet, or a default point if they are parallel.
		/// </summary>
		public FPoint[] GetPoints()
		{
			int len = _lines.Length;
			if (len < 3)
				return new FPoint[0];
			int lastIdx = len - 1;
			var encPoly = new FPoint[len];
			if (!(_lines[0]._lineEq.IsParallel(_lines[lastIdx]._lineEq)))
			{
				encPoly[0] = _lines[0]._lineEq.Intersect(_lines[lastIdx]._lineEq);
			}
			else
				encPoly[0] = new FPoint();

			HighSegment vhs = null; 
			for (int j = 1; j < lastIdx; j++)
				encPoly[j] = (vhs = (_lines[j] as HighSegment))._lineSeg[0];
			encPoly[lastIdx] = vhs._lineSeg[1];
			return encPoly;
		}

		/// <summary>
		/// Also rewrites the first and last lines as segments that meet at their shared corner, so
		/// the drawn outline is closed. Each result point is a segment start, so with four lines
		/// there are four corners in pick order.
		/// </summary>
		public FPoint[] CloseArea()
		{
			int len = _lines.Length;
			if ((len < 3) || !_canClose)
				return new FPoint[0];

			int lastIdx = len - 1;
			FPoint newIntPt, firstIntPt = _lines[0]._lineEq.Intersect(_lines[lastIdx]._lineEq);
			newIntPt = _lines[0]._lineEq.Intersect(_lines[1]._lineEq);
			_lines[0] = new HighSegment(new LineSeg(firstIntPt, newIntPt), _lines[0]._highlightType);
			newIntPt = _lines[lastIdx]._lineEq.Intersect(_lines[lastIdx-1]._lineEq);
			_lines[lastIdx] = new HighSegment(new LineSeg(newIntPt, firstIntPt), _lines[lastIdx]._highlightType);
			var segBag = new FPoint[len];
			for (int j = 0; j < len; j++)
			{
				var fp = _lines[j] as HighSegment;
				segBag[j] = fp._lineSeg[0];
			}
			return segBag;
		}

		public override void AddPrimitive(Shared.ViewType viewType, GroupPrimitive gp)
		{
			if(0 != _lines.Length)
				foreach(HighLine hl in _lines)
					hl.AddPrimitive(gp);
		}
	}
}
