namespace LormeNix.TrussHelper.NorthAmericaPlugin
{

    using LormeNix.Common.JobManSettings;
    using LormeNix.FabricatedItems;

    using LormeNix.Geometry;
    using LormeNix.Geometry.Utilities;

    using LormeNix.Pieces;

    using System;

    /// <summary>
    /// Geometry tests on members and their mitre lines, where a mitre is kept as a line A*x + B*y +
    /// C = 0 and an all-zero line means no mitre.
    /// </summary>
    internal static class MitreUtils
    {
        #region Methods

        /// <summary>
        /// Clear Mitre Info.
        /// </summary>
        /// <param name="ln"> Input Line location </param>
        public static void ClearMitre(Line ln)
        {
            ln.Initialize();
        }

        /// <summary>
        /// Check if Member member is Mitred.
        /// </summary>
        /// <param name="mp"> Member Location </param>
        /// <returns> Boolean value </returns>
        public static bool IsMemberMitred(Member mp)
        {
            // Members that are not Parts.WoodMember, and null, are never reported as mitred.
            Parts.WoodMember m = mp as Parts.WoodMember;
            if (m != null)
            {
                // Either end counts, and at each end either a plumb or a square mitre is enough.
                if (IsMitrePresent(m.End1.BevelInfo.PlumbMitre) ||
                    IsMitrePresent(m.End1.BevelInfo.SquareMitre) ||
                    IsMitrePresent(m.End2.BevelInfo.PlumbMitre) ||
                    IsMitrePresent(m.End2.BevelInfo.SquareMitre))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if Mitre Line is present in Line Location.
        /// </summary>
        /// <param name="ln"> Line location </param>
        /// <returns> Boolean value </returns>
        public static bool IsMitrePresent(Line ln)
        {
            if (ln != null)
            {
                // A line whose A, B and C are all near zero is how an unset mitre is stored, so it
                // counts as absent even though the object exists.
                if (Tolerance.IsNearZero(ln.A) && Tolerance.IsNearZero(ln.B) && Tolerance.IsNearZero(ln.C))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if Opposite signed Mitre line is present in Line location.
        /// </summary>
        /// <param name="ln"> Line location </param>
        /// <returns> Boolean value </returns>
        public static bool IsOppositeSignMitrePresent(Line ln)
        {
            // the following rejects nonexistent mitres, or (almost certainly happening with default engine on bevelled chords)
            // mitres that are close to being at the right angle compared to the chord/web web,
            // and just accepts mitres where a*b are opposite signs (i.e - and + or + and -)
            if (ln != null)
            {
                // The product A*B must be negative and also not near zero, so a mitre with A or B
                // near zero (close to horizontal or vertical) is neither opposite nor same sign.
                if (((ln.A * ln.B) < 0) && (Tolerance.IsNearZero((ln.A * ln.B)) == false))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Check if same signed Mitre line is present in Line location.
        /// </summary>
        /// <param name="ln"> Line location </param>
        /// <returns> Boolean value </returns>
        public static bool IsSameSignMitrePresent(Line ln)
        {
            // the following rejects nonexistent mitres, or (almost certainly happening with default engine on bevelled chords)
            // mitres that are close to being at the right angle compared to the chord/web web,
            // and just accepts mitres where a*b are same signs (i.e + and + or - and -)
            if (ln != null)
            {
                // Mirror of the opposite-sign test: A*B must be positive and clear of the zero
                // tolerance.
                if (((ln.A * ln.B) > 0) && (Tolerance.IsNearZero((ln.A * ln.B)) == false))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Check if Left Mitre line is present.
        /// </summary>
        /// <param name="mp"> Member location </param>
        /// <param name="leftEnd"> Is Member Lft Ended </param>
        /// <param name="ln"> Line location </param>
        /// <returns> Boolean value </returns>
        public static bool IsLeftMitrePresent(Member mp, bool leftEnd, Line ln)
        {
            if ((mp != null) && (ln != null))
            {
                // Three flips decide the side, and each flip inverts the answer, so two flips
                // cancel: a negative centre-line angle, a right end, and an opposite-sign mitre.
                bool bLeftMitre = true;
                // calculate the orientation of a mitre that was based on this line
                if (Lines.GetLineAngle(mp.MLine[LineLocn.Center].ln) < 0.0F)
                {
                    bLeftMitre = !bLeftMitre;
                }
                if (leftEnd == false)
                {
                    bLeftMitre = !bLeftMitre;
                }

                // note that the IsOppositeSignMitrePresent() method that is called, sees whether the mitre A and B values have opposite signs,
                // including when a value is equal to 0 or near 0,
                // and then IsOppositeSignMitrePresent() returns false in those cases.
                // Only when A and B are comparable in magnitude and both meaningful, do we call them opposite or same signs.
                if (MitreUtils.IsOppositeSignMitrePresent(ln) == true)
                {
                    // A mitre with A or B near zero never flips here, so it keeps the side given
                    // by member angle and end alone.
                    bLeftMitre = !bLeftMitre;
                }
                return bLeftMitre;
            }
            return false;
        }

        /// <summary>
        /// Check if Right Mitre line is present.
        /// </summary>
        /// <param name="mp"> Member location </param>
        /// <param name="leftEnd"> Is Member Lft Ended </param>
        /// <param name="ln"> Line location </param>
        /// <returns> Boolean value </returns>
        public static bool IsRightMitrePresent(Member mp, bool leftEnd, Line ln)
        {
            // Right is the exact complement of left, except that null inputs give false for both.
            if ((mp != null) && (ln != null))
            {
                return !IsLeftMitrePresent(mp, leftEnd, ln);
            }
            return (false);
        }

        /// <summary>
        /// Check if member is Vertical.
        /// </summary>
        /// <param name="mp"> Member location </param>
        /// <returns> Boolean value </returns>
        public static bool IsMemberVertical(Member mp)
        {
            if (mp != null)
            {
                // NOTE that we worry more about the centre line being vertical, than the left and right lines
                //
                // for textbook webs, the left and right lines are parallel,
                // in which case we would have to worry about both A and B being near zero.
                //
                // They could be non-parallel and vertical in degenerate cases,
                // and then only enforcing a zero B would not allow A to be near zero for a strictly vertical line.
                // We'll ignore these for now.
                if (Tolerance.IsNearEqual((double)(mp.MLine[LineLocn.Center].ln.B), 0.0, 0.001f) == false)
                {
                    return false;
                }
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Check if member is Vertical Exclusively.
        /// </summary>
        /// <param name="mp"> Member location </param>
        /// <returns> Boolean value </returns>
        public static bool IsMemberVerticalEx(Member mp)
        {
            if (mp != null)
            {
                // Stricter than IsMemberVertical: the left, right and centre lines must all have B
                // within 0.001 of zero.
                if ((Tolerance.IsNearEqual((double)(mp.MLine[LineLocn.Left].ln.B), 0.0, 0.001f) == false)
                    || (Tolerance.IsNearEqual((double)(mp.MLine[LineLocn.Right].ln.B), 0.0, 0.001f) == false)
                    || (Tolerance.IsNearEqual((double)(mp.MLine[LineLocn.Center].ln.B), 0.0, 0.001f) == false)
                    )
                {
                    return false;
                }
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Get Y Coordinates for Mitre.
        /// </summary>
        /// <param name="mp"> Member location </param>
        /// <param name="polygon"> The polygon that defines the chord where the web polygon web meets the chord </param>
        /// <param name="x0"> The X value of the left circle </param>
        /// <param name="xl"> The X value of the right circle </param>
        /// <param name="y"> Y Coordinates value output </param>
        /// <param name="clockwise"> Check if Clockwise </param>
        /// <returns> integer value </returns>
        public static int GetMitreYCoord(Member mp, Polygon2D polygon, float x0, float xl, out float[] y, bool clockwise)
        {
            // y is indexed by the Mitre enum (TopLeft, BottomLeft, TopRight, BottomRight), so it
            // needs four slots.
            y = new float[4];
            // float.MaxValue marks an endpoint the polygon search did not fill, and the code tests
            // for it below.
            Point2D ptTemp = new Point2D(float.MaxValue, float.MaxValue);
            LineSeg2D lsSide = new LineSeg2D(ptTemp, ptTemp);

            Line l1 = mp.MLine[LineLocn.Left].ln;
            Line l2 = mp.MLine[LineLocn.Right].ln;

            int iPolyIndx0 = -1, iPolyIndx1 = -1;
            // The vertical line at x0 gives the two left heights, and the one at xl later gives
            // the right heights.
            Line ln = Lines.CalcLineVert(x0);

            iPolyIndx0 = iPolyIndx1 = MitreUtils.iIntersectLineSegWithPolygonLines(lsSide, ln, polygon);

            // MPIMT-68 
            if (iPolyIndx0 == ((int)(polygon.Count - 1)))
            {
                iPolyIndx1 = 0;
            }
            else
            {
                iPolyIndx1 = iPolyIndx0 + 1;
            }

            // If the polygon search left either endpoint unset, both heights come from the
            // member's own left and right lines instead.
            if ((Tolerance.IsNearEqual(lsSide[0].x, (double)float.MaxValue) == true)
                || ((Tolerance.IsNearEqual(lsSide[1].x, (double)float.MaxValue) == true))
                )
            {
                ptTemp = lsSide[0];
                Point2DUtils.IntersectLines(out ptTemp, ln, l1);
                lsSide[0] = ptTemp;

                ptTemp = lsSide[1];
                Point2DUtils.IntersectLines(out ptTemp, ln, l2);
                lsSide[1] = ptTemp;
            }

            // Winding order decides whether a falling or a rising edge means the first
            // intersection is the top one.
            if (clockwise == true)
            {
                y[(int)(Mitre.TopLeft)] = (polygon[iPolyIndx0].y > polygon[iPolyIndx1].y) ? lsSide[0].y : lsSide[1].y;
                y[(int)(Mitre.BottomLeft)] = (polygon[iPolyIndx0].y > polygon[iPolyIndx1].y) ? lsSide[1].y : lsSide[0].y;
            }
            else
            {
                y[(int)(Mitre.TopLeft)] = (polygon[iPolyIndx0].y < polygon[iPolyIndx1].y) ? lsSide[1].y : lsSide[0].y;
                y[(int)(Mitre.BottomLeft)] = (polygon[iPolyIndx0].y < polygon[iPolyIndx1].y) ? lsSide[0].y : lsSide[1].y;
            }

            Line lr = Lines.CalcLineVert(xl);

            // The segment is reset to the sentinel so the right-hand search cannot reuse the
            // left-hand results.
            ptTemp = new Point2D(float.MaxValue, float.MaxValue);
            lsSide[0] = ptTemp;
            lsSide[1] = ptTemp;

            iPolyIndx0 = iPolyIndx1 = MitreUtils.iIntersectLineSegWithPolygonLines(lsSide, lr, polygon);

            // MPIMT-68 
            if (iPolyIndx0 == ((int)(polygon.Count - 1)))
            {
                iPolyIndx1 = 0;
            }
            else
            {
                iPolyIndx1 = iPolyIndx0 + 1;
            }

            if ((Tolerance.IsNearEqual(lsSide[0].x, (double)float.MaxValue) == true)
                || ((Tolerance.IsNearEqual(lsSide[1].x, (double)float.MaxValue) == true))
                )
            {
                ptTemp = lsSide[0];
                // The sides are swapped here (l2 first, then l1), the reverse of the left-hand
                // fallback.
                Point2DUtils.IntersectLines(out ptTemp, lr, l2);
                lsSide[0] = ptTemp;

                ptTemp = lsSide[1];
                Point2DUtils.IntersectLines(out ptTemp, lr, l1);
                lsSide[1] = ptTemp;
            }

            if (clockwise == true)
            {
                y[(int)(Mitre.TopRight)] = (polygon[iPolyIndx0].y > polygon[iPolyIndx1].y) ? lsSide[0].y : lsSide[1].y;
                y[(int)(Mitre.BottomRight)] = (polygon[iPolyIndx0].y > polygon[iPolyIndx1].y) ? lsSide[1].y : lsSide[0].y;
            }
            else
            {
                y[(int)(Mitre.TopRight)] = (polygon[iPolyIndx0].y < polygon[iPolyIndx1].y) ? lsSide[1].y : lsSide[0].y;
                y[(int)(Mitre.BottomRight)] = (polygon[iPolyIndx0].y < polygon[iPolyIndx1].y) ? lsSide[0].y : lsSide[1].y;
            }
            // Only the edge index found for the right side (xl) is returned.
            return iPolyIndx0;
        }

        /// <summary>
        /// Get X Value of Line.
        /// </summary>
        /// <param name="l"> Line location </param>
        /// <param name="y"> Height value </param>
        /// <returns> X Value value </returns>
        public static float GetXValueOfLine(Line l, float y)
        {
            // Solves A*x + B*y + C = 0 for x. For example A=1, B=2, C=-10 and y=3 give x=4. A
            // near-zero A (a horizontal line) divides by zero.
            return (-y * l.B - l.C) / l.A;
        }

        /// <summary>
        /// Check if mitres are same.
        /// </summary>
        /// <param name="lnp1"> Line1 location </param>
        /// <param name="lnp2"> Line2 location </param>
        /// <param name="fTol"> Tolerance value </param>
        /// <returns> Boolean value </returns>
        public static bool AreMitresSame(Line lnp1, Line lnp2, float fTol)
        {
            // All three coefficients are compared raw and not normalised, so the same line scaled
            // by a factor does not count as the same mitre.
            if (Tolerance.IsNearEqual(lnp1.A, lnp2.A, fTol) &&
                Tolerance.IsNearEqual(lnp1.B, lnp2.B, fTol) &&
                Tolerance.IsNearEqual(lnp1.C, lnp2.C, fTol))
            {
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// "The locations where the polygon is at the right angle to the web, use this to figure out which side of the polygon we should intersect.
        /// This may only be necessary for chords with block members that include a horizontal line at both ends."
        /// </summary>
        /// <param name="fp"> fp value </param>
        /// <param name="vertLine"> Line location </param>
        /// <param name="polygon"> polygon reference </param>
        /// <returns> Integer output </returns>
        public static int iIntersectLineSegWithPolygonLines(LineSeg2D fp, Line vertLine, Polygon2D polygon)
        {
            // Row 0 holds the first vertical edge found and row 1 holds the next one; each row is
            // a start and end vertex index.
            int[,] iIndex = new int[2, 2];
            float fDist1 = float.MaxValue;
            float fDist2 = float.MaxValue;
            Line[] lines = new Line[2];

            float tol = LormeNix.Geometry.Utilities.Tolerance.Onemm;

            iIndex[0, 0] = iIndex[0, 1] = iIndex[1, 0] = iIndex[1, 1] = int.MaxValue;
            // The closing edge from the last vertex back to vertex 0 is not part of this scan.
            for (int i = 0; i < (polygon.Count - 1); i++)
            {
                // fDist1 stays at MaxValue until the first vertical edge is found, and after that
                // every later vertical edge falls through to the second slot.
                if (Tolerance.IsNearEqual(fDist1, (double)float.MaxValue, tol))
                {
                    if ((Tolerance.IsNearEqual(polygon[i].x, polygon[i + 1].x, tol) == true)
                        && (Tolerance.IsNearEqual(polygon[i].y, polygon[i + 1].y, tol) == false)
                        )
                    {
                        // The test line comes from Lines.CalcLineVert, and C is used here as its x
                        // position, giving the horizontal distance to the edge.
                        fDist1 = Math.Abs(vertLine.C - polygon[i].x);
                        iIndex[0, 0] = i;
                        iIndex[0, 1] = i + 1;
                        // Skipping the rest of the loop stops one edge from filling both slots.
                        continue;
                    }
                }
                if (Tolerance.IsNearEqual(fDist2, (double)float.MaxValue, tol))
                {
                    if ((Tolerance.IsNearEqual(polygon[i].x, polygon[i + 1].x, tol) == true)
                        && (Tolerance.IsNearEqual(polygon[i].y, polygon[i + 1].y, tol) == false))
                    {
                        fDist2 = Math.Abs(vertLine.C - polygon[i].x);
                        iIndex[1, 0] = i;
                        iIndex[1, 1] = i + 1;
                    }
                }
            }

            // With no vertical edge, 0 is returned and fp is not touched, so callers still see the
            // sentinel and fall back to the member lines.
            if (Tolerance.IsNearEqual(fDist1, (double)float.MaxValue, tol)
                && Tolerance.IsNearEqual(fDist2, (double)float.MaxValue, tol))
            {
                // there is no side that is at the right angle. In that case, we just use the last point of the polygon against the first point
                return (0);
            }
            else
            {
                // there is at least one side at the right angle
                if (fDist2 < fDist1)
                {
                    // Of the two vertical edges, the one nearer the test line is used.
                    iIndex[0, 0] = iIndex[1, 0];
                    iIndex[0, 1] = iIndex[1, 1];
                }
                // The edges just before and just after the vertical edge are intersected with the
                // test line, wrapping at both ends of the vertex list.
                if (iIndex[0, 0] != 0)
                {
                    Lines.iCalcLinePointPoint(out lines[0], polygon[iIndex[0, 0]], polygon[iIndex[0, 0] - 1], 0.0f);
                }
                else
                {
                    // MPIMT-68 
                    Lines.iCalcLinePointPoint(out lines[0], polygon[iIndex[0, 0]], polygon[(int)(polygon.Count - 1)], 0.0f);
                }
                if (iIndex[0, 1] != ((int)(polygon.Count - 1)))
                {
                    Lines.iCalcLinePointPoint(out lines[1], polygon[iIndex[0, 1]], polygon[iIndex[0, 1] + 1], 0.0f);
                }
                else
                {
                    // MPIMT-68 
                    Lines.iCalcLinePointPoint(out lines[1], polygon[iIndex[0, 1]], polygon[0], 0.0f);
                }


                Point2D pt = fp[0];
                Point2DUtils.IntersectLines(out pt, lines[0], vertLine);
                fp[0] = pt;

                pt = fp[1];
                Point2DUtils.IntersectLines(out pt, lines[1], vertLine);
                fp[1] = pt;

                // fp[0] is always left as the higher of the two points.
                if (fp[0].y < fp[1].y)
                {
                    Point2D pt1 = fp[0];
                    fp[0] = fp[1];
                    fp[1] = pt1;
                }
                return (iIndex[0, 0]);
            }
        }

        #endregion Methods
    }
}
