/*
 * Converts truss framing data (framing trusses, members, bearings and external connection info)
 * into the inputs the connection-design engine works with, and maps some results back. Geometry
 * helpers turn member polygons into rings, profiles, top edges, depths and thicknesses. Load
 * helpers unpack each load case reaction into an EngineeredLoad, net opposing force pairs in
 * ValidateEngineeredLoadForceValues, rotate horizontal forces into the supporting member's axes
 * and merge the loads of several trusses by load case. Classification helpers map member and chord
 * types to construct, element and application types, and arrangement helpers find the highest and
 * lowest chord at an x position to classify the connection. Two static flags, set through
 * write-only properties, change material and load handling for every caller in the process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Pieces;
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Engine;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;
using LormeNix.ConnectionDesign.Utilities.Trusses.Properties;
using LormeNix.TrussBase;
using LormeNix.FabricatedItems;
using LormeNix.Defaults;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;
using MinimumSideNailingValue = LormeNix.Pieces.MinimumSideNailingValue;

namespace LormeNix.ConnectionDesign.Utilities.Trusses
{
  /// <summary>
  /// All members are static; the only state is the two flags below, which persist until set again
  /// and affect every later call from any caller.
  /// </summary>
  public static class ConnectionDesignUtils
  {
    /// <summary>
    /// When true, GetWebDepth and GetWebThickness take the one-third-of-material branch for every
    /// member material, whatever its material type.
    /// </summary>
    private static bool _ijoistMembersTesting = false;
    /// <summary>
    /// When true, ValidateEngineeredLoadForceValues fills an unset horizontal or front/back force
    /// pair from the vertical pair before netting the pairs.
    /// </summary>
    private static bool _loadForcesTesting = false;

    /// <summary>
    /// Write-only property; the value can only be read inside this class, through the backing
    /// field.
    /// </summary>
    public static bool IJoistMembersTesting
    {
      set
      {
        _ijoistMembersTesting = value;
      }
    }

    public static bool LoadForcesTesting
    {
      set
      {
        _loadForcesTesting = value;
      }
    }

    /// <summary>
    /// Copies every option from the external defaults object onto the engine options object, which
    /// is changed in place. Nothing happens if either argument is null. The connection type is
    /// translated through GetConnectionType rather than copied. The field list matches the reverse
    /// overload below, so a new option has to be added to both.
    /// </summary>
    public static void CopyConnectionOptions(Defaults.ExternalConnectionOptions fromExternalConnectionOptions, ConnectionDesign.Objects.ConnectionOptions toConnectionOptions)
    {
      if (toConnectionOptions != null && fromExternalConnectionOptions != null)
      {
        toConnectionOptions.AllowNail = fromExternalConnectionOptions.AllowNail;
        toConnectionOptions.AutoDesign = fromExternalConnectionOptions.AutoDesign;
        toConnectionOptions.AllowAntiSplitPlateUsage = fromExternalConnectionOptions.AllowAntiSplitPlateUsage;
        toConnectionOptions.BlockReducedHeel = fromExternalConnectionOptions.BlockReducedHeel;
        // An external type other than External or Multi arrives here as the enum value -1 from
        // GetConnectionType.
        toConnectionOptions.ConnectionType = GetConnectionType(fromExternalConnectionOptions.ExternalConnectionType);
        toConnectionOptions.ConsiderList = fromExternalConnectionOptions.ConsiderList;
        toConnectionOptions.CreateMultiConnection = fromExternalConnectionOptions.CreateMultiConnection;
        toConnectionOptions.DesignForGeometricalFitOnly = fromExternalConnectionOptions.DesignForGeometricalFitOnly;
        toConnectionOptions.DesignOverStressed = fromExternalConnectionOptions.DesignOverStressed;
        toConnectionOptions.HeldDownTrussAssumedJointGroup = fromExternalConnectionOptions.HeldDownTrussAssumedJointGroup;
        toConnectionOptions.MaxNailForce = fromExternalConnectionOptions.MaxNailForce;
        toConnectionOptions.MinMultiConnectionLoad = fromExternalConnectionOptions.MinMultiConnectionLoad;
        toConnectionOptions.UseHeldDownTrussActualJointGroup = fromExternalConnectionOptions.UseHeldDownTrussActualJointGroup;
        toConnectionOptions.UseNonStockHangers = fromExternalConnectionOptions.UseNonStockHangers;
        toConnectionOptions.CalculateConnectorZeroUplift = fromExternalConnectionOptions.CalculateConnectorZeroUplift;
        toConnectionOptions.WallAssumedJointGroup = fromExternalConnectionOptions.WallAssumedJointGroup;
        toConnectionOptions.WallAssumedTopPlateDepth = fromExternalConnectionOptions.WallAssumedTopPlateDepth;
        toConnectionOptions.MinimiseStrapLength = fromExternalConnectionOptions.MinimiseStrapLength;
        toConnectionOptions.MaxNailForceLimit = fromExternalConnectionOptions.MaxNailForceLimit;
      }
    }

    /// <summary>
    /// Reverse of the overload above. It writes the engine options back onto the external defaults
    /// object, with the connection type translated through GetExternalConnectionType.
    /// </summary>
    public static void CopyConnectionOptions(ConnectionDesign.Objects.ConnectionOptions fromConnectionOptions, Defaults.ExternalConnectionOptions toExternalConnectionOptions)
    {
      if (toExternalConnectionOptions != null && fromConnectionOptions != null)
      {
        toExternalConnectionOptions.AllowNail = fromConnectionOptions.AllowNail;
        toExternalConnectionOptions.AutoDesign = fromConnectionOptions.AutoDesign;
        toExternalConnectionOptions.AllowAntiSplitPlateUsage = fromConnectionOptions.AllowAntiSplitPlateUsage;
        toExternalConnectionOptions.BlockReducedHeel = fromConnectionOptions.BlockReducedHeel;
        toExternalConnectionOptions.ExternalConnectionType = GetExternalConnectionType(fromConnectionOptions.ConnectionType);
        toExternalConnectionOptions.ConsiderList = fromConnectionOptions.ConsiderList;
        toExternalConnectionOptions.CreateMultiConnection = fromConnectionOptions.CreateMultiConnection;
        toExternalConnectionOptions.DesignForGeometricalFitOnly = fromConnectionOptions.DesignForGeometricalFitOnly;
        toExternalConnectionOptions.DesignOverStressed = fromConnectionOptions.DesignOverStressed;
        toExternalConnectionOptions.HeldDownTrussAssumedJointGroup = fromConnectionOptions.HeldDownTrussAssumedJointGroup;
        toExternalConnectionOptions.MaxNailForce = fromConnectionOptions.MaxNailForce;
        toExternalConnectionOptions.MinMultiConnectionLoad = fromConnectionOptions.MinMultiConnectionLoad;
        toExternalConnectionOptions.UseHeldDownTrussActualJointGroup = fromConnectionOptions.UseHeldDownTrussActualJointGroup;
        toExternalConnectionOptions.UseNonStockHangers = fromConnectionOptions.UseNonStockHangers;
        toExternalConnectionOptions.CalculateConnectorZeroUplift = fromConnectionOptions.CalculateConnectorZeroUplift;
        toExternalConnectionOptions.WallAssumedJointGroup = fromConnectionOptions.WallAssumedJointGroup;
        toExternalConnectionOptions.WallAssumedTopPlateDepth = fromConnectionOptions.WallAssumedTopPlateDepth;
        toExternalConnectionOptions.MinimiseStrapLength = fromConnectionOptions.MinimiseStrapLength;
        toExternalConnectionOptions.MaxNailForceLimit = fromConnectionOptions.MaxNailForceLimit;
      }
    }

    /// <summary>
    /// Maps External to Standard and Multi to Multi. Any other input returns the enum cast of -1
    /// instead of a named member, so callers that compare against named values will match none of
    /// them.
    /// </summary>
    public static ConnectionType GetConnectionType(Defaults.ExternalConnectionType externalConnectionType)
    {
      ConnectionType result = unchecked((ConnectionType)(-1));
      switch (externalConnectionType)
      {
        case Defaults.ExternalConnectionType.External: result = ConnectionType.Standard; break;
        case Defaults.ExternalConnectionType.Multi: result = ConnectionType.Multi; break;
      }
      return result;
    }

    /// <summary>
    /// Inverse of GetConnectionType: Standard becomes External and Multi stays Multi. Every other
    /// value yields the enum cast of -1.
    /// </summary>
    public static Defaults.ExternalConnectionType GetExternalConnectionType(ConnectionDesign.Objects.ConnectionType connectionType)
    {
      Defaults.ExternalConnectionType result = unchecked((Defaults.ExternalConnectionType)(-1));
      switch (connectionType)
      {
        case ConnectionDesign.Objects.ConnectionType.Standard: result = Defaults.ExternalConnectionType.External; break;
        case ConnectionDesign.Objects.ConnectionType.Multi: result = Defaults.ExternalConnectionType.Multi; break;
      }
      return result;
    }

    public static ConnectionFace GetConnectionFace(FramingTrussCollection framingTrussCollection)
    {
      ConnectionFace connectionFace = ConnectionFace.Undefined;

      if (framingTrussCollection != null && framingTrussCollection.Count > 0)
      {
        //Web/gable prove their connection face.  Chord truss not blocking the connection do so as well.
        //However chords that block the connection between supported and supporting do not.
        //In any case use the first chord truss that block that provide information.
        foreach (FramingTruss supportingTruss in framingTrussCollection)
        {
          connectionFace = GetConnectionFace(supportingTruss);

          if (connectionFace != ConnectionFace.Undefined)
            break;
        }
      }

      return connectionFace;
    }

    /// <summary>
    /// Horizontal direction is tested before vertical position. A Left truss gives Front and a
    /// Right truss gives Back even if it also sits at Top or Bottom. Only a truss with neither
    /// horizontal direction falls through to the Top/Bottom tests. A null truss throws, because
    /// HorzDir is read without a guard.
    /// </summary>
    public static ConnectionFace GetConnectionFace(FramingTruss framingTruss)
    {
      ConnectionFace connectionFace = ConnectionFace.Undefined;

      if (framingTruss.HorzDir == TrussHorzDir.Left)
        connectionFace = ConnectionFace.Front;
      else if (framingTruss.HorzDir == TrussHorzDir.Right)
        connectionFace = ConnectionFace.Back;
      else if (framingTruss.TrussPos == TrussPosition.Bottom)
        connectionFace = ConnectionFace.Bottom;
      else if (framingTruss.TrussPos == TrussPosition.Top)
        connectionFace = ConnectionFace.Top;

      return connectionFace;
    }

    /// <summary>
    /// Folds the plan angle in degrees into the range 0 up to 180 by removing whole turns and then
    /// half a turn. For example, 450 becomes 90 and 250 becomes 70. For angles of 0 or more the
    /// result always lies in that range. A null truss gives 0.
    /// </summary>
    public static float GetSkewAngle(Pieces.FramingTruss framingTruss)
    {
      float skewAngle = 0;

      if (framingTruss != null)
      {
        float angle = framingTruss.Angle;

        while (angle >= 360.0f)
          angle -= 360.0f;

        if ((0.0f <= angle) && (angle < 180.0f))
        {
          skewAngle = angle;
        }
        else
        {
          skewAngle = angle - 180.0f;
        }
      }

      return skewAngle;
    }

    /// <summary>
    /// The sign of the slope follows VertDir. Down negates VerticalAngle, and every other direction
    /// keeps it as is. A null truss gives 0.
    /// </summary>
    public static float GetElementSlope(FramingTruss framingTruss)
    {
      float slope = 0;

      if (framingTruss != null)
      {
        if (framingTruss.VertDir == TrussVertDir.Down)
          slope = -framingTruss.VerticalAngle;
        else
          slope = framingTruss.VerticalAngle;
      }

      return slope;
    }

    /// <summary>
    /// Merges the minimum side nailing requirements of all trusses, keyed by contact length. For
    /// each length only the value with the highest capacity is kept. For example, (length 3,
    /// capacity 100) and (length 3, capacity 150) reduce to (3, 150). Keys are exact float values,
    /// so lengths that differ only by rounding stay separate. A null collection throws because it
    /// is enumerated directly.
    /// </summary>
    public static List<MinimumSideNailingValue> GetSupportedMinimumSideNailingRequirements(FramingTrussCollection framingTrussCollection, LormeNixRegion region)
    {
      Dictionary<float, MinimumSideNailingValue> msnList = new Dictionary<float, MinimumSideNailingValue>();

      foreach (FramingTruss framingTruss in framingTrussCollection)
      {
        foreach (MinimumSideNailingValue value in framingTruss.MinimumSideNailingRequirements)
        {
          if (msnList.ContainsKey(value.ContactLength) == true)
          {
            // Only a strictly greater capacity replaces the stored value, so with equal capacities
            // the first value seen is kept.
            if (msnList[value.ContactLength].MinimumSideNailingCapacity < value.MinimumSideNailingCapacity)
              msnList[value.ContactLength] = value;
          }
          else
          {
            msnList.Add(value.ContactLength, value);
          }
        }
      }

      List<MinimumSideNailingValue> supportedMSNList = new List<MinimumSideNailingValue>(msnList.Values);
      return supportedMSNList;
    }

    /// <summary>
    /// Sums the reactions of every truss that has load cases into one list with one entry per load
    /// case number and duration, sorted ascending by load case number. Each truss's reactions come
    /// from GetSupportedConnectionLoads, so they are already netted and rotated into the supporting
    /// coordinate system before merging. Trusses with no load case list contribute nothing. Null or
    /// empty input returns an empty collection, never null.
    /// </summary>
    public static EngineeredLoadCollection GetSupportingConnectionLoads(FramingTrussCollection framingTrussCollection, LormeNixRegion region)
    {
      EngineeredLoadCollection list = new EngineeredLoadCollection();

      if ((framingTrussCollection != null) && (framingTrussCollection.Count > 0))
      {
        //Append gable-truss, web/hip-truss loads
        //Do not bother with the chord trusss as they don't
        //contribute anything but tributary loads which we add elsewhere later.

        EngineeredLoadCollection bloadReactionList = new EngineeredLoadCollection();

        foreach (FramingTruss framingTruss in framingTrussCollection)
        {
          //chord trusses will have no reactions on a supporting connection an so no load case list
          //though technically speaking it could be argued they have, they are incidental
          if (framingTruss != null && framingTruss.LoadCaseList != null && framingTruss.LoadCaseList.Count > 0)
          {
            // The pending list is reused for each truss. Clearing it here stops one truss's
            // unmatched reactions from being inserted again with the next truss.
            bloadReactionList.Clear();
            EngineeredLoadCollection suppLoads = GetSupportedConnectionLoads(framingTruss, region);

            if (suppLoads != null && suppLoads.Count > 0)
            {
              foreach (EngineeredLoad reaction in suppLoads)
              {
                //now scan the prepared list of reactions to add the reactions to one another
                //if at all possible
                bool bAdded = false;
                // Matching runs only against entries already in the master list, not against
                // reactions queued from the same truss. Two new reactions of one truss that share
                // a load case and duration are therefore inserted as two separate entries.
                foreach (EngineeredLoad elem in list)
                {
                  // A reaction is merged into the first existing entry that has the same load case
                  // number and a near-equal duration. Only reactions that match nothing are queued
                  // for insertion.
                  if (reaction.LoadCaseNo == elem.LoadCaseNo && Tolerance.IsNearEqual((double)reaction.Duration, (double)elem.Duration))
                  {
                    // The matched pair is combined through EngineeredLoadUtilities.Add, and the
                    // reaction itself is not queued for insertion.
                    EngineeredLoadUtilities.Add(reaction, elem);
                    bAdded = true;
                    break;
                  }
                }

                if (!bAdded)
                {
                  bloadReactionList.Add(reaction);
                }
              }

              //here we re weed out those of the reactions that were added to by the use of
              //somewhat wider tolerances we have at our disposal in the add function.
              //and add them to the master list.
              //Note this seemingly waysteful duplication of reactions only wastes a handful of
              //mS at most.
              if (bloadReactionList.Count > 0)
              {
                foreach (EngineeredLoad newlyAddedReaction in bloadReactionList)
                {
                  bool bAdded = false;
                  //find the index at which this new reaction with a higher load case no
                  //should be inserted into the list.
                  for (int i = 0; i < list.Count; i++)
                  {
                    EngineeredLoad load = list[i];
                    if (load != null && newlyAddedReaction.LoadCaseNo < load.LoadCaseNo)
                    {
                      list.Insert(i, newlyAddedReaction);
                      bAdded = true;
                      break;
                    }
                  }

                  if (!bAdded)
                  {
                    list.Add(newlyAddedReaction);
                  }

                  // The reaction was already validated in GetSupportedConnectionLoads, so this
                  // call returns at once unless the flag was cleared in between.
                  ValidateEngineeredLoadForceValues(newlyAddedReaction);
                }
              }
            }
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Turns each load of each load case into its own EngineeredLoad, so each entry carries a
    /// single force component. Up and down take the absolute value of Load, and left and right take
    /// the absolute value of LoadX. Any other direction leaves all forces unset but still adds an
    /// entry with duration and case number. In the NA region the case number is LoadCaseNo;
    /// elsewhere it is LoadCaseID. Reference always holds the ID as text.
    /// </summary>
    public static EngineeredLoadCollection GetSupportedConnectionLoads(FramingTruss framingTruss, LormeNixRegion region)
    {
      EngineeredLoadCollection list = new EngineeredLoadCollection();

      if (framingTruss != null && framingTruss.LoadCaseList != null && framingTruss.LoadCaseList.Count > 0)
      {
        int count = 0;
        foreach (AlmedexExternalConnectionLoadCase loadCase in framingTruss.LoadCaseList)
        {
          foreach (ExternalConnectionLoad reaction in loadCase.LoadList)
          {
            // Unpack the connection loads and add them to the connection loads collection.
            EngineeredLoad tempEngineeredLoad = new EngineeredLoad();
            if (reaction.Dir == LoadDirection.G_UP)
            {
              tempEngineeredLoad.ForceUp = Math.Abs(reaction.Load);
            }
            else if (reaction.Dir == LoadDirection.G_DOWN)
            {
              tempEngineeredLoad.ForceDown = Math.Abs(reaction.Load);
            }
            else if (reaction.Dir == LoadDirection.G_LEFT)
            {
              tempEngineeredLoad.ForceLeft = Math.Abs(reaction.LoadX);
            }
            else if (reaction.Dir == LoadDirection.G_RIGHT)
            {
              tempEngineeredLoad.ForceRight = Math.Abs(reaction.LoadX);
            }
            tempEngineeredLoad.Duration = reaction.DOL;
            if (region == LormeNixRegion.NA)
            {
              tempEngineeredLoad.LoadCaseNo = loadCase.LoadCaseNo;
            }
            else
            {
              tempEngineeredLoad.LoadCaseNo = loadCase.LoadCaseID;
            }
            // Reference holds the load case ID text in every region, so in NA it can differ from
            // LoadCaseNo.
            tempEngineeredLoad.Reference = loadCase.LoadCaseID.ToString();
            tempEngineeredLoad.ReactionModFactor = reaction.ReactionModFactor;
            list.Add(tempEngineeredLoad);
            // Validation runs before projection, so opposing pairs are netted before rotation. The
            // projection call then sees Validated already set and does not repeat it.
            ValidateEngineeredLoadForceValues(tempEngineeredLoad);
            // Transform the coordinate system into the precision system
            ProjectForcesIntoSupportingCoordinateSystem(tempEngineeredLoad, framingTruss.Angle);
            count++;
          }
        }
      }

      return list;
    }

    /// <summary>
    /// A null member gives Undefined. Otherwise the mapping is done by the MemberType overload,
    /// using the member's InternalLabel.
    /// </summary>
    public static ConstructType GetConstructType(Member member)
    {
      ConstructType constructType = ConstructType.Undefined;

      if (member != null)
        constructType = ConnectionDesignUtils.GetConstructType(member.MemberType, member.InternalLabel);

      return constructType;
    }

    /// <summary>
    /// Depth comes from MemberDepth when it is non-zero. Otherwise it comes from the polygon,
    /// measured square across the section between the inside and outside edge lines. If those lines
    /// do not meet the perpendicular, it comes from the material. Only the polygon measurement is
    /// used as is. MemberDepth and material depth are divided by cos(member.Angle), with the angle
    /// in radians, to give the vertical depth of a sloped member. For example, depth 100 at 60°
    /// (about 1.047 rad) becomes 200.
    /// </summary>
    public static float GetElementDepth(Member member)
    {
      float depth = 0;

      if (member != null)
      {
        bool useMemberDepth = true;

        // With no explicit depth and fewer than three polygon points, depth stays 0, and the
        // cosine division below keeps it at 0.
        if (Tolerance.IsNearZero(member.MemberDepth))
        {
          if (member.Polygon != null && member.Polygon.Count >= 3)
          {
            Line outLine = member.Line[LineLocn.Outside];
            Line inLine = member.Line[LineLocn.Inside];
            // A line perpendicular to the inside edge through polygon vertex 0 crosses both edge
            // lines. The distance between the two crossings is the square depth, so no slope
            // correction is applied afterwards.
            Line perpLine = Lines.CalcLinePerpPoint(inLine, member.Polygon[0], 0f);
            Point2D perp1 = new Point2D();
            Point2D perp2 = new Point2D();

            if (Point2DUtils.IntersectLines(out perp1, outLine, perpLine) &&
                Point2DUtils.IntersectLines(out perp2, inLine, perpLine))
            {
              depth = Math.Abs(Point2DUtils.GetDistPointPoint(perp1, perp2));
              useMemberDepth = false;
            }
            else
            {
              depth = GetElementDepth(member.Material, member.IsOnFlat);
            }
          }
        }
        else
        {
          depth = member.MemberDepth;
        }

        if (useMemberDepth)
        {
          // For a near-vertical member the cosine is close to zero, so the division is skipped and
          // the depth is left unscaled instead of growing without bound.
          float factor = (float)Math.Cos(member.Angle);

          if (!Tolerance.IsNearZero(factor))
          {
            depth /= factor;
          }
        }
      }

      return depth;
    }

    public static float GetElementDepth(LormeNix.MaterialManagement.BusinessInterfaces.IMaterial material)
    {
      return (GetElementDepth(material, false));
    }

    /// <summary>
    /// A null or null-material input is first replaced by the first non-null material of the hanger
    /// consider list (see GetIMaterialReplacement). For a member material, an on-flat member
    /// reports Width as its depth and any other member reports Depth. Materials that are not member
    /// materials, and failed replacements, give 0.
    /// </summary>
    public static float GetElementDepth(LormeNix.MaterialManagement.BusinessInterfaces.IMaterial material, bool isOnFlat)
    {
      float depth = 0;

      if (material == null ||
          LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.IsNullMaterial(material) == true)
      {
        material = GetIMaterialReplacement(material);
      }

      if (material != null &&
          LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.IsNullMaterial(material) == false &&
          material is LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial)
      {
        LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial memberMaterial = material as LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial;

        if (LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.Definitions.GetV2MaterialType(material) == MATERIAL_TYPE.MATTYPE_IJOIST || _ijoistMembersTesting == true)
        {
          depth = isOnFlat ? memberMaterial.Width : memberMaterial.Depth;
        }
        else
        {
          depth = isOnFlat ? memberMaterial.Width : memberMaterial.Depth;
        }
      }

      return depth;
    }

    public static float GetElementDepth(FramingTruss framingTruss)
    {
      float depth = 0;

      if (framingTruss != null)
      {
        depth = framingTruss.Depth;
      }

      return depth;
    }

    /// <summary>
    /// Never returns null. A null member yields an empty Ring.
    /// </summary>
    public static LormeNix.Geometry.Ring GetElementRing(Member member)
    {
      LormeNix.Geometry.Ring ring = null;

      if (member != null)
      {
        ring = ToRing(member.Polygon);
      }

      if (ring == null)
        return new LormeNix.Geometry.Ring();

      return ring;
    }

    /// <summary>
    /// Vertical extent of the whole truss: the largest minus the smallest Y over every point of
    /// every member polygon. The flag records whether any point was seen, so a truss with no points
    /// gives 0 rather than the difference of the float extremes.
    /// </summary>
    public static float GetTrussDepth(FramingTruss framingTruss)
    {
      float depth = 0;

      if (framingTruss != null &&
          framingTruss.MemberPolyCollection != null)
      {
        bool firstMemberPoly = false;
        float minimumY = float.MaxValue;
        float maximumY = float.MinValue;

        foreach (MemberPoly memberPoly in framingTruss.MemberPolyCollection)
        {
          foreach (Point2D point in memberPoly.Polygon)
          {
            minimumY = Math.Min(minimumY, point.Y);
            maximumY = Math.Max(maximumY, point.Y);
            firstMemberPoly = true;
          }
        }

        if (firstMemberPoly == true)
        {
          depth = maximumY - minimumY;
        }
      }

      return depth;
    }

    /// <summary>
    /// Ring of the truss's own member polygon, chosen by GetMemberPoly. An empty Ring is returned
    /// when no polygon is found or the truss is null.
    /// </summary>
    public static LormeNix.Geometry.Ring GetElementRing(FramingTruss framingTruss)
    {
      LormeNix.Geometry.Ring ring = null;

      if (framingTruss != null)
      {
        MemberPoly memberPoly = GetMemberPoly(framingTruss);

        if (memberPoly != null)
        {
          ring = ToRing(memberPoly.Polygon);
        }
      }

      if (ring == null)
        return new LormeNix.Geometry.Ring();

      return ring;
    }

    /// <summary>
    /// Builds a rectangle from y = 0 to SizeY. Its horizontal span depends on where the bearing
    /// sits: a Left bearing extends Size to the right of Point.X, a Right bearing extends Size to
    /// the left, and any other location is centred on it. For example, Point.X 100 and Size 40 give
    /// 100..140 for Left, 60..100 for Right and 80..120 otherwise. A null bearing gives an empty
    /// Ring.
    /// </summary>
    public static LormeNix.Geometry.Ring GetElementRing(LormeNix.Bearings.IBearing bearing)
    {
      LormeNix.Geometry.Ring ring = new LormeNix.Geometry.Ring();

      if (bearing != null)
      {
        LormeNix.Geometry.Polygon2D polygon = new LormeNix.Geometry.Polygon2D();

        if (bearing.Location == Bearings.BearingLocation.Left)
        {
          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X, 0));
          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X, bearing.SizeY));
          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X + bearing.Size, bearing.SizeY));
          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X + bearing.Size, 0));
        }
        else if (bearing.Location == Bearings.BearingLocation.Right)
        {
          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X - bearing.Size, 0));
          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X - bearing.Size, bearing.SizeY));
          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X, bearing.SizeY));
          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X, 0));
        }
        else
        {
          float bearingHalfSize = bearing.Size / 2f;

          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X - bearingHalfSize, 0));
          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X - bearingHalfSize, bearing.SizeY));
          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X + bearingHalfSize, bearing.SizeY));
          polygon.Add(new LormeNix.Geometry.Point2D(bearing.Point.X + bearingHalfSize, 0));
        }

        ring = ToRing(polygon);
      }

      return ring;
    }

    /// <summary>
    /// Thickness comes from MemberThickness when it is non-zero. Otherwise it comes from the
    /// material, with the same null-material replacement as GetElementDepth. An on-flat member
    /// reports Depth and any other member reports Width, so depth and thickness swap axes together.
    /// A material that is not a member material gives 0.
    /// </summary>
    public static float GetElementThickness(Member member)
    {
      float thickness = 0;

      if (member != null)
      {
        if (Tolerance.IsNearZero(member.MemberThickness))
        {
          LormeNix.MaterialManagement.BusinessInterfaces.IMaterial material = member.Material;

          if (material == null ||
              LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.IsNullMaterial(material) == true)
          {
            material = GetIMaterialReplacement(material);
          }

          if (material != null &&
              LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.IsNullMaterial(material) == false &&
              material is LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial)
          {
            LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial memberMaterial = material as LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial;

            if (LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.Definitions.GetV2MaterialType(member.Material) == MATERIAL_TYPE.MATTYPE_IJOIST || _ijoistMembersTesting == true)
            {
              thickness = member.IsOnFlat ? memberMaterial.Depth : memberMaterial.Width;
            }
            else
            {
              thickness = member.IsOnFlat ? memberMaterial.Depth : memberMaterial.Width;
            }
          }
        }
        else
        {
          thickness = member.MemberThickness;
        }
      }

      return thickness;
    }

    public static float GetElementThickness(FramingTruss framingTruss)
    {
      float thickness = 0;

      if (framingTruss != null)
      {
        thickness = framingTruss.Thickness;
      }

      return thickness;
    }

    /// <summary>
    /// Linear scan for the bearing whose Point is nearest to loc. Only a strictly smaller distance
    /// replaces the current best, so on a tie the earlier bearing wins. A truss with no bearings
    /// gives null.
    /// </summary>
    public static LormeNix.Bearings.IBearing GetNearestBearing(IAlmedexTruss almedexTruss, Point2D loc)
    {
      LormeNix.Bearings.IBearing result = null;
      float distance1 = float.MaxValue;

      foreach (LormeNix.Bearings.IBearing bearing in almedexTruss.Bearings)
      {
        float distance2 = Point2DUtils.DistanceTo(loc, bearing.Point);
        if (distance2 < distance1)
        {
          result = bearing;
          distance1 = distance2;
        }
      }

      return result;
    }

    /// <summary>
    /// Member web depth is one third of the material depth for I-joist materials, or for any member
    /// material while the I-joist flag is set. Otherwise it is 0, because 0 is passed as the
    /// fallback.
    /// </summary>
    public static float GetElementWebDepth(Member member)
    {
      if (member != null)
        return GetWebDepth(member.Material, 0.0f);
      return 0.0f;
    }

    /// <summary>
    /// Same I-joist rule as for members, but a truss whose material is not an I-joist falls back to
    /// its full Depth instead of 0.
    /// </summary>
    public static float GetElementWebDepth(FramingTruss framingTruss)
    {
      if (framingTruss != null)
        return GetWebDepth(framingTruss.MemberMaterial, framingTruss.Depth);
      return 0.0f;
    }

    /// <summary>
    /// Member web thickness is one third of the material width for I-joists or while the flag is
    /// set. Otherwise it is 0.
    /// </summary>
    public static float GetElementWebThickness(Member member)
    {
      if (member != null)
        return GetWebThickness(member.Material, 0.0f);
      return 0.0f;
    }

    /// <summary>
    /// Truss web thickness follows the same rule, falling back to the truss Thickness when the
    /// material is not an I-joist.
    /// </summary>
    public static float GetElementWebThickness(FramingTruss framingTruss)
    {
      if (framingTruss != null)
        return GetWebThickness(framingTruss.MemberMaterial, framingTruss.Thickness);
      return 0.0f;
    }

    /// <summary>
    /// Returns the material name, or an empty string when the member or its material is null.
    /// </summary>
    public static string GetMaterialReference(Member member)
    {
      string element = string.Empty;

      if (member != null && member.Material != null)
      {
        element = member.Material.Name;
      }

      return element;
    }

    /// <summary>
    /// Name of the material on the truss's own member polygon. Empty when no polygon matches or the
    /// polygon has no material.
    /// </summary>
    public static string GetMaterialReference(FramingTruss framingTruss)
    {
      string element = string.Empty;

      if (framingTruss != null)
      {
        MemberPoly framingTrussMemberPoly = GetMemberPoly(framingTruss);

        if (framingTrussMemberPoly != null &&
            framingTrussMemberPoly.MemberMaterial != null)
        {
          element = framingTrussMemberPoly.MemberMaterial.Name;
        }
      }

      return element;
    }

    /// <summary>
    /// Walks the member linked list from FirstMember and collects the polygon of each existing
    /// member with at least three points, then wraps them as a Profile with one ring per polygon. A
    /// null argument gives null. No qualifying members gives an empty Profile.
    /// </summary>
    public static LormeNix.Geometry.Profile GetProfile(IMemberPieces members)
    {
      LormeNix.Geometry.Profile profile = null;

      if (members != null)
      {
        List<LormeNix.Geometry.Polygon2D> polyList = new List<LormeNix.Geometry.Polygon2D>();

        for (Member member = members.FirstMember as Member; member != null; member = (Member)member.NextMember)
        {
          if (member != null)
          {
            if (member.Exist == true && member.Points >= 3)
            {
              polyList.Add(member.Polygon);
            }
          }
        }

        profile = ToProfile(polyList);
      }

      return profile;
    }

    /// <summary>
    /// Same as the member overload, but there is no Exist flag to check. Every polygon with three
    /// or more points is included.
    /// </summary>
    public static LormeNix.Geometry.Profile GetProfile(MemberPolyCollection membersPolyCollection)
    {
      LormeNix.Geometry.Profile profile = null;

      if (membersPolyCollection != null)
      {
        List<LormeNix.Geometry.Polygon2D> polyList = new List<LormeNix.Geometry.Polygon2D>();

        foreach (MemberPoly memberPoly in membersPolyCollection)
        {
          if (memberPoly.Polygon.Count >= 3)
          {
            polyList.Add(memberPoly.Polygon);
          }
        }

        profile = ToProfile(polyList);
      }

      return profile;
    }

    /// <summary>
    /// Delegates with no allowed location adjustment, so the probe x is used exactly as given.
    /// </summary>
    public static void GetConnectionPoints(float elemntRingX, EngineeredConstruct construct, HangerDesignOptions options)
    {
      GetConnectionPoints(elemntRingX, construct, null, options);
    }

    /// <summary>
    /// Uses the construct's own connection X as the probe position, letting it move by up to the
    /// given adjustment.
    /// </summary>
    public static void GetConnectionPoints(EngineeredConstruct construct, float? allowdConnectionLocationAadjustment, HangerDesignOptions options)
    {
      GetConnectionPoints(construct.ConnectionLocation.X, construct, allowdConnectionLocationAadjustment, options);
    }

    /// <summary>
    /// Probes the construct's element rings with a vertical line at elemntRingX, keeping the
    /// construct's connection Y. The highest and lowest crossings are stored as the upper and lower
    /// connection points. The private overload may move the location inside the elements' x-range,
    /// and ConnectionLocation is overwritten only on success. When no upper and lower crossing is
    /// found, both points collapse to the probe location. A null construct is left alone.
    /// </summary>
    public static void GetConnectionPoints(float elemntRingX, EngineeredConstruct construct, float? allowdConnectionLocationAadjustment, HangerDesignOptions options)
    {
      if (construct != null)
      {
        Point2D upperPoint, lowerPoint;

        Point2D location = new Point2D(elemntRingX, construct.ConnectionLocation.Y);

        if (GetConnectionPoints(out upperPoint, out lowerPoint, ref location, construct.ElementCollection, allowdConnectionLocationAadjustment, options))
        {
          construct.UpperConnectionPoint = new Point2D(upperPoint.X, upperPoint.Y);
          construct.LowerConnectionPoint = new Point2D(lowerPoint.X, lowerPoint.Y);
          construct.ConnectionLocation = location;
        }
        else
        {
          construct.UpperConnectionPoint = location;
          construct.LowerConnectionPoint = location;
        }
      }
    }

    /// <summary>
    /// Builds a MemberPoly collection by walking the members from firstMemeber, then tests member's
    /// polygon against it. A null argument gives false.
    /// </summary>
    public static bool IsOnPitchBreak(ExternalConnectionInfo externalConnectionInfo, Member firstMemeber, Member member)
    {
      bool isOnPitchBreak = false;

      if ((externalConnectionInfo != null) && (firstMemeber != null) && (member != null))
      {
        MemberPolyCollection memberPolyCollection = GetMemberPolyCollection(firstMemeber);
        MemberPoly memberPoly = GetMemberPoly(member);

        isOnPitchBreak = IsOnPitchBreak(externalConnectionInfo.LocationMin, externalConnectionInfo.LocationMax, memberPolyCollection, memberPoly);
      }

      return isOnPitchBreak;
    }

    /// <summary>
    /// Same as the overload above, with the connection span given directly instead of read from
    /// connection info.
    /// </summary>
    public static bool IsOnPitchBreak(Point2D connLocMin, Point2D connLocMax, Member firstMemeber, Member member)
    {
      bool isOnPitchBreak = false;

      if ((firstMemeber != null) && (member != null))
      {
        MemberPolyCollection memberPolyCollection = GetMemberPolyCollection(firstMemeber);
        MemberPoly memberPoly = GetMemberPoly(member);

        isOnPitchBreak = IsOnPitchBreak(connLocMin, connLocMax, memberPolyCollection, memberPoly);
      }

      return isOnPitchBreak;
    }

    /// <summary>
    /// Uses the truss's own polygon collection, and its own polygon as picked by GetMemberPoly.
    /// </summary>
    public static bool IsOnPitchBreak(ExternalConnectionInfo externalConnectionInfo, FramingTruss framingTruss)
    {
      bool isOnPitchBreak = false;

      if ((externalConnectionInfo != null) && (framingTruss != null))
      {
        MemberPoly memberPoly = GetMemberPoly(framingTruss);

        isOnPitchBreak = IsOnPitchBreak(externalConnectionInfo.LocationMin, externalConnectionInfo.LocationMax, framingTruss.MemberPolyCollection, memberPoly);
      }

      return isOnPitchBreak;
    }

    /// <summary>
    /// Top edge of the member polygon, using PointsOnEnd0 to find the end-0 edge. A null member
    /// gives null.
    /// </summary>
    public static Geometry.LineSeg3D GetTopEdge(Member member)
    {
      Geometry.LineSeg3D topEdge = null;

      if (member != null)
      {
        topEdge = GetTopEdge(member.Polygon, member.PointsOnEnd0);
      }

      return topEdge;
    }

    /// <summary>
    /// Top edge of the truss's own polygon. Null when the truss is null or no polygon is found.
    /// </summary>
    public static Geometry.LineSeg3D GetTopEdge(FramingTruss framingTruss)
    {
      Geometry.LineSeg3D topEdge = null;

      if (framingTruss != null)
      {
        MemberPoly memberPoly = GetMemberPoly(framingTruss);

        if (memberPoly != null)
        {
          topEdge = GetTopEdge(memberPoly.Polygon, memberPoly.End0);
        }
      }

      return topEdge;
    }

    /// <summary>
    /// Builds an id from the location X, the face text and the chord text, separated by spaces. For
    /// example, X = 0 formats as "00-00-00" followed by the localized face and chord labels. Trim
    /// removes only outer spaces, so an empty face string leaves a double space in the middle. A
    /// null info argument throws.
    /// </summary>
    public static string GetConnectionId(ExternalConnectionInfo externalConnectionInfo)
    {
      string connectionId = string.Empty;

      string distanceString = ConnectionDesignUtils.GetDistanceString(externalConnectionInfo.Location.X);
      string connectionFaceString = ConnectionDesignUtils.GetConnectionFaceString(externalConnectionInfo.ConnectionFace);
      string chordString = ConnectionDesignUtils.GetChordString(externalConnectionInfo);

      connectionId = string.Format("{0} {1} {2}", distanceString, connectionFaceString, chordString).Trim();

      return connectionId;
    }

    /// <summary>
    /// Returns null only for null info. With no material the record stays at its defaults.
    /// Otherwise face, location, id and the material's id and name are filled in. If
    /// HangerDataCache resolves the material, for the given country, to a hanger XML id, a product
    /// id and both fixing lists, the name and id are replaced by the XML values. Supplier, stock,
    /// usage group, description and fixings are then added from the data manager.
    /// </summary>
    public static HangerDesignRecord GetHangerDesignRecord(ExternalConnectionInfo externalConnectionInfo, MANAGED_CTRY_CODE country)
    {
      HangerDesignRecord hangerDesignRecord = null;

      if (externalConnectionInfo != null)
      {
        hangerDesignRecord = new HangerDesignRecord();

        IMaterial material = externalConnectionInfo.Material;
        string internalLabel = externalConnectionInfo.SelectedHanger;

        if (material != null)
        {
          hangerDesignRecord.ConnectionFace = externalConnectionInfo.ConnectionFace;
          hangerDesignRecord.ConnectionLocation = externalConnectionInfo.Location;
          hangerDesignRecord.ConnectionId = GetConnectionId(externalConnectionInfo);
          hangerDesignRecord.HangerId = material.Id;
          hangerDesignRecord.HangerName = material.Name;
          hangerDesignRecord.SelectedFixingTitle = externalConnectionInfo.FixTitle;

          Guid hangerXmlGuid = Guid.Empty;
          List<Guid> fixingXmlGuidList = null;
          string xmlProdID = string.Empty;
          string xmlProdDescription = string.Empty;
          string usageDescription = string.Empty;
          List<string> regionReferenceNumberList = null;

          HangerDataManager hangerDataManager = HangerDataCache.GetHangerXmlIDAndFixingXmlIDListFromIMaterial(material, country, ref hangerXmlGuid, ref fixingXmlGuidList, ref xmlProdID, ref regionReferenceNumberList);

          if (hangerDataManager != null && regionReferenceNumberList != null && fixingXmlGuidList != null && hangerXmlGuid != Guid.Empty && string.IsNullOrEmpty(xmlProdID) == false)
          {
            // From here on HangerId is the XML guid, so the stock and usage group lookups below
            // use the XML id rather than material.Id.
            hangerDesignRecord.HangerName = xmlProdID;
            hangerDesignRecord.HangerId = hangerXmlGuid;
            hangerDesignRecord.ManufacturerName = hangerDataManager.FindHangerSupplierRecord(hangerDataManager.GetHangerSupplier(hangerXmlGuid)).Title;
            hangerDesignRecord.SelectedMaterial = material as IMaterial;
            hangerDesignRecord.Stocked = hangerDataManager.GetHangerStocked(hangerDesignRecord.HangerId, null);
            hangerDesignRecord.UsageGroup = hangerDataManager.GetConnectionGroupDescription(hangerDataManager.GetHangerConnectionGroup(hangerDesignRecord.HangerId));
            hangerDesignRecord.SelectedFixingTitle = externalConnectionInfo.FixTitle;

            bool isFastenerOnly = false;
            bool isSpecifiedByOthers = false;
            // Description, image file name and the fastener-only flag are set only when the
            // general details lookup succeeds. The specified-by-others value is read but not
            // stored.
            if (hangerDataManager.GetHangerGeneralDetails(hangerDesignRecord.HangerId, ref xmlProdID, ref xmlProdDescription, ref usageDescription, ref isFastenerOnly, ref isSpecifiedByOthers))
            {
              hangerDesignRecord.HangerDescription = xmlProdDescription;
              hangerDesignRecord.ImageFileName = usageDescription;
              hangerDesignRecord.IsFastenerOnly = isFastenerOnly;
            }

            // An empty reference list, or a blank first entry, takes the general-record path.
            // Every fixing id listed on the hanger's general record is converted and added, in
            // record order.
            if (regionReferenceNumberList == null ||
                regionReferenceNumberList.Count == 0 ||
                string.IsNullOrEmpty(regionReferenceNumberList[0]) == true)
            {
              HangerGeneral hangerGeneraRecord = hangerDataManager.FindHangerGeneralRecord(hangerXmlGuid);

              if (hangerGeneraRecord != null)
              {
                foreach (Guid fixingXmlGuid in hangerGeneraRecord.FixingIdList)
                {
                  FixingDesignRecord fixingDesignRecord = GetFixingDesignRecord(hangerDataManager, fixingXmlGuid);
                  hangerDesignRecord.FixingList.Add(fixingDesignRecord);
                }
              }
            }
            else
            {
              // Otherwise the fixing is chosen by matching the end of the selected hanger label
              // against each region reference. The index found selects from fixingXmlGuidList, so
              // the two lists must be parallel. IndexOf returns the first occurrence, so repeated
              // references map to the earliest fixing. Only the first match that produces a record
              // is added.
              foreach (string region in regionReferenceNumberList)
              {
                if (internalLabel.EndsWith(region) == true)
                {
                  int index = regionReferenceNumberList.IndexOf(region);
                  Guid fixingGuid = fixingXmlGuidList[index];
                  FixingDesignRecord fixingDesignRecord = GetFixingDesignRecord(hangerDataManager, fixingGuid);

                  if (fixingDesignRecord != null)
                  {
                    hangerDesignRecord.FixingList.Add(fixingDesignRecord);
                    break;
                  }
                }
              }
            }
          }
        }
      }

      return hangerDesignRecord;
    }

    /// <summary>
    /// Returns null for an empty guid or when the data manager has no description for it. Otherwise
    /// the record is built already marked as having passed design, with the product id as its
    /// title.
    /// </summary>
    public static FixingDesignRecord GetFixingDesignRecord(HangerDataManager hangerDataManager, Guid fixingXmlGuid)
    {
      FixingDesignRecord fixingDesignRecord = null;

      if (fixingXmlGuid != Guid.Empty)
      {
        int fixingIndex = -1;
        string productId = string.Empty;
        string fixingDescription = string.Empty;
        string fixingMessage = string.Empty;

        if (hangerDataManager.GetFixingDescription(fixingXmlGuid, ref fixingDescription, ref productId, ref fixingMessage, ref fixingIndex))
        {
          fixingDesignRecord = new FixingDesignRecord();
          fixingDesignRecord.FixingId = fixingXmlGuid;
          fixingDesignRecord.PassedDesign = true;
          fixingDesignRecord.FixingTitle = productId;
          fixingDesignRecord.FixingDescription = fixingDescription;
          fixingDesignRecord.FixingIndex = fixingIndex;
          fixingDesignRecord.FixingMessage = fixingMessage;
        }
      }

      return fixingDesignRecord;
    }

    /// <summary>
    /// Maps a chord type to a construct type. LocalChord and LocalWeb are split on the "EV" label
    /// prefix. IntersectedChord and unlisted types stay Undefined. The label is read only for the
    /// two local types, where a null label throws.
    /// </summary>
    public static ConstructType GetConstructType(ChordType chordType, string memberLabel)
    {
      ConstructType constructType = ConstructType.Undefined;

      switch (chordType)
      {
        case ChordType.BlockingTruss: constructType = ConstructType.Chord; break;
        case ChordType.AlmedexUncutChord: constructType = ConstructType.SetWeb; break;
        case ChordType.LocalChord:
          if (memberLabel.StartsWith("EV"))
            constructType = ConstructType.VertWeb;
          else
            constructType = ConstructType.HipHorzWeb;
          break;
        case ChordType.HelperLocalChord: constructType = ConstructType.HipJackHorzWeb; break;
        case ChordType.LocalWeb:
          if (memberLabel.StartsWith("EV"))
            constructType = ConstructType.VertWeb;
          else
            constructType = ConstructType.DiagWeb;
          break;
        case ChordType.GableTruss: constructType = ConstructType.Wall; break;
        case ChordType.IntersectedChord:
          break;
      }

      return constructType;
    }

    /// <summary>
    /// Web only for the three material types MWF, LVLWF and PSLWF. Any other type, and a null
    /// member or material, gives Chord.
    /// </summary>
    public static LormeNix.ConnectionDesign.Interfaces.DataMaterialType GetMaterialType(Pieces.Member member)
    {
      var dataMaterialType = DataMaterialType.Chord;

      if ((member != null) &&
          (member.Material != null))
      {
        if (LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.Definitions.GetV2MaterialType(member.Material) == MATERIAL_TYPE.MWF ||
            LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.Definitions.GetV2MaterialType(member.Material) == MATERIAL_TYPE.LVLWF ||
            LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.Definitions.GetV2MaterialType(member.Material) == MATERIAL_TYPE.PSLWF)
        {
          dataMaterialType = DataMaterialType.Web;
        }
      }

      return dataMaterialType;
    }

    /// <summary>
    /// Same three-type rule, applied to the truss's MemberMaterial.
    /// </summary>
    public static LormeNix.ConnectionDesign.Interfaces.DataMaterialType GetMaterialType(Pieces.FramingTruss framingTruss)
    {
      var dataMaterialType = DataMaterialType.Chord;

      if ((framingTruss != null) &&
          (framingTruss.MemberMaterial != null))
      {
        if (LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.Definitions.GetV2MaterialType(framingTruss.MemberMaterial) == MATERIAL_TYPE.MWF ||
            LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.Definitions.GetV2MaterialType(framingTruss.MemberMaterial) == MATERIAL_TYPE.LVLWF ||
            LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.Definitions.GetV2MaterialType(framingTruss.MemberMaterial) == MATERIAL_TYPE.PSLWF)
        {
          dataMaterialType = DataMaterialType.Web;
        }
      }

      return dataMaterialType;
    }

    /// <summary>
    /// Nets each opposing force pair in place so that at most one side of each axis is non-zero,
    /// then marks the load Validated so later calls return at once. A pair with either side null is
    /// left alone. For example, Down 500 and Up 200 become Down 300, Up 0. Down 200 and Up 500
    /// become Down 0, Up 300. Equal values both become 0.
    /// </summary>
    public static void ValidateEngineeredLoadForceValues(LormeNix.ConnectionDesign.Objects.EngineeredLoad load)
    {
      if (load != null)
      {
        if (load.Validated == false)
        {
          // For Load Forces testing.  Supplied loads sometimes report the same force up and down for a down load.
          // Need to have a net force down set to 0.  We know if the data is invalid if the structure reports a ForceUp
          // and a ForceDown which will fail the validation later.  Hence set two of many 0 for testing.  Overwrite the
          // valid ForceLeft and the valid ForceFront for testing.
          if (true == _loadForcesTesting)
          {
            // Only a load with both vertical sides set, and with a horizontal or front/back pair
            // wholly unset, is filled. Left and right get half of down and up, front and back a
            // quarter. For example, Down 400 and Up 400 give Left 200, Right 200, Front 100 and
            // Back 100, and all of these net to zero below.
            if (((load.ForceDown != null) && (load.ForceUp != null)) &&
               (((load.ForceLeft == null) && (load.ForceRight == null)) || ((load.ForceFront == null) && (load.ForceBack == null))))
            {
              if (load.ForceLeft == null && load.ForceRight == null)
              {
                load.ForceLeft = load.ForceDown.Value / 2f;
                load.ForceRight = load.ForceUp.Value / 2f;
              }
              if (load.ForceFront == null && load.ForceBack == null)
              {
                load.ForceFront = load.ForceDown.Value / 4f;
                load.ForceBack = load.ForceUp.Value / 4f;
              }
            }
          }

          float diff = 0;

          // As we can never have more up then down we adjust it so that this holds true.
          if ((load.ForceDown != null) && (load.ForceUp != null))
          {
            diff = load.ForceDown.Value - load.ForceUp.Value;
            load.ForceDown = diff > 0 ? diff : 0.0f;
            load.ForceUp = diff > 0 ? 0.0f : -diff;
          }

          // As we can never have more to the right then to the left.
          if ((load.ForceLeft != null) && (load.ForceRight != null))
          {
            diff = load.ForceLeft.Value - load.ForceRight.Value;
            load.ForceLeft = diff > 0 ? diff : 0.0f;
            load.ForceRight = diff > 0 ? 0.0f : -diff;
          }

          // As we can never have more to the front then to the rear.
          if ((load.ForceFront != null) && (load.ForceBack != null))
          {
            diff = load.ForceFront.Value - load.ForceBack.Value;
            load.ForceFront = diff > 0 ? diff : 0.0f;
            load.ForceBack = diff > 0 ? 0.0f : -diff;
          }

          load.Validated = true;
        }
      }
    }

    /// <summary>
    /// Builds the member polygon collection by walking from firstMemeber, then classifies the
    /// arrangement.
    /// </summary>
    public static ConnectedElementArrangement GetConnectedElementArrangement(Point2D connLocation, Member firstMemeber, float distTol)
    {
      return GetConnectedElementArrangement(connLocation, GetMemberPolyCollection(firstMemeber), distTol);
    }

    /// <summary>
    /// Classifies how the chords sit at connLocation.X. It finds the member reaching highest and
    /// the member reaching lowest on a vertical line there, then decides by their chord types, by
    /// whether the location is nearer the top or the bottom in Y, and by whether the two touch.
    /// Branches are tested in order: SingleTopChord, then SingleBottomChord, then Continuous.
    /// Anything else, including a null or empty collection, is None.
    /// </summary>
    public static ConnectedElementArrangement GetConnectedElementArrangement(Point2D connLocation, MemberPolyCollection memberPolyCollection, float distTol)
    {
      var result = ConnectedElementArrangement.None;

      if (memberPolyCollection != null &&
          memberPolyCollection.Count > 0)
      {
        // tsfMin below is half of the larger of this value and the shallower chord depth. For
        // example, depths 90 and 140 give 45. With one chord missing, the smaller depth is 0,
        // giving 20 / 2 = 10. It is used as the sideways offset for the touch probes.
        const float heightTol = 20;

        float topMbrPos = 0;
        float botMbrPos = 0;

        // Both searches use only the connection X. The Y of the connection is compared with the
        // returned extremes afterwards.
        var topMbr = GetTopBotMbrAt(memberPolyCollection, ref topMbrPos, MemberPosition.Top, (float)connLocation.X, distTol);
        var botMbr = GetTopBotMbrAt(memberPolyCollection, ref botMbrPos, MemberPosition.Bottom, (float)connLocation.X, distTol);

        var topMbrMaterial = topMbr != null ? topMbr.MemberMaterial : null; // Guard
        var botMbrMaterial = botMbr != null ? botMbr.MemberMaterial : null; // Guard

        // rt is BlockingTruss when the location is at least as close to the lowest edge as to the
        // highest, and LocalChord otherwise. For example, Y 50 with the bottom at 0 and the top at
        // 200 compares 50 with 150 and gives BlockingTruss.
        var rt = ((Math.Abs(connLocation.Y - botMbrPos) <= Math.Abs(topMbrPos - connLocation.Y)) ? ChordType.BlockingTruss : ChordType.LocalChord);
        var tsfMin = Math.Max(heightTol, Math.Min(topMbrMaterial == null ? 0 : topMbrMaterial.Depth, botMbrMaterial == null ? 0 : botMbrMaterial.Depth)) / 2.0f;

        // SingleTopChord when the only member found, or one member that is both highest and
        // lowest, is a local or uncut chord. It is also chosen when the location is nearer the top
        // and the top and bottom members do not touch within tsfMin of the connection X.
        if (((topMbr != null) && (topMbr == botMbr) && ((topMbr.ChordType == ChordType.LocalChord) || (topMbr.ChordType == ChordType.AlmedexUncutChord)))
             || ((topMbr != null) && (botMbr == null) && ((topMbr.ChordType == ChordType.LocalChord) || (topMbr.ChordType == ChordType.AlmedexUncutChord)))
             || ((topMbr == null) && (botMbr != null) && ((botMbr.ChordType == ChordType.LocalChord) || (botMbr.ChordType == ChordType.AlmedexUncutChord)))
                || ((rt == ChordType.LocalChord) && (topMbr != null) && (botMbr != null) && (bMbrsTouchAtX(memberPolyCollection, topMbr, botMbr, (float)connLocation.X, tsfMin, distTol) == false)))
        {
          result = ConnectedElementArrangement.SingleTopChord;
        }
        else if (((topMbr != null) && (topMbr == botMbr) && (topMbr.ChordType == ChordType.BlockingTruss))
           || ((topMbr != null) && (botMbr == null) && (topMbr.ChordType == ChordType.BlockingTruss))
                || ((topMbr == null) && (botMbr != null) && (botMbr.ChordType == ChordType.BlockingTruss))
                || ((rt == ChordType.BlockingTruss) && (topMbr != null) && (botMbr != null) && (bMbrsTouchAtX(memberPolyCollection, topMbr, botMbr, (float)connLocation.X, tsfMin, distTol) == false)))
        {
          result = ConnectedElementArrangement.SingleBottomChord;
        }
        else if ((topMbr != null) && (botMbr != null) && (topMbr != botMbr))
        {
          if ((topMbr.ChordType == ChordType.LocalChord) || (topMbr.ChordType == ChordType.AlmedexUncutChord))
          {
            if (botMbr.ChordType == ChordType.BlockingTruss && bMbrsTouchAtX(memberPolyCollection, topMbr, botMbr, (float)connLocation.X, tsfMin, distTol) == true)
            {
              result = ConnectedElementArrangement.Continuous;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Maps the member type to an element type. Local chords and local webs are split by whether
    /// the centre line is vertical. Unlisted types and a null member give None.
    /// </summary>
    public static ElementType GetConnectedElementType(Member member)
    {
      var type = ElementType.None;

      if (member != null)
      {
        switch (member.MemberType)
        {
          case MemberType.Chord: type = ElementType.TopChord; break;
          case MemberType.LocalChord:
            {
              if (IsMemberVertical(member))
                type = ElementType.VertHorzWeb;
              else
                type = ElementType.Chord;
            }
            break;
          case MemberType.IntersectedChord: type = ElementType.Chord; break;
          case MemberType.LocalWeb:
            {
              if (IsMemberVertical(member))
                type = ElementType.VertDiagWeb;
              else
                type = ElementType.BottomChord;
            }
            break;
          case MemberType.UncutChord: type = ElementType.SetWeb; break;
          case MemberType.WEB: type = ElementType.CrossWeb; break;
          case MemberType.Block: type = ElementType.Block; break;
        }
      }

      return type;
    }

    /// <summary>
    /// Passes the connection's location and span through. A null info argument throws.
    /// </summary>
    public static float GetSupportingConstructEndVerticalSetback(ExternalConnectionInfo externalConnectionInfo, IMemberPieces members, Member member)
    {
      return GetSupportingConstructEndVerticalSetback(externalConnectionInfo.Location, externalConnectionInfo.LocationMin, externalConnectionInfo.LocationMax, members, member);
    }

    /// <summary>
    /// Looks for another existing vertical member that has a vertex on member's top or bottom edge
    /// and overlaps both member and the connection span in X. Vertical here means an angle within
    /// tolerance of π/2 and at least four points. Of those, the one whose centre is nearest
    /// location.X wins. The result is the smaller gap between member's own left or right extent and
    /// the outermost touching vertex. Returns float.MaxValue when member has three points or fewer,
    /// or when no vertical qualifies.
    /// </summary>
    public static float GetSupportingConstructEndVerticalSetback(Point2D location, Point2D locationMin, Point2D locationMax, IMemberPieces members, Member member)
    {
      float verticalMemberDistance = float.MaxValue;

      if ((members != null) && (member != null) && (member.Points > 3))
      {
        float verticalMemberLeftEdge = float.MaxValue;
        float verticalMemberRightEdge = float.MinValue;

        foreach (Point2D point in member.Polygon)
        {
          verticalMemberLeftEdge = Math.Min(verticalMemberLeftEdge, point.X);
          verticalMemberRightEdge = Math.Max(verticalMemberRightEdge, point.X);
        }

        // Kept across candidates so that the nearest qualifying vertical sets the setback.
        float verticalMemberXOffset = float.MaxValue;

        // Member comparisons of the afore established left and right most extent of the 
        // vertical member vs all other vertical members in the member collection.
        for (Member m2 = members.FirstMember as Member; m2 != null; m2 = m2.NextMember)
        {
          // And that the members are not identical, are actually using 4 points or greater 
          // and that the angle is exactly 90 i.e. vertical.
          if (m2 != member && m2.Exist == true && m2.Points >= 4 &&
            Tolerance.IsNearEqual(m2.Angle, (float)Math.PI / 2.0f, Tolerance.Angle))
          {
            bool correctVertMemberCheck = false;
            Point2D touchPoint1 = new Point2D(float.MaxValue, 0);
            Point2D touchPoint2 = new Point2D(float.MinValue, 0);
            // These index pairs are used as the top and bottom edges without checking which lies
            // higher. A vertex on either edge counts, so their order does not matter here.
            LineSeg2D topEdge = new LineSeg2D(member.Polygon[member.PointsOnEnd0 - 1], member.Polygon[member.PointsOnEnd0]);
            LineSeg2D botEdge = new LineSeg2D(member.Polygon[0], member.Polygon[member.Points - 1]);
            float verticalMemberLeftEdgeOther = float.MaxValue;
            float verticalMemberRightEdgeOther = float.MinValue;

            foreach (Point2D point in m2.Polygon)
            {
              verticalMemberLeftEdgeOther = Math.Min(verticalMemberLeftEdgeOther, point.X);
              verticalMemberRightEdgeOther = Math.Max(verticalMemberRightEdgeOther, point.X);

              if (LineSeg2DUtils.IsPointOnLseg(point, topEdge, Tolerance.Distance) ||
                  LineSeg2DUtils.IsPointOnLseg(point, botEdge, Tolerance.Distance))
              {
                // The first touching vertex sets both touch points. Later touching vertices only
                // widen them to the leftmost and rightmost.
                if (correctVertMemberCheck == true)
                {
                  if (point.X < touchPoint1.X)
                    touchPoint1 = point;
                  if (point.X > touchPoint2.X)
                    touchPoint2 = point;
                }
                else
                {
                  touchPoint1 = point;
                  touchPoint2 = point;
                }

                correctVertMemberCheck = true;
              }
            }

            // Now that we know the extent of the vertical member and that one of the 
            // members on either edge intersect with the top and bottom edges of the member
            // being checked for an end usage construct we set our end vertical setback to the least 
            // then one of the segments lengths to the left and right of the other member
            // and the member itself.
            if (correctVertMemberCheck == true && 
                verticalMemberLeftEdge < verticalMemberRightEdgeOther && 
                verticalMemberLeftEdgeOther < verticalMemberRightEdge && 
                locationMin.X < verticalMemberRightEdgeOther && 
                verticalMemberLeftEdgeOther < locationMax.X )
            {
              // A candidate must overlap member in X and overlap the span from locationMin to
              // locationMax. Candidates are ranked by the distance from location.X to their
              // centre.
              float tempVerticalMemberXOffset = Math.Abs(location.X - (verticalMemberRightEdgeOther + verticalMemberLeftEdgeOther) / 2.0f);

              if (tempVerticalMemberXOffset < verticalMemberXOffset)
              {
                verticalMemberXOffset = tempVerticalMemberXOffset;

                // For example, member X 0..1000 and a vertical at 900..940 touching at 900 and 940
                // give min(900, 60) = 60.
                verticalMemberDistance = Math.Min(Math.Abs(touchPoint1.X - verticalMemberLeftEdge),
                                                  Math.Abs(verticalMemberRightEdge - touchPoint2.X));
              }
            }
          }
        }
      }

      return verticalMemberDistance;
    }

    /// <summary>
    /// The Floor application stays Floor only when members are on flat, otherwise it becomes Roof.
    /// Unlisted truss types stay Undefined.
    /// </summary>
    public static ApplicationType GetApplicationType(TrussApplicationType trussApplicationType, bool membersOnFlat)
    {
      var applicationType = ApplicationType.Undefined;

      switch (trussApplicationType)
      {
        case TrussApplicationType.RoofON: applicationType = ApplicationType.Roof; break;
        case TrussApplicationType.Floor: applicationType = membersOnFlat ? ApplicationType.Floor : ApplicationType.Roof; break;
        case TrussApplicationType.InFill: applicationType = ApplicationType.Infill; break;
        case TrussApplicationType.Wall: applicationType = ApplicationType.Wall; break;
      }

      return applicationType;
    }

    /// <summary>
    /// Wall-type chord types and wall trusses are checked first, then infill. Local and blocking
    /// chords are Floor when the material depth nearly equals the truss thickness, and Roof
    /// otherwise. Everything else, including null or a missing material, stays Multi.
    /// </summary>
    public static ApplicationType GetApplicationType(FramingTruss framingTruss)
    {
      var applicationType = ApplicationType.Multi;

      if (framingTruss != null)
      {
        if (framingTruss.ChordType == ChordType.GableTruss ||
            framingTruss.ChordType == ChordType.DangleTruss ||
            framingTruss.ChordType == ChordType.EraseTruss ||
            framingTruss.ChordType == ChordType.HelperLocalChord ||
            framingTruss.IsWall == true)
        {
          applicationType = ApplicationType.Wall;
        }
        else if (framingTruss.IsInFill == true)
        {
          applicationType = ApplicationType.Infill;
        }
        else if (framingTruss.MemberMaterial != null)
        {
          // Top and bottom chords next to be computed.
          if (framingTruss.ChordType == ChordType.LocalChord ||
              framingTruss.ChordType == ChordType.BlockingTruss)
          {
            if (Tolerance.IsNearEqual(framingTruss.MemberMaterial.Depth, framingTruss.Thickness))
            {
              applicationType = ApplicationType.Floor;
            }
            else
            {
              applicationType = ApplicationType.Roof;
            }
          }
        }
      }

      return applicationType;
    }

    /// <summary>
    /// Keeps the fixings that passed design, in first-seen order, and drops repeats as judged by
    /// the collection's Contains. Never returns null; empty input gives an empty collection.
    /// </summary>
    public static FixingRecordCollection GetSuccesfullyDesignedFixingRecords(FixingRecordCollection fixingRecordList)
    {
      FixingRecordCollection fixingList = new FixingRecordCollection();

      if (fixingRecordList != null && fixingRecordList.Count > 0)
      {
        //Remove duplicated fixings from the fixinglist as it is possible for a fixing to be reported as
        //somewhat successful for each index into the fixinglist, albeit with different codes.
        for (int i = 0; i < fixingRecordList.Count; i++)
        {
          FixingDesignRecord fixing = fixingRecordList[i];

          if (fixing != null && fixing.PassedDesign == true && fixingList != null && !fixingList.Contains(fixing))
          {
            fixingList.Add(fixing);
          }
        }
      }

      return fixingList;
    }

    /// <summary>
    /// Rotates a load's horizontal and front/back forces by trussAngle degrees and writes the
    /// result back as non-negative side values. The load is validated first, so each axis enters
    /// with at most one non-zero side. An angle of exactly 180 leaves the load unchanged. So does a
    /// load with no horizontal or front/back force set.
    /// </summary>
    public static void ProjectForcesIntoSupportingCoordinateSystem(EngineeredLoad load, float trussAngle)
    {
      if (load != null)
      {
        if (load.Validated == false)
        {
          ValidateEngineeredLoadForceValues(load);
        }

        if (trussAngle != 180.0f && (load.ForceLeft != null || load.ForceRight != null || load.ForceFront != null || load.ForceBack != null))
        {
          // Calculate the x_prime and y_prime coordinate system forces from the x and y raw forces
          float dx_prime = 0.0f;
          float dy_prime = 0.0f;

          // Remove full cycles.
          while (trussAngle > 360.0)
            trussAngle -= 360.0f;

          float rads = Tolerance.DegreesToRadians(trussAngle);
          float leftForce = (load.ForceLeft != null) ? (float)load.ForceLeft : 0.0f;
          float rightForce = (load.ForceRight != null) ? (float)load.ForceRight : 0.0f;
          float frontForce = (load.ForceFront != null) ? (float)load.ForceFront : 0.0f;
          float backForce = (load.ForceBack != null) ? (float)load.ForceBack : 0.0f;

          // Each quadrant reduces the angle to an acute rads and applies its own signs to the four
          // components; together the branches cover 0 to 360 inclusive. For example, at 0° a Left
          // force of 100 gives dx 100, written below as ForceRight 100, and a Front force of 50
          // gives dy 50, written as ForceBack 50.
          if (0.0f <= trussAngle && trussAngle < 90.0f)
          {
            dx_prime = (leftForce - rightForce) * (float)Math.Cos(rads) + (backForce - frontForce) * (float)Math.Sin(rads);
            dy_prime = (leftForce - rightForce) * (float)Math.Sin(rads) + (frontForce - backForce) * (float)Math.Cos(rads);
          }
          else if (90.0f <= trussAngle && trussAngle < 180.0f)
          {
            // For example, at 90° rads becomes π/2, so a Left force of 100 gives dx 0 and dy 100,
            // which ends up as ForceBack 100.
            rads = (float)Math.PI - rads;
            dx_prime = (rightForce - leftForce) * (float)Math.Cos(rads) + (backForce - frontForce) * (float)Math.Sin(rads);
            dy_prime = (leftForce - rightForce) * (float)Math.Sin(rads) + (backForce - frontForce) * (float)Math.Cos(rads);
          }
          else if (180.0f <= trussAngle && trussAngle < 270.0f)
          {
            rads = rads - (float)Math.PI;
            dx_prime = (rightForce - leftForce) * (float)Math.Cos(rads) + (frontForce - backForce) * (float)Math.Sin(rads);
            dy_prime = (rightForce - leftForce) * (float)Math.Sin(rads) + (backForce - frontForce) * (float)Math.Cos(rads);
          }
          else if (270.0f <= trussAngle && trussAngle <= 360.0f)
          {
            rads = (float)(2 * Math.PI) - rads;
            dx_prime = (leftForce - rightForce) * (float)Math.Cos(rads) + (frontForce - backForce) * (float)Math.Sin(rads);
            dy_prime = (rightForce - leftForce) * (float)Math.Sin(rads) + (frontForce - backForce) * (float)Math.Cos(rads);
          }

          // The sides that are set are cleared to zero, and then the side named by the sign is
          // written. A near-zero result leaves both sides of that axis at zero.
          if (load.ForceLeft != null) load.ForceLeft = 0.0f;
          if (load.ForceRight != null) load.ForceRight = 0.0f;
          if (load.ForceFront != null) load.ForceFront = 0.0f;
          if (load.ForceBack != null) load.ForceBack = 0.0f;
          if (Tolerance.IsNearZero(dx_prime) == false)
          {
            if (dx_prime > 0)
            {
              load.ForceRight = dx_prime;
            }
            else
            {
              load.ForceLeft = -dx_prime;
            }
          }

          if (Tolerance.IsNearZero(dy_prime) == false)
          {
            if (dy_prime > 0)
            {
              load.ForceBack = dy_prime;
            }
            else
            {
              load.ForceFront = -dy_prime;
            }
          }
        }
      }
    }

    /// <summary>
    /// Like the ChordType overload, but driven by member type. IntersectedChord follows the
    /// LocalChord label rule, and Chassis maps to Wall. The label is read only for the local types,
    /// where a null label throws.
    /// </summary>
    public static ConstructType GetConstructType(MemberType memberType, string memberLabel)
    {
      ConstructType constructType = ConstructType.Undefined;

      switch (memberType)
      {
        case MemberType.Chord: constructType = ConstructType.Chord; break;
        case MemberType.UncutChord: constructType = ConstructType.SetWeb; break;
        case MemberType.LocalChord: 
        case MemberType.IntersectedChord:
          {
            if (memberLabel.StartsWith("EV"))
              constructType = ConstructType.VertWeb;
            else
              constructType = ConstructType.HipHorzWeb;
          }
          break;
        case MemberType.HelperLocalChord: constructType = ConstructType.HipJackHorzWeb; break;
        case MemberType.LocalWeb:
          {
            if (memberLabel.StartsWith("EV"))
              constructType = ConstructType.VertWeb;
            else
              constructType = ConstructType.DiagWeb;
          }
          break;
        case MemberType.Chassis: constructType = ConstructType.Wall; break;
      }

      return constructType;
    }

    /// <summary>
    /// Reverse mapping onto chord types. All four web construct types collapse to LocalChord, so
    /// mapping back does not recover the original construct. Unlisted constructs give
    /// CT_NULL_CHORD.
    /// </summary>
    public static ChordType GetChordType(ConstructType constructType)
    {
      ChordType chordType = ChordType.CT_NULL_CHORD;

      switch (constructType)
      {
        case ConstructType.Chord: chordType = ChordType.BlockingTruss; break;
        case ConstructType.DiagWeb:
        case ConstructType.VertWeb:
        case ConstructType.HipHorzWeb:
        case ConstructType.HipJackHorzWeb: chordType = ChordType.LocalChord; break;
        case ConstructType.Wall: chordType = ChordType.GableTruss; break;
      }

      return chordType;
    }

    /// <summary>
    /// Maps member type to chord type, as used when building the MemberPoly objects for the
    /// pitch-break and arrangement checks. Unlisted types give CT_NULL_CHORD.
    /// </summary>
    public static ChordType GetChordType(MemberType memberType)
    {
      ChordType chordType = ChordType.CT_NULL_CHORD;

      switch (memberType)
      {
        case MemberType.Chord: chordType = ChordType.BlockingTruss; break;
        case MemberType.LocalChord:
        case MemberType.IntersectedChord: chordType = ChordType.LocalChord; break;
        case MemberType.UncutChord: chordType = ChordType.AlmedexUncutChord; break;
        case MemberType.Chassis: chordType = ChordType.GableTruss; break;
      }

      return chordType;
    }

    /// <summary>
    /// Sets a fixed wind speed of 40. The live load comes from the building code loading options:
    /// the top live load for RoofON trusses and the bottom live load for every other application
    /// type. Nothing is set when either argument is null.
    /// </summary>
    public static void SetLoadsAndWindSpeed(IAlmedexTruss iAlmedexTruss, EngineeredConnection connection)
    {
      if ((connection != null) && (iAlmedexTruss != null))
      {
        connection.WindSpeed = 40.0f;

        if (iAlmedexTruss.Defaults.TrussApplicationType == TrussApplicationType.RoofON)
        {
          connection.LiveLoad = (float)iAlmedexTruss.Defaults.BuildingCodeSettings.LoadingOptions.TopLive;
        }
        else
        {
          connection.LiveLoad = (float)iAlmedexTruss.Defaults.BuildingCodeSettings.LoadingOptions.BotLive;
        }
      }
    }

    /// <summary>
    /// Acts only on Multi connections. Every supporting construct loses its connection points and
    /// skew, and its element depth is reset: 48 for walls, whose fixing height becomes 48 minus
    /// topPlateDepth (for example 44.5 for a plate depth of 3.5), and 6 otherwise. Supported
    /// constructs then lose their connection points and gain a skew.
    /// </summary>
    public static void AdjustForCrossConnections(EngineeredConnection connection, float topPlateDepth = 0)
    {
      if ((connection != null) && (connection.ConnectionType == ConnectionType.Multi))
      {
        float upperSupportingConstructSkewAngle = 0;
        foreach (EngineeredConstruct upperWebConstruct in connection.SupportingConstructs)
        {
          upperSupportingConstructSkewAngle = upperWebConstruct.Skew;
          upperWebConstruct.UpperConnectionPoint = null;
          upperWebConstruct.LowerConnectionPoint = null;
          upperWebConstruct.Skew = 0;

          if (upperWebConstruct.ConstructType == ConstructType.Wall)
          {
            upperWebConstruct.AdjustElementDepth(48);
            upperWebConstruct.FixingHeight = 48 - topPlateDepth;
          }
          else
          {
            upperWebConstruct.AdjustElementDepth(6);
          }
        }

        foreach (EngineeredConstruct lowerSupportedWebConstruct in connection.SupportedConstructs)
        {
          // The skew is added, not assigned. It comes from the last supporting construct in the
          // loop above, or is 0 when there are none, so the order of SupportingConstructs matters
          // when their skews differ.
          lowerSupportedWebConstruct.Skew += upperSupportingConstructSkewAngle;
          lowerSupportedWebConstruct.UpperConnectionPoint = null;
          lowerSupportedWebConstruct.LowerConnectionPoint = null;
        }
      }
    }

    /// <summary>
    /// Gathers the geometry and classification of one member for the engine. The member must be
    /// non-null, because Material and InternalLabel are read without a guard. Slope is converted
    /// from the member angle in radians to degrees.
    /// </summary>
    public static ConstructElement MemberToConstructElement(Member member)
    {
      return new ConstructElement
      {
        Material = member.Material,
        Depth = GetElementDepth(member),
        Thickness = GetElementThickness(member),
        Ring = GetElementRing(member),
        TopEdge = GetTopEdge(member),
        WebDepth = GetElementWebDepth(member),
        WebThickness = GetElementWebThickness(member),
        Type = GetConnectedElementType(member),
        Slope = Tolerance.RadiansToDegrees(member != null ? member.Angle : 0),
        Label = member.InternalLabel
      };
    }

    /// <summary>
    /// Creates one ConstructBearing per truss bearing, using the same Left, Right and centred span
    /// rules as GetElementRing(IBearing) but anchored at Point.Y. Uplift is allowed unless the
    /// fixity is Movable3 or the symbol is Concentrated, Uniform, Concentrated4Pt or Pad.
    /// </summary>
    public static List<ConstructBearing> GetBearings(IAlmedexTruss truss)
    {
      List<ConstructBearing> bearings = new List<ConstructBearing>();

      foreach (LormeNix.Bearings.IBearing bearing in truss.Bearings)
      {
        Rect2D extents;

        if (bearing.Location == Bearings.BearingLocation.Left)
        {
          extents = new Rect2D(bearing.Point.X, bearing.Point.Y, bearing.Size, bearing.SizeY);
        }
        else if (bearing.Location == Bearings.BearingLocation.Right)
        {
          extents = new Rect2D(bearing.Point.X - bearing.Size, bearing.Point.Y, bearing.Size, bearing.SizeY);
        }
        else
        {
          extents = new Rect2D(bearing.Point.X - (bearing.Size / 2), bearing.Point.Y, bearing.Size, bearing.SizeY);
        }

        bool uplift = bearing.FixityType != BearingFixity.Movable3 &&
                      bearing.BearingSymbolType != Bearings.BearingSymbolTypeEnum.Concentrated &&
                      bearing.BearingSymbolType != Bearings.BearingSymbolTypeEnum.Uniform &&
                      bearing.BearingSymbolType != Bearings.BearingSymbolTypeEnum.Concentrated4Pt &&
                      bearing.BearingSymbolType != Bearings.BearingSymbolTypeEnum.Pad;

        bearings.Add(new ConstructBearing(extents, uplift));
      }

      return bearings;
    }

    /// <summary>
    /// Walks the linked list from FirstMember until a label matches exactly; string.Equals here is
    /// ordinal and case-sensitive. The walk also stops at the first entry that is not a Member.
    /// Returns null when nothing matches. A member with a null label throws.
    /// </summary>
    public static LormeNix.Pieces.Member GetInternalMember(IMemberPieces members, string internalLabel)
    {
      LormeNix.Pieces.Member member = null;

      LormeNix.FabricatedItems.ITrussMember iTrussMember = members.FirstMember;

      while (iTrussMember is LormeNix.Pieces.Member)
      {
        LormeNix.Pieces.Member memberTemp = (LormeNix.Pieces.Member)iTrussMember;

        if (memberTemp.InternalLabel.Equals(internalLabel))
        {
          member = memberTemp;
          break;
        }
        iTrussMember = memberTemp.NextMember;
      }

      return member;
    }

    /// <summary>
    /// Wraps the reaction values in a HangerFixingReaction tagged with DataMaterialType.Factor.
    /// </summary>
    public static ReactionAttributeData GetReactionAttributeData(float dol, float maxDown, float maxUp, float bearingDown, float bearingUp, int woodGroup)
    {
      return new ReactionAttributeData(new HangerFixingReaction(dol, maxDown, maxUp, bearingDown, bearingUp, woodGroup, DataMaterialType.Factor));
    }

    private static bool IsTPI2007OrLaterUSBuildCode(int buildingCode)
    {
      return (buildingCode >= 41 && buildingCode <= 44);
    }

    private static Point3D ToPoint3D(Point2D point)
    {
      return new Point3D(point.x, point.y, 0.0f);
    }

    /// <summary>
    /// A null polygon gives null, which ToRing turns into an empty ring. Each point is lifted to z
    /// = 0.
    /// </summary>
    private static List<Point3D> ToPointList3D(Polygon2D polygon)
    {
      List<Point3D> pointList3D = null;

      if (polygon != null)
      {
        pointList3D = new List<Point3D>(polygon.Count);
        foreach (Point2D point in polygon)
        {
          pointList3D.Add(ToPoint3D(point));
        }
      }

      return pointList3D;
    }

    /// <summary>
    /// Always returns a Ring, which is empty when the polygon is null.
    /// </summary>
    private static Ring ToRing(Polygon2D polygon)
    {
      Ring ring = new Ring();
      List<Point3D> points = ToPointList3D(polygon);

      if (points != null)
      {
        RingUtils.AddPoints(ring, points);
      }

      return ring;
    }

    /// <summary>
    /// A null list gives a null profile. Otherwise there is one ring per polygon, in list order.
    /// </summary>
    private static Profile ToProfile(List<Polygon2D> polyList)
    {
      Profile profile = null;

      if (polyList != null)
      {
        profile = new Profile();

        foreach (Polygon2D polygon in polyList)
        {
          profile.Add(ToRing(polygon));
        }
      }

      return profile;
    }

    /// <summary>
    /// Decides whether the connection sits where member's polygon meets another polygon of the same
    /// chord type at a different slope. The vertex X nearest the midpoint of the connection span
    /// picks which half of member's polygon to use. If that vertex lies closer to the midpoint than
    /// the span is wide, every same-chord-type polygon whose end-to-end angle differs is checked
    /// for a vertex shared with that half, within Tolerance.Point5mm.
    /// </summary>
    private static bool IsOnPitchBreak(Point2D connLocMin, Point2D connLocMax, MemberPolyCollection memberPolyCollection, MemberPoly memberPoly)
    {
      bool isOnPitchBreak = false;

      if ((memberPoly != null) && (memberPoly.Polygon.Count > 2) && (memberPolyCollection != null))
      {
        Polygon2D memberPolyPolygon = memberPoly.Polygon;

        if (memberPolyPolygon != null && memberPolyPolygon.Count > 1)
        {
          float requiredXextent = (connLocMax.X + connLocMin.X) / 2.0f;

          // Only cutPoint.X is used. Starting at float.MaxValue makes the first vertex always the
          // nearest so far.
          Point2D cutPoint = new Point2D(float.MaxValue, float.MaxValue);

          Polygon2D forwards = new Polygon2D();
          Polygon2D backwards = new Polygon2D();

          // End0 splits the vertex list into the two halves compared below: indexes before End0,
          // and End0 onward.
          for (int i = 0; i < memberPoly.End0; i++)
          {
            forwards.Add(memberPolyPolygon[i]);

            if (Math.Abs(memberPolyPolygon[i].X - requiredXextent) < Math.Abs(cutPoint.X - requiredXextent))
            {
              cutPoint.X = memberPolyPolygon[i].X;
            }
          }

          for (int i = memberPoly.End0; i < memberPoly.Polygon.Count; i++)
          {
            backwards.Add(memberPolyPolygon[i]);

            if (Math.Abs(memberPolyPolygon[i].X - requiredXextent) < Math.Abs(cutPoint.X - requiredXextent))
            {
              cutPoint.X = memberPolyPolygon[i].X;
              // Setting forwards to null records that the nearest vertex lies in the half from
              // End0 onward, which makes backwards the half searched below.
              forwards = null;
            }
          }

          // For example, a span of 100..140 has its midpoint at 120. A nearest vertex at 130 is 10
          // away, less than the width 40, so the slope check runs. A zero-width span never passes.
          if (Math.Abs(cutPoint.X - requiredXextent) < Math.Abs(connLocMax.X - connLocMin.X))
          {
            // Need to ensure that the angle of the poly does actually intersect a line of the opposite value.
            Polygon2D memberPolyPolygonClockwise = ConnectionDesignHelper.ClockwisePoly(memberPoly.Polygon);
            // Each polygon's slope is measured on the line from its first to its last
            // clockwise-ordered vertex.
            double memberPolyAngle = LineSeg2DUtils.GetAngle(new LineSeg2D(memberPolyPolygonClockwise.First(), memberPolyPolygonClockwise.Last()));

            Polygon2D numericSelection = (forwards != null) ? forwards : backwards;

            foreach (MemberPoly mbrPoly in memberPolyCollection)
            {
              memberPolyPolygonClockwise = ConnectionDesignHelper.ClockwisePoly(mbrPoly.Polygon);

              double guestMemberPolyAngle = LineSeg2DUtils.GetAngle(new LineSeg2D(memberPolyPolygonClockwise.First(), memberPolyPolygonClockwise.Last()));

              // A polygon with the same slope as member, including member's own polygon when it is
              // in the collection, is skipped by the angle test.
              if (mbrPoly.ChordType == memberPoly.ChordType && Tolerance.IsNearEqual(guestMemberPolyAngle, memberPolyAngle, Tolerance.Angle) == false)
              {
                for (int i = 0; i < numericSelection.Count && isOnPitchBreak == false; i++)
                {
                  for (int j = 0; j < mbrPoly.Polygon.Count && isOnPitchBreak == false; j++)
                  {
                    if (Point2DUtils.AreSame(numericSelection[i], mbrPoly.Polygon[j], Tolerance.Point5mm) == true)
                    {
                      isOnPitchBreak = true;
                    }
                  }
                }
              }
            }
          }
        }
      }

      return isOnPitchBreak;
    }

    /// <summary>
    /// Wraps each existing member with at least three points, walking NextMember from the given
    /// first member. Returns null, not an empty collection, when none qualify or the first member
    /// is null.
    /// </summary>
    private static MemberPolyCollection GetMemberPolyCollection(LormeNix.Pieces.Member firstTrussMember)
    {
      MemberPolyCollection memberPolyCollection = null;

      for (LormeNix.Pieces.Member member = firstTrussMember; member != null; member = (LormeNix.Pieces.Member)member.NextMember)
      {
        if (member != null && member.Exist && member.Points >= 3)
        {
          if (memberPolyCollection == null)
          {
            memberPolyCollection = new MemberPolyCollection();
          }

          MemberPoly memberPoly = GetMemberPoly(member);
          memberPolyCollection.Add(memberPoly);
        }
      }

      return memberPolyCollection;
    }

    /// <summary>
    /// Picks between the end-0 edge (vertex PointsOnEnd0-1 to vertex PointsOnEnd0) and the closing
    /// edge (last vertex to vertex 0), then orders the endpoints left to right at z = 0. For
    /// example, the rectangle (0,0), (0,10), (100,10), (100,0) with PointsOnEnd0 2 keeps the end-0
    /// edge, from (0,10) to (100,10).
    /// </summary>
    private static LormeNix.Geometry.LineSeg3D GetTopEdge(Polygon2D memberPolygon, int pointsOnEnd0)
    {
      LormeNix.Geometry.LineSeg3D topEdge = null;

      if (memberPolygon != null)
      {
        Point2D first = new Point2D(memberPolygon[pointsOnEnd0 - 1]);
        Point2D second = new Point2D(memberPolygon[pointsOnEnd0]);

        // When vertex 0 lies higher than vertex PointsOnEnd0-1, the closing edge is taken as the
        // top instead.
        if (memberPolygon[0].Y > memberPolygon[pointsOnEnd0 - 1].Y)
        {
          first = new Point2D(memberPolygon[0]);
          second = new Point2D(memberPolygon[memberPolygon.Count - 1]);
        }

        if (first.X > second.X)
        {
          Point2DUtils.Swap(ref first, ref second);
        }

        topEdge = new Geometry.LineSeg3D(new Point3D(first.X, first.Y, 0.0f), new Point3D(second.X, second.Y, 0.0f));
      }

      return topEdge;
    }

    /// <summary>
    /// Finds the truss's polygon whose MemberName equals MemberLabel. It falls back to the first
    /// polygon only when the label is null or whitespace; a non-blank label with no match gives
    /// null. A null MemberPolyCollection throws.
    /// </summary>
    public static MemberPoly GetMemberPoly(FramingTruss framingTruss)
    {
      MemberPoly memberPoly = null;

      if (framingTruss != null)
      {
        foreach (MemberPoly memberPolygon in framingTruss.MemberPolyCollection)
        {
          if (memberPolygon.MemberName == framingTruss.MemberLabel)
          {
            memberPoly = memberPolygon;
            break;
          }
        }

        if (memberPoly == null && framingTruss.MemberPolyCollection.Count > 0 && string.IsNullOrWhiteSpace(framingTruss.MemberLabel))
        {
          memberPoly = framingTruss.MemberPolyCollection[0];
        }
      }

      return memberPoly;
    }

    /// <summary>
    /// A new MemberPoly carrying the member's chord type, end-0 point count and polygon. The
    /// material is set only when it is a member material.
    /// </summary>
    private static MemberPoly GetMemberPoly(LormeNix.Pieces.Member member)
    {
      MemberPoly memberPoly = null;

      if (member != null)
      {
        memberPoly = new MemberPoly();
        memberPoly.ChordType = ConnectionDesignUtils.GetChordType(member.MemberType);
        memberPoly.End0 = member.PointsOnEnd0;
        memberPoly.Polygon = member.Polygon;
        if (member.Material is IMemberMaterial)
        {
          memberPoly.MemberMaterial = member.Material as IMemberMaterial;
        }
      }

      return memberPoly;
    }

    /// <summary>
    /// Index 0 or below gives 1.15, index 1 gives 1.25, and any higher index gives 1.33.
    /// </summary>
    private static float GetDOLforUS(int index)
    {
      float dol = 1.15f;

      if (index == 1)
      {
        dol = 1.25f;
      }
      else if (index > 1)
      {
        dol = 1.33f;
      }

      return dol;
    }

    /// <summary>
    /// Returns a third of the material width for I-joists, or for any member material while the
    /// I-joist flag is set; for example, width 60 gives 20. Otherwise, including null or non-member
    /// materials, the caller's fallback thickness is returned unchanged.
    /// </summary>
    private static float GetWebThickness(LormeNix.MaterialManagement.BusinessInterfaces.IMaterial material, float thickness)
    {
      if ((material != null) &&
          (LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.IsNullMaterial(material) == false))
      {
        if (material is LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial)
        {
          LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial memberMaterial = material as LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial;

          if (LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.Definitions.GetV2MaterialType(material) == MATERIAL_TYPE.MATTYPE_IJOIST || _ijoistMembersTesting == true)
          {
            thickness = memberMaterial.Width / 3.0f;
          }
        }
      }
      return thickness;
    }

    /// <summary>
    /// Same rule applied to depth. For example, material depth 240 gives 80; otherwise the caller's
    /// fallback depth comes back.
    /// </summary>
    private static float GetWebDepth(LormeNix.MaterialManagement.BusinessInterfaces.IMaterial material, float depth)
    {
      if ((material != null) &&
          (LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.IsNullMaterial(material) == false))
      {
        if (material is LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial)
        {
          LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial memberMaterial = material as LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial;

          if (LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.Definitions.GetV2MaterialType(material) == MATERIAL_TYPE.MATTYPE_IJOIST || _ijoistMembersTesting == true)
          {
            depth = memberMaterial.Depth / 3.0f;
          }
        }
      }
      return depth;
    }

    /// <summary>
    /// Core of the connection-point search. A location outside the combined x-range of all element
    /// rings, but within a positive allowed adjustment of an edge, is first pulled just inside. A
    /// vertical line at location.X is then intersected with every ring edge, tracking the highest
    /// and lowest crossing. Success needs both an upper and a lower point.
    /// </summary>
    private static bool GetConnectionPoints(out Point2D upperPoint, out Point2D lowerPoint, ref Point2D location, ConstructElementCollection elementCollection, float? allowedAdjustment, HangerDesignOptions options)
    {
      bool success = false;

      Point2D upperElementPoint = new Point2D(location.X, location.Y);
      Point2D lowerElementPoint = new Point2D(location.X, location.Y);

      if (elementCollection != null && elementCollection.Count > 0)
      {
        bool upperSet = false;
        bool lowerSet = false;

        Point2D upperConnectionPoint = new Point2D(0.0f, float.MinValue);
        // These points persist across elements, so the final values are the highest and lowest
        // crossings over all rings, not within one element.
        Point2D lowerConnectionPoint = new Point2D(0.0f, float.MaxValue);

        //Test for hanger location tolerance issues.
        //1) check that the location specified lies no further then the allowed adjustment amount
        //arbitrarily choosen as the maximum amount of heel setback.
        if (allowedAdjustment != null && allowedAdjustment > 0)
        {
         bool elementSetFlag = false;
         //set up variables for tracking srs horizontal extent
          float minX = float.MaxValue;
          float maxX = float.MinValue;

          foreach (ConstructElement element in elementCollection)
          {
            foreach (Point3D point in element.Ring.Vertices)
            {
              Point2D point2D = (Point2D)point;
              minX = Math.Min(minX, point2D.X);
              maxX = Math.Max(maxX, point2D.X);
              elementSetFlag = true;
            }
          }

          if (elementSetFlag)
          {
            //If it lies just outside the left edge move it inside
            if (location.X < minX && Tolerance.IsNearEqual(location.X, minX, (float)allowedAdjustment))
            {
              // For example, with minX 100 and an allowed adjustment of 25, location 90 moves to
              // 100 + Tolerance.Distance. Location 70 is 30 away and stays outside.
              location.X = minX + Tolerance.Distance;
            }
            //If it lies just outside the right edge move it back inside
            else if (maxX < location.X && Tolerance.IsNearEqual(location.X, maxX, (float)allowedAdjustment))
            {
              location.X = maxX - Tolerance.Distance;
            }
          }
        }

        float distanceTolerence = DesignOptionsHandler.GetDistanceTolerance(options);

        Line detectionLineSegment = Lines.CalcLineVert((float)location.X);
        foreach (ConstructElement element in elementCollection)
        {
          Ring ring = element.Ring;

          if (ring != null && ring.Vertices.Count > 0)
          {
            Point2D connectionPoint = new Point2D(ring.Vertices[0].X, ring.Vertices[0].Y);

            if (ring.Vertices.Count > 1)
            {
              bool upperPointSet = false;
              bool lowerPointSet = false;

              // The loop runs up to Count inclusive, with the index wrapping to 0, so the closing
              // edge from the last vertex back to vertex 0 is tested too.
              for (int i = 1; i <= ring.Vertices.Count; i++)
              {
                int index = (i == ring.Vertices.Count) ? 0 : i;
                Point3D point3D = ring.Vertices[index];
                Point2D point2D = new Point2D(point3D.X, point3D.Y);
                LineSeg2D testLineSeg = new LineSeg2D(connectionPoint, point2D);

                Point2D intersect = new Point2D();

                if (LineSeg2DUtils.iIntersectLine2(out intersect, testLineSeg, detectionLineSegment, distanceTolerence) > 0)
                {
                  if (intersect.Y > upperConnectionPoint.Y)
                  {
                    upperConnectionPoint = intersect;
                    upperPointSet = true;
                  }
                  if (intersect.Y < lowerConnectionPoint.Y)
                  {
                    lowerConnectionPoint = intersect;
                    lowerPointSet = true;
                  }
                }

                connectionPoint = point2D;
              }

              if (upperPointSet == true)
              {
                upperElementPoint = new Point2D(upperConnectionPoint.X, upperConnectionPoint.Y);
                upperSet = true;
              }
              if (lowerPointSet == true)
              {
                lowerElementPoint = new Point2D(lowerConnectionPoint.X, lowerConnectionPoint.Y);
                lowerSet = true;
              }
            }
            else
            {
              // A one-vertex ring sets both points to that vertex without any intersection test,
              // replacing whatever earlier elements produced.
              upperElementPoint = new Point2D(connectionPoint.X, connectionPoint.Y);
              lowerElementPoint = new Point2D(connectionPoint.X, connectionPoint.Y);
              upperSet = lowerSet = true;
            }
          }
        }

        success = upperSet == true && lowerSet == true;
      }

      upperPoint = upperElementPoint;
      lowerPoint = lowerElementPoint;

      return success;
    }

    /// <summary>
    /// Intersects every polygon edge, including the closing edge, with the vertical line, and
    /// returns the lowest and highest crossing Y. Both outputs are reset to large opposite values
    /// first, so when the result is false they hold those values, not the caller's.
    /// </summary>
    private static bool bGetMaxMinYIntersects(
      LormeNix.Pieces.MemberPoly pMbrPoly,
      ref float fMinY,
      ref float fMaxY,
      Geometry.Line lnpVert,
      float fTol
      )
    {
      bool ret = false;

      Point2D insPt = new Point2D();

      if (pMbrPoly != null)
      {
        fMinY = 9.99e24f;
        fMaxY = -9.99e24f;

        for (int i = 0; i < pMbrPoly.Polygon.Count; i++)
        {
          if (LineSeg2DUtils.iIntersectLineLseg2(out insPt, pMbrPoly.Polygon[i], pMbrPoly.Polygon[((i + 1) % pMbrPoly.Polygon.Count)], lnpVert, fTol) > 0)
          {
            if (insPt.y < fMinY) fMinY = insPt.y;
            if (insPt.y > fMaxY) fMaxY = insPt.y;
            ret = true;
          }
        }
      }
      return ret;
    }

    /// <summary>
    /// True when fX lies strictly inside the polygon's x-range widened by six times distTol on each
    /// side. For example, range 100..200 with distTol 2 widens by 12 and accepts 88 &lt; fX &lt;
    /// 212.
    /// </summary>
    private static bool bIsBrgPntWithinMbr(LormeNix.Pieces.MemberPoly pMbrPoly, float fX, float distTol)
    {
      if (pMbrPoly != null)
      {
        float fixLftBrgX, fixRtBrgX;

        // Calculate the region Extent

        float extent = distTol * 6.0f;

        fixLftBrgX = fixRtBrgX = pMbrPoly.Polygon[0].x;

        for (int i = 1; i < pMbrPoly.Polygon.Count; i++)
        {
          fixLftBrgX = (float)Math.Min(fixLftBrgX, pMbrPoly.Polygon[i].x);
          fixRtBrgX = (float)Math.Max(fixRtBrgX, pMbrPoly.Polygon[i].x);
        }

        if ((fX > fixLftBrgX - extent) && (fX < fixRtBrgX + extent))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Of the polygons whose widened x-range holds fXLoc and which the vertical line crosses
    /// (tolerance 2 × distTol), returns the one reaching highest for Top or lowest for Bottom, and
    /// reports that extreme Y through fExtrema. A tie keeps the earlier polygon. When nothing
    /// qualifies, the result is null and fExtrema keeps its starting value.
    /// </summary>
    private static LormeNix.Pieces.MemberPoly GetTopBotMbrAt(MemberPolyCollection memberPolyCollection, ref float fExtrema,
                                                          LormeNix.Pieces.MemberPosition mbrPos, float fXLoc, float distTol)
    {
      LormeNix.Pieces.MemberPoly pMbrPoly = null;

      if (memberPolyCollection != null)
      {
        LormeNix.Geometry.Line lineXprod;
        float maxY = 0, minY = 0;
        float tol = 2 * distTol;
        float fixXLoc;
        LormeNix.Pieces.MemberPoly tempMemberPoly = null;

        // Bottom starts very high and Top very low, so the first crossing found always replaces
        // the start value.
        fExtrema = mbrPos == MemberPosition.Bottom ? 9.99e24f : -9.99e24f;

        fixXLoc = fXLoc;

        LormeNix.Geometry.Utilities.Lines.CalcLineVert(out lineXprod, fixXLoc);

        for (int i = 0; i < memberPolyCollection.Count; i++)
        {
          tempMemberPoly = memberPolyCollection[i];
          if (bIsBrgPntWithinMbr(tempMemberPoly, fixXLoc, distTol))
          {
            if (true == bGetMaxMinYIntersects(tempMemberPoly, ref minY, ref maxY, lineXprod, tol))
            {
              if (mbrPos == MemberPosition.Top)
              {
                if (maxY > fExtrema)
                {
                  fExtrema = maxY;
                  pMbrPoly = tempMemberPoly;
                }
              }
              else if (mbrPos == MemberPosition.Bottom)
              {
                if (minY < fExtrema)
                {
                  fExtrema = minY;
                  pMbrPoly = tempMemberPoly;
                }
              }
            }
          }
        }
      }
      return pMbrPoly;
    }

    /// <summary>
    /// Two polygons touch when, at some probe x, both are crossed and one's bottom nearly meets the
    /// other's top within 2 × distTol. Probing is only at fXLoc unless fXTol exceeds that
    /// tolerance; then fXLoc ± fXTol are tried as well. For example, fXLoc 500, fXTol 45 and
    /// distTol 1 probe at 500, 455 and 545.
    /// </summary>
    private static bool bMbrsTouchAtX(MemberPolyCollection memberPolyCollection, LormeNix.Pieces.MemberPoly pMbrPoly1, LormeNix.Pieces.MemberPoly pMbrPoly2, float fXLoc, float fXTol, float distTol)
    {
      bool ret = false;

      if (memberPolyCollection != null && pMbrPoly1 != null && pMbrPoly2 != null)
      {
        LormeNix.Geometry.Line lineXprod;
        float m2maxY = 0, m2minY = 0, m1maxY = 0, m1minY = 0;
        float tol = 2 * distTol;
        float fixXLoc;
        int i;
        int iconnCount = 1;
        float[] xArr = new float[] { fXLoc, fXLoc, fXLoc };

        if (fXTol > tol)
        {
          iconnCount = 3;
          xArr[1] = fXLoc - fXTol;
          xArr[2] = fXLoc + fXTol;
        }

        for (i = 0; (i < iconnCount) && (ret == false); i++)
        {
          fixXLoc = xArr[i];
          LormeNix.Geometry.Utilities.Lines.CalcLineVert(out lineXprod, fixXLoc);

          if (bGetMaxMinYIntersects(pMbrPoly1, ref m1minY, ref m1maxY, lineXprod, tol) && bGetMaxMinYIntersects(pMbrPoly2, ref m2minY, ref m2maxY, lineXprod, tol))
          {
            // Either order counts: polygon 1 resting on polygon 2 (its bottom at the other's top),
            // or polygon 1 under polygon 2.
            if (Tolerance.IsNearEqual(m1minY, m2maxY, tol) || Tolerance.IsNearEqual(m1maxY, m2minY, tol))
            {
              ret = true; break;
            }
          }
        }

      }
      return ret;
    }

    /// <summary>
    /// Returns the material unchanged unless it is null or the null material. In that case it
    /// substitutes the first non-null material of the first hanger consider list of the root
    /// organization. If no list or material exists, the original argument comes back.
    /// </summary>
    private static IMaterial GetIMaterialReplacement(IMaterial material)
    {
      IMaterial replacement = material;

      if (replacement == null || MaterialManagement.MaterialsAPI.MaterialApi.IsNullMaterial(replacement))
      {
        IConsiderList list = null;

        IApplicationCategory category = MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.GetApplicationCategory(MaterialManagement.BusinessInterfaces.ApplicationCategoryEnum.HangerConsider);
        IList<IConsiderList> lists = MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.GetConsiderLists(category, MaterialManagement.MaterialsAPI.MaterialApi.Instance.RootOrganization);

        if (lists != null && lists.Count > 0)
        {
          list = lists[0];
        }

        if (list != null)
        {
          foreach (IMaterial item in list.Materials)
          {
            if (item != null)
            {
              replacement = item;
              break;
            }
          }
        }
      }

      return replacement;
    }

    /// <summary>
    /// A member counts as vertical when the B coefficient of its centre line is within
    /// Tolerance.Angle of zero. Null parts return false.
    /// </summary>
    private static bool IsMemberVertical(Pieces.Member member)
    {
      if ((member == null) || (member.Line == null) || (member.Line[LineLocn.Center] == null) || (member.MLine[LineLocn.Center].mp == null))
        return false;

      return Tolerance.IsNearEqual(member.MLine[LineLocn.Center].ln.B, 0.0d, Tolerance.Angle);
    }

    /// <summary>
    /// Formats a length for the connection id and inserts dashes. A string of four or more
    /// characters gets dashes before its last two and its last four characters; for example, 0
    /// becomes "000000" and then "00-00-00". A two- or three-character string gets one dash before
    /// its last two characters. A one-character string gets "00-00-" in front.
    /// </summary>
    private static string GetDistanceString(float value)
    {
      string distString;

      if (value == 0.0)
        distString = "000000";
      else
        distString = UnitsUtilities.ConvertToString(value, UnitsUtilities.LengthOutputUnit, UnitsUtilities.LengthOutputUnit.GetHint(false));

      if (distString.Length >= 2)
      {
        // Both insert positions are measured on the string before the first insertion. The second
        // dash therefore lands before the original last four characters.
        if (distString.Length >= 4)
          return distString.Insert(distString.Length - 2, "-").Insert(distString.Length - 4, "-");
      }
      else
        return distString.Insert(distString.Length - 1, "00-00-");

      return distString.Insert(distString.Length - 2, "-");
    }

    /// <summary>
    /// Returns the localized face text. The combined Top | Bottom value and any other face give an
    /// empty string.
    /// </summary>
    private static string GetConnectionFaceString(ConnectionFace connectionFace)
    {
      string connectionFaceString = string.Empty;

      switch (connectionFace)
      {
        case ConnectionFace.Front: connectionFaceString = LormeNix.ConnectionDesign.Utilities.Trusses.Properties.Strings.Front; break;
        case ConnectionFace.Back: connectionFaceString = LormeNix.ConnectionDesign.Utilities.Trusses.Properties.Strings.Back; break;
        case ConnectionFace.Bottom: connectionFaceString = LormeNix.ConnectionDesign.Utilities.Trusses.Properties.Strings.Bottom; break;
        case ConnectionFace.Top: connectionFaceString = LormeNix.ConnectionDesign.Utilities.Trusses.Properties.Strings.Top; break;
        case ConnectionFace.Top | ConnectionFace.Bottom: break;
      }

      return connectionFaceString;
    }

    /// <summary>
    /// Returns the localized top-chord text when IsOnTopChord is true, and the bottom-chord text
    /// otherwise. A null info argument throws.
    /// </summary>
    private static string GetChordString(ExternalConnectionInfo externalConnectionInfo)
    {
      string chordString = string.Empty;

      if (externalConnectionInfo.IsOnTopChord == true)
      {
        chordString = LormeNix.ConnectionDesign.Utilities.Trusses.Properties.Strings.TC;
      }
      else
      {
        chordString = LormeNix.ConnectionDesign.Utilities.Trusses.Properties.Strings.BC;
      }

      return chordString;
    }
  }
}
