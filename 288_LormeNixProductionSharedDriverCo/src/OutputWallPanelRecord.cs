namespace LormeNix.ProductionShared.DriverControlImplementations
{
   using System;

   using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

   /// <summary>
   /// Wall panel record. Every field is a value type, a nullable Guid or a string, so the
   /// member-by-member copy fully separates the clone from its source.
   /// </summary>
   [Serializable]
   public class OutputWallPanelRecord : OutputAssemblyRecord, IOutputWallPanelRecord
   {
      /// <summary>
      /// Initializes the default instance of the <see cref="OutputWallPanelRecord"/>
      /// class.
      /// </summary>
      public OutputWallPanelRecord()
      {
         
      }

      /// <summary>
      /// Initializes the instance of the <see cref="OutputWallPanelRecord"/>
      /// class as duplicate copy of another instance.
      /// </summary>
      /// <param name="panelRecord">The other <see cref="OutputWallPanelRecord"/>
      /// instance.</param>
      public OutputWallPanelRecord(OutputWallPanelRecord panelRecord)
         : base(panelRecord)
      {
         // The base OutputAssemblyRecord constructor runs before this body and copies the shared
         // assembly data. Any field added to this class has to be added to this list as well, or
         // clones will quietly reset it to its default.
         StudSpacing                   = panelRecord.StudSpacing;
         FirstStudLocation             = panelRecord.FirstStudLocation;
         StudHeight                    = panelRecord.StudHeight;
         IsLoadBearingWall             = panelRecord.IsLoadBearingWall;
         LeftEdgeHoldBack              = panelRecord.LeftEdgeHoldBack;
         RightEdgeHoldBack             = panelRecord.RightEdgeHoldBack;
         TopEdgeHoldBack               = panelRecord.TopEdgeHoldBack;
         BottomEdgeHoldBack            = panelRecord.BottomEdgeHoldBack;
         StudLayoutDirection           = panelRecord.StudLayoutDirection;
         // Here SheetOpenings is a string, while the sheet zone record stores an int under the
         // same name. Converting between the two is left to whoever maps one onto the other.
         SheetOpenings                 = panelRecord.SheetOpenings;
         IsRaked                       = panelRecord.IsRaked;
         HeaderLocation                = panelRecord.HeaderLocation;
         // A null PanelId is kept as null. The clone gets the same id as its source, not a new
         // one.
         PanelId                       = panelRecord.PanelId;
         IsExterior                    = panelRecord.IsExterior;
         WallType                      = panelRecord.WallType;
         SquareLeftLength              = panelRecord.SquareLeftLength;
         SquareRightLength             = panelRecord.SquareRightLength;
         // The square cut lengths and the stackable height are float, while the stud and hold-back
         // values are double. Values moved between the two types can lose precision.
         StackableManufacturedHeight   = panelRecord.StackableManufacturedHeight;
         Group                         = panelRecord.Group;
      }

      /// <summary>
      /// Gets or sets the stud spacing.
      /// </summary>
      /// <value>The stud spacing.</value>
      public double StudSpacing { get; set; }

      /// <summary>
      /// Gets or sets the first stud location.
      /// </summary>
      /// <value>The first stud location.</value>
      public double FirstStudLocation { get; set; }

      /// <summary>
      /// Gets or sets the stud height.
      /// </summary>
      /// <value>The stud height.</value>
      public double StudHeight { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this wall is a load bearing wall.
      /// </summary>
      /// <value>A value indicating whether this wall is a load bearing wall.</value>
      public bool IsLoadBearingWall { get; set; }

      /// <summary>
      /// Gets or sets the left edge hold back.
      /// </summary>
      /// <value>The left edge hold back.</value>
      public double LeftEdgeHoldBack { get; set; }

      /// <summary>
      /// Gets or sets the right edge hold back.
      /// </summary>
      /// <value>The right edge hold back.</value>
      public double RightEdgeHoldBack { get; set; }

      /// <summary>
      /// Gets or sets the top edge hold back.
      /// </summary>
      /// <value>The top edge hold back.</value>
      public double TopEdgeHoldBack { get; set; }

      /// <summary>
      /// Gets or sets the bottom edge hold back.
      /// </summary>
      /// <value>The bottom edge hold back.</value>
      public double BottomEdgeHoldBack { get; set; }

      /// <summary>
      /// Gets or sets the stud layout direction.
      /// </summary>
      /// <value>The stud layout direction.</value>
      public string StudLayoutDirection { get; set; }

      /// <summary>
      /// Gets or sets the sheet openings flags settings.
      /// </summary>
      /// <value>The sheet openings flags settings.</value>
      public string SheetOpenings { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this wall panel is raked.
      /// </summary>
      /// <value>A value indicating whether this wall panel is raked.</value>
      public bool IsRaked { get; set; }

      /// <summary>
      /// Gets or sets the header location.
      /// </summary>
      /// <value>The header location.</value>
      public byte HeaderLocation { get; set; }

      /// <summary>
      /// Gets or sets the panel id.
      /// </summary>
      /// <value>The panel id.</value>
      public Guid? PanelId { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this wall is the exterior wall.
      /// </summary>
      /// <value>A value indicating whether this wall is the exterior wall.</value>
      public bool IsExterior { get; set; }

      /// <summary>
      ///  Gets or sets the manufacturing type of the wall.
      /// </summary>
      public string WallType { get; set; }

      /// <summary>
      /// Gets or sets the length of the Square Cut at the Bottom Left side of the panel.
      /// </summary>
      public float SquareLeftLength { get; set; }

      /// <summary>
      /// Gets or sets the length of the Square Cut at the Bottom Right side of the panel.
      /// </summary>
      public float SquareRightLength { get; set; }

      /// <summary>
      /// Gets or sets the Stackable Manufactured Height of the panel.
      /// </summary>
      public float StackableManufacturedHeight { get; set; }

      /// <summary>
      /// Gets or sets the Panel Group hierarchy separated by /, including the sub-Group.
      /// </summary>
      public string Group { get; set; }
      #region Implementation of IClonable<out IOutputAssemblyRecord>

      /// <summary>
      /// Create a duplicate copy of <see cref="OutputWallPanelRecord"/>.
      /// </summary>
      /// <returns>Return a duplicate copy of <see cref="OutputWallPanelRecord"/>.</returns>
      public override IOutputAssemblyRecord Clone()
      {
         // Virtual. The bundle subclasses hide this method instead of overriding it, so a call
         // through this type always builds an OutputWallPanelRecord.
         return new OutputWallPanelRecord(this);
      }

      #endregion
   }
}
