using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
   using System;
   using System.Collections.Generic;
   using System.Linq;

   using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
   using LormeNix.ProductionShared.DriverControlInterfaces.Common.ItemData;

   /// <summary>
   /// Opening record inside a wall. Its hole list is cloned item by item, and the list of
   /// dependent ids is copied into a new list.
   /// </summary>
   [System.Serializable()]
   public class OutputWallOpeningRecord : OutputAssemblyRecord, IOutputWallOpeningRecord
   {
      /// <summary>
      /// Initializes the default instance of the <see cref="OutputWallOpeningRecord" />
      /// class.
      /// </summary>
      public OutputWallOpeningRecord()
      {

      }

      /// <summary>
      /// Initializes the instance of the <see cref="OutputWallOpeningRecord" />
      /// class as duplicate copy of another instance.
      /// </summary>
      /// <param name="openingRecord">The other <see cref="OutputWallOpeningRecord" />
      /// instance.</param>
      public OutputWallOpeningRecord(OutputWallOpeningRecord openingRecord)
         : base(openingRecord)
      {
         SillHeight                = openingRecord.SillHeight;
         DropOff                   = openingRecord.DropOff;
         DoorWidthInLaundryCombo   = openingRecord.DoorWidthInLaundryCombo;
         LintelDetail              = openingRecord.LintelDetail;
         OpeningId                 = openingRecord.OpeningId;
         // The ids are copied into a new List, so the clone and the source do not share it.
         // A null list stays null.
         DependentOpeningIds       = openingRecord.DependentOpeningIds?.ToList();
         // Each hole is cloned through IOutputAssemblyFeature and then cast back to
         // OutputOpeningHole. This throws InvalidCastException if any list item is some other
         // IOutputOpeningHole type. A null list stays null.
         OpeningHoleList           = openingRecord.OpeningHoleList?.Select(o => (OutputOpeningHole)((IOutputAssemblyFeature)o).Clone()).ToList();
      }

      /// <summary>
      /// Gets or sets the sill height,
      /// </summary>
      /// <value>The sill height.</value>
      public double SillHeight { get; set; }

      /// <summary>
      /// Gets or sets the drop off.
      /// </summary>
      /// <value>The drop off.</value>
      public double DropOff { get; set; }

      /// <summary>
      /// Gets or sets the width between the two doors at a laundry combo.
      /// </summary>
      /// <value>The width between the two doors at a laundry combo.</value>
      public double DoorWidthInLaundryCombo { get; set; }

      /// <summary>
      /// Gets or sets the lintel detail.
      /// </summary>
      /// <value>The lintel detail.</value>
      public string LintelDetail { get; set; }

      /// <summary>
      /// Gets or sets the built opening id.
      /// </summary>
      /// <value>The built opening id.</value>
      public Guid OpeningId { get; set; }

      /// <summary>
      /// Gets or sets the dependent opening id.
      /// </summary>
      /// <value>The dependent opening id.</value>
      public List<Guid> DependentOpeningIds { get; set; }

      /// <summary>
      /// Filled with a List by the copy constructor, but any IEnumerable can be assigned here.
      /// </summary>
      public IEnumerable<IOutputOpeningHole> OpeningHoleList { get; set; }

      #region Implementation of IClonable<out IOutputAssemblyRecord>

      /// <summary>
      /// Create a duplicate copy of <see cref="OutputWallOpeningRecord" />.
      /// </summary>
      /// <returns>Return a duplicate copy of <see cref="OutputWallOpeningRecord" />.</returns>
      public override IOutputAssemblyRecord Clone()
      {
         // The base panel data is copied first, through the base constructor chain.
         return new OutputWallOpeningRecord(this);
      }

      #endregion

   }
}
