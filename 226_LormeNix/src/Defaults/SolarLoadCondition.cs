/*
 * Holds the solar panel load settings for one truss and a list of SolarZone spans, sized to
 * maxZones by the methods that build it, and lays those spans out along the top chord model in
 * TrussContext. SetSolarInstallationType drives the automatic layout: it resets the zones to empty
 * spans at the install edge, fills them through SetFlatTopZone or SetStandardSolarZones plus
 * SetPiggybackSolarZone, then trims SupportedZones to the number generated. Zones store absolute x
 * positions, while GetDistInZoneArray and SetDistInZoneArray present them as distances from the
 * install edge. Generated zones and edge-relative edits are stored through SetDistInZoneArray,
 * which checks chord fit, minimum rake length and overlap before saving rake data. TrussContext
 * must be set before any layout or distance method runs, because they all read its bounds and
 * chord model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Defaults
{
   /// <summary>
   /// Zone bounds are absolute x values in the truss frame; a zone whose StartDistance equals its
   /// EndDistance is treated as empty and is skipped by filtering, overlap checks and list
   /// trimming.
   /// </summary>
   [Serializable()]
   public class SolarLoadCondition : ICloneable
   {
      private bool _solarLoadingEnabled;
      private SolarDesignProcedures _solarDesignType;
      private SolarPanelInstallationMethod _installationType;
      private double _solarDeadLoadPsf;
      /// <summary>
      /// Positions in this list matter: zone numbers in messages are index plus one, and the first
      /// entry's InstallationSide decides how SetSolarZoneCount sorts when it trims.
      /// </summary>
      private List<SolarZone> _solarZones;
      private double _connectionParallel;
      private SolarConnectionPerpendicularSpacings _connectionMultiple;
      private bool _applySolarLoadOnPiggyBack;
      /// <summary>
      /// Number of zones the last layout produced; its setter caps it at SupportedZones, so assign
      /// SupportedZones first when both change.
      /// </summary>
      private int _generatedZones;
      /// <summary>
      /// Number of active zones, normally 1 to maxZones; SetSolarInstallationType briefly sets it
      /// to Int32.MaxValue so generation is not capped.
      /// </summary>
      private int _supportedZones;
      /// <summary>
      /// Supplies the chord model, solar-ready bounds, overhangs and piggyback or flat-top flags
      /// that every layout and distance method reads.
      /// </summary>
      private SolarLoadTrussContext _trussContext;
      private double _piggybackAngleLeft;
      private double _piggybackAngleRight;
      private double _piggybackMidPoint;

      /// <summary>
      /// Upper bound for SupportedZones and the length the zone-building methods give to
      /// SolarZones.
      /// </summary>
      public const int maxZones = 10;

      public bool SolarLoadingEnabled
      {
         get { return _solarLoadingEnabled; }
         set { _solarLoadingEnabled = value; }
      }

      public SolarDesignProcedures SolarDesignType
      {
           get
           {
               return _solarDesignType;
           }
           set
           {
               // Switching from dynamic to manual roof zones restores the manual defaults: 5 psf
               // dead load, 4 in parallel spacing, X1 multiple and left-side install, all in
               // internal units. Other transitions keep the current values.
               if (_solarDesignType == SolarDesignProcedures.DynamicRoofZones && value == SolarDesignProcedures.ManualRoofZones)
               {
                   SolarDeadLoadPsf = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5, PressureMeasurementUnit.PoundsPerSquareFeet);
                   ConnectionParallelSpacing = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(4, LengthMeasurementUnit.Inch);
                   ConnectionMultiple = SolarConnectionPerpendicularSpacings.X1;
                   InstallationType = SolarPanelInstallationMethod.Left_Side;
               }
               _solarDesignType = value;
            }
      }

      public SolarPanelInstallationMethod InstallationType
      {
         get { return _installationType; }
         set { _installationType = value; }
      }

      public double SolarDeadLoadPsf
      {
         get { return _solarDeadLoadPsf; }
         set { _solarDeadLoadPsf = value; }

      }
      /// <summary>
      /// Clamps to 1..maxZones: 12 becomes 10, while 0 or -3 becomes 1.
      /// </summary>
      public int SupportedZones
      {
         get
         {
            return _supportedZones;
         }
         set
         {
            if (value <= maxZones && value > 0)
            {
               // SetSolarZoneCount runs before the field is updated because it measures the change
               // against the old count.
               SetSolarZoneCount(value);
               _supportedZones = value;
            }
            else
            {
               int liSupported = value > maxZones ? maxZones : 1;
               SetSolarZoneCount(liSupported);
               _supportedZones = liSupported;
            }
         }
      }

      public List<SolarZone> SolarZones
      {
         get { return _solarZones; }
         set { _solarZones = value; }
      }
      /// <summary>
      /// Non-empty zones in ascending start order, regardless of install side or list position.
      /// </summary>
      public List<SolarZone> FilteredSolarZones
      {
         get { return _solarZones.Where(x => x.StartDistance != x.EndDistance)?.OrderBy(x => x.StartDistance)?.ToList(); }
      }

      public double ConnectionParallelSpacing
      {
         get { return _connectionParallel; }
         set { _connectionParallel = value; }
      }

      public SolarConnectionPerpendicularSpacings ConnectionMultiple
      {
         get { return _connectionMultiple; }
         set { _connectionMultiple = value; }
      }

      public bool ApplySolarLoadOnPiggyBack
      {
         get { return _applySolarLoadOnPiggyBack; }
         set { _applySolarLoadOnPiggyBack = value; }
      }

      public int GeneratedZones
      {
         get { return _generatedZones; }
         // Caps the value at SupportedZones: with SupportedZones 4, assigning 6 stores 4.
         set { _generatedZones = value < SupportedZones ? value : SupportedZones; }
      }

      public double PiggybackAngleLeft
      {
         get { return _piggybackAngleLeft; }
         set { _piggybackAngleLeft = value; }
      }

      public double PiggybackAngleRight
      {
         get { return _piggybackAngleRight; }
         set { _piggybackAngleRight = value; }
      }
      public double PiggybackMidpoint
      {
         get { return _piggybackMidPoint; }
         set { _piggybackMidPoint = value; }
      }

      public SolarLoadTrussContext TrussContext
      {
         get { return _trussContext; }
         set { _trussContext = value; }
      }

      public SolarLoadCondition()
      {
         // The zone list is built before anything else can read it.
         Initialize();
      }

      /// <summary>
      /// Rebuilds maxZones default zones and resets every setting. TrussContext is assigned last,
      /// which works from the constructor because _supportedZones starts at 0, so the count grows
      /// and SetSolarZoneCount never pads from TrussContext.
      /// </summary>
      public virtual void Initialize()
      {
         SolarZones = new List<SolarZone>();
         for (int i = 0; i < maxZones; i++)
         {
            SolarZones.Add(new SolarZone());
         }
         // Going through the setter triggers the manual-defaults reset only when the current type
         // is dynamic.
         SolarDesignType = SolarDesignProcedures.ManualRoofZones;
         InstallationType = SolarPanelInstallationMethod.Left_Side;
         SolarDeadLoadPsf = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(5, PressureMeasurementUnit.PoundsPerSquareFeet);
         ConnectionParallelSpacing = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(4, LengthMeasurementUnit.Inch);
         ConnectionMultiple = SolarConnectionPerpendicularSpacings.X1;
         ApplySolarLoadOnPiggyBack = false;
         SolarLoadingEnabled = false;
         SupportedZones = 4;
         TrussContext = new SolarLoadTrussContext();
         PiggybackAngleLeft = 0;
         PiggybackAngleRight = 0;
         PiggybackMidpoint = 0;
      }
      /// <summary>
      /// Two conditions are equal when settings, zone count and every zone match in order and they
      /// share the same TrussContext instance. GeneratedZones and the piggyback angles and midpoint
      /// are not compared.
      /// </summary>
      public override bool Equals(object obj)
      {
         if (ReferenceEquals(null, obj)) return false;
         if (obj == null || GetType() != obj.GetType())
            return false;
         SolarLoadCondition loSolarLoad = obj as SolarLoadCondition;
         if (ReferenceEquals(null, loSolarLoad))
            return false;
         return
             this.SolarDesignType == loSolarLoad.SolarDesignType
             && this.InstallationType == loSolarLoad.InstallationType
             && this.IsZoneArrayEqual(loSolarLoad.SolarZones)
             && this.SolarDeadLoadPsf == loSolarLoad.SolarDeadLoadPsf
             && this.ConnectionParallelSpacing == loSolarLoad.ConnectionParallelSpacing
             && this.ConnectionMultiple == loSolarLoad.ConnectionMultiple
             && this.SolarLoadingEnabled == loSolarLoad.SolarLoadingEnabled
             && this.ApplySolarLoadOnPiggyBack == loSolarLoad.ApplySolarLoadOnPiggyBack
             && ReferenceEquals(TrussContext, loSolarLoad.TrussContext)
             && this.SupportedZones == loSolarLoad.SupportedZones;
      }

      /// <summary>
      /// Pairs zones by position, so identical zones in a different order are unequal; a null list
      /// on either side or a length mismatch is unequal.
      /// </summary>
      private bool IsZoneArrayEqual(IList<SolarZone> zoneArray)
      {
         if (zoneArray == null || SolarZones == null || zoneArray.Count != SolarZones.Count)
         {
            return false;
         }

         int i = 0;
         foreach (SolarZone zone in zoneArray)
         {
            if (!SolarZones[i++].Equals(zone))
            {
               return false;
            }
         }
         return true;
      }

      /// <summary>
      /// Both null or the same instance gives true; a null left side alone gives false; otherwise
      /// Equals decides.
      /// </summary>
      public static bool operator ==(SolarLoadCondition d1, SolarLoadCondition d2)
      {
         if (ReferenceEquals(d1, d2))
         {
            return true;
         }
         if (ReferenceEquals(d1, null))
         {
            return false;
         }
         return d1.Equals(d2);
      }

      /// <summary>
      /// Exact mirror of ==, so a != b is always the negation of a == b.
      /// </summary>
      public static bool operator !=(SolarLoadCondition d1, SolarLoadCondition d2)
      {
         if (ReferenceEquals(d1, d2))
         {
            return false;
         }
         if (ReferenceEquals(d1, null))
         {
            return true;
         }
         return !d1.Equals(d2);
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      /// <summary>
      /// Returns true if a non-empty zone lies wholly within one chord, checking from the chord
      /// that contains begin through the chord that contains end. With chords 0-10, 10-20 and
      /// 20-30, begin 12 and end 18, only chord 10-20 is checked.
      /// </summary>
      public bool IsSpanOnTCWithZone(float begin, float end)
      {
         bool lbIsCurrentSpan = false;

         for (int i = 0; i < TrussContext.TrussSolarChordModel.Count; i++)
         {
            double ldStartX = TrussContext.TrussSolarChordModel[i].startPoint.X;
            double ldEndX = TrussContext.TrussSolarChordModel[i].endPoint.X;

            // Once a chord contains begin, the flag stays set, so every later chord up to the one
            // holding end is searched.
            if (Tolerance.IsLessThanOrEqual(ldStartX, begin, Tolerance.Distance) && Tolerance.IsGreaterThan(ldEndX, begin, Tolerance.Distance))
            {
               lbIsCurrentSpan = true;
            }

            if (lbIsCurrentSpan)
            {
               foreach (SolarZone zone in SolarZones)
               {
                  // Every entry in SolarZones is scanned, not just the first SupportedZones, and
                  // zero-length zones are ignored.
                  if (Tolerance.IsLessThanOrEqual(ldStartX, zone.StartDistance, Tolerance.Distance) && Tolerance.IsGreaterThanOrEqual(ldEndX, zone.EndDistance, Tolerance.Distance) && !Tolerance.IsNearEqual(zone.StartDistance, zone.EndDistance, Tolerance.Distance))
                     return true;
               }
            }

            // The end test runs after the zone search, so the chord that contains end is still
            // checked before the loop stops.
            if (Tolerance.IsLessThanOrEqual(ldStartX, end, Tolerance.Distance) && Tolerance.IsGreaterThanOrEqual(ldEndX, end, Tolerance.Distance))
               break;
         }

         return false;
      }
      /// <summary>
      /// Raising the spacing is refused while any non-empty zone is shorter along the rake than the
      /// new value; lowering it always succeeds.
      /// </summary>
      public void SetParallelConnectionSpacing(float spacing)
      {
         if (spacing > ConnectionParallelSpacing)
         {
            string liZone = "";
            for (int i = 0; i < SolarZones.Count; i++)
            {
               // Collects one-based zone numbers: with zone 1 at rake length 20 and zone 3 at 10,
               // a spacing of 24 gives "1, 3".
               if (SolarZones[i].StartDistance != SolarZones[i].EndDistance && SolarZones[i].RakeLength < spacing)
               {
                  if (liZone.Length > 0)
                     liZone += ", ";
                  liZone += (i + 1).ToString();
               }
            }
            if (liZone.Length > 0)
            {
               // The message gets the spacing rounded to three decimals and the list of offending
               // zones, and the stored spacing stays unchanged.
               throw new NotSupportedException(string.Format(Strings.Text(BuildingCodeStrings.SolarLoadParallelConnectionSpacingZoneSpacingMessage), Math.Round(spacing, 3), liZone));
            }
         }

         ConnectionParallelSpacing = spacing;
      }
      /// <summary>
      /// Converts a zone's absolute bounds to distances from its install edge. For a
      /// right-installed zone at 30..90 with solar-ready bounds 0..240, the start distance is 240 -
      /// 90 = 150 and the end distance is 240 - 30 = 210.
      /// </summary>
      public Distance GetDistInZoneArray(int zone, bool isStartDistance)
      {
         double distInZoneArray;
         if (isStartDistance)
         {
            distInZoneArray = SolarZones[zone].InstallationSide == SolarInstallSide.From_Left
                                 ? SolarZones[zone].StartDistance - TrussContext.TrussSolarReadyMin
                                 : TrussContext.TrussSolarReadyMax - SolarZones[zone].EndDistance;
         }
         else
         {
            distInZoneArray = SolarZones[zone].InstallationSide == SolarInstallSide.From_Left
                                 ? SolarZones[zone].EndDistance - TrussContext.TrussSolarReadyMin
                                 : TrussContext.TrussSolarReadyMax - SolarZones[zone].StartDistance;
         }

         // The overhang bounds are measured from the same edge, so for right installs "left" means
         // the overhang nearest the right edge.
         float leftOverhangDist = SolarZones[zone].InstallationSide == SolarInstallSide.From_Left
                                 ? TrussContext.TrussOverhangLeftBound - TrussContext.TrussSolarReadyMin
                                 : TrussContext.TrussSolarReadyMax - TrussContext.TrussOverhangRightBound;

         float rightOverhangDist = SolarZones[zone].InstallationSide == SolarInstallSide.From_Left
                                 ? TrussContext.TrussOverhangRightBound - TrussContext.TrussSolarReadyMin
                                 : TrussContext.TrussSolarReadyMax - TrussContext.TrussOverhangLeftBound;

         return new Distance((float)distInZoneArray,leftOverhangDist, rightOverhangDist);
      }

      /// <summary>
      /// Sets zone distance in the zone solar zone array
      /// </summary>
      /// <param name="distance">The distance to place into the zone.</param>
      /// <param name="zone">The zone.</param>
      /// <param name="isDirectionalStartPoint">if set to <c>true</c> sets the start distance measuring from left to right for the distance. Otherwise, it will set the end distance from right to left for the distance.</param>
      /// <exception cref="System.NotSupportedException"></exception>
      public void SetDistInZoneArray(double distance, int zone, bool isDirectionalStartPoint, bool setFromPropertyGrid)
      {
         // Edge-relative input is turned into an absolute x: from the left, 30 with ReadyMin 0
         // gives 30; from the right, 30 with ReadyMax 240 gives 210.
         bool isSetOnLeft = SolarZones[zone].InstallationSide == SolarInstallSide.From_Left;

         //Reverse distance if installed from the right
         double realDist = isSetOnLeft
                            ? (distance + TrussContext.TrussSolarReadyMin)
                            : TrussContext.TrussSolarReadyMax - distance;

         // For a right-installed zone the directional start sits nearest the right edge, so it
         // sets EndDistance and the directional end sets StartDistance.
         bool setStart = isDirectionalStartPoint == isSetOnLeft;

         double startDistance = setStart ? realDist : SolarZones[zone].StartDistance;
         double endDistance = setStart ? SolarZones[zone].EndDistance : realDist;

         // When nothing changes within tolerance, the method returns without revalidating or
         // rewriting rake data.
         if (Tolerance.Compare(SolarZones[zone].StartDistance, startDistance) == 0 &&
             Tolerance.Compare(SolarZones[zone].EndDistance, endDistance) == 0)
         {
            // no modifications needed
            return;
         }

         // An inverted span collapses onto the edited bound: setting the start to 100 while the
         // end is 80 gives 100..100.
         if (startDistance > endDistance)
         {
            if (setStart)
            {
               endDistance = startDistance;
            }
            else
            {
               startDistance = endDistance;
            }
         }


         double currentChordAngle = 0;

         bool foundMatch = false;
         // The zone must fit inside a single chord; the first chord that spans both bounds
         // supplies the rake angle.
         for (int i = 0; i < TrussContext.TrussSolarChordModel.Count; i++)
         {
            double currentChordStartDistance = TrussContext.TrussSolarChordModel[i].startPoint.x;
            double currentChordEndDistance = TrussContext.TrussSolarChordModel[i].endPoint.x;

            if (Tolerance.IsLessThanOrEqual(currentChordStartDistance, startDistance, Tolerance.Distance) &&
                Tolerance.IsGreaterThanOrEqual(currentChordEndDistance, endDistance, Tolerance.Distance))
            {
               foundMatch = true;
               currentChordAngle = TrussContext.TrussSolarChordModel[i].chordAngle;
               break;
            }
         }

         // Failures throw only for property-grid edits; layout calls get the zone replaced by a
         // new default SolarZone, which discards its previous bounds.
         if (!foundMatch)
         {
            if (setFromPropertyGrid)
            {
               throw new NotSupportedException(string.Format(Strings.Text(BuildingCodeStrings.SolarLoadInvalidZoneSetZoneText), zone + 1));
            }
            else
            {
               SolarZones[zone] = new SolarZone();
               return;
            }
         }

         bool isManualPiggybackZone = SolarZones[zone].IsPiggybackSection;

         if (isManualPiggybackZone)
         {
            // Piggyback zones take the piggyback angle for their install side instead of the chord
            // angle.
            currentChordAngle = SolarZones[zone].InstallationSide == SolarInstallSide.From_Left ? PiggybackAngleLeft : PiggybackAngleRight;
         }

         // Rake length is the horizontal span divided by cos(angle): 48 horizontal at 0.3217 rad
         // (cos 0.9487) gives about 50.6. A cosine of exactly zero gives a length of 0.
         double rakeDist = Math.Cos(currentChordAngle);

         double rakeLength = rakeDist != 0
                                ? (endDistance - startDistance) / rakeDist
                                : 0;

         // A zone shorter along the rake than ConnectionParallelSpacing is rejected, but a
         // zero-length zone passes so that emptying a zone is allowed.
         if (Tolerance.IsLessThan(rakeLength, ConnectionParallelSpacing, Tolerance.SmallDistance) &&
                 !Tolerance.IsNearZero(rakeLength, Tolerance.Distance))
         {
            if (setFromPropertyGrid)
            {
               throw new NotSupportedException(string.Format(Strings.Text(BuildingCodeStrings.SolarLoadParallelConnectionZoneSpacingMessage),
                                                          zone + 1, Math.Round(rakeLength, 3),
                                                          Math.Round(ConnectionParallelSpacing, 3)));
            }
            else
            {
               SolarZones[zone] = new SolarZone();
               return;
            }
         }

         // The edited zone is compared with every other non-empty zone in the list.
         for (int i = 0; i < SolarZones.Count; i++)
         {
            if (i != zone)
            {
               double otherZoneStart = SolarZones[i].StartDistance;
               double otherZoneEnd = SolarZones[i].EndDistance;

               if (otherZoneStart == otherZoneEnd)
               {
                  continue; // Skip unused zones
               }


               // Overlap means this zone starts before the other ends and ends after the other
               // starts, with tolerance, so zones that only touch end to end are allowed.
               if ((Tolerance.IsLessThan(startDistance, otherZoneEnd, Tolerance.Distance) &&
                        Tolerance.IsGreaterThan(endDistance, otherZoneStart, Tolerance.Distance)) ||
                     (Tolerance.IsGreaterThan(endDistance, otherZoneStart, Tolerance.Distance) &&
                        Tolerance.IsLessThan(startDistance, otherZoneEnd, Tolerance.Distance)))
               {
                  if (setFromPropertyGrid)
                  {
                     throw new NotSupportedException(string.Format(Strings.Text(BuildingCodeStrings.SolarLoadOverlappingZoneSetZoneText), zone + 1,
                                                                             i + 1));
                  }
                  // Without a property grid, an overlapping zone is replaced by a default
                  // SolarZone rather than kept.
                  SolarZones[zone] = new SolarZone();
                  return;
               }
            }
         }

         // Bounds and rake data are written only after every check has passed, so a rejected edit
         // leaves the stored bounds untouched unless the zone was reset.
         SolarZones[zone].StartDistance = startDistance;
         SolarZones[zone].EndDistance = endDistance;
         SolarZones[zone].RakeAngle = currentChordAngle;
         SolarZones[zone].RakeLength = rakeLength;

         // Only user-defined layouts recompute the piggyback flag here; generated layouts set it
         // in SetPiggybackSolarZone or ConsiderPiggybackChange.
         if (InstallationType == SolarPanelInstallationMethod.User_Defined)
            CalcIfCustomZoneIsPiggyBack(zone);
      }

      /// <summary>
      /// Builds zones chord by chord from the install edge and returns how many it set, starting at
      /// index 0. A user-defined side leaves the zones alone and returns SupportedZones.
      /// </summary>
      private int SetStandardSolarZones(SolarPanelInstallationMethod side)
      {
         if (side == SolarPanelInstallationMethod.User_Defined)
            return SupportedZones;

         int zone = 0;
         double startFound = double.MinValue;
         double endFound = double.MaxValue;
         bool sloppedSection;

         if (side == SolarPanelInstallationMethod.Left_Side)
         {
            // The first chord fixes whether this run is sloped or level, and the walk stops at the
            // first chord that differs.
            sloppedSection = Tolerance.IsGreaterThan(TrussContext.TrussSolarChordModel[0].chordAngle, 0, Tolerance.LargeAngle);
            for (int i = 0; i < TrussContext.TrussSolarChordModel.Count; i++)
            {
               if (sloppedSection != Tolerance.IsGreaterThan(TrussContext.TrussSolarChordModel[i].chordAngle, 0, Tolerance.LargeAngle))
                  break;

               Point2D end = TrussContext.TrussSolarChordModel[i].endPoint;

               // startFound begins at double.MinValue, so the first chord always passes this test.
               if (Tolerance.IsGreaterThan(end.x, startFound, Tolerance.Distance))
               {
                  // The first chord's start is shifted by TrussLeftOverhang and the last chord's
                  // end by TrussRightOverhang; inner chords use their own end points.
                  startFound = i == 0 ? TrussContext.TrussSolarChordModel[i].startPoint.x + TrussContext.TrussLeftOverhang : TrussContext.TrussSolarChordModel[i].startPoint.x;
                  endFound = i == TrussContext.TrussSolarChordModel.Count - 1 ? end.x - TrussContext.TrussRightOverhang : end.x;
                  double rakeDist = Math.Cos(TrussContext.TrussSolarChordModel[i].chordAngle);
                  double rakeLength = rakeDist != 0
                                         ? (endFound - startFound) / rakeDist
                                         : 0;

                  // A chord becomes a zone only if it is non-degenerate and at least
                  // ConnectionParallelSpacing long along the rake; shorter chords are skipped
                  // without using a zone index.
                  if (Tolerance.IsNearEqual(startFound, endFound, Tolerance.Distance) == false &&
                      Tolerance.IsLessThan(rakeLength, ConnectionParallelSpacing, Tolerance.Distance) == false)
                  {
                     SetZone(zone, startFound, endFound, side);
                     zone++;
                  }
               }
               // The walk stops once a chord ends at TrussMaxY within an inch, so only the near
               // side up to the peak is covered, or once the zone count passes SupportedZones.
               if (Tolerance.IsNearEqual(end.y, TrussContext.TrussMaxY, Tolerance.Inch) || zone > SupportedZones)
                  break;
            }
         }
         else
         {
            // The mirrored walk for right installs: the slope state is taken from the last chord
            // and chords are read from right to left.
            sloppedSection = Tolerance.IsGreaterThan(TrussContext.TrussSolarChordModel.Last().chordAngle, 0, Tolerance.LargeAngle);
            // The loop runs down to chord 0, so every chord can be visited from the right.
            for (int i = TrussContext.TrussSolarChordModel.Count - 1; i >= 0; i--)
            {
               if (sloppedSection != Tolerance.IsGreaterThan(TrussContext.TrussSolarChordModel[i].chordAngle, 0, Tolerance.LargeAngle))
                  break;

               Point2D start = TrussContext.TrussSolarChordModel[i].startPoint;

               if (Tolerance.IsLessThan(start.x, endFound, Tolerance.Distance))
               {
                  startFound = i == 0 ? start.x + TrussContext.TrussLeftOverhang : start.x;
                  endFound = i + 1 == TrussContext.TrussSolarChordModel.Count ? TrussContext.TrussSolarChordModel[i].endPoint.X - TrussContext.TrussRightOverhang : TrussContext.TrussSolarChordModel[i].endPoint.X;
                  double rakeDist = Math.Cos(TrussContext.TrussSolarChordModel[i].chordAngle);
                  double rakeLength = rakeDist != 0
                                         ? (endFound - startFound) / rakeDist
                                         : 0;
                  if (Tolerance.IsNearEqual(startFound, endFound, Tolerance.Distance) == false &&
                      Tolerance.IsLessThan(rakeLength, ConnectionParallelSpacing, Tolerance.Distance) == false)
                  {
                     SetZone(zone, startFound, endFound, side);
                     zone++;
                  }
               }
               // The walk stops when a chord starts at peak height, the right-side counterpart of
               // the left walk's end-point test.
               if (Tolerance.IsNearEqual(start.y, TrussContext.TrussMaxY, Tolerance.Inch) || zone > SupportedZones)
                  break;
            }
         }

         return zone;
      }

      /// <summary>
      /// Writes one bound directly and passes the other through SetDistInZoneArray, which validates
      /// the span and sets rake angle and length. Indexes outside 0..SupportedZones-1 are ignored.
      /// </summary>
      private void SetZone(int currentZone, double newStart, double newEnd, SolarPanelInstallationMethod side)
      {
         if (currentZone < 0 || currentZone >= SupportedZones)
         {
            return;
         }
         if (side == SolarPanelInstallationMethod.Left_Side)
         {
            SolarZones[currentZone].InstallationSide = SolarInstallSide.From_Left;
            SolarZones[currentZone].StartDistance = newStart;
            // The end is passed relative to ReadyMin because a left-installed zone converts by
            // adding ReadyMin back.
            SetDistInZoneArray(newEnd - TrussContext.TrussSolarReadyMin, currentZone, false, false);
         }
         else
         {
            // The zone is briefly marked as left-installed so the start converts from ReadyMin
            // like the left case; the right side is restored afterwards.
            SolarZones[currentZone].InstallationSide = SolarInstallSide.From_Left;
            SolarZones[currentZone].EndDistance = newEnd;
            SetDistInZoneArray(newStart - TrussContext.TrussSolarReadyMin, currentZone, true, false);
            // If validation replaced the zone, this sets the side on the replacement.
            SolarZones[currentZone].InstallationSide = SolarInstallSide.From_Right;
         }
      }

      /// <summary>
      /// Has no effect while solar loading is disabled, and the piggyback flag is not even stored
      /// in TrussContext.
      /// </summary>
      public void ConsiderPiggybackChange(bool newPiggybackValue, double leftAngle, double rightAngle)
      {
         if (!SolarLoadingEnabled)
         {
            return;
         }

         TrussContext.PiggybackTruss = newPiggybackValue;

         // When piggyback is turned off, the piggyback zone is removed first, since that removal
         // finds it by its flag, and only then are all flags cleared.
         if (!TrussContext.PiggybackTruss)
         {
            // If we turn to non-piggyback truss, count of solar zone should be corrected to not include 
            // the last -- piggyback -- zone.
            SetApplySolarToPiggyback(false, TrussContext.TrussSolarChordModel == null, leftAngle, rightAngle);

            for (int i = 0; i < SolarZones.Count; i++)
               SolarZones[i].IsPiggybackSection = false;
         }
         else if (ApplySolarLoadOnPiggyBack || InstallationType == SolarPanelInstallationMethod.User_Defined)
         {
            if (!TrussContext.FlatTop)
            {
               if (InstallationType != SolarPanelInstallationMethod.User_Defined)
               {
                  // For generated layouts, the last zone that has length and a near-zero rake
                  // angle becomes the piggyback zone.
                  int lastZoneIndex = SolarZones.FindLastIndex(
                      x => !Tolerance.IsNearZero(x.RakeLength, Tolerance.Distance) &&
                           Tolerance.IsNearZero(x.RakeAngle, Tolerance.LargeAngle));

                  if (lastZoneIndex != -1)
                  {
                     SolarZones[lastZoneIndex].IsPiggybackSection = true;
                  }
               }
               else
               {
                  // User-defined layouts reclassify each active zone by its position and angle.
                  for (int i = 0; i < SupportedZones; i++)
                  {
                     CalcIfCustomZoneIsPiggyBack(i);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Stores the flag and angles, then adds or removes the generated piggyback zone. Job-level
      /// calls and user-defined layouts return after storing.
      /// </summary>
      public void SetApplySolarToPiggyback(bool applySolarToPiggyback, bool jobLevel, double leftPBackAngle, double rightPBackAngle)
      {
         ApplySolarLoadOnPiggyBack = applySolarToPiggyback;
         PiggybackAngleLeft = leftPBackAngle;
         PiggybackAngleRight = rightPBackAngle;

         if (jobLevel || InstallationType == SolarPanelInstallationMethod.User_Defined)
            return;
         if (applySolarToPiggyback)
         {
            // The count is raised to maxZones first, so SetPiggybackSolarZone sees a free slot and
            // SetZone accepts the next index.
            SupportedZones = maxZones;
            // Appends the piggyback zone after the existing generated zones and returns the new
            // total.
            GeneratedZones = SetPiggybackSolarZone(InstallationType, GeneratedZones);
            // Shrinking back to the generated count trims the list in SetSolarZoneCount, keeping
            // non-empty zones in install-side order.
            SupportedZones = GeneratedZones;
         }
         else
         {
            // The last zone marked as piggyback that has a length is taken as the piggyback zone,
            // and it is replaced by an empty zone at the install edge.
            int zoneToNullIndex = SolarZones.FindLastIndex(x => x.IsPiggybackSection && x.RakeLength != 0);
            if (zoneToNullIndex != -1)
            {
               SolarZones[zoneToNullIndex] = new SolarZone
                                                {
                                                   StartDistance = InstallationType == SolarPanelInstallationMethod.Right_Side
                                                                      ? TrussContext.TrussSolarReadyMax
                                                                      : TrussContext.TrussSolarReadyMin,
                                                   EndDistance = InstallationType == SolarPanelInstallationMethod.Right_Side
                                                                    ? TrussContext
                                                                         .TrussSolarReadyMax
                                                                    : TrussContext
                                                                         .TrussSolarReadyMin,
                                                   InstallationSide =
                                                      InstallationType == SolarPanelInstallationMethod.Right_Side
                                                         ? SolarInstallSide.From_Right
                                                         : SolarInstallSide.From_Left
                                                };
               // Both counts drop by one through their setters, so SupportedZones stays at least 1
               // and the list is trimmed.
               GeneratedZones--;
               SupportedZones--;
            }
         }
      }

      /// <summary>
      /// Sets the SolarLoadInstallationSide for the Solar Load Code
      /// </summary>
      /// <param name="side"></param>
      public void SetSolarInstallationType(SolarPanelInstallationMethod side, bool trussContextExists)
      {
         // True only when switching into user-defined from another method; that case resets the
         // zones but skips automatic layout.
         bool maxZoneCustomInstallation = InstallationType != SolarPanelInstallationMethod.User_Defined &&
                                          side == SolarPanelInstallationMethod.User_Defined;

         InstallationType = side;

         // A user-defined side, or having no truss context, only syncs GeneratedZones to
         // SupportedZones; the zone list is left alone unless this is the switch into
         // user-defined.
         if (side == SolarPanelInstallationMethod.User_Defined || !trussContextExists)
         {
            GeneratedZones = SupportedZones;
            if (!maxZoneCustomInstallation)
               return;
         }

         // Clearing happens in place, so any caller holding the old list also sees it emptied
         // before the new list replaces it.
         SolarZones.Clear();
         SolarZones = new List<SolarZone>();
         for (int i = 0; i < maxZones; i++)
         {
            // Every zone becomes an empty span at the install edge: ReadyMax for right installs
            // and ReadyMin otherwise.
            SolarZones.Add(new SolarZone
            {
               StartDistance = side == SolarPanelInstallationMethod.Right_Side
                  ? TrussContext.TrussSolarReadyMax
                  : TrussContext.TrussSolarReadyMin,
               EndDistance = side == SolarPanelInstallationMethod.Right_Side
                  ? TrussContext.TrussSolarReadyMax
                  : TrussContext.TrussSolarReadyMin,
               InstallationSide = side == SolarPanelInstallationMethod.Right_Side
                  ? SolarInstallSide.From_Right
                  : SolarInstallSide.From_Left
            });
         }
         if (maxZoneCustomInstallation)
            return;

         // The backing field is set directly, skipping the setter's clamp and trim, so generation
         // is not capped while it runs.
         _supportedZones = Int32.MaxValue;

         // Flat-top trusses are split at chord boundaries; other trusses get sloped zones plus an
         // optional piggyback zone.
         if (TrussContext.FlatTop)
         {
            GeneratedZones = SetFlatTopZone(side);
         }
         else
         {
            int generatedZone = SetStandardSolarZones(side);
            GeneratedZones = SetPiggybackSolarZone(side, generatedZone);
         }

         // The setter clamps the generated count to 1..maxZones and trims the list from
         // Int32.MaxValue down to it, so a layout that produced 0 zones still leaves one active
         // zone.
         SupportedZones = GeneratedZones;
      }

      /// <summary>
      /// Splits the solar-ready span into consecutive zones at chord end points from the install
      /// edge and returns the count. With ReadyMin 0, ReadyMax 300 and chords ending at 120, 240
      /// and 312, a left install gives 0-120, 120-240 and 240-300.
      /// </summary>
      public int SetFlatTopZone(SolarPanelInstallationMethod side)
      {
         if (side == SolarPanelInstallationMethod.User_Defined)
            return SupportedZones;

         InstallationType = side;
         int zone = 0;

         double sectionStart = TrussContext.TrussSolarReadyMin;
         double sectionEnd = TrussContext.TrussSolarReadyMax;

         double startFound = sectionStart;
         double endFound = sectionEnd;

         // Only Left_Side and Right_Side are laid out; any other side returns 0 zones.
         if (side == SolarPanelInstallationMethod.Left_Side)
         {
            for (int i = 0; i < TrussContext.TrussSolarChordModel.Count; i++)
            {
               Point2D end = TrussContext.TrussSolarChordModel[i].endPoint;

               if (Tolerance.IsGreaterThan(end.x, startFound, Tolerance.Distance))
               {
                  // A chord ending before the far bound closes a zone at its end and moves the
                  // running start there.
                  if (Tolerance.IsLessThan(end.x, endFound, Tolerance.Distance))
                  {
                     SetZone(zone, startFound, end.X, side);
                     startFound = end.X;
                  }
                  else
                  {
                     // Once a chord reaches the far bound, the zone is closed at ReadyMax and the
                     // running start stays where it was.
                     SetZone(zone, startFound, endFound, side);
                  }
                  zone++;
               }

               if (zone > SupportedZones)
                  break;
            }
         }
         else if (side == SolarPanelInstallationMethod.Right_Side)
         {
            // The right-side mirror: chord start points close zones and the running end moves
            // leftward.
            for (int i = TrussContext.TrussSolarChordModel.Count - 1; i >= 0; i--)
            {
               Point2D start = TrussContext.TrussSolarChordModel[i].startPoint;

               if (Tolerance.IsLessThan(start.x, endFound, Tolerance.Distance))
               {
                  if (Tolerance.IsGreaterThan(start.x, startFound, Tolerance.Distance))
                  {
                     SetZone(zone, start.X, endFound, side);
                     endFound = start.X;
                  }
                  else
                  {
                     SetZone(zone, startFound, endFound, side);
                  }
                  zone++;
               }
               if (zone > SupportedZones)
                  break;
            }
         }

         return zone;
      }
      /// <summary>
      /// Adds one piggyback zone at index generatedZones on the first level chord and returns the
      /// updated count. It also sets InstallationType to side.
      /// </summary>
      public int SetPiggybackSolarZone(SolarPanelInstallationMethod side, int generatedZones)
      {
         InstallationType = side;

         // Default bounds used when no level chord is found: the leftmost chord start and ReadyMax
         // plus the right overhang.
         double start = TrussContext.TrussSolarChordModel.Min(x => x.startPoint.X);
         double end = TrussContext.TrussSolarReadyMax + TrussContext.TrussRightOverhang;
         double desiredEnd = end;
         bool createPiggybackZone = false;
         const double rightAngle = Math.PI / 2;

         // The search runs only for non-user-defined, non-flat-top layouts with piggyback loading
         // applied and a free zone slot.
         if (side != SolarPanelInstallationMethod.User_Defined &&
             ApplySolarLoadOnPiggyBack &&
             !TrussContext.FlatTop &&
             generatedZones < SupportedZones
            )
         {
            // An angle counts as usable only when it is neither near 0 nor near π/2.
            bool leftAngleAvailable = !Tolerance.IsNearEqual(PiggybackAngleLeft, 0, Tolerance.Angle) && !Tolerance.IsNearEqual(PiggybackAngleLeft, rightAngle, Tolerance.Angle);
            bool rightAngleAvailable = !Tolerance.IsNearEqual(PiggybackAngleRight, 0, Tolerance.Angle) && !Tolerance.IsNearEqual(PiggybackAngleRight, rightAngle, Tolerance.Angle);

            for (int i = 0; i < TrussContext.TrussSolarChordModel.Count; i++)
            {
               Point2D chordStart = TrussContext.TrussSolarChordModel[i].startPoint;
               Point2D chordEnd = TrussContext.TrussSolarChordModel[i].endPoint;

               // The first chord that is level within an inch is taken as the piggyback section;
               // the loop breaks after it.
               if (Tolerance.IsNearEqual(chordStart.y, chordEnd.y, Tolerance.Inch))
               {
                  start = chordStart.x;
                  end = chordEnd.x;
                  double length = end - start;

                  // Equal usable angles split the chord at its midpoint: a chord from 100 to 160
                  // gives 130.
                  if (Tolerance.IsNearEqual(PiggybackAngleLeft, PiggybackAngleRight, Tolerance.LargeAngle) & leftAngleAvailable
                      & rightAngleAvailable)
                  {
                     desiredEnd = chordEnd.x - (chordEnd.x - chordStart.x) / 2;
                  }
                  else if (leftAngleAvailable && rightAngleAvailable)
                  {
                     // Unequal angles split where the two slopes meet: line one rises from start
                     // at the left angle, line two from end at the right angle. For a chord from 0
                     // to 100 with tangents 1 and 3, x = (0·1 + 100·3)/(1 + 3) = 75.
                     float deltaYForPBLeft = (float)(length * Math.Tan(PiggybackAngleLeft));
                     float deltaYForPBRight = (float)(length * Math.Tan(PiggybackAngleRight));
                     Point2D piggybackIntersect = Point2DUtils.IntersectLsegLseg(
                         new Point2D((float)start, 0),
                         new Point2D((float)end, deltaYForPBLeft),
                         new Point2D((float)end, 0),
                         new Point2D((float)start, deltaYForPBRight)
                         );
                     // If the lines meet outside the chord, the whole chord goes to the install
                     // side: end for left installs, start otherwise.
                     if (Tolerance.IsGreaterThanOrEqual(piggybackIntersect.X, start, Tolerance.Distance) && Tolerance.IsLessThanOrEqual(piggybackIntersect.X, end, Tolerance.Distance))
                     {
                        desiredEnd = piggybackIntersect.X;
                     }
                     else
                     {
                        desiredEnd = InstallationType == SolarPanelInstallationMethod.Left_Side
                                         ? end
                                         : start;
                     }
                  }
                  else if (leftAngleAvailable)
                  {
                     // With only the left angle usable, the split sits at the chord end, so the
                     // whole chord belongs to the left side.
                     desiredEnd = end;
                  }
                  else if (rightAngleAvailable)
                  {
                     desiredEnd = start;
                  }
                  else
                  {
                     // With neither angle usable, the install side takes the whole chord.
                     desiredEnd = InstallationType == SolarPanelInstallationMethod.Right_Side
                                     ? start
                                     : end;
                  }

                  // The rake is measured with the install side's piggyback angle, and a vertical
                  // angle is treated as level, so cos stays at 1.
                  double sectionPBackAngle = InstallationType == SolarPanelInstallationMethod.Right_Side ? PiggybackAngleRight : PiggybackAngleLeft;
                  if (Tolerance.IsNearEqual(sectionPBackAngle, rightAngle, Tolerance.LargeAngle))
                  {
                     sectionPBackAngle = 0;
                  }

                  // A zone is created only when the install side's share, divided by cos(angle),
                  // is longer than ConnectionParallelSpacing.
                  createPiggybackZone =
                     (InstallationType == SolarPanelInstallationMethod.Left_Side &&
                      Tolerance.IsGreaterThan((desiredEnd - start) / Math.Cos(sectionPBackAngle),
                                                 ConnectionParallelSpacing, Tolerance.Distance)) ||
                     (InstallationType == SolarPanelInstallationMethod.Right_Side &&
                      Tolerance.IsGreaterThan((end - desiredEnd) / Math.Cos(sectionPBackAngle),
                                                 ConnectionParallelSpacing, Tolerance.Distance));
                  break;
               }
            }
         }

         if (createPiggybackZone)
         {
            // The flag is set before SetZone so that SetDistInZoneArray uses the piggyback angle
            // when it computes the rake length.
            SolarZones[generatedZones].IsPiggybackSection = true;
            if (side == SolarPanelInstallationMethod.Left_Side)
            {
               SetZone(generatedZones, start, desiredEnd, SolarPanelInstallationMethod.Left_Side);
            }
            else
            {
               SetZone(generatedZones, desiredEnd, end, SolarPanelInstallationMethod.Right_Side);
            }
            return generatedZones + 1;
         }
         return generatedZones;
      }

      /// <summary>
      /// Simply sets the Left/Right, and updates the StartDistance and EndDistance
      /// </summary>
      /// <param name="installSide"></param>
      /// <param name="zone"></param>
      public void SetInstallSideInZoneArray(SolarInstallSide installSide, int zone)
      {
         // Changing the side collapses the zone to an empty span at the new edge, ReadyMin or
         // ReadyMax, so its old bounds are lost; keeping the same side changes nothing.
         if (SolarZones[zone].InstallationSide == installSide)
            return;
         SolarZones[zone].InstallationSide = installSide;
         SolarZones[zone].StartDistance = installSide == SolarInstallSide.From_Left ? TrussContext.TrussSolarReadyMin : TrussContext.TrussSolarReadyMax;
         SolarZones[zone].EndDistance = SolarZones[zone].StartDistance;
         CalcDistAlongRake(zone);
      }

      /// <summary>
      /// Recomputes rake angle and length from the chord points that bracket the zone. With
      /// bracketing points (0,0) and (120,40) the angle is atan(1/3) ≈ 0.3217, and a zone from 0 to
      /// 60 gets a rake length of 60/0.9487 ≈ 63.25.
      /// </summary>
      private void CalcDistAlongRake(int zone)
      {

         // The length is reset first, so it stays 0 when no chords bracket the zone.
         SolarZones[zone].RakeLength = 0;

         var zoneStart = (float)SolarZones[zone].StartDistance;
         var zoneEnd = (float)SolarZones[zone].EndDistance;

         // The nearest chord start at or left of the zone start; ties at the same x go to the
         // higher point.
         var point1 = TrussContext.TrussSolarChordModel.Where(point => point.startPoint.x <= zoneStart).OrderByDescending(point => point.startPoint.x).ThenByDescending(point => point.startPoint.Y).ToList()
              .Select(x => x.startPoint).FirstOrDefault();
         // The nearest chord end at or right of the zone end, with the same tie rule.
         var point2 = TrussContext.TrussSolarChordModel.Where(point => point.endPoint.x >= zoneEnd).OrderBy(point => point.endPoint.x).ThenByDescending(point => point.endPoint.Y).ToList()
              .Select(x => x.endPoint).FirstOrDefault();

         if (Tolerance.IsLessThanOrEqual(point1.x, zoneStart, Tolerance.Distance) && Tolerance.IsGreaterThanOrEqual(point2.x, zoneEnd, Tolerance.Distance))
         {
            var length = point2.x - point1.x;
            // The angle spans the whole bracket, not just the zone, so a zone crossing a slope
            // change gets one averaged angle.
            SolarZones[zone].RakeAngle = Math.Atan((point2.y - point1.y) / length);
            SolarZones[zone].RakeLength = (zoneEnd - zoneStart) / Math.Cos(SolarZones[zone].RakeAngle);
            SolarZones[zone].IsFlatSection = Tolerance.IsNearZero(SolarZones[zone].RakeAngle, Tolerance.LargeAngle);
         }
      }

      /// <summary>
      /// A zone is piggyback only on a non-flat-top piggyback truss, with a near-level rake, lying
      /// within TrussMaxYLeft to TrussMaxYRight give or take an inch.
      /// </summary>
      private void CalcIfCustomZoneIsPiggyBack(int zone)
      {
         bool isNearZeroRakeAngle = Tolerance.IsNearZero(SolarZones[zone].RakeAngle, Tolerance.LargeAngle);
         SolarZones[zone].IsPiggybackSection = TrussContext.PiggybackTruss &&
                     isNearZeroRakeAngle &&
                     !TrussContext.FlatTop &&
                     Tolerance.IsGreaterThanOrEqual(SolarZones[zone].StartDistance, TrussContext.TrussMaxYLeft,
                                                    Tolerance.Inch) &&
                     Tolerance.IsLessThanOrEqual(SolarZones[zone].EndDistance, TrussContext.TrussMaxYRight,
                                                 Tolerance.Inch)
                            ;
      }

      /// <summary>
      /// Only shrinking changes the list; growing leaves it as it is.
      /// </summary>
      private void SetSolarZoneCount(int zoneCount)
      {
         // Reads the old count, so callers must update _supportedZones afterwards.
         int newZoneCount = zoneCount - _supportedZones;

         // The first zone's side sets the sort direction; padding zones use InstallationType
         // instead.
         SolarInstallSide side = SolarZones[0].InstallationSide == SolarInstallSide.From_Left ? SolarInstallSide.From_Left : SolarInstallSide.From_Right;

         if (newZoneCount < 0)
         {
            List<SolarZone> lSolarZones = new List<SolarZone>();
            // Non-empty zones are ordered from the install edge (ascending start for left,
            // descending start for right), so the ones nearest the edge are kept.
            List<SolarZone> usedSolarZones = side == SolarInstallSide.From_Left ? SolarZones.Where(x => x.StartDistance != x.EndDistance).OrderBy(x => x.StartDistance)?.ToList()
                               : SolarZones.Where(x => x.StartDistance != x.EndDistance).OrderByDescending(x => x.StartDistance)?.ToList();
            // The rebuilt list always has maxZones entries: the first zoneCount used zones, then
            // empty spans at the install edge.
            for (int i = 0; i < maxZones; i++)
            {
               if (i < usedSolarZones.Count && i < zoneCount)
                  lSolarZones.Add(usedSolarZones[i]);
               else
                  lSolarZones.Add(new SolarZone
                  {                     
                     StartDistance = InstallationType == SolarPanelInstallationMethod.Right_Side
                           ? TrussContext.TrussSolarReadyMax
                           : TrussContext.TrussSolarReadyMin,
                     EndDistance = InstallationType == SolarPanelInstallationMethod.Right_Side
                           ? TrussContext.TrussSolarReadyMax
                           : TrussContext.TrussSolarReadyMin,
                     InstallationSide = InstallationType == SolarPanelInstallationMethod.Right_Side
                        ? SolarInstallSide.From_Right
                        : SolarInstallSide.From_Left
                  });
            }
            SolarZones = lSolarZones;
         }
      }

      /// <summary>
      /// Create a clone of the current SolarLoadCondition.
      /// </summary>
      /// <returns></returns>
      public virtual object Clone()
      {
         // MemberwiseClone shares TrussContext and every other reference field with the original;
         // only the zone list is copied below.
         SolarLoadCondition solarLoadCondition = (SolarLoadCondition)MemberwiseClone();
         if (SolarZones == null)
         {
            solarLoadCondition.SolarZones = null;
         }
         else
         {
            solarLoadCondition.SolarZones = new List<SolarZone>();
            for (int i = 0; i < SolarZones.Count; i++)
            {
               ICloneable cloneable = SolarZones[i];
               // Each zone is cloned so edits to the copy do not reach the original; null entries
               // stay null.
               solarLoadCondition.SolarZones.Add(cloneable == null ? SolarZones[i] : (SolarZone)cloneable.Clone());
            }
         }
         return solarLoadCondition;
      }

      /// <summary>
      /// Copy one SolarLoadCondition into another.
      /// </summary>
      /// <param name="from"></param>
      public virtual void Copy(SolarLoadCondition from)
      {
         // Copying from itself is skipped, since the zone list is cleared before it is refilled
         // from the source.
         if (from == null || ReferenceEquals(this, from))
         {
            return;
         }

         // The design type is set before the dead load, spacing, multiple and install type, so any
         // manual-defaults reset from its setter is overwritten by the source's values.
         SolarDesignType = from.SolarDesignType;
         InstallationType = from.InstallationType;
         // The generated zone count is copied directly so it matches the source exactly.
         _generatedZones = from._generatedZones;
         PiggybackAngleLeft = from.PiggybackAngleLeft;
         PiggybackAngleRight = from.PiggybackAngleRight;
         PiggybackMidpoint = from.PiggybackMidpoint;
         SolarDeadLoadPsf = from.SolarDeadLoadPsf;
         ConnectionParallelSpacing = from.ConnectionParallelSpacing;
         ConnectionMultiple = from.ConnectionMultiple;
         ApplySolarLoadOnPiggyBack = from.ApplySolarLoadOnPiggyBack;
         SolarLoadingEnabled = from.SolarLoadingEnabled;

         // The truss context is copied before SupportedZones because trimming pads zones using
         // TrussContext's bounds.
         TrussContext.Copy(from.TrussContext);

         // The setter may trim the current list, but the list is replaced entirely just below.
         SupportedZones = from.SupportedZones;

         // The existing list is refilled in place, so it ends up with as many entries as the
         // source, each a clone where possible.
         SolarZones.Clear();
         for (int i = 0; i < from.SolarZones.Count; i++)
         {
            ICloneable cloneable = from.SolarZones[i];
            SolarZones.Add(cloneable == null ? from.SolarZones[i] : (SolarZone)cloneable.Clone());
         }
      }
   }
}
