/*
 * Models one straight member of a component template as a properties object plus three links,
 * keyed Left, Right and DefinitionLink, and turns them into a single four-cornered polygon.
 * FabricateSimulatorMember hands off to FabricateSingleMember. That method offsets the definition
 * line by the selected material's width, according to the justification, and intersects the two
 * resulting lines with the Left and Right link lines to get the corners. The polygon is appended
 * to FabricatedSimulatorPolys, and RedefineCenterPoints, ResolveLink and PossibleHighlight read it
 * back at index 0, so they depend on fabrication having run. Changing a link or the display
 * properties calls ResetMember.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Daldaren.Materials;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.Geometry.Utilities;

using IFacilityAccessor = LormeNix.Utilities.IFacilityAccessor;

namespace Daldaren.Entity
{
    [Serializable()]
    public class ComponentTemplateSingleMember
        : ComponentTemplateBaseMember,
        Daldaren.Woodwall.Utilities.ISimulatedMaterial
    {
        /// <summary>
        /// Holds the member's settings: the justification, the selected material width and the
        /// component name, which drive fabrication, naming and property matching below.
        /// </summary>
        private CustomComponentSingleMemberProperties properties;
        public override ICustomComponentMemberProperties ComponentProperties
        {
            get { return properties; }
            // Values of any other properties type are ignored and the current properties stay in
            // place, so this setter never changes the field's type.
            internal set
            {
                if (value is CustomComponentSingleMemberProperties)
                {
                    properties = value as CustomComponentSingleMemberProperties;
                }
            }
        }
        /// <summary>
        /// Every single member reports the same line ID, the one RegisterLocalMaskEnums gives its
        /// default colors.
        /// </summary>
        public override BuilderLineID ColorLineID
        {
            get { return BuilderLineID.SingleMember; }
        }

        #region Redefine pre-class component center
        public override Dictionary<Enum, FPoint> RedefineCenterPoints
        {
            get
            {
                // Built fresh on every read from the first fabricated polygon, so it needs
                // fabricated geometry to exist.
                Dictionary<Enum, FPoint> centerPointOverrides = new Dictionary<Enum, FPoint>();

                // Update the center points of the left, right, and definition lines to lay at the middle of the member position
                Polygon4 fabricatedShape = FabricatedSimulatorPolys[0];
                    
                LineSeg leftLine = fabricatedShape.GetSideSegment(Polygon4.SideType.Left);
                LineSeg rightLine = fabricatedShape.GetSideSegment(Polygon4.SideType.Right);

                // Retrieve the edge where the instance design material sits
                LineSeg instanceMaterialEdge = null;
                // The definition link's center follows the justification. Left and Right pick that
                // side of the polygon. Any other justification moves the left side by half the
                // material width; for example, a width of 3.5 moves it 1.75, which mirrors the
                // half-width offset FabricateSingleMember applies to its left line in the centered
                // case.
                if (properties.Justification == SingleMemberJustification.Left)
                {
                    instanceMaterialEdge = fabricatedShape.GetSideSegment(Polygon4.SideType.Left);
                }
                else if (properties.Justification == SingleMemberJustification.Right)
                {
                    instanceMaterialEdge = fabricatedShape.GetSideSegment(Polygon4.SideType.Right);
                }
                else
                {
                    instanceMaterialEdge = fabricatedShape.GetSideSegment(Polygon4.SideType.Left).ParallelDis(
                        properties.Material.SelectedInstanceMaterial.ActualWidth / 2f);
                }
                // The Left and Right links are centered on the midpoints of the polygon's left and
                // right sides.
                centerPointOverrides.Add(ComponentTemplateLink.Left, leftLine.MidPoint);
                centerPointOverrides.Add(ComponentTemplateLink.Right, rightLine.MidPoint);
                centerPointOverrides.Add(ComponentTemplateLink.DefinitionLink, instanceMaterialEdge.MidPoint);

                return centerPointOverrides;
            }
        }
        #endregion

        #region IDisplayInSimulatorMember Copy constructor
        /// <summary>
        /// Used by CloneMember. It builds new properties from the source's and a new link object
        /// from each of the source's three links, so the clone doesn't hold the source's stored
        /// link instances. The source must have all three keys.
        /// </summary>
        private ComponentTemplateSingleMember(ComponentTemplateSingleMember memToCopy)
            : base()
        {
            this.properties = new CustomComponentSingleMemberProperties(memToCopy.properties);

            Links.Add(ComponentTemplateLink.Left, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.Left]));
            Links.Add(ComponentTemplateLink.Right, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.Right]));
            Links.Add(ComponentTemplateLink.DefinitionLink, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.DefinitionLink]));
        }
        #endregion

        #region General constructors
        public ComponentTemplateSingleMember(CustomComponentSingleMemberProperties props,
            SimulatorLink startLink, SimulatorLink endLink, SimulatorLink definitionLink)
            : base()
        {
            // Properties and links are rebuilt from the arguments rather than stored directly. A
            // new Guid then gives this member its own ID even when props came from another member.
            this.properties = new CustomComponentSingleMemberProperties(props);
            this.properties.ID = Guid.NewGuid();

            Links.Add(ComponentTemplateLink.Left, new SimulatorLink(startLink));
            Links.Add(ComponentTemplateLink.Right, new SimulatorLink(endLink));
            Links.Add(ComponentTemplateLink.DefinitionLink, new SimulatorLink(definitionLink));
        }
        #endregion

        /// <summary>
        /// Simple private constructor for serialization
        /// </summary>
        /// <param name="info">The serialization info</param>
        /// <param name="context">The serialization context</param>
        #region Serialization CTORs
        private ComponentTemplateSingleMember(SerializationInfo info, StreamingContext context)
            : base()
        {
            // The formatter calls this constructor during deserialization, and all state is
            // restored by SerializeHelper.DataIn, the counterpart of the DataOut call in
            // GetObjectData.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Callers must hold the SerializationFormatter permission before state is written out
        /// through SerializeHelper.DataOut.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion
        #region Base class Interface

        public override string EntityName
        {
           get { return properties.ComponentName; }
        }

        public override string EntityTypeName
        {
            // The type name comes from the localized string table, not from the properties, so
            // every instance returns the same text.
            get { return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.kSingleMemory); }
        }

        /// <summary>
        /// Register needed information for the physical entity
        /// </summary>
        public override bool RegisterLocalMaskEnums()
        {
            // Registers BuilderLineID as the enum for the SingleMember family, then a default
            // style of black lines and a brown fill with alpha 85 out of 255, about one third
            // opaque. It reports true unconditionally.
            Types.RegisterEntityEnum(FamilyType.SingleMember, typeof(BuilderLineID));

            System.Drawing.Color boardColor = System.Drawing.Color.FromArgb(85, System.Drawing.Color.Brown);

            Types.RegisterDefaultColorStyle(FamilyType.SingleMember, BuilderLineID.SingleMember, System.Drawing.Color.Black, boardColor, null);
            return true;
        }

        /// <summary>
        /// Fabricate this member
        /// </summary>
        /// <param name="inWall">if this member is part of a wall</param>
        /// <returns>true if successful</returns>
        public override bool FabricateSimulatorMember(bool inWall, IFacilityAccessor facilityAccessor)
        {
            // A member that already has build information returns true at once without rebuilding.
            // Otherwise fabrication runs only when CanMemberBeResolved allows it, and false comes
            // back if that check or FabricateSingleMember fails.
            bool succeeded = HasBuildInformation;
            if (!succeeded && CanMemberBeResolved())
            {
                succeeded = FabricateSingleMember();
            }

            return succeeded;
        }

        /// <summary>
        /// Applies the given stud and header materials to this member's properties
        /// </summary>
        /// <param name="studMaterial">The stud material</param>
        /// <param name="headerMaterial">The header material</param>
        public void ApplyMaterialMethod(NonDesignMaterialSelection studMaterial, DesignMaterialSelection headerMaterial)
        {
            // The cast yields null only when no single-member properties are held, in which case
            // nothing is applied.
            CustomComponentSingleMemberProperties singleProps = ComponentProperties as CustomComponentSingleMemberProperties;
            if (singleProps != null)
            {
                singleProps.ApplyMaterialMethod(studMaterial, headerMaterial);
            }
        }

        /// <summary>
        /// Maintain a copy constructor
        /// </summary>
        /// <returns>A copy of this member</returns>
        public override IDisplayInSimulatorMember CloneMember()
        {
            return new ComponentTemplateSingleMember(this);
        }

        /// <summary>
        /// Gets and sets the custom components members display properties
        /// </summary>
        public override LormeNix.DisplayProperties.DisplayPropertiesBase DisplayProperties
        {
            get
            {
                // A new display object is built on every read. Its name-change events are wired to
                // the parent template's uniqueness checks, so a rename made through it is checked
                // against the template's other members; ParentTemplate must be set.
                DisplayCustomComponentSingleMemberProperties dispProps
                    = new DisplayCustomComponentSingleMemberProperties(properties, true, false);

                dispProps.MemberNameChanged += new NameChangedEventHandler(ParentTemplate.CheckUniqueMemberName);
                dispProps.MemberMirroredNameChanged += new MirroredNameChangedEventHandler(ParentTemplate.CheckUniqueMemberMirroredName);

                return dispProps;
            }
            set
            {
                // Stores the edited base properties as this member's properties, then calls
                // ResetMember, as RedefineLine does after a link change.
                properties = value.GetBaseProperties() as CustomComponentSingleMemberProperties;
                ResetMember();
            }
        }
        #endregion
        #region SE2 MAC Refactoring Interface

        /// <summary>
        /// Given some qualifier, return line(s) indicating where simulator links with that qualifier should be created.
        /// </summary>
        /// <param name="linkType">The link qualifier</param>
        /// <returns>The IList of line segments where the link should be created</returns>
        public override List<LineSeg> ResolveLink(Enum linkType)
        {
            List<LineSeg> lines = new List<LineSeg>();
            // Returns an empty list when the member has no build information or the qualifier
            // isn't a SingleMemberLinkLines; otherwise it returns exactly one edge of the
            // fabricated polygon.
            if (HasBuildInformation && linkType is SingleMemberLinkLines)
            {
                SingleMemberLinkLines memberLine = (SingleMemberLinkLines)linkType;
                Polygon4 memberPoly = FabricatedSimulatorPolys[0];

                switch (memberLine)
                {
                    // Top and Bottom run across from the left corner to the right corner; Left and
                    // Right join the bottom corner to the top corner on the same side.
                    case SingleMemberLinkLines.Bottom:
                        lines.Add(new LineSeg(memberPoly.BottomLeft(), memberPoly.BottomRight()));
                        break;
                    case SingleMemberLinkLines.Top:
                        lines.Add(new LineSeg(memberPoly.TopLeft(), memberPoly.TopRight()));
                        break;
                    case SingleMemberLinkLines.Left:
                        lines.Add(new LineSeg(memberPoly.BottomLeft(), memberPoly.TopLeft()));
                        break;
                    case SingleMemberLinkLines.Right:
                        lines.Add(new LineSeg(memberPoly.BottomRight(), memberPoly.TopRight()));
                        break;
                }
            }

            return lines;
        }

        /// <summary>
        /// Given a link qualifier, return the qualifier it becomes when the member is mirrored horizontally.
        /// </summary>
        /// <param name="originalLink">The original link qualifier</param>
        /// <param name="newLink">The mirrored link qualifier</param>
        /// <returns>True if the link can be mirrored</returns>
        public override bool HorizontalMirroredLink(Enum originalLink, out Enum newLink)
        {
            bool isMirrorable = false;
            newLink = null;

            // Only Left and Right swap under a horizontal mirror. Top, Bottom and any other
            // qualifier return false with newLink left null.
            if (originalLink is SingleMemberLinkLines)
            {
                switch ((SingleMemberLinkLines)originalLink)
                {
                    case SingleMemberLinkLines.Left:
                        newLink = (Enum)SingleMemberLinkLines.Right;
                        isMirrorable = true;
                        break;
                    case SingleMemberLinkLines.Right:
                        newLink = (Enum)SingleMemberLinkLines.Left;
                        isMirrorable = true;
                        break;
                }
            }

            return isMirrorable;
        }

        /// <summary>
        /// Register the ways that a simulator link can interact with this member
        /// </summary>
        public override List<HighlightInSimulator> PossibleHighlight
        {
            get
            {
                List<HighlightInSimulator> possibleLinks = new List<HighlightInSimulator>();

                Polygon4 memberPoly = FabricatedSimulatorPolys[0];

                // With build information there are four candidates, one per polygon edge. Each
                // pairs the edge with the qualifier that ResolveLink maps to that same edge, plus
                // a PolygonN built from the whole polygon. Without build information the list
                // stays empty.
                if(HasBuildInformation)
                {
                    possibleLinks.Add(new HighlightInSimulator(new LineSeg(memberPoly.BottomLeft(), memberPoly.BottomRight()),
                        new SimulatorLink(this, SingleMemberLinkLines.Bottom), new PolygonN(memberPoly)));
                    possibleLinks.Add(new HighlightInSimulator(new LineSeg(memberPoly.TopLeft(), memberPoly.TopRight()),
                        new SimulatorLink(this, SingleMemberLinkLines.Top), new PolygonN(memberPoly)));
                    possibleLinks.Add(new HighlightInSimulator(new LineSeg(memberPoly.BottomLeft(), memberPoly.TopLeft()),
                        new SimulatorLink(this, SingleMemberLinkLines.Left), new PolygonN(memberPoly)));
                    possibleLinks.Add(new HighlightInSimulator(new LineSeg(memberPoly.BottomRight(), memberPoly.TopRight()),
                        new SimulatorLink(this, SingleMemberLinkLines.Right), new PolygonN(memberPoly)));
                }

                return possibleLinks;
            }
        }

        /// <summary>
        /// Sets how the offset is calculated.
        /// </summary>
        /// <param name="linkType">Link of interest.</param>
        /// <returns>True if successful.</returns>
        public override bool SwitchOffsetDirection(Enum linkType)
        {
            // Switching the offset direction isn't supported for this member, so this always
            // reports failure.
            return false;
        }

        /// <summary>
        /// Applies custom component member properties to this member
        /// </summary>
        /// <param name="props">The properties to apply</param>
        /// <returns>True if successful.</returns>
        internal override bool ApplyProperties(ICustomComponentMemberProperties props)
        {
            // Accepts only single-member properties that carry the same ComponentName, so
            // properties meant for another member are rejected. Unlike the constructors, this
            // stores the given object itself instead of building a new one from it.
            if (props is CustomComponentSingleMemberProperties && props.ComponentName == properties.ComponentName)
            {
                properties = props as CustomComponentSingleMemberProperties;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check two members to see if their properties are equivalent
        /// </summary>
        /// <param name="memToCheck">The member to check</param>
        /// <returns>True if the member both have equivalent members, false otherwise</returns>
        protected override bool EquivalentProperties(ComponentTemplateBaseMember memToCheck)
        {
            // A member of another type is never equivalent; otherwise the properties decide.
            return memToCheck is ComponentTemplateSingleMember
                && properties.EquivalentProperties((memToCheck as ComponentTemplateSingleMember).properties);
        }

        public override bool LineConstraintIsVertical(Enum linkChecking)
        {
            // Decided from the first line of the definition link, within Units.ToleranceDistance.
            // Left and Right count as vertical exactly when that line is horizontal, and the
            // definition link counts as vertical when it isn't. Any other qualifier gives false.
            if (linkChecking is ComponentTemplateLink)
            {
                switch ((ComponentTemplateLink)linkChecking)
                {
                    case ComponentTemplateLink.Left:
                    case ComponentTemplateLink.Right:
                        return Links[ComponentTemplateLink.DefinitionLink].GetLinkLines()[0].IsHorizontal(Units.ToleranceDistance);
                    case ComponentTemplateLink.DefinitionLink:
                        return !Links[ComponentTemplateLink.DefinitionLink].GetLinkLines()[0].IsHorizontal(Units.ToleranceDistance);
                }
            }

            return false;
        }

        public override bool RedefineLine(Enum linkToDefine, SimulatorLink newLine)
        {
            if (linkToDefine is ComponentTemplateLink)
            {
                ComponentTemplateLink linkType = (ComponentTemplateLink)linkToDefine;

                bool changedLink = false;
                switch (linkType)
                {
                    case ComponentTemplateLink.DefinitionLink:
                        // The old entry is removed before the new link is added, so only one entry
                        // stays under each key.
                        Links.Remove(ComponentTemplateLink.DefinitionLink);
                        Links.Add(ComponentTemplateLink.DefinitionLink, newLine);
                        changedLink = true;
                        break;
                    case ComponentTemplateLink.Left:
                        Links.Remove(ComponentTemplateLink.Left);
                        Links.Add(ComponentTemplateLink.Left, newLine);
                        changedLink = true;
                        break;
                    case ComponentTemplateLink.Right:
                        Links.Remove(ComponentTemplateLink.Right);
                        Links.Add(ComponentTemplateLink.Right, newLine);
                        changedLink = true;
                        break;
                }

                if (changedLink)
                {
                    // After a change, drawing is re-enabled and ResetMember is called. An
                    // unrecognized qualifier leaves the links untouched and returns false.
                    PreventDrawing = false;
                    ResetMember();
                    return true;
                }
            }

            return false;
        }

        public override SimulatorLink GetCurrentLink(Enum linkToGet)
        {
            if (linkToGet is ComponentTemplateLink)
            {
                switch ((ComponentTemplateLink)linkToGet)
                {
                    case ComponentTemplateLink.Left:
                        // Returns a new link built from the stored one, so the caller never
                        // receives the stored instance. An unrecognized qualifier returns null.
                        return new SimulatorLink(Links[ComponentTemplateLink.Left]);
                    case ComponentTemplateLink.Right:
                        return new SimulatorLink(Links[ComponentTemplateLink.Right]);
                    case ComponentTemplateLink.DefinitionLink:
                        return new SimulatorLink(Links[ComponentTemplateLink.DefinitionLink]);
                }
            }

            return null;
        }

        public override List<SimulatorLink> GetUnlinkableLines(Enum linkGetting)
        {
            // For each link, the other two links are returned as new link objects. An unrecognized
            // qualifier gives an empty list.
            List<SimulatorLink> unlinkableLines = new List<SimulatorLink>();
            if (linkGetting is ComponentTemplateLink)
            {
                switch ((ComponentTemplateLink)linkGetting)
                {
                    case ComponentTemplateLink.DefinitionLink:
                        unlinkableLines.Add(new SimulatorLink(Links[ComponentTemplateLink.Left]));
                        unlinkableLines.Add(new SimulatorLink(Links[ComponentTemplateLink.Right]));
                        break;
                    case ComponentTemplateLink.Left:
                        unlinkableLines.Add(new SimulatorLink(Links[ComponentTemplateLink.DefinitionLink]));
                        unlinkableLines.Add(new SimulatorLink(Links[ComponentTemplateLink.Right]));
                        break;
                    case ComponentTemplateLink.Right:
                        unlinkableLines.Add(new SimulatorLink(Links[ComponentTemplateLink.DefinitionLink]));
                        unlinkableLines.Add(new SimulatorLink(Links[ComponentTemplateLink.Left]));
                        break;
                }
            }

            return unlinkableLines;
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Create member from all compiled build information
        /// </summary>
        /// <returns>True if successful</returns>
        private bool FabricateSingleMember()
        {
            // All three links must be resolvable. Only the first line of the definition link
            // serves as the reference.
            if (Links[ComponentTemplateLink.DefinitionLink].CanLinkBeResolved &&
                    Links[ComponentTemplateLink.Left].CanLinkBeResolved && Links[ComponentTemplateLink.Right].CanLinkBeResolved)
            {
                LineEq definitionLine = new LineEq(Links[ComponentTemplateLink.DefinitionLink].GetLinkLines()[0]);

                LineEq leftLine = null;
                LineEq rightLine = null;
                // The justification decides where the definition line sits across the member's
                // width. With a width of 3.5, Left keeps it as the left line and offsets the right
                // line by +3.5, and Right offsets the left line by -3.5. Centered offsets the
                // lines by -1.75 and +1.75, so the two lines are always one width apart.
                switch (properties.Justification)
                {
                    case SingleMemberJustification.Left:
                        leftLine = definitionLine;
                        rightLine = definitionLine.ParallelDis(properties.Material.SelectedInstanceMaterial.ActualWidth);
                        break;
                    case SingleMemberJustification.Right:
                        leftLine = definitionLine.ParallelDis(-properties.Material.SelectedInstanceMaterial.ActualWidth);
                        rightLine = definitionLine;
                        break;
                    case SingleMemberJustification.Centered:
                        leftLine = definitionLine.ParallelDis(-(properties.Material.SelectedInstanceMaterial.ActualWidth / 2f));
                        rightLine = definitionLine.ParallelDis(properties.Material.SelectedInstanceMaterial.ActualWidth / 2f);
                        break;
                }

                FPoint topLeft, topRight, bottomLeft, bottomRight;
                LineSeg dummy;
                // Corners come from intersecting both lines with the Left link's lines (the top
                // corners) and with the Right link's lines (the bottom corners). All four
                // intersections must succeed; the first failure stops the chain, adds nothing and
                // returns false.
                if(FindEqIntersect(Links[ComponentTemplateLink.Left].GetLinkLines(), leftLine, out dummy, out topLeft)
                    && FindEqIntersect(Links[ComponentTemplateLink.Left].GetLinkLines(), rightLine, out dummy, out topRight)
                    && FindEqIntersect(Links[ComponentTemplateLink.Right].GetLinkLines(), leftLine, out dummy, out bottomLeft)
                    && FindEqIntersect(Links[ComponentTemplateLink.Right].GetLinkLines(), rightLine, out dummy, out bottomRight))
                {
                    // The corners go in order top-left, top-right, bottom-right, bottom-left, and
                    // the other members read this shape back as FabricatedSimulatorPolys[0].
                    FabricatedSimulatorPolys.Add(new Polygon4(topLeft, topRight, bottomRight, bottomLeft));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Extract the needed build information for this member.
        /// </summary>
        /// <param name="refLine">The reference line</param>
        /// <param name="startLines">The start link lines</param>
        /// <param name="endLines">The end link lines</param>
        internal void GetLinkInformation(out LineEq refLine, out List<LineSeg> startLines,
            out List<LineSeg> endLines)
        {
            // Extract the reference line
            LineSeg referenceLine = Links[ComponentTemplateLink.DefinitionLink].GetLinkLines()[0];
            // A fixed direction is set on the reference segment before the equation is built, so
            // the line's orientation doesn't depend on how the link line was drawn. The direction
            // is set on the segment taken from GetLinkLines.
            referenceLine.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);
            refLine = new LineEq(referenceLine);

            // Extract the start and end lines for the member
            startLines = Links[ComponentTemplateLink.Left].GetLinkLines();
            // Start lines come from the Left link and end lines from the Right link, the same
            // pairing FabricateSingleMember uses for its top and bottom corners.
            endLines = Links[ComponentTemplateLink.Right].GetLinkLines();
        }
        #endregion     
    }
}
