/*
 * Declares the contracts and display line-ID enumerations for roof auto-framing entities, with no
 * behavior of their own. IAutoFrame and IFillGaps both extend one shared base interface and each
 * adds its own properties object and a rebuild flag. IInteractiveAutoFrame and IInteractiveRegion
 * carry the roof lines, roofscape, recognizer and framing template used for region picking. The
 * [Flags] enums give power-of-two values to line IDs, and their attributes set localized names,
 * valid views, switch categories and color or switch suppression. SlaveLineIDs attributes link a
 * master ID to dependent IDs by member-name strings, sometimes across enums.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using LormeNix.DisplayProperties;
using LormeNix.Settings;

using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.SettingsMessages;

using Daldaren.ServiceInterfaces;

using Daldaren.Interfaces;

using Daldaren.Framing;


namespace Daldaren.Entity
{
    /// <summary>
    /// Both IAutoFrame and IFillGaps extend this, so code handling either entity can use its ID,
    /// label, parent, container, export and truss members through this one type.
    /// </summary>
    public interface IAutoFrameEntityBase : 
        IEntity, 
        ICloneable, 
        ISupportedModes,
        IEntityID,
        IExportTBK,
        IEntityLabel,
        IEntityParent,
        IContainRoofTrusses,
        IContainTrusses,
        IEntityContainer
    {
        // One identity for the entity's and the ID holder's (part 088 reads it).
        new Guid ID { get; }

        Mask LabelMask { get; }

        /// <summary>
        /// Returns a bool for success rather than throwing, so callers must check the result before
        /// treating the entity as created.
        /// </summary>
        bool Create(ILabel label, PointF labelLocation);
        PointF PlanDepthPoint { get; }
        void Clear();
        bool Delete();
        
        /// <summary>
        /// The NeedsRebuild flags on IAutoFrame and IFillGaps mark when this rebuild is due, per
        /// their own summaries.
        /// </summary>
        bool RebuildEntities();
        void CalculateHandlePoint();
    }

    [
        Flags
    ]
    public enum AutoFrameLineID
    {
        /// <summary>
        /// Bit 1, a text-category switch; AutoframeSwitch names it as a slave, so it follows that
        /// master switch.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.AUTOFRAME_LABEL_COLOR)]
        [SwitchCategory(SwitchCategory.Text, SwitchSubCategory.AutoFrame)]
        AutoframeLabel = 0x00000001,
        /// <summary>
        /// Obsolete in favor of AutoframeHandleSwitch, which takes bit 8; this member keeps bit 2,
        /// so stored values of the old and new IDs never collide.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.AUTOFRAME_HANDLE_LOCATION_COLOR)]
        [NoColor]
        [NoSwitch]
        [ValidViewType(ViewType.PlanView)]
        [Obsolete("Use AutoFrameLineID.AutoframeHandleSwitch instead")]
        AutoframeHandle = 0x00000002,
        /// <summary>
        /// The slave is linked by the string "AutoframeLabel", so renaming that member silently
        /// breaks the link unless the string changes too.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.AUTOFRAME_SHOW_LABEL)]
        [NoColor]
        [ValidViewType(ViewType.PlanView | ViewType.HomeView)]
        [SlaveLineIDs(typeof (AutoFrameLineID), "AutoframeLabel")]
        AutoframeSwitch = 0x00000004,
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.AUTOFRAME_HANDLE_LOCATION_COLOR)]
        [ValidViewType(ViewType.PlanView)]
        AutoframeHandleSwitch = 0x00000008
    }

    [
        Flags
    ]
    public enum GableFramingLineID
    {
        /// <summary>
        /// Master switch with no color of its own; its slaves span three enums within the
        /// RoofAccessories family, and each string must match the target member exactly as it is
        /// spelled there.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.GABLEFRAMINGSET_LABEL_COLOR)]
        [SlaveLineIDs(typeof(FamilyType), Daldaren.Shared.Family.Family.RoofAccessories, typeof (GableFramingLineID), "GableFramigSetLabel")]
        [SlaveLineIDs(typeof(FamilyType), Daldaren.Shared.Family.Family.RoofAccessories, typeof(GableFramingSetHandleLineID), "GableFramingSetHandle")]
        [SlaveLineIDs(typeof(FamilyType), Daldaren.Shared.Family.Family.RoofAccessories, typeof(LedgerLineID), "LedgerColor_GableEndSupport")]
        [NoColor]
        [ValidViewType(ViewType.PlanView | ViewType.HomeView)]
        GableFramingSet = 0x00000001,
        /// <summary>
        /// Bit 2, the text label driven by GableFramingSet above.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.GABLEFRAMINGSET_LABEL_COLOR)]
        [ValidViewType(ViewType.PlanView)]
        [SwitchCategory(SwitchCategory.Text, SwitchSubCategory.AutoFrame)]
        GableFramigSetLabel = 0x00000002
    }

    [
        Flags
    ]
    public enum GableFramingSetHandleLineID
    {
        /// <summary>
        /// Unlike the label IDs, this handle is valid in the roof template view as well as the plan
        /// view.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.OUTLOOKERSET_HANDLE_LOCATION_COLOR)]
        [ValidViewType(ViewType.PlanView | ViewType.RoofTemplateView)]
        GableFramingSetHandle = 0x00000001
    }

    /// <summary>
    /// Not a flags enum; RakedOverhang is 0, so a default-initialized value means the raked
    /// overhang.
    /// </summary>
    public enum RoofFasciaLocation
    {
        RakedOverhang,
        Eave
    }

    /// <summary>
    /// The false argument makes use of this enum a compiler warning, not an error.
    /// </summary>
    [Obsolete("Please use FamilyType.RoofAccessories instead", false)]
    public enum OutlookerFamilies
    {
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.OUTLOOKER_LABEL)]
        Outlookers = 0,
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.OUTLOOKER_FASCIA_LABEL)]
        Fascia = 1
        
    }

    [
        Flags
    ]
    public enum OutlookerFramingLineID
    {
        /// <summary>
        /// Master switch over four dependents in four enums: its own label, the infill, the infill
        /// blocking and the set handle.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.OUTLOOKERSET_LABEL_COLOR)]
        [SlaveLineIDs(typeof(FamilyType), Daldaren.Shared.Family.Family.RoofAccessories, typeof (OutlookerFramingLineID), "OutlookerSetLabel")]
        [SlaveLineIDs(typeof(FamilyType), Daldaren.Shared.Family.Family.RoofAccessories, typeof(OutlookerInfillLineID), "OutlookerInfill")]
        [SlaveLineIDs(typeof(FamilyType), Daldaren.Shared.Family.Family.RoofAccessories, typeof(OutlookerInfillBlockingLineID), "OutlookerInfillBlocking")]
        [SlaveLineIDs(typeof(FamilyType), Daldaren.Shared.Family.Family.RoofAccessories, typeof(OutlookerSetHandleLineID), "OutlookerSetHandle")]
        [NoColor]
        [ValidViewType(ViewType.PlanView | ViewType.HomeView)]
        OutlookerSet = 0x00000001,
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.OUTLOOKERSET_LABEL_COLOR)]
        [ValidViewType(ViewType.PlanView)]
        [SwitchCategory(SwitchCategory.Text, SwitchSubCategory.AutoFrame)]
        OutlookerSetLabel = 0x00000002
    }

    [
        Flags
    ]
    public enum OutlookerInfillLineID
    {
        /// <summary>
        /// Besides its own slaves, the label and the design tag, its color and switch are
        /// suppressed under the configurations combined in the DynamicConfig attributes.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.OUTLOOKERINFILL_LABEL_COLOR)]
        [ValidViewType(ViewType.PlanView | ViewType.HomeView)]
        [SlaveLineIDs(typeof(FamilyType), Daldaren.Shared.Family.Family.RoofAccessories, typeof (OutlookerInfillLineID), "OutlookerInfillLabel", "OutlookerInfillDesignTag")]
        [DynamicConfigNoColor(LormeNix.Settings.Configuration.NonBianca | LormeNix.Settings.Configuration.NonFlex)]
        [DynamicConfigNoSwitch(LormeNix.Settings.Configuration.NonBianca | LormeNix.Settings.Configuration.NonFlex)]
        OutlookerInfill = 0x00000001,
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.OUTLOOKERINFILL_LABEL_COLOR)]
        [ValidViewType(ViewType.PlanView)]
        [SwitchCategory(SwitchCategory.Text, SwitchSubCategory.AutoFrame)]
        [DynamicConfigNoSwitch(LormeNix.Settings.Configuration.NonBianca | LormeNix.Settings.Configuration.NonFlex)]
        [DynamicConfigNoColor(LormeNix.Settings.Configuration.NonBianca | LormeNix.Settings.Configuration.NonFlex)]
        OutlookerInfillLabel = 0x00000002,
        /// <summary>
        /// Value 4 because 1 and 2 are taken; it is a graphics switch, unlike the text label, and
        /// starts switched off.
        /// </summary>
        [NoColor]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.OUTLOOKERINFILL_LABEL_COLOR)]
        [ValidViewType(ViewType.PlanView)]
        [SwitchCategory(SwitchCategory.Graphics, SwitchSubCategory.AutoFrame)]
        [SwitchOffByDefault]
        [DynamicConfigNoSwitch(LormeNix.Settings.Configuration.NonBianca | LormeNix.Settings.Configuration.NonFlex)]
        OutlookerInfillDesignTag = 0x00000004
    }

    [
        Flags
    ]
    public enum OutlookerSetHandleLineID
    {
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.OUTLOOKERSET_HANDLE_LOCATION_COLOR)]
        [ValidViewType(ViewType.PlanView | ViewType.RoofTemplateView)]
        OutlookerSetHandle = 0x00000001
    }

    /// <summary>
    /// Has the same members as IEntityLabelGableFraming; the two separate types let code tell
    /// outlooker labels from gable framing labels.
    /// </summary>
    public interface IEntityLabelOutlooker : IEntityLabel
    {
        Mask GetLabelMask();
        Mask GetDesignTagMask();
        void SetLabelMasks();
    }

    public interface IEntityLabelGableFraming : IEntityLabel
    {
        Mask GetLabelMask();
        Mask GetDesignTagMask();
        void SetLabelMasks();
    }

    public interface IAutoFrame : 
        IAutoFrameEntityBase
    {
        /// <summary>
        /// Settable, so the whole properties object can be swapped; AutoFrameEntitiesNeedsRebuild
        /// is the flag that records such a change.
        /// </summary>
        Shared.DisplayProperties.AutoFrameProperties Properties { get; set; }

        /// <summary>
        /// Flag to tell us that the entity mechanics needs rebuilding
        /// usually because some propery has been changed
        /// </summary>
        bool AutoFrameEntitiesNeedsRebuild { get; set; }
    }

    public interface IInteractiveAutoFrame : 
        IEntity, 
        ICloneable,
        ISupportedModes,
        IEntityID
    {
        /// <summary>
        /// Takes every input the interactive entity works from, plus the owning IAutoFrame the
        /// regions belong to.
        /// </summary>
        void Create(TrussSetGeometricLineCollection lines, Autoframe.Roofscape r, Autoframe.RoofscapeRecognizer rr, Autoframe.FramingTemplate ft, IAutoFrame autoframe);
        /// <summary>
        /// Takes a picked point; ValidRegion and InteractiveRegions are the state a caller can read
        /// afterwards.
        /// </summary>
        void ProcessUserClickOfRegion(PointF pt); 
        bool ValidRegion { get; }
        List<IInteractiveRegion> InteractiveRegions { get; }
    }

    /// <summary>
    /// Exposes the same lines, roofscape, recognizer and template that Create receives, plus a
    /// primitive buffer for the region's drawing.
    /// </summary>
    public interface IInteractiveRegion
    {
        TrussSetGeometricLineCollection RoofLines { get; }
        Autoframe.Roofscape CurrentRoofscape { get; }
        Autoframe.RoofscapeRecognizer CurrentRecognizer { get; }
        Autoframe.FramingTemplate CurrentTemplate { get; }
        PrimitiveBuffer AutoFrameBuffer { get; }
    }

    [Flags]
    public enum FillGapsLineID
    {
        /// <summary>
        /// Bit 1, linked by name from FillGapsSwitch.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.FILLGAPS_LABEL_COLOR)]
        [SwitchCategory(SwitchCategory.Text, SwitchSubCategory.AutoFrame)]
        FillGapsLabel = 0x00000001,
        /// <summary>
        /// Uses bit 4, skipping 2, so the switch and label bits match AutoFrameLineID's values.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.FILLGAPS_SHOW_LABEL)]
        [NoColor]
        [ValidViewType(ViewType.PlanView | ViewType.HomeView)]
        [SlaveLineIDs(typeof (FillGapsLineID), "FillGapsLabel")]
        FillGapsSwitch = 0x00000004,
        /// <summary>
        /// Bit 8, the same value as AutoframeHandleSwitch.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.AUTOFRAME_SHOW_HANDLE)]
        [ValidViewType(ViewType.PlanView)]
        FillGapsHandleSwitch = 0x00000008
    }

    public interface IFillGaps :
        IAutoFrameEntityBase
    {
        Shared.DisplayProperties.FillGapsProperties Properties { get; set; }

        /// <summary>
        /// Flag to tell us that the entity mechanics needs rebuilding
        /// usually because some propery has been changed
        /// </summary>
        bool FillGapsEntitiesNeedsRebuild { get; set; }

        /// <summary>
        /// Settable, so the cache can be replaced; AddGapEntity returns a bool, so an entity that
        /// is not added reports false instead of throwing.
        /// </summary>
        GapDataCache GapDataCache { get; set; }
        bool AddGapEntity(IEntity entity);
    }
}
