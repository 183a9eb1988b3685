namespace LormeNix.ProductionShared.DriverControlImplementations
{
   using System;
   using System.Collections.Generic;
   using System.Linq;

   using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
   using LormeNix.ProductionShared.DriverControlInterfaces.Common;

   /// <summary>
   /// Bundle placement data layered on top of a wall panel record. The base OutputWallPanelRecord
   /// constructor copies the panel fields before the bundle fields are copied here.
   /// </summary>
   [Serializable]
   public class WallBundleData : OutputWallPanelRecord, IOutputWallPanelBundleDataRecord
   {
      /// <summary>
      /// Initializes the default instance of the <see cref="WallBundleData"/>
      /// class.
      /// </summary>
      public WallBundleData()
      {

      }

      /// <summary>
      /// Initializes the instance of the <see cref="WallBundleData"/>
      /// class as duplicate copy of another instance.
      /// </summary>
      /// <param name="bundleRecord">The other <see cref="WallBundleData"/>
      /// instance.</param>
      public WallBundleData(WallBundleData bundleRecord)
         : base(bundleRecord)
      {
         // Id is declared on this class and copied as it is. OutputWallPanelBundleRecord has no
         // such field.
         Id                    = bundleRecord.Id;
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
         // The elevation points are rebuilt one by one into a new List, and a null list is kept as
         // null. Every other field is a value type, a string or a nullable Guid, so assigning it
         // copies it.
         BundleElevationPoints = bundleRecord.BundleElevationPoints?.Select(p => new Point2(p))
                                             .ToList();
      }

      /// <summary>
      /// Gets or sets the id.
      /// </summary>
      /// <value>The id.</value>
      public long Id { get; set; }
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
      /// Overrides the base virtual Clone, so a call made through an OutputWallPanelRecord or
      /// OutputAssemblyRecord reference also reaches this method and produces a WallBundleData
      /// that keeps the bundle fields.
      /// </summary>
      public override IOutputAssemblyRecord Clone()
      {
         return new WallBundleData(this);
      }
   }
}
