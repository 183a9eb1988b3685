/*
 * Places a subassembly template along a parent wall and rebuilds its members, dimensions and
 * labels from that template. The reference location and justification in Properties, together with
 * the template width, feed CalculatePositions, which sets the unserialized startX, endX, shiftX
 * and lowestY fields. The constructors, Extents, Fabricate, plan drawing and OnDeserialization
 * each recompute these fields before they are used. Fabricate clears the old content and asks each
 * template child to build members inside the available regions between startX and endX, then adds
 * shifted copies of the template's dimensions and notes to the wall. CalcPlanPolygon gives the
 * plan outline used for drawing, hit testing, structural queries and choosing the label side. The
 * cripple-morph members share headerToTrimTo and buildingUp, so one of the two SetUp calls must
 * run before the top or bottom cripple regions are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.Serialization;
using LormeNix.Settings;
using Daldaren.Commonwall.Utilities;
using Daldaren.Darb.Utilities.Lexicon;
using Daldaren.DebugDisplay;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    ///     subassembly class.
    /// </summary>
    [Serializable]
    public class Subassembly : WoodWallComponentEntity,
                               IWallEntityLabel,
                               ISupportedModes,
                               IContainSubassemblyTemplate,
                               IDistributableOnWoodWallBreak,
                               IMorphComponentsToCrippleComponents,
                               IStructural,
                               IContainRoughOpenings,
                               IContainsMultipleLabels,
                               IStartEndComponent
    {
        #region Fields

        /// <summary>
        /// Created lazily by the Properties getter, so callers never see null, even after the
        /// parameterless or serialization constructor. The constructors store a new
        /// SubassemblyProperties built from the one passed in, so the caller's instance is not
        /// shared.
        /// </summary>
        private SubassemblyProperties properties;

        /// <summary>
        /// Holds the template copy made by SetTemplateFromLibraryTemplate. The copy constructor
        /// assigns the same object to the copy, so a subassembly and its copies share one template
        /// and edits through BuildOnPrimary reach all of them.
        /// </summary>
        private SubassemblyTemplate template;

        /// <summary>
        ///     starting x-coordinate of the template
        /// </summary>
        [NonSerialized]
        private float startX;

        /// <summary>
        ///     ending x-coordinate of the Subassembly.
        /// </summary>
        [NonSerialized]
        private float endX;

        /// <summary>
        ///     shift in x-coordinate of the member
        /// </summary>
        [NonSerialized]
        private float shiftX;

        /// <summary>
        ///     bottom most position in y-coordinate
        /// </summary>
        [NonSerialized]
        private float lowestY;

        /// <summary>
        ///     total regions with in sub-assembly.
        /// </summary>
        [NonSerialized]
        private Region2DCollection totalSubRegions;

        /// <summary>
        ///     ArrayList containing the stud area that is checked when grouping members.
        /// </summary>
        [NonSerialized]
        private ArrayList memberGroupStudAreas;

        /// <summary>
        ///     Boolean flag to tell if the subassembly is mirrored or not.
        /// </summary>
        private bool mirrorComponent;

        /// <summary>
        ///     Label of this component.
        /// </summary>
        private ILabel label;

        /// <summary>
        /// Header chosen by the last SetUpForTopCrippleComponent or SetUpForBottomCrippleComponent
        /// call. TopCrippleRegions and BottomCrippleRegions return empty collections while it is
        /// null, which is the case after construction or deserialization until one of those calls
        /// runs.
        /// </summary>
        [NonSerialized]
        private WoodWallHeader headerToTrimTo;
        /// <summary>
        /// True after the top cripple setup and false after the bottom one.
        /// GetRegionsAboveOrBelowAHeader uses it to decide whether the header's own regions are
        /// added to or removed from the region set.
        /// </summary>
        [NonSerialized]
        private bool buildingUp;

        /// <summary>
        /// Elevation (bottom-plate view) copy of the plan label. The BottomPlateViewLabel getter
        /// creates it on demand, and the setter keeps it registered as a child entity.
        /// </summary>
        [PopulateIgnore]
        private ILabel bottomPlateViewLabel;

        #endregion Fields

        /// <summary>
        ///     Gets or sets properties of the template.
        /// </summary>
        /// <value>The properties.</value>
        public SubassemblyProperties Properties
        {
            get
            {
                // Lazy creation covers instances built without properties, and it covers a
                // ComponentDisplayProperties setter that stored null because the incoming base
                // properties were not SubassemblyProperties.
                if (properties == null)
                {
                    properties = new SubassemblyProperties();
                }

                return properties;
            }

            set { properties = value; }
        }

        /// <summary>
        ///     Template that contains bands etc.
        /// </summary>
        public ISubassemblyTemplate Template
        {
            get => template;

            // The "as" cast stores null for any ISubassemblyTemplate that is not a
            // SubassemblyTemplate. Code that later reads the template, such as Fabricate or
            // CalculatePositions, then has no template to work from.
            set => template = value as SubassemblyTemplate;
        }

        /// <summary>
        ///     Gets parameter that stores stud areas that is used when grouping
        /// </summary>
        public ArrayList MemberGroupStudAreas
        {
            get
            {
                // Created on first access and replaced by a new empty list at each Fabricate.
                // Template child entities can then collect stud areas for member grouping during
                // that pass.
                if (memberGroupStudAreas == null)
                {
                    memberGroupStudAreas = new ArrayList();
                }

                return memberGroupStudAreas;
            }
        }

        /// <summary>
        ///     Gets/Sets created List of member and option /dimension created based on template and
        ///     properties.
        /// </summary>
        public ArrayList DimensionsAndNotes_
        {
            get
            {
                // Guarantees a non-null list to callers and to Fabricate's loops, including after
                // deserialization, where the field is marked PopulateIgnore.
                if (DimensionsAndNotes == null)
                {
                    DimensionsAndNotes = new ArrayList();
                }

                return DimensionsAndNotes;
            }

            set { DimensionsAndNotes = value; }
        }

        /// <summary>
        ///     List of dimension and notes contained in the template.
        /// </summary>
        [PopulateIgnore]
        private ArrayList DimensionsAndNotes = new ArrayList();


        /// <summary>
        /// Flipped by GeometricTransform on each mirroring transform and carried over by the copy
        /// constructor, so two mirrors restore the original value.
        /// </summary>
        internal bool MirrorComponent
        {
            get { return mirrorComponent; }
            set { mirrorComponent = value; }
        }

        #region Constructors and Destructors

        /// <summary>
        /// Leaves template, properties and positions unset. Properties is filled on first access,
        /// but nothing can be fabricated or drawn until a template is assigned.
        /// </summary>
        public Subassembly()
        {
        }

        /// <summary>
        /// Order matters here. The regions must be set before Fabricate clips them, and the
        /// template copy must exist before positions are computed. Positions come from the passed
        /// library template t and the copied properties. For example, a reference location of 48
        /// with Center justification and a 36-wide template gives a startX of 30 and an endX of 66.
        /// </summary>
        public Subassembly(Region2DCollection regions, SubassemblyProperties props,
                           ISubassemblyTemplate t)
        {
            AvailableRegions = regions;
            this.Properties = new SubassemblyProperties(props);
            SetTemplateFromLibraryTemplate(t);
            CalculatePositions(this.Properties, t, out this.startX, out this.endX,
                               out this.shiftX, out this.lowestY);
        }

        /// <summary>
        ///     Copy Constructor.
        /// </summary>
        /// <param name="subToCopy"></param>
        protected Subassembly(Subassembly subToCopy)
            : base(subToCopy)
        {
            // The template reference is shared rather than copied. The properties are copied, so
            // later edits to ReferenceLocation or Justification on the copy do not move the
            // original.
            this.template = subToCopy.template;
            this.properties = new SubassemblyProperties(subToCopy.properties);
            // Each label is copied with the new instance as its owner rather than shared. The
            // bottom-plate label goes through its property setter, which adds it as a child entity
            // and sets its drawing mask.
            if (subToCopy.label != null)
            {
                this.label = subToCopy.Label.CreateCopy(this);
            }
            if (subToCopy.bottomPlateViewLabel != null)
            {
                this.BottomPlateViewLabel = subToCopy.BottomPlateViewLabel.CreateCopy(this);
            }
            // A new list is used so the two instances do not share one list object. Each source
            // dimension or note entity is then passed to AddEntity as the same object, not a copy.
            this.DimensionsAndNotes = new ArrayList();
            this.MirrorComponent = subToCopy.MirrorComponent;
            if (subToCopy.DimensionsAndNotes != null)
            {
                foreach (IEntity entity in subToCopy.DimensionsAndNotes)
                {
                    AddEntity(entity);
                }
            }
            // The position fields are unserialized and the copy constructor does not assign them,
            // so they are recomputed from the copied properties and the shared template.
            CalculatePositions(this.Properties, template, out startX, out endX, out shiftX, out lowestY);
        }


        /// <summary>
        /// Sets template from the library template, this does a deep clone which removes all midprimmitivecollections.
        /// </summary>
        /// <param name="libraryTemplate"></param>
        public void SetTemplateFromLibraryTemplate(ISubassemblyTemplate libraryTemplate)
        {
            // The factory copy gets the library template's ID so the copy still identifies which
            // library template it came from. libraryTemplate must not be null because its ID is
            // read directly.
            this.template = SubassemblyTemplateFactory.CreateCopy(libraryTemplate) as SubassemblyTemplate;
            this.template.ID = libraryTemplate.ID;
        }

        #endregion Constructors and Destructors

        #region AssistanceFunctions

        /// <summary>
        /// Updates the label
        /// </summary>
        public void UpdateLabel()
        {
            // Runs only when a label exists. It refreshes the masks before moving the label, then
            // tells the parent the label moved, so Parent must be set whenever a label is present.
            if (label != null)
            {
                SetLabelMasks();
                label.MoveLocation();
                Parent.EntityChanged(Label, EntityChangeType.LabelMoved);
            }
        }

        /// <summary>
        ///     Sets a new label.
        /// </summary>
        /// <param name="l"> Label.</param>
        public void SetLabel(ILabel l)
        {
            // The label passed in must not be null and Template must be set, because the label
            // text is taken from the template's entity name before the label is positioned.
            label = l;
            label.Text = Template.EntityName;
            UpdateLabel();
        }

        /// <summary>
        /// With a parent wall, the plan mask depends on whether the wall is load bearing and field
        /// framed. Without one, the plain subassembly label colour mask is used for both masks.
        /// </summary>
        public void SetLabelMasks()
        {
            if (label != null)
            {
                if (parentWall != null)
                {
                    label.Mask = DrawingMaskCache.SubassemblyLabels(parentWall.IsLoadBearing, parentWall.IsFieldFramed);
                }
                else
                {
                    label.Mask = DrawingMaskCache.SubassemblyLabelsColor;
                }
                label.ColorMask = DrawingMaskCache.SubassemblyLabelsColor;
            }
        }

        /// <summary>
        /// Returns the midpoint of the long side of the plan outline chosen by
        /// SecondarySideLineSegment. A proportion of 0.5 lands halfway whichever end it is measured
        /// from.
        /// </summary>
        private PointF GetLabelOrigin()
        {
            return SecondarySideLineSegment.FindPointProportionFromEnd(0.5f);
        }

        /// <summary>
        /// Of the two long sides of the plan outline (corners 0-3 and 1-2), this picks the one that
        /// overlaps the wall's secondary line within tolerance, and otherwise the other one. It
        /// returns a default LineSeg when there is no outline because the parent is not an IWall.
        /// When an outline exists, the parent wall must be a CommonWall.
        /// </summary>
        private LineSeg SecondarySideLineSegment
        {
            get
            {
                LineSeg potentialOutsideSegment = new LineSeg();
                Polygon4 subPoly = CalcPlanPolygon();
                if (subPoly != null)
                {
                    LineSeg longSideSegment1 = new LineSeg(subPoly[0], subPoly[3]);
                    LineSeg longSideSegment2 = new LineSeg(subPoly[1], subPoly[2]);

                    LineSeg overlapping;
                    if (longSideSegment1.Overlap(((CommonWall)parentWall).SecondaryLineSegment, Units.ToleranceDistance,
                                                 out overlapping))
                    {
                        potentialOutsideSegment = longSideSegment1;
                    }
                    else
                    {
                        potentialOutsideSegment = longSideSegment2;
                    }
                }
                return potentialOutsideSegment;
            }
        }

        /// <summary>
        /// Calculates the plan polygon based on the parent wall and the start and end reference locations.
        /// </summary>
        /// <returns></returns>
        public Polygon4 CalcPlanPolygon()
        {
            // Builds the outline by drawing lines perpendicular to the wall's reference segment
            // through the points at startX and endX along it. It then intersects those lines with
            // the lines of the wall's left and right faces. It returns null when the parent is not
            // an IWall, and callers such as SecondarySideLineSegment and HitTest check for that.
            // It uses the cached startX and endX, so they must already be current.
            Polygon4 polygon = null;
            if (Parent is IWall)
            {
                // Corners run start-left, start-right, end-right, end-left. The order matters to
                // HitTest, which compares corners 0 and 3 to choose the closest end, and to the
                // label side choice, which pairs 0-3 and 1-2 as the long sides.
                float x = startX;

                // An IWall parent is used as a CommonWall here for its reference, left and right
                // segments.
                CommonWall wallOfParent = Parent as CommonWall;
                LineSeg ls1 = wallOfParent.RefSegment;
                LineEq lineEq1 = new LineEq(ls1);
                LineEq perp1 = lineEq1.Perpendicular(ls1.FindPointDistFromEnd(x, 0));
                LineEq perp2 = lineEq1.Perpendicular(ls1.FindPointDistFromEnd(endX, 0));
                Polygon4 p = new Polygon4();
                FPoint intersecting1 = new FPoint();
                FPoint intersecting2 = new FPoint();
                FPoint intersecting3 = new FPoint();
                FPoint intersecting4 = new FPoint();
                LineEq wallPerp1 = new LineEq(wallOfParent.LeftSegment);
                LineEq wallPerp2 = new LineEq(wallOfParent.RightSegment);
                perp1.Intersect(wallPerp1, out intersecting1);
                perp1.Intersect(wallPerp2, out intersecting2);
                perp2.Intersect(wallPerp2, out intersecting3);
                perp2.Intersect(wallPerp1, out intersecting4);
                p[0] = intersecting1;
                p[1] = intersecting2;
                p[2] = intersecting3;
                p[3] = intersecting4;
                // The four intersections are collected in a working polygon and then passed to a
                // new Polygon4, which is the value returned.
                polygon = new Polygon4(p);
            }
            return polygon;
        }

        /// <summary>
        /// Calculates the start and end position of the subassembly based on the position
        /// </summary>
        private static void CalculatePositions(SubassemblyProperties props, ISubassemblyTemplate template,out float startX, out float endX, out float shiftX, out float lowestY)
        {
            // Justification moves the start back from the reference location. With a reference
            // location of 48 and a width of 36: Center gives 30 to 66, Outer gives 12 to 48, and
            // any other justification gives 48 to 84. shiftX maps template x to wall x. For
            // example, if the template starts at 2 and startX is 30, then shiftX is 28.
            startX = props.ReferenceLocation;
            float templateWidth = template.CalculateTotalWidth();
            switch (props.Justification)
            {
                case ComponentJustification.Center:
                    startX -= 0.5f * templateWidth;
                    break;
                case ComponentJustification.Outer:
                    startX -= templateWidth;
                    break;
                default:
                    break;
            }
            float templateStartPosition = template.CalculateStartPosition();
            // shiftX is applied later to template dimensions and notes (in
            // ShiftAndMirrorTemplateEntityForElevationView) and passed to template child entities
            // when they build members.
            shiftX = startX - templateStartPosition;
            endX = startX + templateWidth;
            lowestY = template.LowestY;
        }

        /// <summary>
        ///     Modifies the location for moving the position of subassembly to another wall and
        ///     reversed the subassembly
        /// </summary>
        public Subassembly CreateCloneForDifferentParent(IWall newParent, float referenceLocationOffsetAdjustment, bool reversed)
        {
            // The copy constructor duplicates properties and labels before the parent is swapped.
            // All later edits then apply only to the clone.
            Subassembly cloneSub = new Subassembly(this);
            cloneSub.Parent = newParent as IEntityParent;

            // In a reversed wall, distances run the other way, so the reference location is
            // negated and the justification swapped. For example, with a reference of 20,
            // reversing gives -20, and an offset adjustment of 100 then gives 80.
            if (reversed)
            {
                cloneSub.Properties.ReferenceLocation *= -1f;

                cloneSub.Properties.Justification =
                    CommonWallUtilities.SwapJustification(cloneSub.properties.Justification);
            }

            cloneSub.Properties.ReferenceLocation += referenceLocationOffsetAdjustment;
            // The clone's label is replaced so that it belongs to the clone, not to the label
            // copied from this instance.
            cloneSub.Label = this.Label?.CreateCopy(cloneSub);
            // A subassembly the user has moved has its member geometry translated as well. For one
            // that is not user modified, the new reference location is enough because Extents
            // recomputes its span from it.
            if (cloneSub.UserModified)
            {
                cloneSub.TranslatePositionIntoNewWall(referenceLocationOffsetAdjustment, reversed);
            }
            return cloneSub;
        }

        #endregion AssistanceFunctions

        #region IContainRoughOpenings Members

        /// <summary>
        /// Builds a new list on each read, so adding to or removing from the returned list does not
        /// change the subassembly's entities.
        /// </summary>
        public IList<IRoughOpening> ContainedRoughOpenings
        {
            get
            {
                List<IRoughOpening> roList = new List<IRoughOpening>();
                //Add Only level one list
                IList  entities = EntityEnumerableUtilities.GetAllEntitiesOfType(this.Entities, typeof(IRoughOpening), false);
                foreach (IRoughOpening item in entities)
                {
                    roList.Add(item);
                }
                return roList;
            }
        }
        
        #endregion IContainRoughOpenings Members

        #region IContainSubassemblyTemplate Members

        /// <summary>
        /// Exposes the private template object itself, so changes made through it affect what
        /// Fabricate builds next.
        /// </summary>
        public ISubassemblyTemplateEx ContainedTemplate
        {
            get { return template; }
        }

        #endregion

        #region IEntity Members

        /// <summary>
        /// A user-modified subassembly reports the extents of its current geometry through the base
        /// class. Otherwise the extents are recomputed from properties and template, which also
        /// refreshes the cached position fields as a side effect.
        /// </summary>
        public override void Extents(out float start, out float end)
        {
            if (UserModified)
            {
                // If the user has dragged it we need the size to base on what the user has done.
                base.Extents(out start, out end);
            }
            else
            {
                CalculatePositions(this.Properties, template, out startX, out endX, out shiftX, out lowestY);
                start = startX;
                end = endX;
            }
        }

        #endregion IEntity Members

        /// <summary>
        /// Rebuilds the subassembly from its template. It removes old dimensions, notes and header
        /// labels, clears the members, recomputes positions and clips the available regions to the
        /// span. It then lets each template entity create its content. Nothing is generated, and no
        /// region is recorded, when the clipped regions are empty.
        /// </summary>
        public override void Fabricate()
        {
            _regions.Clear();

            // The loop runs backwards so RemoveAt does not skip entries. Each entry must implement
            // ISimpleModify. Entries still in the job are deleted before being dropped from the
            // list.
            for (int i = this.DimensionsAndNotes_.Count - 1; i >= 0; i--)
            {
                ISimpleModify sm = this.DimensionsAndNotes[i] as ISimpleModify;
                if (sm.ContainedInJob)
                {
                    sm.Delete();
                }
                this.DimensionsAndNotes_.RemoveAt(i);
            }
            // Lookup multi dim label on the old template because the templates has changed and we have lost the cross
            // reference
            foreach (IHeader header in EntityEnumerableUtilities.Filter(Entities, false, typeof(IHeader)))
            {
                // Header labels are removed from this entity before ClearMembers runs, while the
                // headers can still be enumerated.
                EntityRemoved(header.Label);
            }

            bool clearMemebrRelations = true;
            this.ClearMembers(clearMemebrRelations);
            CalculatePositions(Properties, template, out startX, out endX, out shiftX, out lowestY);

            // Only the part of the available regions between startX and endX is used. For example,
            // for a span of 30 to 66, material outside that range is ignored by the template
            // children.
            this.totalSubRegions = this.AvailableRegions.GetEverythingBetween(startX, endX);
            // A new list is used for each fabrication, so stud areas from a previous pass do not
            // affect member grouping.
            this.memberGroupStudAreas = new ArrayList();

            // Need to generate members
            if (this.totalSubRegions.Count > 0)
            {
                // These two lists are parallel: index i of the first holds a template dimension or
                // note that is not a label, and index i of the second holds the shifted copy made
                // from it. MatchDimensionLabel uses the pairing to point a template label at the
                // copy's label.
                List<ICanBeCreatedInSubassemblyTemplate> originalTemplateDimensionsAndNotesWithoutLabels =
                    new List<ICanBeCreatedInSubassemblyTemplate>();
                List<ICanBeCreatedInSubassemblyTemplate> newTemplateDimensionsAndNotesWithoutLabels =
                    new List<ICanBeCreatedInSubassemblyTemplate>();
                foreach (IEntity entity in this.template.Entities)
                {
                    // Template child entities build their own members in this subassembly from the
                    // computed span, shift, lowest Y and clipped regions.
                    if (entity is ISubassemblyTemplateChildEntity)
                    {
                        ((ISubassemblyTemplateChildEntity) entity).CreateSubassemblyChildEntities(this, this.startX,
                                                                       this.endX,
                                                                       this.shiftX, this.lowestY,
                                                                       totalSubRegions);
                    }
                    else if (entity is ICanBeCreatedInSubassemblyTemplate)
                    {
                        ICanBeCreatedInSubassemblyTemplate dim = (ICanBeCreatedInSubassemblyTemplate) entity;
                        // A template entity is skipped when an entry in DimensionsAndNotes_
                        // already reports it was created from it, so the same template entity does
                        // not give two entries.
                        if (!(ContainDimensionOrNote(dim)))
                        {
                            ICanBeCreatedInSubassemblyTemplate itc =
                                ShiftAndMirrorTemplateEntityForElevationView(dim);
                            // A template label is kept only if it matches the label of a non-label
                            // entity that was processed earlier in the template's order. Its
                            // shifted copy is then replaced by the matching copy's label. A label
                            // with no such match is dropped through continue.
                            if (dim is ILabel)
                            {
                                ICanBeCreatedInSubassemblyTemplate differentLabel = MatchDimensionLabel(dim,
                                                                                                        originalTemplateDimensionsAndNotesWithoutLabels,
                                                                                                        newTemplateDimensionsAndNotesWithoutLabels);
                                if (differentLabel != null)
                                {
                                    itc = differentLabel;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                originalTemplateDimensionsAndNotesWithoutLabels.Add(dim);
                                newTemplateDimensionsAndNotesWithoutLabels.Add(itc);
                            }
                            DimensionsAndNotes_.Add(itc);
                        }
                    }
                }
                // 50.120.9700.27 - add all dimensions and notes, this needs to go at the end to 
                // fix subassembly label referencing issue.
                foreach (IEntity entity in DimensionsAndNotes_)
                {
                    // parentWall must be set here. The entities are handed to the parent wall
                    // rather than kept only in this subassembly.
                    parentWall.AddEntity(entity);
                }
                // The clipped regions are recorded only when something was generated, so _regions
                // stays empty for a subassembly that lies outside all available regions.
                _regions.Add(totalSubRegions);
            }
        }

        /// <summary>
        /// Compares the anchor, design tag, entity name, location and text with the label of each
        /// recorded original, in order. The first match returns the label of the copy at the same
        /// index. For example, a match at index 2 returns the label of the third shifted copy. It
        /// returns null when nothing matches, and each recorded original must implement
        /// IEntityLabel.
        /// </summary>
        private ICanBeCreatedInSubassemblyTemplate MatchDimensionLabel(ICanBeCreatedInSubassemblyTemplate dimLabel, List<ICanBeCreatedInSubassemblyTemplate> originalTemplateDimensionsAndNotesWithoutLabels, List<ICanBeCreatedInSubassemblyTemplate> newTemplateDimensionsAndNotesWithoutLabels)
        {
            bool matchFound = false;
            ILabel dimensionLabel = dimLabel as ILabel;
            for(int index = 0; index < originalTemplateDimensionsAndNotesWithoutLabels.Count; index++)
            {
                IEntityLabel originalEntityLabel = originalTemplateDimensionsAndNotesWithoutLabels[index] as IEntityLabel;
                if(dimensionLabel.Anchor == originalEntityLabel.Label.Anchor
                   && dimensionLabel.DesignTag == originalEntityLabel.Label.DesignTag
                   && dimensionLabel.EntityName == originalEntityLabel.Label.EntityName
                   && dimensionLabel.Location == originalEntityLabel.Label.Location
                   && dimensionLabel.Text == originalEntityLabel.Label.Text)
                {
                    dimLabel = (newTemplateDimensionsAndNotesWithoutLabels[index] as IEntityLabel).Label as ICanBeCreatedInSubassemblyTemplate;
                    matchFound = true;
                    break;
                }
            }
            return matchFound ? dimLabel : null;
        }

        /// <summary>
        ///     Creates a shifted copy of a template entity for the elevation view, mirrored when the wall starts at its right end.
        /// </summary>
        private ICanBeCreatedInSubassemblyTemplate ShiftAndMirrorTemplateEntityForElevationView(ICanBeCreatedInSubassemblyTemplate templateEntity)
        {
            // The copy is first offset by shiftX. When the wall starts at its right end, the copy
            // is also shifted using the wall's local end x and this subassembly's span. The parent
            // wall must implement IElevationViewCommonWall.
            ICanBeCreatedInSubassemblyTemplate shiftedEntity = templateEntity.CreateCopyInstanceForElevationView(shiftX);
            if (((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
            {
                shiftedEntity.Shift(((IWall)parentWall).LocalEndX, startX, endX);
            }
            return shiftedEntity;
        }

        /// <summary>
        /// The method reports a change whenever the transform mirrors, even if the base transform
        /// reported none, because the mirror flag itself changed.
        /// </summary>
        public override bool GeometricTransform(ITransform transform)
        {
            bool transformed = base.GeometricTransform(transform);
            if (((IMatrix)transform).IsMirrored())
            {
                MirrorComponent = !MirrorComponent;
                transformed = true;
            }
            return transformed;
        }

        /// <summary>
        ///     Trims vertical members of this subassembly to the closest members interfering with them.
        /// </summary>
        public void CleanUpInterference()
        {
            // Collects, for each vertical member, the other members that interfere with it,
            // excluding the member itself, blocking members and duplicates. The trimming loop sits
            // inside the vertical-member loop and walks every key collected so far, so a member
            // found early is trimmed again on each later pass of the outer loop.
            Dictionary<WoodWallMember, List<WoodWallMember>> interferences = new Dictionary<WoodWallMember, List<WoodWallMember>>();
            foreach (WoodWallMember member in EntityEnumerableUtilities.Filter(Entities, false, typeof(WoodWallMember)))
            {
                if (member.IsVertical)
                {
                    List<WoodWallMember> interfering = new List<WoodWallMember>();
                    foreach (WoodWallMember otherMember in EntityEnumerableUtilities.Filter(Entities, false, typeof(WoodWallMember)))
                    {
                        if (member != otherMember
                            && InterferenceDetector.Interferes(member, otherMember)
                            && otherMember.Properties.MaterialMemberType != MemberType.Blocking
                            && !interfering.Contains(otherMember))
                        {
                            interfering.Add(otherMember);
                        }
                    }
                    if (interfering.Count > 0)
                    {
                        interferences.Add(member, interfering);
                    }
                    foreach (WoodWallMember memberWithInterference in interferences.Keys)
                    {
                        List<WoodWallMember> interferingMembers = interferences[memberWithInterference];
                        TrimToClosestInterference(memberWithInterference, interferingMembers);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the member's centre-line midpoint height to sort the interfering members. Those
        /// whose bottom is above it set closestAbove to the lowest such bottom. Those whose top is
        /// below it set closestBelow to the highest such top. Members spanning the midpoint are
        /// ignored. Example: with a midpoint of 50, bottoms at 80 and 70 give 70, and a top at 20
        /// gives 20.
        /// </summary>
        private void TrimToClosestInterference(WoodWallMember memberWithInterference, List<WoodWallMember> interfering)
        {
            FPoint midPoint = memberWithInterference.CenterSegment.MidPoint;
            float closestAbove = float.MaxValue;
            float closestBelow = float.MinValue;
            foreach (WoodWallMember member in interfering)
            {
                if (member.BottomHeight > midPoint.Y)
                {
                    closestAbove = Math.Min(member.BottomHeight, closestAbove);
                }
                else if (member.TopHeight < midPoint.Y)
                {
                    closestBelow = Math.Max(member.TopHeight, closestBelow);
                }
            }
            // The float.MinValue and float.MaxValue starting values mean nothing was found on that
            // side. A trim happens only for a side where a value was found, and the below side is
            // trimmed first.
            if (closestBelow > float.MinValue + Units.ToleranceDistance)
            {
                memberWithInterference.TrimToLine(new LineEq(0f, -1f, closestBelow), true);
            }
            if (closestAbove < float.MaxValue - Units.ToleranceDistance)
            {
                memberWithInterference.TrimToLine(new LineEq(0f, -1f, closestAbove), false);
            }
        }

        /// <summary>
        /// Returns true when any entry already in DimensionsAndNotes_ reports it was created from
        /// the given template entity. An empty list gives false.
        /// </summary>
        bool ContainDimensionOrNote(ICanBeCreatedInSubassemblyTemplate d)
        {
            foreach (ICanBeCreatedInSubassemblyTemplate item in DimensionsAndNotes_)
            {
                if (item.WasCreatedFrom(d))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks in the opposite direction from ContainDimensionOrNote: here the given entry is
        /// asked whether it was created from any item of the template collection.
        /// </summary>
        bool TemplateContainDimensionOrNote(ICanBeCreatedInSubassemblyTemplate d, ArrayList templateColl)
        {
            foreach (ICanBeCreatedInSubassemblyTemplate item in templateColl)
            {
                if (d.WasCreatedFrom(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes entries that no longer come from any entity in the given template collection.
        /// The loop runs backwards so each RemoveAt leaves the unvisited indices unchanged.
        /// </summary>
        void CompareDimensionAndNoteLists(ArrayList templateDimensionsAndNotes)
        {
            for (int i = DimensionsAndNotes_.Count - 1; i >= 0; i--)
            {
                ICanBeCreatedInSubassemblyTemplate d = DimensionsAndNotes_[i] as ICanBeCreatedInSubassemblyTemplate;
                if (!(TemplateContainDimensionOrNote(d, templateDimensionsAndNotes)))
                {
                    DimensionsAndNotes_.RemoveAt(i);
                }
            }
        }

        public override WoodWallComponent ComponentTypeName
        {
            get { return WoodWallComponent.Subassembly; }
        }

        private bool IsPrimary(SubassemblyTemplateMemberProperties stmProps)
        {
            return stmProps.StartsOnPrimary;
        }

        private void SetPrimary(SubassemblyTemplateMemberProperties stmProps, bool onPrimarySide)
        {
            stmProps.StartsOnPrimary = onPrimarySide;
        }

        #region Properties

        /// <summary>
        /// The getter builds a new display wrapper on each read, with the wall's elevation
        /// transformer when a parent wall exists. The setter keeps only the base properties. If
        /// they are not SubassemblyProperties, the field becomes null and the Properties getter
        /// later supplies defaults.
        /// </summary>
        public override LormeNix.DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties
        {
            get
            {
                ElevViewTransformer transformer = parentWall != null ? ((CommonWall)parentWall).GetWallElevViewTransformer() : null;
                return new DisplaySubassemblyProperties(Properties, transformer );
            }
            set
            {
                Properties = value.GetBaseProperties() as SubassemblyProperties;
            }
        }

        public override int SortValue
        {
            get { return 600; }
        }

        public override bool CanBeBroken
        {
            get { return false; }
        }

        public override bool CanBeAutoBroken
        {
            get { return false; }
        }

        /// <summary>
        /// Reports at most one region, the bounding region of all material regions, and an empty
        /// collection when there are none.
        /// </summary>
        public override Region2DCollection UserModifiedRegions
        {
            get
            {
                Region2DCollection retColl = new Region2DCollection();
                Region2DCollection regions = MaterialRegions;
                if (regions.Count > 0)
                {
                    retColl.Add(regions.BoundingRegion);
                }
                return retColl;
            }
        }

        //Override the base class
        public override void Mirror()
        {
            // The subassembly is marked user modified before mirroring, so Extents afterwards
            // comes from the mirrored geometry instead of being recomputed from the template.
            UserModified = true;
            base.Mirror();
        }

        #endregion Properties

        #region IModelInPlanView Members

        /// <summary>
        /// The getter answers from the first template member found, then from the first header
        /// assembly, and returns true when the template has neither. The setter writes the value to
        /// every member and header assembly, so afterwards they all agree with the getter.
        /// </summary>
        public override bool BuildOnPrimary
        {
            get
            {
                foreach (SubassemblyTemplateMember t in EntityEnumerableUtilities.Filter(template.Entities, true, typeof(SubassemblyTemplateMember)))
                {
                    return IsPrimary(t.Properties);
                }
                foreach (IEntity e in EntityEnumerableUtilities.Filter(template.Entities, true, typeof(SubassemblyTemplateHeaderAssembly)))
                {
                    return ((SubassemblyTemplateHeaderAssembly)e).Properties.StartsOnPrimary;
                }
                return true;
            }

            set
            {
                foreach (SubassemblyTemplateMember t in  EntityEnumerableUtilities.Filter(template.Entities, true, typeof(SubassemblyTemplateMember)))
                {
                    SetPrimary(t.Properties, value);
                }
                foreach (IEntity e in EntityEnumerableUtilities.Filter(template.Entities, true, typeof(SubassemblyTemplateHeaderAssembly)))
                {
                    ((SubassemblyTemplateHeaderAssembly)e).Properties.StartsOnPrimary = value;
                }
            }
        }

        #endregion IModelInPlanView Members

        #region IComponentEntity Members

        /// <summary>
        /// Replaces the material of a particular MemberType on this component.
        /// </summary>
        /// <param name="memberType">The member type.</param>
        /// <param name="replacementMaterial">The replacement material.</param>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
           // not implemented
        }

        /// <summary>
        /// Determine if this component is a start component in the UserModifiedComps collection.
        /// </summary>
        public bool StartComponent
        {
            // Currently checking if the subassembly is within a tolerance distance from the wall start.
            get
            {
                // Only the start extent is compared. For example, with a wall start at 0 and a
                // tolerance of 2, a subassembly starting at 1.5 counts as a start component.
                float x1;
                float x2;
                Extents(out x1 ,out x2);
                // We will incorporate the problem tolerance into the TolStartOrEndComponent constant if necessary.
                return x1 <= parentWall.WallRegions.StartMostX + DefaultConstants.Walls.TolStartOrEndComponent;
            }
        }

        /// <summary>
        /// Determine if this component is an end component in the UserModifiedComps collection.
        /// </summary>
        public bool EndComponent
        {
            // Currently checking if the subassembly is within a tolerance distance from the wall end.
            get
            {
                float x1;
                float x2;
                // The out arguments are swapped so that x1 receives the end extent. For example,
                // with an end at 120, a wall end at 121 and a tolerance of 2, the check 120 >= 119
                // passes.
                Extents(out x2, out x1);
                // We will incorporate the problem tolerance into the TolStartOrEndComponent constant if necessary.
                return x1 >= parentWall.WallRegions.EndMostX - DefaultConstants.Walls.TolStartOrEndComponent;
            }
        }

        #endregion IComponentEntity Members

        #region IModifyInPlanView Members
        /// <summary>
        /// Shift this component and its entities by the distance given.
        /// </summary>
        /// <param name="distance">The amount to move along the x-axis.</param>
        public override void Shift(float distance)
        {
            // Passes extreme limits so the fit check in the three-argument overload does not stop
            // an ordinary shift.
            Shift(distance, float.MinValue, float.MaxValue);
        }

        /// <summary>
        /// Shift this component and its entities by the distance given.
        /// Do not move it off the end of the parent wall more than the daylight distance.
        /// </summary>
        /// <param name="distance">The amount to move along the x-axis.</param>
        /// <param name="wallStart">How far into the wall start it can be extended/shrunken before its moved.</param>
        /// <param name="wallEnd">How far into the wall end it can be extended/shrunken before its moved.</param>
        public override bool Shift(float distance , float wallStart , float wallEnd)
        {
            // A move that puts the subassembly past the wall limits, or within a sixteenth of an
            // inch of them, snaps it to an end instead of shifting it. Example: extents 10 to 40
            // with limits 0 to 100 and a distance of 5 gives 15 to 45, which is a plain shift. A
            // distance of -45 gives an end at -5, so it snaps to the start. Both branches return
            // true.
            bool retVal = false;
            float subStart, subEnd;
            Extents(out subStart, out subEnd);
            float newStart = subStart + distance;
            float newEnd = subEnd + distance;
            // Need to make sure this fits in the wall.
            if (newEnd < wallStart || Math.Abs(newEnd - wallStart) < Units.TolSixteenthInchToInternal - Units.ToleranceDistance
                ||  newStart > wallEnd || Math.Abs(newStart - wallEnd) < Units.TolSixteenthInchToInternal - Units.ToleranceDistance)
            {
                // The start end is chosen only when the new start is before the wall start; every
                // other off-wall case snaps to the end.
                WallInputEnd associatedEnd = newStart < wallStart ? WallInputEnd.Start : WallInputEnd.End;
                UpdateLocationToEndOfWall(associatedEnd, wallStart, wallEnd);
                retVal = true;
            }
            else
            {
                // Moving the reference location makes the next CalculatePositions produce the
                // shifted span. The existing members are moved directly so they match without
                // refabrication.
                Properties.ReferenceLocation += distance;
                // if there are any members existing in the subassembly then update only the subs members,
                // labels are handled on the parent through position properties
                ShiftMembersHorizontally(distance);
                retVal = true;
            }
            return retVal;
        }

        #endregion IModifyInPlanView Members

        #region IComponentEntity Members

        /// <summary>
        /// Unlike Copy, this drops a bottom-plate label that is not locked (the setter removes it
        /// from the copy's entities), so the copy creates a new one later. Label must not be null
        /// here because it is copied unconditionally, replacing the copy made by the copy
        /// constructor.
        /// </summary>
        public override IEntity CreateCopy()
        {
            Subassembly copy = new Subassembly(this);

            if(bottomPlateViewLabel != null && !bottomPlateViewLabel.LockedFlag)
            {
                copy.BottomPlateViewLabel = null;
            }

            copy.label = Label.CreateCopy(copy);

            return copy;
        }

        #endregion IComponentEntity Members


        #region IEntity Members

        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        public override string EntityName
        {
            get
            {
                // Falls back to the type name while no label is assigned.
                return Label == null ? EntityTypeName : Label.EntityName;
            }
        }

        /// <summary>
        /// Gets the name of the entity type.
        /// </summary>
        public override string EntityTypeName
        {
            get { return "Subassembly"; }
        }

        #endregion IEntity Members

        #region IUseRuntimeResources Members

        public override RuntimeResourceBuffer RegisterResources()
        {
            return new RuntimeResourceBuffer();
        }

        #endregion IUseRuntimeResources Members

        #region IDrawInPlanView Members

        /// <summary>
        /// Draws nothing without a parent wall. In plan view it draws the outline, the headers and
        /// the labels. In the bottom-plate view it draws nothing. Every other view uses the base
        /// drawing.
        /// </summary>
        protected override void GetComponentDrawingPrimitives(ref GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args)
        {
            if (this.parentWall == null)
            {
                return;
            }


            switch (viewType)
            {
                case ViewType.PlanView:
                    {
                        // Positions are recomputed before drawing so the outline follows the
                        // current properties, not values cached before an edit.
                        CalculatePositions(this.Properties, this.template, out this.startX, out this.endX,
                                           out this.shiftX, out this.lowestY);
                        // A zero-width span gives no outline and no labels, so the rest of the
                        // plan branch is skipped.
                        if (Math.Abs(this.endX - this.startX) <= float.Epsilon)
                        {
                            break;
                        }
                        Mask m = Types.MaskDetail(FamilyType.Subassembly, WoodWallComponentLineID.Subassembly);
                        gp.DrawOrderHint = Primitive.DrawingOrderHint.WallPlanSubassemblyOutline;
                        Polygon4 planPolygon = CalcPlanPolygon();
                        
                        PointF[] polyPoly = new PointF[4];
                        for (int planPolyIndex = 0; planPolyIndex < 4; planPolyIndex++)
                        {
                            // Copies the four corners in their polygon order, start-left through
                            // end-left, into a closed polyline.
                            polyPoly[planPolyIndex] = planPolygon[planPolyIndex];
                        }
                        PolyLine pl = new PolyLine(m,
                                                   polyPoly, true);
                        pl.FillMask = pl.ColorMask = m;
                        gp.Primitives.Add(pl);

                        foreach (WoodWallHeader wh in EntityEnumerableUtilities.Filter(Entities, false, typeof(WoodWallHeader)))
                        {
                            this.AddMemberPrimitive(wh, ref gp, viewType, args, m);
                        }

                        // The group mask is the union of its primitives' masks, so the group is
                        // visible or hittable wherever any child is.
                        foreach (Primitive p in gp.Primitives)
                        {
                            gp.Mask |= p.Mask;
                        }
                        // 50.102.9444.1 add labels when drawn
                        this.AddLabelPrimitives(gp, viewType, args);
                        break;
                    }
                case ViewType.BottomPlateView: 
                    {
                        break;
                    }
                default:
                    {
                        base.GetComponentDrawingPrimitives(ref gp, viewType, args);
                        break;
                    }
            }
        }

        /// <summary>
        /// Members use the subassembly mask chosen by the wall's load-bearing and field-framed
        /// flags.
        /// </summary>
        protected override Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
        {
            return DrawingMaskCache.Subassembly(loadBearing, fieldFramed);
        }
        #endregion IDrawInPlanView Members

        #region IDeleteInPlanView Members

        /// <summary>
        /// Delete from the parent container.
        /// </summary>
        /// <returns></returns>
        public bool Delete()
        {
            // Labels are taken out before Clear empties the children. The plan label is removed
            // from its own parent only while it is still in the job, and then the subassembly
            // removes itself from its container.
            if( label != null && label.ContainedInJob)
            {
                label.Parent.EntityRemoved(label);
            }

            // Loop through all the entities that contain a label and
            // delete each one.
            foreach (IEntityLabel item in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IEntityLabel ), true))
            {
                EntityRemoved(item.Label);
            }
            Clear();
            return RemoveFromParentContainer();
        }

        #endregion IDeleteInPlanView Members

        #region IHitTestInPlanView Members

        /// <summary>
        /// Starts from the test against the last drawn primitives and refines the result only when
        /// it beats the best distance seen so far. A plan-view pick inside the outline is made
        /// closer by a sixty-fourth of an inch. The closest end is whichever of corner 0 (start) or
        /// corner 3 (end) is nearer to the pick point.
        /// </summary>
        public override float HitTest(ref HitTestDetail detail)
        {
            float bestSeenDistance = detail.ClosestDistance;
            float fHitTest = this.HitTestLastDrawnPrimitiveBuffer(ref detail);

            if (fHitTest < bestSeenDistance)
            {
                if (detail.ViewType == ViewType.PlanView)
                {
                    Polygon4 p4 = this.CalcPlanPolygon();
                    if (p4 != null)
                    {
                        if (detail.ViewType == ViewType.PlanView
                            && 0 != (detail.RequestedTypeMask & Types.MaskDetail(FamilyType.Subassembly,
                                                                                 WoodWallComponentLineID.Subassembly))
                            && p4.IsPointInside(detail.RequestedSelectionPoint))
                        {
                            // Favor the subassebmly over the underlying members.
                            detail.ClosestDistance -= Units.TolSixtyFourthInchToInternal;
                            fHitTest -= Units.TolSixtyFourthInchToInternal;
                        }

                        // find the closest end of the bounding polygon
                        if (p4[0].DistanceSq(detail.RequestedSelectionPoint)
                            < p4[3].DistanceSq(detail.RequestedSelectionPoint))
                        {
                            detail.ClosestEnd = Daldaren.ServiceInterfaces.HitTestDetail.End.Start;
                        }
                        else
                        {
                            detail.ClosestEnd = Daldaren.ServiceInterfaces.HitTestDetail.End.End;
                        }

                        detail.SetUpClosestSegment(this, detail.ClosestTypeMask,
                                                   new PolygonN(p4));
                    }
                }
            }

            return fHitTest;
        }

        #endregion IHitTestInPlanView Members

        #region ILineTestInPlanView Members

        public override Daldaren.Geometry.LineSeg3D LineSegment(Daldaren.ServiceInterfaces.EntitySegment entitySegment)
        {
            // A segment is returned only while the subassembly is in the job; otherwise the result
            // is null.
            if (this.ContainedInJob)
            {
                PolygonN p = new PolygonN(this.CalcPlanPolygon());

                return entitySegment.LineSegment(p);
            }

            return null;
        }

        /// <summary>
        /// Line picking is supported only in plan view and uses the last drawn primitives.
        /// </summary>
        public override bool HitTestLine(ref HitTestDetail detail, Daldaren.Geometry.LineSeg lineSegment)
        {
            bool retVal = false;

            if (detail.ViewType == ViewType.PlanView)
            {
                if (LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        #endregion ILineTestInPlanView Members

        #region IRectangleTestInPlanView Members

        /// <summary>
        /// Rectangle picking is supported only in plan view and uses the last drawn primitives.
        /// </summary>
        public override bool HitTestRectangle(ref HitTestDetail detail, Daldaren.Geometry.FRect rectangle,
                                              bool onlyInside)
        {
            bool retVal = false;

            if (detail.ViewType == ViewType.PlanView)
            {
                if (RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        #endregion IRectangleTestInPlanView Members

        #region IWallEntityLabel Members

        public ILabel Label
        {
            get { return label; }
            set { label = value; }
        }
        public override string EntityLabelType
        {
            get { return Strings.Text(Strings.ID.LabelSetups_Subassembly); }
        }
        public override Type LabelSettingsType
        {
            get
            {
                return typeof(DisplaySubassemblyLabelSettings);
            }
        }
        /// <summary>
        /// Plan labels are held to the chosen long side of the outline. Main elevation labels get a
        /// horizontal line at the anchor height, from the smallest member start X to the largest
        /// member end X among direct member children. Every other label gets null.
        /// </summary>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label , ViewType vt )
        {
            
            if (label.ViewTypeCreatedIn == ViewType.PlanView )
            {
                return SecondarySideLineSegment;
            }

            if (label.ViewTypeCreatedIn == ViewType.ElevationView && label.SubViewCreatedIn == SubViewType.None)
            {
                //The labels for subasemblies are all added to the top level which means it will get this dummy highest top and bottom
                //Code should only run on main elevation as we only want a x-value from this line.
                float highX = float.MaxValue;
                float lowX = float.MinValue;
                foreach (IEntity entity in Entities)
                {
                    if (entity.Parent is Subassembly && entity is WoodWallMember)
                    {
                        WoodWallMember member = entity as WoodWallMember;
                        // Despite their names, highX collects the smallest start X and lowX the
                        // largest end X. If there are no member children, both stay at their float
                        // extremes.
                        highX = member.Start.X < highX ? member.Start.X : highX;
                        lowX = member.End.X > lowX ? member.End.X : lowX;
                    }
                }
                LineSeg elevationLine = new LineSeg(highX, label.Anchor.Y, lowX, label.Anchor.Y, 0);
                // 50.108.9626.38 make sure part 2 is not reverseed
                if (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd )
                {
                    // When the wall starts at its right end, the line is mirrored into the
                    // elevation's coordinates so it covers the members as drawn.
                    elevationLine = ((IElevationViewCommonWall)ParentWall).MirrorElevation(elevationLine);
                }
                return elevationLine;
            }

            return null;
        }

        public bool IsMyLabel(ILabel labelArg)
        {
            // This checks the existing labels without creating the bottom-plate label.
            return GetLabelsForView(ViewType.Main, false).Contains(labelArg);
        }

        /// <summary>
        /// The plan label is placed at the midpoint of the outline's chosen long side, positioned
        /// parallel to the wall on the primary side when the wall is a CommonWall. The bottom-plate
        /// label is placed at an x midway across the direct member children; for example, members
        /// spanning 10 to 14 and 40 to 44 give 27. Other labels give null.
        /// </summary>
        public LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            if(labelArg == Label)
            {
                CommonWall commonWall = parentWall as CommonWall;
                PointF origin = GetLabelOrigin();

                if(label != null && commonWall != null && origin != null)
                {
                    return commonWall.SetLabelParallelPositionProperties(CommonWallProperties.WallSide.Primary, origin, label);
                }

                return new LocationLabel(new FPoint(origin.X, origin.Y));
            }
            else if(bottomPlateViewLabel == labelArg)
            {
                // -99999 marks that no member has been seen yet. If there are none, the origin x
                // stays at -99999.
                float startMostX = -99999f;
                float endMostX = -99999f;
                PointF origin = new PointF();
                foreach (IEntity entity in Entities)
                {
                    if (entity.Parent is Subassembly && entity is WoodWallMember)
                    {
                        WoodWallMember member = entity as WoodWallMember;
                        if (startMostX == -99999f || member.Start.X < startMostX)
                        {
                            startMostX = member.Start.X;
                        }
                        if (endMostX == -99999f || member.End.X > endMostX)
                        {
                            endMostX = member.End.X;
                        }
                    }
                }
                origin.X = (startMostX + endMostX) / 2f;
                return ParentWall.SetElevationLabelPosition(labelArg, origin);
            }

            return null;
        }

        #endregion IWallEntityLabel Members

        /// <summary>
        ///     Serialization constructor for ensuring intrinsic properties are serialized.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private Subassembly(SerializationInfo info, StreamingContext context)
        {
            // Fills the fields from the serialization data. The unserialized position fields are
            // left for OnDeserialization to rebuild.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// After loading, the label masks are restored and the position fields are recomputed,
        /// because startX, endX, shiftX and lowestY are not serialized.
        /// </summary>
        public override void OnDeserialization(Object sender)
        {
            base.OnDeserialization(sender);
            // 50.127.9979.61 - set the label masks.
            this.SetLabelMasks();
            CalculatePositions(Properties, template, out startX, out endX, out shiftX, out lowestY);
        }

        #region IDistributableOnWoodWallBreak Members

        /// <summary>
        /// Moves the subassembly only when both of its extents lie beyond the source wall's length;
        /// one that straddles the break or lies before it stays. Example: with a source length of
        /// 120, a span of 130 to 160 becomes a clone offset by -120, at 10 to 40, on the
        /// destination wall. The original is queued for deletion, and the method returns true in
        /// both cases.
        /// </summary>
        public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            // Move the subassembly to the destination wall when it lies entirely past the break.
            float subStart;
            float subEnd;
            Extents(out subStart, out subEnd);
            float sourceLength = source.RefSegment.Length();
            if (subStart > sourceLength && subEnd > sourceLength)
            {
                Subassembly clonedSub = CreateCloneForDifferentParent(
                    destination, -sourceLength, false);
                destination.AddEntity(clonedSub);
                breakData.EntitiesToDelete.Add(this);
            }

            return true;
        }

        #endregion
    
        #region IDistributableOnWoodWallMerge Members

        /// <summary>
        /// The whole subassembly moves, labels included, through a clone with the merge offset and
        /// reversal applied. The original is then deleted rather than queued.
        /// </summary>
        public override bool DistributeOnWoodWallMerge(IWoodWall destination ,IWoodWall source, WallMergeData mergeData, bool reversed)
        {
            //As we are dealing with a sub we should jsut move all of it to the new wall as lables will go with it.
            Subassembly clonedSub = CreateCloneForDifferentParent(destination, mergeData.offsetAdjustment, reversed);
            destination.AddEntity(clonedSub);
            Delete();
            return true;
        }

        #endregion
    
        #region IGeometricModify Members

        /// <summary>
        /// Returns true without changing anything.
        /// </summary>
        public override bool Cut()
        {
            return true;
        }

        /// <summary>
        /// Unlike CreateCopy, this keeps the copied bottom-plate label whether it is locked or not.
        /// </summary>
        public override IModify Copy()
        {
            return new Subassembly(this);
        }

        public override bool NeedsValidation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A change in where the wall starts is handled as an ordinary shift, which can snap the
        /// subassembly to a wall end.
        /// </summary>
        public override void UpdateForWallStartChange(float extendLength)
        {
            Shift(extendLength);
        }

        #endregion

        #region IMorphComponentsToCrippleComponents Members

        /// <summary>
        /// Returns the highest top among headers crossing the range, or float.MinValue when none
        /// crosses it.
        /// </summary>
        float IMorphComponentsToCrippleComponents.GetHeaderTop(float xStart, float xEnd)
        {
            float intersectingPoint;
            FindIntersectingHeader(xStart, xEnd, true, out intersectingPoint);
            return intersectingPoint;
        }

        /// <summary>
        /// Returns the lowest bottom among headers crossing the range, or float.MaxValue when none
        /// crosses it.
        /// </summary>
        float IMorphComponentsToCrippleComponents.GetHeaderBottom(float xStart, float xEnd)
        {
            float intersectingPoint;
            FindIntersectingHeader(xStart, xEnd, false, out intersectingPoint);
            return intersectingPoint;
        }

        /// <summary>
        /// A header counts as crossing when either end of the range lies inside the header by more
        /// than the tolerance, or the range covers the header. Example: for a header from 20 to 50,
        /// a range from 30 to 60 or from 10 to 60 matches, but a range from 10 to 20 that only
        /// touches it does not. The header is returned together with its top or bottom within the
        /// range.
        /// </summary>
        private WoodWallHeader FindIntersectingHeader(float xStart, float xEnd, bool highestHeader, out float intersectingPoint)
        {
            float subassemblyHeaderStart;
            float subassemblyHeaderEnd;
            WoodWallHeader intersectingHeader = null;
            intersectingPoint = highestHeader ? float.MinValue : float.MaxValue;
            foreach (WoodWallHeader header in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(WoodWallHeader), false))
            {
                header.Extents(out subassemblyHeaderStart, out subassemblyHeaderEnd);
                if ((xStart >= subassemblyHeaderStart + Units.ToleranceDistance && xStart <= subassemblyHeaderEnd - Units.ToleranceDistance) ||
                   (xEnd >= subassemblyHeaderStart + Units.ToleranceDistance && xEnd <= subassemblyHeaderEnd - Units.ToleranceDistance) ||
                   (xStart <= subassemblyHeaderStart + Units.ToleranceDistance && xEnd >= subassemblyHeaderEnd - Units.ToleranceDistance))
                {
                    if (highestHeader && intersectingPoint < header.Regions.GetEverythingBetween(xStart, xEnd).TopMostY)
                    {
                        intersectingPoint = header.Regions.GetEverythingBetween(xStart, xEnd).TopMostY;
                        intersectingHeader = header;
                    }
                    else if (!highestHeader && intersectingPoint > header.Regions.GetEverythingBetween(xStart, xEnd).BottomMostY)
                    {
                        intersectingPoint = header.Regions.GetEverythingBetween(xStart, xEnd).BottomMostY;
                        intersectingHeader = header;
                    }
                }
            }
            return intersectingHeader;
        }

        /// <summary>
        /// Uses the same crossing test as FindIntersectingHeader but stops at the first header that
        /// crosses the range.
        /// </summary>
        bool IMorphComponentsToCrippleComponents.WillIntersectHeader(float xStart, float xEnd)
        {
            float subassemblyHeaderStart;
            float subassemblyHeaderEnd;
            foreach (WoodWallHeader header in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(WoodWallHeader), false))
            {
                header.Extents(out subassemblyHeaderStart, out subassemblyHeaderEnd);
                if ((xStart >= subassemblyHeaderStart + Units.ToleranceDistance && xStart <= subassemblyHeaderEnd - Units.ToleranceDistance) ||
                   (xEnd >= subassemblyHeaderStart + Units.ToleranceDistance && xEnd <= subassemblyHeaderEnd - Units.ToleranceDistance) ||
                   (xStart <= subassemblyHeaderStart + Units.ToleranceDistance && xEnd >= subassemblyHeaderEnd - Units.ToleranceDistance))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the header and direction state first, because the TopCrippleRegions and
        /// BottomCrippleRegions reads below depend on it. The result is a copy of the incoming
        /// regions plus the top regions and minus the bottom regions within the interfering x
        /// range. Because the bottom regions include the header after this call, the header is
        /// removed from the result.
        /// </summary>
        Region2DCollection IMorphComponentsToCrippleComponents.SetUpForTopCrippleComponent(Region2DCollection currentInterferingCompRegions, float interferingCompLeftX, float interferingCompRightX)
        {
            float inter;
            headerToTrimTo = FindIntersectingHeader(interferingCompLeftX, interferingCompRightX, true, out inter);
            buildingUp = true;
            Region2DCollection childRegions = new Region2DCollection(currentInterferingCompRegions);
            childRegions.Add(((IMorphComponentsToCrippleComponents) this).TopCrippleRegions.GetEverythingBetween(interferingCompLeftX, interferingCompRightX));
            childRegions.Remove(((IMorphComponentsToCrippleComponents)this).BottomCrippleRegions.GetEverythingBetween(interferingCompLeftX, interferingCompRightX));
            return childRegions;
        }

        /// <summary>
        /// Mirrors the top setup. It selects the header with the lowest bottom, adds the bottom
        /// regions and removes the top regions. After this call the top regions include the header,
        /// so the header is again removed from the result.
        /// </summary>
        Region2DCollection IMorphComponentsToCrippleComponents.SetUpForBottomCrippleComponent(Region2DCollection currentInterferingCompRegions, float interferingCompLeftX, float interferingCompRightX)
        {
            float inter;
            headerToTrimTo = FindIntersectingHeader(interferingCompLeftX, interferingCompRightX, false, out inter);
            buildingUp = false;
            Region2DCollection childRegions = new Region2DCollection(currentInterferingCompRegions);
            childRegions.Add(((IMorphComponentsToCrippleComponents)this).BottomCrippleRegions.GetEverythingBetween(interferingCompLeftX, interferingCompRightX));
            childRegions.Remove(((IMorphComponentsToCrippleComponents)this).TopCrippleRegions.GetEverythingBetween(interferingCompLeftX, interferingCompRightX));
            return childRegions;
        }

        /// <summary>
        /// After a top setup this excludes the header's regions; after a bottom setup it includes
        /// them.
        /// </summary>
        Region2DCollection IMorphComponentsToCrippleComponents.TopCrippleRegions
        {
            get
            {
                if (headerToTrimTo != null)
                {
                    return GetRegionsAboveOrBelowAHeader(headerToTrimTo, true, !buildingUp);
                }
                else
                {
                    return new Region2DCollection();
                }
            }
        }

        /// <summary>
        /// This subassembly reports no overall, filler or unavailable cripple regions; each of
        /// these members returns a new empty collection on every read.
        /// </summary>
        Region2DCollection IMorphComponentsToCrippleComponents.AllTopCrippleRegions
        {
            get
            {
                return new Region2DCollection();
            }
        }

        /// <summary>
        /// After a top setup this includes the header's regions; after a bottom setup it excludes
        /// them.
        /// </summary>
        Region2DCollection IMorphComponentsToCrippleComponents.BottomCrippleRegions
        {
            get
            {
                if (headerToTrimTo != null)
                {
                    return GetRegionsAboveOrBelowAHeader(headerToTrimTo, false, buildingUp);
                }
                else
                {
                    return new Region2DCollection();
                }
            }
        }

        /// <summary>
        /// Clips this subassembly's regions to the header's x span and splits them along the line
        /// through the header's tallest y at its start and end x. trimBelow selects SplitAboveLine,
        /// otherwise SplitBelowLine is used. The regions added or removed come from the
        /// headerToTrimTo field, which is also what every caller in this class passes as
        /// headerToGoFrom.
        /// </summary>
        private Region2DCollection GetRegionsAboveOrBelowAHeader(WoodWallHeader headerToGoFrom, bool trimBelow, bool shouldContainHeader)
        {
            float headerStart = headerToGoFrom.Regions.StartMostX;
            float headerEnd = headerToGoFrom.Regions.EndMostX;
            
            Region2DCollection retColl = new Region2DCollection(Regions.GetEverythingBetween(headerStart, headerEnd));
            LineEq firstPoint = new LineEq(new FPoint(headerStart, headerToGoFrom.Regions.GetTallestYFromX(headerStart)),
                                           new FPoint(headerEnd, headerToGoFrom.Regions.GetTallestYFromX(headerEnd)));
            if (trimBelow)
            {
                retColl.SplitAboveLine(firstPoint);
            }
            else
            {
                retColl.SplitBelowLine(firstPoint);
            }
            if (shouldContainHeader)
            {
                retColl.Add(headerToTrimTo.Regions);
                return retColl;
            }
            else
            {
                retColl.Remove(headerToTrimTo.Regions);
                return retColl;
            }
        }

        Region2DCollection IMorphComponentsToCrippleComponents.FillerCrippleRegions
        {
            get
            {
                return new Region2DCollection();
            }
        }

        Region2DCollection IMorphComponentsToCrippleComponents.AllBottomCrippleRegions
        {
            get
            {
                return new Region2DCollection();
            }
        }

        Region2DCollection IMorphComponentsToCrippleComponents.AllFillerCrippleRegions
        {
            get
            {
                return new Region2DCollection();
            }
        }

        /// <summary>
        /// This subassembly has no king studs, so it reports zero extents and zero widths and
        /// returns false.
        /// </summary>
        bool IMorphComponentsToCrippleComponents.GetKingStudExtents(out float start, out float end)
        {
            start = 0;
            end = 0;
            return false;
        }

        float IMorphComponentsToCrippleComponents.StartKingStudWidth
        {
            get { return 0; }
        }

        float IMorphComponentsToCrippleComponents.EndKingStudWidth
        {
            get { return 0; }
        }

        /// <summary>
        /// Only a subassembly with at least one header among its direct children can be trimmed to.
        /// </summary>
        bool IMorphComponentsToCrippleComponents.ValidEntityToTrimTo
        {
            get { return EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(WoodWallHeader), false).Count > 0; }
        }

        Region2DCollection IMorphComponentsToCrippleComponents.UnavailableRegions
        {
            get
            {
                return new Region2DCollection();
            }
        }

        /// <summary>
        /// No cripple ply count is provided; the out value is 0 and the method returns false.
        /// </summary>
        public bool GetCripplePly(MemberType mbrType, Region2D memberBoundingRegion, out int cripplePly)
        {
            cripplePly = 0;
            return false;
        }

        public bool ShouldContainCriticalCripples
        {
            get 
            { 
                return false;
            }
        }
        #endregion

        #region IStructural Members

        bool Daldaren.ServiceInterfaces.IStructural.CanProvideExternalCeilingSupport
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Label must be set, because its text is read without a null check.
        /// </summary>
        public string GetLabel()
        {
            return this.Label.Text;
        }

        IAllowTrussInput ServiceInterfaces.IStructural.AutoEndTrussInputEntity
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// When the span crosses a header, this takes the highest crossing header, reads the wall's
        /// local bottom height at both of its ends, and adds the level height to the smaller one.
        /// Example: bottoms of 0 and 2 on a level at 96 give 96. With no crossing header it returns
        /// 0.
        /// </summary>
        float ServiceInterfaces.IStructural.BottomHeight
        {
            get
            {
                if (((IMorphComponentsToCrippleComponents)this).WillIntersectHeader(this.startX, this.endX))
                {
                    float inter;
                    float headerStart;
                    float headerEnd;
                    WoodWallHeader intersectingHeader = FindIntersectingHeader(this.startX, this.endX, true, out inter);
                    intersectingHeader.Extents(out headerStart, out headerEnd);
                    //need to account for levelheight here since interferenceutilities is in building terms and wallcomponent bottomheight is relative to the ceiling.
                    float leftBottomTrimmerHeight = ((IWall)parentWall).BottomHeightLocal(headerStart, true);
                    float rightBottomTrimmerHeight = ((IWall)parentWall).BottomHeightLocal(headerEnd, true);

                    return ((CommonWall)((object)parentWall)).LevelHeight + Math.Min(leftBottomTrimmerHeight, rightBottomTrimmerHeight);
                }
                return 0;
            }
        }

        /// <summary>
        /// The top is the highest crossing header's top plus the wall's level height; for example,
        /// a top of 82 on a level at 96 gives 178. With no crossing header it returns 0.
        /// </summary>
        float ServiceInterfaces.IStructural.TopHeight
        {
            get
            {
                if (((IMorphComponentsToCrippleComponents)this).WillIntersectHeader(this.startX, this.endX))
                {
                    float inter;
                    FindIntersectingHeader(this.startX, this.endX, true, out inter);
                    return inter + ((CommonWall)((object)parentWall)).LevelHeight;
                }
                return 0;
            }
        }

        /// <summary>
        /// Contact surfaces run between the x and y of header polygon corners 1 and 2, with each y
        /// raised by the level height. The result is null without a parent wall or a crossing
        /// header.
        /// </summary>
        ContactSurfaceCollection ServiceInterfaces.IStructural.ContactSurfaces
        {
            get
            {
                if (parentWall != null && ((IMorphComponentsToCrippleComponents)this).WillIntersectHeader(this.startX, this.endX))
                {
                    float inter;
                    WoodWallHeader intersectingHeader = FindIntersectingHeader(this.startX, this.endX, true, out inter);
                    CommonWall commonWall = (CommonWall)parentWall;
                    return commonWall.CalcSubassemblyContactSurfaces(intersectingHeader.HeaderPoly[1].X, intersectingHeader.HeaderPoly[2].X, intersectingHeader.HeaderPoly[1].Y + commonWall.LevelHeight, intersectingHeader.HeaderPoly[2].Y + commonWall.LevelHeight);
                }
                return null;
            }
        }

        Daldaren.Materials.IMaterial ServiceInterfaces.IStructural.GetMaterial()
        {
            return null;
        }

        ServiceInterfaces.Personality ServiceInterfaces.IStructural.GetMyPersonality
        {
            get
            {
                // Acts as an end support only when its span crosses a header.
                return ((IMorphComponentsToCrippleComponents)this).WillIntersectHeader(this.startX, this.endX) ? ServiceInterfaces.Personality.End : ServiceInterfaces.Personality.Other;
            }
        }

        ServiceInterfaces.Personality ServiceInterfaces.IStructural.GetMyPersonalityWithRefernceToEntity(ServiceInterfaces.IEntity otherEntity)
        {
            return ((ServiceInterfaces.IStructural)this).GetMyPersonality;
        }

        bool ServiceInterfaces.IStructural.IsStructural
        {
            get
            {
                //Can't be auto broken so (Membership / BeListedOn) contact will never happen.
                return true;
            }
        }

        int ServiceInterfaces.IStructural.Weight()
        {
            return 10;
        }

        bool ServiceInterfaces.IStructural.Earthed
        {
            // Not currently sure how we would determine this for foundations, so this is the same as wall.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The subassembly has no edge of its own, so the parent wall must implement IStructural.
        /// </summary>
        LineSeg3D ServiceInterfaces.IStructural.ReferenceEdge
        {
            get
            {
                return ((ServiceInterfaces.IStructural)parentWall).ReferenceEdge;
            }
        }

        public StructuralSubTypeFlag StructureSubTypeFlags
        {
            get { return StructuralSubTypeFlag.Subassembly; }
        }

        PolygonN ServiceInterfaces.IStructural.PlanPolygon
        {
            get
            {
                //clockwise start, end, end, start.
                return new PolygonN(this.CalcPlanPolygon());
            }
        }

        /// <summary>
        /// Reported as a footing whatever the subassembly holds.
        /// </summary>
        ServiceInterfaces.StructuralType ServiceInterfaces.IStructural.StructureType
        {
            get
            {
                return StructuralType.Footing;
            }
        }

        /// <summary>
        /// Connections are never split into islands here; the out list is null and the method
        /// returns false.
        /// </summary>
        public bool BreakConnIntoIslands(Point3D[] poly, ContactSurface breakingFace, IStructural otherStructural, ContactSurface otherFace, out List<IslandData> islands)
        {
            islands = null;
            return false;
        }

        #endregion
        #region IContainsMultipleLabels Members
        /// <summary>
        /// Both the plan label and the bottom-plate label use the same settings type.
        /// </summary>
        Type IContainsMultipleLabels.LabelSettingsTypeForLabel(ILabel label)
        {
            return LabelSettingsType;
        }
        /// <summary>
        /// On read, the elevation label is created as a copy of the plan label when it is missing.
        /// A label created in a sub-view is re-initialised for the main elevation on each access
        /// while a parent wall exists. On write, the old label is removed from the children, the
        /// new one is added if absent, and it gets the bottom-plate label mask.
        /// </summary>
        protected ILabel BottomPlateViewLabel
        {
            get
            {
                if(bottomPlateViewLabel == null && Label != null)
                {
                    BottomPlateViewLabel = Label.CreateCopy(this);
                }//50.147.9883.350 - Fix subassemblies being moved after open is done
                if (bottomPlateViewLabel != null && bottomPlateViewLabel.SubViewCreatedIn != SubViewType.None && parentWall != null)
                {
                    parentWall.InitElevationLabel(bottomPlateViewLabel, SubViewType.None);
                }

                return bottomPlateViewLabel;
            }

            set
            {
                if(bottomPlateViewLabel != null)
                {
                    RemoveEntity(bottomPlateViewLabel);
                }

                bottomPlateViewLabel = value;

                if(bottomPlateViewLabel != null)
                {
                    if(!EntityEnumerableUtilities.Contains(Entities, bottomPlateViewLabel))
                    {
                        AddEntity(bottomPlateViewLabel);
                    }

                    bottomPlateViewLabel.Mask = DrawingMaskCache.BottomPlateViewLabels;
                }
            }
        }
        /// <summary>
        /// This public overload always creates the bottom-plate label when a plan label exists.
        /// </summary>
        public IList<ILabel> GetLabelsForView(ViewType view)
        {
            return GetLabelsForView(view, true);
        }

        /// <summary>
        /// The local variable hides the field. With forceInitalization it goes through the property
        /// and may create the label; without it, only an existing label is returned. Each view flag
        /// adds its own label, so a view with both flags returns both.
        /// </summary>
        private IList<ILabel> GetLabelsForView(ViewType view, bool forceInitalization)
        {
            ILabel bottomPlateViewLabel = forceInitalization ? BottomPlateViewLabel : this.bottomPlateViewLabel;

            List<ILabel> retList = new List<ILabel>();
            if((view & ViewType.PlanView) == ViewType.PlanView && Label != null)
            {
                retList.Add(Label);
            }

            if((view & ViewType.ElevationView) == ViewType.ElevationView && bottomPlateViewLabel != null)
            {
                retList.Add(bottomPlateViewLabel);
            }

            return retList;
        }
        public string GetLabelTemplateForView(ViewType view, string labelTemplate)
        {
            return string.Empty;
        }

        /// <summary>
        /// Copies the new text and lock flag to every label except the one that changed and
        /// notifies each label's parent, then stores the text in the properties. The
        /// non-initialising overload is used, so a missing bottom-plate label is not created by
        /// this call.
        /// </summary>
        public void LabelPropertyChanged(ILabel oldLabel, ILabelProperties newLabelProperties)
        {
            foreach(ILabel label in GetLabelsForView(ViewType.Main, false))
            {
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

                    label.Parent.EntityChanged(label, EntityChangeType.LabelMoved);
                }
            }
            if (Properties.Label != newLabelProperties.Text)
            {
                Properties.Label = newLabelProperties.Text;
            }
        }

        /// <summary>
        /// Pinned labels keep their position; other labels are moved back to their default
        /// locations. Going through the public overload can create the bottom-plate label first.
        /// </summary>
        public void ResetLabelPositions(ViewType view)
        {
            foreach(ILabel label in GetLabelsForView(view))
            {
                if(!label.IsPinned)
                {
                    label.MoveLocation();
                    EntityChanged(label, EntityChangeType.LabelMoved);
                }
            }
        }

        public void PrepareLabelsForView(ViewType view)
        {
            // Reading the property ensures the bottom-plate label exists before the wall prepares
            // it for the elevation view.
            if((view & ViewType.ElevationView) == ViewType.ElevationView)
            {
                ParentWall.PrepareElevationLabels(BottomPlateViewLabel);
            }
        }

        /// <summary>
        /// Labels cannot show different text; LabelPropertyChanged keeps them in step.
        /// </summary>
        public bool LabelsTextCanDiffer
        {
            get
            {
                return false;
            }
        }
        public bool IsDynamicallyLabelled(Type labelSettingsType)
        {
            return false;
        }
        #endregion
    }
}
