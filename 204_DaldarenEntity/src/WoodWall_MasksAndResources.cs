/*
 * Registers the wood wall's drawing categories and default colour styles, and overrides several
 * entity members: display name, type name, entity info, runtime resources, supported input modes
 * and the enumeration of child entities. RegisterLocalMaskEnums runs the base registration first,
 * then registers each line-ID enum under a family type and assigns default colours to individual
 * members through the shared Types registry. Entities is a lazy iterator that yields the base
 * children first and then the labels held by each material list item. The two material-layer
 * properties read layer counts from Properties and fall back to a sheathing zone setting when no
 * primary layer exists.
 */
using System.Collections.Generic;
using System.Drawing;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    internal partial class WoodWall : CommonWall, ISelectableWithOthers, IWoodWall, IGeometricModifyBase, IElevationViewCommonWall, IComparisonDataProvider, ISimpleWall, IExportTBK, IMergeableWall, IStackableWallPanel, IDragDropMove, IAutoDimensionable, IOptionableEntityHighlight, IWallGlobalStudReference, IProvideProductionNote, IWallPlanCheckerEntity, ILinkToEntity, ICanProvideCuttingList, IRebuildWall, IAttachToLayer, IToolWindowDisplay, IComplexStructuralMaterial, IAutomationTraceOutputEntity, IReviewable, IModelDataProvider, IValidBOMLicensing, IBeamPocketLocation, IElevationViewDisplayer, IModelDataComplexProvider,
        IModelDataSelectionProvider, IWoodWallShared, IProvideAdditionalBuildingEnvelopeSurfaces, IExposesWeight, IPanelLifting, IExposesEngineeredConstruct, IProvideNailingRegionComponents, IInteractiveWoodWall,
        IAutomationXmlWallOutput, IDrawOrthogonalConnections
    {
        #region Overridden Methods

        /// <summary>
        /// Register local mask enums for this class.
        /// </summary>
        public override bool RegisterLocalMaskEnums()
        {
            // These locals are shared by several registrations below, so one colour can style many
            // categories; the names do not match every use (pawkingSymbolColor styles both
            // panel-end and panel-break symbols). Color.FromArgb(alpha, baseColor) keeps the base
            // colour's RGB and replaces its alpha, so 50 gives roughly 50/255 ≈ 20% opacity and
            // 185 about 73%; pieceColor uses the three-argument RGB form and is therefore fully
            // opaque.
            Color pieceColor = Color.FromArgb(200, 200, 255);
            Color labelFrameColor = Color.FromArgb(100, Color.DarkSlateGray);
            Color pawkingSymbolColor = Color.FromArgb(55, Color.Blue);
            Color formLineColor = Color.FromArgb(50, Color.Cyan);
            Color truckLineColor = Color.FromArgb(105, Color.LightGreen);
            Color problemLineColor = Color.FromArgb(50, Color.Red);
            Color shippedRegionColor = Color.FromArgb(85, Color.ForestGreen);
            Color componentBoundsColor = Color.FromArgb(185, Color.Silver);
            Color extentsColor = Color.FromArgb(185, Color.Silver);
            Color highlightSelectionColor = Color.FromArgb(50, Color.Aqua);
            Color unassignColor = Color.FromArgb(105, Color.LightGreen);
            Color interferenceTopColor = Color.FromArgb(50, Color.Red);
            
            // The base registration runs before the wall's own entries, and its return value is
            // ignored: this method returns true whenever it finishes, whatever the base reported.
            base.RegisterLocalMaskEnums();
            // The same enum type can be registered under more than one family:
            // ComponentDimensionLineID is registered here for WoodWall and again further down for
            // OtherDimensionPreferences.
            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(ComponentDimensionLineID));
            Types.RegisterEntityEnum(FamilyType.Stacking, typeof(WallStackingLineID));
            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(SheathingLineID));
            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(SheetBraceLineID));
            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(WoodWallDesignTagLineID));
            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(WallOpeningDesignLineID));
            Types.RegisterEntityEnum(FamilyType.OtherDimensionPreferences, typeof(ElevationPlateDimensionLineID));

            // Each block registers an enum type and then gives default styles to some of its
            // members; every style call passes two colours, and members without a style call keep
            // whatever default the registry applies.
            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(BlockingIndicatorLineID));
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, BlockingIndicatorLineID.BlockingIndicator, Color.Black, labelFrameColor);

            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(PanelEndLineID));
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, PanelEndLineID.Symbol, Color.DarkBlue, pawkingSymbolColor);

            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(PanelBreakLineID));
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, PanelBreakLineID.Symbol, Color.DarkBlue, pawkingSymbolColor);

            // WoodWallLineID and WoodWallLineID2 are both registered under WoodWall, and the style
            // calls below interleave members of the two, usually pairing a member with its _Loose
            // counterpart in the same colour.
            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(WoodWallLineID));
            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(WoodWallLineID2));
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.LoadBearingWall_Panel, Color.Black, Color.Beige);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.NonLoadBearingWall_Panel, Color.Black, pieceColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.LoadBearingWall_Field, Color.Black, Color.Beige);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.NonLoadBearingWall_Field, Color.Black, pieceColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.WoodWallLineLocked, Color.Black, Color.Red);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.WoodWallMaterialListLabel, Color.Black, Color.Transparent);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, SheathingLineID.WoodWallMaterialListSheathingLabel, Color.Black, Color.Transparent);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.WoodWallMemberPlan, Color.Black, Color.LightGreen);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.WoodWallMemberElevation, Color.Black, Color.Beige);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.WoodWallMemberLocked, Color.Black, Color.Red);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.SheathingElevation, Color.Black, formLineColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.SheathingElevation_Loose, Color.Black, formLineColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.Sheathing3D, Color.Black, highlightSelectionColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.Sheathing3D_Loose, Color.Black, highlightSelectionColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.SheetBracing3D, Color.Black, unassignColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.SheetBracing3D_Loose, Color.Black, unassignColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.SheetBracingElevation, Color.Black, truckLineColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.SheetBracingElevation_Loose, Color.Black, truckLineColor);
            // Four user-edited sheathing entries share problemLineColor (red at alpha 50), while
            // the two 3D variants use interferenceTopColor, which has identical values but is a
            // separate variable, so changing one does not change the other.
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.UserEditedSheathing, Color.Black, problemLineColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.UserEditedSheathing_Loose, Color.Black, problemLineColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.UserEditedSheathingElevation, Color.Black, problemLineColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.UserEditedSheathingElevation_Loose, Color.Black, problemLineColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.UserEditedSheathing3D, Color.Black, interferenceTopColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.UserEditedSheathing3D_Loose, Color.Black, interferenceTopColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.WallDesignStructural, Color.DeepPink, Color.Beige);
            // Only a few entries use the longer overload with a two-element float array, an
            // integer and a float; here the array is {0.05, 0.05}, the integer 0 and the float
            // 1.5, while neighbouring entries use the plain two-colour form.
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.SheetNailingElevation, Color.Black, Color.Black, new float[] { 0.05f, 0.05f }, 0, 1.5f);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID.WallEndGap, Color.CornflowerBlue, Color.CornflowerBlue);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.WoodWallMemberThinned, Color.Black, Color.Aqua);
            // Loose members in elevation use Color.Transparent as the second colour together with
            // the longer overload, here with a {0.1, 0.1} array and a final value of 1.
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.WoodWallMemberLooseElevation, Color.Black, Color.Transparent, new float[] { 0.1f, 0.1f }, 0, 1f);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.WoodWallMemberLoose3D, Color.Black, Color.Beige);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.WoodWallMemberAutoInterferenceResolved, Color.Black, Color.Beige);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.PerimeterSheathingLines, Color.Black, Color.Black, new float[] { 0.1f, 0.1f }, 0, 1.5f);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.WoodWallMemberBottomPlatePacker, Color.Black, Color.MediumSlateBlue);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.WoodWallCavityFiller, Color.Black, Color.LightPink);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallLineID2.WoodWallCavityFillerOverOpenings, Color.Black, Color.LightPink);

            // Factory-fitted and non-factory-fitted stud ties receive identical colours, so by
            // default they look the same until a user changes one of them.
            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(StudTieLineID));
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, StudTieLineID.StudTie_FactoryFitted, Color.Green, Color.Green);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, StudTieLineID.StudTie_NonFactoryFitted, Color.Green, Color.Green);

            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(WoodWallComponentLineID));
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallComponentLineID.Subassembly, Color.Black, Color.Green);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallComponentLineID.SubassemblyLabel, Color.Black, Color.Transparent);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallComponentLineID.CriticalStuds, Color.Black, Color.Fuchsia);
            // Styles for SheathingLineID and SheetBraceLineID members are set in this block
            // although those enums were registered near the top of the method.
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, SheathingLineID.SheetZoneLabel, Color.Black, Color.Transparent);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, SheetBraceLineID.SheetBraceLabel, Color.Black, Color.Transparent);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallComponentLineID.JunctionBlocks, Color.Black, Color.DarkSeaGreen);

            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(WoodWallComponentLineIDPartTwo));
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallComponentLineIDPartTwo.InWallPost, Color.Black, Color.DarkKhaki);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallComponentLineIDPartTwo.StudSubcomponent, Color.Black, Color.Goldenrod);

            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(WoodWallComponentLineIDPartThree));
            // The longer overload is used with a null array, the integer 2 and the float 2, and
            // the second colour is dark red at alpha 100 (about 39% opacity).
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, WoodWallComponentLineIDPartThree.CornerFiller, Color.Black, Color.FromArgb(100, Color.DarkRed), null, 2, 2F);

            // Bottom plate view categories are registered under the DesignView family rather than
            // WoodWall.
            Types.RegisterEntityEnum(FamilyType.DesignView, typeof(BottomPlateViewLineID));
            Types.RegisterDefaultColorStyle(FamilyType.DesignView, BottomPlateViewLineID.WoodWallBottomPlateView, Color.Black, Color.Black);
            Types.RegisterDefaultColorStyle(FamilyType.DesignView, BottomPlateViewLineID.WoodWallBPVCripples, Color.Black, Color.Black);
            Types.RegisterDefaultColorStyle(FamilyType.DesignView, BottomPlateViewLineID.WoodWallBPVBlocks, Color.Black, Color.Black);
            Types.RegisterDefaultColorStyle(FamilyType.DesignView, BottomPlateViewLineID.WoodWallBPVRungs, Color.Black, Color.Black);
            Types.RegisterDefaultColorStyle(FamilyType.DesignView, BottomPlateViewLineID.WoodWallBPVStudTypeIndicators, Color.Black, Color.Black);
            Types.RegisterDefaultColorStyle(FamilyType.DesignView, BottomPlateViewLineID.WoodWallBPVHeaderShading, Color.ForestGreen, shippedRegionColor);

            // These two calls limit the dimensions and labels entries of the bottom plate view to
            // the FloorSetPlusRoofSet view type for the DesignView family.
            Types.SetValidViewType(FamilyType.DesignView, BottomPlateViewLineID.BPV_Dimensions_InDimensionsCategory, ViewType.FloorSetPlusRoofSet );
            Types.SetValidViewType(FamilyType.DesignView, BottomPlateViewLineID.BPV_Labels, ViewType.FloorSetPlusRoofSet);

            // BottomPlateViewLineID is registered a second time under OtherDimensionPreferences,
            // and its dimensions member gets a style there as well; that member therefore has
            // settings under two families.
            Types.RegisterEntityEnum(FamilyType.OtherDimensionPreferences, typeof(ComponentDimensionLineID));
            Types.RegisterEntityEnum(FamilyType.OtherDimensionPreferences, typeof(BottomPlateViewLineID));
            Types.RegisterDefaultColorStyle(FamilyType.OtherDimensionPreferences, BottomPlateViewLineID.BPV_Dimensions_InDimensionsCategory, Color.Black, Color.Black);

            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(StripBraceLineID));
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, StripBraceLineID.StripBrace_Attached, Color.Black, componentBoundsColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, StripBraceLineID.StripBrace_Loose, Color.Black, componentBoundsColor);
            
            // The attached tie plate uses extentsColor, which has the same values as
            // componentBoundsColor but is a separate variable, while the loose tie plate is
            // transparent and uses the longer overload.
            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(MetalTiePlateLineID));
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, MetalTiePlateLineID.MetalTiePlate_Color_Attached, Color.Black, extentsColor);
            Types.RegisterDefaultColorStyle(FamilyType.WoodWall, MetalTiePlateLineID.MetalTiePlate_Color_Loose, Color.Black, Color.Transparent, new float[] { 0.05f, 0.05f }, 0, 1f);
            
            Types.RegisterEntityEnum(FamilyType.WoodWall, typeof(ObjectAboveLabelLineID));
            // Always returns true; no step in the method reports failure through the return value.
            return true;
        }

        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        /// <value>The name of the entity.</value>
        public override string EntityName => Label == null ? Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.WallEntityDescription) : ((IEntity)Label).EntityName;

        /// <summary>
        /// Returns the stored _entityTypeName field as is, without computing anything, unlike
        /// EntityName, which depends on Label.
        /// </summary>
        public override string EntityTypeName => _entityTypeName;

        /// <summary>
        /// Updates the entity information.
        /// </summary> 
        /// <param name="entityInfo">The entity information.</param>
        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            // Builds the info from the default units instance and this wall's Thickness, so the
            // reported values follow the default unit settings and not a caller-chosen unit set.
            FillOutEntityInfo(UnitsFactory.DefaultInstance, entityInfo, Thickness);
        }

        /// <summary>
        /// Registers any runtime resources this entity will need.
        /// </summary>
        /// <returns>A RuntimeResourceBuffer containing the entity's resources</returns>
        public override RuntimeResourceBuffer RegisterResources()
        {
            // A new empty buffer is created on every call and nothing is added to it, so callers
            // receive no runtime resources from this entity.
            var resourceBuffer = new RuntimeResourceBuffer();
            return resourceBuffer;
        }

        public override InputMode SupportedInputModes
        {
            get
            {
                // Standard mode is combined with three structure modes through bitwise OR, which
                // mixes InputMode and StructureInputMode flags in one value.
                var supportedInputModes = InputMode.Standard | StructureInputMode.PlateEditor | StructureInputMode.RakeElevation | StructureInputMode.ReleaseGrouping;
                // Panel stacking is offered only when IsStackable is true; otherwise the four base
                // modes are returned unchanged.
                if (IsStackable)
                {
                    supportedInputModes |= StructureInputMode.Panel_Stacking;
                }
                return supportedInputModes;
            }
        }

        public override IEnumerable<IEntity> Entities
        {
            get
            {
                // Because this is an iterator, nothing is computed until the caller enumerates it;
                // base children always come before any material list labels.
                foreach (IEntity entity in base.Entities)
                    yield return entity;

                // Null entries in MaterialListItems are skipped, but a null MaterialListItems
                // collection itself is not checked here.
                foreach (ConsolidatedMaterialListItem materialItem in MaterialListItems)
                {
                    if (materialItem == null)
                        continue;
                    // This explicit cast throws InvalidCastException during enumeration if an item
                    // does not implement IEntityParent.
                    var shopForms = (IEntityParent)materialItem;
                    // The foreach casts each child to ILabel, so a child of any other type throws
                    // InvalidCastException partway through enumeration, after earlier entities
                    // have already been yielded.
                    foreach (ILabel shopFormLabel in shopForms.Entities)
                        yield return shopFormLabel;
                }
            }
        }

        #endregion

        /// <summary>
        /// True only when the wall has no primary material layers and the sheet zone marks the
        /// selected primary material as none.
        /// </summary>
        public bool IsPrimaryMaterialsIsNone
        {
            get
            {
                // Any primary layer wins: with PrimaryMaterialLayerCount of 2 the result is false
                // even if the sheet zone setting says none.
                if (Properties.PrimaryMaterialLayerCount > 0)
                {
                    return false;
                }
                // Reached only when the count is zero or negative; for example, a count of 0 with
                // SelectedPrimaryMaterialIsNone true gives true, and with it false gives false.
                return Properties.SheathingProps.SheetZoneProps.SelectedPrimaryMaterialIsNone;
            }
        }

        /// <summary>
        /// True when either the primary or the secondary layer count is positive; with 0 primary
        /// and 1 secondary it returns true, and with both at 0 it returns false.
        /// </summary>
        public bool IsMaterialLayersUsed => Properties.PrimaryMaterialLayerCount > 0 || Properties.SecondaryMaterialLayerCount > 0;
    }
}
