using System;
using System.Collections;
using System.Drawing;

using Daldaren.Geometry;
using Daldaren.Shared;


namespace Daldaren.Member
{
	/// <summary>
	/// Trimming and cutting operations on members.
	/// </summary>
	public sealed class Saw
	{

		#region constructors

		/// <summary>
		/// Private constructor for non-instantiable class.
		/// </summary>
		private	Saw()		
		{
		}

		#endregion

		#region methods
		
		/// <summary>
		/// Trims to a given line.
		/// </summary>
		/// <param name="member">Member to trim.</param>
		/// <param name="trimToLine">Line to trim to.</param>
		/// <param name="extendEnd">Specifies whether to trim the end or the start.</param>
		/// <returns>            
		/// true if the trim succeeds,
		/// false if the trim fails.		
		/// </returns>
		public static bool TrimToLine(IMember member, LineEq trimToLine, FaceType extendEnd) 
		{
			//get the member line along one side;
			//is it parallel to the trim line?
			Polygon4 memberPoly = MemberPoly(member);

			// A trim line parallel to the member's side never meets it, so the trim is rejected.
			LineEq parallelOne = new LineEq(memberPoly[0], memberPoly[1]);
			if (parallelOne.IsParallel(trimToLine))
			{
				return false;
			}

			// The 2D trim line is turned into a vertical plane through two of its points, raised
			// at z = 1 and z = 10.
			LineSeg seg = getSegFromEq(trimToLine);
			FPoint pointOne = seg[0];
			FPoint pointTwo = seg[1];

			Point3D trim1 = new Point3D(pointOne.X, pointOne.Y, 1.0F);
			Point3D trim2 = new Point3D(pointTwo.X, pointTwo.Y, 1.0F);
			Point3D trim3 = new Point3D(pointTwo.X, pointTwo.Y, 10.0F);
			Plane3D extendPlane = new Plane3D(trim1, trim2, trim3);
			try
			{
				// Exceptions from the member trim are reported as a plain failure.
				return member.TrimExtendToPlane(extendPlane, extendEnd);
			}
			catch
			{
				return false;
			}
			
		} // TrimToLine()

		/// <summary>
		/// Trims two members open.
		/// </summary>
		/// <param name="memberOne">Open trimmed member one.</param>
		/// <param name="memberTwo">Open trimmed member two.</param>
		/// <returns>            
		/// true if the creation of the new members succeeds,
		/// false if fails.		
		/// </returns>
		public static bool TrimOpen(IMember memberOne, IMember memberTwo) 
		{
			FaceType theFaceOne, theFaceTwo;
			
			if( memberOne == null || memberTwo == null )
			{
				return false;
			}			
			if (!GetNearestFaces(memberOne, memberTwo, out theFaceOne, out theFaceTwo)) 
			{
				return false;
			}	
					
			FaceType matingFaceOne = theFaceOne;
			FaceType matingFaceTwo = theFaceTwo;

			FPoint matingFaceOnePoint,matingFaceTwoPoint;			
			
			LineEq matingLine, remainingLine, cut;
			Polygon4 memberOnePoly, memberTwoPoly;

			memberOnePoly = MemberPoly(memberOne);
			memberTwoPoly = MemberPoly(memberTwo);

			LineEq poly1End1 = new LineEq(memberOnePoly[0], memberOnePoly[1]);
			LineEq poly1End2 = new LineEq(memberOnePoly[3], memberOnePoly[2]);
			LineEq poly2End1 = new LineEq(memberTwoPoly[0], memberTwoPoly[1]);
			LineEq poly2End2 = new LineEq(memberTwoPoly[3], memberTwoPoly[2]);

			// Only the first side of each member is compared, so this rejects members whose sides
			// are parallel.
			if (poly1End1.IsParallel(poly2End1)) 
			{
				return false;
			}

			matingFaceOnePoint = (matingFaceOne == FaceType.EndStart) ?	memberOnePoly[1] : memberOnePoly[0];
			matingFaceTwoPoint = (matingFaceTwo == FaceType.EndStart) ?	memberTwoPoly[1] : memberTwoPoly[0];


			// Of member two's two sides, the one nearer to member one's mating corner is the side
			// that member one is cut against.
			if (poly2End1.DistanceSq(matingFaceOnePoint) < poly2End2.DistanceSq(matingFaceOnePoint)) 
			{
				remainingLine = poly2End1;
			}
			else
			{
				remainingLine = poly2End2;
			}
			if (poly1End1.DistanceSq(matingFaceTwoPoint) < poly1End2.DistanceSq(matingFaceTwoPoint)) 
			{
				matingLine = poly1End1;
			}
			else
			{
				matingLine = poly1End2;
			}

			// The cut passes through the corner where member one's chosen side meets member two's
			// chosen side. Each member is then cut square to its own axis at that point.
			FPoint cutPoint = matingLine.Intersect(remainingLine);

			IMember cutMemberOne = memberOne;
			IMember cutMemberTwo = memberTwo;
				
			cut = poly1End1.Perpendicular(cutPoint);			
			try 
			{                                                        
				if(cutMemberOne==null || cutMemberTwo==null)
				
				{
					throw new System.ArgumentException("Couldn't create member copies");
				}
				if( false == TrimToLine(cutMemberOne, cut, matingFaceOne))
				{
					throw new System.ArgumentException("Unable to cut memberOne");
				}
            
				cut = poly2End1.Perpendicular(cutPoint);
				if( false == TrimToLine(cutMemberTwo, cut, matingFaceTwo))
				{
					throw new System.ArgumentException("Unable to cut memberTwo");
				}
			} 
			catch (System.Exception) 
			{
				return false;
			}              
				
			// These assignments only change the local parameters; the callers see the result
			// because the members were trimmed in place.
			memberOne = cutMemberOne;
			memberTwo = cutMemberTwo;
			return true;

		} // TrimOpen()
		
		/// <summary>
		/// Trims two members open.
		/// </summary>
		/// <param name="memberOne">Open trimmed member one.</param>
		/// <param name="memberTwo">Open trimmed member two.</param>
		/// <param name="memberOneFace">Trim on the upstream member end of memberOne.</param>
		/// <param name="memberTwoFace">Trim on the upstream member end of memberTwo.</param>
		/// <returns>            
		/// true if the creation of the new members succeeds,
		/// false if fails.		
		/// </returns>
		public static bool TrimOpen(IMember memberOne, FaceType memberOneFace,IMember memberTwo, FaceType memberTwoFace)
		{
			FaceType theFaceOne = memberOneFace;
			FaceType theFaceTwo = memberTwoFace;


			if( memberOne == null || memberTwo == null )
			{
				return false;
			}			
					
			FaceType matingFaceOne = theFaceOne;
			FaceType matingFaceTwo = theFaceTwo;

			FPoint matingFaceOnePoint,matingFaceTwoPoint;
			
			LineEq matingLine, remainingLine, cut;
			Polygon4 memberOnePoly, memberTwoPoly;

			memberOnePoly = MemberPoly(memberOne);
			memberTwoPoly = MemberPoly(memberTwo);

			LineEq poly1End1 = new LineEq(memberOnePoly[0], memberOnePoly[1]);
			LineEq poly1End2 = new LineEq(memberOnePoly[3], memberOnePoly[2]);
			LineEq poly2End1 = new LineEq(memberTwoPoly[0], memberTwoPoly[1]);
			LineEq poly2End2 = new LineEq(memberTwoPoly[3], memberTwoPoly[2]);

			if (poly1End1.IsParallel(poly2End1)) 
			{
				return false;
			}

			matingFaceOnePoint = (matingFaceOne == FaceType.EndStart) ?	memberOnePoly[1] : memberOnePoly[0];
			matingFaceTwoPoint = (matingFaceTwo == FaceType.EndStart) ?	memberTwoPoly[1] : memberTwoPoly[0];


			if (poly2End1.DistanceSq(matingFaceOnePoint) < poly2End2.DistanceSq(matingFaceOnePoint)) 
			{
				remainingLine = poly2End1;
			}
			else
			{
				remainingLine = poly2End2;
			}
			if (poly1End1.DistanceSq(matingFaceTwoPoint) < poly1End2.DistanceSq(matingFaceTwoPoint)) 
			{
				matingLine = poly1End1;
			}
			else
			{
				matingLine = poly1End2;
			}

			FPoint cutPoint = matingLine.Intersect(remainingLine);

			IMember cutMemberOne = memberOne;
			IMember cutMemberTwo = memberTwo;

			cut = poly1End1.Perpendicular(cutPoint);
			try 
			{                                                  
                if(cutMemberOne==null || cutMemberTwo==null)
				{
					throw new System.ArgumentException("Couldn't create member copies");
				}
				if( false == TrimToLine(cutMemberOne, cut, matingFaceOne))
				{
					throw new System.ArgumentException("Unable to cut memberOne");
				}
            
				cut = poly2End1.Perpendicular(cutPoint);
				if( false == TrimToLine(cutMemberTwo, cut, matingFaceTwo))
				{
					throw new System.ArgumentException("Unable to cut memberTwo");
				}
			} 
			catch (System.Exception) 
			{
				return false;
			}              
            
			memberOne = cutMemberOne;
			memberTwo = cutMemberTwo;
      
			return true;
		} // TrimOpen()

		/// <summary>
		/// Finds two points that lie 'distance' away from a line that passes through specified point.
		/// The distance is measured in a direction perpendicular to the line.
		/// </summary>
		/// <param name="aLine">The line.</param>
		/// <param name="referencePoint">The specified point on the line.</param>
		/// <param name="distance">The perpendicular distance away from the line.</param>
		/// <param name="point1">The output point one.</param>
		/// <param name="point2">The output point two.</param>
		/// <returns></returns>
		private static bool getPointAtDistance(LineEq aLine, FPoint referencePoint, float distance, out FPoint point1, out FPoint point2)
		{
			// The vector (A, B) is used as the normal to the line.
			FPoint orthogonalVector = new FPoint(aLine.A,aLine.B);
			orthogonalVector = orthogonalVector.NormalizedVector();

			point1 = referencePoint + orthogonalVector * distance;
			point2 = referencePoint - orthogonalVector * distance;

			// The result is false when both coefficients are within tolerance of zero, because
			// then the line has no usable direction.
			if( Math.Abs(aLine.A) > Units.ToleranceDistance || Math.Abs(aLine.B) > Units.ToleranceDistance)
			{
				return true;
			}
			else
			{
				return false;
			}
		} // getPointAtDistance()

		/// <summary>
		/// Trims two members in a mitre.
		/// </summary>
		/// <param name="memberOne">Mitre trimmed member one.</param>
		/// <param name="memberTwo">Mitre trimmed member two.</param>
		/// <param name="memberOneFace">Trim on the upstream member end of memberOne.</param>
		/// <param name="memberTwoFace">Trim on the upstream member end of memberTwo.</param>
		/// <returns>            
		/// true if the creation of the new members succeeds,
		/// false if fails.		
		/// </returns>
		private static bool TrimMitre(IMember memberOne, FaceType memberOneFace,IMember memberTwo, FaceType memberTwoFace)
		{
			FaceType theFaceOne = memberOneFace;
			FaceType theFaceTwo = memberTwoFace;


			if( memberOne == null || memberTwo == null )
			{
				return false;
			}			
					
			FaceType matingFaceOne = theFaceOne;
			FaceType matingFaceTwo = theFaceTwo;

			FPoint matingFaceOnePoint,matingFaceTwoPoint;
			
			LineEq matingLine, remainingLine;
			Polygon4 memberOnePoly, memberTwoPoly;

			memberOnePoly = MemberPoly(memberOne);
			memberTwoPoly = MemberPoly(memberTwo);

			LineEq poly1End1 = new LineEq(memberOnePoly[0], memberOnePoly[1]);
			LineEq poly1End2 = new LineEq(memberOnePoly[3], memberOnePoly[2]);
			LineEq poly2End1 = new LineEq(memberTwoPoly[0], memberTwoPoly[1]);
			LineEq poly2End2 = new LineEq(memberTwoPoly[3], memberTwoPoly[2]);

			if (poly1End1.IsParallel(poly2End1)) 
			{
				return false;
			}

			matingFaceOnePoint = (matingFaceOne == FaceType.EndStart) ?	memberOnePoly[1] : memberOnePoly[0];
			matingFaceTwoPoint = (matingFaceTwo == FaceType.EndStart) ?	memberTwoPoly[1] : memberTwoPoly[0];

			LineEq mating,remaining;

			// Sides are paired as mating and remaining on each member; the mitre runs from the
			// crossing of the mating sides to the crossing of the remaining sides.
			if (poly2End1.DistanceSq(matingFaceOnePoint) < poly2End2.DistanceSq(matingFaceOnePoint)) 
			{
				mating = poly2End1;
				remaining = poly2End2;
			}
			else
			{
				mating = poly2End2;
				remaining = poly2End1;
			}
			if (poly1End1.DistanceSq(matingFaceTwoPoint) < poly1End2.DistanceSq(matingFaceTwoPoint)) 
			{
				matingLine = poly1End1;
				remainingLine = poly1End2;
			}
			else
			{
				matingLine = poly1End2;
				remainingLine = poly1End1;
			}

			FPoint cutPoint = remainingLine.Intersect(remaining);

			LineEq mitreLine = new LineEq(matingLine.Intersect(mating),cutPoint);

			bool trimed = true;
			
			try 
			{
				// Both members are trimmed to the same mitre line. If member two fails, member one
				// stays trimmed.
				if( false == TrimToLine(memberOne, mitreLine, memberOneFace))
				{
					throw new System.ArgumentException("Unable to cut memberOne");
				}
            
				if( false == TrimToLine(memberTwo, mitreLine, memberTwoFace))
				{
					throw new System.ArgumentException("Unable to cut memberTwo");
				}
			} 
			catch (System.Exception) 
			{
				trimed = false;
			}  

			return trimed;
		} // TrimMitre()

		/// <summary>
		/// Trims two members in a mitre.
		/// </summary>
		/// <param name="memberOne">Mitre trimmed member one.</param>
		/// <param name="memberTwo">Mitre trimmed member two.</param>
		/// <returns>            
		/// true if the creation of the new members succeeds,
		/// false if fails.		
		/// </returns>
		public static bool TrimMitre(IMember memberOne, IMember memberTwo)
		{
			if( memberOne == null || memberTwo == null )
			{
				return false;
			}			
			FaceType theFaceOne, theFaceTwo;
			if (!GetNearestFaces(memberOne, memberTwo, out theFaceOne, out theFaceTwo)) 
			{
				return false;
			}	
			return TrimMitre(memberOne, theFaceOne, memberTwo, theFaceTwo);
		} // TrimMitre()

		/// <summary>
		/// Trims two members in an overlap.
		/// </summary>
		/// <param name="memberOne">Overlap trimmed member one.</param>
		/// <param name="memberOneFace">Trim on the upstream member end of memberOne.</param>
		/// <param name="memberTwo">Overlap trimmed member two.</param>
		/// <param name="memberTwoFace">Trim on the upstream member end of memberTwo.</param>
		/// <returns></returns>
		private static bool TrimOverlap(IMember memberOne, FaceType memberOneFace,IMember memberTwo, FaceType memberTwoFace)
		{
			FaceType theFaceOne = memberOneFace;
			FaceType theFaceTwo = memberTwoFace;


			if( memberOne == null || memberTwo == null )
			{
				return false;
			}			
					
			FaceType matingFaceOne = theFaceOne;
			FaceType matingFaceTwo = theFaceTwo;

			FPoint matingFaceOnePoint,matingFaceTwoPoint;
			
			LineEq firstMatching, secondMatching;
			Polygon4 memberOnePoly, memberTwoPoly;

			memberOnePoly = MemberPoly(memberOne);
			memberTwoPoly = MemberPoly(memberTwo);

			LineEq poly1End1 = new LineEq(memberOnePoly[0], memberOnePoly[1]);
			LineEq poly1End2 = new LineEq(memberOnePoly[3], memberOnePoly[2]);
			LineEq poly2End1 = new LineEq(memberTwoPoly[0], memberTwoPoly[1]);
			LineEq poly2End2 = new LineEq(memberTwoPoly[3], memberTwoPoly[2]);

			if (poly1End1.IsParallel(poly2End1)) 
			{
				return false;
			}

			matingFaceOnePoint = (matingFaceOne == FaceType.EndStart) ?	memberOnePoly[1] : memberOnePoly[0];


			// For the overlap, member one is trimmed to the far side of member two, so it runs
			// right across member two.
			if (poly2End1.DistanceSq(matingFaceOnePoint) > poly2End2.DistanceSq(matingFaceOnePoint)) 
			{
				firstMatching = poly2End1;
			}
			else
			{
				firstMatching = poly2End2;
			}
			matingFaceTwoPoint = (matingFaceTwo == FaceType.EndStart) ?	memberTwoPoly[1] : memberTwoPoly[0];

			// Member two is trimmed to whichever side of member one lies nearer its mating corner.
			if (poly1End1.DistanceSq(matingFaceTwoPoint) > poly1End2.DistanceSq(matingFaceTwoPoint)) 
			{
				secondMatching = poly1End2;
			}
			else
			{
				secondMatching = poly1End1;
			}

			try
			{
				if( false == TrimToLine(memberOne, firstMatching, memberOneFace))
				{
					throw new System.ArgumentException("Unable to cut memberOne");
				}

				if( false == TrimToLine(memberTwo, secondMatching, memberTwoFace))
				{
					throw new System.ArgumentException("Unable to cut memberTwo");
				}
			}
			catch (System.Exception)
			{
				return false;
			}
                    
			return true;
		} // TrimOverlap()

		/// <summary>
		/// Trims two members in an overlap.
		/// </summary>
		/// <param name="memberOne">Overlap trimmed member one.</param>
		/// <param name="memberTwo">Overlap trimmed member two.</param>
		/// <returns>            
		/// true if the creation of the new members succeeds,
		/// false if fails.		
		/// </returns>
		public static bool TrimOverlap(IMember memberOne, IMember memberTwo)
		{
			if( memberOne == null || memberTwo == null )
			{
				return false;
			}			
			FaceType theFaceOne, theFaceTwo;
			if (!GetNearestFaces(memberOne, memberTwo, out theFaceOne, out theFaceTwo)) 
			{
				return false;
			}	
			return TrimOverlap(memberOne, theFaceOne, memberTwo, theFaceTwo);
		} // TrimOverlap()

		/// <summary>
		/// Gets the polygon from the side view.
		/// </summary>
		/// <param name="member">The Member.</param>
		/// <returns>Polygon4.</returns>
		private static Polygon4 MemberSidePoly(IMember member)
		{
			ArrayList topBackPoints = member.ExtractTopBackPoints();
			ArrayList topFrontPoints = member.ExtractTopFrontPoints();
				
			// The front and back edge points are ordered so that polygon indices 0 and 1 run along
			// one long side and 3 and 2 run along the other.
			return new Polygon4(((Point3D)topFrontPoints[0]).Point2D(),
				((Point3D)topFrontPoints[1]).Point2D(),
				((Point3D)topBackPoints[1]).Point2D(),
				((Point3D)topBackPoints[0]).Point2D());
		} // MemberSidePoly()

		/// <summary>
		/// Cut the end of the given member to make it square.
		/// </summary>
		/// <param name="member">Member to be square cutted.</param>
		/// <param name="selectedEnd">The end to be cut in, must be FaceType.EndEnd or FaceType.EndStart</param>
		/// <param name="isLongCut">indicates if the cut is a long cut</param>
		/// <returns>            
		/// true if square cut is successfusl,
		/// false if failed.		
		/// </returns>
		public static bool SquareCutEnd(IMember member, FaceType selectedEnd, bool isLongCut)
		{
			Polygon4 memberPoly;

			// The side view is used only for non-Poly4 members on short cuts; this needs at least
			// two points in each extracted list.
			if(member.IsPoly4() || isLongCut)
			{
				memberPoly = MemberPoly(member);
			} 
			else
			{
				memberPoly = MemberSidePoly(member);
			}

			LineEq lineEq1 = new LineEq(memberPoly[0], memberPoly[1]);
			LineEq lineEq2 = lineEq1.Perpendicular(memberPoly[0]);
			LineEq lineEq3 = lineEq1.Perpendicular(memberPoly[1]);
			FPoint startPoint;

			if (selectedEnd  == FaceType.EndStart) 
			{
				if (isLongCut) 
				{
					// On a long cut the corner farther from the end is chosen, so the square cut
					// keeps the full length. On a short cut the nearer corner is chosen instead.
					startPoint = (lineEq3.DistanceSq(memberPoly[0]) < lineEq3.DistanceSq(memberPoly[3])) ? 
						memberPoly[3] : memberPoly[0];
				} 
				else 
				{
					startPoint = (lineEq3.DistanceSq(memberPoly[0]) < lineEq3.DistanceSq(memberPoly[3])) ? 
						memberPoly[0] : memberPoly[3];
				}
			} 
			else 
			{
				if (isLongCut) 
				{
					startPoint = (lineEq2.DistanceSq(memberPoly[1]) < lineEq2.DistanceSq(memberPoly[2])) ? 
						memberPoly[2] : memberPoly[1];
				} 
				else 
				{
					startPoint = (lineEq2.DistanceSq(memberPoly[1]) < lineEq2.DistanceSq(memberPoly[2])) ? 
						memberPoly[1] : memberPoly[2];
				}
			}

			LineEq cut = lineEq1.Perpendicular(startPoint);

			IMember squaredMember = member;

			try 
			{                  
				if(squaredMember==null)
				{
					throw new System.ArgumentException("Couldn't create member copy");
				}
				if( false == TrimToLine(squaredMember, cut, selectedEnd))
				{
					throw new System.ArgumentException("Unable to cut member");
				}
			} 
			catch (System.Exception) 
			{
				return false;
			}              
                      
			member = squaredMember;

			return true;
		} // SquareCutEnd()

		/// <summary>
		/// Get a segment from the given line's intersection point with the screen boundeary.
		/// </summary>
		/// <param name="line">Line from which to find segment.</param>
		/// <returns>Segment.</returns>
		private static LineSeg getSegFromEq(LineEq line) 
		{
			FPoint start, end;

			const double epsilon = 1.0E-4;
			// Lines that are not near vertical are sampled at x = 1 and x = 2. Near-vertical lines
			// are sampled at y = 1 and y = 5 at their x intercept.
			if (Math.Abs(line.B) > epsilon) 
			{
				float slope = -line.A / line.B;
				float offset = -line.C / line.B;

				start = new FPoint(1.0F, slope * 1.0F + offset);         
				end = new FPoint(2.0F, slope * 2.0F + offset);
			}
			else
			{
				start = new FPoint((line.A != 0.0F) ? -line.C / line.A : 1.0F, 1.0F);
				end = new FPoint((line.A != 0.0F) ? -line.C / line.A : 1.0F, 5.0F);
			}

			return new LineSeg(start, end);
		} // getSegFromEq()

		/// <summary>
		/// Get a polygon bounds the member.
		/// </summary>
		/// <param name="member">The member.</param>
		/// <returns>Polygon4</returns>
		public static Polygon4 BoundingPoly(IMember member)
		{
			float maxX = Single.NegativeInfinity;
			float minX = Single.PositiveInfinity;
			float maxY = Single.NegativeInfinity;
			float minY = Single.PositiveInfinity;
				
			// Only the first view collection is scanned. If it has no points, the infinities
			// remain in the result.
			foreach (CFaceView fv in (member.View(ViewDirection.GlobalZ, -1)[0] as CMemberViewCollection))
			{
				foreach (FPoint pt in fv)
				{					
					if (pt.X > maxX) 
					{
						maxX = pt.X;
					}
					if (pt.Y > maxY) 
					{
						maxY = pt.Y;
					}
					if (pt.X < minX) 
					{
						minX = pt.X;
					}
					if (pt.Y < minY) 
					{
						minY = pt.Y;
					}
				}
			}
			return new Polygon4(minX, minY, maxX, minY, maxX, maxY, minX, maxY);
		} // BoundingPoly()
		

		/// <summary>
		/// Gets the Polygon from the Plan View of the member
		/// </summary>
		/// <param name="member"></param>
		/// <returns></returns>
		public static Polygon4 MemberPoly(IMember member)
		{
			bool polyCreated = false;
			PointF[] planPoints = new PointF[4];
			if (member.IsPoly4())
			{
				ArrayList viewCol = member.View(ViewDirection.GlobalZ, -1);
				foreach (CFaceView cfv in (viewCol[0] as CMemberViewCollection))
				{
					if (cfv.Count == 4)
					{
						// The face points are rotated by one index so that indices 0 to 1 follow a
						// long side, matching the ordering the trim routines expect.
						planPoints[3] = new PointF(cfv[0].X, cfv[0].Y);
						planPoints[0] = new PointF(cfv[1].X, cfv[1].Y);
						planPoints[1] = new PointF(cfv[2].X, cfv[2].Y);
						planPoints[2] = new PointF(cfv[3].X, cfv[3].Y);
						polyCreated = true;
					}
				}
				// When there are several view collections, corners 3 and 2 are taken from the last
				// one, which gives a polygon that spans two faces.
				if(viewCol.Count > 1)
				{
					foreach (CFaceView cfv in (viewCol[viewCol.Count - 1] as CMemberViewCollection))
					{
						if (cfv.Count == 4)
						{
							planPoints[3] = new PointF(cfv[0].X, cfv[0].Y);
							planPoints[2] = new PointF(cfv[3].X, cfv[3].Y);
						}
					}
				}
			}
			// If no four-point face was found, the member's bounding plan polygon is used.
			if (!polyCreated)
				return member.GetBoundingPlanPolygon();
			return new Polygon4((FPoint)planPoints[0],(FPoint)planPoints[1],(FPoint)planPoints[2],(FPoint)planPoints[3]);
		} // MemberPoly()

		/// <summary>
		/// Gets the two nearest faces.
		/// </summary>
		/// <param name="memberOne">memberOne to be tested.</param>
		/// <param name="memberTwo">memberTwo to be tested.</param>
		/// <param name="memberOneFace">Out the nearest face on memberOne.</param>
		/// <param name="memberTwoFace">Out the nearest face on memberTwo.</param>
		/// <returns></returns>
		public static bool GetNearestFaces(IMember memberOne, IMember memberTwo, out FaceType memberOneFace, out FaceType memberTwoFace)
		{
			FaceType matingFaceOne = FaceType.EndStart;
			FaceType matingFaceTwo = FaceType.EndStart;
			memberOneFace = matingFaceOne;
			memberTwoFace = matingFaceTwo;

			Polygon4 memberOnePoly, memberTwoPoly;

			memberOnePoly = MemberPoly(memberOne);
			memberTwoPoly = MemberPoly(memberTwo);

			LineEq poly1End1 = new LineEq(memberOnePoly[0], memberOnePoly[1]);
			LineEq poly2End1 = new LineEq(memberTwoPoly[0], memberTwoPoly[1]);
			LineEq poly1End2 = new LineEq(memberOnePoly[3], memberOnePoly[2]);
			LineEq poly2End2 = new LineEq(memberTwoPoly[3], memberTwoPoly[2]);

			if (poly1End1.IsParallel(poly2End1)) 
			{
				return false;
			}

			FPoint f1 = poly1End1.Intersect(poly2End1);
			FPoint f2 = poly1End1.Intersect(poly2End2);
			FPoint f3 = poly1End2.Intersect(poly2End1);
			FPoint f4 = poly1End2.Intersect(poly2End2);

			// The joint centre is taken as the average of the four crossings of the members'
			// sides. The end of each member whose start corner lies nearer to it is treated as the
			// mating end.
			FPoint centerP = new FPoint((f1.X + f2.X + f3.X + f4.X)/4,(f1.Y + f2.Y + f3.Y + f4.Y)/4);			

			if(memberOnePoly[0].Distance(centerP) < memberOnePoly[1].Distance(centerP))
			{
				memberOneFace = FaceType.EndStart;
			}
			else
			{
				memberOneFace = FaceType.EndEnd;
			}
			if(memberTwoPoly[0].Distance(centerP) < memberTwoPoly[1].Distance(centerP))
			{
				memberTwoFace = FaceType.EndStart;
			}
			else
			{
				memberTwoFace = FaceType.EndEnd;
			}

			return true;
		} // GetNearestFaces()

		#endregion
}
}
