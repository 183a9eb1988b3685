using System;
using System.Linq;
using System.Collections.Generic;

using LormeNix.ModeledWall.Interface;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// Defines a <see cref="PitchBreak"/>.
    /// </summary>
    [Serializable()]
    public abstract class PitchBreak : WoodWallComponentEntity, IDistributableOnWoodWallBreak, IDistributableOnWoodWallMerge
    {
        #region Protected Class Variables
        /// <summary>
        /// the location of the pitch break from the left stud of the wall.
        /// </summary>
        protected float pitchLocation;

        /// <summary>
        /// Defines the type of location of the pitch break, either the 1st location or the 2nd location.
        /// </summary>
        protected PitchBreakLocation locationType;

        #endregion//Protected Class Variables

        #region Protected Properties

        /// <summary>
        /// The display properties for this component
        /// </summary>
        override public abstract LormeNix.DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties { get; set; }

        #endregion Protected Properties

        #region Public Methods

        /// <summary>
        /// Fabricates the pitch break.
        /// </summary>
        public override abstract void Fabricate();


        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Gets the pitch location.
        /// </summary>
        public float PitchLocation
        {
            get
            {
                return this.pitchLocation;
            }
        }

        /// <summary>
        /// Gets the location type of the pitch break.
        /// </summary>
        internal PitchBreakLocation LocationType
        {
            get
            {
                return this.locationType;
            }
        }
        #endregion//Public Properties

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PitchBreak()
            : base()
        {

        }

        /// <summary>
        /// Constructor with regions provided.
        /// </summary>
        public PitchBreak(Region2DCollection regions)
            : base(regions)
        {
        }
        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="pitchBreakToCopy">The <see cref="PitchBreak"/>to be copied.</param> 
        protected PitchBreak(PitchBreak pitchBreakToCopy)
            : base(pitchBreakToCopy)
        {
            this.locationType = pitchBreakToCopy.locationType;
            this.pitchLocation = pitchBreakToCopy.pitchLocation;
        }

        #endregion Constructors

        #region IWallComponent Members

        /// <summary>
        /// Constant value for type of component.
        /// </summary>
        public override WoodWallComponent ComponentTypeName
        {
            get
            {
                return WoodWallComponent.PitchBreak;
            }
        }
        public override void TranslatePositionIntoNewWall(float distance, bool reversed)
        {
            // If wall is flipped we need to negate value before adding
            if (reversed)
            {
                // A reversed wall runs the other way, so the location is mirrored before the
                // offset is added; for example 30 on a reversed wall with distance 100 becomes 70.
                this.pitchLocation *= -1;
            }

            this.pitchLocation += distance;

            // The base call moves the child entities after the location itself is updated.
            base.TranslatePositionIntoNewWall(distance, reversed);
        }
        public override void UpdateForWallStartChange(float extendLength)
        {
            // Extending the wall start moves every position measured from the left by the same
            // length.
            this.Shift(extendLength);
        }
        #endregion IWallComponent Members

        #region ISortable Members
#pragma warning disable 1591
        /// <summary>
        /// This value sets the order of pitch breaks relative to other sortable components.
        /// </summary>
        public override int SortValue
        {
            get
            {
                return 675;
            }
        }
#pragma warning restore 1591

        #endregion
        #region IBreakrable Members

        /// <summary>
        /// Method to determine if the IBreakable can be broken.
        /// </summary>
        /// <value> value whether this can be broken </value>
        public override bool CanBeBroken
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns whether this component when being broken shouldn't be auto
        /// broken to the other walls if the wall swings. Typically this for parent
        /// wall child components.
        /// </summary>
        public override bool CanBeAutoBroken
        {
            get
            {
                // A pitch break is never carried to other walls automatically when the wall
                // swings.
                return false;
            }
        }

        #endregion //End IBreakrable Members

        #region Private Methods

        /// <summary>
        /// Method to return the pitch break mask identifier for creating the pitch break member.
        /// </summary>
        /// <returns> drawing mask identifier </returns>
        protected override Daldaren.Shared.Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
        {
            return DrawingMaskCache.PitchBreaks(loadBearing, fieldFramed);
        }
        protected MemberType DetermineMemberType(float centerX, Region2D region)
        {
            // Sloped is the result when the center lies outside the region's X range or no opening
            // contains the sample point.
            MemberType type = MemberType.Sloped;
            if (region.IsXinRange(centerX))
            {
                // The stud is classified by the point halfway between the region's bottom and top
                // at its center, so one sample decides the type for the whole stud.
                float midHeight = (region.GetBtmPointAtX(centerX).Y + region.GetTopPointAtX(centerX).Y) / 2.0f;
                FPoint checkPoint = new FPoint(centerX, midHeight);
                // ParentWall is assumed to be a CommonWall here; any other wall type makes this
                // cast yield null and the call throws.
                IOpeningAssembly containedAssembly = (ParentWall as CommonWall).OpeningFromPoint(checkPoint);
                if (containedAssembly != null)
                {
                    // it's in an opening so calculate it's type from the opening
                    RoughOpening opening = containedAssembly.ContainedRoughOpening;
                    // The rough-opening top height is reduced by half the opening height, so a
                    // stud whose mid-height point is below that line is classed as a king stud.
                    float openingTopHeight = opening.Properties.RoughOpeningTopHeight - (0.5f * opening.Properties.RoughOpeningHeight);
                    if (checkPoint.Y < openingTopHeight)
                    {
                        type = MemberType.KingStudSloped;
                    }
                    else
                    {
                        float headerTopHeight = openingTopHeight;
                        IHeader containedHeader = ((IContainHeaderInfo)containedAssembly).Header;
                        if (containedHeader != null)
                        {
                            // Only non-regular entities of the header that are wall members are
                            // examined; the highest top among them raises the header top, which
                            // never drops below the opening line.
                            IEnumerable<IWoodWallMember> members = EntityEnumerableUtilities.Filter(containedHeader.Entities, false /*regulareEntities*/, typeof(IWoodWallMember)).Cast<IWoodWallMember>();
                            foreach (IWoodWallMember member in members)
                            {
                                float topY = member.Regions.TopMostY;
                                if (topY > headerTopHeight)
                                {
                                    headerTopHeight = topY;
                                }
                            }
                        }
                        // Between the opening line and the header top the stud is a common stud;
                        // at or above the header top it is a user stud.
                        if(checkPoint.Y < headerTopHeight)
                        {
                            type = MemberType.CommonStudSloped;
                        }
                        else
                        {
                            type = MemberType.UserStudSloped;   // above the header
                        }
                    }
                    
                }
            }
            return type;
        }
        /// <summary>
        /// Creates a stud member for frame.
        /// </summary>
        /// <param name="region">Frame region.</param>
        /// <param name="leftFacePosition">The left face position of the member</param>
        /// <param name="rightFacePosition">The right face position of the member in relative units.</param>
        /// <param name="material">Stud member material.</param>
        /// <returns>Whether the member was fully added to the wall.</returns>
        protected bool CreateStudMember(Region2D region, float leftFacePosition, float rightFacePosition,
            NonDesignMaterialSelection material)
        {
            bool fullAdd = false;
            
            // The stud is added only when both faces lie inside the region widened by the wall
            // region tolerance on each side; otherwise nothing is added and false is returned.
            if (leftFacePosition >= (region.XStart - DefaultConstants.Walls.TolWallRegion)
                && rightFacePosition <= (region.XEnd + DefaultConstants.Walls.TolWallRegion))
            {
                fullAdd = false;

                // Get the true center position
                float centerPosition = ((System.Math.Abs((float)(rightFacePosition - leftFacePosition))
                    / (float)2.0) + (float)leftFacePosition);

                // Create the Line equation of the stud.
                LineEq lineEquation = new LineEq(1.0f, 0.0f, -centerPosition);

                // Create the properties.
                NonDesignMaterialSelection studMaterial = NonDesignMaterialSelection.NewInstance(material);
                MemberType memberType = this.DetermineMemberType(centerPosition, region);
                WallMemberProperties memberProperties = WallMemberProperties.NewInstance(studMaterial,
                    memberType, MemberReduction.None, this.BuildOnPrimary, OrientationModification.None,
                    default(WallMemberProductionStyle));

                // Create the stud.
                IWoodWallMember stud = WoodWallMemberFactory.NewIMemberInstance(this,
                    lineEquation, new LineEq(region.BtmSeg), new LineEq(region.TopSeg), memberProperties);

                // A null member from the factory is not added, and the method reports a partial
                // add.
                if (stud != null)
                {
                    // Add the stud to the wall.
                    this.AddEntity(stud);
                    fullAdd = true;
                }
            }
            return fullAdd;
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Shift the pitch break
        /// </summary>
        /// <param name="distance">Distance to shift</param>
        public override void Shift(float distance)
        { 
            // The location is moved before the base call so it stays in step with the shifted
            // children.
            this.pitchLocation += distance;

            //Notify children of the shift.
            base.Shift(distance);
        }
        #endregion Public Methods

        #region IEntity Members

        /// <summary>
        /// Provides a getter for the EntityName property.
        /// </summary>
        public override string EntityName
        {
            get
            {
                return Strings.Text(Strings.ID.DescriptionPitchBreaks);
            }
        }

        /// <summary>
        /// Provides a getter for the EntityTypeName property.
        /// </summary>
        public override string EntityTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.DescriptionPitchBreaks);
            }
        }
        #endregion

        #region IDistributableOnWoodWallBreak Members

        /// <summary>
        /// this method shall be called by the parent wall to distribute this child component as appropriate when
        /// the wall is broken on a wallbreak
        /// </summary>
        /// <param name="source"> the  wall broken. </param>
        /// <param name="destination"> the new wall created from the break.  </param>
        /// <param name="breakData"> the break data information for the break operation</param>
        /// <returns> boolean whether the break was distributed. </returns>
        public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            float start;
            float end;
            this.Extents(out start, out end);

            float srcLength = source.RefSegment.Length();

            // Only a pitch break lying wholly past the source length moves to the new wall; one at
            // or straddling the break point stays on the source wall and the method still returns
            // true.
            if ((start > srcLength) && (end > srcLength))
            {
                // The pitch break is complete on one of the walls
                breakData.EntitiesToDelete.Add(this);

                // A copy goes to the destination while the original is queued for deletion, so the
                // source wall drops it as part of the break operation.
                PitchBreak pBreakCopy = this.CreateCopy() as PitchBreak;
                destination.AddEntity(pBreakCopy);

                // This causes the pitch break to move back into valid wall positions.
                pBreakCopy.TranslatePositionIntoNewWall(-srcLength, false);

                // The pitch break is now in a new wall, so the region data of the source wall is
                // examined to move this pitch break to a valid position.
                float lastGoodPitchBreakLoc = pBreakCopy.PitchLocation;

                // The snap tolerance is half of a sixteenth of an inch in internal units.
                float tol = Daldaren.Shared.Units.TolSixteenthInchToInternal * 0.5f;

                // Loop through the wall regions of the source wall to find a region end at the pitch break
                foreach (Region2D region in source.WallRegions)
                {
                    // If several region ends fall within tolerance, the last one found in the loop
                    // wins; with none, the location stays as translated.
                    if (Math.Abs((region.XEnd - srcLength) - pBreakCopy.PitchLocation) <= tol)
                    {
                        // Take this guy
                        lastGoodPitchBreakLoc = region.XEnd - srcLength;
                    }
                }

                // This moves this pitch break to a valid position.
                pBreakCopy.TranslatePositionIntoNewWall(lastGoodPitchBreakLoc - pBreakCopy.PitchLocation, false);

            }

            return true;
        }
        #endregion

        #region IDistributableOnWoodWallMerge Members

        /// <summary>
        /// this method shall be called by the parent wall to distribute this child component as appropriate when
        /// the walls are being merged into a single wall.
        /// </summary>
        /// <param name="destination"> the wall that is being prepared to merge into. </param>
        /// <param name="source"> the wall that will merge into the destination.  </param>
        /// <param name="mergeData"> the merge data to store information about this particular merge operation.</param>
        /// <param name="reversed">indicates if the coordinates system are equivalent among walls.</param>
        /// <returns> boolean whether the merge was distributed. </returns>
        public override bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
        {
            // Merging uses the shared common-wall distributor and always reports success.
            CommonWall.CommonWallMergeDistributor.DistributeComponentOnMerge(this, destination, source, mergeData, reversed);

            return true;
        }
        #endregion

    }
}
