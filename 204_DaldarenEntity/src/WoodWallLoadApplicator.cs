/*
 * Spreads loads over the framing members of a wood wall and returns pairs of a new load and the
 * member that carries it. The wall area is cut into load cells: one MemberLoadCell per member that
 * still has tributary area, and LoadCells framed around each region that no member covers. Cell
 * coordinates are shifted so the wall bottom is at zero, and mirrored when the wall starts at its
 * right end. GetCells caches the cells per member set, and the three IWallLoadApplicator entry
 * points (transfer, out-of-plane zone and material loads) all draw on it. Member cells receive
 * loads directly, while LoadCells pass them through ApplyPolyLoadToCell and AddLoadsToEachSegment
 * to members along their edges or at their support points, and transfer loads that cannot be
 * placed are kept as unapplied.
 */
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.Loading;
using LormeNix.ModeledWall;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LoadCaseComponent = LormeNix.Loading.LoadCaseComponent;
using LoadOrigin = LormeNix.Loading.LoadOrigin;

namespace Daldaren.Entity
{
   /// <summary>
   /// Holds the wall, the per-member-set cell cache, the cell lists last used for out-of-plane and
   /// material loads (read only by the debug drawing) and the list of unapplied transfer loads. A
   /// static cache of load source entities is shared by every instance.
   /// </summary>
   [Serializable]
   public class WoodWallLoadApplicator : IWallLoadApplicator, LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento
   {
      /// <summary>
      /// Presents one wood wall member as a connection analog along an edge of a framing boundary
      /// cell, so the cell can trace that edge back to the member. It always reports that it can
      /// support load, gives the member's width for both bearing and structural width, and
      /// GetSupportByType hands back the member itself.
      /// </summary>
      public class WallMemberConnectionAnalog : ConnectionAnalog
      {
         /// <summary>
         /// Taken from the member's Width once, in the constructor; a later change to the member's
         /// width is not seen here.
         /// </summary>
         private float width;
         private IWoodWallMember member;

         #region Constructors

         /// <summary>
         /// The analog takes the member's EntityName as its name and the FramingMember line type.
         /// Start and end are only the part of the member's side that lies on the cell boundary,
         /// not the whole side.
         /// </summary>
         public WallMemberConnectionAnalog(IWoodWallMember wwm, FPoint start, FPoint end)
            : base(wwm.EntityName, start, end, LineTypeCA.FramingMember, 1)
         {
            this.member = wwm;
            this.width = wwm.Width;
         }

         #endregion 

         #region CA overrides

         public override bool CanSupportLoad
         {
            get
            {
               return true;
            }
         }

         public override float WidthOfBearing
         {
            get
            {
               return this.width;
            }
         }

         public override float WidthOfStructural
         {
            get
            {
               return this.width;
            }
         }

         #endregion

         public IWoodWallMember Member
         {
            get
            {
               return this.member;
            }
         }

         /// <summary>
         /// Uses an as-cast, so a type the member does not implement yields null;
         /// GetSegmentAssociatedMembers asks for IWallMember this way.
         /// </summary>
         public override TSupport GetSupportByType<TSupport>()
         {
            return this.Member as TSupport;
         }
      }

      /// <summary>
      /// A point load at one location, built when a load ends on a member or is split among support
      /// points. Every IModeledLoad member is implemented explicitly, so its values are read only
      /// through the interface, and the Xml attributes on the getters shape its XML form.
      /// </summary>
      [Serializable]
      [XmlRepresentable]
      internal class ConcentratedWallLoad : IModeledLoad
      {
         private float load;
         private LormeNix.Geometry.Point2D location;
         private LoadOrigin origin;
         private string source;
         private Guid id;
         private LoadCaseComponent loadType;
         private LoadApplicationDirection direction;
         private string userLoadName;
         private Guid userLoadID;
         private string userLoadNote;

         /// <summary>
         /// sourceID is stored as the id that LoadSourceID returns; no value can change after
         /// construction.
         /// </summary>
         internal ConcentratedWallLoad(float load, LormeNix.Geometry.Point2D location, LoadOrigin origin, string source, Guid sourceID, LoadCaseComponent loadType, LoadApplicationDirection direction, string userLoadName, Guid userLoadID, string userLoadNote)
         {
            this.load = load;
            this.location = location;
            this.origin = origin;
            this.source = source;
            this.id = sourceID;
            this.loadType = loadType;
            this.direction = direction;
            this.userLoadName = userLoadName;
            this.userLoadID = userLoadID;
            this.userLoadNote = userLoadNote;
         }

         /// <summary>
         /// ApplyInPlaneLoadToMembers uses this flag to send the load down the point-load path.
         /// </summary>
         bool IModeledLoad.IsConcentratedLoad
         {
            [XmlElement]
            get
            {
               return true;
            }
         }

         /// <summary>
         /// Wraps the single magnitude in a new one-element array on each call, matching the array
         /// shape that distributed loads fill with two values.
         /// </summary>
         float[] IModeledLoad.Load
         {
            [XmlEnumerableElement(Name = "Magnitudes", ChildName = "Magnitude")]
            get
            {
               return new float[] { this.load };
            }
         }

         LoadApplicationDirection IModeledLoad.LoadDirection
         {
            [XmlElement]
            get
            {
               return this.direction;
            }
         }

         LoadOrigin IModeledLoad.LoadOrigin
         {
            [XmlElement]
            get
            {
               return this.origin;
            }
         }

         string IModeledLoad.LoadSource
         {
            [XmlElement]
            get
            {
               return this.source;
            }
         }

         string IModeledLoad.UserLoadNote
         {
            [XmlElement]
            get
            {
               return this.userLoadNote;
            }
         }

         string IModeledLoad.UserLoadName
         {
            [XmlElement]
            get
            {
               return this.userLoadName;
            }
         }

         Guid IModeledLoad.UserLoadID
         {
            [XmlElement]
            get
            {
               return this.userLoadID;
            }
         }

         Guid IModeledLoad.LoadSourceID
         {
            [XmlElement]
            get
            {
               return this.id;
            }
         }

         /// <summary>
         /// Builds a new Point2D from the stored location and returns it in a one-element array, so
         /// callers index Location[0] the same way for both load kinds.
         /// </summary>
         LormeNix.Geometry.Point2D[] IModeledLoad.Location
         {
            [XmlEnumerableElement(Name = "Locations", ChildName = "Location")]
            get
            {
               return new LormeNix.Geometry.Point2D[] { new LormeNix.Geometry.Point2D(this.location) };
            }
         }

         /// <summary>
         /// For a point load the total is the magnitude itself, with no length factor.
         /// </summary>
         float IModeledLoad.TotalLoad
         {
            get
            {
               return this.load;
            }
         }

         LoadCaseComponent IModeledLoad.TypeLoad
         {
            [XmlElement]
            get
            {
               return this.loadType;
            }
         }

         float IModeledLoad.VerticalLoad
         {
            get
            {
               // Loads applied in any direction other than linear carry no vertical component.
               if (this.direction > LoadApplicationDirection.Vertical && this.direction <= LoadApplicationDirection.Surface)
               {
                  return 0;
               }
               // Vertical, and any direction outside the range above Vertical up to Surface, falls
               // through here and reports the full magnitude.
               return this.load;
            }
         }
      }

      /// <summary>
      /// A load that varies linearly between two points, with startLoad at startLocation and
      /// endLoad at endLocation, as force per length. Load and Location return two-element arrays
      /// in start, end order, which ApplyInPlaneDistributedLoadToMembers reads as Load[0], Load[1]
      /// and Location[0], Location[1].
      /// </summary>
      [Serializable]
      [XmlRepresentable]
      internal class DistributedWallLoad : IModeledLoad
      {
         private float startLoad;
         private float endLoad;
         private LormeNix.Geometry.Point2D startLocation;
         private LormeNix.Geometry.Point2D endLocation;
         private LoadOrigin origin;
         private string source;
         private Guid id;
         private LoadCaseComponent loadType;
         private LoadApplicationDirection direction;
         private string userLoadName;
         private Guid userLoadID;
         private string userLoadNote;

         internal DistributedWallLoad(float startLoad, float endLoad, LormeNix.Geometry.Point2D startLocation, LormeNix.Geometry.Point2D endLocation, LoadOrigin origin, string source, Guid sourceID, LoadCaseComponent loadType, LoadApplicationDirection direction, string userLoadName, Guid userLoadID, string userLoadNote)
         {
            this.startLoad = startLoad;
            this.endLoad = endLoad;
            this.startLocation = startLocation;
            this.endLocation = endLocation;
            this.origin = origin;
            this.source = source;
            this.id = sourceID;
            this.loadType = loadType;
            this.direction = direction;
            this.userLoadName = userLoadName;
            this.userLoadID = userLoadID;
            this.userLoadNote = userLoadNote;
         }

         /// <summary>
         /// False sends the load down the distributed path in ApplyInPlaneLoadToMembers.
         /// </summary>
         bool IModeledLoad.IsConcentratedLoad
         {
            get
            {
               return false;
            }
         }

         float[] IModeledLoad.Load
         {
            [XmlEnumerableElement(Name = "Magnitudes", ChildName = "Magnitude")]
            get
            {
               return new float[] { this.startLoad, this.endLoad };
            }
         }

         LoadApplicationDirection IModeledLoad.LoadDirection
         {
            [XmlElement]
            get
            {
               return this.direction;
            }
         }

         LoadOrigin IModeledLoad.LoadOrigin
         {
            [XmlElement]
            get
            {
               return this.origin;
            }
         }

         string IModeledLoad.LoadSource
         {
            [XmlElement]
            get
            {
               return this.source;
            }
         }

         Guid IModeledLoad.LoadSourceID
         {
            get
            {
               return this.id;
            }
         }

         string IModeledLoad.UserLoadName
         {
            [XmlElement]
            get
            {
               return this.userLoadName;
            }
         }

         Guid IModeledLoad.UserLoadID
         {
            [XmlElement]
            get
            {
               return this.userLoadID;
            }
         }

         string IModeledLoad.UserLoadNote
         {
            [XmlElement]
            get
            {
               return this.userLoadNote;
            }
         }

         LormeNix.Geometry.Point2D[] IModeledLoad.Location
         {
            [XmlEnumerableElement(Name = "Locations", ChildName = "Location")]
            get
            {
               return new LormeNix.Geometry.Point2D[] { new LormeNix.Geometry.Point2D(this.startLocation), new LormeNix.Geometry.Point2D(this.endLocation) };
            }
         }

         /// <summary>
         /// Integrates the linear load as average magnitude times straight-line length. Example: 10
         /// at (0,0) and 30 at (3,4) give an average of 20 over length 5, so a total of 100.
         /// </summary>
         float IModeledLoad.TotalLoad
         {
            get
            {
               float averageLoad = 0.5f * (this.startLoad + this.endLoad);
               float dx = this.endLocation.x - this.startLocation.x;
               float dy = this.endLocation.y - this.startLocation.y;
               return averageLoad * (float)Math.Sqrt(dx * dx + dy * dy);
            }
         }

         LoadCaseComponent IModeledLoad.TypeLoad
         {
            [XmlElement]
            get
            {
               return this.loadType;
            }
         }

         float IModeledLoad.VerticalLoad
         {
            get
            {
               // Loads applied in any direction other than linear carry no vertical component.
               if (this.direction > LoadApplicationDirection.Vertical && this.direction <= LoadApplicationDirection.Surface)
               {
                  return 0;
               }
               // Directions not excluded above report the integrated total rather than a
               // per-length value.
               return ((IModeledLoad)this).TotalLoad;
            }
         }
      }

      /// <summary>
      /// Lets member sequences serve as dictionary keys for the cell cache. Two sequences are equal
      /// when they are the same reference, or when both are non-null, of the same runtime type and
      /// hold equal members in the same order.
      /// </summary>
      internal class ModeledWallMembersComparer : IEqualityComparer<IEnumerable<IModeledWallMember>>
      {
         public bool Equals(IEnumerable<IModeledWallMember> wallMembers1, IEnumerable<IModeledWallMember> wallMembers2)
         {
            if (object.ReferenceEquals(wallMembers1, wallMembers2))
            {
               return true;
            }
            if (wallMembers1 == null || wallMembers2 == null)
            {
               return false;
            }
            // A List and an array holding the same members therefore differ; GetCells always
            // builds a List key, so its keys compare with one another.
            if (wallMembers1.GetType() != wallMembers2.GetType())
            {
               return false;
            }
            return wallMembers1.SequenceEqual(wallMembers2);
         }

         /// <summary>
         /// XOR of the member hash codes ignores order, which stays consistent with Equals because
         /// equal sequences hold the same elements. A member that appears twice cancels itself out
         /// of the hash.
         /// </summary>
         public int GetHashCode(IEnumerable<IModeledWallMember> wallMembers)
         {
            return wallMembers.Select(item => item.GetHashCode()).Aggregate(0, (total, nextCode) => total ^ nextCode);
         }
      }

      /// <summary>
      /// 150 feet in internal length; RemoveNegligibleCeilingLoads only considers leftover load
      /// pieces shorter than this.
      /// </summary>
      private static float allowableDistBeyondWall = UnitsFactory.DefaultInstance.DistanceToInternal(150, Shared.Units.LengthUnits.Feet);
      /// <summary>
      /// One lb/in in internal units; RemoveNegligibleCeilingLoads compares the average magnitude
      /// of a leftover piece against it.
      /// </summary>
      private static float allowableLoad = UnitsFactory.DefaultInstance.ForcePerUnitLengthToInternal(1.0f, Shared.Units.ForcePerUnitLengthUnits.lb_in);
      /// <summary>
      /// Static, so every applicator shares these lookups. It is created on first use in
      /// FindLoadSourceEntity and dropped by Reset.
      /// </summary>
      [NonSerialized]
      private static Dictionary<Guid, IEntity> _loadSourceCache = null;
      private WoodWall wall;
      /// <summary>
      /// Keyed by member lists sorted by ID and compared through ModeledWallMembersComparer; each
      /// value is the list CreateCells produced for that set.
      /// </summary>
      private Dictionary<IEnumerable<IModeledWallMember>, List<ILoadCell>> memberToLoadCellsMapping;
      /// <summary>
      /// Set by AssociateMaterialLoadsToMembers and read only by DrawDefaultWallDesignLoadCells.
      /// </summary>
      private List<ILoadCell> materialLoadsCells;
      /// <summary>
      /// Set by AssociateOutOfPlaneLoadsToMembers only when there are zone loads, and read only by
      /// DrawDefaultWallDesignLoadCells.
      /// </summary>
      private List<ILoadCell> outOfPlaneLoadsCells;
      /// <summary>
      /// Null until AddUnappliedLoad first runs.
      /// </summary>
      private List<IModeledLoad> _unappliedLoads;

      #region ISpecializedUndoRedoMemento Members

      /// <summary>
      /// Returns the empty memento, and SetData ignores what it is given, so undo and redo
      /// snapshots carry no state for this object.
      /// </summary>
      LormeNix.Persistence.Utilities.UndoRedoMemento LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.GetData()
      {
         return LormeNix.Persistence.Utilities.UndoRedoMemento.Empty;
      }

      void LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.SetData(LormeNix.Persistence.Utilities.UndoRedoMemento memento) { }

      #endregion

      /// <summary>
      /// Only the cache is created here; the cell lists and the unapplied list stay null until the
      /// matching method runs.
      /// </summary>
      internal WoodWallLoadApplicator(WoodWall wall)
      {
         this.wall = wall;
         this.memberToLoadCellsMapping = new Dictionary<IEnumerable<IModeledWallMember>, List<ILoadCell>>(new ModeledWallMembersComparer());
      }

      /// <summary>
      /// Clears the load source cache for all instances; the next lookup starts a new dictionary
      /// and searches the job again.
      /// </summary>
      public static void Reset()
      {
         _loadSourceCache = null;
      }
      /// <summary>
      /// Looks the id up in the static cache. On a miss it searches the wall's containing job and
      /// stores the result even when it is null, so an id with no entity is searched for only once
      /// until Reset.
      /// </summary>
      private IEntity FindLoadSourceEntity(Guid loadSourceID)
      {
         IEntity loadSource = null;
         if (_loadSourceCache == null)
         {
            _loadSourceCache = new Dictionary<Guid, IEntity>();
         }

         if (_loadSourceCache.TryGetValue(loadSourceID, out loadSource) == false)
         {
            loadSource = wall.ContainingJob.FindChildEntity(loadSourceID, true);
            _loadSourceCache.Add(loadSourceID, loadSource);
         }
         return loadSource;
      }

      #region IWallLoadApplicator Members

      /// <summary>
      /// An empty load set returns at once with allLoadsApplied true, before any cells are built.
      /// Otherwise the cells for these members are fetched from the cache or built, and every load
      /// is routed with an ignorance allowance of 0, so only MinAllowedCellLoad limits which cell
      /// loads are kept.
      /// </summary>
      IEnumerable<KeyValuePair<IModeledLoad, IModeledWallMember>> IWallLoadApplicator.AssociateTransferLoadsToMembers(IEnumerable<IModeledWallMember> members, IEnumerable<IModeledLoad> loads, List<Polygon4> openingPolygons, out bool allLoadsApplied)
      {
         if (!loads.Any())
         {
            allLoadsApplied = true;
            return Enumerable.Empty<KeyValuePair<IModeledLoad, IModeledWallMember>>();
         }

         List<ILoadCell> cells = GetCells(members, openingPolygons);

         return ApplyInPlaneLoadToMembers(loads, cells, 0, out allLoadsApplied);
      }

      /// <summary>
      /// Zone loads come from the wall's member problem rather than from a parameter. With none,
      /// the method returns empty without building cells and leaves outOfPlaneLoadsCells as it was.
      /// </summary>
      IEnumerable<KeyValuePair<IModeledLoad, IModeledWallMember>> IWallLoadApplicator.AssociateOutOfPlaneLoadsToMembers(IEnumerable<IModeledWallMember> members, List<Polygon4> openingPolygons)
      {
         List<IZoneWallLoad> outOfPlaneLoads = ((IMemberProblemWall)wall.MemberProblem).ZoneWallLoads;

         if (!outOfPlaneLoads.Any())
         {
            return Enumerable.Empty<KeyValuePair<IModeledLoad, IModeledWallMember>>();
         }

         var cells = GetCells(members, openingPolygons);
         // Kept so DrawDefaultWallDesignLoadCells can show the cells these loads used.
         this.outOfPlaneLoadsCells = cells;

         return ApplyOutOfPlaneLoadsToCellMembers(outOfPlaneLoads, cells, 0);
      }

      /// <summary>
      /// Unlike the other entry points this always builds or fetches cells, with no early return.
      /// </summary>
      IEnumerable<KeyValuePair<IModeledLoad, IModeledWallMember>> IWallLoadApplicator.AssociateMaterialLoadsToMembers(IEnumerable<IModeledWallMember> members, List<Polygon4> openingPolygons)
      {
         var cells = GetCells(members, openingPolygons);
         this.materialLoadsCells = cells;

         return ApplyMaterialLoadToCells(cells, 0);
      }

      /// <summary>
      /// The list is created on first use, and nothing in this class empties it, so loads from
      /// earlier calls stay in it.
      /// </summary>
      public void AddUnappliedLoad(IModeledLoad load)
      {
         if (this._unappliedLoads == null)
         {
            this._unappliedLoads = new List<IModeledLoad>();
         }
         this._unappliedLoads.Add(load);
      }

      /// <summary>
      /// Null when no load has been added yet; check HasUnappliedLoads before enumerating.
      /// </summary>
      public IEnumerable<IModeledLoad> UnappliedLoads
      {
         get
         {
            return _unappliedLoads;
         }
      }

      public bool HasUnappliedLoads
      {
         get
         {
            return this._unappliedLoads != null && this._unappliedLoads.Count > 0;
         }
      }

      #endregion
      /// <summary>
      /// Sorting by ID makes the same members in any order hit one cache entry. The key holds only
      /// the members, so openingPolygons play no part in the lookup: later calls with the same
      /// members get the cells built with the openings passed the first time. The returned list is
      /// the cached instance itself, shared by every caller.
      /// </summary>
      public List<ILoadCell> GetCells(IEnumerable<IModeledWallMember> members, List<Polygon4> openingPolygons)
      {
         List<IModeledWallMember> memberKey = new List<IModeledWallMember>(members.OrderBy(member => member.ID));
         if (memberToLoadCellsMapping.ContainsKey(memberKey))
         {
            return memberToLoadCellsMapping[memberKey];
         }

         var list = CreateCells(memberKey, openingPolygons);

         memberToLoadCellsMapping.Add(memberKey, list);

         return list;
      }

      /// <summary>
      /// Cuts the wall into load cells. Members are taken by OffsetFromFabricationSide, smallest
      /// first; a set-back member keeps only the area not already claimed by members before it, and
      /// is dropped if none remains. Each kept member yields a MemberLoadCell, the uncovered wall
      /// area yields framing boundary cells split at their vertices, and the whole list is sorted
      /// by cell centre.
      /// </summary>
      private List<ILoadCell> CreateCells(IEnumerable<IModeledWallMember> members, List<Polygon4> openingPolygons)
      {


         #region Split member areas into cells - also, build a list of MemberLoadCells for each cell
         // Union of the regions of the members kept so far; later set-back members are trimmed
         // against it, and the uncovered wall area is found from it.
         Region2DCollection accumulatedRegion2D = new Region2DCollection();
         List<ILoadCell> l_tempLoadCells = new List<ILoadCell>();
         // Passed to CreateFramingBoundaryCell, so that only members that kept tributary area can
         // form cell edges.
         List<IWoodWallMember> allValidTributaryMembers = new List<IWoodWallMember>();

         // Cells are built in coordinates with the wall bottom at zero; every member segment,
         // region and opening used for cells is shifted by this amount.
         float xformWallYCoordToOrigin = -(float)wall.BottomHeightLocal();

         foreach (IWoodWallMember thisMember in from m in members.OfType<IWoodWallMember>() orderby m.Properties.OffsetFromFabricationSide select m)
         {
            Region2DCollection deltaRegions = thisMember.Regions;

            // This member might not be flush with the fabrication side.
            // If so, the tributary region for that member needs to be reduced by all the stuff on the
            // fabrication side of it.
            if (thisMember.Properties.OffsetFromFabricationSide > Shared.Units.ToleranceDistance)
            {
               // Members within tolerance of the fabrication side skip this trimming, so two flush
               // members that overlap both keep their full area.
               deltaRegions.Remove(accumulatedRegion2D);
               if (deltaRegions.IsEmpty())
               {
                  continue;
               }
            }
            allValidTributaryMembers.Add(thisMember);
            // The member's full regions are added here, not the trimmed remainder.
            accumulatedRegion2D.__AddFast(thisMember.Regions);

            PolygonN polyMemberCell = LoadApplicationUtility.GetMemberCellPolygon((IModeledWallMember)thisMember);
            // The reference segment is the member's centre line in cell coordinates; distributed
            // member loads are laid along it.
            LineSeg referenceLineSeg = new LineSeg(thisMember.CenterSegment.StartPoint.Translation(0, xformWallYCoordToOrigin),
                                                   thisMember.CenterSegment.EndPoint.Translation(0, xformWallYCoordToOrigin));
            // Mirror the reference segment if necessary
            if (wall.StartsAtRightEnd)
            {
               referenceLineSeg = wall.MirrorElevation(referenceLineSeg);
            }
            // Member, cell polygon and reference segment are bundled so later passes can reach the
            // member from its cell.
            ILoadCell cell = new MemberLoadCell<IWoodWallMember>(thisMember, polyMemberCell, referenceLineSeg);
            l_tempLoadCells.Add(cell);
         }
         accumulatedRegion2D.SortAndClean();

         // What remains after removing all member area is the open or unframed part of the wall;
         // each region of it becomes boundary cells.
         Region2DCollection restOfWallRegions = new Region2DCollection(wall.WallRegions);
         restOfWallRegions.Remove(accumulatedRegion2D);

         foreach (Region2D openingRegion in restOfWallRegions)
         {
            // Works on a new region built from the opening region, moved down to the wall-bottom
            // origin used by the member cells.
            Region2D finalOpeningRegion = new Region2D(openingRegion);
            finalOpeningRegion.Move((float)0, xformWallYCoordToOrigin);
            LoadCells b = CreateFramingBoundaryCell(finalOpeningRegion, allValidTributaryMembers, openingPolygons);

            if (b == null)
            {
               continue;
            }

            // One framing region can yield several cells after breaking at vertices; each is added
            // separately.
            foreach (ILoadCell loadcell in b.BreakAtVertices(false))
            {
               l_tempLoadCells.Add(loadcell);
            }
         }

         // SORT ALL CELLS
         l_tempLoadCells.Sort(Compare);
         #endregion

         return l_tempLoadCells;
      }

      /// <summary>
      /// Orders cells by centre, X first and then Y, with null before any cell. Example: centres
      /// (10,5) and (10,2) have equal X, so Y decides and 1 is returned, putting the second cell
      /// first. Cells with the same centre compare 0, and List.Sort is not stable, so their order
      /// is not fixed.
      /// </summary>
      public Int32 Compare(ILoadCell cell1, ILoadCell cell2)
      {
         if ((cell1 == null) || (cell2 == null))
         {
            if ((cell1 == null) && (cell2 == null))
            {
               return (0);
            }
            else if (cell1 != null)
            {
               return (1);
            }
            return (-1);
         }

         FPoint fpcell1 = cell1.CellPolygon.Centre();
         FPoint fpcell2 = cell2.CellPolygon.Centre();

         int x = fpcell1.X.CompareTo(fpcell2.X);
         if (x != 0)
         {
            return (x);
         }
         int y = fpcell1.Y.CompareTo(fpcell2.Y);
         if (y != 0)
         {
            return (y);
         }
         return (0);
      }

      /// <summary>
      /// Builds one LoadCells around a rectangular framing region. The four sides are walked in
      /// turn: start side from bottom to top, top toward the end, end side from top to bottom, and
      /// bottom back to the start, so the sides form a closed loop. Where a member's side lies on a
      /// boundary side, that stretch becomes a WallMemberConnectionAnalog and is cut from the side;
      /// what remains becomes spacer analogs. The analogs are linked in a ring, turned into cell
      /// segments and given to LoadCells.
      /// </summary>
      private LoadCells CreateFramingBoundaryCell(Region2D framingRegion, List<IWoodWallMember> woodWallMembers, List<Polygon4> openingPolygons)
      {
         LoadCells b = null;

         #region Get segments around the opening

         List<ConnectionAnalog> sortedCAs = new List<ConnectionAnalog>();

         // get around the boundary of the opening
         IEntity wall = null;

         // For walls that start at the right end, the region is mirrored and re-bounded, matching
         // the mirrored member polygons and openings below.
         bool flipElev = this.wall.StartsAtRightEnd;
         if (flipElev)
         {
            framingRegion = Region2D.CreateBoundingRegion(new PolygonN(this.wall.MirrorElevation(framingRegion.RegionPolygon)));
         }
         for (int i = 0; i < 4; ++i)
         {
            LineSeg boundarySeg;
            switch (i)
            {
               case 0:
                  boundarySeg = new LineSeg(framingRegion.BtmStartPt, framingRegion.TopStartPt);
                  break;
               case 1:
                  boundarySeg = new LineSeg(framingRegion.TopStartPt, framingRegion.TopEndPt);
                  break;
               case 2:
                  boundarySeg = new LineSeg(framingRegion.TopEndPt, framingRegion.BtmEndPt);
                  break;
               case 3:
                  boundarySeg = new LineSeg(framingRegion.BtmEndPt, framingRegion.BtmStartPt);
                  break;
               default:
                  throw new Exception("Unhandled case in boundary framing.");
            }

            LineEq boundaryLineEq = new LineEq(boundarySeg[0], boundarySeg[1]);
            List<LineSeg> unconnnectedSegs = new List<LineSeg>();
            unconnnectedSegs.Add(boundarySeg);

            List<ConnectionAnalog> allCasForThisBoundaryLine = new List<ConnectionAnalog>();

            foreach (IWoodWallMember woodWallMember in woodWallMembers)
            {
               // The local wall is the parent wall entity of the first member, and it is what
               // LoadCells receives; it stays null when there are no members. this.wall is the
               // field, used for the coordinate changes.
               if (wall == null)
               {
                  wall = woodWallMember.ParentWall;
               }

               // The exact member outline is put into the same shifted and, if needed, mirrored
               // coordinates as the region.
               PolygonN exactMemberPoly = woodWallMember.Poly.Translation(0, -this.wall.BottomHeightLocal());
               if (flipElev)
               {
                  exactMemberPoly = this.wall.MirrorElevation(exactMemberPoly);
               }

               for (int j = 0; j < exactMemberPoly.NumberOfSides; ++j)
               {
                  LineSeg memberSeg = exactMemberPoly.Side(j);
                  // A member side counts only when it is parallel to the boundary side and its
                  // first point lies within tolerance of the boundary line, that is, when the two
                  // are collinear.
                  if (!memberSeg.IsParallel(boundarySeg))
                  {
                     continue;
                  }
                  if (boundaryLineEq.Distance(memberSeg[0]) >= Shared.Units.ToleranceDistance)
                  {
                     continue;
                  }
                  List<LineSeg> overlaps = null;
                  // Trims the covered part out of this side's unconnected pieces and returns the
                  // covered parts; false means this member side touches none of them.
                  if (!RemoveOverlapFromSegmentList(unconnnectedSegs, memberSeg, Shared.Units.ToleranceDistance, out overlaps))
                  {
                     continue;
                  }
                  foreach (LineSeg overlap in overlaps)
                  {
                     // if you are going to replace it with a point, don't do it...
                     if (overlap.StartPoint.Distance(overlap.EndPoint) < Shared.Units.ToleranceDistance)
                     {
                        continue;
                     }
                     // Each covered stretch of useful length becomes an analog tied to this
                     // member, with one line segment.
                     ConnectionAnalog connCA = new WallMemberConnectionAnalog(woodWallMember, overlap.StartPoint, overlap.EndPoint);
                     connCA.LineSegments.Add(new CASegment(overlap, 1, 0));
                     allCasForThisBoundaryLine.Add(connCA);
                  }
               }
            } // Cycle through all members

            // Deal with the area around the opening lacking members
            foreach (LineSeg unShared in unconnnectedSegs)
            {
               // if you are going to replace it with a point, don't do it...
               if (unShared.StartPoint.Distance(unShared.EndPoint) < Shared.Units.ToleranceDistance)
               {
                  continue;
               }
               // These spacer analogs close the loop where no member lies along the boundary; they
               // carry no member.
               ConnectionAnalog connCA = new ConnectionAnalog("boundary", unShared.StartPoint, unShared.EndPoint, LineTypeCA.Spacer, 1);
               connCA.LineSegments.Add(new CASegment(unShared, 1, 0));
               allCasForThisBoundaryLine.Add(connCA);
            }

            // Analogs are sorted by how close their nearer end is to the side's start, so they
            // follow the side's direction. Example: on a side from (0,0) to (0,100), a spacer over
            // 0 to 60 has distance squared 0 and a member stretch over 60 to 100 has 3600, so the
            // spacer comes first.
            IEnumerable<ConnectionAnalog> allCasOrdered = allCasForThisBoundaryLine.OrderBy(analog => Math.Min(analog.StartPoint.DistanceSq(boundarySeg[0]), analog.EndPoint.DistanceSq(boundarySeg[0])));

            // Appending one side after another keeps the whole list in loop order around the
            // region.
            sortedCAs.AddRange(allCasOrdered.ToList());
         }
         #endregion
         ArrayList xxx = new ArrayList();
         #region set the links between CAs

         // Links each analog's first segment to the next analog and the next back to it, with the
         // last wrapping to the first. Example: analogs A, B, C give A to B, B to C and C to A.
         // With fewer than two analogs no links are made.
         if (sortedCAs.Count > 1)
         {
            for (int i = 0; i < sortedCAs.Count; ++i)
            {
               ConnectionAnalog prevConnCA = sortedCAs[i];
               ConnectionAnalog nextConnCA = (((i + 1) < sortedCAs.Count)) ? sortedCAs[i + 1] : sortedCAs[0];
               prevConnCA.LineSegments[0].EndConn.Add(nextConnCA);
               nextConnCA.LineSegments[0].StartConn.Add(prevConnCA);
            }
         }
         #endregion

         #region master for loop
         // The flag passed to each CellSegments marks whether its edge is backed by a member
         // analog rather than a spacer.
         foreach (ConnectionAnalog connCA in sortedCAs)
         {
            // There is a definite order of these CAs since they were sorted above.
            // In addition, they come one after the other in a clockwise order around the opening.

            // Make cell segments out of all the ConnectionAnalog segments that belong to a given CA.
            // CAs have at most four line segments.
            //
            CellSegments l_segment = new CellSegments(connCA, 0, connCA is WallMemberConnectionAnalog, CellSegments.SegSideUsed.Left, connCA.LineSegment);
            xxx.Add(l_segment);
         }
         #endregion
         b = new LoadCells(wall, xxx, DeckingType.LeftSpan);
         // If any opening has a point in the middle of this cell, don't allow it to be supported.
         bool cellACenterIsInsideOpening = false;
         foreach (Polygon4 poly in openingPolygons)
         {
            // Openings are shifted and mirrored the same way as the region, so the centre test
            // below compares like coordinates.
            Polygon4 translatedOpenPoly = poly + new FPoint(0, -this.wall.BottomHeightLocal());
            if (flipElev)
            {
               translatedOpenPoly = this.wall.MirrorElevation(translatedOpenPoly);
            }
            // All openings are checked; any one containing the centre is enough.
            if (translatedOpenPoly.IsPointInside(b.CellPolygon.Centre()))
            {
               cellACenterIsInsideOpening = true;
            }
         }
         if (cellACenterIsInsideOpening)
         {
            // The cell is rebuilt from the same segments with an explicit LineEq as an extra
            // argument.
            b = new LoadCells(wall, xxx, DeckingType.LeftSpan, new LineEq(0, 1, 0));
         }
         return b;
      }

      /// <summary>
      /// Removes from listOfSegments every stretch that segment covers and returns those stretches
      /// in overlaps. A piece covered in its middle is split in two, one covered at one end is cut
      /// back, and one covered entirely is removed. Example: a piece from 0 to 100 covered over 30
      /// to 60 becomes 0 to 30 and 60 to 100. overlaps stays null and false is returned when
      /// nothing overlaps.
      /// </summary>
      private static bool RemoveOverlapFromSegmentList(List<LineSeg> listOfSegments, LineSeg segment, float tolerance, out List<LineSeg> overlaps)
      {
         overlaps = null;
         for (int i = 0; i < listOfSegments.Count; i++)
         {
            LineSeg inner;
            LineSeg listSeg = listOfSegments[i];
            if (listSeg.Overlap(segment, tolerance, out inner, 0.0025f))
            {
               // Turns the overlap so its first point is nearer the list piece's start; the split
               // and trim cases below depend on this orientation.
               if (inner[1].Distance(listSeg[0]) < inner[0].Distance(listSeg[0]))
               {
                  inner.SwapEnds();
               }
               if (overlaps == null)
               {
                  overlaps = new List<LineSeg>();
               }
               overlaps.Add(inner);

               // An end of the list piece counts as covered when it matches either overlap end or
               // lies on the overlap, all within tolerance.
               bool listSegStartPtOnSeg =
                   inner.EndPoint.Equal(listSeg[0], Shared.Units.ToleranceDistance) ||
                   inner.StartPoint.Equal(listSeg[0], Shared.Units.ToleranceDistance) ||
                   inner.PointOn(listSeg[0], tolerance);
               bool listSegEndPtOnSeg =
                   inner.EndPoint.Equal(listSeg[1], Shared.Units.ToleranceDistance) ||
                   inner.StartPoint.Equal(listSeg[1], Shared.Units.ToleranceDistance) ||
                   inner.PointOn(listSeg[1], tolerance);

               if (!listSegStartPtOnSeg && !listSegEndPtOnSeg)
               {
                  LineSeg newListSeg1 = new LineSeg(listSeg[0], inner[0]);
                  LineSeg newListSeg2 = new LineSeg(inner[1], listSeg[1]);

                  listOfSegments.RemoveAt(i);
                  listOfSegments.Insert(i, newListSeg1);
                  listOfSegments.Insert(i + 1, newListSeg2);
                  // Moves past both new pieces, so neither is tested against the same segment
                  // again.
                  i++;
               }
               else if (listSegStartPtOnSeg && !listSegEndPtOnSeg)
               {
                  listOfSegments[i] = new LineSeg(inner[1], listSeg[1]);
               }
               else if (!listSegStartPtOnSeg && listSegEndPtOnSeg)
               {
                  listOfSegments[i] = new LineSeg(listSeg[0], inner[0]);
               }
               else
               {
                  listOfSegments.RemoveAt(i);
                  // Steps back so the piece that slid into this index is not skipped.
                  i--;
               }
            }
         }
         return overlaps != null;
      }
      /// <summary>
      /// A force of 0.0001 lb converted to suite units; cell loads of smaller magnitude are
      /// dropped. It is recomputed on each access.
      /// </summary>
      private static float MinAllowedCellLoad
      {
         get
         {
            return UnitsFactory.DefaultInstance.ConcentratedLoadToSuite(UnitsFactory.DefaultInstance.ForceToInternal(0.0001f, Shared.Units.ForceUnits.lb));
         }
      }

      /// <summary>
      /// A pressure of 1e-6 lb/in² in suite units; a polygon whose largest intensity magnitude is
      /// below this gets no load.
      /// </summary>
      private static float MinAllowedCellPressure
      {
         get
         {
            return UnitsFactory.DefaultInstance.PressureToSuite(UnitsFactory.DefaultInstance.PressureToInternal(1e-6f, Shared.Units.PressureUnits.lb_in2));
         }
      }

      /// <summary>
      /// Emitted loads carry suite-unit positions while the cell geometry is in internal units;
      /// this and PointFromSuite convert each coordinate as a distance.
      /// </summary>
      private static LormeNix.Geometry.Point2D PointToSuite(FPoint pt)
      {
         return new LormeNix.Geometry.Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(pt.X), UnitsFactory.DefaultInstance.DistanceToSuite(pt.Y));
      }

      private static FPoint PointFromSuite(LormeNix.Geometry.Point2D pt)
      {
         return new FPoint(UnitsFactory.DefaultInstance.DistanceFromSuite(pt.X), UnitsFactory.DefaultInstance.DistanceFromSuite(pt.Y));
      }

      /// <summary>
      /// A plain cast maps by numeric value, so both enums must keep the same values for the same
      /// components.
      /// </summary>
      private static LormeNix.Loading.LoadCaseComponent LoadTypeToSuite(Daldaren.Engineering.LoadCaseComponent loadType)
      {
         return (LormeNix.Loading.LoadCaseComponent)loadType;
      }

      /// <summary>
      /// The four named origins map by name; any other value becomes Standard.
      /// </summary>
      private static LormeNix.Loading.LoadOrigin LoadOriginToSuite(Daldaren.Engineering.LoadOrigin origin)
      {
         switch (origin)
         {
            case Daldaren.Engineering.LoadOrigin.OpeningLoad: return LormeNix.Loading.LoadOrigin.Opening;
            case Daldaren.Engineering.LoadOrigin.Standard: return LormeNix.Loading.LoadOrigin.Standard;
            case Daldaren.Engineering.LoadOrigin.Strap: return LormeNix.Loading.LoadOrigin.Strap;
            case Daldaren.Engineering.LoadOrigin.WeldedTransfer: return LormeNix.Loading.LoadOrigin.WeldedTransfer;
            default: return LormeNix.Loading.LoadOrigin.Standard;
         }
      }

      private float GetSystemLoadIgnoranceAllowance()
      {
         IJob job = this.wall.ContainingJob;
         if (job == null)
         {
            return 0;
         }

         return job.EngineeringSetup.DesignPreferences.SystemLoadIgnoranceAllowance;
      }

      /// <summary>
      /// Projects each zone pressure onto the wall cells. For each member cell the zone polygon is
      /// clipped to the cell, and each clipped piece becomes a distributed surface load along the
      /// member's reference segment, with magnitude equal to the piece's width across the member
      /// times the pressure. For each LoadCells with a strong axis, the clipped pieces go to
      /// ApplyPolyLoadToCell as uniform pressure. All loads are labelled "Zone Load" with an empty
      /// source ID.
      /// </summary>
      private List<KeyValuePair<IModeledLoad, IModeledWallMember>> ApplyOutOfPlaneLoadsToCellMembers(List<IZoneWallLoad> outOfPlaneLoads, List<ILoadCell> cells, float systemLoadIgnoranceAllowance)
      {
         var loadMapping = new List<KeyValuePair<IModeledLoad, IModeledWallMember>>();
         // One clipper is reused for every intersection in this call.
         var clipper = new SmoothingPolygonClipper(Shared.Units.ToleranceDistance, false, false);
         foreach (IZoneWallLoad zoneLoad in outOfPlaneLoads)
         {
            var loadValue = UnitsFactory.DefaultInstance.PressureToSuite(zoneLoad.LoadIntensity);
            var loadOrigin = LoadOriginToSuite(zoneLoad.LoadOrigin);
            var loadType = LoadTypeToSuite(zoneLoad.LoadCaseComponentType);
            var loadPoly = zoneLoad.ZoneWallLoadPoly;
            // Checked once per zone load and reused for every cell.
            bool loadPolyIsConvex = loadPoly.IsConvex();

            foreach (var cell in cells.OfType<MemberLoadCell<IWoodWallMember>>())
            {
               var supportSegment = cell.ReferenceSegment;
               // The perpendicular bisector runs across the member; it guides polygon
               // simplification and is the direction along which load width is measured.
               var axis = supportSegment.PerpendicularBisector();

               foreach (PolygonN polygon in GetIntersectionPolygons(clipper, cell.CellPolygon, loadPoly, loadPolyIsConvex, axis))
               {
                  FPoint start, end;
                  float startWidth, endWidth;
                  // Pieces too thin along the member, or with no edge of two or more points at
                  // either end, give no load.
                  if (GetLoadSegmentFromLoadPoly(polygon, supportSegment, axis, out start, out end, out startWidth, out endWidth) == false)
                  {
                     continue;
                  }

                  // Width in suite length times pressure gives force per length. Example: a width
                  // that converts to 2 with a pressure of 10 gives 20 at that end.
                  float startMagnitude = UnitsFactory.DefaultInstance.DistanceToSuite(startWidth) * loadValue;
                  float endMagnitude = UnitsFactory.DefaultInstance.DistanceToSuite(endWidth) * loadValue;

                  IModeledLoad load = new DistributedWallLoad(startMagnitude, endMagnitude, PointToSuite(start), PointToSuite(end), loadOrigin, "Zone Load", Guid.Empty, loadType, LoadApplicationDirection.Surface, string.Empty, Guid.Empty, string.Empty);
                  loadMapping.Add(new KeyValuePair<IModeledLoad, IModeledWallMember>(load, (IModeledWallMember)cell.Member));
               }
            } // Cycle over all cells

            // Apply loads to unsupported cells.
            foreach (var cell in cells.OfType<LoadCells>())
            {
               // Cells without a strong axis get no zone load.
               if (cell.StrongAxis == null)
               {
                  continue;
               }

               foreach (PolygonN polyLoadOnCell in GetIntersectionPolygons(clipper, cell.CellPolygon, loadPoly, loadPolyIsConvex, cell.StrongAxis))
               {
                  // One equal intensity per vertex describes a uniform pressure over the piece.
                  List<float> cellIntensities = new List<float>();
                  for (int i = 0; i < polyLoadOnCell.NumPoints; i++)
                  {
                     cellIntensities.Add(loadValue);
                  }

                  // The result is not checked; a piece that ApplyPolyLoadToCell rejects adds
                  // nothing to the mapping.
                  ApplyPolyLoadToCell(wall, cell, polyLoadOnCell, cellIntensities, "Zone Load", Guid.Empty, LoadApplicationDirection.Surface, loadOrigin, loadType, systemLoadIgnoranceAllowance, loadMapping, string.Empty, Guid.Empty, string.Empty);
               }
            }
         }
         return loadMapping;
      }

      /// <summary>
      /// Reduces a load polygon to a load along the support line. The dot product of each vertex
      /// with the support direction gives its position along the support; the extremes become start
      /// and end, projected onto the support line. The vertices near each extreme form that end's
      /// edge, and their spread along the strong axis gives its width. Example: with support along
      /// X, the triangle (0,0),(96,0),(96,16) gives start width 0 and end width 16, a tapered load.
      /// </summary>
      private static bool GetLoadSegmentFromLoadPoly(PolygonN loadPoly, LineSeg supportSegment, LineEq strongAxis, out FPoint start, out FPoint end, out float startWidth, out float endWidth)
      {
         start = null;
         end = null;
         startWidth = 0;
         endWidth = 0;
         float startDotProduct = float.MaxValue;
         float endDotProduct = float.MinValue;
         FPoint startPt = null, endPt = null;

         FPoint supportDirection = supportSegment.LineDirection;
         LineEq supportLineEquation = new LineEq(supportSegment);

         // Find the start and end dot products and points.
         foreach (FPoint pt in loadPoly.Points)
         {
            float dotProduct = Daldaren.Geometry.GlobalGeometry.DotProduct(supportDirection, pt);
            if (dotProduct < startDotProduct)
            {
               startDotProduct = dotProduct;
               startPt = pt;
            }
            if (dotProduct > endDotProduct)
            {
               endDotProduct = dotProduct;
               endPt = pt;
            }
         }

         // The dot product extremes are within a tolerance of one another, so the triangle was thin
         // and the loading will be ignored.  This was not handled in polygon clipping for some reason.
         if (endDotProduct - startDotProduct < 2 * Shared.Units.ToleranceDistance)
         {
            // Pieces whose extent along the support is under twice the tolerance are rejected.
            return false;
         }

         // Project the start and end points onto the support line.
         start = supportLineEquation.Project(startPt);
         end = supportLineEquation.Project(endPt);

         // Determine if start and end edges found above have less than three points.
         FPoint[] startEdgePoints = loadPoly.Points.Where(pt => Math.Abs(Daldaren.Geometry.GlobalGeometry.DotProduct(supportDirection, pt) - startDotProduct) < Shared.Units.TolInchToInternal).ToArray();
         // Edge points are those within TolInchToInternal of the extreme position.
         FPoint[] endEdgePoints = loadPoly.Points.Where(pt => Math.Abs(Daldaren.Geometry.GlobalGeometry.DotProduct(supportDirection, pt) - endDotProduct) < Shared.Units.TolInchToInternal).ToArray();

         // If neither end has an edge of at least two points, no width can be measured and the
         // piece is rejected.
         if (startEdgePoints.Length < 2 && endEdgePoints.Length < 2)
         {
            return false;
         }

         FPoint widthDirection = strongAxis.LineDirection;
         startWidth = startEdgePoints.Max(pt => Daldaren.Geometry.GlobalGeometry.DotProduct(widthDirection, pt)) - startEdgePoints.Min(pt => Daldaren.Geometry.GlobalGeometry.DotProduct(widthDirection, pt));
         endWidth = endEdgePoints.Max(pt => Daldaren.Geometry.GlobalGeometry.DotProduct(widthDirection, pt)) - endEdgePoints.Min(pt => Daldaren.Geometry.GlobalGeometry.DotProduct(widthDirection, pt));

         return true;
      }

      /// <summary>
      /// Returns the parts of the load polygon inside the cell, simplified along the given axis.
      /// When both polygons are convex, a direct convex clip is used and kept only if it has at
      /// least three points; otherwise the general clipper handles it.
      /// </summary>
      private static ArrayList GetIntersectionPolygons(SmoothingPolygonClipper clipper, PolygonN cellPolyN, PolygonN loadPolyN, bool loadPolyIsConvex, LineEq axis)
      {
         ArrayList polygonsForLoading;

         // Both polys are convex so the ClipConvexToConvex function can be used instead of 
         // the much slower clipper.GetIntersection method.
         if (loadPolyIsConvex && cellPolyN.IsConvex())
         {
            polygonsForLoading = new ArrayList();

            PolygonN intersection = loadPolyN.ClipConvexToConvex(cellPolyN);
            if (intersection != null && intersection.NumPoints > 2)
            {
               polygonsForLoading.Add(intersection);
            }
         }
         else
         {
            polygonsForLoading = clipper.GetIntersection(cellPolyN, loadPolyN);
         }

         bool unMergedOpeningsOverlap;
         return LoadApplicationUtility.LoadPolysSimplification(polygonsForLoading, axis, "WoodWallApplicator", -1, -1, out unMergedOpeningsOverlap);
      }

      /// <summary>
      /// Applies the wall's material self-weight. Each member cell gets a uniform vertical load
      /// along its reference segment, with magnitude equal to the member's fabrication width times
      /// the weight; studs and mullions first lose the stretches where plate cells cross them. Each
      /// LoadCells gets the weight as a uniform pressure over its whole polygon through
      /// ApplyPolyLoadToCell. Loads are labelled "Material" with load case lcNone.
      /// </summary>
      private List<KeyValuePair<IModeledLoad, IModeledWallMember>> ApplyMaterialLoadToCells(List<ILoadCell> cells, float systemLoadIgnoranceAllowance)
      {
         // The material load value is negated here, and that sign carries into every material load
         // below.
         var dWeightToSuite = -wall.WallMaterialLoadingProperties.LoadValue;
         var loadMapping = new List<KeyValuePair<IModeledLoad, IModeledWallMember>>();

         // Apply the distributed weight to the cells that are associated to members.
         foreach (var cell in cells.OfType<MemberLoadCell<IWoodWallMember>>())
         {
            // Fabrication width in suite length times the weight gives force per length.
            float finalLoadWeightSuite = UnitsFactory.DefaultInstance.DistanceToSuite(((CommonWallMember)cell.Member).FabricationWidth) * dWeightToSuite;

            LineSeg loadSegment = cell.ReferenceSegment;

            // These loads start out with no pieces along their length.
            ArrayList loadSegments = new ArrayList();
            // Starts with the whole reference segment; connection stretches are cut from it below.
            loadSegments.Add(loadSegment);

            // Remove connection segments from the material loads.
            // Only on studs and mullions so far.
            if (cell.Member.Type == MemberType.Stud || cell.Member.Type == MemberType.Mullion)
            {
               foreach (var otherCell in cells.OfType<MemberLoadCell<IWoodWallMember>>())
               {
                  if (otherCell.Member.Type != MemberType.Plate)
                  {
                     continue;
                  }
                  if (cell.CellPolygon.Intersect(otherCell.CellPolygon))
                  {
                     // The plate's reference segment is projected onto this member's load line and
                     // removed from the pieces, only where the two cell polygons intersect.
                     loadSegments = (new LineSeg(loadSegment.PerpPoint(otherCell.ReferenceSegment.StartPoint), loadSegment.PerpPoint(otherCell.ReferenceSegment.EndPoint))).RemoveOverlapFromSegmentList(loadSegments, Shared.Units.ToleranceDistance);
                  }
               }
            } // Remove Connection Segments

            // The area around a connection might be a load cell by itself.
            foreach (LineSeg seg in loadSegments)
            {
               LormeNix.Geometry.Point2D start = PointToSuite(seg.StartPoint);

               LormeNix.Geometry.Point2D end = PointToSuite(seg.EndPoint);

               // Start and end magnitudes are equal, so each piece is uniform.
               var load = new DistributedWallLoad(finalLoadWeightSuite, finalLoadWeightSuite, start, end, LoadOrigin.Standard, "Material", Guid.Empty, LoadCaseComponent.lcNone, LoadApplicationDirection.Vertical, string.Empty, Guid.Empty, string.Empty);
               loadMapping.Add(new KeyValuePair<IModeledLoad, IModeledWallMember>(load, (IModeledWallMember)cell.Member));
            }
         } // Cycle over all member load cells

         // Apply the distributed weight to unsupport cells, those that don't end on a member.
         foreach (var cell in cells.OfType<LoadCells>())
         {
            // Every LoadCells is passed, including those without a strong axis, which
            // ApplyPolyLoadToCell rejects.
            PolygonN cellPoly = cell.CellPolygon;
            var polyLoadIntensities = new List<float>();
            for (int i = 0; i < cellPoly.NumPoints; i++)
            {
               polyLoadIntensities.Add(dWeightToSuite);
            }

            ApplyPolyLoadToCell(wall, cell, cellPoly, polyLoadIntensities, "Material", Guid.Empty, LoadApplicationDirection.Vertical, LoadOrigin.Standard, LoadCaseComponent.lcNone, systemLoadIgnoranceAllowance, loadMapping, string.Empty, Guid.Empty, string.Empty);
         }

         return loadMapping;
      }

      /// <summary>
      /// Turns a pressure polygon on a LoadCells into loads on members. It rejects the cell when it
      /// has no strong axis, when the polygon is null or has more than four vertices, or when every
      /// intensity magnitude is below MinAllowedCellPressure. The polygon is reduced to an
      /// equivalent load: an unsupported cell splits it equally among its support points, and any
      /// other cell passes it to AddLoadsToEachSegment at its start and end walls. Returns true
      /// only when the recorded loads sum to a non-zero value.
      /// </summary>
      private static bool ApplyPolyLoadToCell(WoodWall wall, LoadCells lc, PolygonN polyLoadOnCell, List<float> cellIntensities, string loadSource, Guid loadID, LoadApplicationDirection direction, LoadOrigin origin, LoadCaseComponent loadType, float systemLoadIgnoranceAllowance, List<KeyValuePair<IModeledLoad, IModeledWallMember>> loadMapping, string userLoadName, Guid userLoadID, string userLoadNote)
      {
         if (lc.StrongAxis == null || polyLoadOnCell == null || polyLoadOnCell.NumPoints > 4 || cellIntensities.Max(pressure => Math.Abs(pressure)) < MinAllowedCellPressure)
         {
            return false;
         }

         // Convert value from square inches to square feet;
         float toSq = UnitsFactory.DefaultInstance.DistanceToSuite(1);
         // Squaring the suite length of one internal unit gives the area conversion applied to the
         // equivalent load.
         float squareFootConversionFactor = toSq * toSq;

         float sumOfAppliedCellLoads = 0;

         FPoint cellCenter = polyLoadOnCell.Centre();

         LineSeg startWall, endWall;
         bool topSideExists, bottomSideExists;
         IWoodWallMember botStartMember, topStartMember, botEndMember, topEndMember;
         bool startSideBrg, endSideBrg;

         // Found at the centre of the load polygon: the start and end walls of the cell, which
         // sides exist, the members at each end, and the bearing flags used below.
         lc.GetCellSidesForLoad<IWoodWallMember>(cellCenter, out startWall, out endWall, out topSideExists, out bottomSideExists, out botStartMember, out topStartMember, out botEndMember, out topEndMember, out startSideBrg, out endSideBrg);

         float botWidth, topWidth;
         FPoint maxPt, minPt, aveIntensityPt;

         // Besides the equivalent load, this yields the strong-axis extent (minPt, maxPt) and the
         // bottom and top widths used for the split.
         var finalConcentratedLoad = squareFootConversionFactor * LoadApplicationUtility.GetEquivalentLineLoad(polyLoadOnCell, lc, cellIntensities, out aveIntensityPt, out minPt, out maxPt, out botWidth, out topWidth);

         // Both limits apply to the magnitude, so negative loads such as material weight pass the
         // same way as positive ones.
         if (Math.Abs(finalConcentratedLoad) > systemLoadIgnoranceAllowance && Math.Abs(finalConcentratedLoad) > MinAllowedCellLoad)
         {
            LineSeg strongAxisLineSeg = new LineSeg(minPt, maxPt);
            var cellLengthOfInterest = strongAxisLineSeg.Length();
            // A strong-axis extent of almost zero length gives no load.
            if (cellLengthOfInterest < 0.0001f)
            {
               return false;
            }
            var minLineEq = lc.StrongAxis.ParallelPoint(minPt);
            var maxLineEq = lc.StrongAxis.ParallelPoint(maxPt);

            if (lc.IsUnsupportedCell)
            {
               List<LoadApplicationUtility.SupportPoint<IWoodWallMember>> points;
               int sumCellPoints = LoadApplicationUtility.GetNumberOfSupportPoints(lc, out points);
               // Example: a total of 90 over three support points puts 30 on each.
               var loadPerPoint = finalConcentratedLoad / sumCellPoints;
               foreach (LoadApplicationUtility.SupportPoint<IWoodWallMember> supportPt in points)
               {
                  LormeNix.Geometry.Point2D loadPoint = PointToSuite(supportPt.LoadPoint);

                  IModeledLoad load = new ConcentratedWallLoad(loadPerPoint, loadPoint, origin, loadSource, loadID, loadType, direction, userLoadName, userLoadID, userLoadNote);
                  loadMapping.Add(new KeyValuePair<IModeledLoad, IModeledWallMember>(load, supportPt.Support as IModeledWallMember));

                  sumOfAppliedCellLoads += loadPerPoint;
               }
               // Unsupported cells stop here; the edge split below is not used for them.
               return (sumOfAppliedCellLoads != 0);
            }

            FPoint pt1, pt2, lr1, lr2;
            float botDis, topDis, bsMag, tsMag, botFactor, topFactor;
            bool isBotSupportEnd, isTopSupportEnd;

            // Fills the end points, distances, magnitudes and factors for the start side (pt1,
            // pt2, botDis, bsMag, botFactor) and the end side (lr1, lr2, topDis, tsMag,
            // topFactor), and the flags telling whether each side is already handled.
            LoadApplicationUtility.CalculateLoadingSegmentValues(lc, startWall, endWall, cellLengthOfInterest, topSideExists, bottomSideExists, minPt, maxPt, minLineEq, maxLineEq, startSideBrg, endSideBrg, topWidth, botWidth, out pt1, out pt2, out lr1, out lr2, out botDis, out topDis, out bsMag, out tsMag, out botFactor, out topFactor, out isBotSupportEnd, out isTopSupportEnd);

            float avLength = 0.500f * (lr2.Distance(pt2) + lr1.Distance(pt1));
            float xTFactor = 1.0f;
            // botFactor + topFactor = diagonal distance between lr1 and pt1 or lr2 and pt2, scaled appropriately.
            //xTFactor = a scaling factor to scale the tributary values to the proper load.
            // xTFactor will be 1.0 if the botFactor and the topFactor are zero.

            if (botFactor > 0.00001f && topFactor > 0.00001f)
            {
               xTFactor = 0.5f * (avLength / (botFactor + topFactor)) * (botFactor + topFactor) / topFactor / avLength;
            }

            // Cycle through segments in the cell.
            for (int i = 0; i < lc.CellSegmentsList.Count && (!isBotSupportEnd || !isTopSupportEnd); ++i)
            {
               // Each end is handled by the first cell segment that overlaps its wall; the loop
               // stops once both ends are handled.
               CellSegments cellSeg = lc.CellSegmentsList[i] as CellSegments;
               LineSeg cellSegaLineSeg = cellSeg.ACellSegment;
               LineSeg overlap;
               if (!isBotSupportEnd && cellSegaLineSeg.Overlap(startWall, Shared.Units.ToleranceDistance, out overlap, 0.0025f))
               {
                  // The start wall uses the start-side values, its bearing flag, and the bottom
                  // and top members at the start.
                  AddLoadsToEachSegment(wall, lc, strongAxisLineSeg, botFactor, xTFactor, botWidth, topWidth, topSideExists, startWall, cellSeg, pt1, pt2, botDis, bsMag, startSideBrg, botStartMember, topStartMember, squareFootConversionFactor, toSq, loadSource, loadID, direction, origin, loadType, loadMapping, ref sumOfAppliedCellLoads, userLoadName, userLoadID, userLoadNote);
                  isBotSupportEnd = true;
               }
               else if (!isTopSupportEnd && cellSegaLineSeg.Overlap(endWall, Shared.Units.ToleranceDistance, out overlap, 0.0025f))
               {
                  // The end wall uses the end-side values, its bearing flag, and the members at
                  // the end.
                  AddLoadsToEachSegment(wall, lc, strongAxisLineSeg, topFactor, xTFactor, botWidth, topWidth, bottomSideExists, endWall, cellSeg, lr1, lr2, topDis, tsMag, endSideBrg, botEndMember, topEndMember, squareFootConversionFactor, toSq, loadSource, loadID, direction, origin, loadType, loadMapping, ref sumOfAppliedCellLoads, userLoadName, userLoadID, userLoadNote);
                  isTopSupportEnd = true;
               }
            }
         }
         return (sumOfAppliedCellLoads != 0);
      }

      /// <summary>
      /// Places one side's share of a cell load. When the segment gives support and has members
      /// along it, each member's overlap with the stretch from minPtSegment to maxPtSegment gets a
      /// distributed load interpolated between loadOnSide1 at the min end and loadOnSide2 at the
      /// max end, times distributedLoadFactor. Otherwise, when the segment has an analog and
      /// statusToUseAdjacent is set, the end widths become two point loads on the adjacent members.
      /// Every load adds to sumOfAppliedCellLoads.
      /// </summary>
      private static void AddLoadsToEachSegment(WoodWall wall, LoadCells lc, LineSeg primaryLineLoadSeg, float trib, float tribFactor, float botW, float topW, bool doesSegmentProvideSupport, LineSeg segmentOfConcern, CellSegments cellSeg, FPoint minPtSegment, FPoint maxPtSegment, float loadOnSide1, float loadOnSide2, bool statusToUseAdjacent, IWoodWallMember adjacentBearingEnd0, IWoodWallMember adjacentBearingEnd1, float concentratedLoadFactor, float distributedLoadFactor, string loadSource, Guid loadID, LoadApplicationDirection direction, LoadOrigin origin, LoadCaseComponent loadType, List<KeyValuePair<IModeledLoad, IModeledWallMember>> loadMapping, ref float sumOfAppliedCellLoads, string userLoadName, Guid userLoadID, string userLoadNote)
      {
         List<Tuple<LineSeg, IWallMember>> associations;
         bool hasAssociations = GetSegmentAssociatedMembers(lc, cellSeg, out associations);

         if (doesSegmentProvideSupport && hasAssociations)
         {
            foreach (Tuple<LineSeg, IWallMember> association in associations)
            {
               LineSeg assocLineSeg = association.Item1;
               // Calculate the end loadings
               LineSeg inner = new LineSeg(minPtSegment, maxPtSegment);
               LineSeg overlap;
               if (assocLineSeg.Overlap(inner, Shared.Units.ToleranceDistance, out overlap, 0.0025f))
               {
                  float s1, s2;
                  // Example: min at (0,0), max at (0,100), side loads 10 and 30, and an overlap
                  // from y=25 to y=75 give s1 = (10×75 + 30×25)/100 = 15 and s2 = (10×25 +
                  // 30×75)/100 = 25.
                  s1 = (loadOnSide1 * overlap[0].Distance(maxPtSegment) + loadOnSide2 * overlap[0].Distance(minPtSegment)) / maxPtSegment.Distance(minPtSegment);
                  s2 = (loadOnSide1 * overlap[1].Distance(maxPtSegment) + loadOnSide2 * overlap[1].Distance(minPtSegment)) / maxPtSegment.Distance(minPtSegment);
                  // ApplyPolyLoadToCell passes its unsquared length conversion as this factor, and
                  // its squared one as concentratedLoadFactor.
                  s1 *= distributedLoadFactor;
                  s2 *= distributedLoadFactor;
                  FPoint pt1 = overlap[0];
                  FPoint pt2 = overlap[1];

                  LormeNix.Geometry.Point2D pt1S, pt2S;
                  pt1S = PointToSuite(pt1); pt2S = PointToSuite(pt2);

                  IModeledLoad load = new DistributedWallLoad(s1, s2, pt1S, pt2S, origin, loadSource, loadID, loadType, direction, userLoadName, userLoadID, userLoadNote);
                  loadMapping.Add(new KeyValuePair<IModeledLoad, IModeledWallMember>(load, association.Item2 as IModeledWallMember));

                  // Calculate a Tributary Area in lbs to subtract from the roof so you don't double apply it.
                  sumOfAppliedCellLoads += load.TotalLoad;
               }
            }
            return;
         }
         else if (cellSeg.ConnectionCA != null && statusToUseAdjacent)
         {
            // unsupported cell so apply coverage to adjacent connections unless one is in the wall
            FPoint botPt = minPtSegment;
            FPoint topPt = maxPtSegment;
            // botPt and topPt were copied before this call, which can move the end points; the
            // point loads below are placed at the copies.
            LoadApplicationUtility.AllocateLoadToEnds(segmentOfConcern, ref minPtSegment, ref maxPtSegment, ref loadOnSide1, ref loadOnSide2, ref botW, ref topW);
            botW *= concentratedLoadFactor;
            topW *= concentratedLoadFactor;
            CASegment cellSegment = cellSeg.ConnectionCA.LineSegments[cellSeg.IndexCASegment];
            LineSeg adjacentLineSeg = new LineSeg(cellSegment.LineSegment[0], cellSegment.LineSegment[1]);
            // Turns the adjacent segment to run the same way as the segment of concern, so the
            // distance test below can tell which end is which.
            segmentOfConcern.MakeSegmentsTheSameDir(ref adjacentLineSeg);

            LormeNix.Geometry.Point2D botPointSuite = PointToSuite(botPt);
            LormeNix.Geometry.Point2D topPointSuite = PointToSuite(topPt);

            // When the min end is nearer the adjacent segment's start, the bottom width goes to
            // the first adjacent member and the top width to the second; otherwise the members
            // swap. The positions stay botPt and topPt either way.
            if (minPtSegment.Distance(adjacentLineSeg[0]) < maxPtSegment.Distance(adjacentLineSeg[0]))
            {
               IModeledLoad bLoad = new ConcentratedWallLoad(botW, botPointSuite, origin, loadSource, loadID, loadType, direction, userLoadName, userLoadID, userLoadNote);
               loadMapping.Add(new KeyValuePair<IModeledLoad, IModeledWallMember>(bLoad, (IModeledWallMember)adjacentBearingEnd0));

               IModeledLoad tLoad = new ConcentratedWallLoad(topW, topPointSuite, origin, loadSource, loadID, loadType, direction, userLoadName, userLoadID, userLoadNote);
               loadMapping.Add(new KeyValuePair<IModeledLoad, IModeledWallMember>(tLoad, (IModeledWallMember)adjacentBearingEnd1));
            }
            else
            {
               IModeledLoad tLoad = new ConcentratedWallLoad(botW, botPointSuite, origin, loadSource, loadID, loadType, direction, userLoadName, userLoadID, userLoadNote);
               loadMapping.Add(new KeyValuePair<IModeledLoad, IModeledWallMember>(tLoad, (IModeledWallMember)adjacentBearingEnd1));

               IModeledLoad bLoad = new ConcentratedWallLoad(topW, topPointSuite, origin, loadSource, loadID, loadType, direction, userLoadName, userLoadID, userLoadNote);
               loadMapping.Add(new KeyValuePair<IModeledLoad, IModeledWallMember>(bLoad, (IModeledWallMember)adjacentBearingEnd0));
            }

            // Both point loads count toward the applied total.
            sumOfAppliedCellLoads += botW;
            sumOfAppliedCellLoads += topW;
         }
      }

      /// <summary>
      /// Collects, for one cell segment, each member whose analog backs an overlapping segment of
      /// the same cell, together with the overlapping stretch. Only segments with an analog and a
      /// non-negative segment index count, and analogs whose GetSupportByType gives null are
      /// skipped. The segment itself is among those compared. Returns whether any member was found.
      /// </summary>
      private static bool GetSegmentAssociatedMembers(LoadCells origLC, CellSegments cellSeg, out List<Tuple<LineSeg, IWallMember>> associations)
      {
         associations = new List<Tuple<LineSeg, IWallMember>>();
         LineSeg cellSegmentA = cellSeg.ACellSegment;
         foreach (CellSegments otherCellSeg in origLC.CellSegmentsList)
         {
            LineSeg overlap;
            if (otherCellSeg.ACellSegment.Overlap(cellSegmentA, Shared.Units.ToleranceDistance, out overlap, 0.0025f) && otherCellSeg.ConnectionCA != null && otherCellSeg.IndexCASegment > -1)
            {
               IWallMember member = otherCellSeg.ConnectionCA.GetSupportByType<IWallMember>();

               if (member != null)
               {
                  Tuple<LineSeg, IWallMember> association = new Tuple<LineSeg, IWallMember>(overlap, member);
                  associations.Add(association);
               }
            }
         }
         return associations.Count > 0;
      }

      /// <summary>
      /// Routes each transfer load by kind. Any load that cannot be placed turns allLoadsApplied
      /// false and is added whole to the unapplied list, while pieces of it already placed stay in
      /// the returned mapping.
      /// </summary>
      private IEnumerable<KeyValuePair<IModeledLoad, IModeledWallMember>> ApplyInPlaneLoadToMembers(IEnumerable<IModeledLoad> loads, List<ILoadCell> cells, float systemLoadIgnoranceAllowance, out bool allLoadsApplied)
      {
         allLoadsApplied = true;
         var loadMapping = new List<KeyValuePair<IModeledLoad, IModeledWallMember>>();
         // For each point load, find the member its located on, making the point more robust if it falls in the area between two members.
         foreach (IModeledLoad load in loads)
         {
            bool loadWasApplied;
            if (load.IsConcentratedLoad)
            {
               loadWasApplied = ApplyInPlaneConcentratedLoadToMembers(load, cells, systemLoadIgnoranceAllowance, loadMapping);
            }
            else
            {
               loadWasApplied = ApplyInPlaneDistributedLoadToMembers(load, cells, systemLoadIgnoranceAllowance, loadMapping);
            }

            if (!loadWasApplied)
            {
               allLoadsApplied = false;
               AddUnappliedLoad(load);
            }
         }

         return loadMapping;
      }

      /// <summary>
      /// Places a point load. Member cells are tried from the highest reference segment down, and
      /// the first whose polygon contains the point within tolerance gets the whole load at the
      /// same position. If no member cell holds it, the first LoadCells containing the point gets
      /// it as a small area load through ApplyPolyLoadToCell. Every load emitted is vertical,
      /// whatever the incoming direction. Returns false when no cell contains the point.
      /// </summary>
      private bool ApplyInPlaneConcentratedLoadToMembers(IModeledLoad load, List<ILoadCell> cells, float systemLoadIgnoranceAllowance, List<KeyValuePair<IModeledLoad, IModeledWallMember>> loadMapping)
      {
         // Only the first magnitude and the first location are read.
         float loadValue = load.Load[0];

         LormeNix.Geometry.Point2D suiteSpacePt = load.Location[0];
         FPoint fpt = PointFromSuite(suiteSpacePt);

         // Sorted by the higher end of each reference segment, highest first, so upper members are
         // tried before lower ones.
         var sortedCells = from member in cells.OfType<MemberLoadCell<IWoodWallMember>>() orderby -Math.Max(member.ReferenceSegment[0].Y, member.ReferenceSegment[1].Y) select member as ILoadCell;

         // Find the first cell in which the center of the load resides.
         foreach (MemberLoadCell<IWoodWallMember> cell in sortedCells)
         {
            if (cell.CellPolygon.IsPointInside(fpt, true, Shared.Units.ToleranceDistance))
            {
               // If the the load location is on a plate, check if it is also on a stud.
               // Studs take precedence - this prevents a problem where conc. loads appear on plates more than once, resulting in duplicate loading.
               if (cell.Member.Type == MemberType.Stud || cell.Member.Type == MemberType.Mullion)
               {
                  // A stud or mullion gives way when the point also lies in a plate cell that
                  // touches it. Such a plate comes later in the same loop, since an earlier one
                  // would already have taken the load.
                  bool continueToNextCell = false;
                  foreach (MemberLoadCell<IWoodWallMember> otherCell in sortedCells)
                  {
                     if (otherCell.Member.Type != MemberType.Plate)
                     {
                        continue;
                     }
                     if (otherCell.CellPolygon.IsPointInside(fpt, true, Shared.Units.ToleranceDistance) && cell.CellPolygon.Intersect(otherCell.CellPolygon))
                     {
                        // Also located on a plate - stop processing this cell and go to the next.
                        continueToNextCell = true;
                        break;
                     }
                  }
                  if (continueToNextCell)
                  {
                     continue;
                  }

               }

               var memberLoad = new ConcentratedWallLoad(loadValue, suiteSpacePt, load.LoadOrigin, load.LoadSource, load.LoadSourceID, load.TypeLoad, LoadApplicationDirection.Vertical, load.UserLoadName, load.UserLoadID, load.UserLoadNote);
               loadMapping.Add(new KeyValuePair<IModeledLoad, IModeledWallMember>(memberLoad, (IModeledWallMember)cell.Member));

               return true;
            }
         }

         // No member was found that the load fell within its boundaries.
         // Now test load against load cells.
         foreach (var cell in cells.OfType<LoadCells>())
         {
            if (cell.CellPolygon.IsPointInside(fpt, true, Shared.Units.ToleranceDistance))
            {
               // The point load is spread over a square of the constant side, centred on the
               // point, reaching half the side each way.
               float halfLoadLocationWidth = DefaultConstants.LoadEquivalences.PointLoadToAreaLoadSide * 0.5f;
               var cellForLoading = new PolygonN(fpt.Translation(halfLoadLocationWidth, halfLoadLocationWidth), fpt.Translation(halfLoadLocationWidth, -halfLoadLocationWidth), fpt.Translation(-halfLoadLocationWidth, -halfLoadLocationWidth), fpt.Translation(-halfLoadLocationWidth, halfLoadLocationWidth));
               // Clipping to the cell trims the square near cell edges; the smaller area raises
               // the pressure, so the total still equals the load.
               var polygonForLoading = cell.CellPolygon.ClipConvexToConvex(cellForLoading);
               // Convert from square inches to square feet
               float areaOfPoly = polygonForLoading.Area() * UnitsFactory.DefaultInstance.DistanceToSuite(1) * UnitsFactory.DefaultInstance.DistanceToSuite(1);
               // Example: a load of 100 over a clipped area of 4 gives a pressure of 25 at every
               // vertex.
               float cellLoadingPressure = loadValue / areaOfPoly;

               List<float> cellIntensities = new List<float>();
               for (int i = 0; i < polygonForLoading.NumPoints; i++)
               {
                  cellIntensities.Add(cellLoadingPressure);
               }

               // Only the first LoadCells holding the point is used, and its result is the
               // method's result.
               return ApplyPolyLoadToCell(wall, cell, polygonForLoading, cellIntensities, load.LoadSource, load.LoadSourceID, LoadApplicationDirection.Vertical, load.LoadOrigin, load.TypeLoad, systemLoadIgnoranceAllowance, loadMapping, load.UserLoadName, load.UserLoadID, load.UserLoadNote);
            }
         }

         // Load was not applied.
         return false;
      }

      /// <summary>
      /// Places a distributed load by cutting its line into the parts that lie in each cell. Member
      /// cells, highest first, take their parts as distributed vertical loads, with magnitudes
      /// interpolated along the original line; studs and mullions give up parts that also lie in
      /// plate cells touching them. LoadCells take what is left as strips turned into pressure.
      /// Returns true as soon as nothing is left, or, at the end, if what remains after dropping
      /// negligible ceiling pieces is under 2% of the load's length.
      /// </summary>
      private bool ApplyInPlaneDistributedLoadToMembers(IModeledLoad load, List<ILoadCell> cells, float systemLoadIgnoranceAllowance, List<KeyValuePair<IModeledLoad, IModeledWallMember>> loadMapping)
      {
         FPoint loadStart = PointFromSuite(load.Location[0]);
         FPoint loadEnd = PointFromSuite(load.Location[1]);

         LineSeg loadSeg = new LineSeg(loadStart, loadEnd);

         // Parts of the load line not yet given to any cell; each placed part is cut from this
         // list.
         ArrayList remainingLoadSegs = new ArrayList();
         remainingLoadSegs.Add(loadSeg);

         List<ILoadCell> orderedCells = new List<ILoadCell>(from member in cells.OfType<MemberLoadCell<IWoodWallMember>>() orderby -Math.Max(member.ReferenceSegment[0].Y, member.ReferenceSegment[1].Y) select member as ILoadCell);

         // For each cell find the overlap between the cell and the membership segments...
         foreach (MemberLoadCell<IWoodWallMember> cell in orderedCells)
         {
            ArrayList overlapLines = new ArrayList();
            for (int i = 0; i < remainingLoadSegs.Count; i++)
            {
               LineSeg unOverlapLine = (LineSeg)remainingLoadSegs[i];
               // Parts of this remaining segment that lie inside the member's cell polygon.
               ArrayList overlapLinesOT = cell.CellPolygon.FindLineSegments(unOverlapLine, Shared.Units.ToleranceDistance);
               // If the the load location is on a plate, check if it is also on a stud.
               // Studs take precedence - this prevents a problem where conc. loads appear on plates more than once, resulting in duplicate loading.
               if (cell.Member.Type == MemberType.Stud || cell.Member.Type == MemberType.Mullion)
               {
                  foreach (MemberLoadCell<IWoodWallMember> otherCell in orderedCells)
                  {
                     if (otherCell.Member.Type != MemberType.Plate)
                     {
                        continue;
                     }
                     if (cell.CellPolygon.Intersect(otherCell.CellPolygon))
                     {
                        foreach (LineSeg overlapLineSeg in otherCell.CellPolygon.FindLineSegments(unOverlapLine, Shared.Units.ToleranceDistance))
                        {
                           overlapLinesOT = overlapLineSeg.RemoveOverlapFromSegmentList(overlapLinesOT, Shared.Units.ToleranceDistance);
                        }
                     }
                  }
               }

               // Gathered across all remaining segments before any is cut, so the cutting below
               // does not disturb this scan.
               overlapLines.AddRange(overlapLinesOT);
            }

            foreach (LineSeg newSeg in overlapLines)
            {
               remainingLoadSegs = newSeg.RemoveOverlapFromSegmentList(remainingLoadSegs, Shared.Units.ToleranceDistance);

               // Update the load mapping with the multiple loads.
               float start, end;
               // Magnitudes are interpolated by distance from the load start. Example: a load from
               // 0 to 100 over length 200 gives a part from 50 to 150 the magnitudes 25 and 75.
               // Equal end magnitudes are copied as they are.
               if (load.Load[0] != load.Load[1])
               {
                  float loadLength = loadSeg.Length();
                  start = load.Load[0] + (load.Load[1] - load.Load[0]) * (newSeg[0].Distance(loadStart) / loadLength);
                  end = load.Load[0] + (load.Load[1] - load.Load[0]) * (newSeg[1].Distance(loadStart) / loadLength);
               }
               else
               {
                  start = load.Load[0];
                  end = load.Load[1];
               }

               LineSeg overlapInner = new LineSeg(newSeg);
               LormeNix.Geometry.Point2D startSuite = PointToSuite(overlapInner[0]);
               LormeNix.Geometry.Point2D endSuite = PointToSuite(overlapInner[1]);

               var memberLoad = new DistributedWallLoad(start, end, startSuite, endSuite, load.LoadOrigin, load.LoadSource, load.LoadSourceID, load.TypeLoad, LoadApplicationDirection.Vertical, load.UserLoadName, load.UserLoadID, load.UserLoadNote);
               loadMapping.Add(new KeyValuePair<IModeledLoad, IModeledWallMember>(memberLoad, (IModeledWallMember)cell.Member));
            }
            // Stops as soon as the whole line has been placed.
            if (remainingLoadSegs.Count == 0)
            {
               return true;
            }
         }

         foreach (var cell in cells.OfType<LoadCells>())
         {
            ArrayList overlapLines = new ArrayList();

            for (int i = 0; i < remainingLoadSegs.Count; i++)
            {
               LineSeg unOverlapLine = (LineSeg)remainingLoadSegs[i];
               overlapLines.AddRange(cell.CellPolygon.FindLineSegments(unOverlapLine, Shared.Units.ToleranceDistance));
            }

            foreach (LineSeg newSeg in overlapLines)
            {
               remainingLoadSegs = newSeg.RemoveOverlapFromSegmentList(remainingLoadSegs, Shared.Units.ToleranceDistance);

               // The strip width in suite length; dividing a force per length by it gives a
               // pressure. Example: a width that converts to 0.5 turns 10 into 20.
               float loadLocationWidth = DefaultConstants.LoadEquivalences.LineLoadToAreaLoadWidth;
               float conversionFactor = UnitsFactory.DefaultInstance.DistanceToSuite(loadLocationWidth);

               // Update the load mapping with the multiple loads.
               float start, end;
               if (load.Load[0] != load.Load[1])
               {
                  float loadLength = loadSeg.Length();
                  start = (load.Load[0] + (load.Load[1] - load.Load[0]) * (newSeg[0].Distance(loadStart) / loadLength)) / conversionFactor;
                  end = (load.Load[0] + (load.Load[1] - load.Load[0]) * (newSeg[1].Distance(loadStart) / loadLength)) / conversionFactor;
               }
               else
               {
                  start = load.Load[0] / conversionFactor;
                  end = load.Load[1] / conversionFactor;
               }

               // Two parallels at plus and minus half the width form a strip around the part. The
               // intensities follow its corners (start, end, end, start), so each end of the strip
               // carries its own magnitude.
               LineSeg lineLoadSegA = newSeg.ParallelDis(loadLocationWidth * 0.5f);
               LineSeg lineLoadSegB = newSeg.ParallelDis(-loadLocationWidth * 0.5f);
               PolygonN cellForLoading = new PolygonN(lineLoadSegA[0], lineLoadSegA[1], lineLoadSegB[1], lineLoadSegB[0]);
               var intensities = new List<float>();
               intensities.Add(start);
               intensities.Add(end);
               intensities.Add(end);
               intensities.Add(start);
               // The part has already been cut from the remaining list, so it counts as placed
               // whether or not this call records a load.
               ApplyPolyLoadToCell(wall, cell, cellForLoading, intensities, load.LoadSource, load.LoadSourceID, LoadApplicationDirection.Vertical, load.LoadOrigin, load.TypeLoad, systemLoadIgnoranceAllowance, loadMapping, load.UserLoadName, load.UserLoadID, load.UserLoadNote);
            }

            if (remainingLoadSegs.Count == 0)
            {
               return true;
            }
         }

         // Pieces dropped here count as placed in the check below.
         RemoveNegligibleCeilingLoads(remainingLoadSegs, load, loadSeg);

         // totalPressure holds the total length still unplaced. Example: a load 100 long with 1.5
         // left gives 0.015, under 0.020, so true; with 3 left it gives 0.03, so false.
         float totalPressure = 0.0f;
         foreach (LineSeg origSeg in remainingLoadSegs)
         {
            totalPressure += origSeg.Length();
         }
         if (totalPressure / loadStart.Distance(loadEnd) < 0.020f)
         {
            return true;
         }
         else
         {
            return false;
         }
      }

      /// <summary>
      /// Drops leftover pieces of a load whose source is a ceiling. A piece goes only when it is
      /// shorter than allowableDistBeyondWall, lies entirely beyond one end of the wall in X, has
      /// an average interpolated magnitude smaller in size than allowableLoad, and its source
      /// entity's parent is an IPlane marked as a ceiling.
      /// </summary>
      private void RemoveNegligibleCeilingLoads(ArrayList remainingLoadSegs, IModeledLoad load, LineSeg loadSeg)
      {
         // Removal waits until after the loop, since changing an ArrayList while enumerating it
         // throws.
         List<LineSeg> loadsToRemove = new List<LineSeg>();
         foreach (LineSeg loadSegment in remainingLoadSegs)
         {
            // Only look at loads that are short
            if (loadSegment.Length() < allowableDistBeyondWall)
            {
               // Taking min and max makes the test work whichever way the wall runs.
               float startX = Math.Min(wall.StartMostX, wall.EndMostX);
               float endX = Math.Max(wall.StartMostX, wall.EndMostX);

               float lsSegStartPointX = Math.Min(loadSegment.StartPoint.X, loadSegment.EndPoint.X);
               float lsSegEndPointX = Math.Max(loadSegment.StartPoint.X, loadSegment.EndPoint.X);

               // The piece must end at or before the wall's low X, or start at or beyond its high
               // X, within tolerance.
               if (lsSegEndPointX.IsLessThanOrEqual(startX, Shared.Units.ToleranceDistance) || lsSegStartPointX.IsGreaterThanOrEqual(endX, Shared.Units.ToleranceDistance))
               {
                  float totalLength = loadSeg.Length();
                  // Interpolated from the start of the original load line, as in the cell passes.
                  float startLoad = load.Load[0] + (load.Load[1] - load.Load[0]) * loadSegment[0].Distance(loadSeg[0]) / totalLength;
                  float endLoad = load.Load[0] + (load.Load[1] - load.Load[0]) * loadSegment[1].Distance(loadSeg[0]) / totalLength;

                  if (Math.Abs((startLoad + endLoad) / 2.0f) < allowableLoad)
                  {
                     // Looks the source up through the static cache; with no entity, or with a
                     // parent that is not a plane, the piece stays.
                     IEntity loadSource = this.FindLoadSourceEntity(load.LoadSourceID);
                     IPlane plane = loadSource == null ? null : loadSource.Parent as IPlane;
                     if (plane != null && plane.Properties.IsCeiling)
                     {
                        loadsToRemove.Add(loadSegment);
                     }
                  }
               }
            }
         }
         foreach (LineSeg lineSeg in loadsToRemove)
         {
            remainingLoadSegs.Remove(lineSeg);
         }
      }

      /// <summary>
      /// Draws the cached load cells for debugging, only under a system trace or the Alpha
      /// configuration, and returns false otherwise. It also returns false when there is no cached
      /// cell list or the first one is empty. Out-of-plane cells are drawn with the roof load cell
      /// masks and material cells with the decking masks, and true is returned even when neither
      /// list is set.
      /// </summary>
      internal bool DrawDefaultWallDesignLoadCells(GroupPrimitive gp)
      {
         if (!Daldaren.Security.SecurityChecker.IsSystemTrace && !Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Alpha))
         {
            return false;
         }

         // Only the cache's first entry is checked for cells; the drawing itself uses the two
         // stored lists.
         IEnumerable<ILoadCell> loadCells =
            this.memberToLoadCellsMapping != null && this.memberToLoadCellsMapping.Count > 0 ?
                this.memberToLoadCellsMapping.First().Value :
                Enumerable.Empty<ILoadCell>();

         if (!loadCells.Any())
         {
            return false;
         }

         if (this.outOfPlaneLoadsCells != null && this.outOfPlaneLoadsCells.Any())
         {
            Mask maskCellArea = Types.MaskDetail(FamilyType.ProfileDynamicPrimitives, (EngineeringLineID)ProfileDynamicPrimitiveType.RoofDesignLoadCellsArea);
            Mask maskCellStrongAxisDirection = Types.MaskDetail(FamilyType.ProfileDynamicPrimitives, (EngineeringLineID)ProfileDynamicPrimitiveType.RoofDesignLoadCellsStrongAxisDirection);
            Mask maskCellUnsupportedEdge = Types.MaskDetail(FamilyType.ProfileDynamicPrimitives, (EngineeringLineID)ProfileDynamicPrimitiveType.RoofDesignLoadCellsUnsupportedEdge);

            this.DrawWallDesignLoadCells(this.outOfPlaneLoadsCells, maskCellArea, maskCellStrongAxisDirection, maskCellUnsupportedEdge, gp);
         }

         if (this.materialLoadsCells != null && this.materialLoadsCells.Any())
         {
            Mask maskCellArea = Types.MaskDetail(FamilyType.ProfileDynamicPrimitives, (EngineeringLineID)ProfileDynamicPrimitiveType.DeckingLoadsCellsArea);
            Mask maskCellStrongAxisDirection = Types.MaskDetail(FamilyType.ProfileDynamicPrimitives, (EngineeringLineID)ProfileDynamicPrimitiveType.DeckingLoadsCellsStrongAxisDirection);
            Mask maskCellUnsupportedEdge = Types.MaskDetail(FamilyType.ProfileDynamicPrimitives, (EngineeringLineID)ProfileDynamicPrimitiveType.DeckingLoadsCellsUnsuportedEdge);

            this.DrawWallDesignLoadCells(this.materialLoadsCells, maskCellArea, maskCellStrongAxisDirection, maskCellUnsupportedEdge, gp);
         }

         return true;
      }


      /// <summary>
      /// Draws each cell polygon filled with a palette colour and, for LoadCells, adds its strong
      /// axis and unsupported edges.
      /// </summary>
      private void DrawWallDesignLoadCells(IEnumerable<ILoadCell> cells, Mask maskCellArea, Mask maskCellStrongAxisDirection, Mask maskCellUnsupportedEdge, GroupPrimitive gp)
      {
         int colorIndex = -1;
         foreach (ILoadCell cell in cells)
         {
            ++colorIndex;

            // Colours cycle through seven palette entries, so the eighth cell reuses the first
            // colour.
            Color fillColor = RuntimeDrawingDataManager.GetPaletteFillColor(colorIndex % 7);
            // An alpha of 128 out of 255 makes the fill half transparent.
            Color shadedColor = Color.FromArgb(128, fillColor);

            ColorLineStyleInfo colorInfo = new ColorLineStyleInfo(shadedColor,
                                                                  fillColor,
                                                                  1,
                                                                  1,
                                                                  null);
            ColorLineStyleInfo colorInfoDark = new ColorLineStyleInfo(shadedColor,
                                                                      Color.Black,
                                                                      1,
                                                                      1,
                                                                      null);
            ColorLineStyleInfo colorInfoUnsupported = new ColorLineStyleInfo(Color.Red,
                                                                      Color.Red,
                                                                      1,
                                                                      5,
                                                                      null);

            // Move the member load cell to reside on the wall.
            var translatedCell = cell.CellPolygon;

            //translate the polygon from Membership coord to wall coord using translation
            translatedCell = translatedCell.Translation((float)0, (float)wall.BottomHeightLocal());

            // Cells live in coordinates with the wall bottom at zero, so they were shifted up by
            // the wall's bottom height before drawing, and the centre is taken in wall
            // coordinates.
            FPoint cellCenter = translatedCell.Centre();

            PolyLine plCell = new PolyLine(maskCellArea, translatedCell);
            plCell.FillMask = maskCellArea;
            plCell.ColorLineStyle = colorInfo;
            plCell.NeverDrawnSelected = true;

            gp.Primitives.Add(plCell);

            LoadCells framingCell = cell as LoadCells;
            if (framingCell != null)
            {
               this.DrawLoadCell(framingCell, maskCellStrongAxisDirection, maskCellUnsupportedEdge, colorInfo, colorInfoDark, colorInfoUnsupported, cellCenter, gp);
            }
         }
      }

      /// <summary>
      /// Adds a double-headed arrow along the strong axis at the cell centre, when the cell has
      /// one, and a red line on each cell edge that gives no support.
      /// </summary>
      private void DrawLoadCell(LoadCells loadCell, Mask maskCellStrongAxisDirection, Mask maskCellUnsupportedEdge, ColorLineStyleInfo colorInfo, ColorLineStyleInfo colorInfoDark, ColorLineStyleInfo colorInfoUnsupported, FPoint cellCenter, GroupPrimitive gp)
      {
         float lengthOfUnsupportedLines = 3 * Shared.Units.TolQuarterInchToInternal;

         if (loadCell.StrongAxis != null)
         {
            float strongAxisRange = Shared.Units.TolInchToInternal;
            var lineDirection = loadCell.StrongAxis.LineDirection;

            // The arrow reaches TolInchToInternal each way from the centre along the strong axis.
            FPoint strongAxisPt0 = new FPoint(cellCenter.X + lineDirection.X * strongAxisRange,
                                              cellCenter.Y + lineDirection.Y * strongAxisRange);
            FPoint strongAxisPt1 = new FPoint(cellCenter.X - lineDirection.X * strongAxisRange,
                                              cellCenter.Y - lineDirection.Y * strongAxisRange);
            LineSeg strongAxisLineSeg = new LineSeg(strongAxisPt0, strongAxisPt1);
            PolygonN strongAxisArrowPoly = CreateStrongAxisArrowPoly(strongAxisLineSeg);

            PolyLine plStrongAxis = new PolyLine(maskCellStrongAxisDirection, strongAxisArrowPoly);
            plStrongAxis.FillMask = maskCellStrongAxisDirection;
            plStrongAxis.ColorLineStyle = colorInfoDark;
            gp.Primitives.Add(plStrongAxis);
         }

         foreach (CellSegments cs in loadCell.CellSegmentsList)
         {
            // Edges that provide support, or have no segment, are not drawn.
            if (!cs.ProvidesSupport && cs.ACellSegment != null)
            {
               FPoint startPt = cs.ACellSegment.StartPoint;
               // Draw around the cell for unbearing ones

               FPoint endPt = cs.ACellSegment.EndPoint;

               // The edge is shifted to wall coordinates to match cellCenter, which the caller
               // already shifted.
               startPt = startPt.Translation(0, this.wall.BottomHeightLocal());
               endPt = endPt.Translation(0, this.wall.BottomHeightLocal());


               LineEq lineEquationAround = new LineEq(startPt, endPt);
               FPoint ptProj = lineEquationAround.Project(cellCenter);

               FPoint direction = (cellCenter - ptProj).NormalizedVector();

               PointF[] pts = new PointF[4];
               pts[0] = (PointF)startPt;
               pts[1] = (PointF)endPt;
               pts[2] = (PointF)endPt.Translation(direction.X * lengthOfUnsupportedLines, direction.Y * lengthOfUnsupportedLines);
               pts[3] = (PointF)startPt.Translation(direction.X * lengthOfUnsupportedLines, direction.Y * lengthOfUnsupportedLines);

               Line line3 = new Line(maskCellUnsupportedEdge, pts[0], pts[1]);
               line3.ColorMask = maskCellUnsupportedEdge;
               line3.ColorLineStyle = colorInfoUnsupported;
               gp.Primitives.Add(line3);
            }
         }
      }

      /// <summary>
      /// Builds a closed outline of a double-headed arrow about the segment. The shaft is bounded
      /// by lines offset TolQuarterInchToInternal to either side, the heads reach half of
      /// TolInchHalfInchToInternal to either side, and the tips are points found with
      /// FindPointDistFromEnd from each end. The ten points run from the start tip along one side
      /// to the end tip and back along the other.
      /// </summary>
      private static PolygonN CreateStrongAxisArrowPoly(LineSeg strongAxisLineSeg)
      {
         LineSeg shaftSide = strongAxisLineSeg.ParallelDis(Shared.Units.TolQuarterInchToInternal);
         LineSeg headSide = strongAxisLineSeg.ParallelDis(0.5f * Shared.Units.TolInchHalfInchToInternal);
         LineSeg otherShaftSide = strongAxisLineSeg.ParallelDis(-Shared.Units.TolQuarterInchToInternal);
         LineSeg otherHeadSide = strongAxisLineSeg.ParallelDis(-0.5f * Shared.Units.TolInchHalfInchToInternal);

         PolygonN arrowPoly = new PolygonN();
         FPoint headStart = headSide.PerpPoint(strongAxisLineSeg[0]);
         FPoint headEnd = headSide.PerpPoint(strongAxisLineSeg[1]);
         FPoint otherHeadEnd = otherHeadSide.PerpPoint(strongAxisLineSeg[1]);
         FPoint otherHeadStart = otherHeadSide.PerpPoint(strongAxisLineSeg[0]);
         FPoint startTip = strongAxisLineSeg.FindPointDistFromEnd(-Shared.Units.TolInchHalfInchToInternal, 0);
         FPoint endTip = strongAxisLineSeg.FindPointDistFromEnd(-Shared.Units.TolInchHalfInchToInternal, 1);

         // Walk around the double-headed arrow outline.
         arrowPoly.AddPoint(startTip);
         arrowPoly.AddPoint(otherHeadStart);
         arrowPoly.AddPoint(otherShaftSide[0]);
         arrowPoly.AddPoint(otherShaftSide[1]);
         arrowPoly.AddPoint(otherHeadEnd);
         arrowPoly.AddPoint(endTip);
         arrowPoly.AddPoint(headEnd);
         arrowPoly.AddPoint(shaftSide[1]);
         arrowPoly.AddPoint(shaftSide[0]);
         arrowPoly.AddPoint(headStart);
         return arrowPoly;
      }
   }
}
