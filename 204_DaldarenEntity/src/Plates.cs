/*
 * Builds and maintains the plate layers of a wood wall, together with an optional header assembly.
 * Fabricate refreshes the PlateRow children and passes one shared collection of available regions
 * to FabricatePlate for the outer plate, then the inner plates, then the header. After that it
 * applies each row's holdbacks and plate splits. AutoSplicePlates cuts plate members longer than
 * the maximum length at splice lines chosen by CalculatePlateBreaks. Those lines avoid zones
 * around breaks in the neighbouring row and in the opposite plate component, and can be moved to
 * studs or header segments. The nested HoldBack is a pooled end-setback value, PlateSplit records
 * a cut range on a row, and PlateSpliceFabricator builds the cutting plane for zero-length
 * splices. The serialization constructor keeps legacy splits and holdbacks in fields that
 * ConvertLegacySplits and CleanUpPlateRows later move into plate rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using Lormenix.Design;
using LormeNix.DisplayProperties;
using LormeNix.Geometry.Objects;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Settings;
using LormeNix.Truss.Helper.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.SuiteHelpers;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;
using Daldaren.Engineering;
using FloatingPointExtensions = global::FloatingPointExtensions;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace Daldaren.Entity
{
	/// <summary>
	/// Abstract plate component of a wall. Subclasses supply the plate properties, member types,
	/// material sizes, FabricatePlate, the header member offset and the header property update.
	/// This base class owns the plate rows, the header entity, the splitting and splicing logic and
	/// the header queries.
	/// </summary>
	[Serializable]
	public abstract class Plates : WoodWallComponentEntity, IEditablePlates, IContainHeaderInfo
	{
      #region Fields

      /// <summary>
      /// Backs PlateStartHoldback. This field is separate from the holdbacks stored on the outer
      /// plate row. PlateLeftHoldBack and PlateRightHoldBack map onto this field or onto
      /// plateEndHoldback, depending on which wall end is on the left or right.
      /// </summary>
      private HoldBack plateStartHoldback;
      private HoldBack plateEndHoldback;
      /// <summary>
      /// Set by AddPlateSplit when a user-defined split is added and by any deletion in
      /// DeletePlateSplice. Cleared by RemoveAllUserDefinedSplits. Fabricate does not read this
      /// flag: it checks the parent wall's WallPlatesContainUserModifiedCutting when deciding
      /// whether to drop temporary splits.
      /// </summary>
      private bool containsUserModifiedCutting;

      #endregion

     #region Constructors

		public Plates()
		{
          // Both ends start from the shared zero, non-user-defined HoldBack. Sharing one object is
          // harmless because HoldBack only has private setters.
          this.plateStartHoldback       = HoldBack.DefaultInstance;
          this.plateEndHoldback         = HoldBack.DefaultInstance;
		}

      /// <summary>
      /// <see cref="Plates(Lormenix.Geometry.Objects.Rectangle2DCollection)"/>
      /// </summary>
      public Plates(Region2DCollection sourceRegion) : base(sourceRegion)
      {
          this.plateStartHoldback       = HoldBack.DefaultInstance;
          this.plateEndHoldback         = HoldBack.DefaultInstance;
      }

		/// <summary>
		/// <c>Plates</c> constructor, used by serializer
		/// </summary>
      public Plates(HoldBack startHoldback, HoldBack endHoldback)
      {
          // Stored exactly as passed, without interning or a null check, unlike the values
          // produced by the HoldBack factories.
          this.plateStartHoldback       = startHoldback;
          this.plateEndHoldback         = endHoldback;
      }

      /// <summary>
      /// Copy Constructor
      /// </summary>
      /// <param name="platesToCopy"></param>
      protected Plates(Plates platesToCopy) : base(platesToCopy)
      {
          // Holdbacks are shared by reference with the source. HoldBack cannot be changed from
          // outside, so a later edit replaces the reference and does not alter the copy's value.
          this.plateStartHoldback = platesToCopy.PlateStartHoldback;
          this.plateEndHoldback = platesToCopy.PlateEndHoldback;
          this.containsUserModifiedCutting = platesToCopy.containsUserModifiedCutting;
      }

      #endregion

      #region Abstract Members

      /// <summary>
      /// Gets the plate properties of this instance.
      /// </summary>
      public abstract PlateProperties Properties
      {
          get;
      }

      /// <summary>
      /// Produces the regions of one plate layer from the given available regions. Fabricate passes
      /// true for addMaterial and UpdateUserModifiedRegions passes false. Header plates pass the
      /// inverse of UserModified. Every returned collection is added to _regions.
      /// </summary>
      protected abstract Region2DCollection FabricatePlate(MemberType type, Region2DCollection regionsToUse, bool addMaterial, PlateType plateType);

      protected abstract MemberType OuterPlateMemberType
      {
          get;
      }

      protected abstract MemberType PlateMemberType
      {
          get;
      }

      public abstract float PlateMaterialDepth
      {
          get;
      }

      public abstract float OuterPlateMaterialDepth
      {
          get;
      }

      public abstract float PlateMaterialWidth
      {
          get;
      }

      public abstract float OuterPlateMaterialWidth
      {
          get;
      }

      protected abstract NonDesignMaterialSelection MaterialSelection
      {
          get;
      }

      public abstract override string EntityName
      {
          get;
      }

      public abstract override string EntityTypeName
      {
          get;
      }

      public abstract override LormeNix.DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties
      {
          get;
      }

      /// <summary>
      /// When true, ProcessWallHeader creates and fabricates the header assembly. When false,
      /// UpdatePlateRows removes any existing IHeader child on the next full fabrication.
      /// </summary>
      public abstract bool CreateHeader
      {
          get;
      }

      #endregion

      #region Class Properties

      /// <summary>
      /// Returns a collection of the plate rows of this instance.
      /// </summary>
      protected EntityCollection PlateRows
      {
          get
          {
              // Queried again on every access, so callers see the rows created or removed by
              // GetPlateRow and UpdatePlateRows since their last read.
              return EntityEnumerableUtilities.GetAllEntitiesOfType(this.Entities, typeof(PlateRow), false);
          }
      }

      /// <summary>
      /// Gets the start-most X range value.
      /// <para><c>Note:</c> Max Y is the Y coordinate closer to the bottom left or Origin for local Engineering coordinate system</para>
      /// <para><c>Note:</c> min -> bottom-most, max -> top-most See also: Region.StartMostX</para>
      /// </summary>
      /// <value>The start-most X range value.</value>
      protected float StartMostX
      {
          // Reads the parent wall's range rather than this component's own regions. Holdback and
          // tie-plate calculations therefore measure from the wall's ends.
          get { return this.parentWall.StartMostX; }
      }

      /// <summary>
      /// Gets the end-most X range value.
      /// <para><c>Note:</c> Max Y is the Y coordinate closer to the bottom left or Origin for local Engineering coordinate system</para>
      /// <para><c>Note:</c> min -> bottom-most, max -> top-most See also: Region.EndMostX</para>
      /// </summary>
      /// <value>The end-most X range value.</value>
      protected float EndMostX
      {
          // Paired with StartMostX. EndMostX minus StartMostX is the fallback header width when no
          // King member exists.
          get { return this.parentWall.EndMostX; }
      }

      #endregion

      #region Structure and Fabrication

      /// <summary>
      /// The Fabricate method is responsible for completing all finishing
      /// operations on the Entity to take it from concept to reality as
      /// maybe a structure in reality.  This is where final calculations
      /// are done.  This function can be called multiple times
      /// to have the correct information available for the "Locked" State.
      /// <para><c>NOTE: Added 8/19/98 - All Entities must be fabricated in the Locked State (per Interface), but sometimes need to be fabricated in other states before that.</c></para>
      /// <para><c>NOTE: Added 10/09/98 - In some cases, parts of the fabricate function needs to be executed before fabrication.
      /// In order to acheive this, we have the following structure:
      /// <code>
      /// public override void Fabricate() 
      /// { 
      ///   FabricateComponents(); 
      ///   FabricateMe(); 
      /// }
      /// </code>
      /// </c></para>
      /// 
      /// </summary>
      public override void Fabricate()
      {
          // Collects the output of every layer during this pass. It is pushed into _regions in one
          // step at the end, so Regions never shows a half-built result from this method.
          var allRegions = new Region2DCollection();
          // Must run first. It clears the old members, removes unwanted rows, stray wall members
          // and an unneeded header, and creates every row the current properties call for, so
          // FabricatePlate finds its row.
          UpdatePlateRows(true);
          // Empties the stored regions so that output from a previous pass does not stay in
          // Regions alongside this one.
          _regions.Clear();

          // Works on a copy of AvailableRegions. The header step removes its regions from this
          // collection, and that must not change the source.
          var availRegions = new Region2DCollection(AvailableRegions);

          // do the outer plate first
          if (this.HasOuterPlate())
          {
              // The outer plate is fabricated before the inner plates and gets the available
              // regions first.
              allRegions.Add(FabricatePlate(this.OuterPlateMemberType, 
                   availRegions, true, PlateType.Outer));
          }

          for (int i = 0; i < Properties.PlateCount; i++)
          {
              // The plate-type sequence includes the outer plate at position 0 when one exists, so
              // inner plates are looked up one position later. For example, with an outer plate
              // and PlateCount 2, the loop asks for positions 1 and 2; without an outer plate it
              // asks for 0 and 1.
              PlateType pType = Properties.GetNthPlateType(this.Properties.HasOuterPlate ? i + 1 : i);
              allRegions.Add(FabricatePlate(this.PlateMemberType, availRegions, 
                   true, pType));
          }

          // The header is fabricated last among the region producers and uses whatever the plate
          // layers left in availRegions.
          Region2DCollection headerRegions = ProcessWallHeader(availRegions);

          allRegions.Add(headerRegions);

          _regions.Add(allRegions);

          // Holdbacks are fabricated only after all layer regions exist. Each row is called once
          // with true and once with false, both times with the parent wall's start-most and
          // end-most X.
          foreach (PlateRow row in this.PlateRows)
          {
              row.FabricateHoldback(true, this.parentWall.StartMostX, this.parentWall.EndMostX);
              row.FabricateHoldback(false, this.parentWall.StartMostX, this.parentWall.EndMostX);
          }

          // Temporary splits, such as those AutoSplicePlates adds, are discarded only when the
          // wall reports no user-modified cutting. Otherwise they are kept and fabricated in the
          // next loop.
          if (!this.parentWall.WallPlatesContainUserModifiedCutting)
          {
              this.ClearTemporaryPlateSplits();
          }

          // Splits are fabricated in a separate pass after every row's holdbacks and after the
          // temporary-split clean-up, so cleared splits are not applied.
          foreach (PlateRow row in this.PlateRows)
          {
              row.FabricatePlateSplits();
          }
      }

      /// <summary>
      /// Updates the markups.
      /// </summary>
      public virtual void UpdatePlateMarkups()
      {
          // no-op - we don't have any markups
      }

      /// <summary>
      /// Returns an empty collection when CreateHeader is false. Otherwise it ensures the header
      /// entity exists, builds its members, creates the header plate rows and fabricates the header
      /// plates. All of these draw on the same regionsToUse, which FabricateHeader shrinks.
      /// </summary>
      private Region2DCollection ProcessWallHeader(Region2DCollection regionsToUse)
      {
          Region2DCollection headerRegion = new Region2DCollection();
          
          if (this.CreateHeader)
          {
              this.CreateHeaderAssembly();

              headerRegion.Add(this.FabricateHeader(regionsToUse));

              // We need to use our regions stack here because we could
              // be in a situation where the wall could have multiple headers.
              this.UpdateHeaderPlateRows();
              
              // Header plate types are indexed from 0 with no outer-plate shift, unlike the wall
              // plates in Fabricate. HeaderPlateCount 3 asks for positions 0, 1 and 2.
              for (int i = 0; i < this.Properties.HeaderPlateCount; i++)
              {
                  PlateType pType = this.Properties.GetNthHeaderPlateType(i);
                  // Header plates get their material only while the wall is not user-modified. A
                  // user-modified wall keeps existing material and only has its regions rebuilt.
                  headerRegion.Add(this.FabricatePlate(MemberType.HeaderPlate, 
                    regionsToUse, !this.UserModified, pType));
              }
          }

          return headerRegion;
      }

      /// <summary>
      /// create the header assembly entity as a child of the wall entity.
      /// </summary>
      private void CreateHeaderAssembly()
      {
          // Adds a header only when no IHeader child exists. Repeated fabrication therefore keeps
          // a single header, which is the one the Header property returns.
          if (!EntityEnumerableUtilities.Contains(this.Entities, typeof(IHeader), false))
          {
              IHeader headerAssembly = new WoodWallHeader();
              this.AddEntity(headerAssembly);
          }

      }

      /// <summary>
      /// Relies on the Header property returning an entity, which ProcessWallHeader ensures by
      /// calling CreateHeaderAssembly first. Returns an empty collection when the parent is not an
      /// IWoodWall or the header style is not a HeaderStyleProperties.
      /// </summary>
      protected Region2DCollection FabricateHeader(Region2DCollection regionsToUse)
      {
          Region2DCollection headerRegions = new Region2DCollection();

          var wall = this.Parent as IWoodWall;
          if (null == wall)
          {
              return headerRegions;
          }

          HeaderProperties headerProp = this.Properties.WallHeaderProperties;
          var headerProps = GetHeaderDisplayProperties();
          var wallThickness = wall.Thickness;
          var headerStyleProps = headerProp.HeaderStyleProps;
          if (!(headerStyleProps is HeaderStyleProperties headerStyleProps1))
          {
              return headerRegions;
          }

          // Yields a table from each HeaderStyleMemberProperties to the FRect it occupies in the
          // cross section, for this wall thickness and the chosen header, filler, block, cap and
          // sill materials.
          var headerMemberCrossSections = headerStyleProps1.GetMemberCrossSections(wallThickness, headerProp.HeaderMaterial, 
               headerProp.HeaderFillerMaterial, wall.Materials.BlockMaterialPicker, 
               headerProp.HeaderCapMaterial, headerProp.HeaderSillMaterial, base.FacilityAccessor.FacilityID);

          // On a user-modified wall no new header members are created. The loop further down still
          // collects the regions of the header members that already exist.
          if (!this.UserModified)
          {
              // Each available region gets its own full set of header members, spanning from its
              // XStart to its XEnd.
              for (var i = 0; i < regionsToUse.Count; i++)
              {
                  var region = regionsToUse.GetItem(i);
                  var headerOffset = CalculateHeaderMemberOffset(region, headerMemberCrossSections);

                  // A LineEq with coefficients (-1, 0, x0) is the vertical line x = x0. The
                  // members are bounded by vertical lines at the region's start and end.
                  var innerLine = new LineEq(-1, 0, region.XStart);
                  var outerLine = new LineEq(-1, 0, region.XEnd);

                  foreach (HeaderStyleMemberProperties memProps in headerMemberCrossSections.Keys)
                  {
                      var rect = headerMemberCrossSections[memProps] as FRect;
                      // The subclass offset moves the whole cross section vertically. For example,
                      // a rectangle top of 4 with an offset of 96 places that member's top at 100.
                      var topOfMember = rect.Top + headerOffset;

                      AddMember(this.Header, memProps, rect, innerLine, outerLine, topOfMember, region.XStart, region.XEnd);
                  }
              }
          }


          // Collects the regions of every wall member under the header, including ones kept from a
          // user-modified wall. Header plates fabricated afterwards must avoid all of them.
          var membersToFollow = EntityEnumerableUtilities.Filter(((IEntityParent)this.Header).Entities, false, typeof(IWoodWallMember));
          foreach (IWoodWallMember m in membersToFollow)
          {
              headerRegions.Add(m.Regions);
          }

          // Removes the header's regions from the caller's collection, so the header plates that
          // ProcessWallHeader fabricates next cannot claim the same area.
          regionsToUse.Remove(headerRegions);

          return headerRegions;
      }

      /// <summary>
      /// Creates one header member per material ply inside the given cross-section rectangle. The
      /// members run horizontally from start to end at the given top height and are bounded by
      /// startLine and endLine.
      /// </summary>
      protected void AddMember(IHeader headerAssembly, HeaderStyleMemberProperties memProps, FRect rect, LineEq startLine, LineEq endLine, float top, float start, float end)
      {
          var left = rect.Left;
          var material = memProps.Material;

          // Caps and sills are always laid flat, whatever their OnEdgeMember setting says.
          var onEdge = (memProps.Type == HeaderStyleMemberType.CapOrSill)
                        ? false : memProps.OnEdgeMember;

          // On-edge members use the SelfLeft orientation and flat members use FaceRight. The
          // orientation decides which thinned dimension becomes thickness and which becomes depth.
          var layoutType =
               (onEdge == true)
                 ? OrientationModification.SelfLeft
                 : OrientationModification.FaceRight;
          
          var numMembers = material.SelectedMaterialPly;
          float thickness, depth;
          // Thickness and depth come back already thinned for the chosen orientation, so they can
          // differ from the material's nominal sizes.
          WallMemberProperties.CalculateThinnedDimensions(material, layoutType, out thickness, out depth);

          if (memProps.Type == HeaderStyleMemberType.CapOrSill)
          {
               // A cap or sill never gets deeper than its cross-section rectangle. For example, a
               // rectangle from 8.5 to 10 with a thinned depth of 3.5 gives a depth of 1.5.
               depth = System.Math.Min(rect.Top - rect.Bottom, depth);
          }

          // create a header member for each member in this set
          for (var ply = 0; ply < numMembers; ply++)
          {
              // The member line runs at half its depth below the top, so the member's upper face
              // lies at top. For example, top 100 with depth 3.5 gives a line at 98.25. Every ply
              // uses the same height.
              var topY = top - depth / 2;
              var segment = new LineSeg(new FPoint(start, topY), new FPoint(end, topY));

              // The member is built from the primary side reference and carries its own left
              // offset and orientation, so plies can differ only by left.
              var member = WoodWallMemberFactory.NewIMemberInstance(this, segment, CommonWallProperties.WallReferenceLine.PrimarySide, startLine, endLine,
                   WallMemberProperties.NewInstance(material, memProps.HeaderMemberType, 
                   MemberReduction.None, this.Properties.WallHeaderProperties.FabricateHeaderFromPrimarySide, 
                   left, layoutType, thickness, depth, WallMemberProductionStyle.None));

              // The factory may return null. That ply is then skipped, but the left offset still
              // advances for flat members.
              if (null != member)
              {
                  headerAssembly.AddEntity(member);
              }

              // Flat plies are stacked across the wall thickness. With thickness 1.5 and left 0,
              // three plies sit at 0, 1.5 and 3. On-edge plies all share the original left.
              if (!onEdge)
              {
                   left += thickness;
              }
          }
      }

      /// <summary>
      /// Calculate header member offset.
      /// </summary>
      /// <param name="startReg">Region 2 d.</param>
      /// <param name="table">Table.</param>
      /// <returns></returns>
      protected abstract float CalculateHeaderMemberOffset(Region2D startReg, Hashtable table);

        public Daldaren.Shared.DisplayProperties.IntersectionJobProperties IntersectionJobProperties
        {
            get
            {
                // Builds a new wrapper from the containing job's settings on every read. The
                // explicit cast requires ContainingJob to implement IPropertiesContainer of
                // ICommonJobSettings and throws InvalidCastException otherwise.
                return new Daldaren.Shared.DisplayProperties.IntersectionJobProperties(((IPropertiesContainer<ICommonJobSettings>)ContainingJob).CreatePropertiesType<Daldaren.Shared.DisplayProperties.DisplayIntersectionJobProperties>().Properties);
            }
        }

        /// <summary>
        /// Gets a copy of the regions of this instance.
        /// </summary>
        public override Region2DCollection Regions
        {
            get
            {
                // Returns a new collection built from _regions, so adding to or removing from the
                // result does not change the stored regions.
                return new Region2DCollection(_regions);
            }
        }

        /// <summary>
        /// Rebuilds the regions of the plates of a user modified wall.
        /// </summary>
        /// <param name="regionsToUse">The regions to use, or null to use the wall regions.</param>
        public void UpdateUserModifiedRegions(Region2DCollection regionsToUse)
        {
            // Follows the same layer order as Fabricate but passes false for addMaterial. It does
            // not touch rows, holdbacks or splits, so it only refreshes the geometry of a
            // user-modified wall.
            var allRegions = new Region2DCollection();
            _regions.Clear();

            PlateProperties props = this.Properties;

            if (null == regionsToUse)
            {
                // A null argument falls back to a copy of the wall regions. A collection supplied
                // by the caller is used directly and loses the header regions in
                // ProcessWallHeader.
                regionsToUse = new Region2DCollection(this.parentWall.WallRegions);
            }

            if (props.HasOuterPlate)
            {
                allRegions.Add(FabricatePlate(this.OuterPlateMemberType, regionsToUse, false, PlateType.Outer));
            }

            for (int i = 0; i < props.PlateCount; i++)
            {
                // Uses the same position shift as Fabricate: with an outer plate, inner plate i is
                // plate type position i + 1.
                PlateType pType = props.GetNthPlateType(props.HasOuterPlate ? i + 1 : i);
                allRegions.Add(FabricatePlate(this.PlateMemberType, regionsToUse, false, pType));
            }

            Region2DCollection headerRegions = ProcessWallHeader(regionsToUse);

            allRegions.Add(headerRegions);

            _regions.Add(allRegions);
        }

        #endregion 
        #region plate edge marking props convenience methods.
        #region markRowUndoRedoChanged

        /// <summary>
        /// Tells the job that this plate row has changed (just the row, not anything to do with the holdbacks at all, they belong to the row and its start/end edge.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected void MarkRowUndoRedoChanged(PlateRow row)
        {
            // Reports an UPDATE for the row itself. Every holdback setter and split edit in this
            // class calls this method after changing a row, so the change becomes visible to undo
            // and redo.
            this.EntityChanged(row, EntityChangeType.UPDATE);
        }
        #endregion
        #endregion
        #region Plate Regions I/O

        #region Plate Row/Edge Retrieval.
        protected OuterPlateRow GetOuterPlateRow(PlateType plateType)
        {
            // Null when no outer row exists or when the row is a plain PlateRow, which can happen
            // before CleanUpPlateRows converts a deserialized row.
            return this.GetPlateRow(plateType) as OuterPlateRow;
        }
        #endregion
        #region Outer Plate Relative Holdback Properties
        /// <summary>
        /// Gets or sets the plate holdback at the start of the wall which this plate applies to.
        /// </summary>
        public HoldBack OuterPlateStartHoldback
        {
            // Without an outer row the getter returns a zero, non-user-defined holdback and the
            // setter silently does nothing.
            get { OuterPlateRow row = this.GetOuterPlateRow(PlateType.Outer); return (null != row) ? row.StartHoldback : HoldBack.NewInstance(0f, false); }

            set
            {
                OuterPlateRow row = this.GetOuterPlateRow(PlateType.Outer);
                if (null != row)
                {
                    // The value goes onto the row, not into plateStartHoldback, so the outer plate
                    // and the inner plates keep separate holdbacks.
                    row.StartHoldback = value;

                    this.MarkRowUndoRedoChanged(row);
                }
            }
        }

        /// <summary>
        /// Gets or sets the plate holdback at the end of the wall which this plate applies to.
        /// </summary>
        public HoldBack OuterPlateEndHoldback
        {
            get { OuterPlateRow row = this.GetOuterPlateRow(PlateType.Outer); return (null != row) ? row.EndHoldback : HoldBack.NewInstance(0f, false); }

            set
            {
                OuterPlateRow row = this.GetOuterPlateRow(PlateType.Outer);
                if (null != row)
                {
                    row.EndHoldback = value;

                    this.MarkRowUndoRedoChanged(row);
                }
            }
        }

        /// <summary>
        /// Gets or sets the plate holdback of the left edge of the wall which this plate applies to.
        /// </summary>
        public HoldBack OuterPlateLeftHoldBack
        {
            get
            {
                // Translates a screen-side edge into a wall end. If the wall's left end is its
                // start, the left edge is the start holdback; otherwise it is the end holdback.
                if (this.parentWall.LeftEnd == WallInputEnd.Start)
                {
                    return OuterPlateStartHoldback;
                }
                else
                {
                    return OuterPlateEndHoldback;
                }
            }
            set
            {
                if (this.parentWall.LeftEnd == WallInputEnd.Start)
                {
                    OuterPlateStartHoldback = value;
                }
                else
                {
                    OuterPlateEndHoldback = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the plate holdback of the right edge of the wall this plate applies to.
        /// </summary>
        public HoldBack OuterPlateRightHoldBack
        {
            get
            {
                // Same mapping for the right edge. When RightEnd is Start, the right edge uses the
                // start holdback.
                if (this.parentWall.RightEnd == WallInputEnd.Start)
                {
                    return OuterPlateStartHoldback;
                }
                else
                {
                    return OuterPlateEndHoldback;
                }
            }
            set
            {
                if (this.parentWall.RightEnd == WallInputEnd.Start)
                {
                    OuterPlateStartHoldback = value;
                }
                else
                {
                    OuterPlateEndHoldback = value;
                }
            }
        }

        #endregion

        #region Plate Relative Holdback Properties
        /// <summary>
        /// Gets or sets the plate holdback at the start of the wall which this plate applies to.
        /// </summary>
        public HoldBack PlateStartHoldback
        {
            get { return this.plateStartHoldback; }
            // A plain field assignment. Unlike the outer-plate setters, it raises no change
            // notification and touches no row.
            set { this.plateStartHoldback = value; }
        }

        /// <summary>
        /// Gets or sets the plate holdback at the end of the wall which this plate applies to.
        /// </summary>
        public HoldBack PlateEndHoldback
        {
            get { return this.plateEndHoldback; }
            set { this.plateEndHoldback = value; }
        }

        /// <summary>
        /// Gets or sets the plate holdback of the left edge of the wall which this plate applies to.
        /// </summary>
        public HoldBack PlateLeftHoldBack
        {
            get
            {
                // Tests != here while the setter tests ==. Both map a left end equal to Start onto
                // the start holdback.
                if (this.parentWall.LeftEnd != WallInputEnd.Start)
                {
                    return this.PlateEndHoldback;
                }
                else
                {
                    return this.PlateStartHoldback;
                }
            }
            set
            {
                if (this.parentWall.LeftEnd == WallInputEnd.Start)
                {
                    this.PlateStartHoldback = value;
                }
                else
                {
                    this.PlateEndHoldback = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the plate holdback of the right edge of the wall this plate applies to.
        /// </summary>
        public HoldBack PlateRightHoldBack
        {
            get
            {
                if (this.parentWall.RightEnd != WallInputEnd.Start)
                {
                    return this.PlateEndHoldback;
                }
                else
                {
                    return this.PlateStartHoldback;
                }
            }
            set
            {
                if (this.parentWall.RightEnd == WallInputEnd.Start)
                {
                    this.PlateStartHoldback = value;
                }
                else
                {
                    this.PlateEndHoldback = value;
                }
            }
        }

        public bool ContainsUserModifiedCutting
        {
            get { return this.containsUserModifiedCutting; }
            set { this.containsUserModifiedCutting = value; }
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Gets the lines that the plate entity lies along.
        /// </summary>
        /// <param name="plateType">The plate type.</param>
        /// <param name="line1">The line1.</param>
        /// <param name="line2">The line2.</param>
        public virtual void GetPlateLines(PlateType plateType, out LineEq line1, out LineEq line2)
        {
            // The base version ignores plateType and returns the wall's left and right lines for
            // every plate. Subclasses may override it.
            line1 = this.parentWall.LeftLine;
            line2 = this.parentWall.RightLine;
        }

        /// <summary>
        /// Find the members which intersect this cutting line and treat a bounding box around each one as an unuseable region.
        /// </summary>
        /// <param name="plateLine"></param>
        /// <param name="breakPoints"></param>
        /// <param name="breakSegments"></param>
        /// <param name="maxLength"></param>
        /// <param name="startLine"></param>
        /// <param name="endLine"></param>
        /// <param name="plateType"></param>
        /// <param name="breakAtStud"></param>
        /// <param name="prevRowBreaks"></param>
        /// <param name="otherPlateBreaks"></param>
        /// <param name="canAutosplice"></param>
        /// <param name="startToEnd">flag indicates the direction from which autosplice lines should be generated.. left to right or right to left.
        /// </param>
        /// <returns>An array list containing the lines where the plate should be spliced.</returns>
        private ArrayList CalculatePlateBreaks(LineEq plateLine, FPointArray breakPoints, ArrayList breakSegments, 
             float maxLength, LineEq startLine, LineEq endLine, bool breakAtStud, FPointArray prevRowBreaks, 
             FPointArray otherPlateBreaks, ref bool canAutosplice, bool startToEnd)
        {
          // Reset on every call. It becomes false when a splice line can only be moved back onto
          // fromLine. The caller ANDs it across members and SortSpliceLines then returns no lines
          // at all.
          canAutosplice = true;
			ArrayList spliceLines = new ArrayList();
          // The no-splice zones around breaks in the previous row and in the opposite plate
          // component are built once per member, before any line is placed.
          var unuseableSegs = GetUnusablePlateSegments(plateLine, startLine, endLine, prevRowBreaks, otherPlateBreaks);
          // fromLine is the last splice or the starting edge and moves with each splice. toLine
          // stays fixed at the far edge.
          var fromLine = startToEnd ? startLine : endLine;
          var toLine = startToEnd ? endLine : startLine;
          var keepSplicing = true;

          // Keeps splicing while the remaining length exceeds maxLength by more than the
          // tolerance. For example, a 400 long member with a maximum of 192 gets lines at 192 and
          // 384 and then stops, because 16 remains.
          while (keepSplicing && canAutosplice && global::FloatingPointExtensions.IsGreaterThan(fromLine.ParallelDist(toLine), maxLength, Units.ToleranceDistance))
			 {
              // Each pass must explicitly ask for another one. If no splice is added, the loop
              // ends even though the remaining length is still over maxLength.
              keepSplicing = false;

              var step = startToEnd ? 1 : -1;

              // if not ortho then point start is not guaranteed to be closer to the top left side - need to make sure.
              if (Math.Abs(plateLine.A) > Units.ToleranceAngle)
              {
                  step = (plateLine.Intersect(toLine).Y > plateLine.Intersect(fromLine).Y) ? 1 : -1;
              }

              // Here we need to figure out if there is a stud in the plate line direction.
              var searchLength = maxLength * step;
              // The first candidate lies exactly maxLength from fromLine, the longest piece
              // allowed.
              var spliceLine = fromLine.ParallelDis(searchLength);

              // Check if there is a stud at our spliceline or in between this line and max plate length line.
              var memberBreaks = GetRelevantMemberBreakLocations(plateLine, breakPoints, fromLine, breakAtStud, unuseableSegs, spliceLine);

              // Keep moving until there is nothing there.
              var keepMoving = true;

              // While the candidate crosses the interior of a no-splice zone, it is moved parallel
              // to fromLine onto one endpoint of that zone and tested again. If that endpoint lies
              // on fromLine, no progress is possible and autosplicing fails.
              while (keepMoving && canAutosplice)
              {
                  keepMoving = false;
                  if (!CanSpliceAtLine(unuseableSegs, spliceLine, out LineSeg intersectingSeg))
                  {
                      // Uses endpoint 0 of the blocking zone when laying out start to end and
                      // endpoint 1 otherwise.
                      var idx = !startToEnd ? 1 : 0;
                      if (fromLine.Distance(intersectingSeg[idx]) < Units.ToleranceDistance)
                      {
                          canAutosplice = false;
                      }
                      else
                      {
                          spliceLine = fromLine.ParallelPoint(intersectingSeg[idx]);
                          keepMoving = true;
                      }
                  }
              }

              if (canAutosplice)
              {
                  // Without stud breaking, the splice goes at the candidate line. With stud
                  // breaking, a candidate that crosses a break segment is accepted first;
                  // otherwise the farthest qualifying stud is used.
                  if (!breakAtStud)
                  {
                      keepSplicing = AddSpliceLine(spliceLines, spliceLine, ref fromLine);
                  }
                  else
                  {
                      keepSplicing = SpliceOverHeader(breakSegments, spliceLines, ref fromLine, spliceLine);

                      if (!keepSplicing)
                      {
                          keepSplicing = SpliceAtMember(maxLength, startToEnd, spliceLines, ref fromLine, ref spliceLine, memberBreaks);
                      }
                  }
              }
          }

          // Returns nothing when autosplicing failed, even if some lines were found before the
          // failure.
          return SortSpliceLines(canAutosplice, startToEnd, spliceLines);
    }
        /// <summary>
        /// Walks the stud locations from one end of the list to the other and splices at the first
        /// one whose distance from fromLine is above the tolerance and at most maxLength plus the
        /// tolerance. Returns false when the list is empty or no location qualifies.
        /// </summary>
        private static bool SpliceAtMember(float maxLength, bool startToEnd, ArrayList spliceLines, ref LineEq fromLine, ref LineEq spliceLine, FPointArray useableMemberLocations)
        {
            var keepSplicing = false;

            if (useableMemberLocations.Count > 0)
            {
                // Start to end walks from the last index down to 0; end to start walks from 0 up.
                // With three locations [a, b, c] laid out start to end, c is tried first, then b,
                // then a.
                var step = startToEnd ? -1 : 1;
                var top = startToEnd ? useableMemberLocations.Count - 1 : 0;
                var bottom = startToEnd ? 0 : useableMemberLocations.Count - 1;
                
                // The loop runs through index bottom, so every location is tested, including a
                // list with exactly one stud.
                for (int i = top; i != bottom + step; i +=step)
                {
                    var distance = fromLine.Distance(useableMemberLocations[i]);
                    if (distance <= maxLength + Units.ToleranceDistance && distance > Units.ToleranceDistance)
                    {
                        // The line is placed at the measured distance. The sign is the opposite of
                        // the walk step, so a distance of 12 laid out start to end gives
                        // ParallelVectorDis(12).
                        spliceLine = fromLine.ParallelVectorDis(distance * -step);

                        keepSplicing = AddSpliceLine(spliceLines, spliceLine, ref fromLine);
                        break;
                    }
                }
            }
            return keepSplicing;
        }

        private static ArrayList SortSpliceLines(bool canAutosplice, bool startToEnd, ArrayList spliceLines)
        {
            // since we started from the end for horizontal plates, we need to flip it around.
            ArrayList retVal = new ArrayList();
            // A failed layout yields an empty list. Otherwise lines found end to start are
            // reversed, so callers can always apply index 0 as the line nearest the start.
            if (canAutosplice)
            {
                if (startToEnd)
                {
                    for (int i = 0; i <= spliceLines.Count - 1; i++)
                        retVal.Add(spliceLines[i]);
                }
                else
                {
                    for (int i = spliceLines.Count - 1; i >= 0; i--)
                        retVal.Add(spliceLines[i]);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Splices at the candidate line if it crosses any break segment, and stops at the first
        /// one. The intersection point itself is not used.
        /// </summary>
        private static bool SpliceOverHeader(ArrayList breakSegments, ArrayList spliceLines, ref LineEq fromLine, LineEq spliceLine)
        {
            var retVal = false;

            foreach (LineSeg breakSeg in breakSegments)
            {
                if (spliceLine.Intersect(breakSeg, out FPoint p))
                {
                    retVal = AddSpliceLine(spliceLines, spliceLine, ref fromLine);
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Records the splice and moves fromLine onto it, so the next pass measures from this cut.
        /// It always returns true, which tells the caller to try another pass.
        /// </summary>
        private static bool AddSpliceLine(ArrayList spliceLines, LineEq spliceLine, ref LineEq fromLine)
        {
            spliceLines.Add(spliceLine); fromLine = spliceLine;

            return true;
        }

        /// <summary>
        /// Returns an empty array unless breakAtStud is set. The segment along the plate between
        /// fromLine and the candidate limits which stud points are relevant.
        /// </summary>
        private static FPointArray GetRelevantMemberBreakLocations(LineEq plateLine, FPointArray breakPoints, LineEq fromLine, bool breakAtStud, LineSegArray unusableSegs, LineEq spliceLine)
        {
            var retVal = new FPointArray();
            
            if (breakAtStud)
            {
                var alongPlateSeg = new LineSeg(plateLine.Intersect(spliceLine), plateLine.Intersect(fromLine));
                foreach (FPoint point in breakPoints)
                {
                    // A parallel of fromLine through the stud point tests whether that stud lies
                    // within the current span and outside the no-splice zones.
                    var parallelSpliceLine = fromLine.ParallelPoint(point);

                    //Get rid of non-intersecting break points.
                    if (parallelSpliceLine.Intersect(alongPlateSeg, out var ipt) && CanSpliceAtLine(unusableSegs, parallelSpliceLine))
                        retVal.Add(point);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Convenience overload for callers that do not need the blocking segment.
        /// </summary>
        private static bool CanSpliceAtLine(LineSegArray unusableSegs, LineEq spliceLine)
        {
            return CanSpliceAtLine(unusableSegs, spliceLine, out _);
        }

        /// <summary>
        /// A line blocks only when it crosses a zone more than the tolerance away from both of that
        /// zone's endpoints, so touching a zone's end is allowed. The first blocking zone is
        /// returned as a copy.
        /// </summary>
        private static bool CanSpliceAtLine(LineSegArray unusableSegs, LineEq spliceLine, out LineSeg intersectingSeg)
        {
            intersectingSeg = null;
            var retVal = true;
            foreach (LineSeg unusableSeg in unusableSegs)
            {
                if (unusableSeg.Intersect(spliceLine, out FPoint pt) && pt.Distance(unusableSeg[0]) > Units.ToleranceDistance && pt.Distance(unusableSeg[1]) > Units.ToleranceDistance)
                {
                    retVal = false;
                    intersectingSeg = new LineSeg(unusableSeg);
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Builds the no-splice zones for one plate line from two offset settings. An offset at or
        /// below the tolerance disables its source of breaks.
        /// </summary>
        private LineSegArray GetUnusablePlateSegments(LineEq plateLine, LineEq startLine, LineEq endLine, FPointArray prevRowBreaks, FPointArray otherPlateBreaks)
        {
            var unusableSegs = new LineSegArray();
            // The plate segment between the start and end lines limits every zone to the member
            // itself.
            var plateSeg = new LineSeg(plateLine.Intersect(startLine), plateLine.Intersect(endLine));

            var minAdjacentOffset = this.parentWall.Properties.PerWallPlateProps.MinAdjacentSpliceOffset;

            if (minAdjacentOffset > Units.ToleranceDistance)
            {
                foreach (FPoint point in prevRowBreaks)
                {
                    AddUnusableSegment(plateLine, plateSeg, minAdjacentOffset, point, unusableSegs);
                }
            }

            var minSpliceOffset = this.parentWall.Properties.PerWallPlateProps.MinTopAndBottomSpliceOffset;

            if (minSpliceOffset > Units.ToleranceDistance)
            {
                foreach (FPoint point in otherPlateBreaks)
                {
                    AddUnusableSegment(plateLine, plateSeg, minSpliceOffset, point, unusableSegs);
                }
            }

            // Merges overlapping zones in a single pass. Each zone is unioned into the first kept
            // zone it overlaps by more than the tolerance, if UnionLine accepts it; otherwise it
            // is kept as a new zone.
            var tempSegs = new LineSegArray();

            foreach (LineSeg curSeg in unusableSegs)
            {
                var unioned = false;
                
                foreach (LineSeg testSeg in tempSegs)
                {
                    if (testSeg.Overlap(curSeg, 0f, out var result, 0.0025f) 
                         && result.Length() > Units.ToleranceDistance 
                         && testSeg.UnionLine(curSeg))
                    {
                        unioned = true;
                        break;
                    }
                }
                
                if (!unioned)
                {
                    tempSegs.Add(curSeg);
                }
            }

            return tempSegs;
        }

        /// <summary>
        /// Only the X of the break point matters. The vertical line x = point.X must cross the
        /// plate segment; a zone is then formed between the parallels at -offset and +offset,
        /// projected onto the plate line and clipped to the plate segment.
        /// </summary>
        private static void AddUnusableSegment(LineEq plateLine, LineSeg plateSeg, float minAdjacentOffset, FPoint point, LineSegArray unusableSegs)
        {
            // Coefficients (1, 0, -x) describe the line x = point.X. For example, a break at 96
            // with an offset of 24 gives a zone between x = 72 and x = 120 along the plate.
            var intersectLine = new LineEq(1f, 0f, -point.X);

            if (plateSeg.Intersect(intersectLine))
            {
                var leftLine = intersectLine.ParallelDis(-minAdjacentOffset);
                var rightLine = intersectLine.ParallelDis(minAdjacentOffset);
                var unusableSeg = new LineSeg(plateLine.Intersect(leftLine), plateLine.Intersect(rightLine));

                // Zones that fall outside the plate or shrink to the tolerance after clipping are
                // dropped.
                if (plateSeg.Overlap(unusableSeg, Units.ToleranceDistance, out var newSeg,
                      0.0025f) && newSeg.Length() > Units.ToleranceDistance)
                {
                    unusableSegs.Add(new LineSeg(newSeg));
                }
            }
        }

        /// <summary>
        /// Determines whether this instance has an outer plate attribute with the specified connection object.
        /// </summary>
        /// <param name="connObj">The conn obj.</param>
        /// <returns>
        /// 	<c>true</c> if this instance has an outer plate attribute with the specified conn obj; otherwise, <c>false</c>.
        /// </returns>
        public bool HasOuterPlateAttribute(ConnectionObject connObj)
        {
            // False when there is no outer row. Otherwise the outer row decides whether it has an
            // attribute for this connection.
            PlateRow or = this.GetPlateRow(PlateType.Outer);

            return (null != or && or.HasPlateAttribute(connObj));
        }

        /// <summary>
        /// Determines whether this instane has a capping plate.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance has a capping plate; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool HasCappingPlate()
        {
            // The base class has no capping plate, so ContainsPlateRow never reports a capping row
            // unless a subclass overrides this method.
            return false;
        }

        /// <summary>
        /// Determines whether this instance has an outer plate.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance has an outer plate; otherwise, <c>false</c>.
        /// </returns>
        public bool HasOuterPlate()
        {
            bool retVal = false;
            // Reads the property directly. Fabricate and UpdateUserModifiedRegions use this value
            // to decide whether the plate types shift by one.
            if (this.Properties.HasOuterPlate)
                retVal = true;

            return retVal;
        }

        /// <summary>
        /// Determines whether this instance has an attached outer plate.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance has an attached outer plate; otherwise, <c>false</c>.
        /// </returns>
        public bool HasAttachedOuterPlate()
        {
            bool retVal = false;
            if (this.Properties.HasAttachedOuterPlate)
                retVal = true;

            return retVal;
        }
        
        /// <summary>
        /// Get whether this instance is for the top wall plate.
        /// </summary>
        /// <returns>
        /// True if this is for the top wall plate.
        /// </returns>
        public bool IsTopPlate()
        {
            // True only for TopPlates and its subclasses. GetOtherPlateBreaks uses the negation to
            // fetch the opposite plate component.
            if (this is TopPlates)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Determines whether the start of this wall is user defined.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is start user defined]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsStartUserDefined()
        {
            // Without an outer plate the start counts as user defined. With one, the outer row's
            // flag decides, which requires that row to be an OuterPlateRow.
            return !this.HasOuterPlate()
                  || this.GetOuterPlateRow(Shared.DisplayProperties.PlateType.Outer).IsStartUserDefined;
        }

        /// <summary>
        /// Determines whether the end of this wall is user defined.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is end user defined]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEndUserDefined()
        {
            return !this.HasOuterPlate()
                  || this.GetOuterPlateRow(Shared.DisplayProperties.PlateType.Outer).IsEndUserDefined;
        }

        /// <summary>
        /// Determines whether the start connection of this wall is defined.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is start connection defined]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsStartConnectionDefined()
        {
            // Only an attached outer plate can leave a connection undefined. Every other
            // configuration reports the start connection as defined.
            if (this.HasAttachedOuterPlate() && !this.GetOuterPlateRow(PlateType.Outer).IsStartConnectionDefined)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Determines whether the end connection of this wall is defined.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is end connection defined]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEndConnectionDefined()
        {
            if (this.HasAttachedOuterPlate() && !this.GetOuterPlateRow(PlateType.Outer).IsEndConnectionDefined)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the holdback allowed for a tie plate at the given end of the wall.
        /// </summary>
        public float GetAllowedTiePlateHoldback(bool bStart, out float xLocationInWallPoint, out NonDesignMaterialSelection material)
        {
            // The material is always the wall's very-top-plate picker, even when 0 is returned for
            // a wall with no outer row.
            xLocationInWallPoint = 0;
            material = this.parentWall.Materials.VeryTopPlateMaterialPicker;

            PlateRow outerRow = this.GetPlateRow(PlateType.Outer);
            if (null == outerRow)
            {
                return 0;
            }

            if (bStart)
            {
                // For the start end, the search begins at the end-most X minus the end holdback
                // and moves back to the smallest non-temporary split start below it. For example,
                // with StartMostX 0, EndMostX 240, an end holdback of 4 and splits starting at 96
                // and 180, the result is 96 and 96 is returned.
                float result = this.EndMostX - this.OuterPlateEndHoldback.Holdback;

                foreach (PlateSplit split in outerRow.PlateSplits)
                {
                    if (split.XStart < result && !split.Temporary)
                    {
                        result = split.XStart;
                    }
                }

                xLocationInWallPoint = result;
            
                return result - this.StartMostX;         
            }
            else
            {
                // Mirror case for the end. For example, with StartMostX 0, a start holdback of 3
                // and splits ending at 96 and 180, the result becomes 180 and 240 - 180 = 60 is
                // returned.
                float result = this.StartMostX + this.OuterPlateStartHoldback.Holdback;
                
                foreach (PlateSplit split in outerRow.PlateSplits)
                {
                    if (split.XEnd > result && !split.Temporary)
                    {
                        result = split.XEnd;
                    }
                }
                
                xLocationInWallPoint = result;

                return this.EndMostX - result;

            }
        }

        public float TotalPlateWidth
        {
            get
            {
	            // Inner plates times their width, plus one outer width when present. For example,
	            // 2 plates of 1.5 with an outer plate of 1.5 give 4.5.
	            float retVal    = this.PlateMaterialWidth * this.Properties.PlateCount;
	            retVal  += this.Properties.HasOuterPlate ? this.OuterPlateMaterialWidth : 0f;

	            return retVal;
            }
        }

        public bool SplitAllPlates(float x1, float angle1, float x2, float angle2)
        {

            // Gives every row the same cut definition. The method returns true whatever the rows
            // do.
            foreach (PlateRow thisRow in this.PlateRows )
            {
                thisRow.SplitPlate(x1, angle1, x2, angle2);
            }
            return true;
        }
        
        /// <summary>
        /// Removes plates that are occusing the area below the y value.
        /// </summary>
        /// <param name="y">The y.</param>
        public void RemovePlatesBelow(float y)
        {
            foreach ( PlateRow plateRows in this.PlateRows)
            {
                // Clears a whole row as soon as any part of it reaches more than the tolerance
                // below y.
                if (plateRows.Regions.BottomMostY < y - Units.ToleranceDistance)
                {
                    plateRows.Clear();                
                }
            }
        }

        /// <summary>
        /// Removes invalid splits caused by wall ordering of assemblies.
        /// </summary>
        public void ResetForContactSurfaceChange()
        {
            // Does nothing while the component has no parent wall. The wall's reference segment is
            // first mapped back through the plan-view transformer before rows check their
            // user-defined splits against it.
            if ( null != this.parentWall)
            {
                LineSeg wallSeg = this.parentWall.PlanViewTransformer.Reverse(this.parentWall.RefSegment);

                foreach (PlateRow plateRows in this.PlateRows)
                {
                    plateRows.ClearInvalidUserDefinedSplits(wallSeg);
                }
            }

        }                

        /// <summary>
        /// Gets the plate grade.
        /// </summary>
        /// <value>The plate grade.</value>
        public string PlateGrade
        {
            get
            {
                // Reports "N/A" when no material is selected or the material has no grade.
                // PlateSize follows the same rule.
                var retVal = "N/A";
                if (null != this.MaterialSelection && null != this.MaterialSelection.SelectedInventoryMaterial)
                {
                    var m = Daldaren.SuiteHelpers.Materials.GetMaterial(MaterialSelection.SelectedInventoryMaterial);
                    if (m is IHasGrade)
                    {
                        retVal = ((IHasGrade)m).Grade;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets the plate size.
        /// </summary>
        /// <value>The plate size.</value>
        public string PlateSize
        {
            get
            {
                var retVal = "N/A";
                if (null != this.MaterialSelection && null != MaterialSelection.SelectedInventoryMaterial)
                {
                    var m = Daldaren.SuiteHelpers.Materials.GetMaterial(MaterialSelection.SelectedInventoryMaterial);
                    if (m is IHasSize)
                    {
                        retVal = ((IHasSize)m).Size;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// combines the various row's curr regions for the drawing tools.
        /// </summary>
        public Region2DCollection CurrentRegions
        {
            get
            {
                var regions = new Region2DCollection();
                
                foreach (PlateRow row in this.PlateRows)
                {
                    // Rows are appended with the fast add, and the collection is sorted and
                    // cleaned once at the end rather than after each row.
                    regions.__AddFast(row.CurrentRegions);
                }
                regions.SortAndClean();

                return regions;
            }
        }


        #endregion

        #endregion

        /// <summary>
        /// For searching for an Entity in the Job.
        /// <see cref="Daldaren.ServiceInterfaces.Entity(Daldaren.ServiceInterfaces.EntitySegment)"/>
        /// </summary>
        public override float HitTest(ref HitTestDetail detail)
        {
            float distance = detail.ClosestDistance;

            // Hit testing relies on the primitives drawn last. The distance already in detail is
            // not used.
            return HitTestLastDrawnPrimitiveBuffer(ref detail);
        }
            
        /// <summary>
        /// For use with Finding Entity by connection.
        /// <see cref="Daldaren.ServiceInterfaces.Entity(Daldaren.ServiceInterfaces.EntitySegment)"/>
        /// </summary>
        public override LineSeg3D LineSegment(EntitySegment detail)
        {
            return new LineSeg3D(new Point3D(0,0,0), new Point3D(20,0,0));
        }
        
        /// <summary>
        /// For use by narrow band hit testing
        /// <see cref="Daldaren.ServiceInterfaces.Entity(Daldaren.ServiceInterfaces.EntitySegment)"/>
        /// </summary>
        public override bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            return false;
        }
		
        /// <summary>
        /// For use by rectangle selection
        /// <see cref="Daldaren.ServiceInterfaces.Entity(Daldaren.ServiceInterfaces.EntitySegment)"/>
        /// </summary>
        public override bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return false;
        }

        #region Rendering

        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.UserEditable, typeof(PlateEditorLineID));
            // Alpha 85 of 255 makes these fills about one third opaque, so the plate lines show
            // through them.
            System.Drawing.Color topPlateEditType = System.Drawing.Color.FromArgb(85, System.Drawing.Color.DeepSkyBlue);
            System.Drawing.Color outerPlateEditType = System.Drawing.Color.FromArgb(85, System.Drawing.Color.DarkOrange);
            System.Drawing.Color tiePlateEditType = System.Drawing.Color.FromArgb(85, System.Drawing.Color.DarkViolet);
            //Set default color styles...
            float[] fWidths = null;
            // Each editor line ID gets a black line color and its own fill. Passing null widths
            // registers no width override.
            Types.RegisterDefaultColorStyle(FamilyType.UserEditable
                , PlateEditorLineID.TopPlate
                , System.Drawing.Color.Black
                , System.Drawing.Color.Gainsboro
                , fWidths
                );
            Types.RegisterDefaultColorStyle(FamilyType.UserEditable
                , PlateEditorLineID.VeryTopPlate_Attached
                , System.Drawing.Color.Black
                , topPlateEditType
                , fWidths
                );
            Types.RegisterDefaultColorStyle(FamilyType.UserEditable
                , PlateEditorLineID.VeryTopPlate_Loose
                , System.Drawing.Color.Black
                , outerPlateEditType
                , fWidths
                );
            Types.RegisterDefaultColorStyle(FamilyType.UserEditable
                , PlateEditorLineID.TiePlate
                , System.Drawing.Color.Black
                , tiePlateEditType
                , fWidths
                );

            return true;
        }

        public override void Extents(out float start, out float end)
        {
            // A user-modified plate uses its own extents. Otherwise the extents follow the wall
            // regions, so generated plates report the whole wall span.
            if (this.UserModified)
            {
                base.Extents(out start, out end);
            }
            else
            {
                start = this.parentWall.WallRegions.StartMostX;
                end = this.parentWall.WallRegions.EndMostX;
            }
        }

        #endregion

        public override void ResetForRebuild()
        {
            base.ResetForRebuild();
            // A rebuild discards every user-defined split and clears ContainsUserModifiedCutting,
            // after the base reset.
            this.RemoveAllUserDefinedSplits();
        }

        protected void RemoveAllUserDefinedSplits()
        {
            // The flag is cleared before the rows so that it stays consistent with the rows after
            // the loop.
            this.ContainsUserModifiedCutting = false;
            foreach(PlateRow thisRow in this.PlateRows)
            {
                thisRow.ClearUserDefinedSplits();
				}
		  }

      /// <summary>
      /// Gets a value indicating whether [needs validation].
      /// </summary>
      /// <value><c>true</c> if [needs validation]; otherwise, <c>false</c>.</value>
      public override bool NeedsValidation
      {
          get { return false; }
      }

      public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
      {
          // Without a parent wall there is nothing to update, so the call is ignored.
          if (this.parentWall == null) return;

          // Each plate member type replaces one picker in a new WoodWallMaterialProperties that is
          // assigned back to the wall. The other pickers are carried over from the current
          // properties. Any other member type is ignored.
          switch (memberType)
          {
              case MemberType.VeryBottomPlate:
                  this.parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(this.parentWall.Properties.MaterialProperties
                      , WoodWallMaterialProperties.WoodWallMaterialSelectionType.VeryBottomPlateMaterialPicker
                      , NonDesignMaterialSelection.NewInstance(this.parentWall.Properties.MaterialProperties.VeryBottomPlateMaterialPicker
                      , replacementMaterial.SelectedInstanceMaterial));
                  break;
              case MemberType.BottomPlate:
                  this.parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(this.parentWall.Properties.MaterialProperties
                      , WoodWallMaterialProperties.WoodWallMaterialSelectionType.BottomPlateMaterialPicker
                      , NonDesignMaterialSelection.NewInstance(this.parentWall.Properties.MaterialProperties.BottomPlateMaterialPicker
                      , replacementMaterial.SelectedInstanceMaterial));
                  break;
              case MemberType.TopPlate:
                  this.parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(this.parentWall.Properties.MaterialProperties
                      , WoodWallMaterialProperties.WoodWallMaterialSelectionType.TopPlateMaterialPicker
                      , NonDesignMaterialSelection.NewInstance(this.parentWall.Properties.MaterialProperties.TopPlateMaterialPicker
                      , replacementMaterial.SelectedInstanceMaterial));
                  break;
              case MemberType.VeryTopPlate:
                  this.parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(this.parentWall.Properties.MaterialProperties
                      , WoodWallMaterialProperties.WoodWallMaterialSelectionType.VeryTopPlateMaterialPicker
                      , NonDesignMaterialSelection.NewInstance(this.parentWall.Properties.MaterialProperties.VeryTopPlateMaterialPicker
                      , replacementMaterial.SelectedInstanceMaterial));
                  break;
              case MemberType.CappingPlate:
                  this.parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(this.parentWall.Properties.MaterialProperties
                      , WoodWallMaterialProperties.WoodWallMaterialSelectionType.CappingPlateMaterialPicker
                      , NonDesignMaterialSelection.NewInstance(this.parentWall.Properties.MaterialProperties.CappingPlateMaterialPicker
                      , replacementMaterial.SelectedInstanceMaterial));
                  break;
              default:
                  return;
          }
      }

      public override bool GeometricTransform(Daldaren.Geometry.ITransform transform)
      {
          // After the base transform, each row is transformed and reported as changed, so row
          // geometry and undo state follow the component. The method returns true.
          base.GeometricTransform(transform);
          
          foreach (PlateRow row in this.PlateRows)
          {
              row.GeometricTransform(transform);
              this.EntityChanged(row, EntityChangeType.UPDATE);
          }
          
          return true;
      }


      #region PlateSplits
      public PlateSplitCollection AllPlateSplits
      {
          get 
          {
              // Builds a new collection on each read, gathering the splits of every current row in
              // row order.
              PlateSplitCollection psc = new PlateSplitCollection();
              foreach (PlateRow row in this.PlateRows)
              {
                  psc.AddRange(row.PlateSplits);
              }
              return psc;
          }
      }
      #endregion

      #region IWallComponent Members

      #region Plate Rows
        protected void UpdatePlateRows(bool clearMembers)
        {
            // With clearMembers set, existing members are cleared first, passing false to
            // ClearMembers.
            if (clearMembers)
            {
                bool regenerateStuds = false;
                ClearMembers(regenerateStuds);
            }
          // Entities to drop are collected first and removed after the loop, so Entities is not
          // changed while it is being enumerated.
          var removeCollection = new EntityCollection();

          foreach (IEntity component in this.Entities)
          {
              var row = component as PlateRow;
              if (null == row)
              {
                  // A wall member directly under this component, outside any row, is removed. A
                  // header is removed only when CreateHeader is now false.
                  if (null != component as IWoodWallMember)
                  {
                      removeCollection.Add(component);
                  }
                  else if (component is IHeader && !this.CreateHeader)
                  {
                    removeCollection.Add(component);
                  }
              }
              else
              {
                // A row whose type the current properties no longer call for is removed. For
                // example, lowering PlateCount from 3 to 2 drops the PlateC2 row.
                if (!this.ContainsPlateRow(row.PlateType))
                {
                  removeCollection.Add(component);
                }
              }
          }

          // remove unused rows
          foreach (IEntity entity in removeCollection)
          {
              this.RemoveEntity(entity);
          }

          // create missing rows
          this.GetPlateRow(PlateType.Outer);
          this.GetPlateRow(PlateType.PlateC1U);
          this.GetPlateRow(PlateType.PlateC1);
          this.GetPlateRow(PlateType.PlateC2);
          this.GetPlateRow(PlateType.PlateC3);
          this.GetPlateRow(PlateType.PlateC4);
        }
        /// <summary>
        /// Creates the header plate rows the header plate count calls for. Like UpdatePlateRows, it
        /// relies on GetPlateRow creating missing rows.
        /// </summary>
        protected void UpdateHeaderPlateRows()
        {
          // create missing rows
          this.GetPlateRow(PlateType.HeaderPlateC1U);
          this.GetPlateRow(PlateType.HeaderPlateC1);
          this.GetPlateRow(PlateType.HeaderPlateC2);
          this.GetPlateRow(PlateType.HeaderPlateC3);
          this.GetPlateRow(PlateType.HeaderPlateC4);
        }
        /// <summary>
        /// Retrieves the specified plate row type or null if it doesn't exist.
        /// </summary>
        /// <param name="type">The plate row type</param>
        /// <returns>The plate row or null if it doesn't exist.</returns>
        public PlateRow GetPlateRow(PlateType type)
        {
          // Besides retrieving a row, this method creates and adds it when the type is applicable
          // but no row exists yet. For a type that ContainsPlateRow rejects it returns null even
          // if a row of that type is still attached.
          if (this.ContainsPlateRow(type))
            {
                foreach (PlateRow row in this.PlateRows)
                {
                    if (row.PlateType == type)
                        return row;
                }

                PlateRow newRow = CreatePlateRow(type);

                this.AddEntity(newRow);

                return newRow;
            }

            return null;
        }

        protected PlateRow CreatePlateRow(PlateType type)
        {
          PlateRow newRow;
          // Outer and capping rows are OuterPlateRow instances, which carry the outer holdbacks.
          // All other types get a plain PlateRow. The new row is not attached; the caller must add
          // it.
          if (type == PlateType.Outer || type == PlateType.CappingPlate)
            {
                newRow = new OuterPlateRow(type);
            }
            else
            {
                newRow = new PlateRow(type);
            }
            return newRow;
        }


        /// <summary>
        /// In this base implementation, the first inner plate and the first header plate exist for
        /// any count. Each further plate needs one more, so PlateCount 3 gives PlateC1U, PlateC1
        /// and PlateC2.
        /// </summary>
        public virtual bool ContainsPlateRow(PlateType type)
        {
            switch (type)
            {
                case PlateType.PlateC1U:
                    return true;

                case PlateType.PlateC1:
                    return Properties.PlateCount >= 2;

                case PlateType.PlateC2:
                    return Properties.PlateCount >= 3;

                case PlateType.PlateC3:
                    return Properties.PlateCount >= 4;

                case PlateType.PlateC4:
                    return Properties.PlateCount >= 5;

                case PlateType.CappingPlate:
                    return HasCappingPlate();

                case PlateType.Outer:
                    return HasOuterPlate();
                case PlateType.HeaderPlateC1U:
                return true;

                case PlateType.HeaderPlateC1:
                    return this.Properties.HeaderPlateCount >= 2;

                case PlateType.HeaderPlateC2:
                    return this.Properties.HeaderPlateCount >= 3;

                case PlateType.HeaderPlateC3:
                    return this.Properties.HeaderPlateCount >= 4;

                case PlateType.HeaderPlateC4:
                    return this.Properties.HeaderPlateCount >= 5;

                default:
                    return false;
            }
        }
        #endregion
        #region Plate Editing
        /// <summary>
        /// removes the auto-generated connection holdbacks from rows/helf-edges
        /// </summary>
        protected void RemoveConnectionHoldbacks()
        {
            // Drops holdbacks that were generated from a connection and keeps user-defined ones.
            // Every row is marked as changed, whether or not it lost a holdback.
            foreach (PlateRow row in this.PlateRows)
		      {
                if (null != row.StartHoldback.Connection && !row.StartHoldback.UserDefined)
                {
                    row.StartHoldback = null;
                }
                if (null != row.EndHoldback.Connection && !row.EndHoldback.UserDefined)
                {
                    row.EndHoldback = null;
                }
                this.MarkRowUndoRedoChanged(row);
		      }
        }

        private void ClearTemporaryPlateSplits()
        {
            // Removes temporary splits from every row and marks each row as changed. Fabricate
            // calls this when the wall has no user-modified cutting, and AutoSplicePlates calls it
            // after a failure.
            foreach(PlateRow row in this.PlateRows)
            {
                row.ClearTemporarySplits();

                this.MarkRowUndoRedoChanged(row);
		      }
        }

        public bool AddPlateSplit(PlateType plateIndex, PlateSplit split)
        {
            // Returns false when the row type is not applicable. Otherwise GetPlateRow may create
            // the row first.
            PlateRow row = this.GetPlateRow(plateIndex);
            if (null == row) return false;

            if (split.UserDefined)
            {
                this.ContainsUserModifiedCutting = true;
            }

            // The split is appended without sorting. AutoSplicePlates and ConvertLegacySplits sort
            // their rows explicitly.
            row.PlateSplits.Add(split);

            this.MarkRowUndoRedoChanged(row);

            return true;
        }
        
        /// <summary>
        /// Deletes the plate splice at the location
        /// </summary>
        /// <param name="plateIndex"></param>
        /// <param name="location"></param>
        /// <returns>Whether or not a plate splice was deleted.</returns>
        public bool DeletePlateSplice(PlateType plateIndex, float location)
        {
            bool result = false;
            PlateRow row = this.GetPlateRow(plateIndex);
            if (null == row) return result;

            // Search for every splice there at that location and delete it.
            for (int i = row.PlateSplits.Count - 1; i >= 0; i--)
            {
                PlateSplit split = row.PlateSplits[i];

                // Only zero-length splits match, with exact equality of the two ends, within the
                // tolerance of the location. A split with a length is never deleted here.
                if (split.XStart == split.XEnd && System.Math.Abs(split.XStart - location) < Units.ToleranceDistance)
                {
                    row.PlateSplits.RemoveAt(i);

                    this.MarkRowUndoRedoChanged(row);

                    // A deletion counts as user-modified cutting whether or not the removed split
                    // was user defined.
                    this.ContainsUserModifiedCutting = true;

                    result = true;
                }
            }
            return result;
        }
        #endregion
        #region Cutting Line Related
        /// <summary>
        /// Returns the line through (x1, 0) and (x1 - sin(angle), cos(angle)), with the angle
        /// measured from the vertical. A zero angle gives the vertical line through (x1, 0) and
        /// (x1, 10). For example, an angle of pi/6 gives a second point at (x1 - 0.5, 0.866).
        /// </summary>
        public static LineEq GetCuttingLine(float angle, float x1, bool isStart)
        {
            float x2 = x1;
            float y2 = 0;

            float testY = 10;

            // Since we can calculate the intersecting point from just x from the slanted line equation,
            //  lets just assign x1 value to x2.
            if (System.Math.Abs(angle) > Units.ToleranceAngle)
            {
                x2 = x1 - (float)System.Math.Sin(angle);
                testY = (float)System.Math.Cos(angle);
            }

            LineEq retVal = new LineEq(new FPoint(x1, y2), new FPoint(x2, testY));
            return retVal;
        }

        /// <summary>
        /// Builds a vertical plane through the cutting line described for GetCuttingLine, extruded
        /// along Z. Only the order of the points depends on isStart.
        /// </summary>
        public static Plane3D GetCuttingPlane(float x1, float angle, bool isStart)
        {
            float x2, z2;

            float y2 = 0;
            float testY;

            // Since we can calculate the intersecting point from just x from the slanted line equation,
            //  lets just assign x1 value to x2.
            if (System.Math.Abs(angle) > Units.ToleranceAngle)
            {
                x2 = x1 - (float)System.Math.Sin(angle);
                testY = z2 = (float)System.Math.Cos(angle);
            }
            else
            {
                x2 = x1;
                testY = z2 = 10;
            }

            // Swapping two of the three points reverses the plane's normal. Start cuts and end
            // cuts therefore get opposite orientations, and a negative cosine, for an angle beyond
            // a right angle, flips the choice so the orientation stays consistent.
            if ((isStart && testY > 0) || (!isStart && !(testY > 0)))
            {
                return new Plane3D(new Point3D(x1, y2, 0), new Point3D(x1, y2, 10), new Point3D(x2, testY, 0));
            }
            else
            {
                return new Plane3D(new Point3D(x1, y2, 0), new Point3D(x2, testY, 0), new Point3D(x1, y2, 10));
            }
        }
        #endregion
      #region PlateRow Bottom/Top Cutting

      /// <summary>
      /// Calculates the splice plate breaks and inserts a new PlateRow of the given 
      /// tye filled with the collection of partial members.
      /// </summary>
      public bool AutoSplicePlates(FPointArray breakPoints, ArrayList breakSegments)
      {
          var retVal = true;

          // Only top and bottom plate components splice. Anything else, or a component not yet in
          // a job, returns false without changes.
          if (!(this is TopPlates || this is BottomPlates))
          {
              return false;
          }

			 if (!this.ContainedInJob)
				 { 
              return false; 
          }


          var parentWall = this.Parent as IWoodWall;

          // The outer plate's maximum and minimum lengths apply to every row, inner rows included.
          var maxLength = this.Properties.OuterPlateProps.MaxLength;

          // Breaks in the opposite plate component are gathered once and used as no-splice zones
          // for every row.
          var otherPlateBreaksArray = this.GetOtherPlateBreaks();

          var sortedPlateRows = EntityEnumerableUtilities.GetAllEntitiesOfType(this.Entities, typeof(PlateRow), false);
          // Rows are ordered by PlateRowsInsideOutSort. prevRow is the row handled just before the
          // current one and supplies the adjacent breaks.
          sortedPlateRows.Sort(new PlateRowsInsideOutSort());

          PlateRow prevRow = null;
          foreach (PlateRow plateRow in sortedPlateRows)
          {
              var prevRowsBreaksArray = (null != prevRow) ? this.GetRowBreaks(prevRow) : new FPointArray();
              var plateMembers = new EntityCollection();

              // An index loop is used because members can be removed inside it. The i-- after a
              // removal makes the next pass revisit the same index, which now holds the following
              // member.
              for (var i = 0; i < plateRow.InternalEntities.Count; i++)
              {
                  if (plateRow.InternalEntities[i] is IWoodWallMember plateMember)
                  {
                      // The member is re-parented to its row before it is measured and cloned.
                      plateMember.Parent = plateRow;
                      // The two out values are the member's end lines. They become the start and
                      // end lines of CalculatePlateBreaks.
                      var length = plateMember.GetLengthAndExtents(out var bug1, out var bug2);

                      var memberCenterLine = (plateMember as WoodWallMember).CenterLine;

                      var breakAtStud = BreakPlateAtStud(plateRow.PlateType);

                      if (length > maxLength)
                      {
                          var startToEnd = this.GetPlateLayoutDirection(parentWall);

                          var memberCanAutosplice = true;
                          var spliceLines = this.CalculatePlateBreaks(memberCenterLine, breakPoints, breakSegments, maxLength, bug1, bug2, breakAtStud, prevRowsBreaksArray, otherPlateBreaksArray, ref memberCanAutosplice, startToEnd);
                          // One member that cannot be spliced makes the whole call return false.
                          // The temporary splits are then cleared at the end.
                          retVal = retVal && memberCanAutosplice;

                          // Insert new plate membesr and insert the new middle plate splits for the previous spliced member.
                          if (spliceLines.Count > 0)
                          {
                              // For each splice line j, a clone of the member is trimmed at line j
                              // and, when there is one, at line j + 1, and a temporary zero-length
                              // split is recorded at that line. With lines L0 and L1 this gives
                              // clones bounded by L0 to L1 and by L1 alone; the original is then
                              // trimmed at L0 with the opposite flag.
                              for (var j = 0; j < spliceLines.Count; j++)
                              {
                                  var newMember = WoodWallMemberFactory.NewIMemberInstance(plateMember);
                                  plateMembers.Add(newMember);

                                  var curLine = spliceLines[j] as LineEq;

                                  newMember.TrimToLine(curLine, true);

                                  // The split's X comes from where the original member's left line
                                  // meets the splice line. This matters when the splice line is
                                  // not vertical.
                                  var splitLoc = (plateMember as WoodWallMember).LeftLine.Intersect(curLine);
                                  var split = new PlateSplit(splitLoc.X, splitLoc.X, false, true);

                                  plateRow.PlateSplits.Add(split);

                                  if (j + 1 < spliceLines.Count)
                                  {
                                      curLine = spliceLines[j + 1] as LineEq;
                                      newMember.TrimToLine(curLine, false);
                                  }
                              }

                              // Index 0 is the line nearest the start after SortSpliceLines, so
                              // the original keeps the first piece.
                              var lastLine = spliceLines[0] as LineEq;
                              plateMember.TrimToLine(lastLine, false);
                          }
                      }
                      else if (length < this.Properties.OuterPlateProps.MinLength 
                        && plateMember.Type == this.OuterPlateMemberType)
                      {
                          // An outer-plate member shorter than the minimum length is dropped.
                          // Inner members of any length are kept.
                          plateRow.RemoveEntity(plateMember);
                          i--;
                      }
                  }
              }

              // Clones are added only after the index loop, so they are not measured and spliced
              // again in this pass.
              foreach (IWoodWallMember wwm in plateMembers)
              {
                  plateRow.AddEntity(wwm);
              }
              
                    // Keeps the row's splits ordered by XStart after the new temporary splits were
                    // appended.
                    plateRow.PlateSplits.Sort();

              // A row left without members passes no breaks on, so the next row gets no
              // adjacent-splice zones.
              prevRow = (plateRow.InternalEntities.Count > 0) ? plateRow : null;
          }

            if (!retVal)
            {
                this.ClearTemporaryPlateSplits();
            }

          return retVal;
      }

      private FPointArray GetOtherPlateBreaks()
      {
          var retVal = new FPointArray();

          // Returns an empty array unless the top-and-bottom splice offset exceeds the tolerance.
          if (parentWall.Properties.PerWallPlateProps.MinTopAndBottomSpliceOffset > Units.ToleranceDistance)
          {
              var otherPlate = parentWall.GetPlateComponent(!this.IsTopPlate()) as Plates;

              foreach (PlateRow plateRow in otherPlate.PlateRows)
              {
                  var members = EntityEnumerableUtilities.GetAllEntitiesOfType(plateRow.Entities, typeof(IWoodWallMember), false);

                  for (int i = 0; i < members.Count; i++)
                  {
                      var plateMember = members[i] as IWoodWallMember;

                      // Both ends of each member's left segment count as breaks. An X within the
                      // tolerance of one already collected is skipped, so shared member ends
                      // appear once.
                      for (int j = 0; j < 2; j++)
                      {
                          var alreadyAdded = false;

                          foreach (FPoint point in retVal)
                          {
                              if (Math.Abs(point.X - plateMember.LeftSegment[j].X) < Units.ToleranceDistance)
                              {
                                  alreadyAdded = true;
                                  break;
                              }
                          }

                          if (!alreadyAdded)
                          {
                              retVal.Add(plateMember.LeftSegment[j]);
                          }
                      }
                  }
              }
          }

          // The breaks are sorted by ascending X.
          retVal.Sort(new FPointSorterAscendingX());

          return retVal;
      }

      private FPointArray GetRowBreaks(PlateRow plateRow)
      {
          var retVal = new FPointArray();

          var members = EntityEnumerableUtilities.GetAllEntitiesOfType(plateRow.Entities, typeof(IWoodWallMember), false);

          for (int i = 0; i < members.Count; i++)
          {
              var plateMember = members[i] as IWoodWallMember;
              // The first member contributes its start and every member its end, so n members give
              // n + 1 points. Points are taken in entity order with no sorting or de-duplication.
              if (i == 0)
              {
                  retVal.Add(plateMember.LeftSegment[0]);
              }
              retVal.Add(plateMember.LeftSegment[1]);
          }

          return retVal;
      }

      /// <summary>
      /// True means laying out from start to end. It is false only for LayoutRight on a wall that
      /// starts at its right end, or LayoutLeft on a wall that does not.
      /// </summary>
      private bool GetPlateLayoutDirection(IWoodWall parentWall)
      {
          var retVal = true;
          if (this.Properties.LayoutDirection == PlateProperties.PlateLayoutDirection.LayoutRight
              && parentWall.StartsAtRightEnd)
          {
              retVal = false;
          }
          else if (this.Properties.LayoutDirection == PlateProperties.PlateLayoutDirection.LayoutLeft
                   && !parentWall.StartsAtRightEnd)
          {
              retVal = false;
          }
          return retVal;
      }

      private bool BreakPlateAtStud(PlateType plateType)
      {
          bool retVal = false;

          // All splices every row at studs. OnlyInnerMostPlate does so only for PlateC1U. Any
          // other setting never breaks at studs.
          if (Properties.SpliceAtStud == PlateProperties.ForceSpliceAtStud.All)
          {
              retVal = true;
          }
          else if (Properties.SpliceAtStud == PlateProperties.ForceSpliceAtStud.OnlyInnerMostPlate)
          {
              retVal = (plateType == this.InnerMostPlateType);
          }
          
          return retVal;
      }

      private PlateType InnerMostPlateType
      {
          // Fixed to PlateC1U, the inner plate that ContainsPlateRow reports for any plate count
          // in this base class.
          get { return PlateType.PlateC1U; }
      }

      private PlateType OuterMostPlateType
      {
          get
          {
              // Returns the highest plate type present, checking the outer plate first and then
              // PlateC4 down to PlateC1. It falls back to PlateC1U.
              if (ContainsPlateRow(PlateType.Outer))
              {
                  return PlateType.Outer;
              }
              else if (ContainsPlateRow(PlateType.PlateC4))
              {
                  return PlateType.PlateC4;
              }
              else if (ContainsPlateRow(PlateType.PlateC3))
              {
                  return PlateType.PlateC3;
              }
              else if (ContainsPlateRow(PlateType.PlateC2))
              {
                  return PlateType.PlateC2;
              }
              else if (ContainsPlateRow(PlateType.PlateC1))
              {
                  return PlateType.PlateC1;
              }
              else
              {
                  ContainsPlateRow(PlateType.PlateC1U);
                  return PlateType.PlateC1U;
              }
          }
      }

      #endregion
    #endregion
      #region Serialization support

      /// <summary>
      /// Initializes a new instance of the <see cref="Plates"/> class.
      /// </summary>
      /// <param name="info">The Serialization info.</param>
      /// <param name="context">The Serialization context.</param>
      protected Plates(SerializationInfo info, StreamingContext context)
      {
          // The fields listed by the helper are filled first. Legacy entries are then read only if
          // their keys are present.
          SerializeHelper.DataIn(this, info, context);          
          if (info.Contains("Plates+splits"))
          {
              ArrayList splits;
              splits = info.GetValue("Plates+splits", typeof(ArrayList)) as ArrayList;
              if (null != splits && splits.Count > 0)
              {
                  // legacySplitsExist is static. It records that some deserialized instance had
                  // legacy splits, not that this one did. The splits themselves wait in
                  // legacySplits for ConvertLegacySplits.
                  Plates.legacySplitsExist = true; 
                  this.legacySplits = splits;
              }
          }
          // Outer holdbacks saved on the component are stored in fix-up fields, and the static
          // PlateRowsNeedCleanedUp flag is raised. The end holdback is read only when the start
          // key exists.
          if (info.Contains("Plates+outerPlateStartHoldback"))
          {
              HoldBack hb = (HoldBack)info.GetValue("Plates+outerPlateStartHoldback", typeof(HoldBack));
              if (null != hb)
              {
                  PlateRowsNeedCleanedUp = true;
                  fixUpOnly_OuterPlateStartHB = hb;
              }
              hb = (HoldBack)info.GetValue("Plates+outerPlateEndHoldback", typeof(HoldBack));
              if (null != hb)
              {
                  PlateRowsNeedCleanedUp = true;
                  fixUpOnly_OuterPlateEndHB = hb;
              }
          }        
      }
      /// <summary>
      /// Static and public, so it is shared by all instances. It is set here and left for other
      /// code to check and reset.
      /// </summary>
      public static bool PlateRowsNeedCleanedUp = false;
      [NonSerializedAttribute]
      private HoldBack fixUpOnly_OuterPlateStartHB = null;
      [NonSerializedAttribute]
      private HoldBack fixUpOnly_OuterPlateEndHB = null;
      [NonSerializedAttribute]
      private ArrayList legacySplits = null;
      public static bool legacySplitsExist = false;
      /// <summary>
      /// Moves legacy splits into a newly created outer row, sorted by XStart. CreatePlateRow is
      /// used instead of GetPlateRow, so the row is added even if the properties have no outer
      /// plate.
      /// </summary>
      public void ConvertLegacySplits()
      {
          if (null != legacySplits && legacySplits.Count > 0)
          {
              PlateRow outer = this.CreatePlateRow(PlateType.Outer);
              foreach (PlateSplit ps in legacySplits)
              {
                  outer.PlateSplits.Add(ps);
              }
              outer.PlateSplits.Sort();
              this.AddEntity(outer);
          }
      }
      /// <summary>
      /// Looks for the outer row, then the capping row. GetPlateRow can create either one if it is
      /// applicable but missing.
      /// </summary>
      public void CleanUpPlateRows()
      {
          PlateRow oldRow = this.GetPlateRow(PlateType.Outer);
          if (null == oldRow)
          {
              oldRow = this.GetPlateRow(PlateType.CappingPlate);
          }
          if (null != oldRow)
          {
              OuterPlateRow newOuterRow = null;
              // A plain PlateRow is replaced by an OuterPlateRow built from it, so the holdbacks
              // below have somewhere to go.
              if (!(oldRow is OuterPlateRow))
              {
                  newOuterRow = new OuterPlateRow(oldRow);
                  RemoveEntity(oldRow);
                  AddEntity(newOuterRow);
              }
              else
              {
                  newOuterRow = oldRow as OuterPlateRow;
              }
              if (null != fixUpOnly_OuterPlateStartHB)
              {
                  // Saved holdbacks are interned through NewInstance before being placed on the
                  // row.
                  newOuterRow.StartHoldback = HoldBack.NewInstance(fixUpOnly_OuterPlateStartHB);
              }
              if (null != fixUpOnly_OuterPlateEndHB)
              {
                  newOuterRow.EndHoldback = HoldBack.NewInstance(fixUpOnly_OuterPlateEndHB);
              }
          }
      }
      #endregion

        #region IShiftableComponent Members

        public override bool ShiftEnabled(ViewType viewType)
        {
            return false;
        }

        #endregion

        #region IWoodWpartition Members

        public Daldaren.Materials.DesignMaterialSelection DesignMaterialForHeader
        {
            get { return this.Properties.WallHeaderProperties.HeaderMaterial; }
            set 
            {
                // The header material is assigned only when it differs, as judged by the !=
                // operator, from the current value.
                if (this.Properties.WallHeaderProperties.HeaderMaterial != value)
                {
                    this.Properties.WallHeaderProperties.HeaderMaterial = value;
                }
            }
        }

        public Daldaren.Shared.DisplayProperties.IDisplayHeaderProperties GetHeaderDisplayProperties()
        {
            // Wraps a HeaderProperties built by NewInstance from the wall's current header
            // settings in new display properties on every call.
            return new Daldaren.Shared.DisplayProperties.DisplayHeaderProperties(Daldaren.Shared.DisplayProperties.HeaderProperties.NewInstance(this.Properties.WallHeaderProperties), null, true, true, false);
        }

        public HeaderProperties HeaderProperties
        {
            get { return this.Properties.WallHeaderProperties; }
        }

        public string[] GetHeaderReportMessages()
        {
            return null;
        }

        public IHeader Header
        {
            get 
            {
                // Returns the first IHeader among the direct children, or null before
                // CreateHeaderAssembly has run.
                foreach (IEntity entity in Entities)
                {
                    if (entity is IHeader)
                    {
                        return (entity as IHeader);
                    }
                }

                return null;
            }
        }

        public Daldaren.Geometry.Polygon4 HeaderCenter2DPoly
        {
            get
            {
                float thickness = 0f;
                // The depth comes from the header material. Without one, it comes from a default
                // header design material for the root organization. For example, a width of 72 and
                // a depth of 11.25 give a 72 by 11.25 rectangle at the origin.
                if (null != this.Properties.WallHeaderProperties.HeaderMaterial)
                {
                    thickness = this.Properties.WallHeaderProperties.HeaderMaterial.SelectedInstanceMaterial.ActualDepth;
                }
                else
                {
                    thickness = DesignMaterialSelection.NewInstance(Daldaren.Materials.MaterialApplicationCategory.WallMembers_Header, Daldaren.SuiteHelpers.Facilities.RootOrganization.Id).SelectedInstanceMaterial.ActualDepth;
                }

                return new Polygon4(0, 0,
                                    this.HeaderWidth, 0,
                                    this.HeaderWidth, thickness,
                                    0, thickness,
                                    0.0001f);
            }
        }

        public FPoint[] HeaderPoly
        {
            get 
            {
                IWoodWallMember topMember = null;

                // Uses the first King member as the header outline, and returns null when there is
                // none.
                foreach(IWoodWallMember member in EntityEnumerableUtilities.Filter(this.Entities, true, typeof(IWoodWallMember)))
                {
                    if (member.Type == MemberType.King)
                    {
                        topMember = member;
                        break;
                    }
                }
                if (null != topMember)
                {
                    float start;
                    float end;
                    topMember.XExtents(out start, out end);
                    float top = topMember.TopHeight;
                    float bottom = topMember.BottomHeight;
                    // The corners run top-start, top-end, bottom-end, bottom-start, using the King
                    // member's X extents and heights.
                    return new FPoint[] { new FPoint(start, top), new FPoint(end, top), new FPoint(end, bottom), new FPoint(start, bottom) };
                }
                else return null;
            }
        }

      public MemberProblemType HeaderProblemType
      {
          get { return Daldaren.Engineering.MemberProblemType.MultipleMembers; }
      }

      #endregion

        #region IWoodWallComponent Members

      public virtual Lormenix.Design.UsageCategory UsageCategory
      {
        get { return Lormenix.Design.UsageCategory.DefaultCategory; }
      }

      public virtual Lormenix.Design.PreferredFastener Fastener
      {
        get { return Lormenix.Design.PreferredFastener.Default; }
      }

      public virtual Lormenix.Design.PreferredManufacturer FastenerManufacturer
      {
        get { return Lormenix.Design.PreferredManufacturer.MATCH; }
      }

      #endregion

        public float HeaderWidth
        {
            get 
            {
                // Uses the first King member's X extent. For example, extents from 24 to 96 give
                // 72. Without a King member, the width falls back to the wall's range.
                foreach (IWoodWallMember member in EntityEnumerableUtilities.Filter(Entities, false, typeof(IWoodWallMember)))
                {
                    if (member.Type == MemberType.King)
                    {
                        float start;
                        float end;
                        member.XExtents(out start, out end);
                        return end - start;
                    }
                }
                return this.EndMostX - this.StartMostX;
            }
        }

      public IWoodWallComponent ParentWallComponent
      {
          get
          {

              // Null when the parent is not a wood wall component.
              if (this.Parent is IWoodWallComponent)
              {
                  return this.Parent as IWoodWallComponent;
              }
              return null;
          }
      }

      #region IHeaderState Members

      public void SetHeaderDisplayProperties(IDisplayHeaderProperties modifiedProps, Shared.EntityChangeType changeType, out bool refabricateWall)
      {
          // The explicit cast requires the concrete DisplayHeaderProperties type. The subclass
          // applies the values.
          UpdateHeaderProperties((Daldaren.Shared.DisplayProperties.DisplayHeaderProperties)modifiedProps);

          // Two changes are reported: Properties, then the caller's change type. The wall is
          // always asked to refabricate.
          this.ParentWall.EntityChanged(this, Daldaren.Shared.EntityChangeType.Properties);
          this.ParentWall.EntityChanged(this, changeType);
          refabricateWall = true;

      }
      protected abstract void UpdateHeaderProperties(DisplayHeaderProperties dispHeaderProps);

      /// <summary>
      /// Sets the label mask for the header label based on the current data
      /// from the parent WoodWallPartion.
      /// </summary>
      /// <param name="label"></param>
      public void SetHeaderLabelMask(ILabel label)
      {
          // The masks depend only on whether the wall is load bearing and field framed. The
          // as-cast requires ParentWall to be an IWoodWall.
          bool isLoadBearing = this.ParentWall.IsLoadBearing;
          bool isFF = (this.ParentWall as IWoodWall).IsFieldFramed;

          label.Mask = DrawingMaskCache.HeaderLabels(isLoadBearing, isFF);
          label.DesignTagMask = DrawingMaskCache.HeaderDesignTags(isLoadBearing, isFF);
      }

      public string HeaderStyle
      {
          // The name of the current header style, read directly from the wall header properties.
          get { return this.Properties.WallHeaderProperties.HeaderStyleProps.Name; }
      }
      #endregion

      #region HoldBack

      /// <summary>
      /// Holdback value with a distance, an angle, a user-defined flag, a held-to-collinear-plate
      /// flag and up to two connections. It is created only through the factories, which pass each
      /// new object through the shared pool, and it has no public setters.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("Holdback: {Holdback} Angle: {AngleHoldback} UserDefined: {UserDefined}")]
      [LormeNix.Foundation.Utilities.FlyweightApproved]
      public class HoldBack : IPersist, ISerializable, IDeserializationCallback
      {
          /// <summary>
          /// Pool of HoldBack objects that uses FlyweightComparer for equality.
          /// </summary>
          private static LormeNix.Foundation.Utilities.FlyweightPool<HoldBack> pool;
          /// <summary>
          /// The zero, non-user-defined holdback. It is interned in the static constructor before
          /// any factory runs.
          /// </summary>
          private static HoldBack defInstance;

          /// <summary>
          /// ud backs UserDefined, htp HeldToCollinearPlate, hb Holdback, ahb AngleHoldback, con2
          /// SecondaryConnection and con Connection.
          /// </summary>
          private bool ud;
          private bool htp;
          private float hb;
          private float ahb;
          private ConnectionObject con2;
          private ConnectionObject con;

          static HoldBack()
          {
              pool = new LormeNix.Foundation.Utilities.FlyweightPool<HoldBack>(new FlyweightComparer(), false);
              defInstance = new HoldBack(0f, false);
              pool.Intern(defInstance);
          }

          #region Factory Methods

          /// <summary>
          /// Angle zero and no connection; only the distance and the user-defined flag are set.
          /// </summary>
          public static HoldBack NewInstance(float holdback, bool bUserDefined)
          {
              return Intern(new HoldBack(holdback, bUserDefined));
          }

          public static HoldBack NewInstance(float holdback, float angleHoldback, bool bUserDefined)
          {
              return Intern(new HoldBack(holdback, angleHoldback, bUserDefined));
          }

          /// <summary>
          /// The distance is measured from the wall start to the cut given by the two points, using
          /// the job's plate end cutting setting. The result is not user defined and has no
          /// connection.
          /// </summary>
          public static HoldBack NewStartHoldback(float start, FPoint pt1, FPoint pt2, Daldaren.Shared.DisplayProperties.IntersectionJobProperties props)
          {
              float holdback, angleHoldback;
              GetStartHoldbackInfo(start, pt1, pt2, props, out holdback, out angleHoldback);
              return NewInstance(holdback, angleHoldback, false);
          }

          public static HoldBack NewStartHoldback(float start, FPoint pt1, FPoint pt2, Daldaren.Shared.DisplayProperties.IntersectionJobProperties props, ConnectionObject connObj)
          {
              float holdback, angleHoldback;
              GetStartHoldbackInfo(start, pt1, pt2, props, out holdback, out angleHoldback);
              // Passes false as the collinear-plate flag, so the result is not held to a collinear
              // plate.
              return NewInstance(holdback, angleHoldback, connObj, false);
          }

          public static HoldBack NewStartHoldback(float start, FPoint pt1, FPoint pt2, Daldaren.Shared.DisplayProperties.IntersectionJobProperties props, ConnectionObject connObj, ConnectionObject secondaryConnObj)
          {
              float holdback, angleHoldback;
              GetStartHoldbackInfo(start, pt1, pt2, props, out holdback, out angleHoldback);
              return NewInstance(holdback, angleHoldback, connObj, secondaryConnObj);
          }

          private static void GetStartHoldbackInfo(float start, FPoint pt1, FPoint pt2, Daldaren.Shared.DisplayProperties.IntersectionJobProperties props, out float holdback, out float angleHoldback)
          {
              // SquareShort cuts square at the larger X of the two points and SquareLong at the
              // smaller. For example, with start 0 and points at X 2 and 5, the holdback is 5 for
              // short and 2 for long, with no angle.
              if (props.PlateEndCutting == AngledPlateCutting.SquareShort)
              {
                  holdback = System.Math.Max(pt1.X, pt2.X) - start;
                  angleHoldback = 0f;
                  return;
              }

              if (props.PlateEndCutting == AngledPlateCutting.SquareLong)
              {
                  holdback = System.Math.Min(pt1.X, pt2.X) - start;
                  angleHoldback = 0f;
                  return;
              }

              // For an angled cut, the distance is measured to pt1. The angle is atan2(B, A) of
              // the line through both points, and it is zero when B is effectively zero.
              holdback = pt1.X - start;
              LineEq cutLine = new LineEq(pt1, pt2);
              angleHoldback = (System.Math.Abs(cutLine.B) > float.Epsilon) ? (float)System.Math.Atan2(cutLine.B, cutLine.A) : 0f;
          }

          public static HoldBack NewEndHoldback(float end, FPoint pt1, FPoint pt2, Daldaren.Shared.DisplayProperties.IntersectionJobProperties props)
          {
              float holdback, angleHoldback;
              GetEndHoldbackInfo(end, pt1, pt2, props, out holdback, out angleHoldback);
              return NewInstance(holdback, angleHoldback, false);
          }

          public static HoldBack NewEndHoldback(float end, FPoint pt1, FPoint pt2, Daldaren.Shared.DisplayProperties.IntersectionJobProperties props, ConnectionObject connObj)
          {
              float holdback, angleHoldback;
              GetEndHoldbackInfo(end, pt1, pt2, props, out holdback, out angleHoldback);
              return NewInstance(holdback, angleHoldback, connObj, false);
          }

          public static HoldBack NewEndHoldback(float end, FPoint pt1, FPoint pt2, Daldaren.Shared.DisplayProperties.IntersectionJobProperties props, ConnectionObject connObj, ConnectionObject secondaryConnObj)
          {
              float holdback, angleHoldback;
              GetEndHoldbackInfo(end, pt1, pt2, props, out holdback, out angleHoldback);
              return NewInstance(holdback, angleHoldback, connObj, secondaryConnObj);
          }

          private static void GetEndHoldbackInfo(float end, FPoint pt1, FPoint pt2, Daldaren.Shared.DisplayProperties.IntersectionJobProperties props, out float holdback, out float angleHoldback)
          {
              if (props.PlateEndCutting == AngledPlateCutting.SquareShort)
              {
                  // The end case is negated, so a cut inside the end is positive. For example,
                  // with end 240 and points at X 235 and 238, SquareShort gives 5 and SquareLong
                  // gives 2.
                  holdback = -(System.Math.Min(pt1.X, pt2.X) - end);
                  angleHoldback = 0f;
                  return;
              }

              if (props.PlateEndCutting == AngledPlateCutting.SquareLong)
              {
                  holdback = -(System.Math.Max(pt1.X, pt2.X) - end);
                  angleHoldback = 0f;
                  return;
              }

              // An angled end cut is measured to pt1: end 240 with pt1 at X 236 gives 4.
              holdback = -(pt1.X - end);
              LineEq cutLine = new LineEq(pt1, pt2);
              angleHoldback = (System.Math.Abs(cutLine.B) > float.Epsilon) ? (float)System.Math.Atan2(cutLine.B, cutLine.A) : 0f;
          }

          public static HoldBack Modify(HoldBack src, float holdback, float angleHoldback, bool bUserDefined)
          {
              // Keeps the source's primary connection and collinear flag but not its secondary
              // connection. The user-defined flag is set before interning, so the pool compares
              // the final value.
              return Intern(new HoldBack(holdback, angleHoldback, src.Connection, src.HeldToCollinearPlate) { ud = bUserDefined });
          }

          public static HoldBack NewInstance(float holdback, float angleHoldback, ConnectionObject connObj, bool collinearPlateInduced)
          {
              return Intern(new HoldBack(holdback, angleHoldback, connObj, collinearPlateInduced));
          }

          public static HoldBack NewInstance(float holdback, float angleHoldback, ConnectionObject connObj, ConnectionObject secondaryConnObj)
          {
              return Intern(new HoldBack(holdback, angleHoldback, connObj, secondaryConnObj));
          }

          public static HoldBack NewInstance(HoldBack back)
          {
              // Interns the given object as it is, without building a new one.
              return Intern(back);
          }

          internal static HoldBack DefaultInstance
          {
              get { return defInstance; }
          }

          public static HoldBack Intern(HoldBack holdBack)
          {
              // Null passes through unchanged instead of reaching the pool.
              if (null == holdBack)
              {
                  return null;
              }
              return pool.Intern(holdBack);
          }

          #endregion

          #region Properties

          public bool UserDefined
          {
              get { return this.ud; }
          }

          public bool HeldToCollinearPlate
          {
              get { return this.htp; }
          }

          public float Holdback
          {
              get { return this.hb; }
          }

          public float AngleHoldback
          {
              get { return this.ahb; }
          }

          public ConnectionObject SecondaryConnection
          {
              get { return this.con2; }
              // Private so that the value only changes through constructors and deserialization.
              // Each assignment immediately strips the connection's surface data.
              private set
              {
                  this.con2 = value;
                  this.ClearRedundantConnectionObjectData();
              }
          }

          public ConnectionObject Connection
          {
              get { return this.con; }
              private set
              {
                  this.con = value;
                  this.ClearRedundantConnectionObjectData();
              }
          }

          #endregion

          private bool SameContents(HoldBack other)
          {
              // Distance and angle match within the tolerance. Any connection on either side makes
              // the two unequal, so a holdback with a connection is never merged with another one
              // in the pool.
              if (object.ReferenceEquals(this, other))
              {
                  return true;
              }
              if (this.UserDefined != other.UserDefined)
              {
                  return false;
              }
              if (this.HeldToCollinearPlate != other.HeldToCollinearPlate)
              {
                  return false;
              }
              if (System.Math.Abs(this.Holdback - other.Holdback) > Units.ToleranceDistance)
              {
                  return false;
              }
              if (System.Math.Abs(this.AngleHoldback - other.AngleHoldback) > Units.ToleranceDistance)
              {
                  return false;
              }
              if (this.Connection != null || other.Connection != null)
              {
                  return false;
              }
              return true;
          }

          /// <summary>
          /// Compares only distance and angle within the tolerance. The flags and connections are
          /// ignored, and null gives false.
          /// </summary>
          public bool SameFabricationProperties(HoldBack hb)
          {
              bool retVal = false;
              if (null != hb 
                  && System.Math.Abs(this.Holdback - hb.Holdback) <= Units.ToleranceDistance 
                  && System.Math.Abs(this.AngleHoldback - hb.AngleHoldback) <= Units.ToleranceDistance)
              {
                  retVal = true;
              }
              return retVal;
          }

          public bool IsDefinedBy(ConnectionObject conn, out ConnectionObject otherConn)
          {
              // Matches the primary or the secondary connection on every property except object
              // identity, and returns the other connection through otherConn. otherConn may be
              // null.
              if (null != (object)this.Connection && this.Connection.Equal(conn, Compare.AllPropertiesEqualButObjectIdentity))
              {
                  otherConn = this.SecondaryConnection;
                  return true;
              }
              if (null != (object)this.SecondaryConnection && this.SecondaryConnection.Equal(conn, Compare.AllPropertiesEqualButObjectIdentity))
              {
                  otherConn = this.Connection;
                  return true;
              }
              otherConn = null;
              return false;
          }

          #region Constructors

          private HoldBack()
          {
          }

          private HoldBack(float holdback, bool bUserDefined)
          {
              this.ud = bUserDefined;
              this.hb = holdback;
              this.ahb = 0f;
              this.htp = false;
          }

          private HoldBack(float holdback, float angleHoldback, bool bUserDefined)
          {
              this.ud = bUserDefined;
              this.hb = holdback;
              this.ahb = angleHoldback;
              this.htp = false;
          }

          private HoldBack(float holdback, float angleHoldback, ConnectionObject connObj, bool collinearPlateInduced)
          {
              this.ud = false;
              this.hb = holdback;
              this.ahb = angleHoldback;
              // Assigned through the property, so the connection's surface data is cleared as part
              // of construction.
              this.Connection = connObj;
              this.htp = collinearPlateInduced;
          }

          private HoldBack(float holdback, float angleHoldback, ConnectionObject connObj, ConnectionObject secondaryConnObj)
          {
              this.ud = false;
              this.hb = holdback;
              this.ahb = angleHoldback;
              this.Connection = connObj;
              this.SecondaryConnection = secondaryConnObj;
              this.htp = false;
          }

          #endregion

          #region ISerializable Members

          private HoldBack(SerializationInfo info, StreamingContext context)
          {
              // float.MinValue works as a sentinel. If DataIn leaves it in place, the values are
              // read from the named entries instead.
              this.hb = float.MinValue;
              SerializeHelper.DataIn(this, info, context);

              if (this.hb == float.MinValue)
              {
                  this.ud = info.GetBoolean("UserDefined");
                  this.hb = info.GetSingle("Holdback");
                  this.ahb = info.GetSingle("AngleHoldback");
                  this.Connection = (ConnectionObject)info.GetValue("Connection", typeof(ConnectionObject));
                  // The collinear-plate flag is read only when its key exists. Otherwise it keeps
                  // its default of false.
                  if (info.Contains("HeldToTiePlate"))
                  {
                      this.htp = info.GetBoolean("HeldToTiePlate");
                  }
              }
          }

          public void GetObjectData(SerializationInfo info, StreamingContext context)
          {
              SerializeHelper.DataOut(this, info, context);
          }

          public void OnDeserialization(object sender)
          {
              // Runs the same surface clean-up the setters run, for connections set during
              // deserialization.
              this.ClearRedundantConnectionObjectData();
          }

          #endregion

          private void ClearRedundantConnectionObjectData()
          {
              // Clears SupportedSurface and SupporterSurface on the ConnectionObject instances
              // themselves. Any other holder of the same objects sees the change.
              if (this.con != null)
              {
                  this.con.SupportedSurface = null;
                  this.con.SupporterSurface = null;
              }
              if (this.con2 != null)
              {
                  this.con2.SupportedSurface = null;
                  this.con2.SupporterSurface = null;
              }
          }

          private class FlyweightComparer : IEqualityComparer<HoldBack>
          {
              public bool Equals(HoldBack props1, HoldBack props2)
              {
                  return props1.SameContents(props2);
              }

              public int GetHashCode(HoldBack props)
              {
                  // Combines both flags and both float hashes with XOR. The connections are not
                  // included.
                  return props.UserDefined.GetHashCode() 
                      ^ props.HeldToCollinearPlate.GetHashCode() 
                      ^ props.Holdback.GetHashCode() 
                      ^ props.AngleHoldback.GetHashCode();
              }
          }
      }

      #endregion

      #region plate splits maintanence.

      /// <summary>
      /// Cut range on a plate row, from XStart to XEnd, with optional end angles, flags and
      /// connections. A zero-length split with zero angles is a splice; any other split is cut by
      /// two planes.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("Start: {XStart} End: {XEnd} UserDefined: {UserDefined}")]
      public class PlateSplit : IComparable, IPersist, ISerializable, IDeserializationCallback
      {
          /// <summary>
          /// Public mutable fields, so callers can change a split after it is added to a row. The
          /// ordering of PlateSplits is only restored by an explicit Sort.
          /// </summary>
          public bool UserDefined;
          public float XStart;
          public float XEnd;
          public float AngleStart;
          public float AngleEnd;
          /// <summary>
          /// Null unless a connection constructor, the copy constructor or legacy deserialization
          /// sets it.
          /// </summary>
          private ConnectionObject[] conns;

          public ConnectionObject[] Connections
          {
              get { return conns; }
          }
          public bool Temporary;

          public PlateSplit()
          {
              this.Temporary = false;
          }

          private PlateSplit(float xStart, float angleStart, float xEnd, float angleEnd)
          {
              // The constructor swaps the ends so that XStart is never greater than XEnd. The
              // angles are swapped with them.
              if (xStart <= xEnd)
              {
                  this.XStart = xStart;
                  this.AngleStart = angleStart;
                  this.XEnd = xEnd;
                  this.AngleEnd = angleEnd;
              }
              else
              {
                  this.XStart = xEnd;
                  this.AngleStart = angleEnd;
                  this.XEnd = xStart;
                  this.AngleEnd = angleStart;
              }
          }

          /// <summary>
          /// Square ends with both angles zero. Temporary splits from AutoSplicePlates use this
          /// constructor with equal ends.
          /// </summary>
          public PlateSplit(float xStart, float xEnd, bool bUserDefined, bool bTemporary)
              : this(xStart, 0, xEnd, 0)
          {
              this.Temporary = bTemporary;
              this.UserDefined = bUserDefined;
          }
          public PlateSplit(float xStart, float angleStart, float xEnd, float angleEnd, bool bUserDefined)
              : this(xStart, angleStart, xEnd, angleEnd)
          {
              this.Temporary = false;
              this.UserDefined = bUserDefined;
          }

          public PlateSplit(float xStart, float angleStart, float xEnd, float angleEnd, ConnectionObject connObj)
              : this(xStart, angleStart, xEnd, angleEnd)
          {
              this.UserDefined = false;
              this.Temporary = false;

              // A null connection leaves conns null rather than holding a one-element array
              // containing null.
              if (null != connObj)
              {
                  this.conns = new ConnectionObject[1];
                  this.conns[0] = connObj;
              }
          }

          public PlateSplit(float xStart, float angleStart, float xEnd, float angleEnd, ConnectionObject[] connObjs)
            : this(xStart, angleStart, xEnd, angleEnd)
          {
              this.UserDefined = false;
              this.Temporary = false;
              // The array is copied, but the ConnectionObject entries are shared with the caller.
              this.conns = new ConnectionObject[connObjs.Length];
              connObjs.CopyTo(this.conns, 0);
          }

          public PlateSplit(PlateSplit split)
          {
              this.XStart = split.XStart;
              this.AngleStart = split.AngleStart;
              this.XEnd = split.XEnd;
              this.AngleEnd = split.AngleEnd;
              this.UserDefined = split.UserDefined;
              this.Temporary = split.Temporary;
              // Copies the array but shares the ConnectionObject entries with the source split.
              if (null != split.conns)
              {
                  this.conns = new ConnectionObject[split.conns.Length];
                  split.conns.CopyTo(this.conns, 0);
              }
          }

          #region IComparable Members

          /// <summary>
          /// Orders by XStart only. Two splits with the same start compare equal whatever their
          /// ends are. Null or a different runtime type sorts this split after the other.
          /// </summary>
          public int CompareTo(object obj)
          {
              if (null == obj)
              {
                  return 1;
              }

              if (obj.GetType() != this.GetType())
              {
                  return 1;
              }

              if (this.XStart < ((PlateSplit)obj).XStart)
              {
                  return -1;
              }
              else if (this.XStart == ((PlateSplit)obj).XStart)
              {
                  return 0;
              }
              else
              {
                  return 1;
              }
          }

          #endregion

          #region ISerializable Members

          private PlateSplit(SerializationInfo info, StreamingContext context)
          {
              SerializeHelper.DataIn(this, info, context);

              // handle old connectionObject only serialization
              if (info.Contains("Connection"))
              {
                  ConnectionObject co = (ConnectionObject)info.GetValue("Connection", typeof(ConnectionObject));
                  if (null != co)
                  {
                      conns = new ConnectionObject[1];
                      conns[0] = co;
                  }
              }
          }

          void IDeserializationCallback.OnDeserialization(object sender)
          {
              // Removes null entries once deserialization has completed, so IsDefinedBy and other
              // readers do not meet them.
              if (null != conns && conns.Length > 0)
              {
                  // sanitize conns for null references
                  List<ConnectionObject> list = new List<ConnectionObject>(conns);
                  list.RemoveAll(new Predicate<ConnectionObject>(IsNullConnection));
                  conns = list.ToArray();
              }
          }
          private bool IsNullConnection(ConnectionObject conn)
          {
              return null == conn;
          }
          public void GetObjectData(SerializationInfo info, StreamingContext context)
          {
              SerializeHelper.DataOut(this, info, context);
          }

          #endregion
          /// <summary>
          /// Matches any stored connection on every property except object identity. False when
          /// there are no connections.
          /// </summary>
          public bool IsDefinedBy(ConnectionObject conn)
          {
              if (null != conns)
              {
                  foreach (ConnectionObject testCo in this.conns)
                  {
                      if (null != testCo)
                      {
                          if (testCo.Equal(conn, Compare.AllPropertiesEqualButObjectIdentity))
                          {
                              return true;
                          }
                      }
                  }
              }
              return false;
          }
          internal void Fabricate(Daldaren.Shared.DisplayProperties.IntersectionJobProperties intersectionProps, IEntityContainer plateContainer, bool isTopPlateComponent)
          {
              // A zero-length split with no angles goes to the splice fabricator, and every other
              // split is cut by start and end planes.
              if (this.IsPlateSplice)
              {
                  var fabricator = new PlateSpliceFabricator(this);
                  fabricator.FabricatePlateSplice(intersectionProps, plateContainer, isTopPlateComponent);
              }
              else
              {
                  FabricatePlateSplit(plateContainer);
              }
          }
          private void FabricatePlateSplit(IEntityContainer plateContainer)
          {
              // The start plane is built with isStart false and the end plane with true, giving
              // the two planes opposite orientations.
              Plane3D planeStart = Plates.GetCuttingPlane(this.XStart, this.AngleStart, false);
              Plane3D planeEnd = Plates.GetCuttingPlane(this.XEnd, this.AngleEnd, true);

              foreach (IWoodWallMember plateMember in EntityEnumerableUtilities.GetAllEntitiesOfType(plateContainer, typeof(IWoodWallMember), false))
              {
                  bool startFound = plateMember.IntersectsPlane(planeStart);
                  bool endFound = plateMember.IntersectsPlane(planeEnd);

                  // A member crossed by both planes is split in two and the method stops, so only
                  // one such member is handled. A member crossed by one plane is trimmed at it and
                  // the loop continues.
                  if (startFound && endFound)
                  {
                      PlateSplit.SplitMemberUsingPlanes(planeStart, planeEnd, plateMember, plateContainer);
                      return;
                  }
                  else if (startFound)
                  {
                      plateMember.TrimToPlane(planeStart, false);
                  }
                  else if (endFound)
                  {
                      plateMember.TrimToPlane(planeEnd, true);
                  }
              }
          }

          internal static void SplitMemberUsingPlanes(Plane3D planeStart, Plane3D planeEnd, IWoodWallMember woodWallMember, IEntityContainer plateContainer)
          {
              // The clone is made before trimming so that both pieces start from the same
              // geometry.
              IWoodWallMember newPlateMember = WoodWallMemberFactory.NewIMemberInstance(woodWallMember);

              // The original is trimmed at the start plane and removed if the trim fails. The
              // clone is trimmed at the end plane and added only if that trim succeeds.
              if (!woodWallMember.TrimToPlane(planeStart, false))
              {
                  plateContainer.RemoveEntity(woodWallMember);
              }

              if (newPlateMember.TrimToPlane(planeEnd, true))
              {
                  plateContainer.AddEntity(newPlateMember);
              }

          }

          internal bool IsPlateSplice
          {
              get
              {
                  // Uses exact zero comparisons with no tolerance. A split whose ends differ by
                  // any amount counts as a split, not a splice.
                  return (0 == Math.Abs(this.XStart - this.XEnd)) && (0 == this.AngleStart) && (0 == this.AngleEnd);
              }
          }
      }
      /// <summary>
      /// Cuts one plate member at a splice position. The constructor accepts only splits for which
      /// IsPlateSplice is true.
      /// </summary>
      internal class PlateSpliceFabricator
      {
          private PlateSplit plateSplit;

          private PlateSplit PlateSplit
          {
              get { return plateSplit; }
              set { plateSplit = value; }
          }

          private PlateSpliceFabricator() { }

          internal PlateSpliceFabricator(PlateSplit plateSplit)
          {
              if (!plateSplit.IsPlateSplice)
              {
                  // A split with length or angles is rejected here rather than being cut as a
                  // splice.
                  throw new ArgumentException("This plate split has a length or a planview angle and so does not qualify as a plate splice.");
              }
              this.plateSplit = plateSplit;
          }

          internal void FabricatePlateSplice(Daldaren.Shared.DisplayProperties.IntersectionJobProperties intersectionProps, IEntityContainer plateContainer, bool isTopPlateComponent)
          {
              // Splits the first member that its splice plane crosses, and stops there.
              foreach (IWoodWallMember plateMember in EntityEnumerableUtilities.GetAllEntitiesOfType(plateContainer, typeof(IWoodWallMember), false))
              {
                  Plane3D plateSplicePlane = GetPlateSplicePlane(intersectionProps, isTopPlateComponent, plateMember);

                  if (plateMember.IntersectsPlane(plateSplicePlane))
                  {
                      // The same plane is passed as both start and end, so the two resulting
                      // pieces meet at the splice.
                      PlateSplit.SplitMemberUsingPlanes(plateSplicePlane, plateSplicePlane, plateMember, plateContainer);
                      break;
                  }
              }
          }

          private Plane3D GetPlateSplicePlane(Daldaren.Shared.DisplayProperties.IntersectionJobProperties intersectionProps, bool isTopPlateComponent, IWoodWallMember plateMember)
          {
              LineEq leftSideLine, rightSideLine;
              plateMember.GetSideLines(out leftSideLine, out rightSideLine);

              // Intersects the vertical line x = XStart with the member's two side lines to get
              // the cut across the member in elevation.
              LineEq verticalLine = new LineEq(-1, 0, this.PlateSplit.XStart);
              LineSeg verticalCutLine = new LineSeg(leftSideLine.Intersect(verticalLine), rightSideLine.Intersect(verticalLine));

              Plane3D retVal;
              if (intersectionProps.SplicedPlateCutOnRakedWall == Daldaren.Shared.DisplayProperties.SplicedPlateCutType.Graduated)
              {
                  // Graduated cuts use that segment as is. Elevation X maps to 3D X and elevation
                  // Y to 3D Z, with the third point offset along Y to make a vertical plane.
                  retVal = new Plane3D(new Point3D(verticalCutLine[0].X, 0, verticalCutLine[0].Y)
                      , new Point3D(verticalCutLine[1].X, 0, verticalCutLine[1].Y)
                      , new Point3D(verticalCutLine[0].X, 10, verticalCutLine[0].Y));
              }
              else
              {
                  retVal = GetSquareCutPlane(isTopPlateComponent, verticalCutLine, leftSideLine, rightSideLine);
              }
              return retVal;
          }

          /// <summary>
          /// Builds a cut square to the member's sides. It starts from the lower end of the
          /// vertical cut for a top plate and the higher end for a bottom plate, then runs
          /// perpendicular to the left side line from that point.
          /// </summary>
          private Plane3D GetSquareCutPlane(bool isTopPlateComponent, LineSeg verticalCutLine, LineEq leftSideLine, LineEq rightSideLine)
          {
              FPoint horizPoint;
              if (isTopPlateComponent)
              {
                  if (verticalCutLine[0].Y < verticalCutLine[1].Y)
                  {
                      horizPoint = verticalCutLine[0];
                  }
                  else
                  {
                      horizPoint = verticalCutLine[1];
                  }
              }
              else
              {
                  if (verticalCutLine[0].Y > verticalCutLine[1].Y)
                  {
                      horizPoint = verticalCutLine[0];
                  }
                  else
                  {
                      horizPoint = verticalCutLine[1];
                  }

              }

              // The perpendicular through the chosen point meets both side lines. On a raked
              // member this cut stays square to the member, unlike the graduated cut.
              LineEq horizLine = leftSideLine.Perpendicular(horizPoint);
              LineSeg horizCutLine = new LineSeg(leftSideLine.Intersect(horizLine), rightSideLine.Intersect(horizLine));

              return new Plane3D(new Point3D(horizCutLine[0].X, 0, horizCutLine[0].Y),
                                 new Point3D(horizCutLine[1].X, 0, horizCutLine[1].Y),
                                 new Point3D(horizCutLine[0].X, 10, horizCutLine[0].Y));
          }
      }

      #endregion

    }
}
