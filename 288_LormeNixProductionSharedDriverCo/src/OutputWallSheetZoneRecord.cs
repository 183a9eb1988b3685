namespace LormeNix.ProductionShared.DriverControlImplementations
{
   using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

   /// <summary>
   /// Sheathing zone record that holds fastener spacing, hold-backs and cut settings. Every field
   /// is a value type or a string, so the copy constructor produces a fully independent clone.
   /// </summary>
   [System.Serializable()]
   public class OutputWallSheetZoneRecord : OutputAssemblyRecord, IOutputWallSheetZoneRecord
   {
      /// <summary>
      /// Initializes the default instance of the <see cref="OutputWallSheetZoneRecord"/>
      /// class.
      /// </summary>
      public OutputWallSheetZoneRecord()
      {

      }

      /// <summary>
      /// Initializes the instance of the <see cref="OutputWallSheetZoneRecord"/>
      /// class as duplicate copy of another instance.
      /// </summary>
      /// <param name="sheetZoneRecord">The other <see cref="OutputWallSheetZoneRecord"/>
      /// instance.</param>
      public OutputWallSheetZoneRecord(OutputWallSheetZoneRecord sheetZoneRecord)
         : base(sheetZoneRecord)
      {
         // The inherited assembly data has already been copied by the base constructor. Any field
         // added to this class has to be added here too, or clones will reset it to its default.
         FieldFastenerSpacing                    = sheetZoneRecord.FieldFastenerSpacing;
         EdgeFastenerSpacing                     = sheetZoneRecord.EdgeFastenerSpacing;
         FastenerEndGap                          = sheetZoneRecord.FastenerEndGap;
         FastenerName                            = sheetZoneRecord.FastenerName;
         // This flag is copied on its own. It is not derived from FastenerId or FastenerName, so
         // all three can disagree in a record.
         FastenerPrimaryIsNone                   = sheetZoneRecord.FastenerPrimaryIsNone;
         FastenerId                              = sheetZoneRecord.FastenerId;
         FastenerType                            = sheetZoneRecord.FastenerType;
         SheetZoneThickness                      = sheetZoneRecord.SheetZoneThickness;
         // Here SheetOpenings is an int, while OutputWallPanelRecord uses a string field with the
         // same name. The two are never converted into each other in these records.
         SheetOpenings                           = sheetZoneRecord.SheetOpenings;
         // The hold-backs here are float, while the panel record's are double. Copying one into
         // the other needs an explicit conversion and may lose precision.
         LeftEdgeHoldBack                        = sheetZoneRecord.LeftEdgeHoldBack;
         RightEdgeHoldBack                       = sheetZoneRecord.RightEdgeHoldBack;
         TopEdgeHoldBack                         = sheetZoneRecord.TopEdgeHoldBack;
         BottomEdgeHoldBack                      = sheetZoneRecord.BottomEdgeHoldBack;
         // CourtesyCut is an int, and its size fields are copied without any check against it, so
         // a record can carry cut sizes alongside any cut value.
         CourtesyCut                             = sheetZoneRecord.CourtesyCut;
         CourtesyCutDiameter                     = sheetZoneRecord.CourtesyCutDiameter;
         CourtesyCutLengthSize                   = sheetZoneRecord.CourtesyCutLengthSize;
         CourtesyCutOffset                       = sheetZoneRecord.CourtesyCutOffset;
         CourtesyCutWidthSize                    = sheetZoneRecord.CourtesyCutWidthSize;
         SafetyCutBottomHeight                   = sheetZoneRecord.SafetyCutBottomHeight;
      }

      /// <summary>
      /// Gets or sets the field fastener spacing.
      /// </summary>
      /// <value>The field fastener spacing.</value>
      public float FieldFastenerSpacing { get; set; }

      /// <summary>
      /// Gets or sets the edge fastener spacing.
      /// </summary>
      /// <value>The edge fastener spacing.</value>
      public float EdgeFastenerSpacing { get; set; }

      /// <summary>
      /// Gets or sets the fastener end gap.
      /// </summary>
      /// <value>The fastener end gap.</value>
      public float FastenerEndGap { get; set; }

      /// <summary>
      /// Gets or sets the fastener name.
      /// </summary>
      /// <value>The fastener name.</value>
      public string FastenerName { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether [fastener primary is none].
      /// </summary>
      /// <value><c>true</c> if [fastener primary is none]; otherwise, <c>false</c>.</value>
      public bool FastenerPrimaryIsNone { get; set; }

      /// <summary>
      /// Gets or sets the fastener identifier.
      /// </summary>
      /// <value>The fastener identifier.</value>
      public string FastenerId { get; set; }

      /// <summary>
      /// Gets or sets the type of the fastener.
      /// </summary>
      /// <value>The type of the fastener.</value>
      public short FastenerType { get; set; }

      /// <summary>
      /// Gets or sets the sheet zone thickness.
      /// </summary>
      /// <value>The sheet zone thickness.</value>
      public float SheetZoneThickness { get; set; }

      /// <summary>
      /// Gets or sets the sheet openings.
      /// </summary>
      /// <value>The sheet openings.</value>
      public int SheetOpenings { get; set; }

      /// <summary>
      /// Gets or sets the left edge hold back.
      /// </summary>
      /// <value>The left edge hold back.</value>
      public float LeftEdgeHoldBack { get; set; }

      /// <summary>
      /// Gets or sets the right edge hold back.
      /// </summary>
      /// <value>The right edge hold back.</value>
      public float RightEdgeHoldBack { get; set; }

      /// <summary>
      /// Gets or sets the top edge hold back.
      /// </summary>
      /// <value>The top edge hold back.</value>
      public float TopEdgeHoldBack { get; set; }

      /// <summary>
      /// Gets or sets the bottom edge hold back.
      /// </summary>
      /// <value>The bottom edge hold back.</value>
      public float BottomEdgeHoldBack { get; set; }

      /// <summary>
      /// Gets or sets the courtesy cut.
      /// </summary>
      /// <value>The courtesy cut.</value>
      public int CourtesyCut { get; set; }

      /// <summary>
      /// Gets or sets the courtesy cut offset.
      /// </summary>
      /// <value>The courtesy cut offset.</value>
      public float CourtesyCutOffset { get; set; }

      /// <summary>
      /// Gets or sets the courtesy cut diameter.
      /// </summary>
      /// <value>The courtesy cut diameter.</value>
      public float CourtesyCutDiameter { get; set; }

      /// <summary>
      /// Gets or sets the length of the courtesy cut.
      /// </summary>
      /// <value>The length of the courtesy cut.</value>
      public float CourtesyCutLengthSize { get; set; }

      /// <summary>
      /// Gets or sets the width of the courtesy cut.
      /// </summary>
      /// <value>The width of the courtesy cut.</value>
      public float CourtesyCutWidthSize { get; set; }

      /// <summary>
      /// Gets or sets the height of the safety cut bottom.
      /// </summary>
      /// <value>The height of the safety cut bottom.</value>
      public float SafetyCutBottomHeight { get; set; }

      #region Implementation of IClonable<out IOutputAssemblyRecord>

      /// <summary>
      /// Create a duplicate copy of <see cref="OutputWallSheetZoneRecord"/>.
      /// </summary>
      /// <returns>Return a duplicate copy of <see cref="OutputWallSheetZoneRecord"/>.</returns>
      public override IOutputAssemblyRecord Clone()
      {
         // Overrides the base virtual Clone, so a call through a base-typed reference still
         // produces a complete sheet zone copy.
         return new OutputWallSheetZoneRecord(this);
      }

      #endregion
   }
}
