namespace Daldaren.ServiceInterfaces.Stacking
{
    using System.Collections.Generic;
    using Interfaces;
    using Shared;

    /// <summary>
    /// Extension for bundle handling of stacked (and shipping) panels
    /// </summary>
    public partial interface IBundleEx : IEntity, IEntityLabel, IEntityParent
    {
        /// <summary>
        /// Option to use the color palette when rendering
        /// </summary>
        bool UseColorPalette { get; }
        
        /// <summary>
        /// Sequence number (not enforced)
        /// </summary>
        int SequenceNum { get; set; }

        /// <summary>
        /// Flag for the active bundle
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Driver instructions for printout
        /// </summary>
        string DriverInstructions { get; }

        /// <summary>
        /// Returns a collection of stacked panels, in order
        /// </summary>
        /// <param name="topDown">Whether to present the seqeunce top to bottom or the opposite</param>
        /// <returns>A list of stacked panels</returns>
        EntityCollection GetStackedPanels(System.Type t, bool topDown = false, bool reverseRows = false);
    }

    /// <summary>
    /// The base structure of an object that is able to present information for elevation and/or plan stacking
    /// diagrams and reports.
    /// </summary>
    public interface IStackable : IEntity, ISelectable, IDragDropMove
    {
        /// <summary>
        /// Property that returns the minimum required height of the object for elevation visualization of the entity.
        /// </summary>
        float StackableHeight { get; }

        /// <summary>
        /// Property that returns the minimum required length of the object for elevation visualization
        /// of the entity.
        /// </summary>
        float StackableLength { get; }

        /// <summary>
        /// Property that returns the minimum required thickness of the object for elevation visualization
        /// of the entity.
        /// </summary>
        float StackableThickness { get; }

        /// <summary>
        /// Returns the actual height of the panel, not taking into account scaling factors for approximately
        /// building the stack.  The program uses faked-out data to float entities on top of each other.  In stacking
        /// diagrams, each panel is perspective shrinkage (to make the stack appear more proper).  This property returns
        /// the actual height of the panel.
        /// </summary>
        float StackableManufacturedHeight { get; }

        /// <summary>
        /// Returns the object's boundary box, in plan, for the object under the masking transform applied to it.
        /// </summary>
        Geometry.Polygon4 StackablePlanPolygon { get; }

        /// <summary>
        /// Property that returns the entity's boundary projected onto an elevation plane under the
        /// currently masked transform.
        /// </summary>
        Geometry.PolygonN StackableElevationPolygon { get; }

        /// <summary>
        /// Returns how much vertical space this single object will occupy in an elevation view.  This property takes into account 
        /// the maximum profile of the underlying entity to be considered.
        /// </summary>
        Geometry.Polygon4 StackableMaxBoundingElevationPolygon { get; }

        /// <summary>
        /// Copies the displayProperties of a stackable element,
        /// generates the appropriate property grid
        /// and displays it
        /// </summary>
        void DisplayPropertyGrid(bool shouldDisplay);

        /// <summary>
        /// Object that is asserted when associated with a stacked panel.
        /// </summary>
        Shared.DisplayProperties.Stacking.DisplayStackedPanelProperties StackedDisplayProperties { get; }

        /// <summary>
        /// Storage of display properties of the object
        /// </summary>
        LormeNix.DisplayProperties.DisplayPropertiesBase StackableDisplayProperties { get; }

        /// <summary>
        /// Flag for when the stackable entity is associated with a bundle
        /// </summary>
        bool IsStacked { get; }

        /// <summary>
        /// Flag indicating whether this entity is stackalbe or not
        /// </summary>
        bool IsStackable { get; }

        /// <summary>
        /// Associates this stackable entity with the stacked panel
        /// </summary>
        /// <param name="stackedPanel">The stacked panel entity to relate this to</param>
        void Stack(IStackedPanelEx stackedPanel);

        /// <summary>
        /// Disassociates the stackable entity with the stacked panel
        /// </summary>
        void UnStack();

        /// <summary>
        /// Returns the stacked panel associated with the entity
        /// </summary>
        IStackedPanelEx AssociatedStackedPanel { get; }

        /// <summary>
        /// Called by bundles to draw stackable elements
        /// </summary>
        void DrawStackingBundleElevation(Shared.DrawingPrimitives.GroupPrimitive gp, Shared.Mask colorMask, Shared.Mask switchMask, float btm, Geometry.Transform transform);

        /// <summary>
        /// Called by bundles to draw stackable elements
        /// </summary>
        void DrawStackingBundleRow(Shared.DrawingPrimitives.GroupPrimitive gp, Shared.Mask colorMask, Shared.Mask switchMask, Geometry.Transform transform);

        /// <summary>
        /// Called by bundles to draw stackable elements
        /// </summary>
        void DrawStackingBundle3D(Shared.DrawingPrimitives.GroupPrimitive gp, Shared.Mask colorMask, Shared.Mask switchMask, float btm, Geometry.Transform transform, Geometry.PlanViewTransformer bundleTransformer);

        /// <summary>
        /// Asks the item to recalculate its stacked cache
        /// </summary>
        void RefreshStackingCache();

        /// <summary>
        /// Called when the input mode changes. The implementer decides what must be refreshed;
        /// RefreshStackingCache exists separately for recalculating the stacked cache.
        /// </summary>
        void OnInputModeChanged();

        /// <summary>
        /// A combination of the global WallPanels switchMask and the object's SwitchMask.
        /// </summary>
        Shared.Mask StackingSwitchMask { get; }
    }

    /// <summary>
    /// Stackable entity that is a wall panel
    /// </summary>
    public interface IStackableWallPanel : IStackable
    {
        /// <summary>
        /// Returns the total weight of the panel for shipping
        /// </summary>
        float TotalShippingWeight();
    }

    /// <summary>
    /// Extension for a panel placed inside a bundle
    /// </summary>
    public interface IStackedPanelEx : IEntity
    {
        /// <summary>
        /// Row of the bundle the panel is placed in
        /// </summary>
        int RowNumber { get; }

        /// <summary>
        /// Position of the panel within its row
        /// </summary>
        int PositionInRow { get; }

        /// <summary>
        /// The bundle holding this panel
        /// </summary>
        IBundleEx ParentBundleEx { get; }

        /// <summary>
        /// Rotation of the panel within the bundle
        /// </summary>
        float RotationAngle { get; }

        /// <summary>
        /// Location of the panel in the bundle elevation
        /// </summary>
        Geometry.Polygon4 BundleElevationLocation { get; }

        /// <summary>
        /// Depth of the panel in the bundle plan view
        /// </summary>
        float BundlePlanViewDepth { get; }

        /// <summary>
        /// Transform of the panel within the bundle
        /// </summary>
        Geometry.Transform PanelTransform { get; }

        /// <summary>
        /// The stackable entity held by this panel
        /// </summary>
        IStackable Entity { get; set; }
    }

    /// <summary>
    /// Extension lines that are used to display and manage stacking and its instances
    /// </summary>
    [System.Flags]
    public enum StackingLineID
    {
        /// <summary>
        /// Line drawn around the production unit bundle (irregular)
        /// </summary>
        [ValidViewType(ViewType.WallPanels)]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_Bundle)]
        [SlaveLineIDs(typeof(StackingLineID), new string[] { "BundleLabel", "BundleBoundary" })]
        Bundle = 0x01,

        /// <summary>
        /// Positioned text indicating the bundle number
        /// </summary>
        [SwitchCategory(SwitchCategory.Tag, SwitchSubCategory.BundleTag)]
        [ValidViewType(ViewType.WallPanels)]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_BundleLabel)]
        BundleLabel = 0x02,

        /// <summary>
        /// Boundary extents for laying out the elevation (background poly)
        /// </summary>
        [ValidViewType(ViewType.MappingBundle3D | ViewType.Wallpanels_Stacking | ViewType.StackingHelper)]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_BundleBoundary)]
        BundleBoundary = 0x04,

        /// <summary>
        /// Property indicating that a panel is actually shown in the wall panel differed approach.
        /// </summary>
        [NoColor]
        [ValidViewType(ViewType.Wallpanels_Stacking)]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_BundlePanelList)]
        BundlePanelList = 0x08,

        /// <summary>
        /// Property indicating..
        /// </summary>
        [SwitchOffByDefault]
        [ValidViewType(ViewType.StackingHelper)]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_PanelsBeneathBundleRowView)]
        PanelsBeneathBundleRowView = 0x10,

        /// <summary>
        /// Switch controlling the panel in the stacking list
        /// </summary>
        [NoSwitch]
        [ValidViewType(ViewType.WallPanels)]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_StackedPanel)]
        StackedPanel = 0x20,

        /// <summary>
        /// Switch controlling the panel NOT in the stacking list
        /// </summary>
        [NoSwitch]
        [ValidViewType(ViewType.WallPanels)]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_UnStackedPanel)]
        UnStackedPanel = 0x40,

        /// <summary>
        /// Switch controlling the active bundle
        /// </summary>
        [NoSwitch]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_ActiveBundle)]
        ActiveBundle = 0x80,

        /// <summary>
        /// Switch controlling the empty bundle
        /// </summary>
        [NoSwitch]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_EmptyBundle)]
        EmptyBundle = 0x100,

        /// <summary>
        /// Switch controlling the out of boundary panel
        /// </summary>
        [NoSwitch]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_OutOfBoundsPanel)]
        OutOfBoundsPanel = 0x200,

        /// <summary>
        /// Switch controlling the unsupported panel
        /// </summary>
        [NoSwitch]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_UnSupportedPanel)]
        UnSupportedPanel = 0x400,

        /// <summary>
        /// Switch controlling the Rotated panel
        /// </summary>
        [NoSwitch]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_RotatedPanel)]
        RotatedPanel = 0x800,

        /// <summary>
        /// Extension line for bundle drawing
        /// </summary>
        [NoColor]
        [ValidViewType(ViewType.MappingBundle3D)]
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.ID_StackingLineID_Bundle)]
        [SlaveLineIDs(typeof(StackingLineID), new string[] { "BundleLabel", "BundleBoundary" })]
        [SlaveLineIDs(typeof(FamilyType), "Wall", typeof(PortalLineID), new string[] { "StackedPortal", "StackedPortalLabel" })]
        [SlaveLineIDs(typeof(FamilyType), "Wall", typeof(WallOpeningLineID), new string[] { "StackedOpening", "StackedOpeningLabel" })]        
        Bundle3D = 0x1000,
        // Part 204: the panel of the active bundle, a wall's stacking line (a stacked wall) and
        // a wall not stacked in any bundle (a free wall).
        [NoSwitch]
        ActiveBundlePanel = 0x2000,
        [NoSwitch]
        StackingLine = 0x4000,
        [NoSwitch]
        FreeWall = 0x8000
    }
}
