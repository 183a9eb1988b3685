/*
 * Holds the editable interior-condition state of a floor truss: one supporter properties object
 * plus four detail records (bottom chord intermediate, top chord intermediate, top chord step,
 * duct chase), all kept at once. Only the record that matches DetailType is wrapped in a display
 * object and added to CompositeProperties. Every constructor assigns all four records and then
 * calls UpdateCompositeProperties, so the wrapper follows the selected type from the start.
 * Setting DisplayDetailType runs UpdateInteriorDetailProperties, which moves record locations into
 * the bearing distance, adjusts the top chord record and rebuilds the wrapper. Detail() turns the
 * current state into a FloorDesignDetail and writes the bearing X and Y back into
 * ContainedProperties; GetBaseProperties copies wrapper edits back into the records.
 */
using LormeNix.DisplayProperties;
using LormeNix.Geometry;
using LormeNix.ModeledTruss.Details;
using System;
using System.ComponentModel;
using LormeNix.ModeledTruss.FramingDesign.DesignCodes;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
   public class DisplayFloorInteriorConditionProperties : DisplayInteriorConditionProperties
   {
      /// <summary>
      /// The four interior detail kinds, with localized display names. GetTrussDetailType maps each
      /// one to a TrussDetailType, and DisplayDetailType lists them in the order bottom chord, duct
      /// chase, top chord, step.
      /// </summary>
      public enum FloorInteriorDetailTypes
      {
         [LocDisplayName(Strings.ID.INTFLOORBOTTOMCHORD)] BottomChordIntermediate,
         [LocDisplayName(Strings.ID.INTFLOORTOPCHORD)] TopChordIntermediate,
         [LocDisplayName(Strings.ID.INTFLOORSTEPCHORD)] TopChordStepIntermediate,
         [LocDisplayName(Strings.ID.INTFLOORDUCT)] DuctChaseOpening
      }

      /// <summary>
      /// Every constructor sets this to BottomChordIntermediate, except the one that takes a single
      /// detail record together with an explicit type.
      /// </summary>
      private DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes detailType;
      [Browsable(false)]
      public DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes DetailType
      {
         get { return this.detailType; }
         set { this.detailType = value; }
      }

      /// <summary>
      /// Every constructor replaces this initial instance. The copy constructor gives the new
      /// object its own copy, while the other constructors keep the caller's reference.
      /// </summary>
      private DescriptiveSupporterProperties containedProperties = new DescriptiveSupporterProperties();
      [Browsable(false)]
      public override DescriptiveSupporterProperties ContainedProperties
      {
         get
         {
            return containedProperties;
         }
      }

      /// <summary>
      /// Display wrappers for the records below. After UpdateCompositeProperties, only the one
      /// matching DetailType is non-null, and it is the one held in CompositeProperties;
      /// DisplayProperty, GetBaseProperties and Detail find the active wrapper by testing for null.
      /// </summary>
      private DisplayBottomChordIntermediateDetailProperties displayBottomChordIntermediateDetailProperties;
      private DisplayTopChordIntermediateDetailProperties displayTopChordIntermediateDetailProperties;
      private DisplayTopChordStepDetailProperties displayTopChordStepIntermediateDetailProperties;
      private DisplayChaseDetailProperties displayChaseDetailProperties;
      /// <summary>
      /// Records for all four detail types are kept even when their type is not selected, so
      /// switching DetailType back brings back earlier values. Code in this class replaces them
      /// through the static New_* helpers instead of editing them in place.
      /// </summary>
      BottomChordIntermediateDetailProperties bottomChordIntermediateDetailProperties;
      TopChordIntermediateDetailProperties topChordIntermediateDetailProperties;
      TopChordStepFloorDetailProperties topChordStepIntermediateDetailProperties;
      ChaseDetailProperties chaseDetailProperties;

      /// <summary>
      /// When false, DisplayDetailType offers only bottom chord and duct chase, and its setter
      /// leaves IncludeBearing unchanged.
      /// </summary>
      private bool allowProfileChangeOptions = true;
      [Browsable( false)]
      public bool AllowProfileChangeOptions
      {
         get { return this.allowProfileChangeOptions; }
         set { this.allowProfileChangeOptions = value; }
      }

      /// <summary>
      /// Fallbacks for constructors that get no TrussFramingProperties: an unbounded span, a 1.5
      /// inch top chord depth converted to internal units, and one ply. Constructors that do get
      /// framing properties overwrite depth and ply from FloorTrussProps.
      /// </summary>
      private readonly float _spanForMeasureFromDisplay = float.MaxValue;
      private readonly float _topChordDepth = UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, LengthUnits.Inches);
      private readonly int _topChordPly = 1;
      /// <summary>
      /// Takes the caller's four records as they are, without copying them. The base category
      /// "Interior Condition" with sort hint 1 gives the detail wrapper the category "Interior
      /// Condition Detail" with sort hint 2.
      /// </summary>
      public DisplayFloorInteriorConditionProperties(DescriptiveSupporterProperties properties, BottomChordIntermediateDetailProperties bottomChordIntermediateDetailProperties, TopChordIntermediateDetailProperties topChordIntermediateDetailProperties, TopChordStepFloorDetailProperties topChordStepDetailProperties, ChaseDetailProperties chaseDetailProperties, float spanForMeasureFromDisplay)
         : base("Interior Condition", 1, spanForMeasureFromDisplay)
      {
         this.containedProperties = properties;
         this._spanForMeasureFromDisplay = spanForMeasureFromDisplay;
         this.bottomChordIntermediateDetailProperties = bottomChordIntermediateDetailProperties;
         this.topChordIntermediateDetailProperties = topChordIntermediateDetailProperties;
         this.topChordStepIntermediateDetailProperties = topChordStepDetailProperties;
         this.chaseDetailProperties = chaseDetailProperties;
         this.detailType = DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.BottomChordIntermediate;
         this.UpdateCompositeProperties();
      }

      /// <summary>
      /// Creates all four records from the framing defaults in trussFramingProperties, and takes
      /// the top chord depth and ply from the floor truss settings. The factory uses this
      /// constructor.
      /// </summary>
      public DisplayFloorInteriorConditionProperties(DescriptiveSupporterProperties properties, TrussFramingProperties trussFramingProperties, float spanForMeasureFromDisplay)
        : base("Interior Condition", 1, spanForMeasureFromDisplay)
      {
        this.containedProperties = properties;
        this._spanForMeasureFromDisplay = spanForMeasureFromDisplay;

        this._topChordDepth = trussFramingProperties.FloorTrussProps.TopChordDepth;
        this._topChordPly = (int)trussFramingProperties.FloorTrussProps.TopChordPly;
        
        this.bottomChordIntermediateDetailProperties = BottomChordIntermediateDetailProperties.New(trussFramingProperties.BottomChordIntermediateDetailProps);
        this.topChordIntermediateDetailProperties = TopChordIntermediateDetailProperties.NewDescriptive(trussFramingProperties.TopChordIntermediateDetailProps);
        this.topChordStepIntermediateDetailProperties = TopChordStepFloorDetailProperties.NewDescriptive(trussFramingProperties.TopChordStepFloorDetailProps);
        this.chaseDetailProperties = ChaseDetailProperties.NewDescriptive(trussFramingProperties.ChaseDetailProps);
        this.detailType = DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.BottomChordIntermediate;
        this.UpdateCompositeProperties();
      }

      public DisplayFloorInteriorConditionProperties(DescriptiveSupporterProperties properties, BottomChordIntermediateDetailProperties bottomChordIntermediateDetailProperties, TopChordIntermediateDetailProperties topChordIntermediateDetailProperties, TopChordStepFloorDetailProperties topChordStepDetailProperties, ChaseDetailProperties chaseDetailProperties, string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay)
         : base(categoryName, categorySortHint, spanForMeasureFromDisplay)
      {
         this.containedProperties = properties;
         this._spanForMeasureFromDisplay = spanForMeasureFromDisplay;
         this.bottomChordIntermediateDetailProperties = bottomChordIntermediateDetailProperties;
         this.topChordIntermediateDetailProperties = topChordIntermediateDetailProperties;
         this.topChordStepIntermediateDetailProperties = topChordStepDetailProperties;
         this.chaseDetailProperties = chaseDetailProperties;
         this.detailType = DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.BottomChordIntermediate;
         this.UpdateCompositeProperties();
      }

      /// <summary>
      /// detailProperties must be the record type that matches detailType, because it is cast
      /// directly; a mismatch throws InvalidCastException. The other three records come from the
      /// framing defaults.
      /// </summary>
      public DisplayFloorInteriorConditionProperties(DescriptiveSupporterProperties properties, IDetailTrussDetailProperty detailProperties, DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes detailType, string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay, TrussFramingProperties trussFramingProperties)
         : base(categoryName, categorySortHint, spanForMeasureFromDisplay)
      {
         this.containedProperties = properties;
         this._spanForMeasureFromDisplay = spanForMeasureFromDisplay;

         this._topChordDepth = trussFramingProperties.FloorTrussProps.TopChordDepth;
         this._topChordPly = (int)trussFramingProperties.FloorTrussProps.TopChordPly;

         this.detailType = detailType;
         if (detailType == FloorInteriorDetailTypes.BottomChordIntermediate)
         {
            this.bottomChordIntermediateDetailProperties = (BottomChordIntermediateDetailProperties)detailProperties;
            this.topChordIntermediateDetailProperties = TopChordIntermediateDetailProperties.NewDescriptive(trussFramingProperties.TopChordIntermediateDetailProps);
            this.topChordStepIntermediateDetailProperties = TopChordStepFloorDetailProperties.NewDescriptive(trussFramingProperties.TopChordStepFloorDetailProps);
            this.chaseDetailProperties = ChaseDetailProperties.NewDescriptive(trussFramingProperties.ChaseDetailProps);
         }
         else if (detailType == FloorInteriorDetailTypes.TopChordStepIntermediate)
         {
            this.topChordStepIntermediateDetailProperties = (TopChordStepFloorDetailProperties)detailProperties;
            this.topChordIntermediateDetailProperties = TopChordIntermediateDetailProperties.NewDescriptive(trussFramingProperties.TopChordIntermediateDetailProps);
            this.bottomChordIntermediateDetailProperties = BottomChordIntermediateDetailProperties.New(trussFramingProperties.BottomChordIntermediateDetailProps);
            this.chaseDetailProperties = ChaseDetailProperties.NewDescriptive(trussFramingProperties.ChaseDetailProps);
         }
         else if (detailType == FloorInteriorDetailTypes.DuctChaseOpening)
         {
            this.topChordIntermediateDetailProperties = TopChordIntermediateDetailProperties.NewDescriptive(trussFramingProperties.TopChordIntermediateDetailProps);
            this.topChordStepIntermediateDetailProperties = TopChordStepFloorDetailProperties.NewDescriptive(trussFramingProperties.TopChordStepFloorDetailProps);
            this.bottomChordIntermediateDetailProperties = BottomChordIntermediateDetailProperties.New(trussFramingProperties.BottomChordIntermediateDetailProps);
            this.chaseDetailProperties = (ChaseDetailProperties)detailProperties;
         // A duct chase carries no bearing, which matches what the DisplayDetailType setter does
         // when chase is selected.
         this.ContainedProperties.IncludeBearing = false;
         }
         else
         {
            this.bottomChordIntermediateDetailProperties = BottomChordIntermediateDetailProperties.New(trussFramingProperties.BottomChordIntermediateDetailProps);
            this.topChordIntermediateDetailProperties = (TopChordIntermediateDetailProperties)detailProperties;
            this.topChordStepIntermediateDetailProperties = TopChordStepFloorDetailProperties.NewDescriptive(trussFramingProperties.TopChordStepFloorDetailProps);
            this.chaseDetailProperties = ChaseDetailProperties.NewDescriptive(trussFramingProperties.ChaseDetailProps);
         }
         this.UpdateCompositeProperties();
      }

      /// <summary>
      /// Copies the supporter properties and all four records, but not the display wrapper:
      /// UpdateCompositeProperties builds a fresh one for the copied DetailType. The facility
      /// accessor is not set here, so Copy sets it afterwards.
      /// </summary>
      public DisplayFloorInteriorConditionProperties(DisplayFloorInteriorConditionProperties properties)
         : base(properties)
      {
         this.containedProperties = new DescriptiveSupporterProperties(properties.ContainedProperties);
         this._spanForMeasureFromDisplay = properties._spanForMeasureFromDisplay;
         this._topChordDepth = properties._topChordDepth;
         this._topChordPly = properties._topChordPly;
         this.bottomChordIntermediateDetailProperties = properties.bottomChordIntermediateDetailProperties.CreateCopy();
         this.topChordIntermediateDetailProperties = properties.topChordIntermediateDetailProperties.CreateCopy();
         this.topChordStepIntermediateDetailProperties = properties.topChordStepIntermediateDetailProperties.CreateCopy();
         this.chaseDetailProperties = properties.chaseDetailProperties.CreateCopy();
         this.detailType = properties.detailType;
         this.UpdateCompositeProperties();
      }

      /// <summary>
      /// Any value that is not one of the three listed cases, including BottomChordIntermediate,
      /// maps to FloorBottomChordIntermediate.
      /// </summary>
      private TrussDetailType GetTrussDetailType()
      {
         switch (this.detailType)
         {
            case FloorInteriorDetailTypes.DuctChaseOpening:
               return TrussDetailType.FloorChase;
            case FloorInteriorDetailTypes.TopChordIntermediate:
               return TrussDetailType.FloorTopChordIntermediate;
            case FloorInteriorDetailTypes.TopChordStepIntermediate:
               return TrussDetailType.FloorTopChordStep;
            default:
               return TrussDetailType.FloorBottomChordIntermediate;
         }
      }

      /// <summary>
      /// Relies on UpdateCompositeProperties leaving at most one wrapper non-null. When the first
      /// three are null, the chase wrapper is returned even if it is null too.
      /// </summary>
      private IDisplayDetailTrussDetailProperty DisplayProperty()
      {
         if (displayBottomChordIntermediateDetailProperties != null)
         {
            return displayBottomChordIntermediateDetailProperties;
         }
         if (displayTopChordIntermediateDetailProperties != null)
         {
            return displayTopChordIntermediateDetailProperties;
         }
         if (displayTopChordStepIntermediateDetailProperties != null)
         {
            return displayTopChordStepIntermediateDetailProperties;
         }
         return displayChaseDetailProperties;
      }

      /// <summary>
      /// Returns a new record for the selected type whose Location is set to
      /// ContainedProperties.DistanceToBearingX; the stored record is not changed. It returns null
      /// only when DetailType holds a value outside the four enum members.
      /// </summary>
      public IDetailTrussDetailProperty DetailProperties()
      {
         switch (DetailType)
         {
            case DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.BottomChordIntermediate:
               return BottomChordIntermediateDetailProperties.New_Location(bottomChordIntermediateDetailProperties, ContainedProperties.DistanceToBearingX);
            case DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.DuctChaseOpening:
               return ChaseDetailProperties.New_Location(chaseDetailProperties, ContainedProperties.DistanceToBearingX);
            case DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.TopChordIntermediate:
               return TopChordIntermediateDetailProperties.New_Location(topChordIntermediateDetailProperties, ContainedProperties.DistanceToBearingX);
            case DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.TopChordStepIntermediate:
               return TopChordStepFloorDetailProperties.New_Location(topChordStepIntermediateDetailProperties, ContainedProperties.DistanceToBearingX);
         }
         return null;
      }

      /// <summary>
      /// Width starts as the support width and height as the current bearing Y; the type-specific
      /// branches below may override them. The location and height stay in internal units in
      /// ContainedProperties but are converted with DistanceToSuite for the returned detail.
      /// </summary>
      public ITrussDetail Detail()
      {
         float width = UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.SupportWidth);
         float detailLocation = ContainedProperties.DistanceToBearingX;
         float height = ContainedProperties.DistanceToBearingY;
         // A chase uses its own width only when its wrapper exists and Width has a value.
         // Otherwise it falls through to the final else, keeping the support width and a height of
         // zero.
         if ( detailType == FloorInteriorDetailTypes.DuctChaseOpening
            && displayChaseDetailProperties != null
            && displayChaseDetailProperties.ContainedProperties.Width.HasValue)
         {
            width = UnitsFactory.DefaultInstance.DistanceToSuite(displayChaseDetailProperties.ContainedProperties.Width.Value);
            height = 0;
         }
         else if (detailType == FloorInteriorDetailTypes.TopChordIntermediate
                  && displayTopChordIntermediateDetailProperties != null)
         {
            // For a top chord intermediate, height is the block height only when IncludeBlock is
            // set and Height has a value. With a block but no Height, the existing bearing Y is
            // kept; without a block, height is zero.
            if (displayTopChordIntermediateDetailProperties.ContainedProperties.IncludeBlock)
            {
               if (displayTopChordIntermediateDetailProperties.ContainedProperties.Height.HasValue)
               {
                  height = displayTopChordIntermediateDetailProperties.ContainedProperties.Height.Value;
               }
            }
            else
            {
               height = 0;
            }
            if (displayTopChordIntermediateDetailProperties.ContainedProperties.Width.HasValue)
            {
               width = UnitsFactory.DefaultInstance.DistanceToSuite(displayTopChordIntermediateDetailProperties.ContainedProperties.Width.Value);
            }
         }
         else
         {
            // Bottom chord and step details, and chases without a width, always sit at height
            // zero.
            height = 0;
         }

         // update the data model
         this.ContainedProperties.DistanceToBearingX = detailLocation;
         // Detail() has a side effect: the bearing Y stored in ContainedProperties becomes the
         // computed height, so a later call starts from that value.
         this.ContainedProperties.DistanceToBearingY = height;
         LormeNix.Geometry.Point2D supportLocation = new LormeNix.Geometry.Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(detailLocation), UnitsFactory.DefaultInstance.DistanceToSuite(height));

         IDisplayDetailTrussDetailProperty detailPropertyToPersist = DisplayProperty();
         // Only a top chord step needs its side, near-end flag and length worked out from where it
         // sits in the span before it is handed on.
         DisplayTopChordStepDetailProperties displayTopChordStepDetailProperties = detailPropertyToPersist as DisplayTopChordStepDetailProperties;
         if (displayTopChordStepDetailProperties != null)
         {
            TopChordStepFloorDetailProperties topChordStepDetailProperties = displayTopChordStepDetailProperties.ContainedProperties;
            bool isLeftDetail = TopChordStepFloorDetailProperties.DetermineLeftDetailFromDetailLocation(detailLocation, topChordStepDetailProperties.StepFloorLength, this._spanForMeasureFromDisplay);
            topChordStepDetailProperties = TopChordStepFloorDetailProperties.New_LeftDetail(topChordStepDetailProperties, isLeftDetail);
            // The near-end test uses the far end of the step. With span 240, location 30 and
            // length 24, a left step tests 30 - 24 = 6; a right step at 200 tests 200 + 24 = 224.
            bool nearEnd = TopChordStepFloorDetailProperties.DetermineIsNearTrussEndFromDetailLocation((isLeftDetail) ? detailLocation - topChordStepDetailProperties.StepFloorLength : detailLocation + topChordStepDetailProperties.StepFloorLength, this._spanForMeasureFromDisplay, isLeftDetail, ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.InternalUse));
            topChordStepDetailProperties = TopChordStepFloorDetailProperties.New_IsNearTrussEnd(topChordStepDetailProperties, nearEnd);
            if (nearEnd)
            {
               // A step near the truss end is stretched to reach that end. A left step at 30 gets
               // length 30; a right step at 200 with span 240 gets length 40.
               float stepFloorLength = (isLeftDetail) ? detailLocation : (this._spanForMeasureFromDisplay - detailLocation);
               topChordStepDetailProperties = TopChordStepFloorDetailProperties.New_StepFloorLength(topChordStepDetailProperties, stepFloorLength);
            }
            // The adjusted step record reaches only the returned detail. The stored record and
            // wrapper fields of this object are not updated from it here.
            detailPropertyToPersist = new DisplayTopChordStepDetailProperties(topChordStepDetailProperties, this._spanForMeasureFromDisplay, this._topChordDepth, this._topChordPly);
         }

         return new FloorDesignDetail(GetTrussDetailType(), width, supportLocation, detailPropertyToPersist);
      }

      /// <summary>
      /// Removes the previous wrapper from CompositeProperties, clears all four wrapper fields,
      /// then adds one new wrapper for the current DetailType. Because at most one wrapper existed,
      /// one Remove in the else-if chain is enough.
      /// </summary>
      private void UpdateCompositeProperties()
      {
         if (this.displayBottomChordIntermediateDetailProperties != null)
         {
            this.CompositeProperties.Remove(displayBottomChordIntermediateDetailProperties);
         }
         else if (this.displayTopChordIntermediateDetailProperties != null)
         {
            this.CompositeProperties.Remove(displayTopChordIntermediateDetailProperties);
         }
         else if (this.displayTopChordStepIntermediateDetailProperties != null)
         {
            this.CompositeProperties.Remove(displayTopChordStepIntermediateDetailProperties);
         }
         else if (this.displayChaseDetailProperties != null)
         {
            this.CompositeProperties.Remove(displayChaseDetailProperties);
         }
         // With category "Interior Condition" and sort hint 1, the detail wrapper is listed under
         // "Interior Condition Detail" with sort hint 2, just after its parent.
         string detailCategoryName = this.CategoryName + " Detail";

         this.displayBottomChordIntermediateDetailProperties = null;
         this.displayTopChordIntermediateDetailProperties = null;
         this.displayTopChordStepIntermediateDetailProperties = null;
         this.displayChaseDetailProperties = null;

         if (this.DetailType == DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.BottomChordIntermediate)
         {
            this.displayBottomChordIntermediateDetailProperties = new DisplayBottomChordIntermediateDetailProperties(this.bottomChordIntermediateDetailProperties, detailCategoryName, (ushort)(this.CategorySortHint + 1), this._spanForMeasureFromDisplay);
            this.displayBottomChordIntermediateDetailProperties.RecursivelySetFacilityAccessor(FacilityAccessor);
            this.CompositeProperties.Add(displayBottomChordIntermediateDetailProperties);
         }
         else if (this.DetailType == DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.TopChordStepIntermediate)
         {
            // Unlike the other three branches, the step wrapper gets the top chord depth and ply,
            // and RecursivelySetFacilityAccessor is not called on it.
            this.displayTopChordStepIntermediateDetailProperties = new DisplayTopChordStepDetailProperties(this.topChordStepIntermediateDetailProperties, detailCategoryName, (ushort)(this.CategorySortHint + 1), this._spanForMeasureFromDisplay, this._topChordDepth, this._topChordPly);
            this.CompositeProperties.Add(displayTopChordStepIntermediateDetailProperties);
         }
         else if (this.DetailType == DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.DuctChaseOpening)
         {
            this.displayChaseDetailProperties = new DisplayChaseDetailProperties(this.chaseDetailProperties, detailCategoryName, (ushort)(this.CategorySortHint + 1), this._spanForMeasureFromDisplay);
            this.displayChaseDetailProperties.RecursivelySetFacilityAccessor(FacilityAccessor);
            this.CompositeProperties.Add(displayChaseDetailProperties);
         }
         else if (this.DetailType == DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.TopChordIntermediate)
         {
            this.displayTopChordIntermediateDetailProperties = new DisplayTopChordIntermediateDetailProperties(this.topChordIntermediateDetailProperties, detailCategoryName, (ushort)(this.CategorySortHint + 1), this._spanForMeasureFromDisplay);
            this.displayTopChordIntermediateDetailProperties.RecursivelySetFacilityAccessor(FacilityAccessor);
            this.CompositeProperties.Add(displayTopChordIntermediateDetailProperties);
         }
         // Need to update here because condition could have been changed.
         this.UpdateTDEBearingPropertiesDisplay();
      }

      /// <summary>
      /// The order matters. Locations are collected and cleared first, then the top chord record is
      /// adjusted, and only then are the wrappers rebuilt, so the new wrapper wraps the updated
      /// records.
      /// </summary>
      public override void UpdateInteriorDetailProperties()
      {
         UpdateConditionLocations();
         UpdateTopChordDetailProperties(this.PosiTruss, ref this.topChordIntermediateDetailProperties);
         UpdateCompositeProperties();
      }

      /// <summary>
      /// Replaces the record passed by ref. When posiFloor is true, the additional top chord is
      /// turned off and disabled; otherwise it is turned on and left enabled.
      /// </summary>
      private static void UpdateTopChordDetailProperties(bool posiFloor, ref TopChordIntermediateDetailProperties tcIntermediateDetailProps)
      {
         if(posiFloor)
         {
            tcIntermediateDetailProps = TopChordIntermediateDetailProperties.New_AddAdditionalTopChord(tcIntermediateDetailProps, false);
            tcIntermediateDetailProps = TopChordIntermediateDetailProperties.New_DisableAdditionalTopChord(tcIntermediateDetailProps, true);
         }
         else
         {
            tcIntermediateDetailProps = TopChordIntermediateDetailProperties.New_AddAdditionalTopChord(tcIntermediateDetailProps, true);
            tcIntermediateDetailProps = TopChordIntermediateDetailProperties.New_DisableAdditionalTopChord(tcIntermediateDetailProps, false);
         }
      }

      /// <summary>
      /// Scans the records in the order bottom chord, top chord, step, chase, so the last non-null
      /// Location wins. For example, bottom 48 and chase 96 give 96. Every record's Location is
      /// cleared along the way.
      /// </summary>
      private void UpdateConditionLocations()
      {
         float? distanceToBearingX = default(float?);

         distanceToBearingX = bottomChordIntermediateDetailProperties.Location != null ? bottomChordIntermediateDetailProperties.Location : distanceToBearingX;
         this.bottomChordIntermediateDetailProperties = BottomChordIntermediateDetailProperties.New_Location(this.bottomChordIntermediateDetailProperties, null);

         distanceToBearingX = topChordIntermediateDetailProperties.Location != null ? topChordIntermediateDetailProperties.Location : distanceToBearingX;
         this.topChordIntermediateDetailProperties = TopChordIntermediateDetailProperties.New_Location(this.topChordIntermediateDetailProperties, null);

         distanceToBearingX = topChordStepIntermediateDetailProperties.Location != null ? topChordStepIntermediateDetailProperties.Location : distanceToBearingX;
         this.topChordStepIntermediateDetailProperties = TopChordStepFloorDetailProperties.New_Location(this.topChordStepIntermediateDetailProperties, null);

         distanceToBearingX = chaseDetailProperties.Location != null ? chaseDetailProperties.Location : distanceToBearingX;
         this.chaseDetailProperties = ChaseDetailProperties.New_Location(this.chaseDetailProperties, null);

         // With a bearing, the collected location moves into
         // ContainedProperties.DistanceToBearingX. If no record had a location, the existing
         // distance is kept.
         if (ContainedProperties.IncludeBearing && distanceToBearingX != null)
                 ContainedProperties.DistanceToBearingX = (float)distanceToBearingX;
         
         // Without a bearing, a non-zero bearing X goes back into the Location of the selected
         // record only. A zero distance counts as unset and leaves every Location null.
         if (!ContainedProperties.IncludeBearing && ContainedProperties.DistanceToBearingX != 0f)
         {
            switch (this.detailType)
            {
                    case FloorInteriorDetailTypes.BottomChordIntermediate:
                        this.bottomChordIntermediateDetailProperties = BottomChordIntermediateDetailProperties.New_Location(this.bottomChordIntermediateDetailProperties, ContainedProperties.DistanceToBearingX);
                        break;
                    case FloorInteriorDetailTypes.DuctChaseOpening:
                        this.chaseDetailProperties = ChaseDetailProperties.New_Location(this.chaseDetailProperties, ContainedProperties.DistanceToBearingX);
                        break;
                    case FloorInteriorDetailTypes.TopChordIntermediate:
                        this.topChordIntermediateDetailProperties = TopChordIntermediateDetailProperties.New_Location(this.topChordIntermediateDetailProperties, ContainedProperties.DistanceToBearingX);
                        break;
                    case FloorInteriorDetailTypes.TopChordStepIntermediate:
                        this.topChordStepIntermediateDetailProperties = TopChordStepFloorDetailProperties.New_Location(this.topChordStepIntermediateDetailProperties, ContainedProperties.DistanceToBearingX);
                        break;
                }
         }
      }

      /// <summary>
      /// The copy constructor does not pass on the facility accessor, so it is set afterwards on
      /// the copy and its nested properties.
      /// </summary>
      public override DisplayDescriptiveSupporterProperties Copy()
      {
         DisplayDescriptiveSupporterProperties result = new DisplayFloorInteriorConditionProperties(this);
         result.RecursivelySetFacilityAccessor(FacilityAccessor);
         return result;
      }

      /// <summary>
      /// This also changes the current object, whose bottom chord record gets defaultLocation. The
      /// new instance shares this object's supporter properties and record references, because that
      /// constructor does not copy them.
      /// </summary>
      public override DisplayInteriorConditionProperties CreateDisplayInteriorConditionProperties(string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay, float? defaultLocation)
      {
         this.bottomChordIntermediateDetailProperties = BottomChordIntermediateDetailProperties.New_Location(this.bottomChordIntermediateDetailProperties, defaultLocation);
         DisplayFloorInteriorConditionProperties result = new DisplayFloorInteriorConditionProperties(this.containedProperties, this.bottomChordIntermediateDetailProperties, this.topChordIntermediateDetailProperties, this.topChordStepIntermediateDetailProperties, this.chaseDetailProperties, categoryName, categorySortHint, spanForMeasureFromDisplay);
         result.RecursivelySetFacilityAccessor(FacilityAccessor);
         return result;
      }

      /// <summary>
      /// Pulls the edited record out of whichever wrapper is active into the matching field, then
      /// returns the supporter properties, not the detail record.
      /// </summary>
      [Browsable(false)]
      public override PropertiesBase GetBaseProperties()
       {
           if (displayBottomChordIntermediateDetailProperties != null)
           {
               bottomChordIntermediateDetailProperties = (BottomChordIntermediateDetailProperties)displayBottomChordIntermediateDetailProperties.GetBaseProperties();
           }
           else if (displayTopChordIntermediateDetailProperties != null)
           {
               topChordIntermediateDetailProperties = (TopChordIntermediateDetailProperties)displayTopChordIntermediateDetailProperties.GetBaseProperties();
           }
           else if (displayTopChordStepIntermediateDetailProperties != null)
           {
               topChordStepIntermediateDetailProperties = (TopChordStepFloorDetailProperties)displayTopChordStepIntermediateDetailProperties.GetBaseProperties();
           }
           else if (displayChaseDetailProperties != null)
           {
               chaseDetailProperties = (ChaseDetailProperties)displayChaseDetailProperties.GetBaseProperties();
           }
           return containedProperties;
       }

      /// <summary>
      /// RefreshProperties.All makes the grid requery every property after a change, since the
      /// detail wrapper in CompositeProperties is replaced. The picker is read-only while
      /// VerticalOnly is true.
      /// </summary>
      [RefreshProperties(RefreshProperties.All)]
      [LocDisplayName(Strings.ID.INTERIORDETAILTYPE)] //Interior Detail Type
      [SortHint(0)]
      [LocDescription(Strings.ID.INTERIORDETAILTYPEDESC)] //The type of interior detail represented, top chord, bottom chord, chase
      [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
      [DynamicReadOnly("VerticalOnly")]
      public EnumPicker DisplayDetailType
      {
         get
         {
            Enum[] profileTypes = new Enum[] {   FloorInteriorDetailTypes.BottomChordIntermediate, 
                                                  FloorInteriorDetailTypes.DuctChaseOpening, 
                                                  FloorInteriorDetailTypes.TopChordIntermediate,
                                                  FloorInteriorDetailTypes.TopChordStepIntermediate };

            // With profile changes disallowed, only bottom chord and duct chase are offered.
            Enum[] enableProfileTypes = new Enum[] {  FloorInteriorDetailTypes.BottomChordIntermediate, 
                                                  FloorInteriorDetailTypes.DuctChaseOpening};
            return new EnumPicker(this.detailType, this.AllowProfileChangeOptions ? profileTypes : enableProfileTypes);
         }
         set
         {
            // The chosen value is stored even when profile changes are not allowed. In that case
            // IncludeBearing keeps its current value.
            this.detailType = (DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes)value.CurrentData;
            if (allowProfileChangeOptions)
            {
               if (this.detailType == FloorInteriorDetailTypes.DuctChaseOpening)
               {
                  this.ContainedProperties.IncludeBearing = false;
               }
               else
               {
                  this.ContainedProperties.IncludeBearing = true;
               }
            }

            // Rebuilds locations, top chord flags and the display wrapper for the newly selected
            // type.
            this.UpdateInteriorDetailProperties();
         }
      }

      /// <summary>
      /// The factory sets this flag; it is read through the DynamicReadOnly attribute on
      /// DisplayDetailType, by property name.
      /// </summary>
      private bool verticalOnly;
      [Browsable(false)]
      public bool VerticalOnly
      {
         get { return this.verticalOnly; }
         set { this.verticalOnly = value; }
      }
   }
}
