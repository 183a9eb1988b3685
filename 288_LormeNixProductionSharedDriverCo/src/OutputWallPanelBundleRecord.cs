namespace LormeNix.ProductionShared.DriverControlImplementations
{
   using System;
   using System.Collections.Generic;
   using System.Linq;

   using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
   using LormeNix.ProductionShared.DriverControlInterfaces.Common;

   /// <summary>
   /// Panel record that carries bundle placement. It has the same bundle fields as WallBundleData
   /// except that it has no Id.
   /// </summary>
   [Serializable]
   public class OutputWallPanelBundleRecord : OutputWallPanelRecord, IOutputWallPanelBundleDataRecord
   {
      /// <summary>
      /// Initializes the default instance of the <see cref="OutputWallPanelBundleRecord"/>
      /// class.
      /// </summary>
      public OutputWallPanelBundleRecord()
      {
         
      }

      /// <summary>
      /// Builds a bundle record from a plain panel by copying only the panel fields. Every bundle
      /// field stays at its default: 0, null or false, and the point list is null.
      /// </summary>
      public OutputWallPanelBundleRecord(OutputWallPanelRecord panelRecord) 
         : base(panelRecord)
      {
         
      }

      /// <summary>
      /// Initializes the instance of the <see cref="OutputWallPanelBundleRecord"/>
      /// class as duplicate copy of another instance.
      /// </summary>
      /// <param name="bundleRecord">The other <see cref="OutputWallPanelBundleRecord"/>
      /// instance.</param>
      public OutputWallPanelBundleRecord(OutputWallPanelBundleRecord bundleRecord)
         : base(bundleRecord)
      {
         // The base copy constructor has already copied the panel fields, so this sets only the
         // bundle fields.
         BundleName            = bundleRecord.BundleName;
         BundleNumber          = bundleRecord.BundleNumber;
         BundleId              = bundleRecord.BundleId;
         BundleRow             = bundleRecord.BundleRow;
         BundlePosition        = bundleRecord.BundlePosition;
         BuildingLevel         = bundleRecord.BuildingLevel;
         BundleLocation        = bundleRecord.BundleLocation;
         BundleOrientation     = bundleRecord.BundleOrientation;
         BundleDepth           = bundleRecord.BundleDepth;
         ItemLabelLeft         = bundleRecord.ItemLabelLeft;
         ItemLabelRight        = bundleRecord.ItemLabelRight;
         BundleRotationAngle   = bundleRecord.BundleRotationAngle;
         IsRowGap              = bundleRecord.IsRowGap;
         // The points are copied one by one into a new List so the clone owns them, and a null
         // list stays null.
         BundleElevationPoints = bundleRecord.BundleElevationPoints?.Select(p => new Point2(p))
                                             .ToList();
      }

      /// <summary>
      /// Gets or sets the bundle name.
      /// </summary>
      /// <value>The bundle name.</value>
      public string BundleName { get; set; }

      /// <summary>
      /// Gets or sets the bundle number.
      /// </summary>
      /// <value>The bundle number.</value>
      public int BundleNumber { get; set; }

      /// <summary>
      /// Gets or sets the bundle id.
      /// </summary>
      /// <value>The bundle id.</value>
      public Guid? BundleId { get; set; }

      /// <summary>
      /// Gets or sets the bundle row.
      /// </summary>
      /// <value>The bundle row.</value>
      public int BundleRow { get; set; }

      /// <summary>
      /// Gets or sets the bundle position.
      /// </summary>
      /// <value>The bundle position.</value>
      public int BundlePosition { get; set; }

      /// <summary>
      /// Gets or sets the building level.
      /// </summary>
      /// <value>The building level.</value>
      public string BuildingLevel { get; set; }

      /// <summary>
      /// Gets or sets the bundle location.
      /// </summary>
      /// <value>The bundle location.</value>
      public double BundleLocation { get; set; }

      /// <summary>
      /// Gets or sets the bundle orientation.
      /// </summary>
      /// <value>The bundle orientation.</value>
      public string BundleOrientation { get; set; }

      /// <summary>
      /// Gets or sets the bundle depth.
      /// </summary>
      /// <value>The bundle depth.</value>
      public double BundleDepth { get; set; }

      /// <summary>
      /// Gets or sets the left item label.
      /// </summary>
      /// <value>The left item label.</value>
      public string ItemLabelLeft { get; set; }

      /// <summary>
      /// Gets or sets the right item label.
      /// </summary> 
      /// <value>The right item label.</value>
      public string ItemLabelRight { get; set; }

      /// <summary>
      /// Gets or sets the bundle rotation angle.
      /// </summary>
      /// <value>The bundle rotation angle.</value>
      public double BundleRotationAngle { get; set; }

      /// <summary>
      /// Gets or sets a value indicating the panel is the start of a row gap.
      /// (and hence is not a part of a bundle)
      /// </summary>
      public bool IsRowGap { get; set; }

      /// <summary>
      /// Gets or sets the elevation points.
      /// </summary>
      /// <value>The elevation points.</value>
      public IEnumerable<Point2> BundleElevationPoints { get; set; }

      /// <summary>
      /// This overrides the base Clone, so a call through a base-typed reference also returns a
      /// full copy that keeps the bundle data.
      /// </summary>
      public override IOutputAssemblyRecord Clone()
      {
         return new OutputWallPanelBundleRecord(this);
      }
   }
}
