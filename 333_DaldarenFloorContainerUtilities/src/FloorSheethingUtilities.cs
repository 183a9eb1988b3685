/*
 * Works out how a floor sheathing polygon sits on its sheet and draws dimension lines around it.
 * OrientDeckingSheetPolygon tries each edge no longer than the sheet width, re-expresses the
 * polygon with that edge on the x axis, and keeps a version that fits the width by height box.
 * GetDims drops each vertex onto the four sides of the polygon's bounding box, keeping only
 * sightlines that no other edge blocks, and sorts each side's list. DrawDimLines turns one sorted
 * list into ticks, join lines and length labels, and passes each label's collision box to the next
 * label so it can move out of the way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.FloorContainer.Utilities
{
	public class FloorSheethingUtilities
	{
		/// <summary>
		/// Returns the points in a frame where a fitting edge runs along +x from the origin and the
		/// shape fits width by height. A version whose next edge rises straight up the y axis wins,
		/// and among those the longest edge wins. Failing that, the longest fitting edge wins. If
		/// no edge fits, the untransformed Points array comes back. Example: clockwise
		/// (0,0),(0,8),(4,8),(4,0) with width 4 and height 8: the edge from (4,0) to (0,0) gives
		/// cos 1 and sin 0, so the transform changes nothing, and (0,8) lies straight above, so
		/// this version is chosen.
		/// </summary>
		public static FPoint[] OrientDeckingSheetPolygon( float width, float height , PolygonN poly )
		{
			FPoint[] points = poly.Points;
			FPoint[] widthHeight = null;
			double widthHeightLength = 0;
			FPoint[] result = points;
			double maxLength = 0;

			int numPoints = points.Length;
			// Starting from the last point makes the first edge tested the closing edge, from the
			// last vertex back to the first.
			FPoint pPrevious = points[ numPoints - 1 ]; 
			for ( int i = 0; i < numPoints; i++ )
			{
				FPoint p1 = points[ i ];
				double dx = pPrevious.X - p1.X;
				double dy = pPrevious.Y - p1.Y;
				double length = Math.Sqrt( dx * dx + dy * dy );
				if ( length < width + Units.ToleranceDistance )
				{
					// Uses the direction from p1 back to pPrevious, so after the transform p1 sits
					// at the origin and pPrevious at (length, 0).
					double cos = dx / length; // transform to line vector coords - put segment on x axis
					double sin = dy / length;
					FPoint[] posPoints = PosTransform( points, p1, cos, sin );
					if ( InsideRectangle( posPoints, width, height ) )
					{
						// Moves p1 to the front, so posPoints[0] is the origin and posPoints[1] is
						// the vertex after it.
						posPoints = ShiftOrder( posPoints, i );
						if ( Math.Abs( posPoints[ 1 ].X - posPoints[ 0 ].X ) <= Units.ToleranceDistance && posPoints[ 1 ].Y > posPoints[ 0 ].Y )
						{
							if ( length > widthHeightLength )
							{
								widthHeight = posPoints;
								widthHeightLength = length;
							}
						}
						else if ( length > maxLength )
						{
							result = posPoints;
							maxLength = length;
						}
					}
				}
				pPrevious = p1; // set for next
			}
			// A version with a +x and +y corner at the origin beats any other version, even one
			// with a longer edge.
			return widthHeight != null ? widthHeight : result;
		}

		static FPoint[] PosTransform( FPoint[] points, FPoint p0, double cos, double sin )
		{
			int numPoints = points.Length ;
			FPoint[] pointsNew = new FPoint[ numPoints ];
			for ( int i = 0; i < numPoints; i++ )
			{
				pointsNew[ i ] = PosTransform( points[ i ], p0, cos, sin );
			}
			return pointsNew;
		}

		/// <summary>
		/// Translates by -p0, then rotates so that a vector along (cos, sin) lands on the +x axis,
		/// and narrows the result to float.
		/// </summary>
		static FPoint PosTransform( FPoint point, FPoint p0, double cos, double sin )
		{
			double dx = point.X - p0.X;
			double dy = point.Y - p0.Y;
			double x = dx * cos + dy * sin; // from rotation transform
			double y = dy * cos - dx * sin;
			return new FPoint( ( float ) x, ( float ) y );
		}

		/// <summary>
		/// Compares only the axis-aligned extents, each strictly under its size plus tolerance, so
		/// the result depends on the current frame.
		/// </summary>
		static bool InsideRectangle( FPoint[] points, float width, float height )
		{
			float xMin, yMin, xMax, yMax;
			Extents( points, out xMin, out yMin, out xMax, out yMax );
			return xMax - xMin < width + Units.ToleranceDistance && yMax - yMin < height + Units.ToleranceDistance;
		}

		/// <summary>
		/// With an empty array the outputs stay at float.MaxValue and float.MinValue.
		/// </summary>
		static void Extents( FPoint[] points, out float xMin, out float yMin, out float xMax, out float yMax )
		{
			xMin = float.MaxValue;
			yMin = float.MaxValue;
			xMax = float.MinValue;
			yMax = float.MinValue;
			int numPoints = points.Length;
			for ( int i = 0; i < numPoints; i++ )
			{
				xMin = Math.Min( xMin, points[ i ].X );
				yMin = Math.Min( yMin, points[ i ].Y );
				xMax = Math.Max( xMax, points[ i ].X );
				yMax = Math.Max( yMax, points[ i ].Y );
			}
		}

		/// <summary>
		/// Rotates the array left while keeping cyclic order, e.g. [a,b,c,d] with index0 1 gives
		/// [b,c,d,a]. With index0 0 the same array is returned, not a copy.
		/// </summary>
		static FPoint[] ShiftOrder( FPoint[] points, int index0 )
		{
			if ( index0 == 0 )
			{
				return points;
			}
			int count = points.Length;
			int count2 = count - index0;
			FPoint[] shifted = new FPoint[ count ];
			Array.Copy( points, index0, shifted, 0, count2 );
			Array.Copy( points, 0, shifted, count2, index0 );
			return shifted;
		}

		/// <summary>
		/// Projects each vertex horizontally onto xMin and xMax and vertically onto yMin and yMax,
		/// keeping a projection only where AddDim accepts it. Each list therefore holds points on
		/// one side of the bounding box.
		/// </summary>
		public static void GetDims( FPoint[] points, out List<FPoint> leftDims, out List<FPoint> rightDims, out List<FPoint> bottomDims, out List<FPoint> topDims )
		{
			leftDims = new List<FPoint>();
			rightDims = new List<FPoint>();
			bottomDims = new List<FPoint>();
			topDims = new List<FPoint>();
			float xMin, yMin, xMax, yMax;
			Extents( points, out xMin, out yMin, out xMax, out yMax );
			int count = points.Length;
			for ( int i = 0; i < count; i++ )
			{
				FPoint p0 = points[ i ];
				// Puts p0 first so that AddDim can skip the two edges touching it.
				FPoint[] posPoints = ShiftOrder( points, i );
				AddDim( p0, new FPoint( xMin, p0.Y ), posPoints, leftDims );
				AddDim( p0, new FPoint( xMax, p0.Y ), posPoints, rightDims );
				AddDim( p0, new FPoint( p0.X, yMin ), posPoints, bottomDims );
				AddDim( p0, new FPoint( p0.X, yMax ), posPoints, topDims );
			}
			// Left runs bottom to top, right top to bottom, bottom left to right, and top right to
			// left.
			leftDims.Sort( ( a, b ) => a.Y - b.Y < 0 ? -1 : 1 ); // this sorting is important to get the left dim next to the edge
			rightDims.Sort( ( a, b ) => b.Y - a.Y < 0 ? -1 : 1 );
			bottomDims.Sort( ( a, b ) => a.X - b.X < 0 ? -1 : 1 );
			topDims.Sort( ( a, b ) => b.X - a.X < 0 ? -1 : 1 );
		}

		/// <summary>
		/// Adds pSide unless an edge not touching p0 crosses the path from p0, or a point within
		/// tolerance is already listed. Because points starts at p0, the loop tests edges 1→2
		/// through (n-2)→(n-1), which for a quad means 1→2 and 2→3. When p0 already lies on the
		/// side, the crossing test is skipped.
		/// </summary>
		static void AddDim( FPoint p0, FPoint pSide, FPoint[] points, List<FPoint> dims )
		{
			double dx = pSide.X - p0.X;
			double dy = pSide.Y - p0.Y;
			double length = Math.Sqrt( dx * dx + dy * dy );
			bool isGood = true;
			if ( length > Units.ToleranceDistance )
			{
				double cos = dx / length; // transform to line vector coords - put segment on x axis
				double sin = dy / length;
				int numPoints = points.Length;
				for ( int i = 1; i < numPoints - 1; i++ )
				{
					if ( DoSegmentsCross( points[ i ], points[ i + 1 ], p0, cos, sin ) )
					{
						isGood = false;
						break;
					}
				}
			}
			if ( isGood )
			{
				foreach ( FPoint p in dims ) // avoid adding repeat points
				{
					if ( p.Equal( pSide, Units.ToleranceDistance ) )
					{
						isGood = false;
						break;
					}
				}
				if ( isGood )
				{
					dims.Add( pSide );
				}
			}
		}

		/// <summary>
		/// Works in a frame with pOrigin at the origin and the ray along +x. Edges near parallel to
		/// the ray, or wholly on one side of it, are ignored, while an endpoint exactly on the axis
		/// counts as a crossing. The intercept comes from interpolating to y = 0: (2,-1) to (4,1)
		/// gives 2 - (-1·2)/2 = 3.
		/// </summary>
		static bool DoSegmentsCross( FPoint p0, FPoint p1, FPoint pOrigin, double cos, double sin )
		{
			FPoint pT0 = PosTransform( p0, pOrigin, cos, sin );
			FPoint pT1 = PosTransform( p1, pOrigin, cos, sin );
			float dy = pT1.Y - pT0.Y;
			if (Math.Abs( dy ) <= Units.ToleranceDistance ) // parallel
			{
				return false;
			}
			if ( ( pT0.Y > 0 && pT1.Y > 0) || ( pT0.Y < 0 && pT1.Y < 0) )
			{
				return false;
			}
			float dx = pT1.X - pT0.X;
			float x = pT0.X - ( pT0.Y * dx ) / dy;
			return Units.ToleranceDistance < x;
		}

		/// <summary>
		/// Offsets each point by dimOffset·OffsetDirection (in Y when horizontal, X otherwise),
		/// draws a tick at it, and joins and labels each consecutive pair. dims needs at least one
		/// point.
		/// </summary>
		public static void DrawDimLines( Mask mask, GroupPrimitive gp, float fontHeight,  List<FPoint> dims, float dimOffset, bool includeUnitsString, float tickLength, int OffsetDirection, bool horizontal, bool isForReporting )
		{
			FPoint[] dimArray = dims.ToArray();
			dimOffset *= OffsetDirection;
			FPoint p0;
			if ( horizontal )
			{
				p0 = new FPoint( dimArray[ 0 ].X, dimArray[ 0 ].Y + dimOffset );
			}
			else
			{
				p0 = new FPoint( dimArray[ 0 ].X + dimOffset, dimArray[ 0 ].Y );
			}
			FPoint p1;
			LineSeg tickLine;
			DrawDimTick( mask, gp, p0, tickLength, horizontal, out tickLine );
			PolygonN textPolygon = null; // keep track to avoid text collisions
			int numDims = dimArray.Length;
			for ( int i = 1; i < numDims; i++ )
			{
				p1 = p0;
				if ( horizontal )
				{
					p0 = new FPoint( dimArray[ i ].X, dimArray[ i ].Y + dimOffset );
				}
				else
				{
					p0 = new FPoint( dimArray[ i ].X + dimOffset, dimArray[ i ].Y );
				}
				LineSeg tickLine1;
				DrawDimTick( mask, gp, p0, tickLength, horizontal, out tickLine1 );
				Line lineJoin = new Line( mask, p1, p0 );
				lineJoin.ColorMask = mask;
				gp.Primitives.Add( lineJoin );
				// Both points get the same offset, so this equals the distance between the
				// original dim points.
				float dimLength = p1.Distance( p0 );
				FPoint center = new FPoint( ( p1.X + p0.X ) / 2, ( p1.Y + p0.Y ) / 2 );
				textPolygon = DrawDimText( mask, gp, fontHeight, center, dimLength, includeUnitsString, textPolygon, tickLength, OffsetDirection, horizontal, isForReporting , tickLine1 ,p1, p0);
			}
		}

		/// <summary>
		/// Draws a tick 2·tickLength long centred on p and perpendicular to the dimension line, and
		/// returns it as a segment for the label tests.
		/// </summary>
		static void DrawDimTick( Mask mask, GroupPrimitive gp, FPoint p, float tickLength, bool horizontal, out LineSeg tickLine )
		{
			FPoint p0, p1;
			if ( horizontal )
			{
				p0 = new FPoint( p.X, p.Y + tickLength );
				p1 = new FPoint( p.X, p.Y - tickLength );
			}
			else
			{
				p0 = new FPoint( p.X + tickLength, p.Y );
				p1 = new FPoint( p.X - tickLength, p.Y );
			}
			tickLine = new LineSeg( p0,p1 );
			Line lineJoin = new Line( mask, p0, p1 );
			lineJoin.ColorMask = mask;
			gp.Primitives.Add( lineJoin );
		}

		/// <summary>
		/// Places one length label and returns its collision box for the next label. If the label
		/// overlaps the previous box, or CustomStaggeringForReports flags it, it moves outward
		/// once, and report labels keep moving until clear.
		/// </summary>
		static PolygonN DrawDimText( Mask mask, GroupPrimitive gp, float fontHeight, FPoint center, float dimLength, bool includeUnitsString, PolygonN previousTextPolygon, float tickLength,int OffsetDirection , bool horizontal , bool isforReporting, LineSeg tickLine, FPoint orginP0, FPoint orginP1)
		{
			// it is incredibly inconvenient to place dimensions so that there is no overlap possible, so they must be checked
			float offsetFromCenter = fontHeight / 2 ;
			string text = UnitsFactory.DefaultInstance.InternalToDisplayString( dimLength, Units.Type.Distance, includeUnitsString );
			float textHeight = offsetFromCenter;
			TextJustificationStyles horizontalStyle = TextJustificationStyles.Center;
			TextVerticalJustificationStyles verticalStyle = TextVerticalJustificationStyles.Center;
			FontStyle fontStyle = FontStyle.Regular;
			TextString textString = new ScalableTextString( mask, textHeight, center, text, 0, fontStyle, horizontalStyle, true, verticalStyle, ScaleTextTypes.neverScale, true );
			float textWidth = textString.TextSize.Width;

			float textAngle;
			float textOffsetX = 0;
			float textOffsetY = 0;
			ScaleTextTypes scalingTextType = ScaleTextTypes.stackReportToPlan; 
			FPoint textPosition = new FPoint();
			if ( isforReporting )
			{
				if ( horizontal )
				{
					textAngle = 0;
					LineSeg dimLine = new LineSeg( orginP0, orginP1 );
                    LineSeg OffsetTextLine ;
					// Takes the larger tick Y, which is the dimension line's Y plus tickLength in
					// absolute coordinates; a line at Y 10 with tickLength 1 gives 11/4 = 2.75.
					float newTextOffSetY = Math.Abs( Math.Max( tickLine.StartPoint.Y, tickLine.EndPoint.Y ) )/4;
					OffsetTextLine = dimLine.ParallelDis( newTextOffSetY * OffsetDirection );
					// The label goes where center projects onto the parallel line. textOffsetX and
					// textOffsetY stay 0 here, so any later shift is measured from center.
					textPosition = OffsetTextLine.PerpPoint(center);
				}
				else
				{
					textAngle = 90;
					verticalStyle = TextVerticalJustificationStyles.Bottom;
					// Example: tickLength 2 and fontHeight 4 give 0.5 + 1 = 1.5 before the sign is
					// applied.
					textOffsetX = tickLength / 4 + fontHeight/4;
					textOffsetX *= OffsetDirection;
					textPosition = new FPoint( center.X + textOffsetX, center.Y + 0 );
				}
			}
			else
			{
				if ( horizontal )
				{
					textAngle = 0;
					// This clears the tick end plus half the font height; tickLength 2 and
					// fontHeight 4 give 4.
					textOffsetY = tickLength + offsetFromCenter;
					textOffsetY *= OffsetDirection;
				}
				else
				{
					textAngle = 90;
					verticalStyle = TextVerticalJustificationStyles.Bottom;
					textOffsetX = tickLength + offsetFromCenter;
					textOffsetX *= OffsetDirection;
				}
				textPosition = new FPoint( center.X + textOffsetX, center.Y + textOffsetY ); 
			}
			textString = new ScalableTextString( mask, textHeight, textPosition, text, textAngle, fontStyle, horizontalStyle, true, verticalStyle, scalingTextType, true );
			PolygonN textCollisionPolygon = GetTextCollisionPolygon( mask, textHeight, textPosition, text, textAngle, fontStyle, horizontalStyle, verticalStyle , isforReporting);
			bool textOverlaps = previousTextPolygon != null && textCollisionPolygon.Overlaps( previousTextPolygon );
			bool iscustomStaggering = false ;
			if ( isforReporting && !textOverlaps )
			{
				textOverlaps = CustomStaggeringForReports( isforReporting , dimLength , horizontal , orginP0 , orginP1 , textCollisionPolygon , ref iscustomStaggering );
			}
			if ( textOverlaps )
			{
				// Example: fontHeight 4 gives offsetFromCenter 2 and a shift of 2.5. The shift
				// becomes 4.5 for a horizontal report dimension that CustomStaggeringForReports
				// flagged.
				float shiftAmount = offsetFromCenter * 1.25f;
				if (isforReporting && horizontal && iscustomStaggering)
				{
					shiftAmount += offsetFromCenter;
				}
				if (horizontal)
				{
					textOffsetY += shiftAmount * OffsetDirection ;
				}
				else
				{
					textOffsetX += shiftAmount * OffsetDirection;
				}
				textPosition = new FPoint( center.X + textOffsetX, center.Y + textOffsetY );
				textString = new ScalableTextString( mask, textHeight, textPosition, text, textAngle, fontStyle, horizontalStyle, true, verticalStyle, scalingTextType, true );
			    textCollisionPolygon = GetTextCollisionPolygon( mask, textHeight, textPosition, text, textAngle, fontStyle, horizontalStyle, verticalStyle , isforReporting);
                
				// Each step moves the label by shiftAmount until its box misses the box from the
				// step before and the tick line extended by 5 inches.
				if ( isforReporting && previousTextPolygon != null && textCollisionPolygon.Overlaps( previousTextPolygon ) )
				{
					bool doStagger = true;
					while ( doStagger )
					{
						PolygonN earlierTextPolygon = new PolygonN( textCollisionPolygon );
						float shiftAmount1 = shiftAmount * OffsetDirection;
						textPosition = horizontal ? new FPoint( textPosition.X, textPosition.Y + shiftAmount ) : new FPoint( textPosition.X + shiftAmount1, textPosition.Y );

						textString = new ScalableTextString( mask, textHeight, textPosition, text, textAngle, fontStyle, horizontalStyle, true, verticalStyle, scalingTextType, true );
						textCollisionPolygon = GetTextCollisionPolygon( mask, textHeight, textPosition, text, textAngle, fontStyle, horizontalStyle, verticalStyle , isforReporting );
						LineSeg tickLine1 = tickLine.ExtendEndByLength( UnitsFactory.DefaultInstance.DistanceToInternal(5, Units.LengthUnits.Inches) );
						doStagger = textCollisionPolygon.Overlaps( earlierTextPolygon ) || textCollisionPolygon.IsLineIntersecting( tickLine1 ) ? true : false;
					}
				}
			}
			// Only the last string built is added to the group; the earlier ones only helped with
			// placement.
			gp.Primitives.Add( textString );
			return textCollisionPolygon;
		}
		/// <summary>
		/// Returns the label's axis-aligned world bounds as a polygon. Outside reports, the text is
		/// padded with WW on each side, which widens the box so neighbouring labels keep a gap.
		/// </summary>
		static PolygonN GetTextCollisionPolygon( Mask mask, float textHeight, FPoint location, string text, float angle, FontStyle fontStyle, TextJustificationStyles horizontalJustification, TextVerticalJustificationStyles verticalJustification , bool isforReporting )
		{
			string name = isforReporting?string.Empty : "WW";
			TextString polyTextString = new TextString( mask, textHeight, location, name + text + name, angle, FontStyle.Regular, horizontalJustification, true, verticalJustification );
			return new PolygonN( new FRect( polyTextString.WorldBounds().Left, polyTextString.WorldBounds().Top, polyTextString.WorldBounds().Right, polyTextString.WorldBounds().Bottom ) );
		}
		/// <summary>
		/// Tests only report dimensions no longer than 0.4 within tolerance, flagging a label whose
		/// box reaches or passes either end of the segment, in X when horizontal and in Y
		/// otherwise, with zero tolerance. A flagged label also sets iscustomStaggering.
		/// </summary>
		static bool CustomStaggeringForReports(bool isForReporting, float dimLength , bool horizontal , FPoint orginP0 , FPoint orginP1 , PolygonN textpolygon , ref bool iscustomStaggering)
		 {
			bool textOverlaps = false;
			if (isForReporting && FloatingPointExtensions.IsLessThanOrEqual(dimLength ,0.4f , Units.ToleranceDistance))
			{
				float x = 0;
				if (horizontal)
				{
					float XMin = Math.Min( orginP0.X , orginP1.X );
					float XMax = Math.Max( orginP0.X , orginP1.X );
					if ( FloatingPointExtensions.IsLessThanOrEqual( textpolygon.Left() , XMin , x ) || FloatingPointExtensions.IsGreaterThanOrEqual( textpolygon.Right() , XMax , x ) )
					{
						textOverlaps = true;
						iscustomStaggering = true;
					}
				}
                else
                {
					float YMin = Math.Min( orginP0.Y , orginP1.Y );
					float YMax = Math.Max( orginP0.Y , orginP1.Y );
                    if (FloatingPointExtensions.IsLessThanOrEqual( textpolygon.Bottom() , YMin , x ) || FloatingPointExtensions.IsGreaterThanOrEqual(textpolygon.Top(),YMax ,x))
                    {
						textOverlaps = true;
						iscustomStaggering = true;
					}
                }
            }
			return textOverlaps;
        }
	}
}
