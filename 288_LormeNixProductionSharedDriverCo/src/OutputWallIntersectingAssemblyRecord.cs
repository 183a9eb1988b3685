namespace LormeNix.ProductionShared.DriverControlImplementations
{
   using System.Collections.Generic;
   using System.Linq;

   using LormeNix.ProductionShared.DriverControlInterfaces.Common;
   using LormeNix.ProductionShared.DriverControlInterfaces.Common.ItemData;
   

   /// <summary>
   /// Serializable record for a member that intersects a wall. The copy constructor gives each copy
   /// its own point lists, so editing a clone's points leaves the source record unchanged.
   /// </summary>
   [System.Serializable()]
   public class OutputWallIntersectingAssemblyRecord : IOutputWallIntersectingAssemblyRecord
   {
      /// <summary>
      /// Initializes the default instance of the <see cref="OutputWallIntersectingAssemblyRecord"/>
      /// class.
      /// </summary>
      public OutputWallIntersectingAssemblyRecord()
      {

      }

      /// <summary>
      /// Initializes the instance of the <see cref="OutputWallIntersectingAssemblyRecord"/>
      /// class as duplicate copy of another instance.
      /// </summary>
      /// <param name="intersectingAssemblyRecord">The other <see cref="OutputWallIntersectingAssemblyRecord"/>
      /// instance.</param>
      public OutputWallIntersectingAssemblyRecord(OutputWallIntersectingAssemblyRecord intersectingAssemblyRecord)
      {
         IntersectingLabel = intersectingAssemblyRecord.IntersectingLabel;
         IntersectingType = intersectingAssemblyRecord.IntersectingType;
         MemberInternalName = intersectingAssemblyRecord.MemberInternalName;
         BracketId = intersectingAssemblyRecord.BracketId;
         // A null list stays null rather than becoming empty. Each point is rebuilt through its
         // copy constructor, and the result is a List even though the property is typed as
         // IEnumerable.
         ElevationLocationList = intersectingAssemblyRecord.ElevationLocationList?.Select(p => new Point3(p))
                                                           .ToList();
         // Id and MatchingId are copied as they are, so a clone carries the same identity as its
         // source.
         Id                = intersectingAssemblyRecord.Id;
         MatchingId        = intersectingAssemblyRecord.MatchingId;
         IsExterior        = intersectingAssemblyRecord.IsExterior;
         // Each Point2 is copied the same way as the elevation points, and a null list is kept as
         // null.
         PrimarySidePoints = intersectingAssemblyRecord.PrimarySidePoints?.Select(p => new Point2(p))
                                                       .ToList();
      }

      /// <summary>
      /// Gets or sets the type of the IntersectingRecord
      /// </summary>
      public string IntersectingType { get; set; }

      /// <summary>
      /// Gets or sets the intersecting Label
      /// </summary>
      public string IntersectingLabel { get; set; }

      /// <summary>
      /// Gets or sets the intersecting Member InternalName
      /// </summary>
      public string MemberInternalName { get; set; }

      /// <summary>
      /// Gets or sets the bracket id.
      /// </summary>
      /// <value>The bracket id.</value>
      public int BracketId { get; set; }

      /// <summary>
      /// Gets or sets the Elevation Location list
      /// </summary>
      public IEnumerable<Point3> ElevationLocationList { get; set; }

      /// <summary>
      /// Gets or sets the id.
      /// </summary>
      /// <value>The id.</value>
      public long Id { get; set; }

      /// <summary>
      /// Copied as it stands by the copy constructor.
      /// </summary>
      public int MatchingId { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this assembly record is an exterior record.
      /// </summary>
      /// <value>A value indicating whether this assembly record is an exterior record.</value>
      public bool IsExterior { get; set; }

      /// <summary>
      /// Gets or sets the Elevation Location list for the primary side of the intersecting record.
      /// </summary>
      public List<Point2> PrimarySidePoints { get; set; }
      #region Implementation of IClonable<out IOutputAssemblyFeature>

      /// <summary>
      /// Gives back a new independent copy typed as IOutputAssemblyFeature. Callers need to cast it
      /// to reach the record's own members.
      /// </summary>
      public IOutputAssemblyFeature Clone()
      {
         return new OutputWallIntersectingAssemblyRecord(this);
      }

      #endregion
   }
}
