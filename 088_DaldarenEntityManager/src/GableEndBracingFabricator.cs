/*
 * Builds the runner and diagonal brace members that tie a gable truss's ledgers back to
 * neighbouring trusses. Fabricate calls FabricateBracing, which copies the gable's bracing
 * properties into fields, matches the gable's ledger children to the lower and upper options,
 * clears the old members and places braces at the ledger centre and at spacing steps either side
 * of it. Each brace location goes through CreateGableBracing, which asks GetBackspanLine for the
 * runner's far line and height, then adds a runner and up to two diagonals through CreateMember.
 * The fields are shared state for one run, so FabricateBracing must fill them before any brace is
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ModeledTruss;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
  internal class GableEndBracingFabricator
  {
    private GableEndBracing _gableEndBracing;
    private IJobPortalEx _jobPortal;
    private IRoofTruss _gableTruss;
    /// <summary>
    /// Set in FabricateBracing before the first brace is built and read by GetBackspanLine to tell
    /// which side of the track line counts as the back span; it comes from whichever ledger exists
    /// first, lower or upper.
    /// </summary>
    private FPoint _lowerLedgerCenter;
    private GableEndBracingProperties _gableEndBracingProperties;
    private NonDesignMaterialSelection _bracingMaterial;
    private GableEndBracingLedgerOptions _lowerBracingOption;
    private float _lowerGableBraceSpacing;
    private NonDesignMaterialSelection _lowerBracingLedgerMaterial;
    private GableEndBracingLedgerOptions _upperBracingOption;
    private float _upperGableBraceSpacing;
    private NonDesignMaterialSelection _upperBracingLedgerMaterial;
    private IGableEndBracingLedger _lowerGableEndBracingLedger;
    private LineSeg3D _lowerLedgerBracingSeg;
    private IGableEndBracingLedger _upperGableEndBracingLedger;
    private LineSeg3D _upperLedgerBracingSeg;
    private TrussInputProperties _jobProps;
    private EntityCollection _allTrusses;

    public GableEndBracingFabricator(GableEndBracing gableEndBracing, IJobPortalEx jobPortal)
    {
      this._gableEndBracing = gableEndBracing;
      this._jobPortal = jobPortal;
    }

    /// <summary>
    /// Returns true in every case; when there is no gable truss nothing is rebuilt, the rebuild
    /// flag stays set and the parent is not notified.
    /// </summary>
    public bool Fabricate()
    {
      if (this._gableEndBracing.GableTruss != null)
      {
        this.FabricateBracing();
        if (this._gableEndBracing.ContainedInJob)
        {
          this._gableEndBracing.CalculateHandleLocation();
          GableEndBracingLabelGenerator.CreateGableFramingLabel(this._gableEndBracing, this._jobPortal);
          this._gableEndBracing.Label.UpdateAnchor();
        }
        // Cleared even when FabricateBracing returned early because the ledger count did not match
        // the options.
        this._gableEndBracing.MemberNeedsRebuild = false;
        this._gableEndBracing.Parent.EntityChanged(this._gableEndBracing.GableTruss, EntityChangeType.ChildModified);
      }
      return true;
    }

    /// <summary>
    /// The lower ledger wins when both exist; since GetLedgerBracingLine returns a segment for
    /// every non-null ledger, the segment and spacing properties below pick the same side as this
    /// one.
    /// </summary>
    private IGableEndBracingLedger FirstExistingLedger
    {
      get
      {
        return this._lowerGableEndBracingLedger == null ? this._upperGableEndBracingLedger : this._lowerGableEndBracingLedger;
      }
    }

    private LineSeg3D FirstExistingLedgerSeg
    {
      get
      {
        return this._lowerLedgerBracingSeg != null ? this._lowerLedgerBracingSeg : this._upperLedgerBracingSeg;
      }
    }

    private float FirstExistingLedgerSpacing
    {
      get
      {
        return this._lowerGableEndBracingLedger == null ? this._upperGableBraceSpacing : this._lowerGableBraceSpacing;
      }
    }

    private void FabricateBracing()
    {
      this._gableTruss = this._gableEndBracing.GableTruss;
      // Sorted by bottom height so that SetupLedgers can hand the lowest ledgers to the lower
      // option and the next one to the upper option.
      List<IGableEndBracingLedger> gableEndBracingLedgers = ((IEntityParent) this._gableTruss).Entities.OfType<IGableEndBracingLedger>().OrderBy<IGableEndBracingLedger, float>(e => e.BottomHeight).ToList<IGableEndBracingLedger>();
      this._jobProps = this._jobPortal.Job.CreatePropertiesType<DisplayTrussProperties>().Properties;
      this._allTrusses = this._jobPortal.Job.CurrentLevel.GetAllEntitiesOfType(typeof (IAllowGableEndBracing), true);
      this._gableEndBracingProperties = this._gableTruss.Properties.GableEndBracingProps;
      this._bracingMaterial = this._gableEndBracingProperties.BracingMaterial;
      this._lowerBracingOption = this._gableEndBracingProperties.LowerBracingOption;
      this._lowerGableBraceSpacing = this._gableEndBracingProperties.LowerGableBraceSpacing;
      this._lowerBracingLedgerMaterial = this._gableEndBracingProperties.LowerBracingLedgerMaterial;
      this._upperBracingOption = this._gableEndBracingProperties.UpperBracingOption;
      this._upperGableBraceSpacing = this._gableEndBracingProperties.UpperGableBraceSpacing;
      this._upperBracingLedgerMaterial = this._gableEndBracingProperties.UpperBracingLedgerMaterial;
      int requiredLedgerCount = this.NumberOfLedgers(this._lowerBracingOption) + this.NumberOfLedgers(this._upperBracingOption);
      // When the ledger count differs from what the options need, the existing bracing members are
      // left untouched, because ClearBracingMembers runs only after this check.
      if (!((IEnumerable<Point3D>) this._gableTruss.TCPoints).Any<Point3D>() || gableEndBracingLedgers.Count<IGableEndBracingLedger>() != requiredLedgerCount)
        return;
      this.SetupLedgers(gableEndBracingLedgers);
      if (this.FirstExistingLedger == null)
        return;
      this._gableEndBracing.ClearBracingMembers();
      // With both options set to None or plain Ledger, the bracing ends up cleared and holds no
      // members.
      if (!this.AnyLowerLedgerBracingRequired() && !this.AnyUpperLedgerBracingRequired())
        return;
      this._lowerLedgerCenter = this.FirstExistingLedger.ReferenceEdge.MidPoint.Point2D();
      this.CreateGableBracing(this._lowerLedgerCenter);
      float ledgerLength = this.FirstExistingLedger.ReferenceEdge.Length();
      LineEq lineEq = new LineEq(this._gableTruss.tLineA);
      LineEq line = lineEq.Perpendicular(this._lowerLedgerCenter);
      float firstExistingLedgerSpacing = this.FirstExistingLedgerSpacing;
      // Example: ledger length 20 and spacing 4 give distances 4 and 8 (12 is not below 10), so
      // five braces are built, at the centre and at 4 and 8 each way.
      for (float distance = firstExistingLedgerSpacing; distance < ledgerLength / 2f; distance += firstExistingLedgerSpacing)
      {
        // Shifting the perpendicular by the distance and intersecting it with tLineA's line puts
        // each brace point on that line, the given distance from the foot of the perpendicular
        // through the centre.
        FPoint p1 = line.ParallelVectorDis(-distance).Intersect(lineEq);
        this.CreateGableBracing(p1);
        FPoint p2 = line.ParallelVectorDis(distance).Intersect(lineEq);
        this.CreateGableBracing(p2);
      }
    }

    private bool AnyLowerLedgerBracingRequired()
    {
      if (this._lowerBracingOption != GableEndBracingLedgerOptions.None && this._lowerBracingOption != GableEndBracingLedgerOptions.Ledger)
        return this._lowerGableEndBracingLedger != null && this._lowerLedgerBracingSeg != null;
      return false;
    }

    private bool AnyUpperLedgerBracingRequired()
    {
      if (this._upperBracingOption != GableEndBracingLedgerOptions.None && this._upperBracingOption != GableEndBracingLedgerOptions.Ledger)
        return this._upperGableEndBracingLedger != null && this._upperLedgerBracingSeg != null;
      return false;
    }

    private void CreateGableBracing(FPoint bracingLocation)
    {
      // bracingLocation is the location of the gable end brace along the ledger line
      LineEq sideLedgerLineEq = new LineEq(this.FirstExistingLedgerSeg.LineSeg2D());

      // Runner is used to attach gable end bracing to other trusses
      LineEq runnerLineEq = sideLedgerLineEq.Perpendicular(bracingLocation);

      // Determine which side of the truss the ledger brace is on so we can find along the other direction of the track line to compute the back span
      FPoint gableCentre = FirstExistingLedger.PlanPolygon.Centre();

      // The track line is whichever of tLineA and tLineB lies farther from the centre of the
      // ledger's plan polygon.
      LineEq trackLineEq = _gableTruss.tLineA.DistanceSq(gableCentre) > _gableTruss.tLineB.DistanceSq(gableCentre)
        ? new LineEq(_gableTruss.tLineA)
        : new LineEq(_gableTruss.tLineB);

      float runnerTop;
      LineEq trackLineForBackspan = GetBackspanLine(bracingLocation, out runnerTop, runnerLineEq);

      // The runner is level at runnerTop and follows the perpendicular to the ledger through the
      // brace location, from the back-span line to the gable's track line.
      Point3D trackRunnerPoint = new Point3D(runnerLineEq.Intersect(trackLineForBackspan), runnerTop), gableRunnerPoint = new Point3D(runnerLineEq.Intersect(trackLineEq), runnerTop);

      RoofBeamProperties roofBeamProperties = new RoofBeamProperties
      {
        HorizontalJustification = BasicEdge.Top,
        Material = DesignMaterialSelection.NewInstance(GableEndBracingCreationProperties.BracingLedgerAppCat, this._bracingMaterial),
        BeamType = RoofBeamProperties.RoofBeamType.CombinedPanel,
        IsStructural = false,
        FabricationType = FabricatedType.Bracing,
        Plies = 1
      };

      CreateMember(roofBeamProperties, new LineSeg3D(trackRunnerPoint, gableRunnerPoint));

      // Centre Plane is a plane through the track runner and ledger brace
      Plane3D centrePlane = new Plane3D(trackRunnerPoint, gableRunnerPoint, gableRunnerPoint + new Point3D(0, 0, 10));


      // A diagonal is built only while the runner sits below the ledger segment's mid height, so a
      // runner that GetBackspanLine raised to that height gets no diagonal on this ledger.
      if (AnyLowerLedgerBracingRequired() && runnerTop.IsLessThan(_lowerLedgerBracingSeg.MidPoint.Z, Units.ToleranceDistance))
      {
        CreateDiagonal(_lowerLedgerBracingSeg, centrePlane, runnerTop, runnerLineEq, roofBeamProperties);
      }

      if (AnyUpperLedgerBracingRequired() && runnerTop.IsLessThan(_upperLedgerBracingSeg.MidPoint.Z, Units.ToleranceDistance))
      {
        Point3D topLedgerPnt = centrePlane.Intersect(_upperLedgerBracingSeg);
        // The upper diagonal is skipped when the vertical plane through the runner meets the upper
        // segment's line outside the segment itself.
        if (_upperLedgerBracingSeg.IsPointOnEdge(topLedgerPnt, Units.ToleranceDistance))
        {
          CreateDiagonal(_upperLedgerBracingSeg, centrePlane, runnerTop, runnerLineEq, roofBeamProperties);
        }
      }
    }

    /// <summary>
    /// Returns the line the runner's far end sits on and sets runnerTop, which starts at the top of
    /// the gable's bottom chord plus the bracing depth and can only rise from there. The result is
    /// null only when neither ledger exists.
    /// </summary>
    private LineEq GetBackspanLine(FPoint bracingLocation, out float runnerTop, LineEq runnerCentreLine)
    {
      LineEq trackLineForBackspanLineEq = null;
      float ledgerMaterialThickness = this._bracingMaterial.SelectedInventoryMaterial.ActualDepth;

      // Gable end brace is framed on top of the bottom chord, so the bracing depth must be added
      runnerTop = TopOfBottomChord(_gableTruss, bracingLocation) + ledgerMaterialThickness;

      // Prefer the upper ledger brace when it exists
      IGableEndBracingLedger existingLedger;
      LineSeg3D existingLedgerSeg;
      if (this._upperGableEndBracingLedger != null && this._upperLedgerBracingSeg != null)
      {
        existingLedger = this._upperGableEndBracingLedger;
        existingLedgerSeg = this._upperLedgerBracingSeg;
      }
      else
      {
        existingLedger = this._lowerGableEndBracingLedger;
        existingLedgerSeg = this._lowerLedgerBracingSeg;
      }

      if (existingLedger != null && existingLedgerSeg != null)
      {
        List<IRoofTruss> trianglesUnderneath = new List<IRoofTruss>();
        LineEq levelledLedgerBrLineEq = new LineEq(existingLedgerSeg.LineSeg2D());
        // The sign is the opposite of the gable centre's side of the ledger line, so shifts by
        // trackSide move away from the gable.
        float trackSide = levelledLedgerBrLineEq.Evaluate(_gableTruss.PlanPolygon.Centre()) > 0 ? -1 : 1;
        // The depth is measured at the segment's first point and uses the runner height from
        // before any raise further down.
        float ledgerDepth = existingLedgerSeg.Point0().Z - runnerTop;
        FPoint bracingPointOnLedger = existingLedgerSeg.LineSeg2D().PerpPoint(bracingLocation);
        IRoofTruss trackTruss = null, firstMatch = null, lastMatch = null;
        // This defines how far the existing truss can be away from the gable and still push the brace down
        float maxDistForPushDown = Math.Max(ledgerDepth + 1.5f * _jobProps.Spacing, 3.0f * _jobProps.Spacing);
        // Example: with ledgerDepth 30 and spacing 24 the reach above is max(66, 72) = 72. Because
        // the min and max start at the float extremes, the first qualifying truss sets both
        // matches.
        float minFoundDistOfTrackAlternative = float.MaxValue;
        float maxFoundDistOfTrackAlternative = float.MinValue;

        // We need to push the ledge down if there are any trusses beneath, assume that they are not under the chords
        // But a valley could be running under the gable, so ignore the gable truss and a valley (that would have bracing already)
        foreach (IRoofTruss truss in _allTrusses.Where(candidate => !((IRoofTruss)candidate).IsValley()))
        {
          if (truss != this._gableTruss && truss.tLineC.Intersect(runnerCentreLine))
          {
            FPoint midPoint = truss.tLineC.EndPoint.Average(truss.tLineC.StartPoint);
            float midSide = levelledLedgerBrLineEq.Evaluate(midPoint) > 0 ? 1 : -1;
            // Only trusses whose centre-line midpoint lies on the far side of the ledger from the
            // gable are considered.
            if (midSide * trackSide > 0)
            {
              // This takes the rafter nearer to the brace location, the one the runner would reach
              // first.
              LineEq rafterEq = truss.tLineA.DistanceSq(bracingLocation) > truss.tLineB.DistanceSq(bracingLocation) ? new LineEq(truss.tLineB) : new LineEq(truss.tLineA);
              FPoint rafterIntercept = rafterEq.Intersect(runnerCentreLine);
              // Gable End brace checks to see if adding ledger depth reaches another truss
              float testRunnerDistFromLedgerBrace = rafterIntercept.Distance(bracingPointOnLedger);
              if (testRunnerDistFromLedgerBrace.IsLessThanOrEqual(maxDistForPushDown, Units.ToleranceDistance))
              {
                trianglesUnderneath.Add(truss);
                // Trusses no farther than the ledger depth still count as underneath and can raise
                // the runner, but they cannot become the track truss.
                if (testRunnerDistFromLedgerBrace > ledgerDepth)
                {
                  if (testRunnerDistFromLedgerBrace < minFoundDistOfTrackAlternative)
                  {
                    firstMatch = truss;
                    minFoundDistOfTrackAlternative = testRunnerDistFromLedgerBrace;
                  }
                  if (testRunnerDistFromLedgerBrace > maxFoundDistOfTrackAlternative)
                  {
                    lastMatch = truss;
                    maxFoundDistOfTrackAlternative = testRunnerDistFromLedgerBrace;
                  }
                }
              }
            }
          }
        }
        // Both matches are first set by the same truss, so firstMatch is non-null only when
        // lastMatch is too, and the track truss is the farthest qualifying one.
        if (lastMatch != null)
        {
          trackTruss = lastMatch;
        }
        else if (firstMatch != null)
        {
          trackTruss = firstMatch;
        }

        if (trackTruss == null)
        {
          // With no truss to land on, the back span is the ledger line shifted away from the
          // gable; for example, ledgerDepth 30 plus spacing 24 puts it 54 away.
          trackLineForBackspanLineEq = levelledLedgerBrLineEq.ParallelVectorDis(trackSide *
            (ledgerDepth + this._jobProps.Spacing));
        }
        else
        {
          // Unlike the search above, this takes the rafter farther from the brace location, so the
          // runner spans the whole track truss.
          trackLineForBackspanLineEq = trackTruss.tLineA.DistanceSq(bracingLocation) > trackTruss.tLineB.DistanceSq(bracingLocation)
            ? new LineEq(trackTruss.tLineA)
            : new LineEq(trackTruss.tLineB);

          // This relies on _lowerLedgerCenter having been set in FabricateBracing before the first
          // call.
          float backSpanSide = trackLineForBackspanLineEq.Evaluate(_lowerLedgerCenter) > 0 ? 1 : -1;
          foreach (IRoofTruss underneath in trianglesUnderneath)
          {
            FPoint midPoint = underneath.tLineC.EndPoint.Average(underneath.tLineC.StartPoint);
            float side = trackLineForBackspanLineEq.Evaluate(midPoint) > 0 ? 1 : -1;
            // The runner is lifted to clear the bottom chord of the track truss and of every truss
            // between the track line and the gable side.
            if (underneath == trackTruss || backSpanSide * side > 0)
            {
              runnerTop = Math.Max(runnerTop, TopOfBottomChord(underneath, bracingLocation) + ledgerMaterialThickness);
            }
          }
        }


      }
      return trackLineForBackspanLineEq;
    }

    /// <summary>
    /// Finds the height at the brace location's plan position on the truss's bottom-chord polyline,
    /// then adds the chord depth. If no segment lies under that position, it falls back to the
    /// highest chord point. There must be at least one chord point, since Last() throws on an empty
    /// sequence.
    /// </summary>
    private float TopOfBottomChord(IRoofTruss truss, FPoint bracingLocation)
    {
      float topOfBottomChord = truss.BCPoints.OrderBy(p => p.Z).Last().Z;
      Point3D temp = new Point3D();
      for (int i = 0; i < truss.BCPoints.Count - 1; i++)
      {
        Point3D start = truss.BCPoints[i];
        Point3D end = truss.BCPoints[i + 1];
        LineSeg3D seg = new LineSeg3D(start, end);
        LineSeg projected = seg.GetProjectedTo2DLnSeg();
        FPoint p = projected.PerpPoint(bracingLocation);
        // The first segment whose plan projection contains the perpendicular foot and whose 3D
        // line meets the vertical through it gives the height.
        if (projected.PointOn(p) &&
            new LineEq3D(seg).Intersect(new LineEq3D(new Point3D(p, 0), new Point3D(p, 1)), ref temp))
        {
          topOfBottomChord = temp.Z;
          break;
        }
      }
      return topOfBottomChord + truss.Properties.BottomChordDepth;
    }

    /// <summary>
    /// Builds a diagonal from the ledger segment down to the runner. Its horizontal run away from
    /// the ledger line equals its vertical drop: with the ledger point 30 above runnerTop, the
    /// lower end sits 30 from the ledger line on the side away from the gable.
    /// </summary>
    private IAddinRoofSolid CreateDiagonal(LineSeg3D ledgerBracingSeg, Plane3D centrePlane, float runnerTop, LineEq runnerCentreLine, RoofBeamProperties roofBeamProperties)
    {
      LineEq levelledLedgerBrLineEq = new LineEq(ledgerBracingSeg.LineSeg2D());
      Point3D ledgerPoint = centrePlane.Intersect(ledgerBracingSeg);
      float ledgerDepth = ledgerPoint.Z - runnerTop;
      float backSpanSide = levelledLedgerBrLineEq.Evaluate(_gableTruss.PlanPolygon.Centre()) > 0 ? -1 : 1;
      LineEq backSpanLineEq = levelledLedgerBrLineEq.ParallelVectorDis(backSpanSide * ledgerDepth);
      LineSeg3D refSeg = new LineSeg3D(new Point3D(runnerCentreLine.Intersect(backSpanLineEq), runnerTop), ledgerPoint);
      return CreateMember(roofBeamProperties, refSeg);
    }

    /// <summary>
    /// Returns null without adding anything when the factory builds no member; otherwise the new
    /// member is labelled, rebuilt and added to the bracing.
    /// </summary>
    private IAddinRoofSolid CreateMember(RoofBeamProperties roofBeamProperties, LineSeg3D refSeg)
    {
      IAddinRoofSolid diagonal = RoofBeamFactory.Instance.NewInstance(roofBeamProperties, refSeg, this._gableEndBracing);
      if (diagonal != null)
      {
        // The top surface plane contains refSeg and a point offset sideways in plan at the start
        // height, so the member's top face holds a level direction across the segment.
        LineSeg translatedLSeg = refSeg.GetProjectedTo2DLnSeg().ParallelDis(refSeg.Length());
        diagonal.TopSurfacePlane = new Plane3D(new Point3D(translatedLSeg[0], refSeg[0].Z), refSeg);

        GableEndBracingLabelGenerator.CreateGableFramingLabel(diagonal, _jobPortal);
        diagonal.Rebuild();
        this._gableEndBracing.AddEntity(diagonal);
      }
      return diagonal;
    }

    /// <summary>
    /// None, and any option not listed here, needs no ledger; LedgerLeftAndLedgerRight needs two.
    /// </summary>
    private int NumberOfLedgers(GableEndBracingLedgerOptions ledgerOptions)
    {
      switch (ledgerOptions)
      {
        case GableEndBracingLedgerOptions.Ledger:
        case GableEndBracingLedgerOptions.LedgerLeft:
        case GableEndBracingLedgerOptions.LedgerRight:
        case GableEndBracingLedgerOptions.LedgerBottom:
          return 1;
        case GableEndBracingLedgerOptions.LedgerLeftAndLedgerRight:
          return 2;
        default:
          return 0;
      }
    }

    /// <summary>
    /// Expects the ledgers sorted by bottom height, with a count matching the options. The lower
    /// ledger takes the first one, and the upper ledger takes the next one after all lower ledgers.
    /// </summary>
    private void SetupLedgers(IEnumerable<IEntity> gableEndBracingLedgers)
    {
      this._lowerGableEndBracingLedger = null;
      if (this._lowerBracingOption != GableEndBracingLedgerOptions.None)
        this._lowerGableEndBracingLedger = (IGableEndBracingLedger)gableEndBracingLedgers.First<IEntity>();
      this._lowerLedgerBracingSeg = this.GetLedgerBracingLine(this._lowerGableEndBracingLedger, this._lowerBracingOption, this._lowerBracingLedgerMaterial);
      this._upperGableEndBracingLedger = null;
      // With LedgerLeftAndLedgerRight, indexes 0 and 1 both belong to the lower option, so the
      // upper ledger is at index 2. When the upper option is None, the matched count leaves no
      // such element and the upper ledger stays null.
      if (this._lowerBracingOption == GableEndBracingLedgerOptions.None && gableEndBracingLedgers.Count<IEntity>() > 0)
        this._upperGableEndBracingLedger = (IGableEndBracingLedger)gableEndBracingLedgers.ElementAt<IEntity>(0);
      else if (this._lowerBracingOption != GableEndBracingLedgerOptions.LedgerLeftAndLedgerRight && gableEndBracingLedgers.Count<IEntity>() > 1)
        this._upperGableEndBracingLedger = (IGableEndBracingLedger)gableEndBracingLedgers.ElementAt<IEntity>(1);
      else if (this._lowerBracingOption == GableEndBracingLedgerOptions.LedgerLeftAndLedgerRight && gableEndBracingLedgers.Count<IEntity>() > 2)
        this._upperGableEndBracingLedger = (IGableEndBracingLedger)gableEndBracingLedgers.ElementAt<IEntity>(2);
      this._upperLedgerBracingSeg = this.GetLedgerBracingLine(this._upperGableEndBracingLedger, this._upperBracingOption, this._upperBracingLedgerMaterial);
    }

    /// <summary>
    /// Returns a level segment along the ledger's plan edge farthest from the gable's centre line
    /// at top height, or along the nearest edge at the bottom for LedgerBottom. It takes plan
    /// points by rank of distance, so the polygon needs at least four points.
    /// </summary>
    private LineSeg3D GetLedgerBracingLine(
      IGableEndBracingLedger ledger,
      GableEndBracingLedgerOptions bracingOption,
      NonDesignMaterialSelection ledgerMaterial)
    {
      if (ledger == null)
        return null;
      LineSeg gableCentreSeg = this._gableTruss.tLineC;
      IEnumerable<FPoint> source = ledger.PlanPolygon.Points.OrderBy<FPoint, float>(p => gableCentreSeg.DistanceSq(p));
      float topHeight = ledger.TopHeight;
      Point3D point3D1 = new Point3D(source.ElementAt<FPoint>(2), topHeight);
      Point3D point3D2 = new Point3D(source.ElementAt<FPoint>(3), topHeight);
      if (bracingOption == GableEndBracingLedgerOptions.LedgerBottom)
      {
        // The bottom of the ledger is the top height less the ledger material's actual width.
        float bottomHeight = topHeight - ledgerMaterial.SelectedInventoryMaterial.ActualWidth;
        point3D1 = new Point3D(source.ElementAt<FPoint>(0), bottomHeight);
        point3D2 = new Point3D(source.ElementAt<FPoint>(1), bottomHeight);
      }
      return new LineSeg3D(point3D1, point3D2);
    }
  }
}
