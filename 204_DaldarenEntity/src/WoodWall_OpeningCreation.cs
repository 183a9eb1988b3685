/*
 * Builds the opening, merged-opening, shear-panel, portal and beam-pocket components that live
 * inside a wood wall, and prepares the property objects those components are built from. Opening
 * creation either takes concrete OpeningAssemblyProperties as given or derives them from the
 * supplied props and the rough opening, and a private helper copies the wall's opening and
 * material settings into an OpeningAssemblyProperties. Every opening, merged opening and beam
 * pocket is built against the same GetWallRegionsMinusPlates() regions. Created openings, merged
 * openings, shear panels and portals are attached with AddEntity. Openings and merged openings
 * then raise an AddItem change, while shear panels and portals get their Create() call after being
 * attached. The display-property factories at the end wrap shear-panel and portal props with wall
 * geometry (fabrication polygon, thickness, plate width, whole-wall fabrication flag).
 */
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Woodwall.Utilities;
using Daldaren.Materials;
using Daldaren.Import;
using Daldaren.Interfaces.LibraryTypes;
using Daldaren.Interfaces.Marking.Json;
using Daldaren.Utilities;
using Daldaren.Utilities.WoodMaterials;
using Daldaren.Member;
using LormeNix.Settings;
using Daldaren.Utilities.DesignerProfile;
using EntityWoodWallUtilities.Nailing;
using Daldaren.Utilities.Nail;
using Daldaren.Utilities.ObjectManager;
using Daldaren.Utilities.EntityID;
using Daldaren.Utilities.Units;

namespace Daldaren.Entity
{
    /// <summary>
    /// WoodWall IS: A pseudo-array of parallel, regularly spaced, dimensional lumber studs, 
    /// across which are oriented more or less perpendicularly a common number of "plies" 
    /// (two or more) of minimally-loaded lumber (or other structural wood-material "plates" -- 
    /// LSL's, SCL's, etc.).  These are attached to or between the studs in such a way as to 
    /// 
    /// (1) Make the composited assembly safely able to support its own weight plus the symbolic 
    /// loads that are applied to it, which are: 
    /// 
    /// - A floor/ceiling load at its floor and ceiling plates, simulating the bearing there 
    /// of the supported floor (and, optionally, ceiling) panel evaluated under 2 psf of live 
    /// and 2 to 13+psf dead load, and 
    /// 
    /// - a roof load on its top plate(s) also simulating roof gravity- or non-gravity-column 
    /// and load-on-vertex contact, but not including roof self-weight nor data relating to 
    /// rafter analysis; and 
    /// 
    /// - at each opening, a transfer of building load around the opening.  This load transfer 
    /// is a function of the number of king studs and the number of jack, arch packing and filler 
    /// studs. 
    /// 
    /// (2) Make it possible to directly "handle" (lift) it as a finished assembly by means of 
    /// (a) exterior nailers between studs, and (b) any number of temporary "lifting studs" that 
    /// are only fastened to top and/or bottom plates and are subject to no other imposed vertical 
    /// supporting or uplifting loads nor to any lateral loads nor to any in-plane stiffness -- 
    /// except that a client can request one of our temp studs to have the stiffness of a normal 
    /// stud. 
    /// 
    /// (3) Have structural spare capacity to resist, at any location where two walls are joined 
    /// in either L, T or collinear conditions, and where the joined walls against all structural 
    /// logic may in fact not share exactly the same spacing, offsets, and dimensions of SPF stud, 
    /// MSR stud, LSL or glulam plate and (for AITC studs) the required bearing area.  
    /// 
    /// (4) Finally, at each joint with its neighbors, have the geometry and features such that 
    /// it will be possible to "stitch" it at installation using screws or nails or both -- the 
    /// "stitching" being additional to any mechanically-operating fastening oriented to change 
    /// the geometric relationship between two connected parts, such as a T nailing gusset. 
    /// 
    /// </summary>
    internal partial class WoodWall : CommonWall, Daldaren.ServiceInterfaces.ISelectableWithOthers, Daldaren.ServiceInterfaces.ISelectable, IWoodWall, IWall, Daldaren.ServiceInterfaces.IEntity, System.ICloneable, LormeNix.Settings.ISupportedModes, Daldaren.Interfaces.IEntityID, Daldaren.ServiceInterfaces.ILinearEntityLabel, Daldaren.ServiceInterfaces.IEntityLabel, Daldaren.ServiceInterfaces.IEntityParent, Daldaren.Interfaces.ISharedWall, Daldaren.ServiceInterfaces.IEntityContainer, Daldaren.ServiceInterfaces.IMemberReportable, Daldaren.ServiceInterfaces.IMemberReportableBase, Daldaren.ServiceInterfaces.IExposesMemberProblem, Daldaren.ServiceInterfaces.IDesignTag, Daldaren.ServiceInterfaces.IDesignStatus, Daldaren.ServiceInterfaces.IEngErrorsAndWarnings, Daldaren.ServiceInterfaces.IParticipateInEngineering, Daldaren.ServiceInterfaces.IOptionsEntity, Daldaren.ServiceInterfaces.ISelectableEx, Daldaren.ServiceInterfaces.IDraw, Daldaren.ServiceInterfaces.ILinearStructural, Daldaren.ServiceInterfaces.IStructural, Daldaren.ServiceInterfaces.ICommonWall, Daldaren.ServiceInterfaces.IDimensionContainer, Daldaren.ServiceInterfaces.ICheck3DInterior, Daldaren.ServiceInterfaces.IElevationViewOffset, Daldaren.ServiceInterfaces.ILinearQuickLevelInput, Daldaren.ServiceInterfaces.IModify, Daldaren.ServiceInterfaces.IGeometricModifyBase, Daldaren.ServiceInterfaces.IElevationViewCommonWall, Daldaren.ServiceInterfaces.IComparisonDataProvider, Daldaren.ServiceInterfaces.IWallEntityLabel, Daldaren.ServiceInterfaces.IExposesMemberProblemDesignSettable, ISimpleWall, Daldaren.ServiceInterfaces.Importing.IContainCreationTagData, Daldaren.ServiceInterfaces.IExportTBK, IMergeableWall, Daldaren.ServiceInterfaces.Stacking.IStackableWallPanel, Daldaren.ServiceInterfaces.Stacking.IStackable, Daldaren.ServiceInterfaces.IDragDropMove, Daldaren.ServiceInterfaces.IAutoDimensionable, Daldaren.ServiceInterfaces.Options.IOptionableEntityHighlight, IWallGlobalStudReference, Daldaren.Entity.IProvideProductionNote, IWallPlanCheckerEntity, Daldaren.ServiceInterfaces.IPlanCheckerEntity, Daldaren.ServiceInterfaces.ILinkToEntity, Daldaren.ServiceInterfaces.ICanProvideCuttingList, Daldaren.ServiceInterfaces.IPanelMaterialEntity, IRebuildWall, Daldaren.ServiceInterfaces.IAttachToLayer, Daldaren.ServiceInterfaces.IToolWindowDisplay, Daldaren.ServiceInterfaces.IComplexStructuralMaterial, Daldaren.ServiceInterfaces.IAutomationTraceOutputEntity, Daldaren.ServiceInterfaces.IReviewable, Daldaren.ServiceInterfaces.SearchAndView.IModelDataProvider, Daldaren.ServiceInterfaces.AddIn_Interfaces.IValidBOMLicensing, Daldaren.ServiceInterfaces.IBeamPocketLocation, IElevationViewDisplayer, Daldaren.ServiceInterfaces.SearchAndView.IModelDataComplexProvider, Daldaren.ServiceInterfaces.SearchAndView.IModelDataSelectionProvider, IWoodWallShared, ICommonWallShared, Daldaren.ServiceInterfaces.IProvideAdditionalBuildingEnvelopeSurfaces, Daldaren.ServiceInterfaces.IExposesWeight, Daldaren.ServiceManager.PanelLifting.IPanelLifting, Daldaren.ServiceInterfaces.IExposesEngineeredConstruct, Daldaren.ServiceInterfaces.IProvideNailingRegionComponents, Daldaren.Interfaces.IInteractiveWoodWall, Daldaren.ServiceInterfaces.IAutomationXmlWallOutput, Daldaren.ServiceInterfaces.IDrawOrthogonalConnections
    {
        // Fills the caller's opening properties from this wall's WoodWallOpeningProperties and
        // MaterialProperties, group by group: header, king studs, trimmers and supports, packing,
        // cripples and nailers, strap blocking, filler, sill, trenching, filler studs, safety
        // rails and side blocking. Plain settings are always overwritten. Material fields are only
        // written when the matching wall picker is non-null, so a null picker leaves whatever
        // material openingProps already held rather than clearing it. Within the method, a later
        // assignment to the same field replaces an earlier one.
        private void GetWallOpeningInputProperties(ref OpeningAssemblyProperties openingProps)
        {
            // Header placement is copied as-is; no range or unit conversion is applied here.
            openingProps.HeaderLocation = this.Properties.WoodWallOpeningProperties.HeaderLocation;
            openingProps.HeaderOffset = this.Properties.WoodWallOpeningProperties.HeaderOffset;

            // Headers
            openingProps.IncludeHeaderCap = this.Properties.WoodWallOpeningProperties.IncludeHeaderCap;
            // Null-picker pattern used throughout: with no header-cap picker on the wall,
            // HeaderCapMaterial on openingProps keeps its incoming value.
            if (this.Properties.MaterialProperties.HeaderCapMaterialPicker != null)
                openingProps.HeaderCapMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.HeaderCapMaterialPicker);

            openingProps.IncludeHeaderSill = this.Properties.WoodWallOpeningProperties.IncludeHeaderSill;
            if (this.Properties.MaterialProperties.HeaderSillMaterialPicker != null)
                openingProps.HeaderSillMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.HeaderSillMaterialPicker);
            // Only the flag is copied here; whether the sill actually spans the jacks is decided
            // where the opening is framed.
            openingProps.RunHeaderSillOverJacks = this.Properties.WoodWallOpeningProperties.RunHeaderSillOverJacks;

	        // The three extension flags for header cripples, king studs and jack studs are
	        // independent of each other and are copied one for one.
	        openingProps.ExtendHeaderCripple = this.Properties.WoodWallOpeningProperties.ExtendHeaderCripple;
            openingProps.ExtendKingStud = this.Properties.WoodWallOpeningProperties.ExtendKingStud;
            openingProps.ExtendJackStud = this.Properties.WoodWallOpeningProperties.ExtendJackStud;

            // Header extension
            openingProps.HeaderStartExtension = this.Properties.WoodWallOpeningProperties.HeaderStartExtension;
            openingProps.HeaderEndExtension = this.Properties.WoodWallOpeningProperties.HeaderEndExtension;
            openingProps.ExtendHeaderLeftEndMethod = this.Properties.WoodWallOpeningProperties.ExtendHeaderLeftEndMethod;
            openingProps.ExtendHeaderRightEndMethod = this.Properties.WoodWallOpeningProperties.ExtendHeaderRightEndMethod;

            // King Studs
            if (this.Properties.MaterialProperties.KingStudMaterialPicker!= null)
                openingProps.KingStudMat = StartEndMaterial.New(NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.KingStudMaterialPicker));

            // Trimmers
            if (this.Properties.MaterialProperties.TrimmerMaterialPicker != null)
            {
                // The trimmer picker gates the whole trimmer block. When it is null, neither
                // TrimmerMat nor the left and right support materials are touched, even if the
                // wall holds explicit support materials.
                openingProps.TrimmerMat = StartEndMaterial.New(NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.TrimmerMaterialPicker));
                // An explicit wall-level left support material takes priority and is assigned
                // directly, without a NewInstance wrapper.
                if (this.Properties.WoodWallOpeningProperties.LeftSupportMaterial != null)
                    openingProps.LeftSupportMaterial = this.Properties.WoodWallOpeningProperties.LeftSupportMaterial;
                else
                {
                    // With no explicit left support, a selection is made from the trimmer picker
                    // and then passed to the two-argument NewInstance overload with 0. Only the
                    // result of that second call is kept.
                    openingProps.LeftSupportMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.TrimmerMaterialPicker);
                    openingProps.LeftSupportMaterial = NonDesignMaterialSelection.NewInstance(openingProps.LeftSupportMaterial, 0);
                }
                // Mirrors the left-side rule for the right support, so each side falls back to the
                // trimmer picker on its own.
                if (this.Properties.WoodWallOpeningProperties.RightSupportMaterial != null)
                    openingProps.RightSupportMaterial = this.Properties.WoodWallOpeningProperties.RightSupportMaterial;
                else
                {
                    // Same two-step fallback as on the left: picker selection first, then the
                    // overload with 0 replaces it.
                    openingProps.RightSupportMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.TrimmerMaterialPicker);
                    openingProps.RightSupportMaterial = NonDesignMaterialSelection.NewInstance(openingProps.RightSupportMaterial, 0);
                }
            }

            // Pack Studs & Arch Pad
            if (this.Properties.MaterialProperties.PackingStudMaterialPicker != null)
                openingProps.PackingStudMat = StartEndMaterial.New(NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.PackingStudMaterialPicker));
            if (this.Properties.MaterialProperties.PadMaterialPicker != null)
                openingProps.ArchFramingMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.PadMaterialPicker);
            // A single wall-level packing stud ply value is used for both the start and end sides
            // of the opening.
            openingProps.PackingStudPly = StartEndPly.New(this.Properties.WoodWallOpeningProperties.PackingStudPly, this.Properties.WoodWallOpeningProperties.PackingStudPly);

            // Header crippling and nailers
            openingProps.IncludeHeaderCrippleTopNailer = this.Properties.WoodWallOpeningProperties.CreateHeaderCrippleTopNailer;
            // The one nailer picker supplies the header-cripple top nailer, the header-cripple
            // bottom nailer, the filler top nailer and the sill cripple nailer, each through its
            // own NewInstance call.
            if (this.Properties.MaterialProperties.NailerMaterialPicker != null)
                openingProps.HeaderCrippleTopNailerMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.NailerMaterialPicker);
            // The nailer material is set whenever a picker exists, even if the Include flag above
            // is false; the flag alone says whether the nailer is built.
            openingProps.RunHeaderCrippleTopNailerOverKingStuds = this.Properties.WoodWallOpeningProperties.RunHeaderCrippleTopNailerOverKingStuds;

            // Bottom nailer settings come from CreateHeaderCrippleBottomNailer plus their own ply
            // count, separate from the top nailer.
            openingProps.IncludeHeaderCrippleBottomNailer = this.Properties.WoodWallOpeningProperties.CreateHeaderCrippleBottomNailer;
            if (this.Properties.MaterialProperties.NailerMaterialPicker != null)
                openingProps.HeaderCrippleBottomNailerMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.NailerMaterialPicker);
            openingProps.HeaderCrippleBottomNailerPly = this.Properties.WoodWallOpeningProperties.HeaderCrippleBottomNailerPly;

            // The cripple picker feeds both header cripples here and filler cripples further down.
            if (this.Properties.MaterialProperties.CrippleMaterialPicker != null)
                openingProps.HeaderCrippleMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.CrippleMaterialPicker);
            // Header cripples use HeaderCripplePly, while filler cripples below use CripplePly, so
            // the two counts can differ.
            openingProps.HeaderCripplePly = this.Properties.WoodWallOpeningProperties.HeaderCripplePly;
            // One flush header cripple ply value is applied to both the left and right sides.
            openingProps.LeftFlushHeaderCripplePly = this.Properties.WoodWallOpeningProperties.FlushHeaderCripplePly;
            openingProps.RightFlushHeaderCripplePly = this.Properties.WoodWallOpeningProperties.FlushHeaderCripplePly;
            openingProps.SillCripplePly = this.Properties.WoodWallOpeningProperties.FlushCripplePly;
            openingProps.LeftFlushSillCripplePly = this.Properties.WoodWallOpeningProperties.FlushCripplePly;
            openingProps.RightFlushSillCripplePly = this.Properties.WoodWallOpeningProperties.FlushCripplePly;
            // Layout, spacing, minimum length and spacing method come from one shared set of wall
            // cripple settings, reused for header, filler and sill cripples.
            openingProps.HeaderCrippleLayout = this.Properties.WoodWallOpeningProperties.CrippleLayoutType;
            openingProps.HeaderCrippleSpacing = this.Properties.WoodWallOpeningProperties.CrippleSpacing;
            // Minimum length is the wall's MinimumCrippleLength, the same value later given to
            // filler and sill cripples.
            openingProps.MinimumHeaderCrippleLength = this.Properties.WoodWallOpeningProperties.MinimumCrippleLength;
            // One wall flag sets the flush header cripple offset on both sides.
            openingProps.OffsetLeftFlushHeaderCripple = this.Properties.WoodWallOpeningProperties.OffsetFlushHeaderCripple;
            openingProps.OffsetRightFlushHeaderCripple = this.Properties.WoodWallOpeningProperties.OffsetFlushHeaderCripple;
            openingProps.HeaderCrippleSpacingMethod = this.Properties.WoodWallOpeningProperties.CrippleSpacingMethod;

            // Strap blocking settings are grouped under OpeningStrapBlockingProperties rather than
            // set on openingProps directly.
            if (this.Properties.MaterialProperties.BlockMaterialPicker != null)
                openingProps.OpeningStrapBlockingProperties.StrapBlockingMaterialSelector = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.BlockMaterialPicker);
            openingProps.OpeningStrapBlockingProperties.OpeningStrapBlocking = this.Properties.WoodWallOpeningProperties.OpeningStrapBlocking;
            openingProps.OpeningStrapBlockingProperties.StrapBlockingMaterialSelector = this.Properties.WoodWallOpeningProperties.StrapBlockingMaterialSelector;
            // The top strap gets location, justification, vertical offset and minimum length. The
            // bottom strap below gets only justification and minimum length.
            openingProps.OpeningStrapBlockingProperties.TopStrapBlockingLocation = this.Properties.WoodWallOpeningProperties.TopStrapBlockingLocation;
            openingProps.OpeningStrapBlockingProperties.TopStrapBlockingJustification = this.Properties.WoodWallOpeningProperties.TopStrapBlockingJustification;
            openingProps.OpeningStrapBlockingProperties.TopStrapVerticalOffset = this.Properties.WoodWallOpeningProperties.TopStrapVerticalOffset;
            openingProps.OpeningStrapBlockingProperties.MinimumTopStrapBlockingLength = this.Properties.WoodWallOpeningProperties.MinimumTopStrapBlockingLength;
            openingProps.OpeningStrapBlockingProperties.BottomStrapBlockingJustification = this.Properties.WoodWallOpeningProperties.BottomStrapBlockingJustification;
            openingProps.OpeningStrapBlockingProperties.MinimumBottomStrapBlockingLength = this.Properties.WoodWallOpeningProperties.MinimumBottomStrapBlockingLength;



            // Filler top nailer
            openingProps.IncludeFillerTopNailer = this.Properties.WoodWallOpeningProperties.CreateFillerTopNailer;
            // The filler top nailer material comes from the shared nailer picker, under the same
            // null-picker rule.
            if (this.Properties.MaterialProperties.NailerMaterialPicker != null)
                openingProps.FillerTopNailerMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.NailerMaterialPicker);
            // RunFillerTopNailerOverJacks mirrors RunHeaderCrippleTopNailerOverKingStuds for the
            // filler region.
            openingProps.RunFillerTopNailerOverJacks = this.Properties.WoodWallOpeningProperties.RunFillerTopNailerOverJacks;

            // Filler bottom nailer
            openingProps.IncludeFillerBottomNailer = this.Properties.WoodWallOpeningProperties.CreateFillerBottomNailer;
            // The rip flag for the filler bottom nailer is copied regardless of which ply
            // materials are present.
            openingProps.RipFillerBottomNailer = this.Properties.WoodWallOpeningProperties.RipFillerBottomNailer;
            // Filler bottom plies are numbered 1 to 5. Each ply is set only when its own picker is
            // non-null, so a gap such as ply 2 missing with ply 3 set leaves ply 2 at whatever the
            // map already held.
            if (this.Properties.MaterialProperties.FillerBottomMaterialPickerPlyOne != null)
                openingProps.FillerBottomMultiPlyMaterialMap.SetPlyMaterial(1, NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.FillerBottomMaterialPickerPlyOne));
            if (this.Properties.MaterialProperties.FillerBottomMaterialPickerPlyTwo != null)
                openingProps.FillerBottomMultiPlyMaterialMap.SetPlyMaterial(2, NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.FillerBottomMaterialPickerPlyTwo));
            if (this.Properties.MaterialProperties.FillerBottomMaterialPickerPlyThree != null)
                openingProps.FillerBottomMultiPlyMaterialMap.SetPlyMaterial(3, NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.FillerBottomMaterialPickerPlyThree));
            if (this.Properties.MaterialProperties.FillerBottomMaterialPickerPlyFour != null)
                openingProps.FillerBottomMultiPlyMaterialMap.SetPlyMaterial(4, NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.FillerBottomMaterialPickerPlyFour));
            if (this.Properties.MaterialProperties.FillerBottomMaterialPickerPlyFive != null)
                openingProps.FillerBottomMultiPlyMaterialMap.SetPlyMaterial(5, NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.FillerBottomMaterialPickerPlyFive));

            // Filler crippling
            if (this.Properties.MaterialProperties.CrippleMaterialPicker != null)
                openingProps.FillerCrippleMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.CrippleMaterialPicker);
            // Filler cripples reuse the cripple material and layout settings but take their ply
            // count from CripplePly.
            openingProps.FillerCripplePly = this.Properties.WoodWallOpeningProperties.CripplePly;
            openingProps.LeftFlushFillerCripplePly = this.Properties.WoodWallOpeningProperties.FlushCripplePly;
            openingProps.RightFlushFillerCripplePly = this.Properties.WoodWallOpeningProperties.FlushCripplePly;
            // Layout, spacing, minimum length and spacing method are the same wall values given to
            // header cripples above.
            openingProps.FillerCrippleLayout = this.Properties.WoodWallOpeningProperties.CrippleLayoutType;
            openingProps.FillerCrippleSpacing = this.Properties.WoodWallOpeningProperties.CrippleSpacing;
            openingProps.MinimumFillerCrippleLength = this.Properties.WoodWallOpeningProperties.MinimumCrippleLength;
            openingProps.FillerCrippleSpacingMethod = this.Properties.WoodWallOpeningProperties.CrippleSpacingMethod;
            // Sets which side filler cripples are fabricated from; the other filler cripple
            // settings do not depend on it.
            openingProps.FabricateFillerCrippleFromPrimarySide = this.Properties.WoodWallOpeningProperties.FabricateFillerCrippleFromPrimarySide;
            // Auto-flat filler jack studs are paired with a minimum gap. Both are copied unchanged
            // and evaluated where the filler is framed.
            openingProps.AutoFlatFillerJackStud = this.Properties.WoodWallOpeningProperties.AutoFlatFillerJackStud;
            openingProps.MinimumGapForAutoFlatFillerJackStud = this.Properties.WoodWallOpeningProperties.MinimumGapForAutoFlatFillerJackStud;

            // Sill
            if (this.Properties.MaterialProperties.WindowSillMaterialPicker != null)
                openingProps.SillMultiPlyMaterialMap.SetPlyMaterial(1, NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.WindowSillMaterialPicker));
            if (this.Properties.MaterialProperties.WindowSillMaterialPickerPlyTwo != null)
                openingProps.SillMultiPlyMaterialMap.SetPlyMaterial(2, NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.WindowSillMaterialPickerPlyTwo));
            if (this.Properties.MaterialProperties.WindowSillMaterialPickerPlyThree != null)
                openingProps.SillMultiPlyMaterialMap.SetPlyMaterial(3, NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.WindowSillMaterialPickerPlyThree));
            if (this.Properties.MaterialProperties.WindowSillMaterialPickerPlyFour != null)
                openingProps.SillMultiPlyMaterialMap.SetPlyMaterial(4, NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.WindowSillMaterialPickerPlyFour));
            if (this.Properties.MaterialProperties.WindowSillMaterialPickerPlyFive != null)
                openingProps.SillMultiPlyMaterialMap.SetPlyMaterial(5, NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.WindowSillMaterialPickerPlyFive));
            // Ply count, slope flag and angle are copied separately, so a sill angle is carried
            // even when IsWindowSillSlope is false.
            openingProps.SillPly = this.Properties.WoodWallOpeningProperties.WindowSillPly;
            openingProps.SlopeSill = this.Properties.WoodWallOpeningProperties.IsWindowSillSlope;
            openingProps.SillAngle = this.Properties.WoodWallOpeningProperties.WindowSillAngle;

            // Sill cripples have their own material picker, unlike header and filler cripples,
            // which share CrippleMaterialPicker.
            if (this.Properties.MaterialProperties.SillCrippleMaterialPicker != null)
                openingProps.SillCrippleMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.SillCrippleMaterialPicker);
            // Sill cripple ply is taken from SillCripplePly. This is the last write to this field
            // in the method.
            openingProps.SillCripplePly = this.Properties.WoodWallOpeningProperties.SillCripplePly;
            openingProps.RunSillThroughJacks = this.Properties.WoodWallOpeningProperties.RunSillThroughJacks;
            // The sill cripple nailer flag is read from CreateSillCrippleBottomNailer, and its
            // material comes from the shared nailer picker.
            openingProps.CreateSillCrippleNailer = this.Properties.WoodWallOpeningProperties.CreateSillCrippleBottomNailer;
            if (this.Properties.MaterialProperties.NailerMaterialPicker != null)
                openingProps.SillCrippleNailerMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.NailerMaterialPicker);
            openingProps.RunSillCrippleNailerUnderJacks = this.Properties.WoodWallOpeningProperties.RunSillCrippleBottomNailerUnderJacks;
            // These flush sill cripple ply assignments come later in the method and so are the
            // values left on openingProps.
            openingProps.LeftFlushSillCripplePly = this.Properties.WoodWallOpeningProperties.FlushSillCripplePly;
            openingProps.RightFlushSillCripplePly = this.Properties.WoodWallOpeningProperties.FlushSillCripplePly;
            // The sill cripple layout and spacing settings are the shared wall cripple values
            // again.
            openingProps.SillCrippleLayout = this.Properties.WoodWallOpeningProperties.CrippleLayoutType;
            openingProps.SillCrippleSpacing = this.Properties.WoodWallOpeningProperties.CrippleSpacing;
            openingProps.MinimumSillCrippleLength = this.Properties.WoodWallOpeningProperties.MinimumCrippleLength;
            // Flush sill cripple type and length use one wall value each, applied to both left and
            // right.
            openingProps.LeftFlushSillCrippleType = this.Properties.WoodWallOpeningProperties.FlushSillCrippleType;
            openingProps.RightFlushSillCrippleType = this.Properties.WoodWallOpeningProperties.FlushSillCrippleType;
            openingProps.LeftFlushSillCrippleLength = this.Properties.WoodWallOpeningProperties.FlushSillCrippleLength;
            openingProps.RightFlushSillCrippleLength = this.Properties.WoodWallOpeningProperties.FlushSillCrippleLength;
            // The bevel flag is copied without regard to SlopeSill or SillAngle.
            openingProps.BevelSill = this.Properties.WoodWallOpeningProperties.BevelSill;
            openingProps.SillCrippleSpacingMethod = this.Properties.WoodWallOpeningProperties.CrippleSpacingMethod;

            // Trenching
            openingProps.TrenchingProps = OpeningTrenchingProperties.New(openingProps.TrenchingProps);

            // Lower filler studs
            openingProps.IncludeLowerFillerStuds = this.Properties.WoodWallOpeningProperties.IncludeLowerFillerStuds;
            // The lower filler stud material is first assigned as-is. When it is non-null it is
            // then replaced by a NewInstance of itself; when null it stays null.
            openingProps.LowerFillerStudLocation = this.Properties.WoodWallOpeningProperties.LowerFillerStudLocation;
            openingProps.LowerFillerStudMaterial = this.Properties.WoodWallOpeningProperties.LowerFillerStudMaterial;
            if (this.Properties.WoodWallOpeningProperties.LowerFillerStudMaterial != null)
                openingProps.LowerFillerStudMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.WoodWallOpeningProperties.LowerFillerStudMaterial);
            openingProps.LowerFillerStudOffset = this.Properties.WoodWallOpeningProperties.LowerFillerStudOffset;
            // Upper filler studs
            openingProps.IncludeUpperFillerStuds = this.Properties.WoodWallOpeningProperties.IncludeUpperFillerStuds;
            // Upper filler studs follow the same assign-then-rewrap rule as the lower ones.
            openingProps.UpperFillerStudLocation = this.Properties.WoodWallOpeningProperties.UpperFillerStudLocation;
            openingProps.UpperFillerStudMaterial = this.Properties.WoodWallOpeningProperties.UpperFillerStudMaterial;
            if (this.Properties.WoodWallOpeningProperties.UpperFillerStudMaterial != null)
                openingProps.UpperFillerStudMaterial = NonDesignMaterialSelection.NewInstance(this.Properties.WoodWallOpeningProperties.UpperFillerStudMaterial);
            openingProps.UpperFillerStudOffset = this.Properties.WoodWallOpeningProperties.UpperFillerStudOffset;

            // Safety Rail Settings
            SafetyRailSettings safetyRailSettings = new SafetyRailSettings(ContainingLevel.CreatePropertiesType<DisplaySafetyRailSettings>().GetBaseProperties() as SafetyRailSettings);
            // For any wall whose location is not Interior, the rail collection is emptied, so the
            // opening receives a settings object with no rails. Interior walls keep the level's
            // rails.
            if (Properties.LocationIntExt != WallLocation.Interior)
            {
                safetyRailSettings.RailPropsCollection.Clear();
            }
            openingProps.SafetyRailProps = safetyRailSettings;

            // Side Blocking Properties
            openingProps.SideBlockingProperties = OpeningSideBlockingProperties.New(this.Properties.OpeningBlockingProps.SideBlockingProperties);
        }
        #region ICommonWall implementation
        /// <summary>
        /// Creates an opening assembly in this wall for the given rough opening.
        /// When no opening assembly properties are given, the properties are
        /// derived from the last opening properties and the rough opening.
        /// The new opening is added to the wall and a change is raised.
        /// </summary>
        /// 
        /// <param name="roughOpening">the opening that this creates</param>
        /// <param name="props">input props for the opening</param>
        /// <returns>the new opening assembly</returns>
        public IOpeningAssembly CreateOpeningAssembly(RoughOpening roughOpening, IOpeningAssemblyProperties props)
        {
            // A props value that is not an OpeningAssemblyProperties, including null, takes the
            // fallback path below.
            OpeningAssemblyProperties propsAs = props as OpeningAssemblyProperties;
            if (propsAs == null)
            {
                // The fallback wraps the given props in LastOpeningProps and combines them with
                // the rough opening's properties through the two-argument
                // GetWallOpeningInputProperties. The base properties of that result are cast back
                // to OpeningAssemblyProperties.
                LastOpeningProps lastProps = new LastOpeningProps(props);
                propsAs = GetWallOpeningInputProperties(lastProps, roughOpening.Properties).GetBaseProperties() as OpeningAssemblyProperties;
            }

            // The opening is laid out within the wall's regions excluding the plates, the same
            // region set used for merged openings and beam pockets.
            OpeningAssembly newOpening = new OpeningAssembly(GetWallRegionsMinusPlates(), propsAs, roughOpening);

            // The opening is added to the wall before the AddItem change is raised, so anything
            // reacting to the change already finds it in the wall.
            AddEntity(newOpening);
            EntityChanged(newOpening, Shared.EntityChangeType.AddItem);

            return newOpening;
        }

        // Builds one merged opening from several existing openings. Nothing is created and null is
        // returned when the list or rough opening is null, or when the properties are not an
        // OpeningAssemblyProperties. An empty list is not rejected here.
        public IMergedOpeningAssembly CreateMergedOpeningAssembly(List<IOpeningAssembly> openingsToMerge, 
                                                         RoughOpening mergedRoughOpening, 
                                                         IOpeningAssemblyProperties mergedOpeningProperties)
        {
            MergedOpeningAssembly newMergedOpening = null;

            OpeningAssemblyProperties openingAssemblyProperties = mergedOpeningProperties as OpeningAssemblyProperties;

            if ((openingsToMerge != null) && (mergedRoughOpening != null) && (openingAssemblyProperties != null))
            {
                // The merged opening is laid out in the same plate-free wall regions used by
                // single openings.
                Region2DCollection wallRegionsToBuildIn = GetWallRegionsMinusPlates();

                newMergedOpening = new MergedOpeningAssembly(openingsToMerge,
                                                               wallRegionsToBuildIn,
                                                               openingAssemblyProperties,
                                                               mergedRoughOpening);

                // As with single openings, the merged opening is added first and the AddItem
                // change is raised after.
                AddEntity(newMergedOpening);
                EntityChanged(newMergedOpening, Shared.EntityChangeType.AddItem);
            }

            return newMergedOpening;
        }

        // Returns null when CanCreateShearPanelComponent refuses, and that check can write its
        // reason into message through the ref parameter. On success the panel is added to the wall
        // before Create() is called, so it is already part of the wall when Create() runs.
        public override IShearPanelComponent CreateShearPanelComponent(ShearPanelProperties props, ref string message)
        {
            ShearPanelWoodComponent newShearPanel = null;
            if (CanCreateShearPanelComponent(props, ref message))
            {
                newShearPanel = new ShearPanelWoodComponent(props);
                AddEntity(newShearPanel);
                newShearPanel.Create();
            }
            return newShearPanel;
        }

        // Uses the same check, add, then Create() sequence as shear panels. Null is returned and
        // message may carry the reason when CanCreatePortalComponent fails.
        public override IPortalComponent CreatePortalComponent(PortalProperties props, ref string message)
        {
            PortalWoodComponent newPortal = null;
            if (CanCreatePortalComponent(props, ref message))
            {
                newPortal = new PortalWoodComponent(props);
                AddEntity(newPortal);
                newPortal.Create();
            }
            return newPortal;
        }

        // Builds a beam pocket centred on the template's PocketOffset, using the template's
        // minimum width and height. This method calls neither AddEntity nor EntityChanged, and
        // passes null for the second BeamPocket argument.
        public BeamPocket CreateNewPortalBeamPocket(BeamPocketTemplate beamPocketTemplate)
        {
            // The template is run through DisplayBeamPocketTemplate with this wall's IsLoadBearing
            // flag, and the pocket is sized from that display object's Properties rather than the
            // raw template.
            BeamPocketTemplate bpt = (new DisplayBeamPocketTemplate(beamPocketTemplate, true, this.IsLoadBearing)).Properties;

            float leftWidth = 0f;
            float rightWidth = 0f;

            // The minimum width is split evenly either side of the offset. For example, a width of
            // 6 at offset 20 gives 3 on each side, so the pocket runs from 17 to 23.
            leftWidth = bpt.MinimumPocketWidth / 2f;
            rightWidth = bpt.MinimumPocketWidth / 2f;

            float pocketBottom = bpt.PocketBottomHeight;
            // The top is the bottom height plus the minimum height. For example, a bottom of 10
            // and a height of 4 give a top of 14.
            float pocketTop = pocketBottom + bpt.MinimumPocketHeight;

            // Both edge points share the same bottom and top, so the region is a rectangle
            // spanning offset minus half-width to offset plus half-width.
            Region2D newPocket = new Region2D(bpt.PocketOffset - leftWidth, pocketBottom, pocketTop,
                                              bpt.PocketOffset + rightWidth, pocketBottom, pocketTop);

            return new BeamPocket(GetWallRegionsMinusPlates(), null, newPocket, bpt);
        }






        #region public override DisplayShearPanelPropertiesBase CreateShearPanelDispProperties
        /// <summary>
        /// Get display props for a given shear panel props.
        /// </summary>
        /// <param name="props"></param>
        /// <returns></returns>
        public override DisplayShearPanelPropertiesBase CreateShearPanelDispProperties(ShearPanelProperties props, 
                                                                                bool inputProps,
                                                                                LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            // This is a workaround for a previous bug we introduced where the props we send in for
            // input have null material.  All we can do to fix an up is set a default material
            if (inputProps)
            {
                // When inputProps is true, StudMaterial is replaced by a start/end pair made from
                // the wall's stud picker, discarding whatever stud material props carried.
                props.StudMaterial = StartEndMaterial.New(NonDesignMaterialSelection.NewInstance(properties.MaterialProperties.StudMaterialPicker));
            }

            // The display props get the wall's fabrication polygon at offset 0, its thickness,
            // whether the wall is fabricated whole-wall, and which end it starts from.
            DisplayShearPanelPropertiesBase newProps = new DisplayShearPanelPropertiesBase(props,
                                                                                           inputProps,
                                                                                           true,
                                                                                           GetWallFabricationPolygon(0f),
                                                                                           this.WallThickness,
                                                                                           (Properties.FabricationStyle == FabricationStyle.WholeWall),
                                                                                           StartsAtRightEnd);
            // The facility accessor is pushed down recursively so nested display properties
            // receive it as well.
            newProps.RecursivelySetFacilityAccessor(facilityAccessor);

            return newProps;
        }
        #endregion

        #region public override DisplayPortalProperties CreatePortalDispProperties(PortalProperties props)
        /// <summary>
        /// Get display props for a give portal props
        /// </summary>
        /// <param name="props"></param>
        /// <returns></returns>
        public override DisplayPortalProperties CreatePortalDispProperties(PortalProperties props, Lormenix.Design.IDesignStatusResults headerResults, bool inputProps)
        {
            // Plate thickness stays 0 when GetPlateComponent(false) finds no plates; otherwise it
            // is the plates' TotalPlateWidth.
            float plateThickness = 0f;
            IEditablePlates plates = GetPlateComponent(false);
            if (plates != null)
            {
                plateThickness = plates.TotalPlateWidth;
            }

            // This is a workaround for a previous bug we introduced where the props we send in for
            // input have null material.  All we can do to fix an up is set a default material
            if (inputProps)
            {
                // For input props, each side that is a PortalChildPanelProperties gets its trimmer
                // from the wall stud picker and its king stud from the king stud picker. Sides of
                // any other type are left unchanged.
                PortalChildPanelProperties leftProps = props.LeftProperties as PortalChildPanelProperties;
                if (leftProps != null)
                {
                    leftProps.Trimmer.Selection = NonDesignMaterialSelection.NewInstance(properties.MaterialProperties.StudMaterialPicker);
                    leftProps.KingStud.Selection = NonDesignMaterialSelection.NewInstance(properties.MaterialProperties.KingStudMaterialPicker);
                }
                PortalChildPanelProperties rightProps = props.RightProperties as PortalChildPanelProperties;
                if (rightProps != null)
                {
                    rightProps.Trimmer.Selection = NonDesignMaterialSelection.NewInstance(properties.MaterialProperties.StudMaterialPicker);
                    rightProps.KingStud.Selection = NonDesignMaterialSelection.NewInstance(properties.MaterialProperties.KingStudMaterialPicker);
                }
            }

            // Get default beam pockets from the job's library settings
            props.AllBeamPocketTemplates = LibraryManager.CreateLibrarySettingsAccessor(this.ContainingJob).GetLibrarySetting(typeof(DisplayLibraryBeamPocketTemplateContainer)) as BeamPocketTemplateContainer;

            // Both support sides are given the same template container that was just loaded from
            // the job's library settings.
            props.LeftSupportProperties.AllTemplates = props.AllBeamPocketTemplates;
            props.RightSupportProperties.AllTemplates = props.AllBeamPocketTemplates;

            // The portal display props receive the wall's elevation-view transformer, its
            // fabrication polygon at offset 0, the plate thickness computed above, the wall
            // thickness and the whole-wall fabrication flag.
            return new DisplayPortalProperties(props, headerResults, inputProps, 
                                               GetWallElevViewTransformer(),
                                               true,
                                               GetWallFabricationPolygon(0f),
                                               plateThickness,
                                               Thickness,
                                               Properties.FabricationStyle == FabricationStyle.WholeWall);
        }
        #endregion

        #endregion

    }
}
