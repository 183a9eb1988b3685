/*
 * Supplies an opening assembly's data to XML export, reporting, labeling and structural analysis.
 * It builds tag-keyed export tables and extra XML nodes, header material, fastener and display
 * data, label masks and positions taken from the contained rough opening, and structural heights,
 * extents and plan polygons taken from the parent wall's geometry. Nearly every value is
 * recomputed on each read from Properties, the rough opening, the header and the parent wall, so
 * those must be set before these members are read. Header edits made through
 * SetHeaderDisplayProperties are copied to the other openings on a shared header and then reported
 * to each parent wall as change notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using LormeNix.DesignRules;
using LormeNix.Design;
using Lormenix.Design;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.FabricatedItems;
using Daldaren.Global;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ModeledTrussNS;
using Daldaren.PlanChecker;
using Daldaren.RegData;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.ServiceManager.Factory;
using Daldaren.ServiceManager.Metrics;
using Daldaren.Shared;
using Daldaren.Shared.DelegateCommands;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingHelpers;
using Daldaren.Shared.Forms;
using Daldaren.Shared.Interfaces;
using Daldaren.Shared.XmlModel;
using Daldaren.SuiteHelpers;
using static Daldaren.SuiteHelpers.Facilities;
using Daldaren.TruFraming;
using Daldaren.Woodwall.Utilities;
using Daldaren.XmlModel;
using LormeNix.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// Wood Wall Opening Assembly
    /// </summary>
    public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly
    {
        /// <summary>
        /// Gets the TBK properties.
        /// </summary>
        /// <value>The TBK properties.</value>
        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Hashtable TBKProperties
        {
            // Builds a new tag-to-value table on every read. Most values are strings, but the
            // offset location is a float and the header material type is an int, so consumers
            // cannot assume every value is a string.
            get
            {
                string headerConfig;
                // The header configuration code is "1" for a solid header style and "7" for any
                // other style.
                if (Properties.HeaderStyleProps.IsSolidHeaderStyle)
                {
                    headerConfig = "1";
                }
                else
                {
                    headerConfig = "7";
                }

                // The opening centre's reference location is turned into a point on the wall's
                // reference segment and projected onto the primary line. Its distance is then
                // measured from the left-end point of the longest primary segment. Abs keeps the
                // offset non-negative whichever way the segment runs.
                float offsetLocation = System.Math.Abs(parentWall.LongestPrimarySeg()[(int)parentWall.LeftEnd].Distance(
                    parentWall.PrimaryLine.Project(
                        parentWall.RefSegment.FindPointDistFromEnd(roughOpening.CenterReferenceLocation))));

                // These defaults are kept when Header is not a WoodWallHeader, including when it
                // is null: empty plies, material ID and name, material type 1, and rotated flag
                // "2".
                string headerPlies = "";
                string headerMaterialID = "";
                int headerMaterialType = 1;
                string materialRotated = "2";
                string materialName = "";
                WoodWallHeader wallHeader = Header as WoodWallHeader;
                if (wallHeader != null)
                {
                    headerPlies = wallHeader.Ply.ToString();
                    headerMaterialID = wallHeader.MaterialSelection.SelectedInstanceMaterial.AlternateID;
                    materialName = wallHeader.MaterialSelection.SelectedMaterialName;
                    // Maps the header manufacturer's brand source to a numeric type: proprietary
                    // gives 2, partner or affiliate gives 1, and any other source gives 3.
                    switch (Branding.GetMaterialSource(wallHeader.MaterialSelection.SelectedInstanceMaterial.Manufacturer.ID))
                    {
                        case Brand.Proprietary:
                            headerMaterialType = 2;
                            break;
                        case Brand.Partner:
                        case Brand.Affiliate:
                            headerMaterialType = 1;
                            break;
                        default:
                            headerMaterialType = 3;
                            break;
                    }

                    // The rotated flag follows the same "1" for yes and "2" for no convention that
                    // the share-header flags use below.
                    if (wallHeader.MaterialSelection.SelectedInstanceMaterial.IsRotated)
                    {
                        materialRotated = "1";
                    }
                }

                // A door opening type writes "1" and every other type writes "2". The header
                // height comes from the display properties' true opening top height, not from the
                // rough opening's own properties.
                return new System.Collections.Hashtable()
                {
                    {"XML_V3_ID", this.ID.ToString()},
                    {"XML_V3_LABEL", this.roughOpening.Label.Text},
                    {
                        "XML_V3_TYPE",
                        this.roughOpening.Properties.Type ==
                        RoughOpeningProperties.OpeningType.Door
                            ? "1"
                            : "2"
                    },
                    {
                        "XML_V3_HEADER_HEIGHT",
                        DisplayOpeningAssemblyProperties.DisplayedRoughProps.ContainedProps.TrueOpeningTopHeight.ToString()
                    },
                    {"XML_V3_ROUGH_WIDTH", this.roughOpening.Properties.RoughOpeningWidth.ToString()},
                    {"XML_V3_ROUGH_HEIGHT", this.roughOpening.Properties.RoughOpeningHeight.ToString()},
                    {"XML_V3_OFFSET_LOCATION", offsetLocation},
                    {"XML_V3_HEADER_MATERIAL", headerMaterialID},
                    {"XML_V3_HEADER_MATERIAL_TYPE", headerMaterialType},
                    {"XML_V3_MATERIAL_NAME", materialName},
                    {"XML_V3_MATERIAL_ROTATED", materialRotated},
                    {"XML_V3_HEADER_CONFIG", headerConfig},
                    {"XML_V3_SHARE_HEADER_FLAG", ShareHeader ? "1" : "2"},
                    {"XML_V3_CONTAIN_SHARED_HEADER", ContainSharedHeader ? "1" : "2"},
                    {"XML_V3_HEADER_PLIES", headerPlies},
                    {"XML_V3_LEFT_TRIMMER_PLIES", this.Properties.TrimmerPly.StartPly.ToString()},
                    {"XML_V3_RIGHT_TRIMMER_PLIES", this.Properties.TrimmerPly.EndPly.ToString()},
                    {"XML_V3_LEFT_KINGSTUD_PLIES", this.Properties.KingStudPly.StartPly.ToString()},
                    {"XML_V3_RIGHT_KINGSTUD_PLIES", this.Properties.KingStudPly.EndPly.ToString()}
                };
            }
        }

        /// <inheritDoc/>
        [System.Xml.Serialization.XmlIgnore]
        public bool XMLDraw
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the TBK other nodes.
        /// </summary>
        /// <value>The TBK other nodes.</value>
        [System.Xml.Serialization.XmlIgnore]
        public String TBKOtherNodes
        {
            get
            {
                // Dependent-opening elements are written only when this opening both shares a
                // header and contains the shared one. One self-closing element carrying the
                // dependent's ID is written for each dependent opening.
                System.Text.StringBuilder dependentNodesBuilder = new StringBuilder();
                if (this.ContainSharedHeader && ShareHeader)
                {
                    foreach (OpeningAssembly dependentOpening in DependentOpenings)
                    {
                        dependentNodesBuilder.Append("<XML_V3_DEPENDENT_OPENINGS XML_V3_ID=\"" + dependentOpening.ID.ToString() + "\" />");
                    }
                }

                // Returns null rather than an empty string when nothing was written, which
                // includes a containing opening that has no dependents.
                if (dependentNodesBuilder.Length > 0)
                {
                    return dependentNodesBuilder.ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        ///<inheritDoc/>
        [System.Xml.Serialization.XmlIgnore]
        public string XMLTag
        {
            get
            {
                return "XML_V3_OPENING";
            }
        }

        /// <inheritDoc/>
        public string XMLPlaneCutAttribute(Enum lineID)
        {
            // Every line ID gets an empty attribute, so this opening adds no plane-cut data.
            return "";
        }

        #region IExposeReportableEngineeredComponents Members

        /// <inheritDoc/>
        [System.Xml.Serialization.XmlIgnore]
        public ReportableEngineeredComponentCollection ReportableEngineeredComps
        {
            get
            {
                ReportableEngineeredComponentCollection reportableEngineeredComponentCollection = new ReportableEngineeredComponentCollection();

                // Gathers every ILoadedComponent found beneath this assembly. Only those that also
                // implement IReportable are wrapped together with their member problem; the others
                // are skipped.
                foreach (ILoadedComponent loadedComponent in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(ILoadedComponent), false))
                {
                    if (loadedComponent is IReportable)
                    {
                        IReportable reportable = loadedComponent as IReportable;
                        ReportableEngineeredComponent reportableEngineeredComponent = new ReportableEngineeredComponent(reportable, loadedComponent.MemberProblem);
                        reportableEngineeredComponentCollection.Add(reportableEngineeredComponent);
                    }
                }

                return reportableEngineeredComponentCollection;
            }
        }

        #endregion

        /// <inheritDoc/>
        public Polygon4 HeaderCenter2DPoly
        {
            get
            {
                // The height is the actual depth of the opening's header material. When no header
                // material is set, a default header selection for the root organization is used,
                // so the polygon has a height even before a material is chosen.
                float headerHeight = 0;
                if (Properties.HeaderMaterial != null)
                {
                    headerHeight = Properties.HeaderMaterial.SelectedInstanceMaterial.ActualDepth;
                }
                else
                {
                    headerHeight = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers_Header, RootOrganization.Id).SelectedInstanceMaterial.ActualDepth;
                }

                float headerWidth = HeaderWidth;
                // Builds an axis-aligned rectangle from the origin. For example, a width of 36 and
                // a depth of 9.25 give corners (0,0), (36,0), (36,9.25) and (0,9.25).
                return new Polygon4(0, 0, headerWidth, 0, headerWidth, headerHeight, 0, headerHeight, 0.0001f);
            }
        }

        /// <inheritDoc/>
        public float HeaderWidth
        {
            get
            {
                Region2DCollection headerRegions = HeaderRegions;
                // The width spans from the start-most to the end-most X of all header regions
                // together. For example, regions covering 10–22 and 20–46 give a width of 36.
                return headerRegions.EndMostX - headerRegions.StartMostX;
            }

        }

        ///<inheritDoc/>
        public DesignMaterialSelection DesignMaterialForHeader
        {
            get
            {
                return Properties.HeaderMaterial;
            }
            set
            {
                // The check compares references, so assigning the same instance does nothing and
                // skips the refresh. A different instance with equal content still triggers the
                // refresh.
                if (!ReferenceEquals(Properties.HeaderMaterial, value))
                {
                    Properties.HeaderMaterial = value;
                    // refresh design information for header style properties
                    RefreshHeaderStylePropertiesMaterials();

                }
            }
        }

        /// <summary>
        /// Refreshes the header style properties materials.
        /// </summary>
        private void RefreshHeaderStylePropertiesMaterials()
        {
            // Runs only when a header is required, a parent wall exists to supply the block
            // material picker, and the style properties are a concrete HeaderStyleProperties. Each
            // style member then receives the current header, filler, block, cap and sill
            // materials.
            if (RequiresHeader && parentWall != null && Properties.HeaderStyleProps is HeaderStyleProperties)
            {
                foreach (HeaderStyleMemberProperties member in Properties.HeaderStyleProps)
                {
                    ((HeaderStyleProperties)Properties.HeaderStyleProps).SetupMaterials(member, properties.HeaderMaterial, properties.FillerMaterial, parentWall.Materials.BlockMaterialPicker, properties.HeaderCapMaterial, properties.HeaderSillMaterial);
                }
            }
        }

        /// <inheritDoc/>
        public MemberProblemType HeaderProblemType
        {
            get
            {
                OpeningAssemblyProperties props = Properties;

                // for SB header we need to set the problem type to Mixed so when user toggle the members the mixed lumber algorithm will fix the error. 
                if (props.IncludeHeader && props.HeaderStyleProps.IsSolidHeaderStyle)
                {
                    return MemberProblemType.Mixed_Lumber;
                }
                // All other cases, including a solid style when the header is not included, use
                // the plain Header problem type.
                return MemberProblemType.Header;
            }
        }

        ///<inheritDoc/>
        public UsageCategory UsageCategory { get { return UsageCategory.Wall; } }


        public PreferredFastener Fastener
        {
            // Taken directly from the wall header properties; FastenerManufacturer below picks a
            // specific manufacturer only when this value is the header fastener.
            get { return Properties.WallHeaderProperties.PreferredFastener; }
        }

        public PreferredManufacturer FastenerManufacturer
        {
            get
            {
                // A fastener manufacturer is chosen only for the header fastener. Every other
                // fastener, and any manufacturer not listed, falls back to LormeNix.
                if (Fastener == PreferredFastener.HeaderFastener)
                {
                    switch (Properties.WallHeaderProperties.PreferredFastenerManufacturer)
                    {
                        case Daldaren.Shared.FastenerManufacturer.PechMan:
                            return PreferredManufacturer.PechMan;
                        case Daldaren.Shared.FastenerManufacturer.Agro:
                            return PreferredManufacturer.Agro;
                        case Daldaren.Shared.FastenerManufacturer.Elco:
                            return PreferredManufacturer.Elco;
                        default:
                            return PreferredManufacturer.LormeNix; 
                    }
                }
                return PreferredManufacturer.LormeNix;
            }
        }

        /// <summary>
        /// Sets the label mask for the header.
        /// </summary>
        /// 
        /// <param name="label">Label to set mask for.</param>
        public void SetHeaderLabelMask(ILabel label)
        {
            // The masks depend on two parent-wall flags, load bearing and field framed. ParentWall
            // must implement IWoodWall, or the cast throws.
            bool structural = this.ParentWall.IsLoadBearing;
            bool fieldframe = ((IWoodWall)this.ParentWall).IsFieldFramed;
            label.Mask = DrawingMaskCache.HeaderLabels(structural, fieldframe);
            label.DesignTagMask = DrawingMaskCache.HeaderDesignTags(structural, fieldframe);

        }

        /// <summary>
        /// Gets the header report messages.
        /// </summary>
        /// <returns></returns>
        public string[] GetHeaderReportMessages()
        {
            string[] result = null;
            // Returns null, not an empty array, when no dependent opening was modified by the
            // user, so callers must check for null. Otherwise the result holds a single fixed
            // note.
            if (DependantOpeningsUserModified())
            {
                result = new string[] { "Note: Manual editing has occurred for header. Please verify member report." };
            }

            return result;
        }

        /// <summary>
        /// Gets the header display properties.
        /// </summary>
        /// <returns></returns>
        public IDisplayHeaderProperties GetHeaderDisplayProperties()
        {
            IDesignStatusResults results = null;
            // Design results are taken only when the header's member problem is a solid problem.
            // In that case the header's cut length is first written into the bracing properties,
            // so the display properties built below carry the current length.
            if (Header?.MemberProblem is IMemberProblemSolid problemSolid)
            {
                results = problemSolid.Solution;
                Properties.WallHeaderProperties.CustomMemberBracingProperties.MemberLength = Header.CutLength;
            }

            // The results stay null when there is no header or when its problem is not a solid
            // one.
            return new DisplayHeaderProperties(HeaderProperties.NewInstance(Properties.WallHeaderProperties), results, Properties.IncludeHeader);
        }

        /// <summary>
        /// Gets properties of this header.
        /// </summary>
        public HeaderProperties HeaderProperties
        {
            get { return Properties.WallHeaderProperties; }
        }

        /// <summary>
        /// Gets the header style of the header
        /// </summary>
        public string HeaderStyle
        {
            get { return Properties.WallHeaderProperties.HeaderStyleProps.Name; }
        }

        /// <summary>
        /// Sets the header display properties.
        /// </summary>
        /// <param name="modifiedProperties">The modified properties.</param>
        /// <param name="refabricateWall"></param>
        public void SetHeaderDisplayProperties(IDisplayHeaderProperties modifiedProperties, EntityChangeType changeType, out bool refabricateWall)
        {
            // The cast throws if the caller passes a different IDisplayHeaderProperties
            // implementation.
            var disHeaderProp = (DisplayHeaderProperties)modifiedProperties;
            if (ShareHeader)
            {
                // On a shared header, the edit is applied to the containing opening and all its
                // dependents so they stay consistent. This opening is skipped in the loop because
                // it is updated after the loop.
                var openingContainingSharedHeader = OpeningContainingSharedHeader;
                if (openingContainingSharedHeader != null)
                {
                    var allOpenings = new EntityCollection(((IContainHeaderInfo)openingContainingSharedHeader).DependentOpenings);
                    allOpenings.Add((OpeningAssembly)openingContainingSharedHeader);
                    foreach (OpeningAssembly opening in allOpenings)
                    {
                        if (opening != this)
                        {
                            opening.Properties.WallHeaderProperties = HeaderProperties.NewInstance(disHeaderProp.HeaderProperties);
                            // sync other opening members to set header
                            opening.Properties.FillerMaterial = NonDesignMaterialSelection.NewInstance(disHeaderProp.HeaderProperties.HeaderFillerMaterial);
                            opening.Properties.HeaderSillMaterial = NonDesignMaterialSelection.NewInstance(disHeaderProp.HeaderProperties.HeaderSillMaterial);
                            opening.Properties.HeaderCapMaterial = NonDesignMaterialSelection.NewInstance(disHeaderProp.HeaderProperties.HeaderCapMaterial);
                            opening.BuildOnPrimary = disHeaderProp.HeaderProperties.FabricateHeaderFromPrimarySide;
                            // Each other opening notifies its own parent wall twice: first
                            // ChildModified, then the caller's change type.
                            opening.ParentWall.EntityChanged(opening, EntityChangeType.ChildModified);
                            opening.ParentWall.EntityChanged(opening, changeType);
                        }
                    }
                }
            }

            // This opening is updated whether or not it shares a header.
            Properties.WallHeaderProperties = HeaderProperties.NewInstance(disHeaderProp.HeaderProperties);

            // sync other opening members to set header
            Properties.FillerMaterial = NonDesignMaterialSelection.NewInstance(disHeaderProp.HeaderProperties.HeaderFillerMaterial);
            Properties.HeaderSillMaterial = NonDesignMaterialSelection.NewInstance(disHeaderProp.HeaderProperties.HeaderSillMaterial);
            Properties.HeaderCapMaterial = NonDesignMaterialSelection.NewInstance(disHeaderProp.HeaderProperties.HeaderCapMaterial);
            BuildOnPrimary = disHeaderProp.HeaderProperties.FabricateHeaderFromPrimarySide;

            // The wall is notified three times in this order: ChildModified for this opening, the
            // caller's change type for this opening, then the caller's change type for the header.
            // refabricateWall is always set to true.
            this.ParentWall.EntityChanged(this, EntityChangeType.ChildModified);
            this.ParentWall.EntityChanged(this, changeType);
            this.ParentWall.EntityChanged(Header, changeType);
            refabricateWall = true;
            
        }

        #region ILabeledEntity Members

        /// <inheritDoc/>
        public ILabel Label
        {
            get
            {
                // The label lives on the rough opening; this assembly only forwards to it.
                return roughOpening.Label;
            }
            set
            {
                roughOpening.Label = value;
            }
        }

        /// <inheritDoc/>
        public override string EntityLabelType
        {
            get
            {
                return roughOpening.EntityLabelType;
            }
        }

        /// <inheritDoc/>
        public override System.Type LabelSettingsType
        {
            get
            {
                return roughOpening.LabelSettingsType;
            }
        }

        /// <inheritDoc/>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            // Plan-view labels use the rough opening's constraint segment.
            if (label.ViewTypeCreatedIn == ViewType.Plan)
            {
                return roughOpening.GetLabelPositionConstraintSegment(vt, parentWall as CommonWall);
            }
            else if (label.ViewTypeCreatedIn == ViewType.Elevation &&
                label.SubViewCreatedIn == SubViewType.BottomPlateView)
            {
                // Bottom-plate elevation labels slide along a horizontal segment at the anchor's
                // Y, spanning the opening extents. The segment is mirrored when the wall's
                // elevation starts at its right end. Labels from any other view get null.
                float minValue, maxValue;
                GetOpeningExtents(out minValue, out maxValue);

                LineSeg elevationLineSeg = new LineSeg(minValue, label.Anchor.Y, maxValue, label.Anchor.Y);
                if (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
                {
                    elevationLineSeg = ((IElevationViewCommonWall)ParentWall).MirrorElevation(elevationLineSeg);
                }
                return elevationLineSeg;
            }
            return null;
        }


        public bool IsMyLabel(ILabel labelArg)
        {
            // Searches the labels of all views, so a label from any view counts as belonging to
            // this opening.
            return GetLabelsForView(ViewType.AllViews, false).Contains(labelArg);
        }

        /// <inheritDoc/>
        public LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            // The rough opening's plan and elevation labels use its own default locations.
            if (labelArg == roughOpening.Label || labelArg == roughOpening.ElevationLabel)
            {
                return roughOpening.GetDefaultLabelLocation(parentWall as CommonWall, labelArg);
            }
            else if (labelArg == bottomPlateViewLabel)
            {
                // The bottom-plate label is placed at the midpoint of the opening extents. For
                // example, extents 24 and 60 give X = 42. Y is left at 0, and the point goes to
                // the wall's elevation label positioning.
                float minValue, maxValue;
                GetOpeningExtents(out minValue, out maxValue);
                PointF elevIntersct = new PointF();
                elevIntersct.X = (minValue + maxValue) / 2;
                return parentWall.SetElevationLabelPosition(labelArg, elevIntersct);
            }
            // Any label this opening does not own gets null.
            return null;
        }

        /// <inheritDoc/>
        public void UpdateLabel()
        {
            // Positions are reset first, then every label's mask is set again. Bottom-plate labels
            // get the fixed bottom-plate mask, and all other labels get the wall's opening label
            // mask.
            ResetLabelPositions(ViewType.AllViews);

            foreach (ILabel label in GetLabelsForView(ViewType.AllViews, false))
            {
                if (label.SubViewCreatedIn == SubViewType.BottomPlateView)
                {
                    label.Mask = DrawingMaskCache.BottomPlateViewLabels;
                }
                else
                {
                    label.Mask = parentWall.OpeningLabelSwitchMask;
                }
            }
        }

        #endregion

        #region IUpdateCSBelowMe Members
        /// <inheritDoc/>
        public bool UpdateCSBelowMe
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region IStructural2 Members

        /// <inheritDoc/>
        bool IStructural.CanProvideExternalCeilingSupport
        {
            get
            {
                return false;
            }
        }

        ///<inheritDoc/>
        public string GetLabel()
        {
            // Returns the rough opening label's text through Label.
            return Label.Text;
        }

        ///<inheritDoc/>
        public IAllowTrussInput AutoEndTrussInputEntity
        {
            get
            {
                return null;
            }
        }

        /// <inheritDoc/>
        public float BottomHeight
        {
            get
            {
                float leftHeadEndX = 0;
                float rightHeadEndX = 0;

                // Samples the wall's local bottom height at both ends of the complete header
                // extents, takes the lower value, and adds the level height. For example, level
                // 100 with local heights 0 and 2 gives 100.
                GetCompleteHeaderExtents(out leftHeadEndX, out rightHeadEndX);
                float leftHeadHeight = parentWall.BottomHeightLocal(leftHeadEndX, true);
                float rightHeadHeight = parentWall.BottomHeightLocal(rightHeadEndX, true);

                return parentWall.LevelHeight + System.Math.Min(leftHeadHeight, rightHeadHeight);
            }
        }

        /// <inheritDoc/>
        public float TopHeight
        {
            get
            {
                // An opening that shares but does not contain the header reports the containing
                // opening's top height, so every opening on a shared header has the same top.
                if (this.ShareHeader == true && !this.ContainSharedHeader)
                {
                    return ((IStructural)this.OpeningContainingSharedHeader).TopHeight;
                }
                else
                {
                    float headerTopHeightLocal = 0;
                    // With a header, the top comes from the header assembly extents computed from
                    // properties. Without one, it is the wall's local bottom height plus the rough
                    // opening's top height. For example, bottom 0, top 82.5 and level 100 give
                    // 182.5.
                    if (this.RequiresHeader)
                    {
                        float leftHeaderStartLocal;
                        float rightHeaderEndLocal;
                        float headerBottomHeightLocal;
                        GetCompleteHeaderAssemblyExtentsFromProperties(out leftHeaderStartLocal, out rightHeaderEndLocal, out headerBottomHeightLocal, out headerTopHeightLocal);
                    }
                    else
                    {
                        headerTopHeightLocal = parentWall.BottomHeightLocal() + this.roughOpening.Properties.RoughOpeningTopHeight;
                    }

                    return headerTopHeightLocal + this.parentWall.LevelHeight;
                }
            }
        }


        /// <inheritDoc/>
        public ContactSurfaceCollection ContactSurfaces
        {
            get
            {
                // Returns null when there is no parent wall. Otherwise the surfaces span the
                // king-stud extents up to TopHeight, and the parent wall must be a CommonWall for
                // the cast to succeed.
                if (parentWall != null)
                {
                    float leftKingStudStart, rightKingStudEnd;
                    GetCompleteKingStudExtents(out leftKingStudStart, out rightKingStudEnd);

                    return ((CommonWall)parentWall).CalcOpeningContactSurfaces(leftKingStudStart, rightKingStudEnd, TopHeight);
                }
                else
                    return null;
            }
        }

        /// <inheritDoc/>
        public IMaterial GetMaterial()
        {
            return null;
        }

        /// <inheritDoc/>
        public Personality GetMyPersonality
        {
            get
            {
                return Personality.Bearing;
            }
        }
        /// <summary>
        /// The other entity is ignored; the personality is always Bearing.
        /// </summary>
        Personality IStructural.GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
        {
            return GetMyPersonality;
        }
        /// <inheritDoc/>
        public bool IsStructural
        {
            get
            {
                return true;
            }
        }

        /// <inheritDoc />
        public int Weight()
        {
            // Returns a fixed weight that does not depend on the opening's state.
            return 10;
        }

        /// <inheritDoc/>
        public bool Earthed
        {
            get
            {
                return false;
            }
        }

        /// <inheritDoc/>
        public LineSeg3D ReferenceEdge
        {
            get
            {
                // Returns null when there is no parent wall. A parent wall that does not implement
                // IStructural makes the cast throw.
                return ((IStructural)parentWall)?.ReferenceEdge;
            }
        }

        /// <inheritDoc/>
        public StructuralSubTypeFlag StructureSubTypeFlags
        {
            get
            {
                return StructuralSubTypeFlag.SideSlitHasLine;
            }
        }

        /// <inheritDoc/>
        public PolygonN PlanPolygon
        {
            get
            {
                float leftFaceXLocal, rightFaceXLocal;
                // The outer faces of the king studs, in wall-local X, are moved to plan
                // coordinates at local Y 0. They are then projected onto the wall's right and left
                // lines.
                GetCompleteKingStudExtents(out leftFaceXLocal, out rightFaceXLocal);

                PlanViewTransformer planViewTransformer = parentWall.PlanViewTransformer;
                FPoint leftFaceRawPt = (FPoint)planViewTransformer.Move(new FPoint(leftFaceXLocal, 0));
                FPoint rightFaceRawPt = (FPoint)planViewTransformer.Move(new FPoint(rightFaceXLocal, 0));

                LineEq parentWallRightLine = parentWall.RightLine;
                LineEq parentWallLeftLine = parentWall.LeftLine;

                FPoint leftTopFace = parentWallRightLine.Project(leftFaceRawPt);
                FPoint rightTopFace = parentWallRightLine.Project(rightFaceRawPt);
                FPoint leftBottomFace = parentWallLeftLine.Project(rightFaceRawPt);
                FPoint rightBottomFace = parentWallLeftLine.Project(leftFaceRawPt);

                // The corners run left to right along the right line, then right to left along the
                // left line, so the four points go round the footprint without crossing.
                return new PolygonN(leftTopFace, rightTopFace, leftBottomFace, rightBottomFace);
            }
        }

        //Get the type of Opening which is StructureType.Opening
        [System.Xml.Serialization.XmlIgnore]
        public StructuralType StructureType
        {
            get
            {
                return StructuralType.Opening;
            }
        }

        /// <inheritDoc/>
        public bool BreakConnIntoIslands(Point3D[] poly, ContactSurface breakingFace, IStructural otherStructural, ContactSurface otherFace, out List<IslandData> islands)
        {
            // The opening never splits a connection into islands: it returns false with a null
            // list.
            islands = null;
            return false;
        }

        ///<inheritDoc/>
        /// <param name="breakData">Contains information related to the 'break'</param>
        public bool DistributeOnWallBreak(IWall source, IWall other, WallBreakData breakData)
        {
            // Both the break and the two merge overloads below hand the work to the common wall
            // distributors and always report success.
            CommonWall.CommonWallBreakDistributor.DistributeOpeningOnBreak(this, source, other, breakData);
            return true;
        }

        ///<inheritDoc/>
        public override bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
        {
            CommonWall.CommonWallMergeDistributor.DistributeOpeningOnMerge(this, destination, source, mergeData, reversed);
            return true;
        }

        ///<inheritDoc/>
        public bool DistributeOnWallMerge(IWall destination, IWall source, WallMergeData mergeData, bool reversed)
        {
            CommonWall.CommonWallMergeDistributor.DistributeOpeningOnMerge(this, destination, source, mergeData, reversed);
            return true;
        }


        [NotRetained]
        public override bool Cut()
        {
            // Reports success without doing any work in this method.
            return true;

        }

        ///<inheritDoc/>
        public override IModify Copy()
        {
            // The copy is made through the copy constructor, which receives this instance.
            return new OpeningAssembly(this);
        }

        /// <inheritdoc/>    
        public override bool GeometricTransform(ITransform transform)
        {

            //Transform Rough Opening
            ContainedRoughOpening.GeometricTransform(transform);

            //Transform Label
            if (this.roughOpening.Label != null)
            {
                ((IModify)this.roughOpening.Label).GeometricTransform(transform);
            }

            // The header's geometry is not transformed directly. Only its label is moved, and the
            // header is reported as changed. The base transform runs last, and its result is
            // returned.
            if (this.Header != null)
            {
                //Transform Header and Header Label
                if (this.Header.Label != null)
                {
                    ((IModify)this.Header.Label).GeometricTransform(transform);
                }

                //Refresh members and mark wall auto modified
                EntityChanged(this.Header);
            }

            return base.GeometricTransform(transform);
        }

        #endregion

        #region ISupportInputModes Members

        /// <inheritDoc/>
        [Daldaren.XmlModel.NotRetained]
        public override LormeNix.Settings.InputMode SupportedInputModes
        {
            get
            {
                // Stackable parent walls add the panel-stacking mode to the standard mode.
                if (parentWall != null && parentWall.IsStackable)
                {
                    return LormeNix.Settings.InputMode.Standard | LormeNix.Settings.StructureInputMode.Panel_Stacking;
                }
                return LormeNix.Settings.InputMode.Standard;
            }
        }
        #endregion

        #region IExposeDisplayProperties

        /// <inheritDoc/>
        [NotRetained]
        public LormeNix.DisplayProperties.DisplayPropertiesBase PlanCheckerProperties
        {
            get
            {
                // Each read returns a new, default display properties object.
                return new DisplayOpeningAssemblyProperties();
            }
        }


        #endregion

        #region IExposeOpeningMaterialData Members

        /// <inheritDoc/>
        public OpeningMaterialData GetOpeningData()
        {
            // Quantity is always 1. A dependent on a shared header takes its label, with a "*"
            // suffix, and its material from the containing opening's header, without plies. An
            // opening with its own header reports that header. Any other case reports None with
            // fabrication NA.
            OpeningMaterialData data = new OpeningMaterialData();
            data.OpeningLabel = this.Label.Text;
            data.Quantity = 1;
            if (this.Properties.IncludeHeader && this.ShareHeader && !this.ContainSharedHeader)
            {
                data.HeaderLabel = ((IContainHeaderInfo)this.openingContainingSharedHeader).Header.EntityName + "*";
                data.HeaderMaterial = ((IContainHeaderInfo)this.openingContainingSharedHeader).Header.LabelProductName;
                // Fabricated maps to Fabricated, and every other fabricated type maps to
                // FactoryFabricated. The header counts as up when it sits on the interior side.
                data.FabricationType = (this.Properties.FabricationType == FabricatedType.Fabricated) ? FabricationType.Fabricated : FabricationType.FactoryFabricated;
                data.IsHeaderInUpPosition = this.Properties.HeaderLocation == MemberWallFacingSide.Interior;
            }
            else if (this.Properties.IncludeHeader && this.Header != null)
            {
                data.HeaderLabel = this.Header.EntityName;
                data.HeaderMaterial = this.Header.LabelProductName;
                data.HeaderPlies = this.Header.LabelPly;
                data.FabricationType = (this.Properties.FabricationType == FabricatedType.Fabricated) ? FabricationType.Fabricated : FabricationType.FactoryFabricated;
                data.IsHeaderInUpPosition = this.Properties.HeaderLocation == MemberWallFacingSide.Interior;
            }
            else
            {
                data.HeaderLabel = Strings.Text(Strings.ID.Wall_None);
                data.HeaderMaterial = Strings.Text(Strings.ID.Wall_None);
                data.FabricationType = FabricationType.NA;
            }

            data.Width = this.roughOpening.Properties.RoughOpeningWidth;
            data.Height = this.roughOpening.Properties.RoughOpeningHeight;
            // HeaderHeight comes from the rough opening's top height, not from the display header
            // height used in the export table above.
            data.HeaderHeight = this.roughOpening.Properties.RoughOpeningTopHeight;

            // Plies are written end-most first. For example, an end-most ply of 2 and a start-most
            // ply of 3 give "2 - 3".
            data.KingStudQuantity = string.Format("{0} - {1}", this.EndmostKingStudPly, this.StartmostKingStudPly);
            data.TrimmerQuantity = string.Format("{0} - {1}", this.EndmostTrimmerPly, this.StartmostTrimmerPly);
            data.DoorSwing = string.Empty;
            // Only windows with a horizontal barn swing or an on-swing get a swing direction.
            // Every non-window type is reported as a door with an empty swing.
            if (this.ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Window)
            {
                data.OpeningType = OpeningMemberCategory.Window;
                if (this.ContainedRoughOpening.Properties.DoorSwing == RoughOpeningProperties.DoorSwingType.HorizontalBarnSwing ||
                    this.ContainedRoughOpening.Properties.DoorSwing == RoughOpeningProperties.DoorSwingType.OnSwing)
                {
                    data.DoorSwing = roughOpening.Properties.DoorSwingDirection.ExtractDisplayName();
                }
            }
            else
            {
                data.OpeningType = OpeningMemberCategory.Door;
            }

            return data;
        }

        /// <summary>
        /// Fabricated and Shop_Fabricated map to their display names; any other value gives an
        /// empty string.
        /// </summary>
        private static string GetFabricationString(FabricatedType fabricationType)
        {
            string returnValue;
            switch (fabricationType)
            {
                case FabricatedType.Fabricated:
                    returnValue = FabricationType.Fabricated.ExtractDisplayName();
                    break;
                case FabricatedType.Shop_Fabricated:
                    returnValue = FabricationType.FactoryFabricated.ExtractDisplayName();
                    break;
                default:
                    returnValue = string.Empty;
                    break;
            }
            return returnValue;
        }
        #endregion



        #region IExposeMessageCollection Members

        /// <inheritDoc/>
        public MessageCollection GetMessages(Daldaren.ServiceInterfaces.Messages.Severity sev)
        {
            // Filters the stored messages by severity. A new empty collection is returned when no
            // message has been added yet.
            if (messageList != null)
            {
                return MessageUtilities.Find(messageList, sev);
            }

            return new MessageCollection();
        }

        /// <inheritDoc/>
        public void AddMessage(IMessage newMessage)
        {
            // The message list is created lazily on the first add.
            if (messageList == null)
                messageList = new MessageCollection();
            messageList.Add(newMessage);
        }
        #endregion
    }


}
