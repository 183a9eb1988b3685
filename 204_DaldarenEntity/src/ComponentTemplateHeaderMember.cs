/*
 * Models a header inside a component template: it holds its header properties and three links
 * (Left, Right and DefinitionLink) and turns them into one or more four-sided polygons stored in
 * FabricatedSimulatorPolys. FabricateSimulatorMember runs FabricateHeaderMember, which sets the
 * outline from the left and right links and the header height from the cross sections, offsets it
 * from the definition line, and splits it at pitch breaks. ResolveLink, PossibleHighlight,
 * RedefineCenterPoints and GetLongestUnsupportedWidth read those polygons. Both constructors fill
 * all three link keys, and later methods index Links by them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization;
using LormeNix.Logging;
using LormeNix.Utilities;
using LormeNix.EntityType.BusinessManagers;
using Daldaren;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Persistence;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Materials;
using Daldaren.Woodwall.Utilities;
using Daldaren.DesignInterface;
using static Daldaren.ServiceInterfaces.Types;

namespace Daldaren.Entity
{
	[Serializable()]
	public class ComponentTemplateHeaderMember : ComponentTemplateBaseMember, ILinkSpecialInSimulator, ISimulatedMaterial
	{
		#region Data Members
		/// <summary>
		/// Set by the constructors, ComponentProperties, DisplayProperties, ApplyProperties or
		/// deserialization; most members dereference it without a null check.
		/// </summary>
		CustomComponentHeaderProperties properties = null;
        /// <summary>
        /// Not written by serialization. Fabrication reads ParentTemplate.WallThickness, not this
        /// field.
        /// </summary>
        [NonSerialized]
		private float wallThickness = Units.TolThreeHalfInchToInternal;
		#endregion
		#region Interface Members
		#region IWallSegmentInSimulator
		public override ICustomComponentMemberProperties ComponentProperties
		{
			get { return properties; }
			internal set
			{
				// Any value that is not CustomComponentHeaderProperties, including null, is
				// ignored and the current properties are kept.
				if ((value as CustomComponentHeaderProperties) != null)
					properties = value as CustomComponentHeaderProperties;
			}
		}
		public override BuilderLineID ColorLineID
		{
			get { return BuilderLineID.HeaderAssembly; }
		}
        /// <summary>
        /// Needs at least one fabricated polygon, because it reads FabricatedSimulatorPolys[0]
        /// without checking HasBuildInformation.
        /// </summary>
        public override Dictionary<Enum, FPoint> RedefineCenterPoints
        {
            get
            {
                Dictionary<Enum, FPoint> centers = new Dictionary<Enum, FPoint>();

                Polygon4 poly = FabricatedSimulatorPolys[0];
                LineSeg bottom = poly.GetSideSegment(Polygon4.SideType.Left);
                LineSeg top = poly.GetSideSegment(Polygon4.SideType.Right);
                LineSeg middle = null;
                // Uses the same side choice as GetLinkLocations: Top justification takes the
                // polygon's Left side for the definition point, and any other justification takes
                // the Right side.
                if (this.properties.Justification == HeaderJustification.Top)
                    middle = poly.GetSideSegment(Polygon4.SideType.Left);
                else
                    middle = poly.GetSideSegment(Polygon4.SideType.Right);

                centers.Add(ComponentTemplateLink.Left, bottom.MidPoint);
                centers.Add(ComponentTemplateLink.Right, top.MidPoint);
                centers.Add(ComponentTemplateLink.DefinitionLink, middle.MidPoint);

                return centers;
            }
        }
        public float WallThickness
        {
            get { return wallThickness; }
            set { wallThickness = value; }
        }
        /// <summary>
        /// Returns a new list, so adding or removing items does not change the member's own
        /// collection; the polygons inside are the same objects.
        /// </summary>
        internal List<Polygon4> FabricatedPolys
        {
            get { return new List<Polygon4>(FabricatedSimulatorPolys); }
        }
		#endregion
		#endregion
		#region Constructors
		/// <summary>
		/// Used by CloneMember. The properties and each of the three links are rebuilt from the
		/// source, and the ID copied with the properties is kept.
		/// </summary>
		private ComponentTemplateHeaderMember(ComponentTemplateHeaderMember memToCopy)
			: base(memToCopy)
        {
			properties = new CustomComponentHeaderProperties(memToCopy.properties);
			Links.Add(ComponentTemplateLink.Left, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.Left]));
			Links.Add(ComponentTemplateLink.Right, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.Right]));
			Links.Add(ComponentTemplateLink.DefinitionLink, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.DefinitionLink]));
        }
		/// <summary>
		/// The incoming properties are copied and given a fresh Guid, so this member never shares
		/// an ID with the properties object it was built from.
		/// </summary>
		public ComponentTemplateHeaderMember(CustomComponentHeaderProperties props, SimulatorLink leftLink, SimulatorLink rightLink,
			SimulatorLink horizontalLink)
		{
			properties = new CustomComponentHeaderProperties(props);
			properties.ID = Guid.NewGuid();
			Links.Add(ComponentTemplateLink.Left, new SimulatorLink(leftLink));
			Links.Add(ComponentTemplateLink.Right, new SimulatorLink(rightLink));
			Links.Add(ComponentTemplateLink.DefinitionLink, new SimulatorLink(horizontalLink));
		}
        #endregion
		#region MemberEntityPoolBase Overrides
		public override string EntityName
		{
			get { return properties.ComponentName; }
		}
		public override string EntityTypeName
		{
			get { return Strings.Text(Strings.ID.OBJECT_HEADERCOMPONENT); }
		}
        /// <summary>
        /// Registers the line enum and default colors under FamilyType.TruncatedWallGable; the fill
        /// is orange with alpha 85 out of 255.
        /// </summary>
        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.TruncatedWallGable, typeof(BuilderLineID));
            Color tempColor = Color.FromArgb(85, Color.Orange);
            Types.RegisterDefaultColorStyle(FamilyType.TruncatedWallGable, BuilderLineID.HeaderAssembly, Color.Black, tempColor, null);

            return true;
        }
        public override int LabelPly
        {
            get { return properties.HeaderMaterial.SelectedDesignMaterial.Plies; }
        }
		#endregion
		#region Serialization Members
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
		/// <summary>
		/// Deserialization constructor, paired with GetObjectData; both hand all field handling to
		/// SerializeHelper.
		/// </summary>
		private ComponentTemplateHeaderMember(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}
		#endregion
		#region IMaterialApplied Interface
		/// <summary>
		/// Forwards the materials to the header properties; nothing happens when the properties are
		/// not header properties.
		/// </summary>
		public void ApplyMaterialMethod(NonDesignMaterialSelection studMaterial, DesignMaterialSelection headerMaterial)
		{
			CustomComponentHeaderProperties p = ComponentProperties as CustomComponentHeaderProperties;

			if (p != null)
			{
				p.ApplyMaterialMethod(studMaterial, headerMaterial);
			}
		}
        #endregion IMaterialApplied

		public override bool FabricateSimulatorMember(bool inWall, IFacilityAccessor facilityAccessor)
		{
			// A member that already has build information is reported as built without fabricating
			// again; otherwise fabrication runs only when CanMemberBeResolved is true.
			bool success = HasBuildInformation;
			if (!success && CanMemberBeResolved())
			{
				success = FabricateHeaderMember(facilityAccessor);
			}
			return success;
		}
		public override IDisplayInSimulatorMember CloneMember()
		{
			return new ComponentTemplateHeaderMember(this);
		}
		public override LormeNix.DisplayProperties.DisplayPropertiesBase DisplayProperties
		{
			// Each read builds a new display object and hooks its rename events to
			// ParentTemplate's uniqueness checks, so ParentTemplate must be set.
			get
			{
                DisplayCustomComponentHeaderProperties dp = new DisplayCustomComponentHeaderProperties(properties, false, true);
				dp.MemberNameChanged += new NameChangedEventHandler(ParentTemplate.CheckUniqueMemberName);	
				dp.MemberMirroredNameChanged += new MirroredNameChangedEventHandler(ParentTemplate.CheckUniqueMemberMirroredName);
				return dp;
			}
			// Replaces the properties with the edited object's base properties and calls
			// ResetMember, so the next fabrication uses the new values.
			set
			{
				properties = value.GetBaseProperties() as CustomComponentHeaderProperties;
				ResetMember();
			}
		}		
		/// <summary>
		/// Reports no interference; the out list is always empty.
		/// </summary>
		public bool InterferesWith(IDisplayInSimulatorMember memToCheck, out List<PolygonN> interferencePoly)
		{
			interferencePoly = new List<PolygonN>();
			return false;
		}
		/// <summary>
		/// Returns nothing unless the member is built and the link is a HeaderLinkLines value.
		/// Otherwise it returns one segment per fabricated polygon for the chosen edge, so a header
		/// split at pitch breaks returns several segments.
		/// </summary>
		public override List<LineSeg> ResolveLink(Enum linkType)
		{
			List<LineSeg> lines = new List<LineSeg>();
			if (HasBuildInformation && linkType is HeaderLinkLines)
			{
				HeaderLinkLines headerLink = (HeaderLinkLines)linkType;
				for (int i = 0; i < FabricatedSimulatorPolys.Count; i++)
				{
					Polygon4 curPoly = FabricatedSimulatorPolys[i];
					switch (headerLink)
					{
						case HeaderLinkLines.Horizontal_Bottom :
							lines.Add(new LineSeg(curPoly.BottomLeft(), curPoly.BottomRight()));
							break;
						case HeaderLinkLines.Horizontal_Top:
							lines.Add(new LineSeg(curPoly.TopLeft(), curPoly.TopRight()));
							break;
						case HeaderLinkLines.Vertical_Left:
							lines.Add(new LineSeg(curPoly.BottomLeft(), curPoly.TopLeft()));
							break;
						case HeaderLinkLines.Vertical_Right:
							lines.Add(new LineSeg(curPoly.BottomRight(), curPoly.TopRight()));
							break;
					}
				}	
			}
			return lines;
		}
		/// <summary>
		/// Maps only the vertical links, Left to Right and Right to Left; Horizontal_Top,
		/// Horizontal_Bottom and other enums return false with newLink null.
		/// </summary>
		public override bool HorizontalMirroredLink(Enum originalLink, out Enum newLink)
		{
			newLink = null;
			bool handled = false;
			 
			if (originalLink is HeaderLinkLines)
			{
				switch ((HeaderLinkLines)originalLink)
				{
					case HeaderLinkLines.Vertical_Left:
						newLink = HeaderLinkLines.Vertical_Right;
						handled = true;
						break;
					case HeaderLinkLines.Vertical_Right:
						newLink = HeaderLinkLines.Vertical_Left;
						handled = true;
						break;
				}
			}

			return handled; 
		}	
		/// <summary>
		/// Offers the four edges of the first fabricated polygon only, even when fabrication made
		/// several; an unbuilt member offers none.
		/// </summary>
		public override List<HighlightInSimulator> PossibleHighlight
		{
			get 
			{
                List<HighlightInSimulator> linesetTypes = new List<HighlightInSimulator>();
				if (HasBuildInformation)
				{
                    Polygon4 leftHeader = FabricatedSimulatorPolys[0];
					linesetTypes.Add(new HighlightInSimulator(new LineSeg(leftHeader.BottomLeft(), leftHeader.BottomRight()),
						new SimulatorLink(this, HeaderLinkLines.Horizontal_Bottom), new PolygonN(leftHeader)));
					linesetTypes.Add(new HighlightInSimulator(new LineSeg(leftHeader.TopLeft(), leftHeader.TopRight()),
						new SimulatorLink(this, HeaderLinkLines.Horizontal_Top), new PolygonN(leftHeader)));
					linesetTypes.Add(new HighlightInSimulator(new LineSeg(leftHeader.BottomLeft(), leftHeader.TopLeft()),
						new SimulatorLink(this, HeaderLinkLines.Vertical_Left), new PolygonN(leftHeader)));

					linesetTypes.Add(new HighlightInSimulator(new LineSeg(leftHeader.BottomRight(), leftHeader.TopRight()),
						new SimulatorLink(this, HeaderLinkLines.Vertical_Right), new PolygonN(leftHeader)));
				}
				return linesetTypes;
			}
		}
		public override bool SwitchOffsetDirection(Enum linkType)
		{
			return false;
		}
        /// <summary>
        /// Accepted only when the name matches the current component name; the object is stored by
        /// reference, not copied.
        /// </summary>
        internal override bool ApplyProperties(ICustomComponentMemberProperties props)
        {
            if (props is CustomComponentHeaderProperties &&
                props.ComponentName == properties.ComponentName)
            {
                properties = props as CustomComponentHeaderProperties;
                return true;
            }
            return false;
        }
		protected override bool EquivalentProperties(ComponentTemplateBaseMember memToCheck)
		{
			return (memToCheck is ComponentTemplateHeaderMember) && 
                    properties.EquivalentProperties((memToCheck as ComponentTemplateHeaderMember).properties);
		}
		/// <summary>
		/// Only the Left and Right links are vertical constraints; the definition link and any
		/// other enum are not.
		/// </summary>
		public override bool LineConstraintIsVertical(Enum linkChecking)
		{
			if (linkChecking is ComponentTemplateLink)
			{
				ComponentTemplateLink linkTyping = (ComponentTemplateLink)linkChecking;
				switch (linkTyping)
				{
					case ComponentTemplateLink.Left:
					case ComponentTemplateLink.Right:
						return true;
				}
			}
			return false;
		}
		public override bool RedefineLine(Enum linkToDefine, SimulatorLink newLine)
		{
			if (linkToDefine is ComponentTemplateLink)
			{
				ComponentTemplateLink linkType = (ComponentTemplateLink)linkToDefine;
				bool resetLine = false;
				switch (linkType)
				{
					// Each case removes the old entry before adding, so the key is replaced rather
					// than added a second time.
					case ComponentTemplateLink.DefinitionLink :
						Links.Remove(ComponentTemplateLink.DefinitionLink);
						Links.Add(ComponentTemplateLink.DefinitionLink, newLine);
						resetLine = true;
						break;
					case ComponentTemplateLink.Left :
						Links.Remove(ComponentTemplateLink.Left);
						Links.Add(ComponentTemplateLink.Left, newLine);
						resetLine = true;
						break;
					case ComponentTemplateLink.Right :
						Links.Remove(ComponentTemplateLink.Right);
						Links.Add(ComponentTemplateLink.Right, newLine);
						resetLine = true;
						break;
				}
				// Drawing is re-enabled and the member reset, so the polygons are rebuilt from the
				// new link on the next fabrication.
				if (resetLine)
				{
					PreventDrawing = false;
					ResetMember();
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Returns a new SimulatorLink built from the stored one, or null for any enum that is not
		/// one of the three ComponentTemplateLink keys.
		/// </summary>
		public override SimulatorLink GetCurrentLink(Enum linkToGet)
		{
			if (linkToGet is ComponentTemplateLink)
			{
				switch ((ComponentTemplateLink)linkToGet)
				{
					case ComponentTemplateLink.Left :
						return new SimulatorLink(Links[ComponentTemplateLink.Left]);
					case ComponentTemplateLink.Right :
						return new SimulatorLink(Links[ComponentTemplateLink.Right]);
					case ComponentTemplateLink.DefinitionLink :
						return new SimulatorLink(Links[ComponentTemplateLink.DefinitionLink]);
				}
			}
			return null;
		}
		/// <summary>
		/// For each of the three links, returns the other two, so none of the three links can point
		/// at another of them.
		/// </summary>
		public override List<SimulatorLink > GetUnlinkableLines(Enum linkGetting)
		{
			List<SimulatorLink> lines = new List<SimulatorLink>();
			if (linkGetting is ComponentTemplateLink)
			{
				switch ((ComponentTemplateLink)linkGetting)
				{
					case ComponentTemplateLink.DefinitionLink :
						lines.Add(new SimulatorLink(Links[ComponentTemplateLink.Left]));
						lines.Add(new SimulatorLink(Links[ComponentTemplateLink.Right]));
						break;
					case ComponentTemplateLink.Left :
						lines.Add(new SimulatorLink(Links[ComponentTemplateLink.DefinitionLink]));
						lines.Add(new SimulatorLink(Links[ComponentTemplateLink.Right]));
						break;
					case ComponentTemplateLink.Right :
						lines.Add(new SimulatorLink(Links[ComponentTemplateLink.DefinitionLink]));
						lines.Add(new SimulatorLink(Links[ComponentTemplateLink.Left]));
						break;
				}
			}
			return lines;
		}
		public override Type LabelTypeSettings(ViewType view)
		{
			// Back view uses DisplayHeaderLabelSettings; Elevation and every other view fall
			// through to DisplayHeaderElevationLabelSettings.
			switch (view)
			{
				case ViewType.Back :
					return typeof(DisplayHeaderLabelSettings);
				case ViewType.Elevation :
					return typeof(DisplayHeaderElevationLabelSettings);
			}
			return typeof(DisplayHeaderElevationLabelSettings);
		}
		/// <summary>
		/// Returns the parent wall's opening header mask for every view.
		/// </summary>
		public override Mask GetLabelSwitchMask(ViewType view, IWoodWall parentWall)
		{
			return parentWall.OpeningHeaderLabelSwitchMask;
		}
		private bool FabricateHeaderMember(IFacilityAccessor facilityAccessor)
		{
			// All three links must resolve. Otherwise nothing is built and the result is false.
			if (Links[ComponentTemplateLink.DefinitionLink].CanLinkBeResolved
				&& Links[ComponentTemplateLink.Left].CanLinkBeResolved && Links[ComponentTemplateLink.Right].CanLinkBeResolved)
			{
				// Only the first line of each side link is used as that side's limiting plane.
				LineEq leftLimitingPlane = new LineEq(Links[ComponentTemplateLink.Left].GetLinkLines()[0]); 
				LineEq rightLimitingPlane = new LineEq(Links[ComponentTemplateLink.Right].GetLinkLines()[0]);
				List<LineSeg> positiveLinkLines = null, negativeLinkLines = null;

				// Starting from the extreme float values lets the loop find the lowest bottom and
				// highest top across all cross sections.
				float lowest = float.MaxValue, highest = float.MinValue;
				if (properties.HeaderStyleProps as HeaderStyleProperties != null)
				{
					Hashtable headerCrossSections = ((HeaderStyleProperties)properties.HeaderStyleProps).GetMemberCrossSections(
						ParentTemplate.WallThickness, properties.HeaderMaterial, properties.HeaderFillerMaterial,
						this.properties.HeaderBackerMaterial, properties.HeaderCapMaterial, properties.HeaderSillMaterial, facilityAccessor.FacilityID);
					// The header height spans all cross-section rectangles together. For example,
					// rectangles from y 0 to 3 and from 3 to 5.5 give lowest 0, highest 5.5 and a
					// height of 5.5.
					foreach (HeaderStyleMemberProperties key in headerCrossSections.Keys)
					{
						FRect crossSection = headerCrossSections[key] as FRect;
						lowest = Math.Min(Math.Min(crossSection.BottomLeft.Y, crossSection.BottomRight.Y), lowest);
						highest = Math.Max(Math.Max(crossSection.TopLeft.Y, crossSection.TopRight.Y), highest);
					}
				}
				else if (properties.HeaderStyleProps as HeaderStylePropertiesTruss != null)
				{
					// Truss header styles skip cross sections and use a fixed 3.5-inch height
					// converted to internal units.
					highest = UnitsFactory.DefaultInstance.DistanceToInternal(3.5f, Units.LengthUnits.Inches);
					lowest = 0;
				}

				float headerHeight = highest - lowest;

				switch (properties.Justification)
				{
					// Bottom justification treats the definition lines as the header bottom and
					// offsets copies up by the height to form the top. Top justification does the
					// reverse, offsetting copies down.
					case HeaderJustification.Bottom :
						positiveLinkLines = new List<LineSeg>();
						negativeLinkLines = Links[ComponentTemplateLink.DefinitionLink].GetLinkLines();
						foreach (LineSeg line in negativeLinkLines)
						{
							positiveLinkLines.Add(line.ParallelDis(headerHeight));
						}
						break;
					case HeaderJustification.Top :
						negativeLinkLines = new List<LineSeg>();
						positiveLinkLines = Links[ComponentTemplateLink.DefinitionLink].GetLinkLines();
						foreach (LineSeg line in positiveLinkLines)
						{
							negativeLinkLines.Add(line.ParallelDis(-headerHeight));
						}
						break;
				}
				List<LineEq> boundingLines = new List<LineEq>();
				// True only when the definition link sits on the TopOfBottomPlate or AbsoluteTop
				// core line with an offset below tolerance. Only then do Top or Both pitch breaks
				// split the header.
				bool rightEdgesOnPitchLinesCauseByDirectDefinition = (Math.Abs(Links[ComponentTemplateLink.DefinitionLink].Offset) < Units.ToleranceDistance &&
					Links[ComponentTemplateLink.DefinitionLink].LinkType is CustomComponentCoreLinks &&
					((((CustomComponentCoreLinks)Links[ComponentTemplateLink.DefinitionLink].LinkType == CustomComponentCoreLinks.TopOfBottomPlate) ||
					((CustomComponentCoreLinks)Links[ComponentTemplateLink.DefinitionLink].LinkType == CustomComponentCoreLinks.AbsoluteTop))));
				bool rightEdgesOnPitchLinesCausedByHeaderLinks = false;
				boundingLines.Add(leftLimitingPlane); 
				foreach (ComponentTemplateBackground.PitchBreakInfo pitchBreaks in ParentTemplate.PitchBreakLocations)
				{
					bool addedAsVertical = false;
					// Make sure it is between left and right lines
					if (leftLimitingPlane.Fsign(new FPoint(pitchBreaks.Location, (0.0f))) > 0 &&
						rightLimitingPlane.Fsign(new FPoint(pitchBreaks.Location, (0.0f))) < 0)
					{
						if (rightEdgesOnPitchLinesCauseByDirectDefinition)
						{
							if ((pitchBreaks.PitchLocation == PitchBreakLocation.Top) ||
								(pitchBreaks.PitchLocation == PitchBreakLocation.Both))
							{
								boundingLines.Add(new FPoint(pitchBreaks.Location, (0.0f)).VerticalLine());	
								addedAsVertical = true;
							}
						}
						if (!addedAsVertical && rightEdgesOnPitchLinesCausedByHeaderLinks)
						{
							if ((pitchBreaks.PitchLocation == PitchBreakLocation.Bottom) ||
							(pitchBreaks.PitchLocation == PitchBreakLocation.Both))
							{
								boundingLines.Add(new FPoint(pitchBreaks.Location, (0.0f)).VerticalLine());	
							}
						}
					}
				}
				boundingLines.Add(rightLimitingPlane);
				// Sorting puts vertical lines in x order, with tolerance, so consecutive pairs
				// bound the spans. For example, planes at x 0 and 100 with a Top break at 40 give
				// spans 0–40 and 40–100 and two polygons.
				boundingLines.Sort(new BoundingLineSorter());
				bool subMemberCreated = false;
				// The probe direction flips when the parent wall starts at its right end, so the
				// one-unit shifts below still move into each span.
				int sign = (ParentTemplate.ParentWallStartsAtRightEnd ? -1 : 1);
				FPoint intersect; LineSeg posSeg, negSeg, posDefinition, negDefinition;
				for (int i = 0; i <= boundingLines.Count-2; i++)
				{
					// Each probe line is one unit inside the span, not on its boundary. The
					// segment found there fixes the edge line, and the corners come from crossing
					// that segment's line with the unshifted boundary. A span where any of the
					// four lookups fails gets no polygon.
					if (FindEqIntersect(positiveLinkLines, boundingLines[i].ParallelDis(sign), out posSeg, out intersect) &&
						FindEqIntersect(positiveLinkLines, boundingLines[i+1].ParallelDis(-sign), out negSeg, out intersect) &&
						FindEqIntersect(negativeLinkLines, boundingLines[i].ParallelDis(sign), out posDefinition, out intersect) &&
						FindEqIntersect(negativeLinkLines, boundingLines[i+1].ParallelDis(-sign), out negDefinition, out intersect))
					{
						FPoint topLeft = new LineEq(posSeg).Intersect(boundingLines[i]);
						FPoint topRight = new LineEq(negSeg).Intersect(boundingLines[i + 1]);
						FPoint bottomRight = new LineEq(negDefinition).Intersect(boundingLines[i + 1]);
						FPoint bottomLeft = new LineEq(posDefinition).Intersect(boundingLines[i]);
						
						FabricatedSimulatorPolys.Add(new Polygon4(topLeft, topRight, bottomRight, bottomLeft));
						subMemberCreated = true;
					}
				}
				// True when at least one span produced a polygon.
				return subMemberCreated;
			}
			return false;
		}
		/// <summary>
		/// Only a shoulder member, or a child of one, may link, and never the entity already on the
		/// definition link. The shoulder's IsTopLink then decides.
		/// </summary>
		public bool AllowedToLink(IDisplayInSimulatorMember memberLinking, Enum linkBeingDefined)
		{
			IEntity parent = null;
			if (memberLinking as ComponentTemplateShoulderMember != null)
				parent = memberLinking as ComponentTemplateShoulderMember;
			else if (((IEntity)memberLinking).Parent as ComponentTemplateShoulderMember != null)
				parent = ((IEntity)memberLinking).Parent as ComponentTemplateShoulderMember;
			if (parent != null)
			{
				if (Links[ComponentTemplateLink.DefinitionLink].LinkedEntity != memberLinking)
				{
					return ((ComponentTemplateShoulderMember)parent).IsTopLink(linkBeingDefined);
				}
			}
			return false;
		}
        /// <summary>
        /// Returns the length of the longest unsupported header
        /// </summary>
        internal float GetLongestUnsupportedWidth(IWoodWall parentWall)
        {
            // If the member is not built, the whole template is fabricated first and reset at the
            // end, so the template is left unbuilt as it was found.
            bool wasBuilt = false;
            if (!HasBuildInformation)
            {
                ParentTemplate.FabricateSimulatorMembers(parentWall);
                wasBuilt = true;
            }
            PolygonN headerPoly = new PolygonN(FabricatedSimulatorPolys[0]);
            // The region set starts as the first header polygon; shoulder footprints are then
            // removed from it.
            Region2DCollection regions = new Region2DCollection(headerPoly);
            LineSeg headerBottom = new LineSeg(FabricatedSimulatorPolys[0].BottomLeft(),
                FabricatedSimulatorPolys[0].BottomRight());
            foreach (ComponentTemplateShoulderMember child in
                EntityEnumerableUtilities.Filter(ParentTemplate.Entities, true, typeof(ComponentTemplateShoulderMember)))
            {
                foreach (Polygon4 childPoly in child.FabricatedSimulatorPolys)
                {
                    PolygonN expandedPoly;
                    // Each shoulder polygon is grown by the tolerance so one that only touches the
                    // header bottom still counts as bearing on it.
                    new PolygonN(childPoly).Expand(Units.ToleranceDistance, out expandedPoly);
                    if (expandedPoly.IsLineIntersectingOrInside(headerBottom))
                    {
                        PolygonN interfererPolyOnHeader = expandedPoly.ClipConvexToConvex(headerPoly);
                        // The part of the regions from the clipped footprint's Left() toward the
                        // end, cut back toward the start at its Right(), is removed.
                        regions.Remove(regions.GetEverythingTowardsEnd(interfererPolyOnHeader.Left()).GetEverythingTowardsStart(interfererPolyOnHeader.Right()));
                    }
                }
            }
            // If every region was removed, the loop leaves float.MinValue, and the fallback below
            // returns the full bottom width of the first polygon.
            float longestWidth = float.MinValue;
            foreach (Region2D headerRegion in regions)
            {
                longestWidth = Math.Max(headerRegion.Width, longestWidth);
            }
            if (longestWidth < 0.0f)
                longestWidth = FabricatedSimulatorPolys[0].BottomRight().X - FabricatedSimulatorPolys[0].BottomLeft().X;
            if (wasBuilt)
            {
                ParentTemplate.ResetMembers();
            }

            return longestWidth;
        }
        /// <summary>
        /// Top justification takes the polygon's Left side as the reference line and any other
        /// justification takes the Right side, matching RedefineCenterPoints.
        /// </summary>
        internal void GetLinkLocations(Polygon4 curPoly, out LineEq refLine, out LineEq leftLine, out LineEq rightLine)
        {
            refLine = null;
            Polygon4.SideType refType = properties.Justification == HeaderJustification.Top ? Polygon4.SideType.Left : Polygon4.SideType.Right;

            refLine = new LineEq(curPoly.GetSideSegment(refType));
            leftLine = new LineEq(curPoly.GetSideSegment(Polygon4.SideType.Left));
            rightLine = new LineEq(curPoly.GetSideSegment(Polygon4.SideType.Right));

        }
		#region Class BoundingLineSorter
		/// <summary>
		/// Orders bounding lines for fabrication: equivalent lines tie, vertical lines go by the x
		/// of a segment's start point with a tolerance tie, all non-vertical lines tie with each
		/// other and sort after every vertical line.
		/// </summary>
		private class BoundingLineSorter : IComparer<LineEq>
		{
			#region IComparer<LineEq> Members

			public int Compare(LineEq x, LineEq y)
			{
				if (x.EquivalentLine(y, Units.ToleranceDistance))
					return 0;
				bool xIsVert = x.IsVertical();
				bool yIsVert = y.IsVertical();

				if (xIsVert && yIsVert)
				{
					LineSeg xSeg = x.GetASegment();
					LineSeg ySeg = y.GetASegment();
					float xBehind = xSeg.StartPoint.X, yBehind=ySeg.StartPoint.X;
					if (Math.Abs(xBehind - yBehind) < Units.ToleranceDistance)	return 0;
					return (xBehind < yBehind ? -1 : 1);
				}
				if (!xIsVert && !yIsVert)
				{
					return 0;
				}
				return (xIsVert ? -1 : 1);
			}

			#endregion
		}
		#endregion
    }
}
