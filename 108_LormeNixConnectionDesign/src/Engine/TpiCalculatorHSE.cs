/*
 * Checks whether a girder chord is deep enough for a connection under a downward load, using
 * US-unit limits. CheckGirderChordDepthUS drives the work. It finds the chord that contains the
 * connection center and collects the collinear chords spliced to it. It then measures how far the
 * connection lies from the chain's nearer end and whether bearings sit close by, and hands those
 * results to a fresh instance. GirderChordDepthUS fills the instance fields step by step, and
 * CheckGirderTpiRule reads x, y, c and de, so it may run only after they are set; the success
 * field carries the verdict back.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Analogs.Analysis;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.TrussBase;

namespace LormeNix.ConnectionDesign.Engine
{
   /// <summary>
   /// Holds the inputs and intermediate values of one check as fields; each call of
   /// CheckGirderChordDepthUS builds a new instance, so no values carry over between checks.
   /// </summary>
   internal class TpiCalculatorHSE
   {
      internal float d;
      internal float de;
      internal float loadDuration;

      internal float p;
      /// <summary>
      /// Keeps this value unless one of the two load branches computes it, and is read only by
      /// CheckGirderTpiRule inside those branches.
      /// </summary>
      internal float x = 99999f;
      internal float distanceFromEndOfBC; //bc=bottom chord
      internal bool isConnectionNearSupportingBearing;
      internal bool isBearingCloserToEdge;
      internal float adjustedGirderThick;

      internal float c;
      internal float fvp;
      internal float area;
      internal float ae;
      internal float y;

      internal bool success;
      /// <summary>
      /// Records the branch last reached in GirderChordDepthUS; when de exceeds 0.85 d it is left
      /// at de_GT_p85_d and nothing further is computed.
      /// </summary>
      internal Situation situation;
      internal enum Situation
      {
         IsConnectionNearSupportingBearing,
         de_GT_p85_d,
         p_LE_800,
         p_GT_800,
         p_LE_400,
         p_GT_400
      }

      /// <summary>
      /// Calls are kept only in builds that define DEBUG; the body is empty.
      /// </summary>
      [Conditional("DEBUG")]
      internal static void MyDebug(string text)
      {
      }

      internal void GirderChordDepthUS(float theLoadDuration, float downLoad,
         float fixingEffectiveHeight,
         bool isTPI2002OrLaterDesignCode,
         Point2D connectionCenter, float girderDepth,
         float girderThick, float girderFv, float distFromBCend,
         bool isConnectionNearSupportBearing, bool isBearCloserToEdge)
      {
         // The check passes by default: a connection near a supporting bearing, a fixing deeper
         // than 85% of the chord, or a load at or under the applicable threshold all return with
         // success still true.
         success = true;
         // The 3 in, 800 lbf and 400 lbf limits are converted to internal units so they compare
         // directly with the lengths and forces passed in.
         float girder_thickness_max = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(3, LengthMeasurementUnit.Inches);
         float max_external_load_800 = UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(800, ForceMeasurementUnit.PoundsForce);
         float max_external_load_400 = UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(400, ForceMeasurementUnit.PoundsForce);

         de = fixingEffectiveHeight;
         d = girderDepth;
         distanceFromEndOfBC = distFromBCend;
         isConnectionNearSupportingBearing = isConnectionNearSupportBearing;
         isBearingCloserToEdge = isBearCloserToEdge;
         situation = Situation.IsConnectionNearSupportingBearing;
         if (!isConnectionNearSupportingBearing)
         {
            situation = Situation.de_GT_p85_d;
            if (de <= .85f * d)
            {
               // Under the 2002 or later code, thickness beyond 3 in earns no extra credit.
               adjustedGirderThick = isTPI2002OrLaterDesignCode
                  ?
                  Math.Min(girderThick, girder_thickness_max)
                  :
                  girderThick;

               c = d * .5f;
               loadDuration = theLoadDuration;
               // Example: fv 100 with load duration 1.15 gives fvp 115.
               fvp = girderFv * loadDuration;
               area = adjustedGirderThick * d;
               // Effective area works out to de times thickness; for thickness 1.5, d 10 and de 8,
               // area is 15 and ae is 12.
               ae = de / d * area;
               // downLoad is negated, so p exceeds the thresholds only when downLoad is below
               // minus 800 or minus 400 lbf.
               p = -downLoad;
               // y is how far the effective height lies above mid-depth c; with d 10 and de 8, c
               // is 5 and y is 3.
               y = de - c;
               situation = Situation.IsConnectionNearSupportingBearing;
               // The higher 800 lbf threshold applies, with no depth ratio in x, when the
               // connection is at least five depths from the chain's end or a bearing lies at
               // least as close to that end as the connection does.
               if (distanceFromEndOfBC >= 5.0 * d || isBearingCloserToEdge)
               {
                  situation = Situation.p_LE_800;
                  if (p > max_external_load_800)
                  {
                     situation = Situation.p_GT_800;
                     // Example: fvp 115, ae 12 and p 1000 give x = 1 − 2760/3000 = 0.08.
                     x = 1f - fvp * 2f * ae / (3f * p);
                     success = CheckGirderTpiRule();
                  }
               }
               else
               {
                  situation = Situation.p_LE_400;
                  if (p > max_external_load_400)
                  {
                     situation = Situation.p_GT_400;
                     // Here the subtracted term is also scaled by (de/d)², which is 0.64 for de/d
                     // 0.8.
                     x = 1f - fvp * 2f * ae / (3f * p) * (float)Math.Pow(de / d, 2);
                     success = CheckGirderTpiRule();
                  }
               }
            }
         }
         return;
      }

      /// <summary>
      /// Passes when y &gt; c·√x for positive x; with c 5 and y 3, x 0.25 sets the limit at 2.5 and
      /// passes, while x 0.49 sets it at 3.5 and fails. When x is zero or negative, only de ≥ c is
      /// required.
      /// </summary>
      private bool CheckGirderTpiRule()
      {
         if (x > 0f)
            return y > c * (float)Math.Pow(x, .5f);

         return de >= c;
      }

      /// <summary>
      /// Returns true for every input, so CheckGirderChordDepthUS always goes on to the
      /// calculation.
      /// </summary>
      internal static bool TpiGeometryPreCheck(List<ITrussMember> splicedChordMembers, float fixingEffectiveHeight, Point2D connectionCenter)
      {
         return true;
      }

      /// <summary>
      /// Returns the first chord, in AllPieces order, whose polygon contains the connection center,
      /// or null when none does.
      /// </summary>
      internal static ITrussMember GirderMember(ITruss truss, Point2D connectionCenter)
      {
         ITrussMember girder = null;

         foreach (ITrussMember member in truss.Pieces.Members.AllPieces())
         {
            if (member.MemberType == MemberType.Chord)
            {
               if (Polygon2DUtils.IsPointInPolygon(connectionCenter, member.Polygon))
               {
                  girder = member;
                  break;
               }
            }
         }
         return girder;
      }

      /// <summary>
      /// Builds the chain by repeated passes over all pieces. A candidate must share the root's
      /// member type, lie within the angle tolerance of the root, and have a mother line (the third
      /// MLine entry) collinear with the root's. One that touches the current first member goes to
      /// the front, one that touches the last member is appended, and each addition restarts the
      /// pass. The loop stops after a pass adds nothing, and a null root gives an empty list.
      /// </summary>
      internal static List<ITrussMember> GetSplicedMembers(ITruss truss, ITrussMember rootMember)
      {
         List<ITrussMember> returnList = new List<ITrussMember>();
         if (rootMember != null)
         {
            returnList.Add(rootMember);
            float angle = rootMember.Angle;
            Line motherLine = ((ITrussMember)rootMember).MLine.ElementAt(2).Line;
            bool keepLooping = true;
            while (keepLooping)
            {
               keepLooping = false;
               foreach (ITrussMember chord in truss.Pieces.Members.AllPieces())
               {
                  ITrussMember firstMember = returnList.First();
                  // lastMember stays null while the list holds only the root, so the first
                  // neighbour found is placed by comparing centroid X values.
                  ITrussMember lastMember = returnList.Count > 1 ? returnList.Last() : null;
                  Line motherLine2 = ((ITrussMember)chord).MLine.ElementAt<IMLine>(2).Line;
                  if (!returnList.Contains(chord) && ((IMember)chord).MemberType == ((IMember)rootMember).MemberType && Math.Abs(chord.Angle - angle) < Tolerance.Angle && Lines.AreLinesColinear(motherLine2, motherLine))
                  {
                     if (DoMembersTouch(chord, firstMember))
                     {
                        if (lastMember == null)
                        {
                           Point2D point2D = Polygon2DUtils.CalcCentroid(((IMember)chord).Polygon);
                           Point2D point2D2 = Polygon2DUtils.CalcCentroid(((IMember)firstMember).Polygon);
                           if (point2D.X < point2D2.X)
                           {
                              //The chord is on the left side of the rootMember
                              returnList.Insert(0, chord);
                           }
                           else
                           {
                              returnList.Add(chord);
                           }
                        }
                        else
                        {
                           // Once the chain has two ends, a chord touching the first member is
                           // taken to extend the left end.
                           returnList.Insert(0, chord);
                        }
                        keepLooping = true;
                        break;
                     }
                     else if (lastMember != null && DoMembersTouch(chord, lastMember))
                     {
                        returnList.Add(chord);
                        keepLooping = true;
                        break;
                     }
                  }
               }
            }
         }
         return returnList;
      }

      /// <summary>
      /// Only member1's vertices are tested against member2's edges, within the distance tolerance,
      /// so swapping the arguments can change the answer.
      /// </summary>
      private static bool DoMembersTouch(ITrussMember member1, ITrussMember member2)
      {
         return member1.Polygon.Any((Point2D point) => Polygon2DUtils.IsPointOnPolygonSegment(point, member2.Polygon, Tolerance.Distance));
      }

      /// <summary>
      /// The span is the horizontal extent from the smallest to the largest polygon X over the
      /// whole chain; an empty chain gives 0.
      /// </summary>
      internal static float GetSpan(List<ITrussMember> splicedChordMembers)
      {
         float span = 0f;
         if (splicedChordMembers.Any())
         {
            float min = splicedChordMembers.Min((ITrussMember m) => m.Polygon.Min((Point2D p) => p.X));
            span = splicedChordMembers.Max((ITrussMember m) => m.Polygon.Max((Point2D p) => p.X)) - min;
         }
         return span;
      }

      /// <summary>
      /// The connection's X is compared with half the span and measured to either 0 or the span, so
      /// the ends are taken at X = 0 and X = span. For span 240, X 200 gives 40 and X 100 gives
      /// 100, and a near-zero span gives 0.
      /// </summary>
      internal static float DistanceFromClosestEndOfMember(List<ITrussMember> splicedChordMembers, Point2D connectionCenter)
      {
         float num = 0f;
         float span = GetSpan(splicedChordMembers);
         if (!Tolerance.IsNearZero(span))
         {
            float num2 = span * .5f;
            if (connectionCenter.X > num2)
            {
               num = span - connectionCenter.X;
            }
            else
            {
               num = connectionCenter.X;
            }
         }
         return num;
      }

      /// <summary>
      /// True when any bearing joint connects to a member of the chain and lies within one chord
      /// depth of the connection center horizontally.
      /// </summary>
      internal static bool IsConnectionNearSupportingBearing(ITruss truss, List<ITrussMember> splicedChordMembers, Point2D connectionCenter, float chordDepth)
      {
         bool result = false;
         foreach (IEngrJoint joint in truss.AnalysisModel.Joints)
         {
            if (joint.JointType.IsBearing)
            {
               foreach (IMember member in joint.Members)
               {
                  if (splicedChordMembers.Contains(member) && (Math.Abs(connectionCenter.X - joint.Point.X) <= chordDepth))
                  {
                     result = true;
                     break;
                  }
               }
               if (result)
               {
                  break;
               }
            }
         }
         return result;
      }

      /// <summary>
      /// closerEnd is the chain end on the connection's side, taken as 0 or the span, and the
      /// result is true when a bearing joint on the chain lies within distFromBCend of it. For span
      /// 240, connection X 200 and distance 40, a bearing at X 230 counts.
      /// </summary>
      internal static bool IsBearingCloserToEdge(ITruss truss, List<ITrussMember> splicedChordMembers, Point2D connectionCenter, float distFromBCend)
      {
         bool result = false;
         float span = GetSpan(splicedChordMembers);
         float closerEnd = connectionCenter.X > (span * .5f) ? span : 0f;
         foreach (IEngrJoint joint in truss.AnalysisModel.Joints)
         {
            if (joint.JointType.IsBearing)
            {
               foreach (IMember member in joint.Members)
               {
                  if (splicedChordMembers.Contains(member) && (Math.Abs(closerEnd - joint.Point.X) <= distFromBCend))
                  {
                     result = true;
                     break;
                  }
               }
               if (result)
               {
                  break;
               }
            }
         }
         return result;
      }

      [Conditional("DEBUG")]
      private void DebugDump()
      {
      }

      /// <summary>
      /// Runs the whole check for one connection. The geometry helpers run before the instance is
      /// built because GirderChordDepthUS takes their results as arguments. When no chord contains
      /// the connection center, the chain is empty, the distance is 0 and both bearing tests come
      /// out false.
      /// </summary>
      public static bool CheckGirderChordDepthUS(
                         ITruss truss,
                         float loadDuration,
                         float downLoad,
                         float girderDepth,
                         float girderThick,
                         float girderFv,
                         Point2D connectionCenter,
                         float fixingEffectiveHeight,
                         bool isTPI2002OrLaterDesignCode)
      {
         bool retVal = false;
         ITrussMember girder = GirderMember(truss, connectionCenter);
         List<ITrussMember> splicedMembers = GetSplicedMembers(truss, girder);
         float distFromBCend = DistanceFromClosestEndOfMember(splicedMembers, connectionCenter);
         bool isConnectionNearSupportBearing = IsConnectionNearSupportingBearing(truss, splicedMembers, connectionCenter, girderDepth);
         bool isBearCloserToEdge = IsBearingCloserToEdge(truss, splicedMembers, connectionCenter, distFromBCend);
         if (TpiGeometryPreCheck(splicedMembers, fixingEffectiveHeight, connectionCenter))
         {
            TpiCalculatorHSE theInstance = new TpiCalculatorHSE();
            theInstance.GirderChordDepthUS(loadDuration, downLoad, fixingEffectiveHeight,
            isTPI2002OrLaterDesignCode, connectionCenter, girderDepth, girderThick, girderFv, distFromBCend,
            isConnectionNearSupportBearing, isBearCloserToEdge);
            retVal = theInstance.success;
         }
         return retVal;
      }
   }
}
