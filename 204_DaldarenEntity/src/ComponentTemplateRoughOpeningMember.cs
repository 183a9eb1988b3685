/*
 * Defines a rough opening (door, window or defined opening) as a member of a component template
 * and builds its outline as one four-cornered polygon in simulator space. The definition link
 * gives one vertical edge, and the justification decides whether that edge is the left side, the
 * right side or the centre; the width then places the other side. The top edge comes either from a
 * fixed top height or, for windows whose top is the absolute top, from the offset Top snap link,
 * and the bottom edge sits the opening height below it. The finished polygon in
 * FabricatedSimulatorPolys[0] then supplies the left, centre and right vertical segments and the
 * top, centre and bottom horizontal segments. Other members link to those segments, and they are
 * also used for highlighting, mirroring and redefinition.
 */
using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace Daldaren.Entity
{
    [Serializable]
	public class ComponentTemplateRoughOpeningMember : ComponentTemplateBaseMember
	{
		/// <summary>
		/// Holds this member's opening settings. The constructors, the copy constructor and the
		/// DisplayProperties setter replace it, and ApplyProperties stores the caller's object
		/// itself rather than a copy.
		/// </summary>
		Daldaren.Shared.DisplayProperties.CustomComponentRoughOpeningProperties properties;

		// This is additional height used in framing.
		// If not zero, the fab polygon will cut out that much of the hole.
		[NonSerialized]
		private float additionalHoleHeight;
		
		#region public properties

		override public Daldaren.Shared.DisplayProperties.ICustomComponentMemberProperties ComponentProperties
		{
			get
			{
				return this.properties;
			}
			
			internal set
			{
				// A value of any other type, including null, fails this check and is ignored, so
				// the stored properties stay as they were.
				if (value is Daldaren.Shared.DisplayProperties.CustomComponentRoughOpeningProperties)
					properties = value as Daldaren.Shared.DisplayProperties.CustomComponentRoughOpeningProperties;
			}
		}

        public override BuilderLineID ColorLineID
        {
            get
            {
                // The order matters here: a defined opening takes the defined colour even when it
                // is a window, and anything that is neither defined nor a window is drawn as a
                // door. The three IDs match the colour styles registered in
                // RegisterLocalMaskEnums.
                if (properties.IsDefinedOpening)
                    return BuilderLineID.RoughOpening_Defined;

                if (properties.ComponentType == Daldaren.Shared.DisplayProperties.ComponentBuilderOpeningType.Window)
                    return BuilderLineID.RoughOpening_Window;

                return BuilderLineID.RoughOpening_Door;
            }
        }

		override protected BuilderLineID MaskLineID
		{
		    get{return BuilderLineID.RoughOpeningsSwitch;}
		}

	    /// <summary>
	    /// These are the points that need redefining after a change of definition line or after laoding.  
	    /// There is nothing that should reset the center point of a non-defining opening since the 
	    /// opening should never be attached  and what is defining it should
	    /// never change
	    /// </summary>
        public override Dictionary<Enum, FPoint> RedefineCenterPoints
        {
            get
            {
                // A defined opening gets an empty dictionary, so none of its points are reset. A
                // non-defined opening gets a point for the definition link and, for a snap-line
                // window, also one for the Top link.
                if (!properties.IsDefinedOpening)
                {
                    Dictionary<Enum, FPoint> dict = new Dictionary<Enum, FPoint>();

                    // For a window, they have a snap point, so to specify where the height hook should go they have to select the bottom line.
                    // In theory, the top center point won't be correct, but the height hook will put it in the right spot
                    if (properties.Type == Daldaren.Shared.DisplayProperties.RoughOpeningProperties.OpeningType.Window
                        && properties.DefiningWindowTop == Daldaren.Shared.DisplayProperties.ComponentBuilderDefiningWindowTopLocation.AbsoluteTop)
                    {
                        // Takes the midpoint of the fabricated top segment. With a top edge
                        // running from x=10 to x=46, the Top link point is x=28 at that edge's
                        // height.
                        LineSeg testBottom= GetHorizontalSeg(RoughOpeningLinkLines.Horizontal_Top);
                        dict.Add(ComponentTemplateLink.Top, testBottom.MidPoint);
                    }

                    // The user picks whatever part of the hole they selected so need to set the center point to something based on what justification they have.
                    LineSeg defLine = null;
                    // The side chosen here mirrors FabricateOpening: Inner places the definition
                    // line on the left edge and Outer places it on the right edge. Any other value
                    // falls through to the right edge, the same as Outer.
                    switch (properties.Justification)
                    {
                        case Daldaren.Shared.DisplayProperties.ComponentJustification.Center:
                            defLine = GetVerticalSeg(RoughOpeningLinkLines.Vertical_Center);
                            break;
                        case Daldaren.Shared.DisplayProperties.ComponentJustification.Inner:
                            defLine = GetVerticalSeg(RoughOpeningLinkLines.Vertical_Left);
                            break;
                        case Daldaren.Shared.DisplayProperties.ComponentJustification.Outer:
                        default:
                            defLine = GetVerticalSeg(RoughOpeningLinkLines.Vertical_Right);
                            break;
                    }

                    dict.Add(ComponentTemplateLink.DefinitionLink, defLine.MidPoint);
                    return dict;
                }

                return new Dictionary<Enum, FPoint>();
            }
        }

        public float AdditionalHoleHeight
		{
			get{return additionalHoleHeight;}
			set{additionalHoleHeight = value;}
		}
		#endregion
		#region constructors

		/// <summary>
		/// Parameterless constructor. It leaves the properties field unassigned and adds no links.
		/// </summary>
		private ComponentTemplateRoughOpeningMember()
			: base()
		{
		}

		// Constructor used by the builder interface (this is for the first rough opening in the wall, i.e. the defining one)
		public ComponentTemplateRoughOpeningMember(Daldaren.Shared.DisplayProperties.CustomComponentRoughOpeningProperties propsToUse, SimulatorLink definingLine)
		{
		
			// Works on a copy of the caller's properties and gives it a fresh ID, so two members
			// built from the same properties object do not share an ID.
			this.properties = new Daldaren.Shared.DisplayProperties.CustomComponentRoughOpeningProperties(propsToUse);
			properties.ID = Guid.NewGuid();

			// Stores a copy of the defining line under DefinitionLink. FabricateOpening and
			// UpdateMemberHeight read it for every justification.
			Links.Add(ComponentTemplateLink.DefinitionLink, new SimulatorLink(definingLine));
		}

		/// This is used for regular windows with the top snap line. Not used for special openings
		public ComponentTemplateRoughOpeningMember(Daldaren.Shared.DisplayProperties.CustomComponentRoughOpeningProperties propsToUse, SimulatorLink definingLine, SimulatorLink topLine)
			: this(propsToUse,definingLine)
		{
		    // A null top line adds no Top link. This works for openings that take their top from
		    // RoughOpeningTopHeight.
		    if(topLine!=null)
		        Links.Add(ComponentTemplateLink.Top, new SimulatorLink(topLine));
		}

		private ComponentTemplateRoughOpeningMember(ComponentTemplateRoughOpeningMember memToCopy): base(memToCopy)
		{
			// Copies the properties and the links but, unlike the public constructor, assigns no
			// new ID. The Top link is copied only when the source has one.
			this.properties = new CustomComponentRoughOpeningProperties(memToCopy.properties);
			Links.Add(ComponentTemplateLink.DefinitionLink, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.DefinitionLink]));

			if (memToCopy.Links.ContainsKey(ComponentTemplateLink.Top))
			{
				Links.Add(ComponentTemplateLink.Top, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.Top]));
			}
		}

		#endregion

		#region methods

		override public string EntityName
		{
			get { return properties.ComponentName; }
		}

        public override string EntityTypeName
        {
            get
            {
                return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.RoughOpening);
            }
        }

		override public bool RegisterLocalMaskEnums()
		{
			// Registers the BuilderLineID values for wood walls. It then gives the door, window
			// and defined-opening IDs black lines with a fill at alpha 85 of 255, in red, blue and
			// green.
			Daldaren.ServiceInterfaces.Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(BuilderLineID));

			Color red = Color.FromArgb(85, Color.Red);
			Color blue = Color.FromArgb(85, Color.Blue);
			Color green = Color.FromArgb(85, Color.Green);

			Daldaren.ServiceInterfaces.Types.RegisterDefaultColorStyle(FamilyType.WoodWall, BuilderLineID.RoughOpening_Door, Color.Black, red);
			Daldaren.ServiceInterfaces.Types.RegisterDefaultColorStyle(FamilyType.WoodWall, BuilderLineID.RoughOpening_Window, Color.Black, blue);
			Daldaren.ServiceInterfaces.Types.RegisterDefaultColorStyle(FamilyType.WoodWall, BuilderLineID.RoughOpening_Defined, Color.Black, green);
			return true;
		}

		public override bool CanDelete
		{
			get
			{
				// Defined Openings can NOT be deleted.
				bool canDelete = !properties.IsDefinedOpening;
				return canDelete;
			}
		}

		/// <summary>
        /// This method copies the contents of the member into a SerializationInfo object
        /// for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
		    // Serialization is delegated entirely to SerializeHelper.DataOut, and the matching
		    // constructor below hands the incoming data to DataIn.
		    Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// This constructor calls the DataIn method so that when members are
        /// deserialized they are given a chance to serialize them.  
        /// 
        /// Because the properties of templates are saved in the data base
        /// we don't want to serialize them again with the template.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ComponentTemplateRoughOpeningMember(SerializationInfo info, StreamingContext context)
        {
		    Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
        }

		/// <summary>
		/// This property is the display properties of the entity. For the rough opening, this means
		/// the opening's size, placement and type. 
		/// </summary>
		override public DisplayPropertiesBase DisplayProperties
		{
			get
			{
				// Build a rough opening display properties set based on the current properties.
				Daldaren.Shared.DisplayProperties.DisplayCustomComponentRoughOpeningProperties dprops = new Daldaren.Shared.DisplayProperties.DisplayCustomComponentRoughOpeningProperties(properties);
                // Each read builds a new display object and hooks its name-change events to the
                // parent template's uniqueness checks. ParentTemplate must therefore be set before
                // this getter is read.
                dprops.MemberNameChanged += this.ParentTemplate.CheckUniqueMemberName;
                dprops.MemberMirroredNameChanged += this.ParentTemplate.CheckUniqueMemberMirroredName;

				return dprops;
			}
			
			set
			{
				// The base properties from the display object replace the stored ones, and
				// ResetMember then runs so the member is reset against the new values.
				properties = (value.GetBaseProperties() as Daldaren.Shared.DisplayProperties.CustomComponentRoughOpeningProperties);
				ResetMember();
			}
		}

		override public IDisplayInSimulatorMember CloneMember()
		{
			return new  ComponentTemplateRoughOpeningMember(this);
		}

		override public List<LineSeg> ResolveLink(System.Enum linkType)
		{
			List<LineSeg> segs = new List<LineSeg>();
			// The result is empty when nothing has been fabricated yet or when the link type is
			// not a RoughOpeningLinkLines value. Otherwise it holds exactly one segment, taken
			// from the fabricated polygon.
			if (HasBuildInformation && linkType is RoughOpeningLinkLines)
			{
				RoughOpeningLinkLines arrow = (RoughOpeningLinkLines)linkType;
				switch (arrow)
				{
					case RoughOpeningLinkLines.Vertical_Left:
					case RoughOpeningLinkLines.Vertical_Right:
					case RoughOpeningLinkLines.Vertical_Center:
						{
							segs.Add(GetVerticalSeg(arrow));
							break;
						}
					case RoughOpeningLinkLines.Horizontal_Top:
					case RoughOpeningLinkLines.Horizontal_Center:
					case RoughOpeningLinkLines.Horizontal_Bottom:
						{
							segs.Add(GetHorizontalSeg(arrow));
							break;
						}
				}
			}

			return segs;
		}

		override public bool HorizontalMirroredLink(System.Enum originalLink, out System.Enum newLink)
		{
			newLink = null;
			bool switchLink = false;

			// Only vertical links have a mirrored counterpart: left and right swap, and centre
			// maps to itself. Horizontal and foreign links return false, with newLink left null.
			if (originalLink is RoughOpeningLinkLines)
			{
				RoughOpeningLinkLines arrow = (RoughOpeningLinkLines)originalLink;
				switch (arrow)
				{
					case RoughOpeningLinkLines.Vertical_Left:
						{
							newLink = RoughOpeningLinkLines.Vertical_Right;
							switchLink = true;
							break;
						}
					case RoughOpeningLinkLines.Vertical_Right:
						{
							newLink = RoughOpeningLinkLines.Vertical_Left;
							switchLink = true;
							break;
						}
					case RoughOpeningLinkLines.Vertical_Center:
						{
							newLink = arrow;
							switchLink = true;
							break;
						}
				}
			}

			return switchLink;
		}

        override public List<HighlightInSimulator> PossibleHighlight
        {
            get
            {
                List<HighlightInSimulator> possible = new List<HighlightInSimulator>();

                // Once built, the opening offers six pickable lines: three vertical and three
                // horizontal. Each line carries a link back to this member and wraps the
                // fabricated polygon in a new PolygonN.
                Polygon4 fabPoly = this.FabricatedSimulatorPolys[0];
                if (HasBuildInformation)
                {
                    possible.Add(new HighlightInSimulator(GetVerticalSeg(RoughOpeningLinkLines.Vertical_Left), new SimulatorLink(this, RoughOpeningLinkLines.Vertical_Left), new PolygonN(fabPoly)));
                    possible.Add(new HighlightInSimulator(GetVerticalSeg(RoughOpeningLinkLines.Vertical_Center), new SimulatorLink(this, RoughOpeningLinkLines.Vertical_Center), new PolygonN(fabPoly)));
                    possible.Add(new HighlightInSimulator(GetVerticalSeg(RoughOpeningLinkLines.Vertical_Right), new SimulatorLink(this, RoughOpeningLinkLines.Vertical_Right), new PolygonN(fabPoly)));

                    possible.Add(new HighlightInSimulator(GetHorizontalSeg(RoughOpeningLinkLines.Horizontal_Bottom), new SimulatorLink(this, RoughOpeningLinkLines.Horizontal_Bottom), new PolygonN(fabPoly)));
                    possible.Add(new HighlightInSimulator(GetHorizontalSeg(RoughOpeningLinkLines.Horizontal_Center), new SimulatorLink(this, RoughOpeningLinkLines.Horizontal_Center), new PolygonN(fabPoly)));
                    possible.Add(new HighlightInSimulator(GetHorizontalSeg(RoughOpeningLinkLines.Horizontal_Top), new SimulatorLink(this, RoughOpeningLinkLines.Horizontal_Top), new PolygonN(fabPoly)));
                }

                return possible;
            }
        }

		override public bool SwitchOffsetDirection(System.Enum linkType)
		{
			// Rough opening links never switch their offset direction.
			return false;
		}

        /// <summary>
        /// Called to modify the properties without changing the symbology of this member.
        /// Will be called after mirroring.  Should only be called by template.
        /// </summary>
        /// <param name="props"></param>
        /// <returns></returns>
        internal override bool ApplyProperties(ICustomComponentMemberProperties props)
        {
            // Properties are applied only when they are rough-opening properties with the same
            // ComponentName as the current ones. Otherwise nothing changes and false is returned.
            if (props is CustomComponentRoughOpeningProperties &&
                props.ComponentName == properties.ComponentName)
            {
                properties = props as CustomComponentRoughOpeningProperties;
                return true;
            }

            return false;
        }

        protected override bool EquivalentProperties(ComponentTemplateBaseMember memToCheck)
        {
            // Members of other types are never equivalent. Members of the same type compare only
            // their properties objects, not their links.
            if (memToCheck is ComponentTemplateRoughOpeningMember)
                return this.properties.EquivalentProperties((memToCheck as ComponentTemplateRoughOpeningMember).properties);

            return false;
        }

        public override bool LineConstraintIsVertical(Enum linkChecking)
        {
            if (linkChecking is ComponentTemplateLink)
            {
                // The definition link constrains a vertical edge and the Top link a horizontal
                // one. Any other link reports false.
                switch ((ComponentTemplateLink)linkChecking)
                {
                    case ComponentTemplateLink.Top:
                        return false;
                    case ComponentTemplateLink.DefinitionLink:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces the given link with the new line and resets the member.
        /// </summary>
        /// <param name="linkToDefine"></param>
        /// <param name="newLine"></param>
        public override bool RedefineLine(Enum linkToDefine, SimulatorLink newLine)
        {
            // Defined openings refuse every redefinition. For other openings, a Top link can be
            // replaced only on a window whose top is the absolute top, while the definition link
            // can always be replaced.
            if (!properties.IsDefinedOpening
                && linkToDefine is ComponentTemplateLink)
            {
                switch ((ComponentTemplateLink)linkToDefine)
                {
                    case ComponentTemplateLink.Top:
                        if(properties.Type == Daldaren.Shared.DisplayProperties.RoughOpeningProperties.OpeningType.Window
                            && properties.DefiningWindowTop == Daldaren.Shared.DisplayProperties.ComponentBuilderDefiningWindowTopLocation.AbsoluteTop)
                        {
                            // Removing the key first lets Add put in the new line without a
                            // duplicate-key clash. ResetMember then rebuilds the member from the
                            // new link, and PreventDrawing is cleared so it is drawn again.
                            Links.Remove(ComponentTemplateLink.Top);
                            Links.Add(ComponentTemplateLink.Top, newLine);
                            ResetMember();
                            this.PreventDrawing = false;
                            return true;
                        }
                        break;
                    case ComponentTemplateLink.DefinitionLink:
                        Links.Remove(ComponentTemplateLink.DefinitionLink);
                        Links.Add(ComponentTemplateLink.DefinitionLink, newLine);
                        ResetMember();
                        this.PreventDrawing = false;
                        return true;
                }
            }

            return false;
        }

        public override SimulatorLink GetCurrentLink(System.Enum linkToGet)
        {
            // Both cases return a new SimulatorLink built from the stored link. Unknown link types
            // return null.
            if (linkToGet is ComponentTemplateLink)
            {
                switch ((ComponentTemplateLink)linkToGet)
                {
                    case ComponentTemplateLink.Top:
                        return new SimulatorLink(Links[ComponentTemplateLink.Top]);

                    case ComponentTemplateLink.DefinitionLink:
                        return new SimulatorLink(Links[ComponentTemplateLink.DefinitionLink]);
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a list of links that the link can not be redefined to.
        /// </summary>
        /// <param name="linkGetting"></param>
        /// <returns></returns>
        public override List<SimulatorLink> GetUnlinkableLines(Enum linkGetting)
        {
            List<SimulatorLink> unlinkable = new List<SimulatorLink>();
            if (linkGetting is ComponentTemplateLink)
            {
                switch ((ComponentTemplateLink)linkGetting)
                {
                    // Neither link may be redefined onto the other: Top can never take the
                    // definition line. The definition link is kept off the Top line only when a
                    // Top link is in use, on snap-line windows.
                    case ComponentTemplateLink.Top:
                    {
                        unlinkable.Add(new SimulatorLink(Links[ComponentTemplateLink.DefinitionLink]));
                        break;
                    }
                    case ComponentTemplateLink.DefinitionLink:
                    {
                        // For a window, they have a snap point, so to specify where the height hook should go they have to select the bottom line
                        if (properties.Type == Daldaren.Shared.DisplayProperties.RoughOpeningProperties.OpeningType.Window
                            && properties.DefiningWindowTop == Daldaren.Shared.DisplayProperties.ComponentBuilderDefiningWindowTopLocation.AbsoluteTop)
                        {
                            unlinkable.Add(new SimulatorLink(Links[ComponentTemplateLink.Top]));
                        }
                        break;
                    }
                }
            }

            return unlinkable;
        }

	    public override void MirrorMember()
	    {
	        // After the base mirroring, Inner and Outer swap, so the definition line ends up on
	        // the other side of the opening. Center needs no change.
	        base.MirrorMember();

            switch (properties.Justification)
            {
                case Daldaren.Shared.DisplayProperties.ComponentJustification.Inner:
                    properties.Justification = Daldaren.Shared.DisplayProperties.ComponentJustification.Outer;
                    break;
                case Daldaren.Shared.DisplayProperties.ComponentJustification.Outer:
                    properties.Justification = Daldaren.Shared.DisplayProperties.ComponentJustification.Inner;
                    break;
            }
        }

        public override string GetPlanViewLabelString()
        {
            return properties.Label;
        }

        public override Type LabelTypeSettings(ViewType view)
        {
            return typeof(Daldaren.Shared.DisplayProperties.DisplayRoughOpeningLabelSettings);
        }

        public override Mask GetLabelSwitchMask(ViewType view, IWoodWall parentWall)
        {
            // Elevation labels follow the parent wall's opening label mask and bottom-view labels
            // use the cached bottom plate mask. Every other view uses the base class's mask.
            switch (view)
            {
                case ViewType.ElevationView:
                    return parentWall.OpeningLabelSwitchMask;
                case ViewType.BottomView:
                    return Daldaren.Woodwall.Utilities.DrawingMaskCache.BottomPlateViewLabels;
            }

            return base.GetLabelSwitchMask(view, parentWall);
        }

        public override void LabelPropertyChanged(ILabel currentLabel, ILabelProperties newLabelProperties)
        {
            // Each label value is assigned only when it differs, so unchanged values are not
            // written again.
            if (currentLabel.Text != newLabelProperties.Text)
                currentLabel.Text = newLabelProperties.Text;

            if (currentLabel.LockedFlag != newLabelProperties.LockedFlag)
                currentLabel.LockedFlag = newLabelProperties.LockedFlag;
        }

        #endregion methods
        #region build information

        private bool FabricateWindowWithSnapLine()
        {
            // Builds the polygon down from the offset Top link lines, then derives the stored
            // height from where the side lines meet those top lines. The height is updated even
            // when fabrication fails.
            bool fabbed =  FabricateOpening(GetTopLinkLines());
            UpdateMemberHeight();
            return fabbed;
        }

        private bool FabricateOpening()
        {
            List<LineSeg> testSegs = new List<LineSeg>();
            // A window's top is a horizontal line at the top height plus the extra framing height.
            // With a top height of 80 and an additional height of 1.5, the line sits at y=81.5.
            // Other openings offset each of the parent template's absolute-bottom core lines by
            // the top height.
            if (properties.ComponentType == Daldaren.Shared.DisplayProperties.ComponentBuilderOpeningType.Window)
            {
                FPoint pntToUse = new FPoint(0.0f, properties.RoughOpeningTopHeight + additionalHoleHeight);
                testSegs.Add(pntToUse.HorizontalLine().GetASegment());
            }
            else
            {
                foreach (LineSeg seg in ParentTemplate.ResolveCoreLine(CustomComponentCoreLinks.AbsoluteBottom))
                {
                    testSegs.Add(seg.ParallelDis(properties.RoughOpeningTopHeight));
                }
            }

            return FabricateOpening(testSegs);
        }

        private bool FabricateOpening(List<LineSeg> topLines)
		{
            // Left and right stay null for a justification outside the three cases below.
            LineEq left = null;
            LineEq right = null;
            float printWidth = properties.RoughOpeningWidth;
			Daldaren.Shared.DisplayProperties.ComponentJustification justification = properties.Justification;
			switch(justification)
			{
			    case Daldaren.Shared.DisplayProperties.ComponentJustification.Inner:
			    {
					// For Inner, the definition line is the left side and the right side lies one
					// width further along. With a width of 36 and the definition line at x=10, the
					// sides are x=10 and x=46.
					left = new LineEq(Links[ComponentTemplateLink.DefinitionLink].GetLinkLines()[0]);
					right = left.ParallelDis(printWidth);
			        break;
			    }
				case Daldaren.Shared.DisplayProperties.ComponentJustification.Outer:
				{
					right = new LineEq(Links[ComponentTemplateLink.DefinitionLink].GetLinkLines()[0]);
					left = right.ParallelDis(-printWidth);
					break;
				}
                case Daldaren.Shared.DisplayProperties.ComponentJustification.Center:
			    {
                    LineEq centerLine = new LineEq(Links[ComponentTemplateLink.DefinitionLink].GetLinkLines()[0]);
                    // For Center, each side lies half the width from the definition line. A width
                    // of 36 and a centre at x=28 give sides at x=10 and x=46.
                    right = centerLine.ParallelDis(printWidth / 2.0f);
                    left = centerLine.ParallelDis(-printWidth / 2.0f);
			        break;
                }
			}

            List<LineSeg> bottomLines = new List<LineSeg>();
            foreach (LineSeg seg in topLines)
            {
                // Each bottom line is its top line shifted by minus the opening height. A top at
                // y=81.5 and a height of 48 give a bottom at y=33.5.
                bottomLines.Add(seg.ParallelDis(-properties.RoughOpeningHeight));
            }

            FPoint intOne = null;
            FPoint intTwo = null;
            FPoint intThre = null;
            FPoint intFour = null;
            LineSeg intSeg;
            
            // All four corners must be found; if any intersection fails, no polygon is added and
            // false is returned. The corners are passed in the order top-left, top-right,
            // bottom-right, bottom-left.
            if(FindEqIntersect(topLines, left, out intSeg, out intOne)
                && FindEqIntersect(topLines, right, out intSeg, out intTwo)
                && FindEqIntersect(bottomLines, left, out intSeg, out intThre)
                && FindEqIntersect(bottomLines, right, out intSeg, out intFour))
            {
                FabricatedSimulatorPolys.Add(new Polygon4(intOne, intTwo, intFour, intThre));
                return true;
            }

            return false;
		}

        private LineSeg GetVerticalSeg(RoughOpeningLinkLines linkToGet)
        {
            // Without a fabricated polygon, this returns a default LineSeg instead of reading
            // FabricatedSimulatorPolys.
            if (HasBuildInformation)
            {
                Polygon4 fabPoly = this.FabricatedSimulatorPolys[0];

                switch (linkToGet)
                {
                    case RoughOpeningLinkLines.Vertical_Center:
                        {
                            LineSeg left = fabPoly.GetSideSegment(Polygon4.SideType.Left);
                            LineSeg right = fabPoly.GetSideSegment(Polygon4.SideType.Right);

                            // The centre line runs from the lowest Y to the highest Y of both side
                            // segments, so it spans the full height even if the sides differ. Its
                            // X lies halfway between the sides' start points; sides at x=10 and
                            // x=46 give midX=28.
                            float startY = (float)Math.Min(Math.Min(left.StartPoint.Y, left.EndPoint.Y
                                                          ), Math.Min(right.StartPoint.Y, right.EndPoint.Y));

                            float endY = (float)Math.Max(Math.Max(left.StartPoint.Y, left.EndPoint.Y
                                                             ), Math.Max(right.StartPoint.Y, right.EndPoint.Y));

                            float midX = left.StartPoint.X + (right.StartPoint.X - left.StartPoint.X) / 2.0f;

                            return new LineSeg(new FPoint(midX, startY), new FPoint(midX, endY));
                        }
                    case RoughOpeningLinkLines.Vertical_Left:
                        return fabPoly.GetSideSegment(Polygon4.SideType.Left);
                    case RoughOpeningLinkLines.Vertical_Right:
                        return fabPoly.GetSideSegment(Polygon4.SideType.Right);
                }
            }

            return new LineSeg();
        }

        private LineSeg GetHorizontalSeg(RoughOpeningLinkLines linkToGet)
        {
            if (HasBuildInformation)
            {
                // The centre line spans from the smallest X to the largest X of the two sides
                // fetched below. Its Y lies halfway between their start points; start Ys of 81.5
                // and 33.5 give midY=57.5.
                Polygon4 fabPoly = this.FabricatedSimulatorPolys[0];

                switch (linkToGet)
                {
                    case RoughOpeningLinkLines.Horizontal_Center:
                        {
                            LineSeg top = fabPoly.GetSideSegment(Polygon4.SideType.Left);
                            LineSeg bottom = fabPoly.GetSideSegment(Polygon4.SideType.Right);

                            float startX = (float)Math.Min(Math.Min(top.StartPoint.X, top.EndPoint.X
                                                          ), Math.Min(bottom.StartPoint.X, bottom.EndPoint.X));

                            float endX = (float)Math.Max(Math.Max(top.StartPoint.X, top.EndPoint.X
                                                             ), Math.Max(bottom.StartPoint.X, bottom.EndPoint.X));

                            float midY = top.StartPoint.Y + (bottom.StartPoint.Y - top.StartPoint.Y) / 2.0f;

                            return new LineSeg(new FPoint(startX, midY), new FPoint(endX, midY));
                        }
                    case RoughOpeningLinkLines.Horizontal_Top:
                        return fabPoly.GetSideSegment(Polygon4.SideType.Left);
                    case RoughOpeningLinkLines.Horizontal_Bottom:
                        return fabPoly.GetSideSegment(Polygon4.SideType.Right);
                }
            }

            return new LineSeg();
        }

        public void MakeDefinedOpening()
		{
			// Marking the opening as defined blocks deletion and redefinition, empties
			// RedefineCenterPoints and switches it to the defined colour.
			properties.IsDefinedOpening = true;
		}

		/// <summary>
		/// Provided polygons to simulator, to a certain extent.  After this is called, either the polygons are filled, or the 
		/// member is no longer resolvable.
		/// </summary>
		/// <param name="inWall"></param>
		/// <param name="facilityAccessor"></param>
		/// <returns>True if the fabrication succeeded, false if fabrication did not occur because of an issue</returns>
		public override bool FabricateSimulatorMember(bool inWall, IFacilityAccessor facilityAccessor)
		{
            // A member that already has build information returns true without being fabricated
            // again. A member that cannot be resolved returns false.
            bool hasOpening = this.HasBuildInformation;

		    if (!hasOpening && CanMemberBeResolved())
			{
                // Only windows whose top is the absolute top are built from the Top snap link. All
                // other openings are built from RoughOpeningTopHeight.
                if (properties.ComponentType == Daldaren.Shared.DisplayProperties.ComponentBuilderOpeningType.Window
                    && properties.DefiningWindowTop == Daldaren.Shared.DisplayProperties.ComponentBuilderDefiningWindowTopLocation.AbsoluteTop)
				{
					hasOpening = FabricateWindowWithSnapLine();
				}
				else
				{
					hasOpening = FabricateOpening();
				}
			}

            return hasOpening;
        }

        private List<LineSeg> GetTopLinkLines()
        {
            // Every line of the Top link is shifted by TopLinkOffset before use, and the result
            // holds one offset line for each link line. The caller must make sure a Top link
            // exists.
            List<LineSeg> backTopLines = Links[ComponentTemplateLink.Top].GetLinkLines();
            List<LineSeg> backTopLinesOffset = new List<LineSeg>();
            foreach (LineSeg backTop in backTopLines)
            {
                backTopLinesOffset.Add(backTop.ParallelDis(properties.TopLinkOffset));
            }

            return backTopLinesOffset;
        }

		internal void UpdateMemberHeight()
		{
            // The height is recomputed only for snap-line windows whose Top and definition links
            // both resolve. In every other case the stored height is left unchanged.
            if (properties.Type == Daldaren.Shared.DisplayProperties.RoughOpeningProperties.OpeningType.Window
                && properties.DefiningWindowTop == Daldaren.Shared.DisplayProperties.ComponentBuilderDefiningWindowTopLocation.AbsoluteTop
                && Links[ComponentTemplateLink.Top].CanLinkBeResolved
                && Links[ComponentTemplateLink.DefinitionLink].CanLinkBeResolved)
			{
                // The side lines are built exactly as in FabricateOpening, so the height matches
                // the polygon's sides.
                LineEq left = null;
                LineEq right = null;
                float printWidth = properties.RoughOpeningWidth;
                switch (properties.Justification)
                {
                    case Daldaren.Shared.DisplayProperties.ComponentJustification.Inner:
                        {
                            left = new LineEq(Links[ComponentTemplateLink.DefinitionLink].GetLinkLines()[0]);
                            right = left.ParallelDis(printWidth);
                            break;
                        }
                    case Daldaren.Shared.DisplayProperties.ComponentJustification.Outer:
                        {
                            right = new LineEq(Links[ComponentTemplateLink.DefinitionLink].GetLinkLines()[0]);
                            left = right.ParallelDis(-printWidth);
                            break;
                        }
                    case Daldaren.Shared.DisplayProperties.ComponentJustification.Center:
                        {
                            LineEq centerLine = new LineEq(Links[ComponentTemplateLink.DefinitionLink].GetLinkLines()[0]);
                            right = centerLine.ParallelDis(printWidth / 2.0f);
                            left = centerLine.ParallelDis(-printWidth / 2.0f);
                            break;
                        }
                }

                LineSeg intSeg;
                FPoint intOne = null;
                FPoint intTwo = null;

                List<LineSeg> topLines = GetTopLinkLines();
                // The lower of the two points where the sides meet the top lines becomes the
                // height. Intersections at y=82 and y=80 give SetHeight(80).
                if (FindEqIntersect(topLines, left, out intSeg, out intOne)
                    && FindEqIntersect(topLines, right, out intSeg, out intTwo))
                {
                    properties.SetHeight(Math.Min(intOne.Y, intTwo.Y));
                }
			}
		}
		#endregion build information
	}
}
