/*
 * Hands out display masks for wood-wall drawing elements, each one built by calling
 * Types.MaskDetail with a family type and a line ID. Most IDs use the TruesDesign family; a few
 * use BottomPlateView, Stacking or Dimensions. Most members come in groups. Four private or
 * internal properties cover the load-bearing and field-framed combinations, and a public selector
 * picks one of them with a nested conditional. A similar pair is chosen from a
 * DisplayProperties.Attachment value. Properties rebuild their mask on every read, while the
 * public static fields are evaluated once during type initialization and then read directly. A few
 * fields and methods join several masks with Mask's | operator or Mask.OrAll to form sets such as
 * the bottom-plate-view masks and the selectable wall lines.
 */
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Stacking = Daldaren.ServiceInterfaces.Stacking;

namespace Daldaren.Woodwall.Utilities
{
    using DisplayProperties = Daldaren.Shared.DisplayProperties;

    /// <summary>
    /// Despite its name, the class keeps nothing between property reads. Only the static field
    /// initializers near the end run a single time, in declaration order, when the type is first
    /// initialized. A new field that reads another static field must come after it, because a field
    /// read before its initializer runs still holds its default value. The class has no instance
    /// members, so it is used only through its static members.
    /// </summary>
    public class DrawingMaskCache
    {
        #region WoodWallMaskDetail

        /// <summary>
        /// Each read calls Types.MaskDetail again with the TruesDesign family and this
        /// material-list ID. No result is stored here, so a caller that needs the mask many times
        /// can hold on to the returned value itself.
        /// </summary>
        public static Mask WoodWallMaterialList
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.WoodWallMaterialList); }
        }

        /// <summary>
        /// The label mask takes its ID from the same WoodWallLineID set as the material-list mask
        /// above and differs from it only in the member chosen.
        /// </summary>
        public static Mask WoodWallMaterialListLabel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.WoodWallMaterialListLabel); }
        }

        /// <summary>
        /// Unlike its two neighbours, this material-list label takes its ID from SheathingLineID,
        /// so it follows the sheathing ID set while still passing the TruesDesign family.
        /// </summary>
        public static Mask WoodWallMaterialListSheathingLabel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.WoodWallMaterialListSheathingLabel); }
        }

        /// <summary>
        /// The outline uses the generic WallLineID set. The static field HiddenMask, further down,
        /// is assigned from this property once at type initialization, while the property itself
        /// recomputes on every read.
        /// </summary>
        public static Mask WoodWallOutline
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.WallOutline); }
        }

        /// <summary>
        /// This is the first member that passes FamilyType.BottomPlateView instead of TruesDesign.
        /// It and the bottom-plate-view masks after it take IDs from BottomPlateViewLineID, and
        /// this one is one of the nine terms ORed into BPV_AllMasks.
        /// </summary>
        public static Mask WoodWallBottomPlateView
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.WoodWallBottomPlateView); }
        }

        /// <summary>
        /// The general label mask for the bottom plate view. The panel, junction, stud-dimension
        /// and block-dimension label masks below have IDs of their own rather than being parts of
        /// this one.
        /// </summary>
        public static Mask BottomPlateViewLabels
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.BPV_Labels); }
        }

        public static Mask BottomPlateViewPanelLabels
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.BPV_IntersectingPanelLabels); }
        }

        /// <summary>
        /// Junction labels have their own BPV_-prefixed ID, next to the intersecting-panel labels
        /// above. All of these pass the BottomPlateView family with no load-bearing or framing
        /// variants.
        /// </summary>
        public static Mask BottomPlateViewJunctionLabels
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.BPV_JunctionLabels); }
        }

        /// <summary>
        /// The stud and blocking dimension labels use IDs with the view name at the end
        /// (…BottomPlateViewDimensionLabel) instead of the BPV_ prefix, but they still pass the
        /// BottomPlateView family.
        /// </summary>
        public static Mask BottomPlateViewStudDimensionLabels
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.StudBottomPlateViewDimensionLabel); }
        }

        public static Mask BottomPlateViewBlockDimensionLabels
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.BlockingBottomPlateViewDimensionLabel); }
        }

        /// <summary>
        /// A sheet-zone mask in the bottom-plate-view family. It is separate from
        /// SheetZoneBottomPlateViewDimensionLabel further down, which is the sheet-zone term that
        /// BPV_AllMasks includes.
        /// </summary>
        public static Mask BottomPlateViewSheetZone
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.BPV_SheetZone); }
        }

        /// <summary>
        /// A strip-brace mask for the bottom plate view, separate from the TruesDesign strip-brace
        /// masks returned by StripBrace and StripBraceColor.
        /// </summary>
        public static Mask BottomPlateViewStripBrace
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.BPV_StripBrace); }
        }

        /// <summary>
        /// Picks one of four shear-panel variants. Worked through: (true, true) gives the
        /// load-bearing field variant, (true, false) the load-bearing panel variant, (false, true)
        /// the non-load-bearing field variant, and (false, false) the non-load-bearing panel
        /// variant. Only the chosen backing property is read, so each call makes one
        /// Types.MaskDetail call.
        /// </summary>
        public static Mask ShearPanels(bool isLoadBearing, bool isFieldFramed)
        {
            // isLoadBearing is tested in the outer conditional and isFieldFramed in the inner one.
            // Both parameters are plain bools, so passing them in the wrong order at a call site
            // still compiles but selects a different variant.
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallShearPanels_Field : loadBearingWoodWallShearPanels_Panel :
                isFieldFramed ? nonLoadBearingWoodWallShearPanels_Field : nonLoadBearingWoodWallShearPanels_Panel;
        }

        /// <summary>
        /// These backing variants are private and reached only through ShearPanels. Each passes the
        /// TruesDesign family with a ShearLineID whose _Panel or _Field suffix matches the
        /// isFieldFramed branch that reads it.
        /// </summary>
        private static Mask loadBearingWoodWallShearPanels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, ShearLineID.LoadBearingShearPanels_Panel); }
        }

        private static Mask nonLoadBearingWoodWallShearPanels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, ShearLineID.NonLoadBearingShearPanels_Panel); }
        }

        private static Mask loadBearingWoodWallShearPanels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, ShearLineID.LoadBearingShearPanels_Field); }
        }

        private static Mask nonLoadBearingWoodWallShearPanels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, ShearLineID.NonLoadBearingShearPanels_Field); }
        }

        /// <summary>
        /// The same four-way choice as ShearPanels, with IDs from PortalLineID. For example,
        /// Portals(false, true) resolves to nonLoadBearingWoodWallPortals_Field.
        /// </summary>
        public static Mask Portals(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallPortals_Field : loadBearingWoodWallPortals_Panel :
                isFieldFramed ? nonLoadBearingWoodWallPortals_Field : nonLoadBearingWoodWallPortals_Panel;
        }

        /// <summary>
        /// The portal variants share PortalLineID with the portal labels and with the stacked and
        /// unstacked portal fields, so the portal shape, its labels and its stacking state all draw
        /// their IDs from one enum.
        /// </summary>
        private static Mask loadBearingWoodWallPortals_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.LoadBearingPortals_Panel); }
        }

        private static Mask nonLoadBearingWoodWallPortals_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.NonLoadBearingPortals_Panel); }
        }

        private static Mask loadBearingWoodWallPortals_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.LoadBearingPortals_Field); }
        }

        private static Mask nonLoadBearingWoodWallPortals_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.NonLoadBearingPortals_Field); }
        }

        /// <summary>
        /// In these IDs the load-bearing word sits in the middle (PrimarySide_LoadBearing_Panel)
        /// rather than at the front, but the mapping from branch to variant is the same as in the
        /// other selectors.
        /// </summary>
        public static Mask PrimarySide(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallPrimarySide_Field : loadBearingWoodWallPrimarySide_Panel :
                isFieldFramed ? nonLoadBearingWoodWallPrimarySide_Field : nonLoadBearingWoodWallPrimarySide_Panel;
        }

        private static Mask loadBearingWoodWallPrimarySide_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.PrimarySide_LoadBearing_Panel); }
        }

        private static Mask nonLoadBearingWoodWallPrimarySide_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.PrimarySide_NonLoadBearing_Panel); }
        }

        private static Mask loadBearingWoodWallPrimarySide_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.PrimarySide_LoadBearing_Field); }
        }

        private static Mask nonLoadBearingWoodWallPrimarySide_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.PrimarySide_NonLoadBearing_Field); }
        }

        /// <summary>
        /// Cladding and sheathing line variants both come from WallLineExtID. All four cladding
        /// variants are ORed into SelectableTrussLines when the type is initialized.
        /// </summary>
        public static Mask CladdingLines(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallCladdingLines_Field : loadBearingWoodWallCladdingLines_Panel :
                isFieldFramed ? nonLoadBearingWoodWallCladdingLines_Field : nonLoadBearingWoodWallCladdingLines_Panel;
        }

        private static Mask loadBearingWoodWallCladdingLines_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineExtID.LoadBearingCladdingLines_Panel); }
        }

        private static Mask nonLoadBearingWoodWallCladdingLines_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineExtID.NonLoadBearingCladdingLines_Panel); }
        }

        private static Mask loadBearingWoodWallCladdingLines_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineExtID.LoadBearingCladdingLines_Field); }
        }

        private static Mask nonLoadBearingWoodWallCladdingLines_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineExtID.NonLoadBearingCladdingLines_Field); }
        }

        /// <summary>
        /// Sheathing-line variants also feed SelectableTrussLines, where all four flag combinations
        /// are combined. The selectable set therefore covers every wall kind rather than following
        /// one wall's flags.
        /// </summary>
        public static Mask SheathingLines(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallSheathingLines_Field : loadBearingWoodWallSheathingLines_Panel :
                isFieldFramed ? nonLoadBearingWoodWallSheathingLines_Field : nonLoadBearingWoodWallSheathingLines_Panel;
        }

        private static Mask loadBearingWoodWallSheathingLines_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineExtID.LoadBearingSheathingLines_Panel); }
        }

        private static Mask nonLoadBearingWoodWallSheathingLines_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineExtID.NonLoadBearingSheathingLines_Panel); }
        }

        private static Mask loadBearingWoodWallSheathingLines_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineExtID.LoadBearingSheathingLines_Field); }
        }

        private static Mask nonLoadBearingWoodWallSheathingLines_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineExtID.NonLoadBearingSheathingLines_Field); }
        }

        /// <summary>
        /// Design-tag variants come from WoodWallDesignTagLineID, the same enum that supplies the
        /// stacked and unstacked panel design-tag fields near the end of the class.
        /// </summary>
        public static Mask WallDesignTag(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallDesignTag_Field : loadBearingWoodWallDesignTag_Panel :
                isFieldFramed ? nonLoadBearingWoodWallDesignTag_Field : nonLoadBearingWoodWallDesignTag_Panel;
        }

        private static Mask loadBearingWoodWallDesignTag_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallDesignTagLineID.LoadBearingWoodWallDesignTag_Panel); }
        }

        private static Mask nonLoadBearingWoodWallDesignTag_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallDesignTagLineID.NonLoadBearingWoodWallDesignTag_Panel); }
        }

        private static Mask loadBearingWoodWallDesignTag_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallDesignTagLineID.LoadBearingWoodWallDesignTag_Field); }
        }

        private static Mask nonLoadBearingWoodWallDesignTag_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallDesignTagLineID.NonLoadBearingWoodWallDesignTag_Field); }
        }

        /// <summary>
        /// The initializers of selectableLedgerLines and SelectableTrussLines call Wall with every
        /// flag pair: (true, true), (true, false), (false, true) and (false, false). Both fields
        /// therefore hold the union of all four wall variants as produced at type initialization.
        /// </summary>
        public static Mask Wall(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWall_Field : loadBearingWoodWall_Panel :
                isFieldFramed ? nonLoadBearingWoodWall_Field : nonLoadBearingWoodWall_Panel;
        }

        /// <summary>
        /// These four backing properties are internal rather than private. Other code in the
        /// assembly can read a specific variant directly without going through Wall.
        /// </summary>
        internal static Mask loadBearingWoodWall_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.LoadBearingWall_Panel); }
        }

        internal static Mask nonLoadBearingWoodWall_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.NonLoadBearingWall_Panel); }
        }

        internal static Mask loadBearingWoodWall_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.LoadBearingWall_Field); }
        }

        internal static Mask nonLoadBearingWoodWall_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.NonLoadBearingWall_Field); }
        }

        /// <summary>
        /// The label variants use WoodWallLineID entries named …WoodWallLabel_…, the same enum that
        /// holds the wall masks themselves.
        /// </summary>
        public static Mask WallLabel(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallLabel_Field : loadBearingWoodWallLabel_Panel :
                isFieldFramed ? nonLoadBearingWoodWallLabel_Field : nonLoadBearingWoodWallLabel_Panel;
        }

        private static Mask loadBearingWoodWallLabel_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.LoadBearingWoodWallLabel_Panel); }
        }

        private static Mask nonLoadBearingWoodWallLabel_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.NonLoadBearingWoodWallLabel_Panel); }
        }

        private static Mask loadBearingWoodWallLabel_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.LoadBearingWoodWallLabel_Field); }
        }

        private static Mask nonLoadBearingWoodWallLabel_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.NonLoadBearingWoodWallLabel_Field); }
        }

        /// <summary>
        /// A single mask with no load-bearing or framing variant. It is one of the terms ORed into
        /// SelectableTrussLines.
        /// </summary>
        public static Mask WoodWallLineLocked
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.WoodWallLineLocked); }
        }

        /// <summary>
        /// The four commonWall masks (right, end, left and start) each map to their own WallLineID
        /// member and take no flags. They are public even though their names start in lower case.
        /// </summary>
        public static Mask commonWallRight
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.commonWallRight); }
        }

        public static Mask commonWallEnd
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.commonWallEnd); }
        }

        public static Mask commonWallLeft
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.commonWallLeft); }
        }

        public static Mask commonWallStart
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.commonWallStart); }
        }

        /// <summary>
        /// A colour mask for header labels that ignores the flags. HeaderLabels and the portal,
        /// subassembly and standalone header-label selectors below choose per-flag IDs from the
        /// same WallHeaderLabelLineID set.
        /// </summary>
        public static Mask HeaderLabelsColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.HeaderLabelColor); }
        }

        /// <summary>
        /// Worked example: HeaderLabels(true, false) returns loadBearingWoodWallHeaderLabels_Panel,
        /// which asks Types.MaskDetail for WallHeaderLabelLineID.LoadBearingWallHeaderLabels_Panel.
        /// </summary>
        public static Mask HeaderLabels(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallHeaderLabels_Field : loadBearingWoodWallHeaderLabels_Panel :
                isFieldFramed ? nonLoadBearingWoodWallHeaderLabels_Field : nonLoadBearingWoodWallHeaderLabels_Panel;
        }

        private static Mask loadBearingWoodWallHeaderLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.LoadBearingWallHeaderLabels_Panel); }
        }

        private static Mask nonLoadBearingWoodWallHeaderLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.NonLoadBearingWallHeaderLabels_Panel); }
        }

        private static Mask loadBearingWoodWallHeaderLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.LoadBearingWallHeaderLabels_Field); }
        }

        private static Mask nonLoadBearingWoodWallHeaderLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.NonLoadBearingWallHeaderLabels_Field); }
        }

        /// <summary>
        /// Portal header labels use IDs with "WallPortalHeaderLabels" in the name, so they stay
        /// distinct from the plain wall header labels while sharing the same enum.
        /// </summary>
        public static Mask PortalHeaderLabels(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallPortalHeaderLabels_Field : loadBearingWoodWallPortalHeaderLabels_Panel :
                isFieldFramed ? nonLoadBearingWoodWallPortalHeaderLabels_Field : nonLoadBearingWoodWallPortalHeaderLabels_Panel;
        }

        private static Mask loadBearingWoodWallPortalHeaderLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.LoadBearingWallPortalHeaderLabels_Panel); }
        }

        private static Mask nonLoadBearingWoodWallPortalHeaderLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.NonLoadBearingWallPortalHeaderLabels_Panel); }
        }

        private static Mask loadBearingWoodWallPortalHeaderLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.LoadBearingWallPortalHeaderLabels_Field); }
        }

        private static Mask nonLoadBearingWoodWallPortalHeaderLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.NonLoadBearingWallPortalHeaderLabels_Field); }
        }

        /// <summary>
        /// The subassembly header-label variants follow the same four-way mapping. Only the
        /// SubassemblyHeaderLabels part of each ID changes.
        /// </summary>
        public static Mask SubassemblyHeaderLabels(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallSubassemblyHeaderLabels_Field : loadBearingWoodWallSubassemblyHeaderLabels_Panel :
                isFieldFramed ? nonLoadBearingWoodWallSubassemblyHeaderLabels_Field : nonLoadBearingWoodWallSubassemblyHeaderLabels_Panel;
        }

        private static Mask loadBearingWoodWallSubassemblyHeaderLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.LoadBearingWallSubassemblyHeaderLabels_Panel); }
        }

        private static Mask nonLoadBearingWoodWallSubassemblyHeaderLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.NonLoadBearingWallSubassemblyHeaderLabels_Panel); }
        }

        private static Mask loadBearingWoodWallSubassemblyHeaderLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.LoadBearingWallSubassemblyHeaderLabels_Field); }
        }

        private static Mask nonLoadBearingWoodWallSubassemblyHeaderLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.NonLoadBearingWallSubassemblyHeaderLabels_Field); }
        }

        /// <summary>
        /// The standalone header-label variants complete the four header-label selectors drawn from
        /// WallHeaderLabelLineID.
        /// </summary>
        public static Mask StandaloneHeaderLabels(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallStandaloneHeaderLabels_Field : loadBearingWoodWallStandaloneHeaderLabels_Panel :
                isFieldFramed ? nonLoadBearingWoodWallStandaloneHeaderLabels_Field : nonLoadBearingWoodWallStandaloneHeaderLabels_Panel;
        }

        private static Mask loadBearingWoodWallStandaloneHeaderLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.LoadBearingWallStandaloneHeaderLabels_Panel); }
        }

        private static Mask nonLoadBearingWoodWallStandaloneHeaderLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.NonLoadBearingWallStandaloneHeaderLabels_Panel); }
        }

        private static Mask loadBearingWoodWallStandaloneHeaderLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.LoadBearingWallStandaloneHeaderLabels_Field); }
        }

        private static Mask nonLoadBearingWoodWallStandaloneHeaderLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLabelLineID.NonLoadBearingWallStandaloneHeaderLabels_Field); }
        }

        /// <summary>
        /// The opening-label variants share WallOpeningLineID with Openings, the door-swing masks
        /// and the stacked-opening fields.
        /// </summary>
        public static Mask OpeningLabels(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallOpeningLabels_Field : loadBearingWoodWallOpeningLabels_Panel :
                isFieldFramed ? nonLoadBearingWoodWallOpeningLabels_Field : nonLoadBearingWoodWallOpeningLabels_Panel;
        }

        private static Mask loadBearingWoodWallOpeningLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.LoadBearingOpeningLabels_Panel); }
        }

        private static Mask nonLoadBearingWoodWallOpeningLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.NonLoadBearingOpeningLabels_Panel); }
        }

        private static Mask loadBearingWoodWallOpeningLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.LoadBearingOpeningLabels_Field); }
        }

        private static Mask nonLoadBearingWoodWallOpeningLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.NonLoadBearingOpeningLabels_Field); }
        }

        /// <summary>
        /// The shear-panel label IDs come from ShearLineID, the same enum as the ShearPanels
        /// variants. A shear panel and its label are chosen with the same flag pair, but they
        /// resolve to different members.
        /// </summary>
        public static Mask ShearPanelLabels(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallShearPanelLabels_Field : loadBearingWoodWallShearPanelLabels_Panel :
                isFieldFramed ? nonLoadBearingWoodWallShearPanelLabels_Field : nonLoadBearingWoodWallShearPanelLabels_Panel;
        }

        private static Mask loadBearingWoodWallShearPanelLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, ShearLineID.LoadBearingShearPanelLabels_Panel); }
        }

        private static Mask nonLoadBearingWoodWallShearPanelLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, ShearLineID.NonLoadBearingShearPanelLabels_Panel); }
        }

        private static Mask loadBearingWoodWallShearPanelLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, ShearLineID.LoadBearingShearPanelLabels_Field); }
        }

        private static Mask nonLoadBearingWoodWallShearPanelLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, ShearLineID.NonLoadBearingShearPanelLabels_Field); }
        }

        /// <summary>
        /// The portal-label IDs come from PortalLineID, next to the portal shapes chosen by
        /// Portals.
        /// </summary>
        public static Mask PortalLabels(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingWoodWallPortalLabels_Field : loadBearingWoodWallPortalLabels_Panel :
                isFieldFramed ? nonLoadBearingWoodWallPortalLabels_Field : nonLoadBearingWoodWallPortalLabels_Panel;
        }

        private static Mask loadBearingWoodWallPortalLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.LoadBearingPortalLabels_Panel); }
        }

        private static Mask nonLoadBearingWoodWallPortalLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.NonLoadBearingPortalLabels_Panel); }
        }

        private static Mask loadBearingWoodWallPortalLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.LoadBearingPortalLabels_Field); }
        }

        private static Mask nonLoadBearingWoodWallPortalLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.NonLoadBearingPortalLabels_Field); }
        }

        /// <summary>
        /// The backing names here leave out the WoodWall word (loadBearingReferenceLines_Panel),
        /// but the IDs still come from WallLineID like the outline and primary-side masks.
        /// </summary>
        public static Mask ReferenceLines(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingReferenceLines_Field : loadBearingReferenceLines_Panel :
                isFieldFramed ? nonLoadBearingReferenceLines_Field : nonLoadBearingReferenceLines_Panel;
        }

        private static Mask loadBearingReferenceLines_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.LoadBearingReferenceLines_Panel); }
        }

        private static Mask nonLoadBearingReferenceLines_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.NonLoadBearingReferenceLines_Panel); }
        }

        private static Mask loadBearingReferenceLines_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.LoadBearingReferenceLines_Field); }
        }

        private static Mask nonLoadBearingReferenceLines_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineID.NonLoadBearingReferenceLines_Field); }
        }

        /// <summary>
        /// A colour mask that takes no flags. Its ID is the plain CriticalStuds member, while
        /// CriticalStuds(bool, bool) below picks one of four flag-specific members of the same
        /// WoodWallComponentLineID enum.
        /// </summary>
        public static Mask CriticalStudsColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.CriticalStuds); }
        }

        /// <summary>
        /// For example, CriticalStuds(false, false) resolves to nonLoadBearingCriticalStuds_Panel.
        /// </summary>
        public static Mask CriticalStuds(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingCriticalStuds_Field : loadBearingCriticalStuds_Panel :
                isFieldFramed ? nonLoadBearingCriticalStuds_Field : nonLoadBearingCriticalStuds_Panel;
        }

        private static Mask loadBearingCriticalStuds_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.LoadBearingCriticalStuds_Panel); }
        }

        private static Mask nonLoadBearingCriticalStuds_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.NonLoadBearingCriticalStuds_Panel); } 
        }

        private static Mask loadBearingCriticalStuds_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.LoadBearingCriticalStuds_Field); }
        }

        private static Mask nonLoadBearingCriticalStuds_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.NonLoadBearingCriticalStuds_Field); }
        }

        /// <summary>
        /// The member masks that follow mix IDs from WoodWallLineID and WoodWallLineID2. Each
        /// property names its enum explicitly, so moving an ID between those enums means updating
        /// the property that refers to it.
        /// </summary>
        public static Mask WoodWallMemberElevation
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.WoodWallMemberElevation); }
        }

        public static Mask WoodWallMemberLocked
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.WoodWallMemberLocked); }
        }

        /// <summary>
        /// The thinned-member mask takes its ID from WoodWallLineID2, unlike the elevation and
        /// locked masks on either side.
        /// </summary>
        public static Mask WoodWallMemberThinned
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WoodWallMemberThinned); }
        }

        public static Mask WoodWallMemberPlan
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.WoodWallMemberPlan); }
        }

        /// <summary>
        /// The loose-member masks for elevation, strapping and 3D, and the overall loose-member
        /// set, all take IDs from WoodWallLineID2.
        /// </summary>
        public static Mask WoodWallMemberLooseElevation
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WoodWallMemberLooseElevation); }
        }

        public static Mask WoodWallStrappingLoose
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WoodWallStrappingLoose); }
        }

        public static Mask WoodWallMemberLoose3D
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WoodWallMemberLoose3D); }
        }

        public static Mask WoodWallLooseMembers
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WoodWallLooseMembers); }
        }

        /// <summary>
        /// A single colour mask for steel members. Header steel has its own mask, HeaderSteelColor,
        /// further down.
        /// </summary>
        public static Mask SteelMemberColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.SteelMemberColor); }
        }

        /// <summary>
        /// The ID comes from WoodWallComponentLineID. The Junctions(bool, bool) variants, in
        /// contrast, come from WoodWallComponentLineIDPartTwo.
        /// </summary>
        public static Mask JunctionBlockColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.JunctionBlocks); }
        }

        /// <summary>
        /// Unlike its neighbours, this is a public static field rather than a property.
        /// Types.MaskDetail runs once for it during type initialization, and readers then get the
        /// stored value without recomputing it.
        /// </summary>
        public static Mask WoodWallMemberDesignTag = Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WoodWallMemberDesignTag);

        /// <summary>
        /// The corner-filler ID comes from WoodWallComponentLineIDPartThree, the same enum as the
        /// beam-pocket and manually-added-piece variants.
        /// </summary>
        public static Mask WoodWallMember45DegreeCornerFiller
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartThree.CornerFiller); }
        }

        public static Mask WoodWallMemberAutoInterferenceResolved
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WoodWallMemberAutoInterferenceResolved); }
        }

        public static Mask WallDesignNonStructural
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WallDesignStructural); }
        }

        /// <summary>
        /// Edge accessory blocking and flat accessory blocking each have their own four variants in
        /// WoodWallComponentLineID, chosen with the usual outer isLoadBearing and inner
        /// isFieldFramed tests.
        /// </summary>
        public static Mask EdgeAccessoryBlocking(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingEdgeAccessoryBlocking_Field : loadBearingEdgeAccessoryBlocking_Panel :
                isFieldFramed ? nonLoadBearingEdgeAccessoryBlocking_Field : nonLoadBearingEdgeAccessoryBlocking_Panel;
        }

        private static Mask loadBearingEdgeAccessoryBlocking_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.LoadBearingEdgeAccessoryBlocking_Panel); }
        }

        private static Mask nonLoadBearingEdgeAccessoryBlocking_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.NonLoadBearingEdgeAccessoryBlocking_Panel); }
        }

        private static Mask loadBearingEdgeAccessoryBlocking_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.LoadBearingEdgeAccessoryBlocking_Field); }
        }

        private static Mask nonLoadBearingEdgeAccessoryBlocking_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.NonLoadBearingEdgeAccessoryBlocking_Field); }
        }

        /// <summary>
        /// For example, FlatAccessoryBlocking(true, true) resolves to
        /// loadBearingFlatAccessoryBlocking_Field.
        /// </summary>
        public static Mask FlatAccessoryBlocking(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingFlatAccessoryBlocking_Field : loadBearingFlatAccessoryBlocking_Panel :
                isFieldFramed ? nonLoadBearingFlatAccessoryBlocking_Field : nonLoadBearingFlatAccessoryBlocking_Panel;
        }

        private static Mask loadBearingFlatAccessoryBlocking_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.LoadBearingFlatAccessoryBlocking_Panel); }
        }

        private static Mask nonLoadBearingFlatAccessoryBlocking_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.NonLoadBearingFlatAccessoryBlocking_Panel); }
        }

        private static Mask loadBearingFlatAccessoryBlocking_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.LoadBearingFlatAccessoryBlocking_Field); }
        }

        private static Mask nonLoadBearingFlatAccessoryBlocking_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.NonLoadBearingFlatAccessoryBlocking_Field); }
        }

        /// <summary>
        /// Besides direct callers, StripMembers calls Junctions with the same flag pair it hands to
        /// StripBrace and ORs the two results together.
        /// </summary>
        public static Mask Junctions(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingJunctions_Field : loadBearingJunctions_Panel :
                isFieldFramed ? nonLoadBearingJunctions_Field : nonLoadBearingJunctions_Panel;
        }

        private static Mask loadBearingJunctions_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.LoadBearingJunctions_Panel); }
        }

        private static Mask nonLoadBearingJunctions_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.NonLoadBearingJunctions_Panel); }
        }

        private static Mask loadBearingJunctions_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.LoadBearingJunctions_Field); }
        }

        private static Mask nonLoadBearingJunctions_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.NonLoadBearingJunctions_Field); }
        }

        /// <summary>
        /// The common-stud variants come from WoodWallComponentLineIDPartTwo, alongside the
        /// junctions, pitch breaks, in-wall posts and stud subcomponents.
        /// </summary>
        public static Mask CommonStuds(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingCommonStuds_Field : loadBearingCommonStuds_Panel :
                isFieldFramed ? nonLoadBearingCommonStuds_Field : nonLoadBearingCommonStuds_Panel;
        }

        private static Mask loadBearingCommonStuds_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.LoadBearingCommonStuds_Panel); }
        }

        private static Mask nonLoadBearingCommonStuds_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.NonLoadBearingCommonStuds_Panel); }
        }

        private static Mask loadBearingCommonStuds_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.LoadBearingCommonStuds_Field); }
        }

        private static Mask nonLoadBearingCommonStuds_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.NonLoadBearingCommonStuds_Field); }
        }

        /// <summary>
        /// The subassembly variants use WoodWallComponentLineID. Subassembly labels and their
        /// colour mask, below, come from the same enum.
        /// </summary>
        public static Mask Subassembly(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingSubassembly_Field : loadBearingSubassembly_Panel :
                isFieldFramed ? nonLoadBearingSubassembly_Field : nonLoadBearingSubassembly_Panel;
        }

        private static Mask loadBearingSubassembly_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.LoadBearingSubassembly_Panel); }
        }

        private static Mask nonLoadBearingSubassembly_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.NonLoadBearingSubassembly_Panel); }
        }

        private static Mask loadBearingSubassembly_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.LoadBearingSubassembly_Field); }
        }

        private static Mask nonLoadBearingSubassembly_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.NonLoadBearingSubassembly_Field); }
        }

        /// <summary>
        /// A colour mask for custom component labels that takes no flags.
        /// </summary>
        public static Mask CustomComponentLabelsColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.CustomComponent_Labels); }
        }

        /// <summary>
        /// The rough-opening mask uses its own enum, SubassemblyRoughOpeningID, rather than one of
        /// the component or opening enums.
        /// </summary>
        public static Mask SubassemblyRoughOpening
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SubassemblyRoughOpeningID.SubassemblyOpening); }
        }

        /// <summary>
        /// A colour mask for subassembly labels that ignores the flags. The per-flag label variants
        /// follow.
        /// </summary>
        public static Mask SubassemblyLabelsColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.SubassemblyLabel); }
        }

        /// <summary>
        /// For example, SubassemblyLabels(false, true) resolves to
        /// nonLoadBearingSubassemblyLabels_Field, whose ID is
        /// WoodWallComponentLineID.NonLoadBearingSubassemblyLabel_Field.
        /// </summary>
        public static Mask SubassemblyLabels(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingSubassemblyLabels_Field : loadBearingSubassemblyLabels_Panel :
                isFieldFramed ? nonLoadBearingSubassemblyLabels_Field : nonLoadBearingSubassemblyLabels_Panel;
        }

        private static Mask loadBearingSubassemblyLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.LoadBearingSubassemblyLabel_Panel); }
        }

        private static Mask nonLoadBearingSubassemblyLabels_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.NonLoadBearingSubassemblyLabel_Panel); }
        }

        private static Mask loadBearingSubassemblyLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.LoadBearingSubassemblyLabel_Field); }
        }

        private static Mask nonLoadBearingSubassemblyLabels_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineID.NonLoadBearingSubassemblyLabel_Field); }
        }

        /// <summary>
        /// The opening variants come from WallOpeningLineID. Their labels are chosen separately by
        /// OpeningLabels.
        /// </summary>
        public static Mask Openings(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingOpenings_Field : loadBearingOpenings_Panel :
                isFieldFramed ? nonLoadBearingOpenings_Field : nonLoadBearingOpenings_Panel;
        }

        private static Mask loadBearingOpenings_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.LoadBearingOpenings_Panel); }
        }

        private static Mask nonLoadBearingOpenings_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.NonLoadBearingOpenings_Panel); }
        }

        private static Mask loadBearingOpenings_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.LoadBearingOpenings_Field); }
        }

        private static Mask nonLoadBearingOpenings_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.NonLoadBearingOpenings_Field); }
        }

        /// <summary>
        /// The pitch-break variants come from WoodWallComponentLineIDPartTwo.
        /// </summary>
        public static Mask PitchBreaks(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingPitchBreaks_Field : loadBearingPitchBreaks_Panel :
                isFieldFramed ? nonLoadBearingPitchBreaks_Field : nonLoadBearingPitchBreaks_Panel;
        }

        private static Mask loadBearingPitchBreaks_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.LoadBearingPitchBreaks_Panel); } 
        }

        private static Mask nonLoadBearingPitchBreaks_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.NonLoadBearingPitchBreaks_Panel); }
        }

        private static Mask loadBearingPitchBreaks_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.LoadBearingPitchBreaks_Field); }
        }

        private static Mask nonLoadBearingPitchBreaks_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.NonLoadBearingPitchBreaks_Field); }
        }

        /// <summary>
        /// The beam-pocket variants come from WoodWallComponentLineIDPartThree.
        /// </summary>
        public static Mask BeamPockets(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingBeamPockets_Field : loadBearingBeamPockets_Panel :
                isFieldFramed ? nonLoadBearingBeamPockets_Field : nonLoadBearingBeamPockets_Panel; 
        }

        private static Mask loadBearingBeamPockets_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartThree.LoadBearingBeamPockets_Panel); }
        }

        private static Mask nonLoadBearingBeamPockets_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartThree.NonLoadBearingBeamPockets_Panel); }
        }

        private static Mask loadBearingBeamPockets_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartThree.LoadBearingBeamPockets_Field); }
        }

        private static Mask nonLoadBearingBeamPockets_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartThree.NonLoadBearingBeamPockets_Field); }
        }

        /// <summary>
        /// The selector is named for opening members, but every ID it reaches is a
        /// WallOpeningMembersLineID member ending in OpeningGrains_Panel or OpeningGrains_Field.
        /// </summary>
        public static Mask OpeningMembers(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingOpeningMembers_Field : loadBearingOpeningMembers_Panel :
                isFieldFramed ? nonLoadBearingOpeningMembers_Field : nonLoadBearingOpeningMembers_Panel;
        }

        private static Mask loadBearingOpeningMembers_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningMembersLineID.LoadBearingOpeningGrains_Panel); }
        }

        private static Mask nonLoadBearingOpeningMembers_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningMembersLineID.NonLoadBearingOpeningGrains_Panel); }
        }

        private static Mask loadBearingOpeningMembers_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningMembersLineID.LoadBearingOpeningGrains_Field); }
        }

        private static Mask nonLoadBearingOpeningMembers_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningMembersLineID.NonLoadBearingOpeningGrains_Field); }
        }

        /// <summary>
        /// The variants for manually added pieces come from WoodWallComponentLineIDPartThree.
        /// </summary>
        public static Mask ManuallyAddedPieces(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingManuallyAddedPieces_Field : loadBearingManuallyAddedPieces_Panel :
                isFieldFramed ? nonLoadBearingManuallyAddedPieces_Field : nonLoadBearingManuallyAddedPieces_Panel;
        }

        private static Mask loadBearingManuallyAddedPieces_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartThree.LoadBearingManuallyAddedPieces_Panel); }
        }

        private static Mask nonLoadBearingManuallyAddedPieces_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartThree.NonLoadBearingManuallyAddedPieces_Panel); }
        }

        private static Mask loadBearingManuallyAddedPieces_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartThree.LoadBearingManuallyAddedPieces_Field); }
        }

        private static Mask nonLoadBearingManuallyAddedPieces_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartThree.NonLoadBearingManuallyAddedPieces_Field); }
        }

        /// <summary>
        /// A colour mask for the blocking indicator that ignores the flags.
        /// </summary>
        public static Mask BlockingIndicatorColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, BlockingIndicatorLineID.BlockingIndicator); }
        }

        /// <summary>
        /// These backing names put the load-bearing word after the element name
        /// (blockingIndicator_LoadBearing_Field), but the mapping is unchanged. For example,
        /// (false, false) gives blockingIndicator_NonLoadBearing_Panel.
        /// </summary>
        public static Mask BlockingIndicator(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? blockingIndicator_LoadBearing_Field : blockingIndicator_LoadBearing_Panel :
                isFieldFramed ? blockingIndicator_NonLoadBearing_Field : blockingIndicator_NonLoadBearing_Panel;
        }

        private static Mask blockingIndicator_LoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, BlockingIndicatorLineID.BlockingIndicator_LoadBearing_Panel); }
        }

        private static Mask blockingIndicator_NonLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, BlockingIndicatorLineID.BlockingIndicator_NonLoadBearing_Panel); }
        }

        private static Mask blockingIndicator_LoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, BlockingIndicatorLineID.BlockingIndicator_LoadBearing_Field); }
        }

        private static Mask blockingIndicator_NonLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, BlockingIndicatorLineID.BlockingIndicator_NonLoadBearing_Field); }
        }

        /// <summary>
        /// A colour mask for the panel-break symbol that ignores the flags. PanelBreakSymbol below
        /// picks one of four flag-specific symbols from the same PanelBreakLineID.
        /// </summary>
        public static Mask PanelBreakSymbolColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PanelBreakLineID.Symbol); }
        }

        public static Mask PanelBreakSymbol(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? panelBreakSymbol_LoadBearing_Field : panelBreakSymbol_LoadBearing_Panel :
                isFieldFramed ? panelBreakSymbol_NonLoadBearing_Field : panelBreakSymbol_NonLoadBearing_Panel;
        }

        private static Mask panelBreakSymbol_LoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PanelBreakLineID.Symbol_LoadBearing_Panel); }
        }

        private static Mask panelBreakSymbol_NonLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PanelBreakLineID.Symbol_NonLoadBearing_Panel); }
        }

        private static Mask panelBreakSymbol_LoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PanelBreakLineID.Symbol_LoadBearing_Field); }
        }

        private static Mask panelBreakSymbol_NonLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, PanelBreakLineID.Symbol_NonLoadBearing_Field); }
        }

        /// <summary>
        /// A single mask for the panel-end symbol, taken from PanelEndLineID, with no load-bearing
        /// or framing variants.
        /// </summary>
        public static Mask PanelEndIndicator
        { 
            get { return Types.MaskDetail(FamilyType.TruesDesign, PanelEndLineID.Symbol); }
        }

        /// <summary>
        /// The selector comes before its backing properties, with the two header colour masks
        /// placed between them.
        /// </summary>
        public static Mask Header(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingHeader_Field : loadBearingHeader_Panel : 
                isFieldFramed ? nonLoadBearingHeader_Field : nonLoadBearingHeader_Panel; 
        }

        /// <summary>
        /// The wood-header and steel-header colour masks take no flags and come from
        /// WallHeaderLineID, like the header variants.
        /// </summary>
        public static Mask HeaderColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLineID.HeaderColor); }
        }

        public static Mask HeaderSteelColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLineID.HeaderSteelColor); }
        }

        /// <summary>
        /// Like the wall variants, these header variants are internal rather than private, so other
        /// assembly code can reach them without calling Header.
        /// </summary>
        internal static Mask loadBearingHeader_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLineID.LoadBearingHeader_Panel); }
        }

        internal static Mask nonLoadBearingHeader_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLineID.NonLoadBearingHeader_Panel); }
        }

        internal static Mask loadBearingHeader_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLineID.LoadBearingHeader_Field); }
        }

        internal static Mask nonLoadBearingHeader_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallHeaderLineID.NonLoadBearingHeader_Field); }
        }

        /// <summary>
        /// Header design tags take their IDs from WallOpeningDesignLineID, where the IDs are named
        /// OpeningHeaderDesignTags.
        /// </summary>
        public static Mask HeaderDesignTags(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingHeaderDesignTags_Field : loadBearingHeaderDesignTags_Panel :
                isFieldFramed ? nonLoadBearingHeaderDesignTags_Field : nonLoadBearingHeaderDesignTags_Panel;
        }

        private static Mask loadBearingHeaderDesignTags_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.LoadBearingOpeningHeaderDesignTags_Panel); }
        }

        private static Mask nonLoadBearingHeaderDesignTags_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.NonLoadBearingOpeningHeaderDesignTags_Panel); }
        }

        private static Mask loadBearingHeaderDesignTags_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.LoadBearingOpeningHeaderDesignTags_Field); }
        }

        private static Mask nonLoadBearingHeaderDesignTags_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.NonLoadBearingOpeningHeaderDesignTags_Field); }
        }

        /// <summary>
        /// Portal header design tags share WallOpeningDesignLineID with the opening, subassembly
        /// and standalone header design tags.
        /// </summary>
        public static Mask PortalHeaderDesignTags(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingPortalHeaderDesignTags_Field : loadBearingPortalHeaderDesignTags_Panel : 
                isFieldFramed ? nonLoadBearingPortalHeaderDesignTags_Field : nonLoadBearingPortalHeaderDesignTags_Panel;
        }

        private static Mask loadBearingPortalHeaderDesignTags_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.LoadBearingPortalHeaderDesignTags_Panel); }
        }

        private static Mask nonLoadBearingPortalHeaderDesignTags_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.NonLoadBearingPortalHeaderDesignTags_Panel); }
        }

        private static Mask loadBearingPortalHeaderDesignTags_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.LoadBearingPortalHeaderDesignTags_Field); }
        }

        private static Mask nonLoadBearingPortalHeaderDesignTags_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.NonLoadBearingPortalHeaderDesignTags_Field); }
        }

        /// <summary>
        /// For example, SubassemblyHeaderDesignTags(true, true) resolves to
        /// loadBearingSubassemblyHeaderDesignTags_Field.
        /// </summary>
        public static Mask SubassemblyHeaderDesignTags(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingSubassemblyHeaderDesignTags_Field : loadBearingSubassemblyHeaderDesignTags_Panel :
                isFieldFramed ? nonLoadBearingSubassemblyHeaderDesignTags_Field : nonLoadBearingSubassemblyHeaderDesignTags_Panel;
        }

        private static Mask loadBearingSubassemblyHeaderDesignTags_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.LoadBearingSubassemblyHeaderDesignTags_Panel); }
        }

        private static Mask nonLoadBearingSubassemblyHeaderDesignTags_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.NonLoadBearingSubassemblyHeaderDesignTags_Panel); }
        }

        private static Mask loadBearingSubassemblyHeaderDesignTags_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.LoadBearingSubassemblyHeaderDesignTags_Field); }
        }

        private static Mask nonLoadBearingSubassemblyHeaderDesignTags_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.NonLoadBearingSubassemblyHeaderDesignTags_Field); }
        }

        /// <summary>
        /// The standalone header design tags complete the four design-tag selectors that draw from
        /// WallOpeningDesignLineID.
        /// </summary>
        public static Mask StandaloneHeaderDesignTags(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? loadBearingStandaloneHeaderDesignTags_Field : loadBearingStandaloneHeaderDesignTags_Panel :
                isFieldFramed ? nonLoadBearingStandaloneHeaderDesignTags_Field : nonLoadBearingStandaloneHeaderDesignTags_Panel;
        }

        private static Mask loadBearingStandaloneHeaderDesignTags_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.LoadBearingStandaloneHeaderDesignTags_Panel); }
        }

        private static Mask nonLoadBearingStandaloneHeaderDesignTags_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.NonLoadBearingStandaloneHeaderDesignTags_Panel); }
        }

        private static Mask loadBearingStandaloneHeaderDesignTags_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.LoadBearingStandaloneHeaderDesignTags_Field); }
        }

        private static Mask nonLoadBearingStandaloneHeaderDesignTags_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningDesignLineID.NonLoadBearingStandaloneHeaderDesignTags_Field); }
        }

        /// <summary>
        /// The sheet-zone variants come from SheathingLineID. All four are ORed into
        /// SelectableTrussLines at type initialization.
        /// </summary>
        public static Mask SheetZoneVisibility(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? sheetZoneVisibilityLoadBearing_Field : sheetZoneVisibilityLoadBearing_Panel :
                isFieldFramed ? sheetZoneVisibilityNonLoadBearing_Field : sheetZoneVisibilityNonLoadBearing_Panel;
        }

        private static Mask sheetZoneVisibilityLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.LoadBearingSheetZone_Panel); }
        }

        private static Mask sheetZoneVisibilityNonLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.NonLoadBearingSheetZone_Panel); }
        }

        private static Mask sheetZoneVisibilityLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.LoadBearingSheetZone_Field); }
        }

        private static Mask sheetZoneVisibilityNonLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.NonLoadBearingSheetZone_Field); }
        }

        /// <summary>
        /// The outside and inside sheet-zone masks are public despite their lower-case names and
        /// take no flags.
        /// </summary>
        public static Mask sheetZoneOutside
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.SheetZoneOutside); }
        }

        public static Mask sheetZoneInside
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.SheetZoneInside); }
        }

        /// <summary>
        /// Only DisplayProperties.Attachment.Attached gives the attached mask. Every other
        /// Attachment value, including any added to that enum later, falls to the loose mask.
        /// </summary>
        public static Mask SheetZonePlanColor(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ? sheetZonePlanColor_Attached : sheetZonePlanColor_Loose;
        }

        private static Mask sheetZonePlanColor_Attached
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineExtID.SheetZonePlanColor_Attached); }
        }

        private static Mask sheetZonePlanColor_Loose
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallLineExtID.SheetZonePlanColor_Loose); }
        }

        /// <summary>
        /// The attached ID comes from WoodWallLineID and the loose ID from WoodWallLineID2, so the
        /// two variants of one element sit in different enums.
        /// </summary>
        public static Mask SheathingElevationColor(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                sheathingElevationColor_Attached : sheathingElevationColor_Loose;
        }
        private static Mask sheathingElevationColor_Attached
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.SheathingElevation); }
        }

        private static Mask sheathingElevationColor_Loose
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.SheathingElevation_Loose); }
        }

        /// <summary>
        /// This follows the same attached-or-loose rule as SheathingElevationColor, using the
        /// Sheathing3D and Sheathing3D_Loose IDs.
        /// </summary>
        public static Mask Sheathing3DColor(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                sheathing3DColor_Attached : sheathing3DColor_Loose;
        }
        private static Mask sheathing3DColor_Attached
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.Sheathing3D); }
        }

        private static Mask sheathing3DColor_Loose
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.Sheathing3D_Loose); }
        }

        /// <summary>
        /// Sheet-bracing 3D colour. The attached ID is in WoodWallLineID and the loose one in
        /// WoodWallLineID2.
        /// </summary>
        public static Mask SheetBracing3DColor(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                sheetBracing3DColor_Attached : sheetBracing3DColor_Loose;
        }
        private static Mask sheetBracing3DColor_Attached
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.SheetBracing3D); }
        }

        private static Mask sheetBracing3DColor_Loose
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.SheetBracing3D_Loose); }
        }

        /// <summary>
        /// Sheet-bracing elevation colour, with the same Attached test as the other colour
        /// selectors.
        /// </summary>
        public static Mask SheetBracingElevationColor(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                sheetBracingElevationColor_Attached : sheetBracingElevationColor_Loose;
        }
        private static Mask sheetBracingElevationColor_Attached
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.SheetBracingElevation); }
        }

        private static Mask sheetBracingElevationColor_Loose
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.SheetBracingElevation_Loose); }
        }

        /// <summary>
        /// User-edited sheathing gets its own attached and loose colour masks, separate from the
        /// ordinary sheathing colours.
        /// </summary>
        public static Mask UserEditedSheathingColor(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                userEditedSheathingColor_Attached : userEditedSheathingColor_Loose;
        }
        private static Mask userEditedSheathingColor_Attached
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.UserEditedSheathing); }
        }

        private static Mask userEditedSheathingColor_Loose
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.UserEditedSheathing_Loose); }
        }

        /// <summary>
        /// The user-edited sheathing elevation colour follows the same rule: Attached selects the
        /// WoodWallLineID entry, and any other value selects the WoodWallLineID2 entry.
        /// </summary>
        public static Mask UserEditedSheathingElevationColor(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                userEditedSheathingElevationColor_Attached : userEditedSheathingElevationColor_Loose;
        }
        private static Mask userEditedSheathingElevationColor_Attached
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.UserEditedSheathingElevation); }
        }

        private static Mask userEditedSheathingElevationColor_Loose
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.UserEditedSheathingElevation_Loose); }
        }

        /// <summary>
        /// The user-edited sheathing 3D colour follows the same two-way choice.
        /// </summary>
        public static Mask UserEditedSheathing3DColor(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                userEditedSheathing3DColor_Attached : userEditedSheathing3DColor_Loose;
        }

        private static Mask userEditedSheathing3DColor_Attached
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.UserEditedSheathing3D); }
        }

        private static Mask userEditedSheathing3DColor_Loose
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.UserEditedSheathing3D_Loose); }
        }

        /// <summary>
        /// The internal nailing mask maps to WoodWallLineID.SheetNailingElevation. The external one
        /// maps to WoodWallLineID2.PerimeterSheathingLines, so the names of these two members do
        /// not share a pattern with their IDs.
        /// </summary>
        public static Mask SheetNailingElevation_Internal
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.SheetNailingElevation); }
        }

        public static Mask SheetNailingElevation_External
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.PerimeterSheathingLines); }
        }

        /// <summary>
        /// The switch mask for sheathing lines takes its ID from
        /// WoodWallLineID2.SheathingLinesSwitch.
        /// </summary>
        public static Mask SheetNailingElevation_Switch
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.SheathingLinesSwitch); }
        }

        /// <summary>
        /// The two material-layer switch masks take their IDs from MaterialLayerAdditoinalID,
        /// spelled as the enum is declared.
        /// </summary>
        public static Mask MaterialLayerLabel_Switch
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, MaterialLayerAdditoinalID.MaterialLayerLabel); }
        }

        public static Mask MaterialLayerOutline_Switch
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, MaterialLayerAdditoinalID.MaterialLayerOutline); }
        }

        /// <summary>
        /// A colour mask for sheet-zone labels that takes no flags. SheetZoneLabels below chooses
        /// per-flag IDs from the same SheathingLineID.
        /// </summary>
        public static Mask SheetZoneLabelsColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.SheetZoneLabel); }
        }

        public static Mask SheetZoneLabels(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? sheetZoneLabelsLoadBearing_Field : sheetZoneLabelsLoadBearing_Panel :
                isFieldFramed ? sheetZoneLabelsNonLoadBearing_Field : sheetZoneLabelsNonLoadBearing_Panel;
        }

        private static Mask sheetZoneLabelsLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.LoadBearingSheetZoneLabel_Panel); }
        }

        private static Mask sheetZoneLabelsNonLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.NonLoadBearingSheetZoneLabel_Panel); }
        }

        private static Mask sheetZoneLabelsLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.LoadBearingSheetZoneLabel_Field); } 
        }

        private static Mask sheetZoneLabelsNonLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.NonLoadBearingSheetZoneLabel_Field); } 
        }

        /// <summary>
        /// A BottomPlateView-family mask despite its place among the sheathing members. It is one
        /// of the terms of BPV_AllMasks.
        /// </summary>
        public static Mask SheetZoneBottomPlateViewDimensionLabel
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.SheetZoneBottomPlateViewLabel); }
        }

        /// <summary>
        /// A colour mask for sheet-brace labels that ignores the flags.
        /// </summary>
        public static Mask SheetBraceLabelsColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheetBraceLineID.SheetBraceLabel); }
        }

        /// <summary>
        /// The sheet-brace label variants come from SheetBraceLineID, which also holds the stacked
        /// and unstacked sheet-brace label fields.
        /// </summary>
        public static Mask SheetBraceLabels(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? sheetBraceLabelsLoadBearing_Field : sheetBraceLabelsLoadBearing_Panel :
                isFieldFramed ? sheetBraceLabelsNonLoadBearing_Field : sheetBraceLabelsNonLoadBearing_Panel;
        }

        private static Mask sheetBraceLabelsLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheetBraceLineID.LoadBearingSheetBraceLabel_Panel); } 
        }

        private static Mask sheetBraceLabelsNonLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheetBraceLineID.NonLoadBearingSheetBraceLabel_Panel); }
        }

        private static Mask sheetBraceLabelsLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheetBraceLineID.LoadBearingSheetBraceLabel_Field); } 
        }

        private static Mask sheetBraceLabelsNonLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, SheetBraceLineID.NonLoadBearingSheetBraceLabel_Field); } 
        }

        /// <summary>
        /// The one-argument overload chooses between attached and loose strip-brace colours:
        /// Attached gives StripBrace_Attached, and any other value gives StripBrace_Loose.
        /// </summary>
        public static Mask StripBraceColor(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                stripBraceColor_Attached : stripBraceColor_Loose;
        }

        /// <summary>
        /// The two-argument overload picks a strip-brace colour from the surface the brace is
        /// applied against and the reference side. The first three tests each need an exact pair;
        /// every other combination reaches the final return.
        /// </summary>
        public static Mask StripBraceColor(DisplayProperties.AppliedAgainstSurface appliedAgainst, DisplayProperties.ComponentPlacementReferenceSide componentRefSide)
        {
            // Worked through: Sheathing with Primary returns the private sheathing property;
            // StudFace with Primary returns the private stud-face property; Sheathing with
            // Secondary builds the secondary-sheathing mask inline. Secondary with StudFace, and
            // any pair the tests do not name, falls through.
            if (appliedAgainst == DisplayProperties.AppliedAgainstSurface.Sheathing && componentRefSide == DisplayProperties.ComponentPlacementReferenceSide.Primary)
                return FTAOStripBrace_AppliedAgainst_Sheathing;
            else if (componentRefSide == DisplayProperties.ComponentPlacementReferenceSide.Primary && appliedAgainst == DisplayProperties.AppliedAgainstSurface.StudFace)
                return FTAOStripBrace_AppliedAgainst_StudFace;
            else if (componentRefSide == DisplayProperties.ComponentPlacementReferenceSide.Secondary && appliedAgainst == DisplayProperties.AppliedAgainstSurface.Sheathing)
                return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.FTAOStripBrace_AppliedAgainst_SecondarySheathing);

            // The default result is the secondary stud-face mask. Any AppliedAgainstSurface or
            // ComponentPlacementReferenceSide value not tested above also ends here.
            return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.FTAOStripBrace_AppliedAgainst_SecondaryStudFace);
        }

        private static Mask stripBraceColor_Attached
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.StripBrace_Attached); }
        }

        private static Mask stripBraceColor_Loose
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.StripBrace_Loose); }
        }

        /// <summary>
        /// These private properties serve only the Primary-side branches of StripBraceColor. The
        /// Secondary-side masks are built inline in that method instead.
        /// </summary>
        private static Mask FTAOStripBrace_AppliedAgainst_Sheathing
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.FTAOStripBrace_AppliedAgainst_Sheathing); }
        }

        private static Mask FTAOStripBrace_AppliedAgainst_StudFace
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.FTAOStripBrace_AppliedAgainst_StudFace); }
        }

        /// <summary>
        /// The parameterless overload returns the plain StripBrace ID. It has no flag or attachment
        /// variant and differs from the four flag-specific IDs chosen by the two-argument overload.
        /// </summary>
        public static Mask StripBrace()
        {
            return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.StripBrace);
        }

        /// <summary>
        /// For example, StripBrace(true, false) resolves to stripBraceLoadBearing_Panel.
        /// </summary>
        public static Mask StripBrace(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? stripBraceLoadBearing_Field : stripBraceLoadBearing_Panel :
                isFieldFramed ? stripBraceNonLoadBearing_Field : stripBraceNonLoadBearing_Panel;
        }

        private static Mask stripBraceLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.StripBraceLoadBearing_Panel); }
        }

        private static Mask stripBraceNonLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.StripBraceNonLoadBearing_Panel); } 
        }

        private static Mask stripBraceLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.StripBraceLoadBearing_Field); }
        }

        private static Mask stripBraceNonLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.StripBraceNonLoadBearing_Field); }
        }

        /// <summary>
        /// Each call builds a new two-element list holding the strip-brace and junction masks for
        /// the same flags and combines them with Mask.OrAll. The result is computed fresh and not
        /// stored.
        /// </summary>
        public static Mask StripMembers(bool isLoadBearing, bool isFieldFramed)
        { 
            return Mask.OrAll(new List<Mask> { StripBrace(isLoadBearing, isFieldFramed), Junctions(isLoadBearing, isFieldFramed) });
        }

        /// <summary>
        /// It builds both choices inline, with no backing properties: Attached gives the attached
        /// visibility ID, and any other value gives the loose one.
        /// </summary>
        public static Mask MetalTiePlate(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                Types.MaskDetail(FamilyType.TruesDesign, MetalTiePlateLineID.MetalTiePlate_Visibility_Attached) :
                Types.MaskDetail(FamilyType.TruesDesign, MetalTiePlateLineID.MetalTiePlate_Visibility_Loose);
        }

        /// <summary>
        /// The parameterless overload passes the same family and ID as
        /// MetalTiePlate(Attachment.Attached).
        /// </summary>
        public static Mask MetalTiePlate()
        {
            return Types.MaskDetail(FamilyType.TruesDesign, MetalTiePlateLineID.MetalTiePlate_Visibility_Attached);
        }

        /// <summary>
        /// The colour masks use the MetalTiePlate_Color_… IDs, while the visibility masks above use
        /// MetalTiePlate_Visibility_…. Both follow the same Attached-versus-other rule.
        /// </summary>
        public static Mask MetalTiePlateColor(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                metalTiePlateColor_Attached : metalTiePlateColor_Loose;
        }

        private static Mask metalTiePlateColor_Attached
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, MetalTiePlateLineID.MetalTiePlate_Color_Attached); }
        }

        private static Mask metalTiePlateColor_Loose
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, MetalTiePlateLineID.MetalTiePlate_Color_Loose); }
        }

        /// <summary>
        /// A colour mask for strip-brace labels that ignores the flags.
        /// </summary>
        public static Mask StripBraceLabelsColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.StripBraceLabel); }
        }

        /// <summary>
        /// For example, StripBraceLabels(false, false) resolves to
        /// stripBraceLabelsNonLoadBearing_Panel.
        /// </summary>
        public static Mask StripBraceLabels(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? stripBraceLabelsLoadBearing_Field : stripBraceLabelsLoadBearing_Panel :
                isFieldFramed ? stripBraceLabelsNonLoadBearing_Field : stripBraceLabelsNonLoadBearing_Panel;
        }

        /// <summary>
        /// Each read calls all four backing properties, so Types.MaskDetail runs four times, and
        /// joins the results with Mask's | operator. The result covers every flag combination at
        /// once.
        /// </summary>
        public static Mask StripBraceLabelsAll
        {
            get { return stripBraceLabelsLoadBearing_Field | stripBraceLabelsLoadBearing_Panel | stripBraceLabelsNonLoadBearing_Field | stripBraceLabelsNonLoadBearing_Panel; }
        }

        private static Mask stripBraceLabelsLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.LoadBearingStripBraceLabel_Panel); }
        }

        private static Mask stripBraceLabelsNonLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.NonLoadBearingStripBraceLabel_Panel); }
        }

        private static Mask stripBraceLabelsLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.LoadBearingStripBraceLabel_Field); }
        }

        private static Mask stripBraceLabelsNonLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StripBraceLineID.NonLoadBearingStripBraceLabel_Field); }
        }

        /// <summary>
        /// A BottomPlateView-family mask for strip-brace labels. It is one of the nine terms of
        /// BPV_AllMasks.
        /// </summary>
        public static Mask StripBraceBottomPlateViewLabel
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.StripBraceBottomPlateViewLabel); }
        }

        /// <summary>
        /// Wall-end gap and the two cavity-filler masks take no flags. The gap ID is in
        /// WoodWallLineID and the cavity-filler IDs are in WoodWallLineID2.
        /// </summary>
        public static Mask WallEndGap
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.WallEndGap); }
        }

        public static Mask WallCavityFiller
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WoodWallCavityFiller); }
        }

        public static Mask WallCavityFillerOverOpenings
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WoodWallCavityFillerOverOpenings); }
        }

        /// <summary>
        /// A colour mask for in-wall posts that ignores the flags. InWallPost chooses per-flag IDs
        /// from the same WoodWallComponentLineIDPartTwo enum.
        /// </summary>
        public static Mask InWallPostColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.InWallPost); }
        }

        /// <summary>
        /// For example, InWallPost(true, true) resolves to inWallPostLoadBearing_Field.
        /// </summary>
        public static Mask InWallPost(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? inWallPostLoadBearing_Field : inWallPostLoadBearing_Panel : 
                isFieldFramed ? inWallPostNonLoadBearing_Field : inWallPostNonLoadBearing_Panel;
        }

        private static Mask inWallPostLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.LoadBearingInWallPost_Panel); }
        }

        private static Mask inWallPostNonLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.NonLoadBearingInWallPost_Panel); }
        }

        private static Mask inWallPostLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.LoadBearingInWallPost_Field); }
        }

        private static Mask inWallPostNonLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.NonLoadBearingInWallPost_Field); }
        }

        /// <summary>
        /// A colour mask for stud subcomponents that ignores the flags.
        /// </summary>
        public static Mask StudSubcomponentColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.StudSubcomponent); }
        }

        /// <summary>
        /// The stud-subcomponent variants use the same outer isLoadBearing and inner isFieldFramed
        /// tests, with IDs from WoodWallComponentLineIDPartTwo.
        /// </summary>
        public static Mask StudSubcomponent(bool isLoadBearing, bool isFieldFramed)
        {
            return isLoadBearing ?
                isFieldFramed ? studSubcomponentLoadBearing_Field : studSubcomponentLoadBearing_Panel : 
                isFieldFramed ? studSubcomponentNonLoadBearing_Field : studSubcomponentNonLoadBearing_Panel;
        }

        private static Mask studSubcomponentLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.LoadBearingStudSubcomponent_Panel); }
        }

        private static Mask studSubcomponentNonLoadBearing_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.NonLoadBearingStudSubcomponent_Panel); }
        }

        private static Mask studSubcomponentLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.LoadBearingStudSubcomponent_Field); }
        }

        private static Mask studSubcomponentNonLoadBearing_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallComponentLineIDPartTwo.NonLoadBearingStudSubcomponent_Field); }
        }

        /// <summary>
        /// The cripple, block and rung masks each have a companion …_Indicators mask. Only the base
        /// masks, not the indicator masks, appear among the terms of BPV_AllMasks.
        /// </summary>
        public static Mask BPVCripples
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.WoodWallBPVCripples); }
        }

        public static Mask BPVCripples_Indicators
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.WoodWallBPVCripples_Indicators); }
        }

        public static Mask BPVBlocks
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.WoodWallBPVBlocks); }
        }

        public static Mask BPVBlocks_Indicators
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.WoodWallBPVBlocks_Indicators); }
        }

        public static Mask BPVRungs
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.WoodWallBPVRungs); }
        }

        public static Mask BPVRungs_Indicators
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.WoodWallBPVRungs_Indicators); }
        }

        /// <summary>
        /// Stud-type indicators and header shading are both BottomPlateView-family masks, and both
        /// are terms of BPV_AllMasks.
        /// </summary>
        public static Mask BPVStudTypeIndicators
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.WoodWallBPVStudTypeIndicators); }
        }

        public static Mask BPVHeaderShading
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.WoodWallBPVHeaderShading); }
        }

        /// <summary>
        /// Separate switch masks for cripple dimensions and member dimensions in the bottom plate
        /// view.
        /// </summary>
        public static Mask BPVDimensionsCripplesSwitch
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.BPV_Dimensions_Cripples); }
        }

        public static Mask BPVDimensionsMembersSwitch
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.BPV_Dimensions_Members); }
        }

        /// <summary>
        /// The ID's name places this dimension switch in the bottom-plate category, and it is the
        /// switch included in BPV_AllMasks.
        /// </summary>
        public static Mask BPVDimensionsSwitch
        {
            get { return Types.MaskDetail(FamilyType.BottomPlateView, BottomPlateViewLineID.BPV_Dimensions_InBottomPlateCategory); }
        }

        /// <summary>
        /// This mask passes FamilyType.Dimensions with a BottomPlateViewLineID, the only case here
        /// where a bottom-plate-view ID is paired with the Dimensions family. It is not one of the
        /// BPV_AllMasks terms.
        /// </summary>
        public static Mask BPVDimensionsMasterSwitch
        {
            get { return Types.MaskDetail(FamilyType.Dimensions, BottomPlateViewLineID.BPV_Dimensions_InDimensionsCategory); }
        }

        /// <summary>
        /// Set once at type initialization by ORing nine masks, all from the BottomPlateView
        /// family: cripples, blocks, header shading, rungs, stud-type indicators, the view itself,
        /// the dimension switch, and the sheet-zone and strip-brace labels. Later reads return the
        /// stored value.
        /// </summary>
        public static Mask BPV_AllMasks = BPVCripples | BPVBlocks | BPVHeaderShading | BPVRungs | BPVStudTypeIndicators | WoodWallBottomPlateView |
                    BPVDimensionsSwitch | SheetZoneBottomPlateViewDimensionLabel | StripBraceBottomPlateViewLabel;

        //Door swings
        public static Mask loadBearingDoorSwings_Panel
        {
            // The door-swing variants are public properties with no selector method, so callers
            // pick the load-bearing and field-framed variant themselves.
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.LoadBearingDoorSwings_Panel); }
        }

        public static Mask nonLoadBearingDoorSwings_Panel
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.NonLoadBearingDoorSwings_Panel); }
        }

        public static Mask loadBearingDoorSwings_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.LoadBearingDoorSwings_Field); }
        }

        public static Mask nonLoadBearingDoorSwings_Field
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.NonLoadBearingDoorSwings_Field); }
        }

        //Selectable Wood Wall Lines
        //Wood Wall Ledger
        public static Mask selectableLedgerLines = Wall(true, true) | Wall(true, false) | Wall(false, true) | Wall(false, false);

        //Wood Wall
        public static Mask SelectableTrussLines = Wall(true, true) | Wall(true, false) | Wall(false, true) | Wall(false, false) | WoodWallLineLocked |
                    SheathingLines(true, true) | SheathingLines(true, false) | SheathingLines(false, true) | SheathingLines(false, false) |
                    CladdingLines(true, true) | CladdingLines(true, false) | CladdingLines(false, true) | CladdingLines(false, false) |
                    SheetZoneVisibility(true, true) | SheetZoneVisibility(true, false) | SheetZoneVisibility(false, true) | SheetZoneVisibility(false, false);

        /// <summary>
        /// Assigned once from the WoodWallOutline property when the type is initialized.
        /// </summary>
        public static Mask HiddenMask = WoodWallOutline;

        ////Stacking Masks
        //Stacking Open/Portal
        public static Mask StackedOpening = Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.StackedOpening);
        /// <summary>
        /// The stacked and unstacked opening and portal masks are static fields, each produced once
        /// by Types.MaskDetail when the type is initialized rather than on every read.
        /// </summary>
        public static Mask UnStackedOpening = Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.UnStackedOpening);
        public static Mask StackedOpeningLabel = Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.StackedOpeningLabel);
        public static Mask UnStackedOpeningLabel = Types.MaskDetail(FamilyType.TruesDesign, WallOpeningLineID.UnStackedOpeningLabel);

        //Portals
        public static Mask StackedPortal = Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.StackedPortal);
        /// <summary>
        /// The portal stacking masks and their labels come from PortalLineID, the same enum as the
        /// Portals and PortalLabels variants.
        /// </summary>
        public static Mask UnStackedPortal = Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.UnStackedPortal);
        public static Mask StackedPortalLabel = Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.StackedPortalLabel);
        public static Mask UnStackedPortalLabel = Types.MaskDetail(FamilyType.TruesDesign, PortalLineID.UnStackedPortalLabel);

        //Shear
        public static Mask StackedSheetZone = Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.StackedSheetZone);
        /// <summary>
        /// The sheet-zone stacking masks come from SheathingLineID, and the sheet-brace stacking
        /// labels come from SheetBraceLineID.
        /// </summary>
        public static Mask UnStackedSheetZone = Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.UnStackedSheetZone);
        public static Mask StackedSheetZoneLabel = Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.StackedSheetZoneLabel);
        public static Mask UnStackedSheetZoneLabel = Types.MaskDetail(FamilyType.TruesDesign, SheathingLineID.UnStackedSheetZoneLabel);

        public static Mask StackedSheetBraceLabel = Types.MaskDetail(FamilyType.TruesDesign, SheetBraceLineID.StackedSheetBraceLabel);
        public static Mask UnStackedSheetBraceLabel = Types.MaskDetail(FamilyType.TruesDesign, SheetBraceLineID.UnStackedSheetBraceLabel);

        //Wall Stacking Wood Labels
        public static Mask StackedPanel = Types.MaskDetail(FamilyType.Stacking, WallStackingLineID.StackedPanel);
        /// <summary>
        /// The panel stacking masks pass FamilyType.Stacking and WallStackingLineID. The
        /// ActiveBundlePanel ID is reached through the Stacking alias declared among the usings.
        /// </summary>
        public static Mask UnStackedPanel = Types.MaskDetail(FamilyType.Stacking, WallStackingLineID.UnStackedPanel);
        public static Mask ActiveBundlePanel = Types.MaskDetail(FamilyType.Stacking, Stacking.StackingLineID.ActiveBundlePanel);

        /// <summary>
        /// The panel stacking labels and design tags return to the TruesDesign family, with IDs
        /// from WoodWallLineID and WoodWallDesignTagLineID.
        /// </summary>
        public static Mask StackedPanelLabel = Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.StackedPanelLabel);
        public static Mask UnStackedPanelLabel = Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID.UnStackedPanelLabel);

        public static Mask StackedPanelDesignTag = Types.MaskDetail(FamilyType.TruesDesign, WoodWallDesignTagLineID.StackedPanelDesignTag);
        public static Mask UnStackedPanelDesignTag = Types.MaskDetail(FamilyType.TruesDesign, WoodWallDesignTagLineID.UnStackedPanelDesignTag);

        //BrickWork
        public static Mask BrickworkBrickworkSwitch
        {
            // The brickwork masks take no flags. The switch, plan colour, starting-brick,
            // odd-brick, mortar and 3D colours each map to their own BrickworkLineID member.
            get { return Types.MaskDetail(FamilyType.TruesDesign, BrickworkLineID.BrickworkSwitch); }
        }

        public static Mask BrickworkBrickworkColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, BrickworkLineID.BrickworkPlanColor); }
        }

        public static Mask BrickworkStartingBrickColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, BrickworkLineID.StartingBrickColor); }
        }

        public static Mask BrickworkOddBrickColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, BrickworkLineID.OddBrickColor); }
        }

        public static Mask BrickworkMortarColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, BrickworkLineID.MortarColor); }
        }

        public static Mask BrickworkBrickworkColor3D
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, BrickworkLineID.Brickwork3DColor); }
        }

        /// <summary>
        /// The stud-lok switch, stud-tie switch and stud-tie label switch each map to one
        /// StudTieLineID member with no attachment variant.
        /// </summary>
        public static Mask StudLokSwitch
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StudTieLineID.StudLok); }
        }

        /// <summary>
        /// These private colour variants are read only by StudTieColor when studLok is true.
        /// </summary>
        private static Mask studLokColor_FactoryFitted
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StudTieLineID.StudLok_FactoryFitted); }
        }

        private static Mask studLokColor_NonFactoryFitted
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StudTieLineID.StudLok_NonFactoryFitted); }
        }

        public static Mask StudTieSwitch
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StudTieLineID.StudTie); }
        }

        public static Mask StudTieLabelSwitch
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StudTieLineID.StudTieLabel); }
        }

        /// <summary>
        /// Attached maps to the FactoryFitted ID and any other value to NonFactoryFitted. These are
        /// the same IDs StudTieColor reaches when studLok is false.
        /// </summary>
        public static Mask StudTieSwitchByAttachamentType(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                Types.MaskDetail(FamilyType.TruesDesign, StudTieLineID.StudTie_FactoryFitted) :
                Types.MaskDetail(FamilyType.TruesDesign, StudTieLineID.StudTie_NonFactoryFitted);
        }

        /// <summary>
        /// The same factory-fitted mapping as above, for the stud-lok IDs that StudTieColor reaches
        /// when studLok is true.
        /// </summary>
        public static Mask StudLokSwitchByAttachamentType(DisplayProperties.Attachment attachment)
        {
            return attachment == DisplayProperties.Attachment.Attached ?
                Types.MaskDetail(FamilyType.TruesDesign, StudTieLineID.StudLok_FactoryFitted) :
                Types.MaskDetail(FamilyType.TruesDesign, StudTieLineID.StudLok_NonFactoryFitted);
        }

        /// <summary>
        /// Worked through: StudTieColor(Attached, true) returns studLokColor_FactoryFitted, and
        /// StudTieColor(Loose) with the default studLok of false returns
        /// studTieColor_NonFactoryFitted.
        /// </summary>
        public static Mask StudTieColor(DisplayProperties.Attachment attachment, bool studLok = false)
        {
            if (studLok == true)
                return attachment == DisplayProperties.Attachment.Attached ?
                    studLokColor_FactoryFitted : studLokColor_NonFactoryFitted;

                // This return runs only when studLok is false, because the branch above always
                // returns.
                return attachment == DisplayProperties.Attachment.Attached ?
                    studTieColor_FactoryFitted : studTieColor_NonFactoryFitted;
        }

        private static Mask studTieColor_FactoryFitted
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StudTieLineID.StudTie_FactoryFitted); }
        }

        private static Mask studTieColor_NonFactoryFitted
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, StudTieLineID.StudTie_NonFactoryFitted); }
        }

        /// <summary>
        /// The switch and colour properties pass the same family and the same WoodWallLineID2
        /// member, so both ask Types.MaskDetail for identical arguments.
        /// </summary>
        public static Mask BottomPlatePackerSwitch
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WoodWallMemberBottomPlatePacker); }
        }

        public static Mask BottomPlatePackerColor
        {
            get { return Types.MaskDetail(FamilyType.TruesDesign, WoodWallLineID2.WoodWallMemberBottomPlatePacker); }
        }

        /// <summary>
        /// The object-above label masks for roof trusses and floor trusses take their IDs from
        /// ObjectAboveLabelLineID and take no flags.
        /// </summary>
        public static Mask ObjectsAbove_RoofTrussLabels { get { return Types.MaskDetail(FamilyType.TruesDesign, ObjectAboveLabelLineID.ObjectAbove_RoofTrussLabel); } }
        public static Mask ObjectsAbove_FloorTrussLabels { get { return Types.MaskDetail(FamilyType.TruesDesign, ObjectAboveLabelLineID.ObjectAbove_FloorTrussLabel); } }
        #endregion
    }
}
