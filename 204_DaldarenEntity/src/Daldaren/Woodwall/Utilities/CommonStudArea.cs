using Daldaren.DisplayEntity;
using Daldaren.Entity;
using Daldaren.Enumerations;
using Daldaren.Framing.Contracts;
using Daldaren.Geometry;
using Daldaren.ModeledWall.Interface;
using Daldaren.Serialization;
using Daldaren.Service;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using System;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren;
using Daldaren.BuildingCodes;
using Daldaren.Exceptions;
using Daldaren.FramingModel.Interfaces;
using Daldaren.Geometry.Objects;
using Daldaren.GraphicsRealization;

namespace Daldaren.Woodwall.Utilities
{
    /// <summary>
    /// Represents a region between any two wall components which is free from wood wall members of any type.
    /// May also grow outside of the wall boundaries in which case it is a cripple area.
    /// </summary>
    [Serializable]
    public class CommonStudArea : Region2D
    {
        public bool IsSubMemberGroup;
        public SubassemblyTemplateMemberProperties MemberGroupProperties;

        /// <summary>
        /// Component to the left of this area
        /// </summary>
        private IWoodWallComponent leftComponent;
        /// <summary>
        /// Component to the right of this area
        /// </summary>
        private IWoodWallComponent rightComponent;
        /// <summary>
        /// Component to the top of this area
        /// </summary>
        private IWoodWallComponent topComponent;
        /// <summary>
        /// Component to the bottom of this area
        /// </summary>
        private IWoodWallComponent bottomComponent;

        /// <summary>
        /// Component to the cripple of this area, if any.
        /// </summary>
        private IWoodWallComponent crippleComponent;


        /// <summary>
        /// Default constructor
        /// </summary>
        public CommonStudArea()
        {
        }

        /// <summary>
        /// Constructor that makes this area from another
        /// </summary>
        /// <param name="studRegion">The region that has the locations defining this area</param>
        public CommonStudArea(Region2D studRegion)
            : base(studRegion)
        {
        }

        /// <summary>
        /// Constructor that makes this area from another and stores component information
        /// </summary>
        /// <param name="studRegion">The region that has the locations defining this area</param>
        /// <param name="leftComp">The component to the left of this area</param>
        /// <param name="rightComp">The component to the right of this area</param>
        /// <param name="topComp">The component to the top of this area</param>
        /// <param name="btmComp">The component to the bottom of this area</param>
        public CommonStudArea(Region2D studRegion, IWoodWallComponent leftComp, IWoodWallComponent rightComp, IWoodWallComponent topComp, IWoodWallComponent btmComp)
            : base(studRegion)
        {
            LeftComponent = leftComp;
            RightComponent = rightComp;
            TopComponent = topComp;
            BottomComponent = btmComp;
        }

        /// <summary>
        /// Gets or sets the component to the left of this area.
        /// </summary>
        public IWoodWallComponent LeftComponent
        {
            get
            {
                return leftComponent;
            }
            set
            {
                leftComponent = value;
            }
        }

        /// <summary>
        /// Gets or sets the component to the right of this area.
        /// </summary>
        public IWoodWallComponent RightComponent
        {
            get
            {
                return rightComponent;
            }
            set
            {
                rightComponent = value;
            }
        }

        /// <summary>
        /// Gets or sets the component to the top of this area.
        /// </summary>
        public IWoodWallComponent TopComponent
        {
            get
            {
                return topComponent;
            }
            set
            {
                topComponent = value;
            }
        }

        /// <summary>
        /// Gets or sets the component to the bottom of this area.
        /// </summary>
        public IWoodWallComponent BottomComponent
        {
            get
            {
                return bottomComponent;
            }
            set
            {
                bottomComponent = value;
            }
        }

        /// <summary>
        /// Gets the type of component to the left of this area.
        /// </summary>
        public WoodWallComponent LeftComponentType
        {
            get
            {
                if (LeftComponent != null)
                    return LeftComponent.ComponentTypeName;
                return WoodWallComponent.None;
            }
        }

        /// <summary>
        /// Gets the type of component to the right of this area.
        /// </summary>
        public WoodWallComponent RightComponentType
        {
            get
            {
                if (RightComponent != null)
                    return RightComponent.ComponentTypeName;
                return WoodWallComponent.None;
            }
        }

        /// <summary>
        /// Gets the type of component to the top of this area.
        /// </summary>
        public WoodWallComponent TopComponentType
        {
            get
            {
                if (TopComponent != null)
                    return TopComponent.ComponentTypeName;
                return WoodWallComponent.None;
            }
        }

        /// <summary>
        /// Gets the type of component to the bottom of this area.
        /// </summary>
        public WoodWallComponent BottomComponentType
        {
            get
            {
                if (BottomComponent != null)
                    return BottomComponent.ComponentTypeName;
                return WoodWallComponent.None;
            }
        }

        /// <summary>
        /// Gets or sets the cripple component.
        /// </summary>
        public IWoodWallComponent CrippleComponent
        {
            get
            {
                return crippleComponent;
            }
            set
            {
                crippleComponent = value;
            }
        }

        /// <summary>
        /// Splits this area at its mid-point and returns the left and right areas
        /// defined by the split
        /// </summary>
        /// <param name="xValue">The split location value</param>
        /// <param name="leftArea">The resulting left area</param>
        /// <param name="rightArea">The resulting right area</param>
        /// <param name="commonStudComp">The stud component representing the common stud to split at</param>
        /// <returns>True if the split succeeded</returns>
        internal bool Split(float xValue, out CommonStudArea leftArea, out CommonStudArea rightArea, CommonStuds commonStudComp)
        {
            // VerticalSplit works at xValue. The common stud becomes the right neighbour of the
            // left half and the left neighbour of the right half, while both halves keep this
            // area's top and bottom components.
            if (VerticalSplit(xValue, out Region2D lftArea, out Region2D rgtArea))
            {
                leftArea = new CommonStudArea(lftArea, LeftComponent, commonStudComp, TopComponent, BottomComponent);
                rightArea = new CommonStudArea(rgtArea, commonStudComp, RightComponent, TopComponent, BottomComponent);
                // Group flag, member properties and cripple component are copied so both halves
                // classify exactly as the unsplit area would.
                rightArea.IsSubMemberGroup = leftArea.IsSubMemberGroup = IsSubMemberGroup;
                rightArea.MemberGroupProperties = leftArea.MemberGroupProperties = MemberGroupProperties;
                rightArea.CrippleComponent = leftArea.CrippleComponent = CrippleComponent;
                return true;
            }

            // On a failed split both outputs are null and the caller gets false.
            leftArea = null;
            rightArea = null;
            return false;
        }

        /// <summary>
        /// True exactly when a cripple component has been set; the component types around the area
        /// are not consulted.
        /// </summary>
        public bool IsCrippleArea()
        {
            if (crippleComponent == null)
                return false;
            return true;
        }

        /// <summary>
        /// Returns true if the padblock area is a cripple area and fills out the data associated 
        /// with this cripple.
        /// </summary>
        public bool IsCrippleArea(out bool bottomCrippleArea, out IWoodWallComponent crippleComp)
        {
            // When both topComponent and crippleComponent are null they compare equal, so
            // bottomCrippleArea can be true while the method still returns false.
            bottomCrippleArea = false;
            if (topComponent == crippleComponent || BottomComponentType == WoodWallComponent.BottomPlate)
                bottomCrippleArea = true;
            crippleComp = crippleComponent;
            return crippleComp != null;
        }

        /// <summary>
        /// Returns true if the area is a cripple area and fills out the data associated 
        /// with this cripple.
        /// </summary>
        public bool IsCrippleArea(out Daldaren.Member.MemberType crippleType, out IWoodWallComponent crippleComp)
        {
            // Custom components decide the cripple type themselves. Any custom component above,
            // below or as cripple sends the area down this branch.
            if (crippleComponent is CustomComponent || topComponent is CustomComponent || bottomComponent is CustomComponent)
            {
                // Later assignments win, so a custom bottom component takes precedence over a
                // custom top, which takes precedence over a custom cripple component.
                CustomComponent component = crippleComponent is CustomComponent ? crippleComponent as CustomComponent : null;
                component = topComponent is CustomComponent ? topComponent as CustomComponent : component;
                component = bottomComponent is CustomComponent ? bottomComponent as CustomComponent : component;
                Daldaren.Member.MemberType memType = Daldaren.Member.MemberType.Stud;
                if (component.IsOnStudCrippleRegion(this, out memType))
                {
                    crippleType = memType;
                }
                else
                {
                    crippleType = Daldaren.Member.MemberType.Stud;
                    // Clearing the cripple component is a lasting side effect. Later calls to any
                    // IsCrippleArea overload report this area as not a cripple area.
                    crippleComponent = null;
                }
            }
            else if (topComponent == bottomComponent)
            {
                if (topComponent is OpeningAssembly)
                {
                    IOpeningAssembly oa = (IOpeningAssembly)topComponent;
                    RoughOpening ro = oa.ContainedRoughOpening;
                    // This is the mid height of the rough opening, shifted by the wall's local
                    // bottom height. For example, top 82 and height 38 give 82 - 19 = 63, and a
                    // wall bottom of 1.5 makes it 64.5. An area whose top is below that lies under
                    // the opening.
                    float topHeightNeeded = ro.Properties.RoughOpeningTopHeight - 0.5f * ro.Properties.RoughOpeningHeight;
                    topHeightNeeded += ((IWoodWall)((IEntity)oa).Parent).BottomHeightLocal();
                    if (YTop < topHeightNeeded)
                        crippleType = Member.MemberType.BottomCripple;
                    else
                    {
                        // The threshold starts at the opening's mid height and rises to the
                        // highest member top found in the header. An area ending below that
                        // threshold fills the header zone.
                        float maxYNeeded = topHeightNeeded;
                        // Check if there are any members inside the header. If so, check the top within those members.
                        var header = oa.Header;
                        if (header != null)
                        {
                            foreach (var subWWMemberEntity in EntityEnumerableUtilities.Filter(header.Entities, false, typeof(IWoodWallMember)))
                            {
                                float topValue = ((IWoodWallMember)subWWMemberEntity).Regions.TopMostY;
                                if (topValue > maxYNeeded)
                                    maxYNeeded = topValue;
                            }
                        }
                        if (YTop < maxYNeeded)
                            crippleType = Member.MemberType.HeaderCripple;
                        else
                            crippleType = Daldaren.Member.MemberType.TopCripple;
                    }
                }
                else if (topComponent is BeamPocket)
                {
                    // An area reaching above the pocket bottom counts as top cripples; one ending
                    // at or below it is the pocket itself.
                    if (YTop > ((BeamPocket)topComponent).Properties.PocketBottomHeight)
                        crippleType = Daldaren.Member.MemberType.TopCripple;
                    else
                        crippleType = Daldaren.Member.MemberType.BeamPocket;
                }
                else if (topComponent is ManuallyAddedPieces)
                {
                    crippleType = Daldaren.Member.MemberType.HeaderCripple;
                }
                else if (topComponent is PortalComponent)
                {
                    crippleType = Daldaren.Member.MemberType.TopCripple;
                }
                else 
                {
                    crippleType = Daldaren.Member.MemberType.TopCripple;
                }
            }
            else if (topComponent == crippleComponent)
            {
                if (crippleComponent is BeamPocket)
                {
                    crippleType = Member.MemberType.BeamPocket;
                }
                else
                {
                    crippleType = Daldaren.Member.MemberType.BottomCripple;
                }
            }
            else if (bottomComponent == crippleComponent)
            {
                if (CrippleComponent is OpeningAssembly)
                {
                    if ((CrippleComponent as OpeningAssembly).Properties.HeaderLocation == MemberWallFacingSide.Exterior)
                    {
                        crippleType = Daldaren.Member.MemberType.HeaderCripple;
                    }
                    else
                    {
                        crippleType = Daldaren.Member.MemberType.TopCripple;
                    }
                }
                else
                {
                    crippleType = Daldaren.Member.MemberType.TopCripple;
                }
            }
            else if (bottomComponent is ManuallyAddedPieces)
            {
                crippleType = Member.MemberType.TopCripple;
            }
            else if (topComponent is ManuallyAddedPieces)
            {
                crippleType = Daldaren.Member.MemberType.BeamPocket;
            }
            else if (crippleComponent is IOpeningAssembly && bottomComponent is IPortalWoodComponent)
            {
                crippleType = Member.MemberType.TopCripple;
            }
            else
            {
                crippleType = Daldaren.Member.MemberType.Stud;
            }
            // crippleType is always assigned, but the result is true only when a cripple component
            // remains set.
            crippleComp = crippleComponent;
            return crippleComp != null;
        }

        /// <summary>
        /// Between two different opening assemblies, the one with the higher rough opening top
        /// height is kept; on a tie the current one stays. Any non-opening value, null included,
        /// always replaces the current component.
        /// </summary>
        public void SetCrippleComponent(IWoodWallComponent newCC)
        {
            if (newCC is OpeningAssembly)
            {
                OpeningAssembly newOa = newCC as OpeningAssembly;
                OpeningAssembly oa = CrippleComponent as OpeningAssembly;
                if (oa != null && oa != newOa)
                {
                    if (newOa.ContainedRoughOpening.Properties.RoughOpeningTopHeight >
                        oa.ContainedRoughOpening.Properties.RoughOpeningTopHeight)
                    {
                        CrippleComponent = newOa;
                    }
                }
                else
                {
                    CrippleComponent = newCC;
                }
            }
            else
            {
                CrippleComponent = newCC;
            }
        }

        // Serialization stuff follows...

        /// <summary>
        /// Constructor from serialized data
        /// </summary>
        /// <param name="info">Where the serialized data is kept</param>
        /// <param name="context">The context for the transfer of the data</param>
        private CommonStudArea(SerializationInfo info, StreamingContext context)
        {
            // All field values come from SerializeHelper; the base Region2D gets no region data
            // from this constructor.
            SerializeHelper.DataIn(this, info, context);
        }
    }
}
