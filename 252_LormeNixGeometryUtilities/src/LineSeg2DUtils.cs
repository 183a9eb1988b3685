using System;
using System.Collections.Generic;
using System.Drawing;
using LormeNix.Foundation.Units;

namespace LormeNix.Geometry.Utilities
{
    public static class LineSeg2DUtils
    {
        /**************************************************************************\

	    Purpose:	Performs the intersection of two line segments. This returns
				    the point of intersection and a flag indicating whether the
				    intersection point is within the bounds of the two line
				    segments.
	    
	    Parameters: first, the first line segment
				    lineSeg, the second line segment
				    pt, reference to a 2D point that represents the intersection
				    doNotAcceptEndPoints, a flag indicating whether the
					    intersection is valid if it occurs at the end points of the
					    line segments.
    \**************************************************************************/

        public static bool Intersect(LineSeg2D first, LineSeg2D lineSeg, out Point2D pt, bool doNotAcceptEndPoints)
        {
            float firstLineSegLength = first.Length;
            float secondLineSegLength = lineSeg.Length;

            if (Math.Abs(firstLineSegLength) < Tolerance.SmallDistance ||
                      Math.Abs(secondLineSegLength) < Tolerance.SmallDistance)
            {
                pt = new Point2D();
                return false;
            }

            float xDelta1 = first[1].X - first[0].X;
            float yDelta1 = first[1].Y - first[0].Y;
            float xDelta2 = lineSeg[1].X - lineSeg[0].X;
            float yDelta2 = lineSeg[1].Y - lineSeg[0].Y;
            float crossProduct = (yDelta1 * xDelta2 - yDelta2 * xDelta1);
            float normalizedCrossProduct = Math.Abs(crossProduct) / firstLineSegLength / secondLineSegLength;

            if (normalizedCrossProduct < Tolerance.Angle)
            {
                pt = new Point2D();
                return false;
            }

            float xDelta = lineSeg[0].X - first[0].X;
            float yDelta = lineSeg[0].Y - first[0].Y;
            float linePercentage = (xDelta2 * yDelta - yDelta2 * xDelta) / crossProduct;
            float firstLineSegPercentage = (xDelta1 * yDelta - yDelta1 * xDelta) / crossProduct;

            float firstLineSegIntersection = linePercentage * firstLineSegLength;
            float secondLineSegIntersection = firstLineSegPercentage * secondLineSegLength;

            bool isIntersecting = true;

            if (doNotAcceptEndPoints)
            {
                if (firstLineSegIntersection < Tolerance.SmallDistance || firstLineSegIntersection > firstLineSegLength - Tolerance.SmallDistance ||
                    secondLineSegIntersection < Tolerance.SmallDistance || secondLineSegIntersection > secondLineSegLength - Tolerance.SmallDistance)
                {
                    isIntersecting = false;
                }
            }
            else
            {
                if (firstLineSegIntersection < -Tolerance.SmallDistance || firstLineSegIntersection > firstLineSegLength + Tolerance.SmallDistance ||
                    secondLineSegIntersection < -Tolerance.SmallDistance || secondLineSegIntersection > secondLineSegLength + Tolerance.SmallDistance)
                {
                    isIntersecting = false;
                }
            }

            pt = new Point2D(first[0].X + (xDelta1 * linePercentage), first[0].Y + (yDelta1 * linePercentage));

            return isIntersecting;
        }

        /**************************************************************************\

	    Purpose:	Determines the relative sign. This returns:
				    1 if they are on the same side of the line from pt1 to pt2
				    -1 if they are on the other side.
				    0 if either is on the line (not good!)
	    
	    Parameters: seg, the line segment
				    pntRef, the reference point
				    pntTest, the point to test
    \**************************************************************************/
        public static int RelativeSign(LineSeg2D seg, Point2D pntRef, Point2D pntTest)
        {
            Line ln = new Line(seg.point1, seg.point2);
            float dist = Lines.Evaluate(Lines.Perpendicular(ln, seg[0]), seg[1]);
            int rVal = new int();

            if (dist > 0.0)
                rVal = 1;
            if (dist < 0.0)
                rVal = -1;

            dist = Lines.Evaluate(Lines.Perpendicular(ln, pntRef), pntTest);
            if (dist == 0.0)
                rVal = 0;
            if (dist < 0.0)
                rVal *= -1;

            return rVal;
        }

        public static float GetAngle(LineSeg2D lineseg)
        {
            return GetAngle( lineseg, Tolerance.SmallDistance );
        }

        /**************************************************************************\

          Function:   fGetLsegAngle2( )

          Type:     float

          Purpose:    returns the angle in radians of the line segment ( up to 2 pi )
				    if the delta x is close enough to zero to be considered
				    the same then fTol is used.

          Arguments:  fpfptFrom       starting point
                        fpfptTo         to end point
                        fTol            zero delta tolerance 2 dec. nearly same as
                                        line seg. length tolerance....

          Notes:    None

        \**************************************************************************/
        public static float GetAngle(LineSeg2D lineseg, float smallDistTolerance)
        {
            float fAngle;

            float fDeltaX = lineseg.point2.X - lineseg.point1.X;
            float fDeltaY = lineseg.point2.Y - lineseg.point1.Y;

            if (Math.Abs(fDeltaX) < smallDistTolerance)
            {
                fAngle = (fDeltaY > 0.0) ? (float)(Math.PI / 2.0) : (float)(3.0 * Math.PI / 2.0);
            }
            else
            {
                if (Math.Abs(fDeltaY) < smallDistTolerance)
                {
                    fAngle = (fDeltaX > 0.0) ? 0.0f : (float)(Math.PI);
                }
                else
                {
                    fAngle = (float)Math.Atan(Math.Abs(fDeltaY / fDeltaX));

                    if ((fDeltaX < 0.0f) && (fDeltaY > 0.0f))
                    {
                        fAngle = (float)(Math.PI - fAngle);
                    }
                    else if ((fDeltaX < 0.0f) && (fDeltaY < 0.0f))
                    {
                        fAngle = (float)(Math.PI + fAngle);
                    }
                    else if (fDeltaY < 0.0f)
                    {
                        fAngle = (float)(2.0 * Math.PI - fAngle);
                    }
                }
            }
            return fAngle;
        }

        /**************************************************************************\

            Function:   fGetLsegAngle2( )

            Type:       float

            Purpose:    returns the angle in radians of the line segment ( up to 2 pi )
                        if the delta x is close enough to zero to be considered
                        the same then fTol is used.

            Arguments:  fpfptFrom           starting point
                        fpfptTo             to end point
                        fTol                zero delta tolerance 2 dec. nearly same 
                                            as line seg. length tolerance....

            Notes:      None

        \**************************************************************************/

        public static float GetLsegAngle2(LineSeg2D lineseg, float fTol)
        {
            return GetAngle(lineseg, fTol);
        }

        /**************************************************************************\

            Function:   SwapPoints( )

            Type:       Static

            Purpose:    swaps two Point2Ds... no big deal...

            Arguments:  point1          first point
                        point2          second point

            Notes:      None

        \**************************************************************************/

        public static void SwapPoints(ref Point2D point1, ref Point2D point2)
        {
            Point2D temp = point1;

            point1 = point2;
            point2 = temp;
        }

        /**************************************************************************\

            Function:   fGetLsegDistAbovePoint( )

            Type:       float

            Purpose:    gets distance of the point above the line specified by the
                        two points ( -dist means below ). if the line segment does not
                        exist then MAXFLOAT is returned.

            Arguments:  fpfptLseg1      line segment first point
                        fpfptLseg2      line segment second point
                        fpt             point to test

            Notes:      None

        \**************************************************************************/

        public static float fGetLsegDistAbovePoint(Point2D fptLseg1, Point2D fptLseg2, Point2D fpt)
        {
            return GetLsegDistAbovePoint(new LineSeg2D( fptLseg1, fptLseg2 ), fpt);
        }

        /**************************************************************************\

            Function:   fGetLsegDistAbovePoint( )

            Type:       float

            Purpose:    gets distance of the point above the line specified by the
                        two points ( -dist means below ). if the line segment does not
                        exist then MAXFLOAT is returned.

            Arguments:  fpfptLseg1      line segment first point
                        fpfptLseg2      line segment second point
                        fpt             point to test

            Notes:      None

        \**************************************************************************/

        public static float GetLsegDistAbovePoint(LineSeg2D lineSeg, Point2D fpt)
        {
            Line pLine;

            if ( Lines.iCalcLinePointPoint2(out pLine, lineSeg.point1, lineSeg.point2 ) > 0 )
            {
                return Lines.GetLineDistAbovePoint(pLine, fpt);
            }

            return float.MaxValue;
        }

        /**************************************************************************\

            Function:   fGetLsegAngle( )

            Type:       float

            Purpose:    returns the angle in radians of the line segment ( up to 2 pi )

            Arguments:  fpfptFrom       starting point
                        fpfptTo         to end point

            Notes:      None

        \**************************************************************************/

        public static float GetLsegAngle(Point2D fpfptFrom, Point2D fpfptTo)
        {
            return GetAngle(new LineSeg2D( fpfptFrom, fpfptTo ));
        }

        /**************************************************************************\

            Function:   fGetLsegAngle2( )

            Type:       float

            Purpose:    returns the angle in radians of the line segment ( up to 2 pi )
                        if the delta x is close enough to zero to be considered
                        the same then fTol is used.

            Arguments:  fpfptFrom           starting point
                        fpfptTo             to end point
                        fTol                zero delta tolerance 2 dec. nearly same 
                                            as line seg. length tolerance....

            Notes:      None

        \**************************************************************************/
        public static float GetLsegAngle2(Point2D fpfptFrom, Point2D fpfptTo, float fTol)
        {
            return GetLsegAngle2(new LineSeg2D(fpfptFrom, fpfptTo), fTol);
        }

        /**************************************************************************\

            Function:   bDoesLsegTouchLseg( )

            Type:       bool

            Purpose:    determines if the two line segments touch...

            Arguments:  fpfpt1      first point of line segment 1
                        fpfpt2      second point of line segment 1
                        fpfpt3      first point of line segment 2
                        fpfpt4      second point of line segment 2
                        fTol        length of line tolerance to screen segments, should be >= 0.05

            Notes:      None

        \**************************************************************************/

        public static bool DoesLsegTouchLseg(Point2D fpfpt1, Point2D fpfpt2, Point2D fpfpt3, Point2D fpfpt4, float fTol)
        {
            return DoesLsegTouchLseg(new LineSeg2D(fpfpt1, fpfpt2), fpfpt3, fpfpt4, fTol);
        }

        /**************************************************************************\

            Function:   bDoesLsegTouchLseg( )

            Type:       bool

            Purpose:    determines if the two line segments touch...

            Arguments:  fpfpt1      first point of line segment 1
                        fpfpt2      second point of line segment 1
                        fpfpt3      first point of line segment 2
                        fpfpt4      second point of line segment 2
                        fTol        length of line tolerance to screen segments, should be >= 0.05

            Notes:      None

        \**************************************************************************/

        public static bool DoesLsegTouchLseg(LineSeg2D lineSeg1, LineSeg2D lineSeg, float fTol)
        {
            bool bRetVal = false;
            if (lineSeg1 != null && lineSeg != null)
            {
                bRetVal = DoesLsegTouchLseg(lineSeg1, lineSeg.point1, lineSeg.point2, fTol);
            }
            return bRetVal;

        }

        /**************************************************************************\

            Function:   bDoesLsegTouchLseg( )

            Type:       bool

            Purpose:    determines if the two line segments touch...

            Arguments:  fpfpt1      first point of line segment 1
                        fpfpt2      second point of line segment 1
                        fpfpt3      first point of line segment 2
                        fpfpt4      second point of line segment 2
                        fTol        length of line tolerance to screen segments, should be >= 0.05

            Notes:      None

        \**************************************************************************/

        public static bool DoesLsegTouchLseg(LineSeg2D lineSeg, Point2D fpfpt3, Point2D fpfpt4, float fTol)
        {
            bool bRetVal = false;

            if (fpfpt3 != null && fpfpt4 != null)
            {
                Point2D fpfptIntersect;

                Line pLine;
                Line pLine2;

                // get the intersect point of the two line segments
                if ((Lines.iCalcLinePointPoint2(out pLine, lineSeg.point1, lineSeg.point2) > 0) &&
                    (Lines.iCalcLinePointPoint2(out pLine2, fpfpt3, fpfpt4) > 0) &&
                    (Point2DUtils.IntersectLines(out fpfptIntersect, pLine, pLine2)))
                {
                    if (IsPointOnLseg(fpfptIntersect, lineSeg.point1, lineSeg.point2, fTol)
                        && IsPointOnLseg(fpfptIntersect, fpfpt3, fpfpt4, fTol))
                    {
                        bRetVal = true;
                    }
                }
                if (!bRetVal)
                {
                    //  and see if one of the ends of the drag line is on the line
                    if (IsPointOnLseg(lineSeg.point1, fpfpt3, fpfpt4,
                                            fTol) ||
                        IsPointOnLseg(lineSeg.point2, fpfpt3, fpfpt4,
                                            fTol) ||
                        IsPointOnLseg(fpfpt3, lineSeg.point1, lineSeg.point2,
                                            fTol) ||
                        IsPointOnLseg(fpfpt4, lineSeg.point1, lineSeg.point2,
                                            fTol))
                    {
                        bRetVal = true;
                    }
                }

            }

            return bRetVal;
        }

        public static bool DoesLsegTouchLseg2(Point2D fpfpt1, Point2D fpfpt2, Point2D fpfpt3, Point2D fpfpt4, float fTol)
        {
            return DoesLsegTouchLseg2(new LineSeg2D(fpfpt1, fpfpt2), fpfpt3, fpfpt4, fTol);
        }

        public static bool DoesLsegTouchLseg2(LineSeg2D lineSeg, Point2D fpfpt3, Point2D fpfpt4, float fTol)
        {
            bool bRetVal = false;

            Point2D fpfptIntersect;

            Line pLine;
            Line pLine2;

            // get the intersect point of the two line segments
            if ((Lines.lineq(lineSeg.point1.X, lineSeg.point1.Y, lineSeg.point2.X, lineSeg.point2.Y, out pLine) == true)
                && (Lines.lineq(fpfpt3.X, fpfpt3.Y, fpfpt4.X, fpfpt4.Y, out pLine2) == true))
            {
                if (Point2DUtils.IntersectLines(out fpfptIntersect, pLine, pLine2))
                {
                    if (IsPointOnLseg2(fpfptIntersect, lineSeg.point1, lineSeg.point2, Tolerance.Distance)
                        && IsPointOnLseg2(fpfptIntersect, fpfpt3, fpfpt4, Tolerance.Distance))
                    {
                        bRetVal = true;
                    }
                }
                else if ((Math.Abs(lineSeg.point1.X - fpfpt3.X) < fTol && Math.Abs(lineSeg.point1.Y - fpfpt3.Y) < fTol)
                        || (Math.Abs(lineSeg.point1.X - fpfpt4.X) < fTol && Math.Abs(lineSeg.point1.Y - fpfpt4.Y) < fTol)
                        || (Math.Abs(lineSeg.point2.X - fpfpt3.X) < fTol && Math.Abs(lineSeg.point2.Y - fpfpt3.Y) < fTol)
                        || (Math.Abs(lineSeg.point2.X - fpfpt4.X) < fTol && Math.Abs(lineSeg.point2.Y - fpfpt4.Y) < fTol))
                {
                    bRetVal = true;
                }

            }
            return bRetVal;
        }

        /**************************************************************************\

            Function:   fGetLsegDistFromPoint( )

            Type:       float

            Purpose:    returns the squared distance of the point from the line segment
                        if the point does not project onto the line segment then the
                        squared distance to the nearer end point is returned.

            Arguments:

            Notes:      None

        \**************************************************************************/
        public static float GetLsegDistFromPoint2(Point2D lpfptLseg1, Point2D lpfptLseg2, Point2D lpfpt)
        {
            return GetDistFromPoint2(new LineSeg2D(lpfptLseg1, lpfptLseg2), lpfpt);
        }

        public static float GetDistFromPoint2(LineSeg2D lineSeg, Point2D lpfpt)
        {
            float fMinDist;
            Line pLine;
            Line pLine2;
            Line pLine3;

            // get the pLine given by the input points
            Lines.lineq(lineSeg.point1.X, lineSeg.point1.Y, lineSeg.point2.X, lineSeg.point2.Y, out pLine);

            if (pLine.A == 0.0f && pLine.B == 0.0)
            {
                return SquareDist(lineSeg.point1, lpfpt);
            }

            // calc perpendicular lines thru line smgt
            Lines.perpl(pLine.A, pLine.B, lineSeg.point1.X, lineSeg.point1.Y, out pLine2);
            Lines.perpl(pLine.A, pLine.B, lineSeg.point2.X, lineSeg.point2.Y, out pLine3);

            if (Point2DUtils.IsPointBetweenLines(lpfpt, pLine2, pLine3))
            {
                float ftmp = lpfpt.X * (float)pLine.A + lpfpt.Y * (float)pLine.B + (float)pLine.C;
                return (float)ftmp * ftmp / (pLine.A * pLine.A + pLine.B * pLine.B);
            }
            float fDistOne = ((lpfpt.X - lineSeg.point1.X) * (lpfpt.X - lineSeg.point1.X) + (lpfpt.Y - lineSeg.point1.Y) * (lpfpt.Y - lineSeg.point1.Y));
            float fDistTwo = ((lpfpt.X - lineSeg.point2.X) * (lpfpt.X - lineSeg.point2.X) + (lpfpt.Y - lineSeg.point2.Y) * (lpfpt.Y - lineSeg.point2.Y));

            fMinDist = fDistOne < fDistTwo ? (float)fDistOne : (float)fDistTwo;
            return fMinDist;
        }


        /**************************************************************************\

            Function:   bIsPointOnLseg2( )

            Type:       bool

            Purpose:    determines if the point is on the line segment regardless
                        if it is actually on ony projects onto it...

            Arguments:  fpfpt           point to test is on line segment
                        fpfptLseg1      line segment point 1
                        fpfptLseg2      line segment point 2
                        fTol            tolerance to be on line ( point inside ellipse )

            Notes:      None

        \**************************************************************************/
        public static bool IsPointOnLseg2(Point2D Point, Point2D Point1, Point2D Point2, float Tolerance)
        {
            LineSeg2D lineSeg = new LineSeg2D(Point1, Point2);
            return IsPointOn2(Point, lineSeg, Tolerance);
        }

        private static bool IsPointOn2(Point2D Point, LineSeg2D lineSeg, float Tolerance)
        {
            if (lineSeg.point1.X >= lineSeg.point2.X)
            {
                if ((Point.X > lineSeg.point1.X + Tolerance) || (Point.X < lineSeg.point2.X - Tolerance))
                    return (false);
            }
            else
            {
                if ((Point.X > lineSeg.point2.X + Tolerance) || (Point.X < lineSeg.point1.X - Tolerance))
                    return (false);
            }

            if (lineSeg.point1.Y > lineSeg.point2.Y)
            {
                if ((Point.Y > lineSeg.point1.Y + Tolerance) || (Point.Y < lineSeg.point2.Y - Tolerance))
                    return (false);
            }
            else
            {
                if ((Point.Y > lineSeg.point2.Y + Tolerance) || (Point.Y < lineSeg.point1.Y - Tolerance))
                    return (false);
            }


            return (true);
        }

        /**************************************************************************\

            Function:   bIsPointOnLseg2( )

            Type:       bool

            Purpose:    determines if the point is on the line segment regardless
                        if it is actually on ony projects onto it...

            Arguments:  fpfpt           point to test is on line segment
                        fpfptLseg1      line segment point 1
                        fpfptLseg2      line segment point 2
                        fTol            tolerance to be on line ( point inside ellipse )

            Notes:      None

        \**************************************************************************/
        public static bool IsPointOnLseg2(Point2D fpfpt, LineSeg2D lineSeg, float fTol)
        {
            float fptX = fpfpt.X;
            float fptY = fpfpt.Y;
            float fpfptLseg1X = lineSeg.point1.X;
            float fpfptLseg1Y = lineSeg.point1.Y;
            float fpfptLseg2X = lineSeg.point2.X;
            float fpfptLseg2Y = lineSeg.point2.Y;

            if (fpfptLseg1X >= fpfptLseg2X)
            {
                if ((fptX <= fpfptLseg1X + fTol) && (fptX >= fpfptLseg2X - fTol))
                {
                    if (fpfptLseg1Y >= fpfptLseg2Y)
                    {
                        if ((fptY <= fpfptLseg1Y + fTol) && (fptY >= fpfptLseg2Y - fTol))
                            return (true);
                    }
                    else
                    {
                        if ((fptY <= fpfptLseg2Y + fTol) && (fptY >= fpfptLseg1Y - fTol))
                            return (true);
                    }
                }
            }
            else
            {
                if ((fptX <= fpfptLseg2X + fTol) && (fptX >= fpfptLseg1X - fTol))
                {
                    if (fpfptLseg1Y >= fpfptLseg2Y)
                    {
                        if ((fptY <= fpfptLseg1Y + fTol) && (fptY >= fpfptLseg2Y - fTol))
                            return (true);
                    }
                    else
                    {
                        if ((fptY <= fpfptLseg2Y + fTol) && (fptY >= fpfptLseg1Y - fTol))
                            return (true);
                    }
                }
            }
            return (false);
        }

        public static float GetDistFromPoint(LineSeg2D lineSeg, Point2D lpfpt)
        {
            float fMinDist;
            Line pLine;
            Line pLine2;
            Line pLine3;

            // get the pLine given by the input points
            Lines.lineq(lineSeg.point1.x, lineSeg.point1.y, lineSeg.point2.x, lineSeg.point2.y, out pLine);

            // calc perpendicular lines thru line smgt
            Lines.perpl(pLine.A, pLine.B, lineSeg.point1.x, lineSeg.point1.y, out pLine2);
            Lines.perpl(pLine.A, pLine.B, lineSeg.point2.x, lineSeg.point2.y, out pLine3);

            if (Point2DUtils.IsPointBetweenLines(lpfpt, pLine2, pLine3) == true)
            {
                return (float)Math.Abs((lpfpt.X * pLine.A + lpfpt.Y * pLine.B + pLine.C)
                    / Math.Sqrt(pLine.A * pLine.A + pLine.B * pLine.B));
            }

            // if the point was not in the region between to lines then the
            // distance is the min of the distances to the two end points
            float fDistOne = ((lpfpt.X - lineSeg.point1.X) * (lpfpt.X - lineSeg.point1.X) +
                (lpfpt.Y - lineSeg.point1.Y) * (lpfpt.Y - lineSeg.point1.Y));
            float fDistTwo = ((lpfpt.X - lineSeg.point2.X) * (lpfpt.X - lineSeg.point2.X) +
                (lpfpt.Y - lineSeg.point2.Y) * (lpfpt.Y - lineSeg.point2.Y));

            fMinDist = ((fDistOne) < (fDistTwo)) ? (float)Math.Sqrt((double)(fDistOne)) : (float)Math.Sqrt((double)(fDistTwo));
            return fMinDist;
        }


        /**************************************************************************\

            Function:   fGetLsegDistFromPoint( )

            Type:       float

            Purpose:    returns the distance of the point from the line segment
                        if the point does not project onto the line segment then the
                        distance to the nearer end point is returned.

            Arguments:

            Notes:      None

        \**************************************************************************/

        public static float fGetLsegDistFromPoint(Point2D lpfptLseg1, Point2D lpfptLseg2, Point2D lpfpt)
        {
            return GetDistFromPoint(new LineSeg2D(lpfptLseg1, lpfptLseg2), lpfpt);
        }

        /**************************************************************************\

            Function:   bIsPointOnLseg( )

            Type:       bool

            Purpose:    determines if the point is on the line segment
                        if it is actually on ony projects onto it...

            Arguments:  fpfpt           point to test is on line segment
                        fpfptLseg1      line segment point 1
                        fpfptLseg2      line segment point 2
                        fTol            tolerance to be on line ( point inside ellipse )

            Notes:      None

        \**************************************************************************/

        public static bool IsPointOnLseg(Point2D fpfpt, Point2D fpfptLseg1, Point2D fpfptLseg2, float fTol)
        {
            return IsPointOnLseg(fpfpt, new LineSeg2D(fpfptLseg1, fpfptLseg2), fTol);
        }

        /**************************************************************************\

            Function:   bIsPointOnLseg( )

            Type:       bool

            Purpose:    determines if the point is on the line segment
                        if it is actually on ony projects onto it...

            Arguments:  fpfpt           point to test is on line segment
                        fpfptLseg1      line segment point 1
                        fpfptLseg2      line segment point 2
                        fTol            tolerance to be on line ( point inside ellipse )

            Notes:      None

        \**************************************************************************/
        public static bool IsPointOnLseg(Point2D fpfpt, LineSeg2D lineSeg, float fTol)
        {
            Line pLine;
            bool bPointOnLseg = false;
            float fptX = fpfpt.X;
            float fptY = fpfpt.Y;
            float fpfptLseg1X = lineSeg.point1.X;
            float fpfptLseg1Y = lineSeg.point1.Y;
            float fpfptLseg2X = lineSeg.point2.X;
            float fpfptLseg2Y = lineSeg.point2.Y;

            if (((fptX >= fpfptLseg1X - fTol) && (fptX <= fpfptLseg2X + fTol))
                || ((fptX >= fpfptLseg2X - fTol) && (fptX <= fpfptLseg1X + fTol)))
            {
                if (((fptY >= fpfptLseg1Y - fTol) && (fptY <= fpfptLseg2Y + fTol))
                    || ((fptY >= fpfptLseg2Y - fTol) && (fptY <= fpfptLseg1Y + fTol)))
                {
                    if (Lines.iCalcLinePointPoint2(out pLine, lineSeg.point1, lineSeg.point2) > 0)
                    {
                        bPointOnLseg = (Math.Abs(Lines.GetLineDistAbovePoint(pLine, fpfpt)) <= fTol);
                    }
                }
            }
            return bPointOnLseg;
        }

        /**************************************************************************\

            Function:   iIntersectLineLseg2( )

            Type:       int

            Purpose:    intersects the given line with the given line segment
                        returning 0 if no intersection
                        and 1 if available in fpfptIntersect

            Arguments:  fpfptIntersect      intersection point between pLine and line segment
                        fpfpt1              line segment first point
                        fpfpt2              line segment second point
                        pLine               line to intersect with line segment
                        fTol                 tolerance to use

            Notes:      (1) >> returns 0 if no intersect 1 if has data available

        \**************************************************************************/

        public static int iIntersectLineLseg2(out Point2D fpfptIntersect, Point2D fpfpt1, Point2D fpfpt2, Line lnp,
            float fTol)
        {
            return iIntersectLine2(out fpfptIntersect, new LineSeg2D(fpfpt1, fpfpt2), lnp, fTol);
        }

        /**************************************************************************\

            Function:   iIntersectLine2( )

            Type:       int

            Purpose:    intersects the given line with the given line segment
                        returning 0 if no intersection
                        and 1 if available in fpfptIntersect

            Arguments:  fpfptIntersect      intersection point between pLine and line segment
                        fpfpt1              line segment first point
                        fpfpt2              line segment second point
                        pLine               line to intersect with line segment
                        fTol                tolerance to use

            Notes:      (1) >> returns 0 if no intersect 1 if has data available

        \**************************************************************************/
        public static int iIntersectLine2(out Point2D fpfptIntersect, LineSeg2D lineSeg, Line lnp, float fTol)
        {
            fpfptIntersect = default(Point2D);

            int iRetVal = 0;

            // get a line thru the line segment's points
            float fDelX = lineSeg.point2.X - lineSeg.point1.X;
            float fDelY = lineSeg.point2.Y - lineSeg.point1.Y;

            if (Math.Abs(fDelX) < Tolerance.ExtraSmallDistance && Math.Abs(fDelY) < Tolerance.ExtraSmallDistance)
            {
                return 0;
            }

            Line ln = new Line(-fDelY, fDelX, lineSeg.point2.Y * lineSeg.point1.X - lineSeg.point1.Y * lineSeg.point2.X);

            if ((Point2DUtils.IntersectLines(out fpfptIntersect, lnp, ln) == true) &&
                (IsPointOnLseg2(fpfptIntersect, lineSeg.point1, lineSeg.point2, fTol) == true))
            {
                iRetVal = 1;
            }

            return iRetVal;
        }

        /**************************************************************************\

            Function:   bLineSegsOverlap( )

            Type:       bool

            Purpose:    determines if the line segments overlap by computing their
                        intersection and testing this against tolerances

            Arguments:  ln_pp1      equations of line 1
                        p11         first point of line 1
                        p12         second point of line 1
                        ln_pp2      equations of line 2
                        p21         first point of line 2
                        p22         second point of line 2
                        fTol        overlap length interpreted as in-line overlap (?),
                                    must be >= 0.05

            Notes:      None

        \**************************************************************************/

        public static bool LineSegsOverlap(Line ln_pp1, Point2D p11, Point2D p12, Line ln_pp2, Point2D p21, Point2D p22, float fTol)
        {
            bool bRetVal = false;
            float min, max, p1, p2;
            Line l1p1, l1p2, l2p1, l2p2;

            l1p1 = new Line();
            l1p2 = new Line();
            l2p1 = new Line();
            l2p2 = new Line();


            // translate first point of line segment 1 to origin and compute new C
            l1p1.A = -ln_pp1.B;
            l1p1.B = ln_pp1.A;
            l1p1.C = -1 * (l1p1.A * p11.x + l1p1.B * p11.y);

            // translate second point of line segment 1 to origin and compute new C
            l1p2.A = -ln_pp1.B;
            l1p2.B = ln_pp1.A;
            l1p2.C = -1 * (l1p2.A * p12.x + l1p2.B * p12.y);

            // translate first point of line segment 2 to origin and compute new C
            l2p1.A = -ln_pp2.B;
            l2p1.B = ln_pp2.A;
            l2p1.C = -1 * (l2p1.A * p21.x + l2p1.B * p21.y);

            // translate second point of line segment 2 to origin and compute new C
            l2p2.A = -ln_pp2.B;
            l2p2.B = ln_pp2.A;
            l2p2.C = -1 * (l2p2.A * p22.x + l2p2.B * p22.y);


            // compute the smaller of the two C values of line segment 1
            min = ((l1p1.C) < (l1p2.C)) ? (float)(l1p1.C) : (float)(l1p2.C);

            // compute the larger of the two C values of line segment 1
            max = ((l1p1.C) > (l1p2.C)) ? (float)(l1p1.C) : (float)(l1p2.C);

            // compute the overlap region for first line segment (between inner
            // loop points on one end and outer loop points on the other end)
            p1 = ((l2p1.C) < (l2p2.C)) ? (float)(l2p1.C) : (float)(l2p2.C);
            p2 = ((l2p1.C) > (l2p2.C)) ? (float)(l2p1.C) : (float)(l2p2.C);
            if (min < p1)
                min = p1;
            if (p2 > max)
                p2 = max;

            // see if the regions defined by the two line segments overlap
            // some minimal amount
            if ((p2 - min) > fTol)
                bRetVal = true;

            return (bRetVal);
        }

        private static float SquareDist(Point2D f1, Point2D f2)
        {
            return (f1.x - f2.x) * (f1.x - f2.x) + (f1.y - f2.y) * (f1.y - f2.y);
        }

        /**************************************************************************\

            Function:   lineSegmentsOverlap()

            Type:       bool

            Purpose:    determines if the line segments overlap by computing their
                        intersection and testing this against a tolerance.
                        The collinear portions are provided if there is overlap.

            Arguments:  p11         first point of line 1
                        p12         second point of line 1
                        p21         first point of line 2
                        p22         second point of line 2
                        fTol        overlap length interpreted as in-line overlap 

                        LineSeg2D lineSegOut, line segment of overlap

            Notes:      None

        \**************************************************************************/

        public static bool LineSegmentsOverlap(Point2D p11, Point2D p12, Point2D p21, 
            Point2D p22, float fTol, LineSeg2D lineSegOut)
        {
            bool retVal = false;

            OrderPoint[] edgePts = new OrderPoint[4];
            for (int i = 0; i < 4; ++i)
            {
                OrderPoint newOrderPoint = new OrderPoint();
                edgePts[i] = newOrderPoint;
            }
            float greatestLength = 0.0f;
            Point2D basePoint = p11;

            edgePts[0].Point = p11;
            edgePts[0].Identifier = 0;

            // determine the largest line segment based on points
            float squareDist = SquareDist(p11, p12);
            if (squareDist > greatestLength)
            {
                basePoint = p12;
                greatestLength = squareDist;
            }

            edgePts[1].Point = p12;
            edgePts[1].Identifier = 0;

            squareDist = SquareDist(p11, p21);
            if (squareDist > greatestLength)
            {
                basePoint = p21;
                greatestLength = squareDist;
            }

            edgePts[2].Point = p21;
            edgePts[2].Identifier = 1;

            squareDist = SquareDist(p11, p22);
            if (squareDist > greatestLength)
            {
                basePoint = p22;
                greatestLength = squareDist;
            }

            edgePts[3].Point = p22;
            edgePts[3].Identifier = 1;

            // since we've determined the point that's the furthest away from the first point (i.e., the base point)
            // we can now determine the square distance of all other points from the base point since the base point
            // will still remain the point that is furthest away
            for (int i = 0; i < 4; ++i)
            {
                edgePts[i].OffsetDistance = SquareDist(edgePts[i].Point, basePoint);
            }

            // sort from greatest to least
            Array.Sort(edgePts);

            // make sure that the points in the middle are not the same and that
            // the two line segments are not disjoint
            if (Math.Abs(Math.Sqrt(edgePts[1].OffsetDistance) - Math.Sqrt(edgePts[2].OffsetDistance)) > fTol)
            {
                if ((edgePts[1].Identifier == edgePts[2].Identifier) ||
                    (edgePts[0].Identifier != edgePts[1].Identifier))
                {
                    lineSegOut[0] = edgePts[1].Point;
                    lineSegOut[1] = edgePts[2].Point;
                    retVal = true;
                }
            }

            return retVal;
        }

        private class OrderPoint : IComparable<OrderPoint>
        {
            #region Member Data

            private int _identifier;
            private float _offsetDistance;
            private Point2D _point;

            #endregion

            #region Properties

            public int Identifier
            {
                get { return _identifier; }
                set { _identifier = value; }
            }

            public float OffsetDistance
            {
                get { return _offsetDistance; }
                set { _offsetDistance = value; }
            }

            public Point2D Point
            {
                get { return _point; }
                set { _point = value; }
            }

            #endregion

            #region Functions

            public int CompareTo(OrderPoint aPoint)
            {
                if (aPoint == null)
                {
                    return 1;
                }
                if (aPoint._offsetDistance < _offsetDistance)
                {
                    return -1;
                }
                if (aPoint._offsetDistance > _offsetDistance)
                {
                    return 1;
                }
                return 0;
            }

            #endregion
        }

        /***********************************************************************\

        Purpose:	projects the given line segment onto the given line

        Arguments:	None

        Notes:		None

    \***********************************************************************/
        public static LineSeg2D ProjectLineSeg(Line projLine, LineSeg2D lineSeg)
        {
            LineSeg2D retVal = null;
            if(projLine != null && lineSeg != null)
            {
                retVal = new LineSeg2D();
                if(lineSeg.point1 != null)
                {
                    Point2D? pntTemp = new Point2D?();
                    pntTemp = Point2DUtils.IntersectLines(Lines.CalcLinePerpPoint(projLine, lineSeg.point1, 0), projLine);
                    if(pntTemp.HasValue)
                    {
                        retVal.point1 = pntTemp.Value;
                    }
                }
                if(lineSeg.point2 != null)
                {
                    Point2D? pntTemp = new Point2D?();
                    pntTemp = Point2DUtils.IntersectLines(Lines.CalcLinePerpPoint(projLine, lineSeg.point2, 0), projLine);
                    if(pntTemp.HasValue)
                    {
                        retVal.point2 = pntTemp.Value;
                    }
                }
            }

            return retVal;
        }

        /***********************************************************************\

        Purpose:	Determines the first line segment out of the input list that
                    the given point lies on.

        Arguments:  lineSegs		line segments to test against the point

        Notes:		None

        \***********************************************************************/

        public static LineSeg2D LineSegmentHit(List<LineSeg2D> lineSegs, Point2D point, float tolerance)
        {
            LineSeg2D retVal = null;

            if (lineSegs != null && point != null)
            {
                for (int ix = 0; ix < lineSegs.Count && retVal == null; ++ix)
                {
                    if (IsPointOnLseg(point, lineSegs[ix], tolerance))
                        retVal = lineSegs[ix];
                }
            }
            return retVal;
        }

        /***********************************************************************\

        Purpose:	Determines which line segments out of the input list
                    touch the passed in line segment.

        Arguments:  lineSegs		line segments to test against the line segment

        Notes:		None

        \***********************************************************************/

        public static List<LineSeg2D> LineSegmentsHit(List<LineSeg2D> lineSegs, LineSeg2D lineSeg, float tolerance)
        {
            List<LineSeg2D> lineSegList = new List<LineSeg2D>();

            if (lineSegs != null && lineSeg != null)
            {
                for (int ix = 0; ix < lineSegs.Count; ++ix)
                {
                    if (DoesLsegTouchLseg(lineSegs[ix], lineSeg, tolerance))
                    {
                        lineSegList.Add(lineSegs[ix]);
                    }
                }
            }
            return lineSegList;
        }

        public static bool IsValid(LineSeg2D lineSeg)
        {
            bool retVal = (lineSeg != null);

            if (retVal)
            {
                retVal = lineSeg.point1 != null && lineSeg.point2 != null;

                if (retVal)
                {
                    float xDiff = lineSeg.point2.x - lineSeg.point1.x;
                    float yDiff = lineSeg.point2.y - lineSeg.point1.y;

                    if (Tolerance.IsNearZero((double)(xDiff * xDiff + yDiff * yDiff)))
                    {
                        retVal = false;
                    }
                }
            }
            return retVal;
        }

        /***********************************************************************\

        Purpose:	Determines if the line segment is vertical.

        Arguments:  lineSeg		line segment

        Notes:		None

        \***********************************************************************/

        public static bool IsVertical(LineSeg2D lineSeg)
        {
            bool verticalLine = false;
            if (lineSeg != null && lineSeg.point1 != null && lineSeg.point2 != null)
            {
                verticalLine = Lines.IsVertical(Lines.CalcLinePointPoint2(lineSeg.point1, lineSeg.point2));
            }
            return verticalLine;
        }

        /***********************************************************************\

        Purpose:	Determines if the line segment is horizontal.

        Arguments:   lineSeg is the line segment

        Notes:		None

        \***********************************************************************/

        public static bool IsHorizontal(LineSeg2D lineSeg)
        {
            bool horizontalLine = false;
            if (lineSeg != null && lineSeg.point1 != null && lineSeg.point2 != null)
            {
                horizontalLine = Lines.IsHorizontal(Lines.CalcLinePointPoint2(lineSeg.point1, lineSeg.point2));
            }
            return horizontalLine;
        }

        public static bool Overlap(LineSeg2D lineSeg1, LineSeg2D lineSeg2)
        {
            return Overlap(lineSeg1, lineSeg2, Tolerance.Distance);
        }

        public static bool Overlap(LineSeg2D lineSeg1, LineSeg2D lineSeg2, float tolerance)
        {
            bool retVal = false;

            if (lineSeg1 != null && lineSeg2 != null)
            {
                bool overlapFirst = IsPointOnLseg(lineSeg2.point1, lineSeg1.point1, lineSeg1.point2, tolerance) ||
                                    IsPointOnLseg(lineSeg2.point2, lineSeg1.point1, lineSeg1.point2, tolerance);

                bool overlapSecond = IsPointOnLseg(lineSeg1.point1, lineSeg2.point1, lineSeg2.point2, tolerance) ||
                                     IsPointOnLseg(lineSeg1.point2, lineSeg2.point1, lineSeg2.point2, tolerance);

                retVal = overlapFirst || overlapSecond;
            }
            return retVal;
        }


        /***********************************************************************\

        Purpose:	Determines if the line segments intersect.

        Arguments: lineSeg1, lineSeg2: the two line segments to check
                   tolerance the tolerance for checking

        Notes:		None

        \***********************************************************************/

        public static bool DoesLsegIntersectLseg(LineSeg2D lineSeg1, LineSeg2D lineSeg2, float tolerance, bool exactTolerance = false)
        {                
            Point2D intersectionPoint;
            return DoesLsegIntersectLseg(out intersectionPoint, lineSeg1, lineSeg2, tolerance, exactTolerance);
        }

        /***********************************************************************\

        Purpose:	Determines if the line segments intersect.

        Arguments: lineSeg1, lineSeg2: the two line segments to check
                   tolerance the tolerance for checking

        Notes:		None

        \***********************************************************************/

        public static bool DoesLsegIntersectLseg(out Point2D intersectionPoint, LineSeg2D lineSeg1, LineSeg2D lineSeg2, 
                        float tolerance, bool exactTolerance = false)
        {
            bool retVal = false;
            intersectionPoint = new Point2D();
            Line lineOne = Lines.CalcLinePointPoint2(lineSeg1[0], lineSeg1[1]);
            Line lineTwo = Lines.CalcLinePointPoint2(lineSeg2[0], lineSeg2[1]);

            if (lineOne != null && lineTwo != null && Point2DUtils.IntersectLines(out intersectionPoint, lineOne, lineTwo))
            {
                if(!exactTolerance)
                {
                    tolerance = Math.Max(Tolerance.Distance, tolerance);
                }

                if (IsPointOnLseg(intersectionPoint, lineSeg1, tolerance) && IsPointOnLseg(intersectionPoint, lineSeg2, tolerance))
                {
                    retVal = true;
                } 
            }                     
            return retVal;
        }

        /***********************************************************************\

        Purpose:	Determines if the line segments are collinear.
                    Determines if lines are colinear given that room for error must 
                    be made for the angle between the lines and the distance to 
                    the new line from the related point on the first line.

        Arguments: lseg1, lseg2: the two line segments

        Notes:		None

        \***********************************************************************/

        public static bool AreLsegsColinear(LineSeg2D lseg1, LineSeg2D lseg2, float fTolAngle, float fTolDistance)
        {
            if (lseg1 == null || lseg2 == null)
            {
                return false;
            }

            Line ln1 = Lines.CalcLinePointPoint(lseg1.point1, lseg1.point2, 0.0f);
            Line ln2 = Lines.CalcLinePointPoint(lseg2.point1, lseg2.point2, 0.0f);

            return Lines.AreLinesColinear2(ln1, ln2, fTolAngle, fTolDistance);
        }

        /***********************************************************************\

        Purpose:	Determines if the line segments are parallel.

        Arguments: lseg1, lseg2: the two line segments

        Notes:		None

        \***********************************************************************/

        public static bool AreLsegsParallel(LineSeg2D lseg1, LineSeg2D lseg2, float fTol)
        {
            if (lseg1 == null || lseg2 == null)
            {
                return false;
            }

            Line ln1 = Lines.CalcLinePointPoint(lseg1.point1, lseg1.point2, 0.0f);
            Line ln2 = Lines.CalcLinePointPoint(lseg2.point1, lseg2.point2, 0.0f);

            return Lines.AreLinesParallel(ln1, ln2, fTol);
        }

        public static Point2D GetLsegMidpoint(LineSeg2D lseg)
        {
            if ( lseg == null )
            {
                return new Point2D();
            }

            double xVal = (lseg.point1.X + lseg.point2.X) / 2.0;
            double yVal = (lseg.point1.Y + lseg.point2.Y) / 2.0;

            return new Point2D( (float) xVal, (float) yVal );
        }

        public static IEnumerable<Point2D> Divide( LineSeg2D lseg, int numSections)
        {
            if (lseg == null)
            {
                throw new ArgumentNullException("lseg");
            }
            List<Point2D> pts = new List<Point2D>();
            if (numSections > 1)
            {
                float deltaX = lseg.point2.X - lseg.point1.X;
                float deltaY = lseg.point2.Y - lseg.point1.Y;

                for (int ii = 1; ii < numSections; ++ii )
                {
                    Point2D pt = new Point2D((deltaX * ii) / numSections + lseg.point1.X,
                                                  (deltaY * ii) / numSections + lseg.point1.Y );
                    pts.Add( pt );
                }
            }
            return pts;
        }

        public static Point2D Midpoint(LineSeg2D line)
        {
            return line.Start + 0.5f * line.Direction();
        }

        public static LineSeg3D ToLineSeg3D(LineSeg2D line)
        {
            return (LineSeg3D)line;
        }
        public static LineSeg2D FromLineSeg3D(LineSeg3D line)
        {
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }
            return (LineSeg2D)line;
        }

        public static void FromLineSeg3D(LineSeg2D line2D, LineSeg3D line3D)
        {
            if (line3D == null)
            {
                throw new ArgumentNullException("line");
            }
            line2D.Start = (Point2D)line3D.Start;
            line2D.End = (Point2D)line3D.End;
        }

        public static void Set( LineSeg2D line, Point2D start, Point2D end )
        {
            line.Start = start;
            line.End = end;
        }

        public static LineSeg2D Merge(LineSeg2D seg1, LineSeg2D seg2)
        {
            if ((seg1 == null) || (seg2 == null))
            {
                throw new ArgumentNullException("seg1 or seg2 is null");
            }
            LineSeg2D retVal = null;
            if (LinearEntity2DUtils.IsColinearWith(seg1, seg2))
            {
                // need to be same line
                // the segments must actually overlap
                if ( Point2DUtils.AreEqual( seg1.Start, seg2.Start ) ||
                    Point2DUtils.AreEqual( seg1.Start, seg2.End ) ||
                    Point2DUtils.AreEqual( seg1.End, seg2.Start ) ||
                    Point2DUtils.AreEqual( seg1.End, seg2.End )  ||
                    LineSeg2DUtils.IsOn( seg1, seg2.Start ) || 
                    LineSeg2DUtils.IsOn( seg1, seg2.End ) ||
                    LineSeg2DUtils.IsOn( seg2, seg1.Start ) ||
                    LineSeg2DUtils.IsOn( seg2, seg1.End ) )
                {
                    Point2D p1 = new Point2D();
                    Point2D p2 = new Point2D();
                    // We want to find two points that are the greatest distance apart
                    // and they will be the "computed" line.
                    // two of these points are on one seg and the other two are on the seg2.
                    // at this point we know the four points are collinear.
                    // so we just need to find the points that are greatest distance from the 
                    // other two.  They are uniquely identifiable based on figures that are 
                    // used to describe this problem.
                    float sd = Point2DUtils.DistanceTo(seg1.Start, seg1.End);
                    float sd11 = Point2DUtils.DistanceTo(seg1.Start, seg2.Start);
                    float sd12 = Point2DUtils.DistanceTo(seg1.Start, seg2.End);
                    if( (sd > sd11) && (sd > sd12) )
                    {
                        p1 = seg1.End;
                    }
                    else if( sd11 > sd12 )
                    {
                        p1 = seg2.Start;
                    }
                    else
                    {
                        p1 = seg2.End;
                    }


                    // the p1 point will be p2 for distances from alternative points
                    float sd21 = Point2DUtils.DistanceTo(p1, seg1.Start);
                    float sd22 = Point2DUtils.DistanceTo(p1, seg1.End);
                    float sd23 = Point2DUtils.DistanceTo(p1, seg2.Start);
                    float sd24 = Point2DUtils.DistanceTo(p1, seg2.End);
                    if ((sd21 > sd22) && (sd21 > sd23) && (sd21 > sd24))
                    {
                        p2 = seg1.Start;
                    }
                    else if ( sd22 > sd23 && (sd22 > sd24) )
                    {
                        p2 = seg1.End;
                    }
                    else if (sd23 > sd24)
                    {
                        p2 = seg2.Start;
                    }
                    else
                    {
                        p2 = seg2.End;
                    }
                    // now we have our two points
                    retVal = new LineSeg2D(p2, p1);
                }
            }

            return retVal;
        }

        public static bool IsOn(LineSeg2D seg, Point2D point)
        {
            return Point2DUtils.AreEqual(LinearEntity2DUtils.ClosestPointTo(seg, point), point);
        }

        public static bool AreSame( LineSeg2D lhs, LineSeg2D rhs )
        {
            return Point2DUtils.AreEqual( lhs.Start, rhs.Start ) && Point2DUtils.AreEqual( lhs.End, rhs.End );
        }
    }
}
