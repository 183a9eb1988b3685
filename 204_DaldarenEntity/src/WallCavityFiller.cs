namespace Daldaren.Entity
{
	using System;

	using Daldaren.Materials;
	using Daldaren.Member;
	using Daldaren.Shared;
	using Daldaren.Shared.DisplayProperties;
	using Daldaren.ServiceInterfaces;
    using Daldaren.LocalizedStrings;
    using Daldaren.Geometry;
    using System.Collections.Generic;
    using Daldaren.Serialization;
    using System.Runtime.Serialization;
    using EntityWoodWall.Interfaces;
    using Daldaren.Woodwall.Utilities;
    using DisplayProperties = LormeNix.DisplayProperties;
    using System.Linq;

    /// <summary>
    /// Encapsulates a wall cavity filler, which is an optional wall component
    /// </summary>
    [Serializable]
	public class WallCavityFiller : WoodWallComponentEntity, IDetermineChildrenSelectability
	{
        #region Member Variables

        /// <summary>
        /// Not serialized, so it is null after loading until filled again; the filler code checks
        /// for null.
        /// </summary>
        [NonSerialized]
        private List<CavityBehindMember> _listOfBehindMemberCavities;
            
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the modifiable properties of this instance
        /// </summary>
        new public WallCavityFillerProperties Properties
        {
            // The properties are held by the parent wall, so this throws when the filler has no
            // parent wall and any change is shared with it.
            get { return ParentWall.Properties.WallCavityFillerProps; }
            set { ParentWall.Properties.WallCavityFillerProps = value; }
        }

        /// <summary>
        /// A list of member cavities behind framing members
        /// </summary>
        internal List<CavityBehindMember> ListOfBehindMemberCavities
        {
            get { return _listOfBehindMemberCavities; }
            set { _listOfBehindMemberCavities = value; }
        }

        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Daldaren.Entity.WallCavityFiller"/> class.
        /// </summary>
        public WallCavityFiller()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Daldaren.Entity.WallCavityFiller"/> class.
        /// </summary>
        /// <param name="wallCavityFillerToCopy">Wall cavity filler to copy.</param>
        protected WallCavityFiller(WallCavityFiller wallCavityFillerToCopy)
            : base(wallCavityFillerToCopy)
        {
            if (wallCavityFillerToCopy.ListOfBehindMemberCavities != null)
            {
                // A shallow copy: the copied structs still share their TopLines, BottomLines and
                // MemberPolygons lists with the source.
                ListOfBehindMemberCavities = new List<CavityBehindMember>(wallCavityFillerToCopy.ListOfBehindMemberCavities);
            }
        }

        #endregion

        #region Implements WallComponentEntity

        /// <summary>
        /// Gets a value indicating whether the entity can be automatically 
        /// removed from its parent. If this is false
        /// and CanBeBroken is false, the contents of this entity may be part of 
        /// other components and need to be in the list.
        /// </summary>
        public override bool CanBeAutoBroken
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this entity can be broken.
        /// This is used to update lists of a wall component.
        /// </summary>
        public override bool CanBeBroken
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the object that provides display override properties
        /// </summary>
        public override DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties
        {
            // Each read wraps the current wall properties in a new display object.
            get { return new DisplayWallCavityFillerProperties(this.Properties); }
            // Assigning properties of another type stores null through the as-cast.
            set { this.Properties = value.GetBaseProperties() as WallCavityFillerProperties; }
        }

        /// <summary>
        /// Gets the component type
        /// </summary>
        public override WoodWallComponent ComponentTypeName
        {
            get { return WoodWallComponent.CavityFiller; }
        }

        /// <summary>
        /// Gets the entities highest priority for sorting purposes in
        /// the late group of fabrication items
        /// </summary>
        public override int LateFabricationSortValue
        {
            get { return 5000; }
        }

        /// <summary>
        /// Gets the entities highest priority for sorting purposes 
        /// </summary>
        public override int SortValue
        {
            get { return 5000; }
        }
        #endregion

        #region Implements ICloneable
        /// <summary>
        /// Creates a copy of this instance
        /// </summary>
        /// <returns>The copy</returns>
        public override IEntity CreateCopy()
        {
            return new WallCavityFiller(this);
        }
        #endregion

        #region Implements WoodWallComponentEntity
        /// <summary>
        /// Replace the material property applied to all members of the current type with 
        /// replacementMaterial parameter for this component
        /// </summary>
        /// <param name="memberType">The members type that will have the matieral replaced with replacementMaterial</param>
        /// <param name="replacementMaterial">The Materail that will replace the current material applied to memberType.</param>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
            // Only the cavity member type is affected; the material is replaced through a new
            // picker, not changed in place.
            if (MemberType.Cav == memberType)
            {
                NonDesignMaterialSelection tmp = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialPicker, replacementMaterial.SelectedInstanceMaterial);
                this.Properties = WallCavityFillerProperties.New_MaterialPicker(this.Properties, tmp);
            }
        }

        /// <summary>
        /// Causes the wall component to be fabricated. This results
        /// in the component containing the entities which comprise the
        /// component, at this level of detail.
        /// </summary>
        public override void Fabricate()
        {
            // Old filler pieces are always cleared, so fabrication with no material or regions
            // leaves only behind-member insulation.
            ClearMembers(true);

            if (!AvailableRegions.IsEmpty() && Properties.MaterialPicker.SelectedInstanceMaterial != null)
            {
                float memberwidth = Properties.MaterialPicker.SelectedInstanceMaterial.ActualWidth;
                float materialDepth = Properties.MaterialPicker.SelectedInstanceMaterial.ActualDepth;
                float materialLength = MaterialLength();

                float xOffset = 0f;
                float xCenter = 0f;

                // Zero width would make the strip loop never advance, so it must be positive
                // beyond tolerance.
                if (memberwidth.IsGreaterThan(0f, Units.ToleranceDistance))
                {
                    foreach (var region in AvailableRegions)
                    {
                        // A region is split into strips when it is wider than the material or
                        // taller at its start than the material length; otherwise one piece fills
                        // it.
                        if (memberwidth < region.Width || materialLength < region.GetHeightAtX(region.XStart))
                        {
                            // Full-width strips are placed left to right, e.g. a 1000 wide region
                            // with 400 wide material gets strips centred at 200 and 600.
                            while ((region.XStart + xOffset + memberwidth) < region.XEnd)
                            {
                                xCenter = region.XStart + xOffset + (memberwidth / 2);
                                FabricateFillerVertically(region, xCenter, memberwidth, materialDepth, materialLength);
                                xOffset = xOffset + memberwidth;
                            }

                            // The leftover, 200 in that example, becomes a narrower strip centred
                            // at 900.
                            if ((region.XStart + xOffset) < region.XEnd)
                            {
                                var diff = Math.Abs(region.XEnd - (region.XStart + xOffset));
                                xCenter = region.XStart + xOffset + (diff / 2);
                                FabricateFillerVertically(region, xCenter, diff, materialDepth, materialLength);
                            }
                        }
                        else //fabricates a single cavity filler to the available cavity space)
                        {
                            FabricateSingleMemberToRegion(region, materialDepth);
                        }
                        // The offset restarts for each region because it is measured from that
                        // region's start.
                        xOffset = 0;
                    }
                }
            }

            // Runs whether or not regions were filled, with its own material check.
            AddInsulationBehindMembers();
        }

        #endregion

        private void AddInsulationBehindMembers()
        {
            // Needs cavities from a previous layout pass; after deserialization the list is null
            // and nothing is added.
            if (_listOfBehindMemberCavities != null && _listOfBehindMemberCavities.Count > 0 && Properties.MaterialPicker.SelectedInstanceMaterial != null)
            {
                float thickness = Properties.MaterialPicker.SelectedInstanceMaterial.ActualDepth;
                float width = Properties.MaterialPicker.SelectedInstanceMaterial.ActualWidth;

                foreach (CavityBehindMember cavity in _listOfBehindMemberCavities)
                {
                    foreach (PolygonN poly in cavity.MemberPolygons)
                    {
                        float maxx = poly.Right();
                        float minx = poly.Left();

                        // Vertical line x = (minx+maxx)/2 through the middle of the member
                        // polygon, e.g. minx 10, maxx 50 gives x = 30.
                        LineEq leftLineEq = new LineEq(1, 0, -0.5f * (minx + maxx));

                        WallMemberProperties inst = WallMemberProperties.NewInstance(Properties.MaterialPicker,
                            MemberType.Cav, MemberReduction.None, true, 0, OrientationModification.None, thickness, width, WallMemberProductionStyle.IReplaced);

                        // Must run before the loop, as it adds top and bottom lines so each piece
                        // fits the material length.
                        int topCount = cavity.TopLines.Count;
                        int bottomCount = cavity.BottomLines.Count;
                        BreakOddPolygonsForMaterialLength(cavity, poly);

                        // TopLines and BottomLines are paired by index, so both lists must stay
                        // the same length.
                        for (int i = 0; i < cavity.TopLines.Count; i++)
                        {
                            IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(
                                this, leftLineEq, cavity.BottomLines[i],
                                cavity.TopLines[i], poly, inst);

                            if (member != null)
                            {
                                this.AddEntity(member);
                            }
                        }

                        // The added bands are dropped so the lists hold only the original bounds again.
                        cavity.TopLines.RemoveRange(topCount - 1, cavity.TopLines.Count - topCount);
                        cavity.BottomLines.RemoveRange(bottomCount, cavity.BottomLines.Count - bottomCount);
                    }
                }
            }
        }

        /// <summary>
        /// Splits the first top and bottom bounds into bands no taller than the material length; it
        /// changes the shared lists of the cavity even though the struct is passed by value.
        /// </summary>
        void BreakOddPolygonsForMaterialLength(CavityBehindMember cavity, PolygonN poly)
        {
            float length = MaterialLength();
            // With no material length the cavity is left whole, which also prevents an endless
            // loop.
            if (length < Units.ToleranceDistance)
                return;

            FPoint left = new FPoint(poly.Left(), 0f);
            FPoint right = new FPoint(poly.Right(), 0f);
            LineEq verticalLeft = left.VerticalLine();
            LineEq verticalRight = right.VerticalLine();
            FPoint leftBot = cavity.BottomLines[0].Intersect(verticalLeft);
            FPoint leftTop = cavity.TopLines[0].Intersect(verticalLeft);
            FPoint rightBot = cavity.BottomLines[0].Intersect(verticalRight);
            FPoint rightTop = cavity.TopLines[0].Intersect(verticalRight);

            float leftHeight = leftTop.Y - leftBot.Y;
            float rightHeight = rightTop.Y - rightBot.Y;

            // Each pass raises the bottom by one material length from the lower corner, e.g.
            // heights 2500 and length 1200 give new bottoms at 1200 and 2400.
            while (leftHeight > length || rightHeight > length)
            {
                float value = Math.Min(leftBot.Y, rightBot.Y) + length;
                // The new band top goes just before the original top while the new bottom goes to
                // the end, so pairing by index depends on this order.
                cavity.TopLines.Insert(cavity.TopLines.Count - 1, new LineEq(new FPoint(leftBot.X, value), new FPoint(rightBot.X, value)));
                leftBot = new FPoint(leftBot.X, value);
                rightBot = new FPoint(rightBot.X, value);
                cavity.BottomLines.Add(new LineEq(leftBot, rightBot));
                leftHeight = leftTop.Y - leftBot.Y;
                rightHeight = rightTop.Y - rightBot.Y;
            }
        }

        void FabricateSingleMemberToRegion(Region2D region, float materialDepth)
        {
            // fabricate one member in the center of the cavity
            LineEq topLine = new LineEq(region.TopSeg);
            LineEq bottomLine = new LineEq(region.BtmSeg);
            // The centre is taken as XEnd minus half the width, which matches the region midpoint
            // only when XEnd minus Width equals XStart.
            float position = Math.Abs(region.XEnd - region.Width / 2);
            TrimCavityFiller(region, position, topLine, bottomLine, region.Width, materialDepth);
        }

        private void FabricateFillerVertically(Region2D region, float memberCenter, float memberWidth, float materialDepth, float materialLength)
        {
            FPoint start = new FPoint();
            FPoint end = new FPoint();
            LineEq topLine = new LineEq();
            LineEq bottomLine = new LineEq(region.BtmSeg);
            float yOffset = 0;
            // Zero length would keep the stacking loop below from rising.
            if (materialLength < Units.ToleranceDistance)
            {
                //Theres no length, so one piece fills the full height. This prevents infinite loop
                TrimCavityFiller(region, memberCenter, new LineEq(region.TopSeg), bottomLine, memberWidth, materialDepth);
                return;
            }
            // The first piece starts one material length above the lower of the two bottom
            // corners.
            if (region.BtmStartPt.Y < region.BtmEndPt.Y)
                yOffset = region.BtmStartPt.Y + materialLength;
            else
                yOffset = region.BtmEndPt.Y + materialLength;

            // determine if the material length can work in this circumstance
            if (yOffset < region.GetHeightAtX(region.XStart))
            {
                start = new FPoint(region.BtmStartPt.X, yOffset);
                end = new FPoint(region.BtmEndPt.X, yOffset);
                topLine = new LineEq(start, end);
            }
            else
            {
                // If one length reaches the top, one piece spans the full height; start stays at
                // the origin in that case.
                topLine = new LineEq(region.TopSeg);
            }
            TrimCavityFiller(region, memberCenter, topLine, bottomLine, memberWidth, materialDepth);
            // Pieces of full material length are stacked while another fits below the top.
            while ((yOffset + materialLength) < region.GetHeightAtX(region.XStart))
            {
                bottomLine = topLine;
                yOffset = start.Y + materialLength;
                start = new FPoint(start.X, yOffset);
                end = new FPoint(end.X, yOffset);
                topLine = new LineEq(start, end);
                TrimCavityFiller(region, memberCenter, topLine, bottomLine, memberWidth, materialDepth);
            }
            // The remaining gap under the region top gets a shorter final piece.
            if (yOffset < region.GetHeightAtX(region.XStart))
            {
                bottomLine = topLine;
                topLine = new LineEq(region.TopSeg);
                TrimCavityFiller(region, memberCenter, topLine, bottomLine, memberWidth, materialDepth);
            }
        }

        private void TrimCavityFiller(Region2D region, float memberCenter, LineEq topLine, LineEq bottomLine, float materialWidth, float materialDepth) 
        {                
            // The piece's centre line runs from the region bottom to the region top at the given
            // x.
            LineEq vertical = new LineEq(region.GetBtmPointAtX(memberCenter), region.GetTopPointAtX(memberCenter));
            WallMemberProperties inst = WallMemberProperties.NewInstance(Properties.MaterialPicker,
                MemberType.Cav, MemberReduction.None, true, 0, OrientationModification.None, materialDepth, materialWidth, WallMemberProductionStyle.IReplaced);

            // The factory may return null, for example when no piece can be formed, and then
            // nothing is added.
            IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(this, vertical, bottomLine, topLine, inst);
            if (member != null)
            {
                this.AddEntity(member);
            }
        }

        private float MaterialLength()
        {
            float returnval = 0f;
            // Only user-defined inventory materials with a set length give a length; all others
            // give 0, which turns off length-based splitting.
            var material = Properties.MaterialPicker.SelectedInventoryMaterial as IInventoryUserDefinedMaterial;
            if (material != null)
            {
                if (material.UDMLength.HasValue)
                {
                    returnval = (float)material.UDMLength.Value;
                }
            }
            return returnval;
        }

        /// <summary>
        /// Gets the name of this instance
        /// </summary>
        public override string EntityName
        {
            get { return Strings.Text(Strings.ID.Wall_CavityFillerName); }
        }

        /// <summary>
        /// Gets the name of the type of this instance
        /// </summary>
        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.Wall_CavityFillerName); }
        }

        /// <summary>
        /// Allows derived classes to register local mask enums
        /// </summary>
        /// <returns>True to indicate registration occurred, false otherwise</returns>
        public override bool RegisterLocalMaskEnums()
        {
            return false;
        }
        /// <summary>
        /// Gets a value indicating whether ChildPreferences can be 
        /// set to have SelectParent be true.
        /// </summary>
        public bool SelectParent
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the selection preferences to apply to children that
        /// have SelectParentStyle equal Prefer
        /// </summary>
        public SelectionPreferences ChildPreferences
        {
            get
            {
                return new SelectionPreferences()
                {
                    SelectParent = true,
                    ContextSelectParent = true
                };
            }
        }

        /// <summary>
        /// Gets the mask to use for drawing this entity with the supplied
        /// view type
        /// </summary>
        /// <param name="viewType">The active view type</param>
        /// <returns>The override color</returns>
        public override Mask GetColorMask(ViewType viewType)
        {
            return DrawingMaskCache.WallCavityFiller;
        }

        /// <summary>
        /// Gets the mask to use for drawing this entity with the supplied
        /// view type
        /// </summary>
        /// <param name="viewType">The active view type</param>
        /// <returns>The override switch</returns>
        public override Mask GetSwitchMask(ViewType viewType)
        {
            return DrawingMaskCache.WallCavityFiller;
        }

        /// <summary>
        /// Determines the member switch mask
        /// </summary>
        /// <param name="loadBearing">True if the member is load bearing</param>
        /// <param name="fieldFramed">True if the member is field framed</param>
        /// <returns>The switch mask</returns>
        protected override Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
        {
            return DrawingMaskCache.WallCavityFiller;
        }

        /// <summary>
        /// Initializes a new instance of a serialized wall cavity filler component
        /// </summary>
        /// <param name="info">streaming information</param>
        /// <param name="context">The structure to write not to</param>
        private WallCavityFiller(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the target object
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data. </param>
        /// <param name="context">The destination for this serialization. </param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, 
			SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Implements ISerializable interface
        /// </summary>
        /// <param name="sender"></param>
        public override void OnDeserialization(Object sender)
        {
            base.OnDeserialization(sender);
        }

        /// <summary>
        /// Determines the distance from the test segment to the entity
        /// </summary>
        /// <param name="detail">The hit test detail.
        /// Upon entry, the ClosestDistance is set to the distance
        /// from the point to the nearest detected portion of the component.
        /// Upon exit, ClosestDistance is set to the distance from
        /// the passed segment to the polygon representing the drawable
        /// portions, if it is less than the original
        /// entry value. If the entity is to be considered as hit,
        /// the ClosestPoint and/or ClosestPoints should be set
        /// and the IsHit value should also be set.</param>
        /// <returns>ClosestDistance</returns>
        public override float HitTest(ref HitTestDetail detail)
        {
            float dist = detail.ClosestDistance;
            float hitDist = float.MaxValue;
            // Only plan view is tested; other views return float.MaxValue, so this is never hit
            // there.
            if (detail.ViewType == ViewType.Plan)
            {
                hitDist = HitTestLastDrawnPrimitiveBuffer(ref detail);
                if (hitDist < dist)
                    detail.ClosestEnd = HitTestDetail.End.None;
            }

            return hitDist;
        }

        /// <summary>
        /// Returns a list of draw purposes given an internal entity collection 
        /// that are fully contained by openings
        /// </summary>
        /// <param name="internalEntityColl">An entity collection to search</param>
        /// <returns>A list of draw purposes, typically woodwall members</returns>
        public List<IDraw> ListOfCavityFillersFullyContainedByOpenings(IEnumerable<IEntity> internalEntityColl)
        {
            float tol = Units.ToleranceDistance;
            var openings = ParentWall.Entities.Filter<IOpeningAssembly>(false);
            var listFound = new List<IDraw>();
            float cavityXMax = 0, cavityXMin = 0;

            // With no openings the list is empty.
            if (openings != null && openings.Count() > 0)
            {
                foreach (IDraw ent in internalEntityColl)
                {
                    if (ent is WoodWallMember)
                    {
                        var member = ent as WoodWallMember;
                        if (member.Type == MemberType.Cav)
                        {
                            member.XExtents(out cavityXMin, out cavityXMax);
                            foreach (IOpeningAssembly opening in openings)
                            {
                                float openingXMax, openingXMin;
                                opening.GetOpeningExtentsExceptHeader(out openingXMin, out openingXMax);
                                // A cavity piece is kept only when its x extent lies within an
                                // opening's extent not counting the header, within tolerance.
                                if (cavityXMin.IsGreaterThanOrEqual(openingXMin, tol) && cavityXMax.IsLessThanOrEqual(openingXMax, tol))
                                {
                                    listFound.Add(ent);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return listFound;
        }

        /// <summary>
        /// If vertical members are sizing over openings the associated mask should be returned here.
        /// </summary>
        public Mask SwitchMaskForWoodWallMembersOverlappingWithOpenings
        {
            get
            {
                // Always true for this class, so the over-openings mask is always returned.
                if (ComponentTypeName == WoodWallComponent.CavityFiller)
                {
                    return DrawingMaskCache.WallCavityFillerOverOpenings;
                }
                return new Mask();
            }
        }
    }
}
