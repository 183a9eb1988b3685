/*
 * Models one strip brace inside a wood wall. It keeps the brace line (refSegment), two end-cut
 * lines and the bracing properties, and from these it builds the child strip members, stud ties
 * and backing members. Fabricate first saves the existing strips and clears the other children. It
 * then picks a layout from the material class and kind (cross, maxi, mini, speed, plain) and
 * reuses an earlier strip when the geometry and properties still match. After that it adds stud
 * ties at the outermost studs under the strips and adjusts the backing. Up to three labels (plan,
 * bottom-plate view, elevation) are created lazily, kept in sync by LabelPropertyChanged and
 * placed by GetDefaultLabelLocation. A serialized version byte lets loading split old multi-strip
 * components into one component per strip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.Settings;

using Daldaren.Commonwall.Utilities;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    using Configuration = LormeNix.Settings.Configuration;
    /// <summary>
    /// A wall component that owns strip brace members, stud ties, backing members and its own
    /// labels. It serves as the label owner for every label interface it implements, so label text
    /// and placement are handled here rather than in the members.
    /// </summary>
    [Serializable]
    public class StripBracingComponent : WoodWallComponentEntity, IStripBracingComponent, IWallEntityLabel, IContainsMultipleLabels, IElevationLabelEntity, IMaterialLabelToken, IDistributableOnWoodWallBreak
    {
        /// <summary>
        /// Saved with the object. OnDeserialization treats any value at or below
        /// FixMultipleContainersImplementation, together with a null refSegment, as the old layout
        /// in which one component held several strips.
        /// </summary>
        private enum SerializedVersion : byte
        {
            FixMultipleContainersImplementation = 0,
            Current = 1
        }

        /// <summary>
        /// Brace line in wall elevation coordinates. Fabricate, stud-tie placement, wall breaks and
        /// shifts all work from its endpoints. When it is null, Fabricate adds no strips and only
        /// runs the stud-tie and backing steps.
        /// </summary>
        private Daldaren.Geometry.LineSeg refSegment;
        /// <summary>
        /// End-cut lines handed to StripBraceFactory together with refSegment. Fabricate may set
        /// both to null for a metal brace whose material length is shorter than the span between
        /// the cuts, and that change persists in the field.
        /// </summary>
        private Daldaren.Geometry.LineEq end0;
        private Daldaren.Geometry.LineEq end1;
        private Daldaren.Shared.DisplayProperties.StripBracingProperties stripBracingProps;
        private Daldaren.Shared.DisplayProperties.StudTieInputProperties studTieProps;
        /// <summary>
        /// Created on demand by the BottomPlateViewLabel getter as a copy of the plan label. It is
        /// also held as a child entity, so it must be replaced through the setter and never
        /// assigned directly.
        /// </summary>
        private ILabel bottomPlateViewLabel;
        private ILabel label;
        private ILabel elevationLabel;

        /// <summary>
        /// Holds the SerializedVersion value. Saving stamps Current, and OnDeserialization reads it
        /// before resetting it to Current.
        /// </summary>
        private byte serializedVersion;

        public Daldaren.Geometry.LineSeg RefSegment
        {
            get { return this.refSegment; }
            set { this.refSegment = value; }
        }

        public Daldaren.Geometry.LineEq End0
        {
            get { return this.end0; }
            set { this.end0 = value; }
        }

        public Daldaren.Geometry.LineEq End1
        {
            get { return this.end1; }
            set { this.end1 = value; }
        }


        /// <summary>
        /// The getter never returns null. If no properties exist yet, it creates defaults and, when
        /// the component is in a job, raises a Calculate change so the wall recomputes with the new
        /// properties.
        /// </summary>
        public Daldaren.Shared.DisplayProperties.StripBracingProperties StripBracingProps
        {
            get
            {
                if (this.stripBracingProps == null)
                {
                    this.stripBracingProps = new Daldaren.Shared.DisplayProperties.StripBracingProperties();

                    // No need to recalculate autofab, we can load props twice with WoodWall.SetCurrentStateAndCommitInformation
                    // Always calculate, as autofab skips certain modifed members when calculating - we can have a job that from the start
                    // contain modified members, and since it is not changed the autofab will not fix this issue
                    if (ContainedInJob)
                    {
                        this.EntityChanged(this, EntityChangeType.Calculate);
                    }
                }

                return this.stripBracingProps;
            }
            set { this.stripBracingProps = value; }
        }

        /// <summary>
        /// Created lazily as a copy of the parent wall's AutoStudTieProps, followed by a Calculate
        /// change. With no parent wall and no stored value the getter returns null, so callers such
        /// as ComponentDisplayProperties check for null.
        /// </summary>
        public Daldaren.Shared.DisplayProperties.StudTieInputProperties StudTieProps
        {
            get
            {
                if (this.studTieProps == null && this.parentWall != null)
                {
                    this.studTieProps = new Daldaren.Shared.DisplayProperties.StudTieInputProperties(this.parentWall.Properties.AutoStudTieProps);
                    this.EntityChanged(this, EntityChangeType.Calculate);
                }

                return this.studTieProps;
            }
        }

        /// <summary>
        /// The bottom plate, stud and top plate view label.
        /// </summary>
        /// <remarks>
        /// HideLabelsInSubView is not obeyed here, if fab. comp is in bottompatem stud and topplate view, labels are displayed.
        /// </remarks>
        protected ILabel BottomPlateViewLabel
        {
            // The getter first creates the label from Label when it is missing and Label exists.
            // It then asks the parent wall to initialise it for the bottom-plate sub-view whenever
            // it was made in a different sub-view. It returns null only when neither label exists.
            get
            {
                if (this.bottomPlateViewLabel == null)
                {
                    if (this.Label != null)
                    {
                        BottomPlateViewLabel = this.Label.CreateCopy(this);
                    }
                }

                if (this.bottomPlateViewLabel != null)
                {
                    if (this.bottomPlateViewLabel.SubViewCreatedIn != SubViewType.BottomPlateView)
                    {
                        if (this.ParentWall != null)
                        {
                            this.ParentWall.InitElevationLabel(this.bottomPlateViewLabel, SubViewType.BottomPlateView);
                        }
                    }
                }

                return this.bottomPlateViewLabel;
            }
            // The setter removes the previous label from the children, stores the new one, adds it
            // as a child unless it is already there, and applies the bottom-plate label mask.
            // Passing null only removes the old label.
            set
            {
                if (this.bottomPlateViewLabel != null)
                {
                    this.RemoveEntity(this.bottomPlateViewLabel);
                }

                this.bottomPlateViewLabel = value;

                if (this.bottomPlateViewLabel != null)
                {
                    // This check prevents the same label from being added twice when the setter is
                    // given the label it already holds.
                    if (!Entities.Contains(this.bottomPlateViewLabel))
                    {
                        this.AddEntity(bottomPlateViewLabel);
                    }

                    this.bottomPlateViewLabel.Mask = DrawingMaskCache.StripBraceBottomPlateViewLabel;
                }
            }
        }

        /// <summary>
        /// Takes the first StripBraceMember found by a recursive search. Callers such as
        /// StripPolygon and PopulateMaterialLabelTokenData rely on Fabricate having produced at
        /// least one strip.
        /// </summary>
        internal StripBraceMember FirstMember
        {
            get { return this.Entities.GetAllEntitiesOfType(typeof(StripBraceMember), true)[0] as StripBraceMember; }
        }

        public PolygonN StripPolygon
        {
            get { return this.FirstMember.StripPolygon; }
        }

        /// <summary>
        /// Returns zero unless the WallExpress configuration is active and the properties include
        /// this brace in total bracing capacities. Otherwise it takes the first strip's
        /// MemberShearResistance times GetHeightReductionFactor. Example: a resistance of 10 on a
        /// wall 3000 mm high gives 10 × 2700/3000 = 9.
        /// </summary>
        public float ComponentShearResistance
        {
            get
            {
                Single shearResistance = 0.0f;
                if (ProgramConfiguration.IsCurrentConfiguration(Configuration.WallExpress) && this.StripBracingProps.IncludeInTotalBracingCapacities)
                {
                    EntityCollection members = this.Entities.GetAllEntitiesOfType(typeof(IStripBraceMember), true);
                    if (members.Count > 0)
                    {
                        StripBraceMember strip = members[0] as StripBraceMember;
                        if (strip != null)
                        {
                            shearResistance = strip.MemberShearResistance;
                            Single reductionFactor = this.GetHeightReductionFactor();
                            shearResistance *= reductionFactor;
                        }
                    }
                }

                return shearResistance;
            }
        }

        /// <summary>
        /// Rebuilds the properties of every wood wall member, searched recursively, for the given
        /// side. Each member's parent is then notified with ChildModified so it refreshes.
        /// </summary>
        public void FlipMembers(Boolean primarySide)
        {
            foreach (IWoodWallMember member in this.Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
            {
                member.Properties = WallMemberProperties.NewInstance(member.Properties, primarySide);
                member.Parent.EntityChanged(member, EntityChangeType.ChildModified);
            }
        }

        /// <summary>
        /// Walks the children backwards so removing one does not shift the entries still to be
        /// visited. Labels and strip members stay, and every other child is removed.
        /// </summary>
        public void ClearBackingMembers()
        {
            for (Int32 index = this.InternalEntities.Count - 1; index >= 0; index--)
            {
                if (!(this.InternalEntities[index] is Label) && !(this.InternalEntities[index] is StripBraceMember))
                {
                    this.RemoveEntity(this.InternalEntities[index]);
                }
            }
        }

        /// <summary>
        /// Sets the sub members properties for calulcating intersections with other blocking members
        /// and/or the sheathing.
        /// </summary>
        /// <param name="appliedAgainst">adjust using sheathing thickness or no</param> 
        /// <param name="sheathingThickness">thickness of the sheathin to be adjusted for sub members of given entity</param>
        public void SubMembersAttachment(AppliedAgainstSurface appliedAgainst, Single sheathingThickness)
        {
            // The extra thickness is the sheathing thickness only when the brace is applied
            // against sheathing. For any other surface it is zero, and that zero is still written
            // into each member's properties.
            Single additionalThickness = 0.0f;
            if (appliedAgainst == AppliedAgainstSurface.Sheathing)
            {
                additionalThickness = sheathingThickness;
            }

            // Change all members in the group
            foreach (IWoodWallMember member in this.Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
            {
                member.Properties = WallMemberProperties.NewInstance(member.Properties, additionalThickness);
                member.Parent.EntityChanged(member, EntityChangeType.ChildModified);
            }
        }

        protected override Mask GetMemberSwitchMask(Boolean loadBearing, Boolean fieldFramed)
        {
            return DrawingMaskCache.StripMembers(loadBearing, fieldFramed);
        }

        /// <summary>
        /// Plan view picks the strip-brace mask from the wall's load-bearing and field-framed
        /// flags. Top-plate view passes whether the attachment is Edge in place of field-framed.
        /// Every other view uses the default strip-brace mask.
        /// </summary>
        public override Mask GetSwitchMask(ViewType viewType)
        {
            Mask retValue;

            switch (viewType)
            {
                case ViewType.Plan:
                    {
                        retValue = DrawingMaskCache.StripBrace(this.ParentWall.IsLoadBearing, this.parentWall.IsFieldFramed);
                        break;
                    }
                case ViewType.TopPlate:
                    {
                        retValue = DrawingMaskCache.StripBrace(this.ParentWall.IsLoadBearing, this.StripBracingProps.Attachment == Daldaren.Shared.DisplayProperties.Attachment.Edge);
                        break;
                    }
                default:
                    {
                        retValue = DrawingMaskCache.StripBrace();
                        break;
                    }
            }

            return retValue;
        }

        public override DrawingBuffer GetBottomPlateViewDrawingBuffer(DrawingBufferArgs args)
        {
            // Collects the bottom-plate primitives of every wood wall member, all drawn in the
            // plan-view colour mask, into one group keyed by this component's ID. An empty group
            // is not added, so the buffer may come back empty.
            DrawingBuffer retVal = new DrawingBuffer();
            GroupPrimitive label = new GroupPrimitive(this.ID, Primitive.VisibilityCheckType.ShowIfContainedInJob);
            Mask viewColor = this.GetColorMask(ViewType.Plan);

            foreach (IWoodWallMember member in this.Entities.Filter<IWoodWallMember>(true))
            {
                PrimitiveBuffer memberBuffer = member.GetBottomPlateViewDrawingBuffer(viewColor);
                if (memberBuffer.Count > 0)
                {
                    label.Primitives.AddRange(memberBuffer);
                }
            }

            if (label.Primitives.Count > 0)
            {
                label.SetMaskFromPrimitives();
                retVal.Add(label);
            }

            return retVal;
        }

        /// <summary>
        /// Callback indicating that an entity in our list has either been clicked or modified.
        /// </summary>
        /// <param name="entity">
        /// The entity that has either been clicked status or modified.
        /// </param>
        /// <param name="changeType">
        /// The type/reason our entity was changed.
        /// </param>
        public override void EntityChanged(IEntity entity, EntityChangeType changeType)
        {
            // On a label message from a strip member this component holds, copies the component
            // label's text into that member's properties when the two differ, then notifies the
            // wall's parent. Other change types skip this part. Every change is passed on to the
            // base class.
            if ((changeType & EntityChangeType.LabelMessage) == EntityChangeType.LabelMessage)
            {
                if (entity is IStripBraceMember && this.Entities.Contains(entity))
                {
                    IStripBraceMember brace = entity as IStripBraceMember;

                    // Reads this.Label.Text, so a label message from a strip requires the plan
                    // label to exist.
                    if (brace.Properties.Label != this.Label.Text)
                    {
                        brace.Properties.Label = this.Label.Text;
                        brace.ParentWall.Parent.EntityChanged(brace.ParentWall, EntityChangeType.ChildModified);
                    }
                }
            }

            base.EntityChanged(entity, changeType);
        }

        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            // Name, properties and short info are always reset. A popup is added only for
            // unselected hovering in top-plate view under WallExpress.
            entityInfo.Name = this.EntityName;
            entityInfo.Properties = string.Empty;
            entityInfo.ShortInfo = string.Empty;

            // Build hover over text
            // This display all the WallBrace values in hover over
            if ((entityInfo.CurrentView == ViewType.TopPlate) && !entityInfo.Selected)
            {
                if (ProgramConfiguration.IsCurrentConfiguration(Configuration.WallExpress))
                {
                    string retValString = ProgramSettings.ViewProperties.WallBraceHoverOverTemplate;
                    // If the hover template contains no internal tokens, the method returns before
                    // any popup is added.
                    List<String> emptyTokens = InternalTokenHelper.GetNewInternalTokensInString(retValString);
                    if (emptyTokens.Count == 0)
                    {
                        return;
                    }

                    foreach (string t in emptyTokens)
                    {
                        // Only the shear-resistance token is filled, using
                        // ComponentShearResistance converted to display force units. Other tokens
                        // in the template are left as they are.
                        if (t == HoverTokens.InternalConstant(HoverTokens.Token.ShearRes))
                        {
                            string strValue = UnitsFactory.DefaultInstance.InternalToDisplayString(this.ComponentShearResistance, Units.Type.Force, true);
                            retValString = HoverTokens.ParseLabelText(retValString, t, strValue);
                        }
                    }

                    var pop = new EntityInfo.EntityInfoPopUp(retValString, PointF.Empty, EntityInfo.PopUpAlignment.Bottom);
                    // The OutOfBandOK flag is added to the popup's layout flags on top of whatever
                    // flags it already has.
                    pop.LayoutFlags |= EntityInfo.PopUpLayoutFlags.OutOfBandOK;
                    entityInfo.PopUps.Add(pop);
                }
            }
        }

        #region Object methods

        /// <summary>
        /// Constructor
        /// </summary>
        public StripBracingComponent(Daldaren.Geometry.LineSeg refSeg, Daldaren.Geometry.LineEq end0, Daldaren.Geometry.LineEq end1, Daldaren.Shared.DisplayProperties.StripBracingProperties props)
        {
            // Copies the segment and the properties, but stores the end lines as given. Stud-tie
            // properties stay null here, so the StudTieProps getter later derives them from the
            // parent wall.
            this.serializedVersion = (byte)SerializedVersion.Current;
            this.refSegment = new Daldaren.Geometry.LineSeg(refSeg);
            this.stripBracingProps = new Daldaren.Shared.DisplayProperties.StripBracingProperties(props);
            this.end0 = end0;
            this.end1 = end1;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public StripBracingComponent(Daldaren.Geometry.LineSeg refSeg, Daldaren.Geometry.LineEq end0, Daldaren.Geometry.LineEq end1, Daldaren.Shared.DisplayProperties.StripBracingProperties props, Daldaren.Shared.DisplayProperties.StudTieInputProperties studTieInputProps)
        {
            // Same as the other constructor, but also copies the stud-tie properties so they are
            // not taken from the parent wall's defaults.
            this.serializedVersion = (byte)SerializedVersion.Current;
            this.refSegment = new Daldaren.Geometry.LineSeg(refSeg);
            this.stripBracingProps = new Daldaren.Shared.DisplayProperties.StripBracingProperties(props);
            this.studTieProps = new Daldaren.Shared.DisplayProperties.StudTieInputProperties(studTieInputProps);
            this.end0 = end0;
            this.end1 = end1;
        }

        /// <summary>
        /// This constructor constructs a new copy of the source object.
        /// </summary>
        /// <param name="source">
        /// The object to copy.
        /// </param>
        protected StripBracingComponent(StripBracingComponent source) : base(source)
        {
            // Stamps the current version and deep-copies the segment and properties. The source's
            // properties are read through its lazy getter, which may create defaults on the
            // source.
            this.serializedVersion = (byte)SerializedVersion.Current;
            this.refSegment = new Daldaren.Geometry.LineSeg(source.RefSegment);
            this.stripBracingProps = new Daldaren.Shared.DisplayProperties.StripBracingProperties(source.StripBracingProps);
            // Stud-tie properties are copied only when the source holds some. Otherwise the copy
            // falls back to the lazy StudTieProps getter.
            if (source.studTieProps != null)
            {
                this.studTieProps = new Daldaren.Shared.DisplayProperties.StudTieInputProperties(source.studTieProps);
            }
            this.end0 = source.End0;
            this.end1 = source.End1;

            if (source.label != null)
            {
                // Copies labels with this component as owner. The plan label is stored directly,
                // while the other two go through their setters, so the bottom-plate label is also
                // added as a child and given its mask.
                this.label = source.label.CreateCopy(this);
            }

            if (source.bottomPlateViewLabel != null)
            {
                this.BottomPlateViewLabel = source.BottomPlateViewLabel.CreateCopy(this);
            }

            if (source.elevationLabel != null)
            {
                this.ElevationLabel = source.ElevationLabel.CreateCopy(this);
            }
        }

        /// <summary>
        /// Fabricates any constituent members based on the current state of the item.
        /// </summary>
        public override void Fabricate()
        {
            // The existing strips are captured before Clear so that a strip whose segment and
            // properties still match can be put back unchanged instead of being rebuilt.
            EntityCollection origMembers = this.InternalEntities.GetAllEntitiesOfType(typeof(StripBraceMember), false);
            this.Clear();
            // With no brace line, no strip is built, but stud ties and backing are still processed
            // below.
            if (this.refSegment != null)
            {
                // A metal brace that is an assembly or a cross is dispatched by kind. A cross
                // always becomes two mirrored strips. Maxi, mini and speed materials have their
                // own builders, and any other material gets one strip along refSegment.
                if (this.StripBracingProps.MaterialClass == StripBracingProperties.BraceMaterialClass.Metal &&
                    (this.StripBracingProps.IsAssembly() || this.StripBracingProps.IsCross()))
                {
                    IMaterial material = this.StripBracingProps.MetalBraceMaterialSelector.MaterialSelection.SelectedMaterial;
                    if (this.StripBracingProps.IsCross())
                    {
                        this.FabricateQuickXbraceMembers();
                    }
                    else if (StripBracingProperties.IsMaxibrace(material))
                    {
                        this.FabricateMaxibraceMembers();
                    }
                    else if (StripBracingProperties.IsMinibrace(material))
                    {
                        this.FabricateMinibraceMembers();
                    }
                    else if (StripBracingProperties.IsSpeedbrace(material))
                    {
                        this.FabricateSpeedbraceMembers();
                    }
                    else
                    {
                        IStripBraceMember member = StripBraceFactory.NewMember(this.refSegment, this.end0, this.end1, this.StripBracingProps);
                        if (member != null)
                        {
                            this.AddEntity(member);
                        }
                    }
                }
                else
                {
                    //adjust cut length based on what has been cut
                    if (this.StripBracingProps.MaterialClass == StripBracingProperties.BraceMaterialClass.Metal && this.end0 != null && this.end1 != null)
                    {
                        LineEq vert = new LineEq(this.refSegment);
                        FPoint p1 = vert.Intersect(this.end0);
                        FPoint p2 = vert.Intersect(this.end1);
                        float actualLength = p1.Distance(p2);
                        if (BraceLength(this.StripBracingProps.StripMaterial) > 0 && BraceLength(this.StripBracingProps.StripMaterial) < actualLength)
                        {
                            this.end0 = null;
                            this.end1 = null;
                        }
                    }

                    // Is the item one that has already been thrown out?
                    Boolean origItem = false;
                    // Reuses the first earlier strip whose segment is equivalent and whose
                    // properties are equal. Only when none matches does the factory build a new
                    // one, which may return null and add nothing.
                    foreach (IStripBraceMember origMember in origMembers)
                    {
                        if (origMember.RefSegment.EquivalentSegment(this.refSegment) &&
                            origMember.Properties.Equals(this.StripBracingProps))
                        {
                            this.AddEntity(origMember);
                            origItem = true;

                            break;
                        }
                    }

                    if (origItem == false)
                    {
                        IStripBraceMember member = StripBraceFactory.NewMember(this.refSegment, this.end0, this.end1, this.StripBracingProps);
                        if (member != null)
                        {
                            this.AddEntity(member);
                        }
                    }
                }
            }

            // Stud ties come after the strips because FabricateStudTies locates studs from the
            // strips' polygons.
            this.FabricateStudTies();

            this.FixBackingMembers();
        }

        private void FixBackingMembers()
        {
            // No backing members if they are not included
            if (!this.StripBracingProps.IncludeBlocking)
            {
                this.ClearBackingMembers();
            }
            else
            {
                // Replace the temporary lumber with user specifiable component extended blocking rows
                foreach (IEntity entity in this.Entities)
                {
                    IBlockingRow blockingRow = entity as IBlockingRow;
                    if (blockingRow != null)
                    {
                        blockingRow.Fabricate();
                        return;
                    }

                    IWoodWallMember member = entity as IWoodWallMember;
                    if (member != null)
                    {
                        this.RemoveEntity(member);
                        this.CreateBackingStud(member.GetMaterialSelection());
                        return;
                    }
                }
            }
        }

        private void CreateBackingStud(MaterialSelectionBase studMaterial)
        {
            // Builds one SStud centred on the X of refSegment's start point, spanning the
            // available region from bottom to top. Example: start X 1000 with a 45 wide stud gives
            // edges 977.5 and 1022.5 and a centre line at 1000.
            MemberType backing = MemberType.SStud;

            float studWidth = CommonWallUtilities.GetMaterialWidth(studMaterial.SelectedInstanceMaterial);

            float left = this.refSegment.StartPoint.X - studWidth / 2;
            float right = this.refSegment.StartPoint.X + studWidth / 2;

            // The top and bottom are sampled at both edges so the end lines follow any slope in
            // the available region, while the stud's centre line uses the heights at the midpoint.
            FPoint topLeftPoint = this.AvailableRegions.GetTopMostPoint(left);
            FPoint topRightPoint = this.AvailableRegions.GetTopMostPoint(right);

            FPoint bottomLeftPoint = this.AvailableRegions.GetBtmMostPoint(left);
            FPoint bottomRightPoint = this.AvailableRegions.GetBtmMostPoint(right);

            // The stud is placed on the primary side only when the brace's placement reference
            // side is Primary.
            bool primarySide = (this.stripBracingProps.PlacementReferenceSide == ComponentPlacementReferenceSide.Primary);
            WallMemberProperties wallMemberProperties = WallMemberProperties.NewInstance(studMaterial, backing, MemberReduction.None, primarySide, OrientationModification.None, WallMemberProductionStyle.Standard);

            float xMidpointOfStud = (left + right) / 2f;
            float yMidPoint1 = this.AvailableRegions.GetTopMostPoint(xMidpointOfStud).Y;
            float yMidPoint2 = this.AvailableRegions.GetBtmMostPoint(xMidpointOfStud).Y;
            LineSeg lineSeg = new LineSeg(new FPoint(xMidpointOfStud, yMidPoint2), new FPoint(xMidpointOfStud, yMidPoint1));
            // The top line runs right to left and the bottom line left to right, each joining the
            // region heights found at the two edges.
            LineEq topEq = new LineEq(new FPoint(right, topRightPoint.Y), new FPoint(left, topLeftPoint.Y));
            LineEq bottomEq = new LineEq(new FPoint(left, bottomLeftPoint.Y), new FPoint(right, bottomRightPoint.Y));

            IWoodWallMember stud = WoodWallMemberFactory.NewIMemberInstance(this, lineSeg, CommonWallProperties.WallReferenceLine.Middle, topEq, bottomEq, wallMemberProperties);
            if (stud != null)
            {
                this.AddEntity(stud);
            }
        }

        /// <summary>
        /// Returns the strip brace height (length).
        /// </summary>
        private float BraceLength(IMaterial material)
        {
            // Returns the catalog length for steel bracing, or the length of a user-defined flat
            // material. Any other material gives 0, which Fabricate's check of greater than 0
            // treats as no length limit.
            float length = 0;

            //determine whether this is ID or OD based on strip material
            ISteelBracing bracing = material as ISteelBracing;
            if (bracing != null)
            {
                length = bracing.Length;

                //Need to subtract 200mm from speedbrace type B for unit measurement length
                if (StripBracingProperties.IsSpeedbrace(material) && StripBracingProperties.IsTypeB(material))
                {
                    // For speedbrace type B, 200 mm converted to internal units is subtracted from
                    // the steel length.
                    length -= UnitsFactory.DefaultInstance.DistanceToInternal(200, Units.LengthUnits.MM);
                }
            }
            else //user defined
            {
                IUserDefinedFlatMaterial userDefined = material as IUserDefinedFlatMaterial;
                if (userDefined != null)
                {
                    length = userDefined.Length;
                }
            }

            return length;
        }


        private bool FabricateMinibraceMembers()
        {
            // The horizontal line through the end point meets the vertical through the start at
            // (start.X, end.Y) and the vertical through the end at the end point itself. Their
            // midpoint is then moved sideways by half the distance between members, back toward
            // the start side.
            LineEq topBtmLine = this.refSegment.EndPoint.HorizontalLine();
            FPoint topPoint = topBtmLine.Intersect(this.refSegment.StartPoint.VerticalLine());
            FPoint bottomPoint = topBtmLine.Intersect(this.refSegment.EndPoint.VerticalLine());
            LineSeg extended = new LineSeg(topPoint, bottomPoint);
            // Example: start (0,0), end (1200,2400), distance 100. The midpoint is (600,2400) and
            // C2C is −50 because start is left of end, so segment1 runs from (0,0) to (550,2400).
            // Its mirror about x = 600 runs from (1200,0) to (650,2400).
            float C2C = this.StripBracingProps.DistanceBetweenMembers * ((this.refSegment.StartPoint.X < this.refSegment.EndPoint.X) ? -0.5f : 0.5f);
            FPoint C2Cmoved = extended.MidPoint.Translation(C2C, 0);


            LineSeg segment1 = new LineSeg(this.refSegment.StartPoint, C2Cmoved);

            //use the geometrically modified segments to create new entities
            IStripBraceMember memberLeft = StripBraceFactory.NewMember(segment1, this.end0, this.end1, this.StripBracingProps);

            // If either factory call returns null, neither strip is added and the method returns
            // false.
            if (memberLeft == null)
            {
                return false;
            }

            Transform mirroring = new Transform();
            mirroring.Mirror(this.refSegment.MidPoint.VerticalLine());
            IStripBraceMember memberRight = StripBraceFactory.NewMember(mirroring.TransformLineSeg(segment1), this.end0, this.end1, this.StripBracingProps);

            if (memberRight == null)
            {
                return false;
            }

            this.AddEntity(memberLeft);
            this.AddEntity(memberRight);

            return true;
        }

        private void FabricateStudTies()
        {
            // Stud ties are placed only for metal braces in a wood wall with PlaceStudTies
            // enabled.
            if (!(this.ParentWall is IWoodWall))
            {
                return;
            }

            if (this.StripBracingProps.MaterialClass != StripBracingProperties.BraceMaterialClass.Metal)
            {
                return;
            }

            Boolean assembly = this.StripBracingProps.IsAssembly();
            IMaterial material = this.StripBracingProps.MetalBraceMaterialSelector.MaterialSelection.SelectedMaterial;

            if (!this.StripBracingProps.PlaceStudTies) 
            {
                return;
            }

            EntityCollection strips = this.Entities.GetAllEntitiesOfType(typeof(StripBraceMember), true);

            // Finds the studs nearest the start-side and end-side edges of the strips. Both are
            // null when no strip exists.
            FindOutermostStudsInRegion(strips, out IWoodWallMember memberStart, out IWoodWallMember memberEnd);

            var todo = new StudTieInputProperties(this.StudTieProps);
            var todo2 = new StudTieInputProperties(this.StudTieProps);

            //because strips have been flipped vert position needs to be also accounted for
            uint requiredMembers = 2;
            uint requiredMembers2 = 2;
            // For a maxibrace assembly, or a non-assembly with exactly one strip, the side whose
            // brace end is lower gets no top tie and needs one tie instead of two. Example: start
            // Y 0 and end Y 2400 turn off the top tie on the start stud.
            if ((assembly && StripBracingProperties.IsMaxibrace(material)) || (!assembly && strips.Count == 1))
            {
                if (this.refSegment.StartPoint.Y < this.refSegment.EndPoint.Y)
                {
                    todo.TopStudTieMaterialNone = true;
                    requiredMembers = 1;
                }
                else
                {
                    todo2.TopStudTieMaterialNone = true;
                    requiredMembers2 = 1;
                }
            }

            List<IStudTieMember> leftMembers = StudTieComponent.GetStudTiesForMember(memberStart, todo, true, true, false);
            List<IStudTieMember> rightMembers = StudTieComponent.GetStudTiesForMember(memberEnd, todo2, true, true, false);
            //Do not update input values if the factory fails to place the correct amount of members
            if (leftMembers.Count != requiredMembers || rightMembers.Count != requiredMembers2)
            {
                return;
            }

            foreach (IStudTieMember studTie in leftMembers)
            {
                this.AddEntity(studTie);
                // Each tie's elevation polygon is refreshed right after it is added to this
                // component.
                studTie.UpdateElevationPolygon(true);
            }

            foreach (IStudTieMember studTie in rightMembers)
            {
                this.AddEntity(studTie);
                studTie.UpdateElevationPolygon(true);
            }

        }

        /// <summary>
        /// Builds a strip along refSegment and its mirror image about the vertical through the
        /// segment's midpoint, which gives the crossed pair. If either fails, nothing is added.
        /// </summary>
        private bool FabricateQuickXbraceMembers()
        {
            List<IStripBraceMember> members = new List<IStripBraceMember>();

            IMaterial material = this.StripBracingProps.MetalBraceMaterialSelector.MaterialSelection.SelectedMaterial;


            IStripBraceMember memberLeft = StripBraceFactory.NewMember(this.refSegment, this.end0, this.end1, this.StripBracingProps);

            if (memberLeft == null)
            {
                return false;
            }

            Transform mirroring = new Transform();
            mirroring.Mirror(this.refSegment.MidPoint.VerticalLine());
            IStripBraceMember memberRight = StripBraceFactory.NewMember(mirroring.TransformLineSeg(this.refSegment), this.end0, this.end1, this.StripBracingProps);

            if (memberRight == null)
            {
                return false;
            }

            members.Add(memberLeft);
            members.Add(memberRight);

            foreach (IStripBraceMember member in members)
            {
                this.AddEntity(member);
            }

            return true;

        }

        /// <summary>
        /// Builds a single strip along refSegment and adds it only when the factory returns one.
        /// </summary>
        private bool FabricateMaxibraceMembers()
        {
            IStripBraceMember member = StripBraceFactory.NewMember(this.refSegment, this.end0, this.end1, this.StripBracingProps);

            if (member == null)
            {
                return false;
            }

            this.AddEntity(member);

            return true;

        }

        /// <summary>
        /// Populates strip members list with meshed panels with their proper angles and positions.
        /// </summary>
        private bool FabricateSpeedbraceMembers()
        {
            List<IStripBraceMember> members = new List<IStripBraceMember>();

            IMaterial material = this.StripBracingProps.MetalBraceMaterialSelector.MaterialSelection.SelectedMaterial;

            // add left side test panel
            if (StripBracingProperties.IsTypeA(material) || StripBracingProperties.IsTypeB(material))
            {

                IStripBraceMember memberLeft = StripBraceFactory.NewMember(this.refSegment, this.end0, this.end1, this.StripBracingProps);

                if (memberLeft == null)
                {
                    return false;
                }

                Transform mirroring = new Transform();
                mirroring.Mirror(this.refSegment.MidPoint.VerticalLine());
                IStripBraceMember memberRight = StripBraceFactory.NewMember(mirroring.TransformLineSeg(this.refSegment), this.end0, this.end1, this.StripBracingProps);

                if (memberRight == null)
                {
                    return false;
                }

                members.Add(memberLeft);
                members.Add(memberRight);
            }
            else
            {
                IStripBraceMember memberLeft = StripBraceFactory.NewMember(this.refSegment, this.end0, this.end1, this.StripBracingProps);

                if (memberLeft == null)
                {
                    return false;
                }

                members.Add(memberLeft);
            }
            foreach (IStripBraceMember member in members)
            {
                this.AddEntity(member);
            }

            return true;
        }

        private void FindOutermostStudsInRegion(EntityCollection stripBracingMembers, out IWoodWallMember memberStart, out IWoodWallMember memberEnd)
        {
            if (stripBracingMembers.Count == 0)
            {
                memberStart = null;
                memberEnd = null;

                return;
            }

            // Collects the leftmost and rightmost X over all strip polygons. If the brace runs
            // right to left, the two values are swapped so that the first one always belongs to
            // the refSegment start side.
            float partitionedStrapLeft = Single.MaxValue;
            float partitionedStrapRight = Single.MinValue;
            foreach (StripBraceMember strip in stripBracingMembers)
            {
                var stripPoly = strip.Poly;
                if (stripPoly.Left() < partitionedStrapLeft)
                {
                    partitionedStrapLeft = stripPoly.Left();
                }
                if (stripPoly.Right() > partitionedStrapRight)
                {
                    partitionedStrapRight = stripPoly.Right();
                }
            }

            if (this.refSegment.StartPoint.X > this.refSegment.EndPoint.X)
            {
                float exchange = partitionedStrapLeft;
                partitionedStrapLeft = partitionedStrapRight;
                partitionedStrapRight = exchange;
            }

            Single umWallLeft = Single.PositiveInfinity;
            Single umWallRight = Single.PositiveInfinity;

            memberStart = null;
            memberEnd = null;

            // Only vertical studs of the listed types whose centre X lies inside the strip span,
            // within tolerance, are considered, searched recursively over the whole parent wall.
            foreach (IWoodWallMember member in ((IEntityParent)this.ParentWall).GetAllEntitiesOfType(typeof(IWoodWallMember), true))
            {
                if (member.Type == MemberType.SStud ||
                    member.Type == MemberType.RStud ||
                    member.Type == MemberType.RJStud ||
                    member.Type == MemberType.SJStud ||
                    member.Type == MemberType.MMultiple ||
                    member.Type == MemberType.FTAOStud)
                {
                    if (member.IsVertical)
                    {
                        Single memberMidX = 0.5f * (member.SmallestX + member.GreatestX);
                        if (memberMidX.IsBetweenOrEqual(partitionedStrapLeft, partitionedStrapRight, Units.ToleranceDistance))
                        {
                            // The first candidate becomes both start and end. A later stud
                            // replaces the start if it is closer to the start edge; failing that,
                            // it replaces the end if it is closer to the end edge. Example: span 0
                            // to 1200 with studs at 0, 600 and 1200 gives start 0 and end 1200.
                            if (memberStart == null && memberEnd == null)
                            {
                                memberEnd = memberStart = member;
                                umWallLeft = Math.Abs(memberMidX - partitionedStrapLeft);
                                umWallRight = Math.Abs(memberMidX - partitionedStrapRight);
                            }
                            else if (Math.Abs(memberMidX - partitionedStrapLeft).IsLessThan(umWallLeft, Units.ToleranceDistance))
                            {
                                memberStart = member;
                                umWallLeft = Math.Abs(memberMidX - partitionedStrapLeft);
                            }
                            else if (Math.Abs(memberMidX - partitionedStrapRight).IsLessThan(umWallRight, Units.ToleranceDistance))
                            {
                                memberEnd = member;
                                umWallRight = Math.Abs(memberMidX - partitionedStrapRight);
                            }
                        }
                    }
                }
            }
        }

        public override string EntityName
        {
            get { return this.EntityTypeName; }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.SCStripBracingTypeName); }
        }

        /// <summary>
        /// Recomputes the positions of every label that is not pinned, then reapplies the plan
        /// label's masks. SetLabelMasks requires Label to be non-null.
        /// </summary>
        public void UpdateLabel()
        {
            this.ResetLabelPositions(ViewType.AllViews);
            this.SetLabelMasks();
        }

        public LocationLabel GetDefaultLabelLocation(ILabel label)
        {
            // The plan label sits at the midpoint of PlanLineSeg. In a CommonWall it is placed
            // along the wall side chosen from the label's settings and the brace's placement side;
            // otherwise it is placed at that midpoint directly.
            if (label == this.Label)
            {
                CommonWall commonWall = this.ParentWall as CommonWall;
                PointF labelLocation = this.PlanLineSeg.MidPoint;

                if (this.label != null && commonWall != null && labelLocation != null)
                {
                    CommonWallProperties.WallSide side = CommonWallProperties.WallSide.Primary;

                    WallComponentLabelSettings settings = label.LabelSettings as WallComponentLabelSettings;
                    if (settings != null)
                    {
                        side = settings.LabelWallSide.CalculateLabelSide(this.StripBracingProps.PlacementReferenceSide);
                    }

                    return commonWall.SetLabelParallelPositionProperties(side, labelLocation, label);
                }
                else
                {
                    return new LocationLabel(new FPoint(labelLocation.X, labelLocation.Y));
                }
            }

            else if (label == this.bottomPlateViewLabel)
            {
                float left = this.StripPolygon.Left();
                float right = this.StripPolygon.Right();
                float horizontalMidPoint = (left + right) / 2;

                LocationLabel ret = this.ParentWall.SetElevationLabelPosition(label, new PointF(horizontalMidPoint, 0));

                foreach (StripBracingComponent otherBrace in ((IEntityParent)this.ParentWall).Entities.Filter(true, typeof(StripBracingComponent)))
                {
                    if (object.ReferenceEquals(this, otherBrace))
                    {
                        continue;
                    }

                    if (otherBrace.bottomPlateViewLabel == null)
                    {
                        continue;
                    }

                    ILabel otherLabel = otherBrace.bottomPlateViewLabel;
                    float halfWidth = otherLabel.CalculateWorldTextSize().Width / 2.0f;

                    // Example: another label 40 wide centred at X 1000 on the same row blocks this
                    // one anywhere from X 980 to 1020, which moves it up by one text height.
                    if (otherLabel.Location.Y.IsEqual(ret.Location.Y, Units.ToleranceDistance) &&
                        otherLabel.Location.X.IsEqual(ret.Location.X, halfWidth))
                    {
                        float height = otherLabel.CalculateWorldTextSize().Height;
                        ret.Location = new FPoint(ret.Location.X, ret.Location.Y + height);
                    }
                }

                return ret;
            }
            else if (label == this.elevationLabel)
            {
                float horizontalMidPoint;
                float verticalMidPoint;
                this.GetElevationMidPoints(out horizontalMidPoint, out verticalMidPoint);
                LocationLabel ret = this.ParentWall.SetElevationLabelPosition(label, new PointF(horizontalMidPoint, verticalMidPoint));

                return ret;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Midpoints of the first strip's polygon bounds: the average of left and right, and the
        /// average of top and bottom.
        /// </summary>
        private void GetElevationMidPoints(out Single horizontalMidPoint, out Single verticalMidPoint)
        {
            Single left = this.StripPolygon.Left();
            Single right = this.StripPolygon.Right();
            horizontalMidPoint = (left + right) / 2.0f;

            Single topE = this.StripPolygon.Top();
            Single bottom = this.StripPolygon.Bottom();
            verticalMidPoint = (topE + bottom) / 2.0f;
        }

        /// <summary>
        /// The strip's left and right extents projected onto the primary side of the parent wall in plan view.
        /// </summary>
        private LineSeg PlanLineSeg
        {
            // Moves the strip's left and right X at height 0 into plan coordinates, then projects
            // both onto the line of the wall's primary side. The result is the segment used to
            // place the plan label.
            get
            {
                IWoodWall parentWall = this.parentWall;
                PlanViewTransformer transformer = ((IElevationViewCommonWall)parentWall).PlanViewTransformer;
                LineEq primarySide = new(((IWall)parentWall).GetWallLineSegment(CommonWallProperties.WallSide.Primary));
                FPoint transformedLeft = (FPoint)transformer.Move(new PointF(this.StripPolygon.Left(), 0));
                FPoint transformedRight = (FPoint)transformer.Move(new PointF(this.StripPolygon.Right(), 0));
                FPoint projectedLeft = primarySide.Project(transformedLeft);
                FPoint projectedRight = primarySide.Project(transformedRight);
                return new LineSeg(projectedLeft, projectedRight);
            }
        }

        /// <summary>
        /// Returns the segment along which the given label may be positioned in the given view.
        /// </summary>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            // In plan view an empty segment is returned. In top-plate view, a label created in the
            // plan sub-view follows the longest side of the strip polygon. Any other label moves
            // horizontally across the polygon at its anchor's Y, mirrored when the wall starts at
            // its right end. Other views get null.
            if (vt == ViewType.Plan)
            {
                return new LineSeg();
            }

            if (vt == ViewType.TopPlate)
            {
                if (label.SubViewCreatedIn == SubViewType.Plan)
                {
                    return this.FirstMember.GetLongestStripPolySeg();
                }
                else
                {
                    LineSeg elevationLineSeg = new LineSeg(this.StripPolygon.Left(), label.Anchor.Y, this.StripPolygon.Right(), label.Anchor.Y, 0);
                    if (((IElevationViewCommonWall)this.ParentWall).StartsAtRightEnd)
                    {
                        elevationLineSeg = ((IElevationViewCommonWall)this.ParentWall).MirrorElevation(elevationLineSeg);
                    }
                    return elevationLineSeg;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks if a given Label belongs to this StripBracingComponent.
        /// </summary>
        /// <param name="label">Potential label candidate.</param>
        /// <returns></returns>
        public bool IsMyLabel(ILabel label)
        {
            // Does not force label creation, so checking ownership never creates the bottom-plate
            // label as a side effect.
            bool forceInitialization = false;
            return this.GetLabelsForView(ViewType.AllViews, forceInitialization).Contains(label);
        }

        public ILabel Label
        {
            get { return this.label; }
            set { this.label = value; }
        }

        private void SetLabelMasks()
        {
            this.Label.Mask = DrawingMaskCache.StripBraceLabels(ParentWall.IsLoadBearing, parentWall.IsFieldFramed);
            this.Label.ColorMask = DrawingMaskCache.StripBraceLabelsColor;
        }

        public override Type LabelSettingsType
        {
            get
            {
                if (this.stripBracingProps.IsFTAOStrapping)
                {
                    return typeof(FTAODisplayStripBracingLabelSettings);
                }
                else
                {
                    return typeof(DisplayStripBracingLabelSettings);
                }

            }
        }

        public EntityLabelAppCat LabelApplicationCategory
        {
            get
            {
                return EntityLabelAppCat.WallStripBracingLabel;
            }
        }



        #endregion

        #region IContainsMultipleLabels Members

        public ILabel ElevationLabel
        {
            get { return this.elevationLabel; }
            set { this.elevationLabel = value; }
        }

        /// <summary>
        /// The elevation label uses the elevation settings type. Every other label uses
        /// LabelSettingsType, which depends on whether the strapping is FTAO.
        /// </summary>
        Type IContainsMultipleLabels.LabelSettingsTypeForLabel(ILabel label)
        {
            if (label == this.ElevationLabel)
            {
                return typeof(DisplayElevationStripBracingLabelSettings);
            }
            else
            {
                return this.LabelSettingsType;
            }
        }

        public IList<ILabel> GetLabelsForView(ViewType view)
        {
            // The public overload reads labels through their getters, which can create and
            // initialise the bottom-plate label.
            bool forceInitialization = true;
            return GetLabelsForView(view, forceInitialization);
        }

        private IList<ILabel> GetLabelsForView(ViewType view, bool forceInitalization)
        {
            // With forceInitalization false, the fields are read directly and no label is created.
            ILabel label = forceInitalization ? this.Label : this.label;
            ILabel bottomPlateViewLabel = forceInitalization ? this.BottomPlateViewLabel : this.bottomPlateViewLabel;
            ILabel elevationLabel = forceInitalization ? this.ElevationLabel : this.elevationLabel;

            List<ILabel> retVal = new List<ILabel>();
            // The plan label is returned only when the view includes the Plan bit. The
            // bottom-plate and elevation labels are returned only for the TopPlate bit, and their
            // masks are reapplied on every call.
            if (((view & ViewType.Plan) == ViewType.Plan) && label != null)
            {
                retVal.Add(label);
            }

            if ((view & ViewType.TopPlate) == ViewType.TopPlate)
            {
                if (bottomPlateViewLabel != null)
                {
                    this.bottomPlateViewLabel.Mask = DrawingMaskCache.StripBraceBottomPlateViewLabel;
                    retVal.Add(bottomPlateViewLabel);
                }

                if (elevationLabel != null)
                {
                    elevationLabel.Mask = DrawingMaskCache.StripBraceLabels(ParentWall.IsLoadBearing, parentWall.IsFieldFramed);
                    retVal.Add(elevationLabel);
                }
            }

            return retVal;
        }

        public string GetLabelTemplateForView(ViewType view, string labelTemplate)
        {
            return String.Empty;
        }

        public void LabelPropertyChanged(ILabel oldLabel, ILabelProperties newLabelProperties)
        {
            // Changes to the elevation label are not propagated to the other labels or to the
            // properties.
            if (oldLabel == this.ElevationLabel)
            {
                return;
            }

            Boolean forceInitialization = false;
            // Each other existing label whose settings equal those of the changed label receives
            // the new text and lock flag. Its edited-by-user flag is ORed with the changed label's
            // flag, and its parent is notified.
            foreach (ILabel label in GetLabelsForView(ViewType.AllViews, forceInitialization).ToList().FindAll(l => l.LabelSettings.Equals(oldLabel.LabelSettings)))
            {
                // don't change the text of the instance of the label that was the cause of the call
                // that change is recorded in the string member of the strip eentity.  
                if(oldLabel != label)
                {
                    if (label.Text != newLabelProperties.Text)
                    {
                        label.Text = newLabelProperties.Text;
                    }

                    if (label.LockedFlag != newLabelProperties.LockedFlag)
                    {
                        label.LockedFlag = newLabelProperties.LockedFlag;
                    }

                    if (label.EditedByUser != oldLabel.EditedByUser)
                    {
                        label.EditedByUser = label.EditedByUser | oldLabel.EditedByUser;
                    }

                    label.Parent.EntityChanged(label, EntityChangeType.ChildModified);
                }
            }

            // The new text is also stored in the component's properties and in every strip
            // member's properties, so both the EntityChanged check and later fabrication see the
            // same label text.
            if (this.StripBracingProps.Label != newLabelProperties.Text)
            {
                this.StripBracingProps.Label = newLabelProperties.Text;
            }

            // Update members' labels
            foreach (IStripBraceMember member in this.Entities.GetAllEntitiesOfType(typeof(IStripBraceMember), true))
            {
                if (member.Properties.Label != newLabelProperties.Text)
                {
                    member.Properties.Label = newLabelProperties.Text;
                }
            }
        }

        public void ResetLabelPositions(ViewType view)
        {
            bool forceInitialization = false;
            // Pinned labels keep their place. Each moved label is reported to this component as
            // ChildModified.
            foreach(ILabel label in this.GetLabelsForView(view, forceInitialization))
            {
                if (!label.IsPinned)
                {
                    label.MoveLocation();
                    this.EntityChanged(label, EntityChangeType.ChildModified);
                }
            }
        }

        public void PrepareLabelsForView(ViewType view)
        {
            // Uses the property getters, so preparing the top-plate view may create the
            // bottom-plate label from the plan label.
            if ((view & ViewType.TopPlate) != ViewType.None)
            {
                ParentWall.PrepareElevationLabels(this.BottomPlateViewLabel);
                ParentWall.PrepareElevationLabels(this.ElevationLabel);
            }
        }
        #endregion

        #region IHasMaterialLabelTokens Members

        public Boolean LabelsTextCanDiffer
        {
            get { return false; }
        }

        public bool IsDynamicallyLabelled(Type labelSettingsType)
        {
            return false;
        }

        public MaterialLabelTokenTemplateData PopulateMaterialLabelTokenData()
        {
            // Token data is based on the first strip, with its length used as the exact length
            // value.
            StripBraceMember strip = this.FirstMember;
            MaterialLabelTokenTemplateData retVal = new MaterialLabelTokenTemplateData(this.ContainingJob, strip);

            retVal.LabelTokenExactLengthValue = strip.GetStripLength();

            // The material name, size and length are filled only when this component is an
            // IMaterialEntity in a job that has a selected inventory material. The size is the
            // display width, then "x", then the display length.
            IMaterialEntity materialEntity = this as IMaterialEntity;
            if (materialEntity != null)
            {
                if (this.ContainingJob != null)
                {
                    MemberMaterialData materialData = materialEntity.GetMaterialData(this.ContainingJob);
                    if (materialData != null)
                    {
                        if (materialData.materialSelection != null)
                        {
                            IInventoryMaterial inventoryMaterial = materialData.materialSelection.SelectedInventoryMaterial;
                            if (inventoryMaterial != null)
                            {
                                retVal.LabelTokenMaterialName = inventoryMaterial.Name;

                                IInventorySteelBracing bracingMat = inventoryMaterial as IInventorySteelBracing;
                                if (bracingMat != null)
                                {
                                    retVal.LabelTokenSize = UnitsFactory.DefaultInstance.InternalToDisplayString(bracingMat.ActualWidth, Units.Type.Distance, false) + "x" +
                                        UnitsFactory.DefaultInstance.InternalToDisplayString(bracingMat.Length, Units.Type.Distance, false);

                                    retVal.LabelTokenLengthValue = bracingMat.Length;
                                    retVal.LabelTokenSpecies = inventoryMaterial.Name;
                                }
                            }
                        }
                    }
                }
            }

            return retVal;
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Field values are restored by SerializeHelper. Defaults and version handling are left to
        /// OnDeserialization.
        /// </summary>
        private StripBracingComponent(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The current version is stamped before the base class writes the fields, so saved
            // data always carries Current.
            this.serializedVersion = (byte)SerializedVersion.Current;
            base.GetObjectData(info, context);
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            // Older jobs held all strip members in one component; split them into one component per member
            if (this.serializedVersion <= (byte)SerializedVersion.FixMultipleContainersImplementation && this.refSegment == null)
            {
                // Each saved strip becomes a new component built from its own segment, end cuts
                // and properties. The new component is added to this component's parent, and the
                // strip is then moved under it. This component is removed afterwards.
                EntityCollection members = this.InternalEntities.GetAllEntitiesOfType(typeof(StripBraceMember), false);
                this.Clear();

                foreach (StripBraceMember member in members)
                {
                    StripBracingComponent component = new StripBracingComponent(member.RefSegment, member.EndCut0, member.EndCut1, member.Properties);
                    ((IEntityContainer)this.Parent).AddEntity(component);
                    component.AddEntity(member);
                }

                this.InitiateEntityDelete(this);
            }

            // Stamped after the check, so the split runs at most once per loaded object.
            this.serializedVersion = (byte)SerializedVersion.Current;
        }

        public void CleanUpAfterJobLoad()
        {
            this.stripBracingProps.CleanUpAfterJobLoad();
        }

        #endregion

        #region WoodWallComponentEntity Members

        public override bool InterferesWith(IWoodWallComponent otherComponent, out EntityCollection interferingOccurences)
        {
            // Interference is checked only when at least one wood wall member is present.
            // Otherwise the method reports none with a null collection.
            if (this.Entities.Filter<IWoodWallMember>(true).Any())
            {
                return base.InterferesWith(otherComponent, out interferingOccurences);
            }

            interferingOccurences = null;
            return false;
        }

        public override void Extents(out float start, out float end)
        {
            start = 0.0f;
            end = 0.0f;

            // Takes the smallest start and largest end over the shiftable children. Without any
            // children, or with no shiftable ones, both remain 0.
            if (this.InternalEntities.Count > 0)
            {
                bool found = false;
                float minStart = Single.MaxValue;
                float maxEnd = Single.MinValue;

                foreach (IEntity entity in this.Entities.Filter(true, typeof(IShiftInWall)))
                {
                    float entityStart;
                    float entityEnd;
                    ((IShiftInWall)entity).Extents(out entityStart, out entityEnd);

                    if (entityStart < minStart)
                    {
                        minStart = entityStart;
                        found = true;
                    }

                    if (entityEnd > maxEnd)
                    {
                        maxEnd = entityEnd;
                        found = true;
                    }
                }

                if (found)
                {
                    start = minStart;
                    end = maxEnd;
                }
            }
        }

        public override WoodWallComponent ComponentTypeName
        {
            get { return WoodWallComponent.StripBrace; }
        }

        public override DisplayPropertiesBase ComponentDisplayProperties
        {
            get
            {
                // Builds a read-only view of the properties, plus the computed horizontal length,
                // height reduction factor and shear resistance. Stud-tie properties are attached
                // as a composite when present, and are read-only for assemblies.
                DisplayStripBracingProperties displayProperties = new DisplayStripBracingProperties(this.StripBracingProps, this.ContainingJob);
                displayProperties.RecursivelySetFacilityAccessor(base.FacilityAccessor);
                displayProperties.IsReadOnly = true;
                displayProperties.BraceHorizontalLength = this.CalculateHorizontalLength(this.refSegment);
                displayProperties.HeightReductoniFactor = this.GetHeightReductionFactor();
                displayProperties.ShearResistance = this.ComponentShearResistance;

                if (this.StudTieProps != null)
                {
                    DisplayStudTieInputProperties studTieDisplayProperties = new DisplayStudTieInputProperties(this.StudTieProps);
                    studTieDisplayProperties.CategorySortHint = 72;
                    if (this.IsAnAssembly)
                    {
                        studTieDisplayProperties.ReadOnly = true;
                    }

                    displayProperties.CompositeProperties.Add(studTieDisplayProperties);
                    displayProperties.SetupCompositeProperties();
                }

                return displayProperties;
            }
        }

        public override void Clear()
        {
            // Walks backwards for safe removal. Labels, blocking rows and WoodWallMember instances
            // stay, and everything else is removed.
            for (Int32 index = this.InternalEntities.Count - 1; index >= 0; index--)
            {
                if (!(this.InternalEntities[index] is Label) && !(this.InternalEntities[index] is IBlockingRow) && !(this.InternalEntities[index] is WoodWallMember))
                {
                    this.RemoveEntity(this.InternalEntities[index]);
                }
            }
        }

        public override int SortValue
        {
            get
            {
                // Returns 900 as soon as any WoodWallMember child is found, and 3000 otherwise.
                for (Int32 index = this.InternalEntities.Count - 1; index >= 0; index--)
                {
                    if (this.InternalEntities[index] is WoodWallMember)
                    {
                        return 900;
                    }
                }

                return 3000;
            }
        }

        public override bool CanBeBroken
        {
            get { return false; }
        }

        public override bool CanBeAutoBroken
        {
            get { return false; }
        }

        public override void Mirror()
        {
            float start;
            float end;
            // Mirrors about the centre of the current extents, moved into plan coordinates, and
            // marks the component as user-modified.
            this.Extents(out start, out end);
            this.UserModified = true;

            FPoint center = (FPoint)((IElevationViewCommonWall)this.parentWall).PlanViewTransformer.Move((PointF)new FPoint((start + end) / 2.0f, 0.0f));
            this.ApplyManualTransform(center);
        }

        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
        }

        public override IEntity CreateCopy()
        {
            // The copy drops any bottom-plate or elevation label that is not locked. The
            // bottom-plate one is rebuilt from Label the next time its getter runs.
            StripBracingComponent copy = new StripBracingComponent(this);

            if (this.bottomPlateViewLabel != null && !this.bottomPlateViewLabel.LockedFlag)
            {
                copy.BottomPlateViewLabel = null;
            }

            if (this.elevationLabel != null && !this.elevationLabel.LockedFlag)
            {
                copy.ElevationLabel = null;
            }

            return copy;
        }

        public bool Delete()
        {
            // Reports the plan label as removed before detaching this component from its parent
            // container.
            this.EntityRemoved(this.Label);
            return this.RemoveFromParentContainer();
        }

        public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            // The break's X is the absolute offset adjustment. Example: a brace from X 1000 to
            // 2200 with a break at 1500 is deleted together with its strips, while a break at 2500
            // hands the brace to the wall-break distributor.
            float breakPosition = Math.Abs(breakData.offsetAdjustment);
            float left = Math.Min(this.RefSegment.StartPoint.X, this.RefSegment.EndPoint.X);
            float right = Math.Max(this.RefSegment.StartPoint.X, this.RefSegment.EndPoint.X);

            if (breakPosition.IsBetweenOrEqual(left, right, Units.ToleranceDistance))
            {
                // The break goes through the brace, so the brace is removed
                if (this.InternalEntities.Count > 0)
                {
                    foreach (IEntity entity in ((IEnumerable<IEntity>)this.InternalEntities).Filter(false, typeof(StripBraceMember)))
                    {
                        ((StripBraceMember)entity).Delete();
                    }
                }

                breakData.EntitiesToDelete.Add(this);
            }
            else
            {
                WoodWall.WoodWallBreakDistributor.DistributeComponentOnBreak(this, source, destination, breakData);
            }

            return true;
        }

        public override bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
        {
            CommonWall.CommonWallMergeDistributor.DistributeComponentOnMerge(this, (IWall)destination, (IWall)source, mergeData, reversed);
            return true;
        }

        public override void TranslatePositionIntoNewWall(float distance, bool reversed)
        {
            // Reversed walls flip X as distance minus X, and otherwise X is shifted by distance. Y
            // never changes. Example: distance 5000 and X 1000 give 4000 when reversed and 6000
            // when not.
            if (reversed)
            {
                this.RefSegment = new LineSeg(new FPoint(-this.RefSegment.StartPoint.X + distance, this.RefSegment.StartPoint.Y), new FPoint(-this.RefSegment.EndPoint.X + distance, this.RefSegment.EndPoint.Y));
                return;
            }

            this.RefSegment = new LineSeg(new FPoint(this.RefSegment.StartPoint.X + distance, this.RefSegment.StartPoint.Y), new FPoint(this.RefSegment.EndPoint.X + distance, this.RefSegment.EndPoint.Y));
        }

        public override Region2DCollection InterferenceDetectionRegions
        {
            get
            {
                // When no cached regions exist, the collection is built on each call from the
                // interference members and blocking rows.
                if (this.interferenceDetectionRegions == null)
                {
                    Region2DCollection regions = new Region2DCollection();

                    foreach (IWoodWallInterferenceMember member in this.Entities.Filter<IWoodWallInterferenceMember>(false))
                    {
                        regions.Add(WoodWallInterferenceMemberExtension.GetInterferenceRegions(member));
                    }

                    foreach (IBlockingRow blockingRow in this.Entities.Filter<IBlockingRow>(false))
                    {
                        regions.Add(blockingRow.InterferenceDetectionRegions);
                    }

                    return regions;
                }

                return this.interferenceDetectionRegions;
            }
        }

        public override Region2DCollection MaterialRegions
        {
            get { return this.Regions; }
        }

        public override Region2DCollection UserModifiedRegions
        {
            get { return this.MaterialRegions; }
        }

        public override Region2DCollection Regions
        {
            get
            {
                // Only the interference members contribute here. Blocking rows are not included,
                // unlike InterferenceDetectionRegions.
                Region2DCollection regions = new Region2DCollection();

                foreach (IWoodWallInterferenceMember member in this.Entities.Filter<IWoodWallInterferenceMember>(false))
                {
                    regions.Add(WoodWallInterferenceMemberExtension.GetInterferenceRegions(member));
                }

                return regions;
            }
        }

        public override bool Shift(float distance, float wallStart, float wallEnd)
        {
            // Builds an offset along the wall's reference direction, scaled by distance. Strips
            // are moved into plan coordinates, offset and moved back. Other shiftable children
            // shift themselves, and the component's own RefSegment is moved the same way.
            PlanViewTransformer transformer = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer;
            LineSeg wallSegment = new LineSeg(this.ParentWall.RefSegment);
            Vector3D direction = new Vector3D(wallSegment[1].X - wallSegment[0].X, wallSegment[1].Y - wallSegment[0].Y, 0.0f, true);
            direction *= distance;
            FPoint offset = new FPoint(direction.A, direction.B);

            foreach (IShiftInWall shiftable in this.Entities.Filter(false, typeof(IShiftInWall)))
            {
                StripBraceMember strip = shiftable as StripBraceMember;
                if (strip != null)
                {
                    PolygonN polygon = new PolygonN(strip.StripPolygon);
                    LineSeg stripSegment = new LineSeg(strip.RefSegment);
                    polygon = transformer.Move(polygon);
                    stripSegment = transformer.Move(stripSegment);

                    for (int index = 0; index < polygon.NumPoints; index++)
                    {
                        polygon[index] = polygon[index] + offset;
                    }

                    stripSegment = new LineSeg(stripSegment[0] + offset, stripSegment[1] + offset);
                    strip.StripPolygon = transformer.Reverse(polygon);
                    strip.RefSegment = transformer.Reverse(stripSegment);
                }
                else
                {
                    shiftable.Shift(distance, wallStart, wallEnd);
                }
            }

            LineSeg segment = new LineSeg(this.RefSegment);
            segment = transformer.Move(segment);
            segment = new LineSeg(segment[0] + offset, segment[1] + offset);
            this.RefSegment = transformer.Reverse(segment);

            return true;
        }

        public override bool ShiftEnabled(ViewType viewType)
        {
            bool enabled = true;

            // Shifting is allowed only while every shiftable child allows it. With no such
            // children it is enabled.
            foreach (IEntity entity in this.Entities.Filter(true, typeof(IShiftInWall)))
            {
                enabled = ((IShiftInWall)entity).ShiftEnabled(viewType);
                if (!enabled)
                {
                    break;
                }
            }

            return enabled;
        }

        public override float HitTest(ref HitTestDetail detail)
        {
            float distance = base.HitTestLastDrawnPrimitiveBuffer(ref detail);

            // For FTAO strapping, a strip hit at or beyond the component's hit distance makes this
            // component report Single.MaxValue.
            if (this.StripBracingProps.IsFTAOStrapping)
            {
                foreach (StripBraceMember strip in this.Entities.Filter<StripBraceMember>(false))
                {
                    if (strip.HitTest(ref detail) >= distance)
                    {
                        return Single.MaxValue;
                    }
                }
            }

            return distance;
        }

        public override LineSeg3D LineSegment(EntitySegment detail)
        {
            return new LineSeg3D(new Point3D(0.0f, 0.0f, 0.0f), new Point3D(20.0f, 0.0f, 0.0f));
        }

        public override bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            return false;
        }

        public override bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return false;
        }

        #endregion

        public bool IsAnAssembly
        {
            get { return this.StripBracingProps.IsAssembly(); }
        }

        public bool IsAQuickX
        {
            get { return this.StripBracingProps.IsCross(); }
        }

        public bool IsNonAssembly
        {
            get { return this.StripBracingProps.IsNonAssembly(); }
        }

        public int CountRebateMemberCuts()
        {
            int count = 0;

            // Sums the rebate cuts of every strip member and stores the total in the properties
            // before returning it.
            foreach (IStripBraceMember member in this.Entities.GetAllEntitiesOfType(typeof(IStripBraceMember), true))
            {
                count += member.CountRebateMemberCuts();
            }

            this.StripBracingProps.RebateWallMemberCuts = count;
            return count;
        }

        public float CalculateHorizontalLength(LineSeg seg)
        {
            // Absolute X difference of the segment's endpoints. Example: X 2200 to 1000 gives
            // 1200.
            float length;
            float startX = seg.StartPoint.X;
            float endX = seg.EndPoint.X;

            if (endX > startX)
            {
                length = endX - startX;
            }
            else
            {
                length = startX - endX;
            }

            return length;
        }

        public float GetHeightReductionFactor()
        {
            // Walls up to 2700 mm high keep 1.0. Above that the factor is 2700 divided by the
            // height, and walls above 4200 mm get 0. Example: a 3600 mm wall gives 0.75, and a
            // wall of exactly 4200 mm gives about 0.643.
            float reductionFactor = 1.0f;
            float reductionStartHeight = UnitsFactory.DefaultInstance.DistanceToInternal(2700, Units.LengthUnits.MM);
            float maximumHeight = UnitsFactory.DefaultInstance.DistanceToInternal(4200, Units.LengthUnits.MM);
            float wallHeight = ((IStructural)this.parentWall).TopHeight - ((IStructural)this.parentWall).BottomHeight;

            if (wallHeight > maximumHeight)
            {
                reductionFactor = 0.0f;
            }
            else if (wallHeight > reductionStartHeight)
            {
                reductionFactor = reductionStartHeight / wallHeight;
            }

            return reductionFactor;
        }
    }
}
