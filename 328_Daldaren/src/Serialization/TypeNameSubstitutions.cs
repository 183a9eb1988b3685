/*
 * Holds a fixed lookup from type names as they were once written to the type names that now stand
 * in for them, built once and shared through a Hashtable. The static constructor fills the table
 * with string pairs the first time the class is used, and TypeNames then returns that same
 * instance on every call. Keys and values are plain strings compared with the Hashtable's default
 * equality, so a lookup hits only when the caller's name matches a key character for character,
 * including letter case, '+' between outer and nested names and '[]' on arrays. Many old names
 * collapse onto one shared target such as FixupEnum, ObsoleteEnum or ObsoleteObject, and one entry
 * depends on the program configuration at the moment the table is built.
 */
using System;
using System.Linq;
using System.Reflection.Emit;

using System.Collections;

namespace Daldaren.Serialization
{
    /// <summary>
    /// All of the class's data is static, so an instance adds nothing; the table exists once per
    /// application domain and is reached through TypeNames.
    /// </summary>
    public class TypeNameSubstitutions
    {
        /// <summary>
        /// Maps an old name (string key) to its replacement name (string value). The collection is
        /// non-generic, so both come back typed as object and a reader must cast to string. Only
        /// the static constructor writes to it, but TypeNames hands out this very reference, so a
        /// caller that adds or removes entries changes the table for the whole process.
        /// </summary>
        static System.Collections.Hashtable names;

        /// <summary>
        /// Runs once, before the first use of TypeNames, and the runtime lets only one thread run
        /// it. Hashtable.Add throws ArgumentException when the key is already present, so repeating
        /// a key anywhere below makes this constructor throw; the runtime then reports
        /// TypeInitializationException and every later use of the class fails the same way. A new
        /// entry must therefore use a key not already in the list, while values may repeat freely.
        /// </summary>
        static TypeNameSubstitutions()
        {
            // Built with default capacity and no custom comparer, so string keys are compared
            // ordinally and case-sensitively: "Daldaren.Entity.SetdownInfo" and
            // "daldaren.entity.setdowninfo" are different keys. The table grows as the Add calls
            // below run.
            names = new System.Collections.Hashtable();

            // Remapping types that were restructured in 11.0

            names.Add("Daldaren.Entity.SectionCutLineID", "Daldaren.ServiceInterfaces.SectionCutLineID");




            // Fixing up DisplayProperties types


            names.Add("Daldaren.Shared.DisplayProperties.WebPatternTypeEnum", "Daldaren.Serialization.FixupEnum");
            // WebPatternTypeEnum above and InputWebTypeEnum here both land on FixupEnum. The value
            // carries no trace of which key led to it, so anything that must tell the two old
            // types apart has to keep the original name itself.
            names.Add("Daldaren.Shared.DisplayProperties.InputWebTypeEnum", "Daldaren.Serialization.FixupEnum");
            // A nested name is written Outer+Inner, the form Type.FullName uses, and must be
            // looked up in exactly that form; here the nested e_Edge resolves to the top-level
            // TrussEdgeDefinition.
            names.Add("Daldaren.Shared.DisplayProperties.TrussProperties+e_Edge", "Daldaren.Shared.DisplayProperties.TrussEdgeDefinition");
            // A second nested type, TrussEdge, reaches the same TrussEdgeDefinition, so two keys
            // share one value.
            names.Add("Daldaren.Shared.DisplayProperties.TrussProperties+TrussEdge", "Daldaren.Shared.DisplayProperties.TrussEdgeDefinition");
            // Spacing methods nested in two different properties classes, TrussRunProperties and
            // RunProperties, merge into one top-level RoofMemberSpacingMethod.
            names.Add("Daldaren.Shared.DisplayProperties.TrussRunProperties+TrussSpacingMethod", "Daldaren.Shared.DisplayProperties.RoofMemberSpacingMethod");
            names.Add("Daldaren.Shared.DisplayProperties.RunProperties+SpacingMethod", "Daldaren.Shared.DisplayProperties.RoofMemberSpacingMethod");
            // Same namespace on both sides; only the type name changes, from
            // SheetZoneReferenceSide to ComponentPlacementReferenceSide.
            names.Add("Daldaren.Shared.DisplayProperties.SheetZoneReferenceSide", "Daldaren.Shared.DisplayProperties.ComponentPlacementReferenceSide");
            // ContainerType leaves its outer class FloorContainerProperties and stands at
            // namespace level under the longer name FloorContainerType.
            names.Add("Daldaren.Shared.DisplayProperties.FloorContainerProperties+ContainerType", "Daldaren.Shared.DisplayProperties.FloorContainerType");
            // A nested type can move from one outer class to another while keeping its inner name:
            // OuterPlateJobProperties+Offset becomes OuterIntersectionJobProperties+Offset.
            names.Add("Daldaren.Shared.DisplayProperties.OuterPlateJobProperties+Offset", "Daldaren.Shared.DisplayProperties.OuterIntersectionJobProperties+Offset");

            // Moved from Daldaren.Engineering.MemberProblem to Daldaren.Engineering.
            names.Add("Daldaren.Engineering.MemberProblem.ConsolidatedLoad", "Daldaren.Engineering.ConsolidatedLoad");
            // The table has no prefix or namespace-wide rule, so a namespace move needs its own
            // entry for each type, as ConsolidatedLoad and ConsolidatedSupport each get here.
            names.Add("Daldaren.Engineering.MemberProblem.ConsolidatedSupport", "Daldaren.Engineering.ConsolidatedSupport");

            // Change LoadingStandard setting as type is now public.
            names.Add("Daldaren.LoadingStandards.ASNZS.ASNZSLoadingStandardProperties+LoadingCaseType", "Daldaren.ServiceInterfaces.LoadingCaseType");
            // Together with the nested entry above, both the nested and the namespace-level ASNZS
            // LoadingCaseType names resolve to one ServiceInterfaces.LoadingCaseType.
            names.Add("Daldaren.LoadingStandards.ASNZS.LoadingCaseType", "Daldaren.ServiceInterfaces.LoadingCaseType");
            // This entry and the ServiceInterfaces one a few lines down share a target, so two old
            // homes of NumberOfWindDirections converge on one type.
            names.Add("Daldaren.LoadingStandards.ASCE.NumberOfWindDirections", "LormeNix.Engineering.BuildingCode.NumberOfWindDirections");
            // The target namespace uses a different letter case from other entries, for example
            // "LormeNix" against "Lormenix". Values are used as written, so the case must match
            // the current type exactly.
            names.Add("Daldaren.ServiceInterfaces.NumberOfWindDirections", "LormeNix.Engineering.BuildingCode.NumberOfWindDirections");


            // Convert Entity.SetdownInfo to Display.SetdownInfo
            names.Add("Daldaren.Entity.SetdownInfo", "Daldaren.Shared.DisplayProperties.SetdownInfo");
            // Each nested type under SetdownInfo needs its own entry, because a key is a whole
            // string: the outer SetdownInfo entry above does not rewrite
            // "Daldaren.Entity.SetdownInfo+SetdownMethod", which only this line matches.
            names.Add("Daldaren.Entity.SetdownInfo+SetdownMethod", "Daldaren.Shared.DisplayProperties.SetdownInfo+SetdownMethod");
            // SetdownChord follows its outer type into DisplayProperties, keeping its inner name
            // after the '+'.
            names.Add("Daldaren.Entity.SetdownInfo+SetdownChord", "Daldaren.Shared.DisplayProperties.SetdownInfo+SetdownChord");
            // Same pattern for ChordExtension; a nested type left out of this group would not be
            // found under its old name.
            names.Add("Daldaren.Entity.SetdownInfo+ChordExtension", "Daldaren.Shared.DisplayProperties.SetdownInfo+ChordExtension");

            // A nested type is renamed within the same outer class: the Door wording in the key
            // becomes Window in the value.
            names.Add("Daldaren.Shared.DisplayProperties.RoughOpeningProperties+CombinationDoorLocationType", "Daldaren.Shared.DisplayProperties.RoughOpeningProperties+CombinationWindowLocationType");

            // Fixup expressions for 4.3 to 4.4.
            names.Add("Daldaren.ExpressionParsing.YesExpression", "Daldaren.ExpressionParsing.TrueExpression");
            // Pairs with the YesExpression entry above; both expression types are renamed while
            // staying in the ExpressionParsing namespace.
            names.Add("Daldaren.ExpressionParsing.NoExpression", "Daldaren.ExpressionParsing.FalseExpression");

            // Upgrade Auto Brickwork Properties
            names.Add("Daldaren.Shared.DisplayProperties.BrickworkProperties+BrickworkLayout", "Daldaren.Shared.DisplayProperties.AutoBrickworkProperties+BrickworkLayout");

            // After AutoLedger was created from Foundation API (since old LedgerProperties are auto-upgraded to Foundation API)
            names.Add("Daldaren.Shared.DisplayProperties.LedgerProperties+OffsetMethods", "Daldaren.Shared.DisplayProperties.OffsetMethods");
            // Types nested inside LedgerProperties are lifted to namespace level, so
            // "LedgerProperties+OffsetMethods" becomes plain "OffsetMethods" in DisplayProperties.
            names.Add("Daldaren.Shared.DisplayProperties.LedgerProperties+ElevationReferenceStyles", "Daldaren.Shared.DisplayProperties.ElevationReferenceStyles");
            // Attachment follows the same lift as the two entries above; the inner name is kept
            // and the outer class is dropped.
            names.Add("Daldaren.Shared.DisplayProperties.LedgerProperties+Attachment", "Daldaren.Shared.DisplayProperties.Attachment");

            // MaterialDesignStatus leaves Daldaren.Materials for a Design namespace under a root
            // spelled "Lormenix", with a lowercase n.
            names.Add("Daldaren.Materials.MaterialDesignStatus", "Lormenix.Design.MaterialDesignStatus");
            // The value is a bare name with no namespace, "CostMethod"; the table returns exactly
            // that string and prepends nothing.
            names.Add("Daldaren.Materials.CostMethod", "CostMethod");

            // These classes were moved from Floor To Level, ensure they come in properly
            names.Add("Daldaren.Shared.DisplayProperties.StudPly", "Daldaren.Serialization.FixupEnum");
            // Ten ply-related keys in this group, starting with StudPly above, resolve to the
            // single FixupEnum, so after lookup they can no longer be told apart by name.
            names.Add("Daldaren.Shared.DisplayProperties.NailingStudPly", "Daldaren.Serialization.FixupEnum");
            names.Add("Daldaren.Shared.DisplayProperties.PlyOfJoiningStud", "Daldaren.Serialization.FixupEnum");
            names.Add("Daldaren.Shared.DisplayProperties.PlyOfEdgeStud", "Daldaren.Serialization.FixupEnum");
            names.Add("Daldaren.Shared.DisplayProperties.CommonStudPly", "Daldaren.Serialization.FixupEnum");
            // A nested enum, AdditionalPliesForMatchPlus inside CriticalStudProperties, joins the
            // same target as its top-level neighbours.
            names.Add("Daldaren.Shared.DisplayProperties.CriticalStudProperties+AdditionalPliesForMatchPlus", "Daldaren.Serialization.FixupEnum");
            names.Add("Daldaren.Shared.DisplayProperties.SlopedPitchBreakPly", "Daldaren.Serialization.FixupEnum");
            names.Add("Daldaren.Shared.DisplayProperties.PlatePly", "Daldaren.Serialization.FixupEnum");
            names.Add("Daldaren.Shared.DisplayProperties.HeaderPlatePly", "Daldaren.Serialization.FixupEnum");
            // Last key of the ply group; like the others it needs the exact full name, since the
            // short name PlyOfEdgeStud or AllowedFreeEndPly alone is not a key.
            names.Add("Daldaren.Shared.DisplayProperties.OuterStudProperties+AllowedFreeEndPly", "Daldaren.Serialization.FixupEnum");

            // 10.2 fixups for Fascia 
            names.Add("Daldaren.Entity.FasciaLineID", "Daldaren.Obsolete.ObsoleteEnum");
            // Like FasciaLineID above, this line-ID type resolves to ObsoleteEnum, the shared
            // target for retired enums throughout the table.
            names.Add("Daldaren.Entity.OutlookerInfillBlockingLineID", "Daldaren.Obsolete.ObsoleteEnum");

            // 10.3 fixups for OutlookerFramingProperties.SpacingMethod
            names.Add("Daldaren.Shared.DisplayProperties.InfillSpacingMethod", "Daldaren.Shared.DisplayProperties.SpacingMethod");

            // 14.1 - repurposed this setting to include End Grain too.
            names.Add("Daldaren.Shared.DisplayProperties.BCCoveProperties+MemberDepthDependency", "Daldaren.Obsolete.ObsoleteEnum");

            // 10.3 - changes to FloorTrussAccessoryProperties and such
            names.Add("Daldaren.Shared.DisplayProperties.FloorTrussAccessoryProperties.AccessoryType", "Daldaren.Obsolete.ObsoleteEnum");
            // The keys in this group join the outer class and inner name with '.' rather than '+',
            // so a lookup matches only when the caller uses this same dot form.
            // AccessoryJustification moves to namespace level, while AccessoryType above retires
            // to ObsoleteEnum.
            names.Add("Daldaren.Shared.DisplayProperties.FloorTrussAccessoryProperties.AccessoryJustification", "Daldaren.Shared.DisplayProperties.AccessoryJustification");
            // Another line-ID type retired to ObsoleteEnum, alongside FasciaLineID and
            // OutlookerInfillBlockingLineID.
            names.Add("Daldaren.Entity.FloorTrussAccessoryLineID", "Daldaren.Obsolete.ObsoleteEnum");


            // 10.4 - conversion of tri-state to boolean.
            names.Add("Daldaren.Materials.ConsiderListUsage", "Daldaren.Obsolete.ObsoleteEnum");
            // Follows ConsiderListUsage to ObsoleteEnum, so both types in this group resolve to
            // the same retired placeholder.
            names.Add("Daldaren.Engineering.TrussConditionConsideration", "Daldaren.Obsolete.ObsoleteEnum");

            // Consolidation of Louver Block enums.
            names.Add("Daldaren.Shared.DisplayProperties.LouverBlockLocation", "Daldaren.Obsolete.ObsoleteEnum");
            // The same short name, LouverBlockLocation, exists under a Daldaren and a LormeNix
            // namespace; each full name needs its own entry and both end in ObsoleteEnum.
            names.Add("LormeNix.ModeledTruss.LouverBlockLocation", "Daldaren.Obsolete.ObsoleteEnum");

            // Changes made to Estimation Formulas 10.5 
            names.Add("LormeNix.TrussFramer.Formulas.EstimateProperties", "Daldaren.Estimation.EstimateProperties");
            // Estimation formula types move from LormeNix.TrussFramer.Formulas into
            // Daldaren.Estimation, keeping each type name.
            names.Add("LormeNix.TrussFramer.Formulas.EstimationProperties", "Daldaren.Estimation.EstimationProperties");
            names.Add("LormeNix.TrussFramer.Formulas.FormulaSet", "Daldaren.Estimation.FormulaSet");
            names.Add("LormeNix.TrussFramer.Formulas.FormulaSetCategory", "Daldaren.Estimation.FormulaSetCategory");
            names.Add("LormeNix.TrussFramer.Formulas.FormulaSetLibrary", "Daldaren.Estimation.FormulaSetLibrary");
            names.Add("LormeNix.TrussFramer.Formulas.EstimationFormulaClassification", "Daldaren.Estimation.EstimationFormulaClassification");
            // This one goes to Daldaren.Formulas, not to Daldaren.Estimation like its
            // neighbours.
            names.Add("LormeNix.TrussFramer.Formulas.FormulaClassification", "Daldaren.Formulas.FormulaClassification");

            // Auto-Frame Properties
            names.Add("Daldaren.Shared.DisplayProperties.AutoframeProperties", "Daldaren.Shared.DisplayProperties.AutoframeProgramSettings");
            // The display counterpart gets its own key: AutoframeProperties and
            // DisplayAutoframeProperties become AutoframeProgramSettings and
            // DisplayAutoframeProgramSettings respectively.
            names.Add("Daldaren.Shared.DisplayProperties.DisplayAutoframeProperties", "Daldaren.Shared.DisplayProperties.DisplayAutoframeProgramSettings");
          
            // deleted so treat as unknownguy
            names.Add("Daldaren.Shared.DisplayProperties.AlternateJunctionFramingTooBig", "Daldaren.ServiceInterfaces.UnknownPropertiesProxy");
            // Four removed names, three junction framing settings and one nested enum, all resolve
            // to UnknownPropertiesProxy in ServiceInterfaces.
            names.Add("Daldaren.Shared.DisplayProperties.AlternateJunctionFramingTooBigAtCorner", "Daldaren.ServiceInterfaces.UnknownPropertiesProxy");
            names.Add("Daldaren.Shared.DisplayProperties.AlternateJunctionFramingTooSmall", "Daldaren.ServiceInterfaces.UnknownPropertiesProxy");
            // A nested enum of WoodWallProperties goes to the same proxy as the properties classes
            // above it.
            names.Add("Daldaren.Shared.DisplayProperties.WoodWallProperties+DoubleLadderCenterStudPlyEnum", "Daldaren.ServiceInterfaces.UnknownPropertiesProxy");

            // 10.8 - We have created new LabelSettings types - this will not handle the DisplayLabelProperties in any way..
             names.Add("Daldaren.Shared.DisplayProperties.CommonTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             // Each truss kind's label settings class, starting with CommonTrussLabelSettings
             // above, maps to one nested holder,
             // LabelManagerProperties+LegacyTrussLabelSettingsHolder; the value alone no longer
             // says which truss kind the data came from.
             names.Add("Daldaren.Shared.DisplayProperties.MonoTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.HipTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.HalfHipTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.FlatTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.ScissorTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.DiagonalHipGirderTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             // Insertion order has no effect on lookups, since a Hashtable keeps no order and only
             // the exact key matters; entries in this block can be arranged freely.
             names.Add("Daldaren.Shared.DisplayProperties.ValleyTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.JackOpenTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.JackClosedTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.JackPartialTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.PiggybackTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.PiggybackBaseTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.SpecialTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.RafterTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.CeilingJoistTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.PosiStrutRoofTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             // HangingBeamTrussLabelSettings goes to the same unrestricted holder as every other
             // key in this block.
             names.Add("Daldaren.Shared.DisplayProperties.HangingBeamTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.CaliforniaTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.AtticTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.BlockingTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.VergeSprocketLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.FloorTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             // FloorTrussBlockingPanelSettings ends in PanelSettings rather than LabelSettings,
             // yet lands on the same holder as the label settings around it.
             names.Add("Daldaren.Shared.DisplayProperties.FloorTrussBlockingPanelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.PosiStrutLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.PosiStrutFloorLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");
             // Last of the unrestricted group; the Restricted counterparts that follow go to a
             // different holder.
             names.Add("Daldaren.Shared.DisplayProperties.LayinGableTrussLabelSettings", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyTrussLabelSettingsHolder");

             // Each Restricted class maps to LegacyRestrictedTrussLabelSettingsHolder rather than
             // the unrestricted holder, so the two families stay apart after lookup. The keys
             // differ only by suffix, for example "FloorTrussLabelSettings" against
             // "FloorTrussLabelSettingsRestricted".
             names.Add("Daldaren.Shared.DisplayProperties.FloorTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.PosiStrutLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.LayinGableTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.CommonTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.MonoTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.HipTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.HalfHipTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.FlatTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.ScissorTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             // DiagonalHipGirderTrussLabelSettingsRestricted keeps the full type name plus the
             // Restricted suffix; a shortened form would not match.
             names.Add("Daldaren.Shared.DisplayProperties.DiagonalHipGirderTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.ValleyTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.JackOpenTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.JackClosedTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.JackPartialTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.PiggybackTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.PiggybackBaseTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.SpecialTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             names.Add("Daldaren.Shared.DisplayProperties.RafterTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");
             // California is the last Restricted key; kinds such as Attic or Blocking have only an
             // unrestricted key, so a lookup of
             // "Daldaren.Shared.DisplayProperties.AtticTrussLabelSettingsRestricted" finds no
             // entry.
             names.Add("Daldaren.Shared.DisplayProperties.CaliforniaTrussLabelSettingsRestricted", "Daldaren.Shared.DisplayProperties.LabelManagerProperties+LegacyRestrictedTrussLabelSettingsHolder");


             // Version 11.0 - Posistrut changes:
             names.Add("Daldaren.Shared.DisplayProperties.FloorTrussProperties+PosiStrutMaterialType", "Daldaren.Shared.PosiStrutMaterialsHelper+PosiStrutMaterialType");

             // Version 11.0 - FloorContainerProperties changes:

             names.Add("Daldaren.Shared.DisplayProperties.FloorContainerProperties+ContainerJustification", "Daldaren.Shared.DisplayProperties.PropertiesLevel+JustificationFloorContainer");
             // AttachmentType keeps its inner name but moves to a different outer class,
             // FloorDeckingProperties, while ContainerJustification above is renamed inside
             // PropertiesLevel.
             names.Add("Daldaren.Shared.DisplayProperties.FloorContainerProperties+AttachmentType", "Daldaren.Shared.DisplayProperties.FloorDeckingProperties+AttachmentType");

             // Flush End Detail is deprecated, and renamed to HeelDetail. Needed to support previous versions.
             names.Add("Daldaren.Entity.FlushEndDetailType", "Daldaren.Entity.HeelDetailType");
             // FlushEndDetail becomes HeelDetail across the entity type, the properties class, its
             // display class and the types enum, with each spelling as a separate key.
             names.Add("Daldaren.Shared.DisplayProperties.FlushEndDetailProperties", "Daldaren.Shared.DisplayProperties.HeelDetailProperties");
             // The display class keeps its Display prefix and swaps only FlushEndDetail for
             // HeelDetail.
             names.Add("Daldaren.Shared.DisplayProperties.DisplayFlushEndDetailProperties", "Daldaren.Shared.DisplayProperties.DisplayHeelDetailProperties");
             // The plural types enum follows the same rename, FlushEndDetailTypes to
             // HeelDetailTypes.
             names.Add("Daldaren.Shared.DisplayProperties.FlushEndDetailTypes", "Daldaren.Shared.DisplayProperties.HeelDetailTypes");

             //Building code renaming
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.LocationData", "LormeNix.Engineering.BuildingCode.NBCC.LocationData");
             // Unlike LocationData above, the providers land under an extra BuildingCodes segment
             // inside NBCC.
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.LocationDataProviderNBCC1995", "LormeNix.Engineering.BuildingCode.NBCC.BuildingCodes.LocationDataProviderNBCC1995");
             // Second provider, same extra BuildingCodes segment as the line above.
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.LocationDataProviderNBCC2005", "LormeNix.Engineering.BuildingCode.NBCC.BuildingCodes.LocationDataProviderNBCC2005");

             //building code refactoring naming changes
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4CommercialLoadingStandardProperties", "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart4CommercialLoadingStandard2005Properties");
             // A year-less key maps to a 2005-named type. For example
             // "Daldaren.LoadingStandards.NBCC.NBCCPart9ResidentialLoadingStandardProperties"
             // resolves to
             // "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart9ResidentialLoadingStandard2005Properties",
             // the same value the explicitly 2005-named key further down resolves to.
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart9ResidentialLoadingStandardProperties", "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart9ResidentialLoadingStandard2005Properties");

             // PressureCase leaves the ASNZS namespace for ServiceInterfaces, the same target
             // namespace used for LoadingCaseType earlier.
             names.Add("Daldaren.LoadingStandards.ASNZS.PressureCase", "Daldaren.ServiceInterfaces.PressureCase");
             // PressureCaseType follows PressureCase into ServiceInterfaces with its name
             // unchanged.
             names.Add("Daldaren.LoadingStandards.ASNZS.PressureCaseType", "Daldaren.ServiceInterfaces.PressureCaseType");
             // Same namespace on both sides; only the type name changes, gaining "2e".
             names.Add("Daldaren.LoadingStandards.NBCC.Wind.NBCCRoofParallelWindZoneType", "Daldaren.LoadingStandards.NBCC.Wind.NBCCRoof2eParallelWindZoneType");

             // 5.4 Strappings Enum Changes
             names.Add("Daldaren.Engineering.Strappings+Flat1x4", "Daldaren.Engineering.Strappings+Strap_1x4");
             // Key and value both keep the "Strappings+" prefix and change only the part after
             // '+': Flat2x4 becomes Strap_2x4, as Flat1x4 became Strap_1x4 above.
             names.Add("Daldaren.Engineering.Strappings+Flat2x4", "Daldaren.Engineering.Strappings+Strap_2x4");
             // Strongback has no renamed counterpart and resolves to
             // "Daldaren.Engineering.Strappings+None".
             names.Add("Daldaren.Engineering.Strappings+Strongback", "Daldaren.Engineering.Strappings+None");
             
             // 5.6 Decking Type Enumeration Changes
             names.Add("Daldaren.Engineering.DeckingType+Plywood", "Daldaren.Engineering.DeckingType+Plywood_Softwood");

             // SetdownType is lifted out of TrussSetdownProperties to namespace level in
             // DisplayProperties.
             names.Add("Daldaren.Shared.DisplayProperties.TrussSetdownProperties+SetdownType", "Daldaren.Shared.DisplayProperties.SetdownType");

             // 5.7 draw layer and ucs family changes.
             names.Add("Daldaren.UI.SystemDrawFamily", "Daldaren.Shared.UI.SystemDrawFamily");
             // The UI names gain a Shared segment: "Daldaren.UI.X" becomes "Daldaren.Shared.UI.X"
             // with X unchanged, one entry per type.
             names.Add("Daldaren.UI.SystemDrawID", "Daldaren.Shared.UI.SystemDrawID");
             // UCSSymbolFamily follows the same Shared insertion as the draw family entries.
             names.Add("Daldaren.UI.UCSSymbolFamily", "Daldaren.Shared.UI.UCSSymbolFamily");
             // UCSSymbolLineID completes the group; any other type under Daldaren.UI would still
             // need its own key.
             names.Add("Daldaren.UI.UCSSymbolLineID", "Daldaren.Shared.UI.UCSSymbolLineID");

             // Major type changes for DefinedArea features
             names.Add("Daldaren.Shared.DisplayProperties.DefinedAreaProperties", "Daldaren.Shared.DisplayProperties.StepFloorProperties");
             // DefinedArea names become StepFloor ones; the label settings class gets its own key
             // next to the properties class.
             names.Add("Daldaren.Shared.DisplayProperties.DefinedAreaLabelSettings", "Daldaren.Shared.DisplayProperties.StepFloorLabelSettings");
             // The nested StepOptions needs its own key; the DefinedAreaProperties entry above
             // covers only the exact outer name, not "DefinedAreaProperties+StepOptions".
             names.Add("Daldaren.Shared.DisplayProperties.DefinedAreaProperties+StepOptions", "Daldaren.Shared.DisplayProperties.StepFloorProperties+StepOptions");

             //5.8 renaming of collection object in the mgmt app
             names.Add("Daldaren.Shared.DisplayProperties.CollectionProperties", "Daldaren.Shared.DisplayProperties.CollectionLibraryProperties");

             //5.8 renaing of annotation object in the mgmt app
             names.Add("Daldaren.Shared.DisplayProperties.AnnotationToolProperties", "Daldaren.EntityManager.TextAnnotation.TextAnnotationJobSettings");
             // The display counterpart moves into EntityManager.TextAnnotation as well, with a
             // DisplayJobProperties prefix in the key and a plain Display prefix in the value.
             names.Add("Daldaren.Shared.DisplayProperties.DisplayJobPropertiesAnnotationToolProperties", "Daldaren.EntityManager.TextAnnotation.DisplayTextAnnotationJobSettings");
             // Three nested option enums of AnnotationToolProperties resolve to FixupEnum instead
             // of following their outer class to TextAnnotationJobSettings.
             names.Add("Daldaren.Shared.DisplayProperties.AnnotationToolProperties+TextFormatOptions", "Daldaren.Serialization.FixupEnum");
             // AlignmentOptions goes to FixupEnum like TextFormatOptions above.
             names.Add("Daldaren.Shared.DisplayProperties.AnnotationToolProperties+AlignmentOptions", "Daldaren.Serialization.FixupEnum");
             // JustificationOptions completes the three nested enums sent to FixupEnum.
             names.Add("Daldaren.Shared.DisplayProperties.AnnotationToolProperties+JustificationOptions", "Daldaren.Serialization.FixupEnum");

             // Quarantining EstimationDynamicValueHook
             names.Add("Daldaren.Estimation.EstimationDynamicValueHook", "Daldaren.Obsolete.ObsoleteObject");

             // IUserLoad moves from Entity to ServiceInterfaces, keeping its name.
             names.Add("Daldaren.Entity.IUserLoad", "Daldaren.ServiceInterfaces.IUserLoad");

             // LoadCaseType leaves Daldaren.Engineering for LormeNix.LoadingDefinitions.
             names.Add("Daldaren.Engineering.LoadCaseType", "LormeNix.LoadingDefinitions.LoadCaseType");

             // The key's root is "Lormenix" and the value's root is "LormeNix"; because keys
             // compare case-sensitively, old data must carry the lowercase-n spelling to hit this
             // entry.
             names.Add("Lormenix.Design.LoadCombinationIdentifier", "LormeNix.LoadingDefinitions.LoadCombinationIdentifier");

             // With the revamping of StringPicker (subtype boom) this subtype is obsolete
             names.Add("Daldaren.Shared.DisplayProperties.StringPickerNode", "LormeNix.DisplayProperties.StringPickerNode");

             // Both dynamic value hooks here resolve to ObsoleteObject, the same target as
             // EstimationDynamicValueHook above.
             names.Add("Daldaren.Formulas.JobInformationDynamicValueHook", "Daldaren.Obsolete.ObsoleteObject");  // Specification
             // Same target as the line above; the two keys differ only by the MBA prefix on the
             // type name.
             names.Add("Daldaren.Formulas.MBAJobInformationDynamicValueHook", "Daldaren.Obsolete.ObsoleteObject");  // MBA

             //Member export consideration coversion using to universal.
             names.Add("Daldaren.Engineering.MemberExportConsideration.BCCalc", "Daldaren.Engineering.MemberExportConsideration.Universal");
             // Two keys, BCCalc and StruCalc under MemberExportConsideration, both resolve to
             // MemberExportConsideration.Universal.
             names.Add("Daldaren.Engineering.MemberExportConsideration.StruCalc", "Daldaren.Engineering.MemberExportConsideration.Universal");

             //Shear Panels becomes Manufactured Panels.
             names.Add("Daldaren.Shared.DisplayProperties.DisplayShearPanelProperties", "Daldaren.Shared.DisplayProperties.DisplayLevelManufacturedPanelProperties");

             //5.9 enum Product moved to Daldaren.Engineering
             names.Add("Lormenix.Design.Product", "Daldaren.Engineering.Product");

             // 6.0 quarantining BC stuff to new BuildingCode namespace
             names.Add("Daldaren.Shared.DisplayProperties.EngineeringSetupProperties", "LormeNix.Engineering.BuildingCode.BuildingCodeJobSettings");
             // The display counterpart goes one namespace deeper, under BuildingCode.Display, than
             // its non-display partner above.
             names.Add("Daldaren.Shared.DisplayProperties.DisplayEngineeringSetupProperties", "LormeNix.Engineering.BuildingCode.Display.DisplayBuildingCodeJobSettings");

             //6.2 - BuildingCode refactoring
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeProperties", "LormeNix.Engineering.BuildingCode.BuildingCodeProperties");

             //6.3 - moving Engineering.BuildingCode to LormeNix.Engineering.BuildingCode.NBCC
             names.Add("Daldaren.ServiceInterfaces.NBCC.NBCCImportanceCategory", "LormeNix.Engineering.BuildingCode.NBCC.NBCCImportanceCategory");
             // NBCC enums leave Daldaren.ServiceInterfaces.NBCC for
             // LormeNix.Engineering.BuildingCode.NBCC with the type name unchanged.
             names.Add("Daldaren.ServiceInterfaces.NBCC.CeilingType", "LormeNix.Engineering.BuildingCode.NBCC.CeilingType");
             names.Add("Daldaren.ServiceInterfaces.NBCC.RoofSurfaceType", "LormeNix.Engineering.BuildingCode.NBCC.RoofSurfaceType");
             names.Add("Daldaren.ServiceInterfaces.NBCC.RoofExposureType", "LormeNix.Engineering.BuildingCode.NBCC.RoofExposureType");
             names.Add("Daldaren.ServiceInterfaces.NBCC.OpeningConditions", "LormeNix.Engineering.BuildingCode.NBCC.OpeningConditions");
             names.Add("Daldaren.ServiceInterfaces.NBCC.TerrainType", "LormeNix.Engineering.BuildingCode.NBCC.TerrainType");
             // WindConsiderationOptions is the last of these NBCC enum moves; each needs its own
             // entry since no namespace rule applies.
             names.Add("Daldaren.ServiceInterfaces.NBCC.WindConsiderationOptions", "LormeNix.Engineering.BuildingCode.NBCC.WindConsiderationOptions");

             //6.4 - ASNZSLoadingProperites seperated
             names.Add("Daldaren.LoadingStandards.ASNZS.ASNZSLoadingStandardProperties+ImportanceLevelType", "LormeNix.Engineering.BuildingCode.ASNZS.ImportanceLevelType");
             // Each ASNZS enum here has two keys, its old nested form inside
             // ASNZSLoadingStandardProperties and its namespace-level form, both resolving to the
             // same LormeNix type.
             names.Add("Daldaren.LoadingStandards.ASNZS.ImportanceLevelType", "LormeNix.Engineering.BuildingCode.ASNZS.ImportanceLevelType");
             names.Add("Daldaren.LoadingStandards.ASNZS.ASNZSLoadingStandardProperties+DesignWorkingLifeType", "LormeNix.Engineering.BuildingCode.ASNZS.DesignWorkingLifeType");
             // DesignWorkingLifeType repeats the pattern: nested key on the line above,
             // namespace-level key here, one shared value.
             names.Add("Daldaren.LoadingStandards.ASNZS.DesignWorkingLifeType", "LormeNix.Engineering.BuildingCode.ASNZS.DesignWorkingLifeType");
             // BuildingClass and FloatValueDisplay have only a namespace-level key, with no nested
             // counterpart.
             names.Add("Daldaren.LoadingStandards.ASNZS.BuildingClass", "LormeNix.Engineering.BuildingCode.ASNZS.BuildingClass");
             names.Add("Daldaren.LoadingStandards.ASNZS.FloatValueDisplay", "LormeNix.Engineering.BuildingCode.ASNZS.FloatValueDisplay");

             //6.4 - ASNZSLoadingProperites seperated - actual types converted with moves of libraries
             names.Add("Daldaren.LoadingStandards.ASNZS.ASNZSLoadingStandardProperties", "LormeNix.Engineering.BuildingCode.ASNZS.ASNZSLoadingStandardProperties");
             // Like the enums above, the ASNZS properties classes keep their names and change only
             // their namespace.
             names.Add("Daldaren.LoadingStandards.ASNZS.ASLoadingStandardProperties", "LormeNix.Engineering.BuildingCode.ASNZS.ASLoadingStandardProperties");
             names.Add("Daldaren.LoadingStandards.ASNZS.NZSLoadingStandardProperties", "LormeNix.Engineering.BuildingCode.ASNZS.NZSLoadingStandardProperties");
             // Snow types keep their Snow sub-namespace under the new BuildingCode.ASNZS root.
             names.Add("Daldaren.LoadingStandards.ASNZS.Snow.ASNZSSnowLoadingProperties", "LormeNix.Engineering.BuildingCode.ASNZS.Snow.ASNZSSnowLoadingProperties");
             names.Add("Daldaren.LoadingStandards.ASNZS.Snow.ASSnowLoadingProperties", "LormeNix.Engineering.BuildingCode.ASNZS.Snow.ASSnowLoadingProperties");
             names.Add("Daldaren.LoadingStandards.ASNZS.Snow.NZSSnowLoadingProperties", "LormeNix.Engineering.BuildingCode.ASNZS.Snow.NZSSnowLoadingProperties");
             // Display variants of the snow properties follow with their own keys, also keeping
             // the Snow segment.
             names.Add("Daldaren.LoadingStandards.ASNZS.Snow.DisplayASNZSSnowLoadingProperties", "LormeNix.Engineering.BuildingCode.ASNZS.Snow.DisplayASNZSSnowLoadingProperties");
             names.Add("Daldaren.LoadingStandards.ASNZS.Snow.DisplayASSnowLoadingProperties", "LormeNix.Engineering.BuildingCode.ASNZS.Snow.DisplayASSnowLoadingProperties");
             names.Add("Daldaren.LoadingStandards.ASNZS.Snow.DisplayNZSSnowLoadingProperties", "LormeNix.Engineering.BuildingCode.ASNZS.Snow.DisplayNZSSnowLoadingProperties");

             //5.9 Wind Loading
             names.Add("Daldaren.LoadingStandards.ASNZS.Wind.WindRegionType", "LormeNix.Engineering.BuildingCode.ASNZS.Wind.WindRegionType");

             //5.9 Truss Consideration
             names.Add("Daldaren.Shared.DisplayProperties.Loading.WindRegionType", "LormeNix.Engineering.Loading.WindRegionType");
             // WindRegionType appears in two keys with different targets: the ASNZS.Wind one above
             // goes under BuildingCode.ASNZS.Wind, while the Shared.DisplayProperties.Loading one
             // goes to Engineering.Loading.
             names.Add("Daldaren.Shared.DisplayProperties.Loading.WindClassificationType", "LormeNix.Engineering.Loading.WindClassificationType");

             //6.5 - moving Wind Loading to LormeNix.Engineering.BuildingCode.ASNZS.Wind
             names.Add("Daldaren.LoadingStandards.ASNZS.Wind.ASNZSWindLoadingProperties", "LormeNix.Engineering.BuildingCode.ASNZS.Wind.ASNZSWindLoadingProperties");
             // The display twin of the wind properties moves with the same namespace change as its
             // partner.
             names.Add("Daldaren.LoadingStandards.ASNZS.Wind.DisplayASNZSWindLoadingProperties", "LormeNix.Engineering.BuildingCode.ASNZS.Wind.DisplayASNZSWindLoadingProperties");

             //BuildingCode object split into various pieces
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.ASNZSBuildingCodeProperties", "LormeNix.Engineering.BuildingCode.AsiaPacificBuildingCodeProperties");
             // ASBuildingCodeProperties and BuildingCodeBCA2011 both resolve to
             // BuildingCodeBCA2011, while ASNZSBuildingCodeProperties above goes to
             // AsiaPacificBuildingCodeProperties.
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.ASBuildingCodeProperties", "LormeNix.Engineering.BuildingCode.BuildingCodeBCA2011");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeBCA2011", "LormeNix.Engineering.BuildingCode.BuildingCodeBCA2011");
             // The NZS class keeps its name and moves to the BuildingCode namespace.
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.NZSBuildingCodeProperties", "LormeNix.Engineering.BuildingCode.NZSBuildingCodeProperties");

             // Most of these drop Shared.DisplayProperties.BuildingCodes for
             // LormeNix.Engineering.BuildingCode, but SeismicDesignCategory goes one level
             // further, under IBC.
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BearingPlateStressProperties", "LormeNix.Engineering.BuildingCode.BearingPlateStressProperties");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.SeismicDesignCategory", "LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.SoilClassification", "LormeNix.Engineering.BuildingCode.SoilClassification");

             // IBC and IRC code classes keep their names and sit directly under BuildingCode,
             // while the NBCC ones below go under BuildingCode.NBCC.
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodePropertiesIBC", "LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2000", "LormeNix.Engineering.BuildingCode.BuildingCodeIBC2000");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2003", "LormeNix.Engineering.BuildingCode.BuildingCodeIBC2003");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2006", "LormeNix.Engineering.BuildingCode.BuildingCodeIBC2006");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2009", "LormeNix.Engineering.BuildingCode.BuildingCodeIBC2009");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIRC2009", "LormeNix.Engineering.BuildingCode.BuildingCodeIRC2009");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2012", "LormeNix.Engineering.BuildingCode.BuildingCodeIBC2012");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIRC2012", "LormeNix.Engineering.BuildingCode.BuildingCodeIRC2012");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIBC2015", "LormeNix.Engineering.BuildingCode.BuildingCodeIBC2015");
             // Each code year is its own key and value; there is no year-independent entry in this
             // group.
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeIRC2015", "LormeNix.Engineering.BuildingCode.BuildingCodeIRC2015");

             // NBCC code classes keep their names and gain the NBCC sub-namespace.
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodePropertiesNBCC", "LormeNix.Engineering.BuildingCode.NBCC.BuildingCodePropertiesNBCC");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeNBCC1995", "LormeNix.Engineering.BuildingCode.NBCC.BuildingCodeNBCC1995");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeNBCC2005", "LormeNix.Engineering.BuildingCode.NBCC.BuildingCodeNBCC2005");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeNBCC2010", "LormeNix.Engineering.BuildingCode.NBCC.BuildingCodeNBCC2010");
             names.Add("Daldaren.Shared.DisplayProperties.BuildingCodes.BuildingCodeNBCC2015", "LormeNix.Engineering.BuildingCode.NBCC.BuildingCodeNBCC2015");

             // Loading libraries and collections move from Shared.DisplayProperties.Loading to
             // LormeNix.Engineering.Loading, type names kept.
             names.Add("Daldaren.Shared.DisplayProperties.Loading.GroundSnowLoadLocationProperties", "LormeNix.Engineering.Loading.GroundSnowLoadLocationProperties");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.GroundSnowLoadLocationPropsCollection", "LormeNix.Engineering.Loading.GroundSnowLoadLocationPropsCollection");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.DisplayLoadingCategoriesLibrary", "LormeNix.Engineering.Loading.DisplayLoadingCategoriesLibrary");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.LoadingCategoriesLibrary", "LormeNix.Engineering.Loading.LoadingCategoriesLibrary");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.LoadingCategoryProperties", "LormeNix.Engineering.Loading.LoadingCategoryProperties");
             // LoadingCategoryPropsCollection closes this group with the same namespace change as
             // its neighbours.
             names.Add("Daldaren.Shared.DisplayProperties.Loading.LoadingCategoryPropsCollection", "LormeNix.Engineering.Loading.LoadingCategoryPropsCollection");

             //LoadingStandard objects into 4-5 pieces - LoadingStandard ASCE
             names.Add("Daldaren.LoadingStandards.ASCE.SnowDesignMethod", "LormeNix.Engineering.BuildingCode.ASCE.SnowDesignMethod");
             // ASCE enums and classes keep their names under BuildingCode.ASCE.
             names.Add("Daldaren.LoadingStandards.ASCE.WindLoadingMethod", "LormeNix.Engineering.BuildingCode.ASCE.WindLoadingMethod");
             names.Add("Daldaren.LoadingStandards.ASCE.MWFRSMethodTypes", "LormeNix.Engineering.BuildingCode.ASCE.MWFRSMethodTypes");
             names.Add("Daldaren.LoadingStandards.ASCE.CAndCMethodTypes", "LormeNix.Engineering.BuildingCode.ASCE.CAndCMethodTypes");
             names.Add("Daldaren.LoadingStandards.ASCE.ImportanceFactor", "LormeNix.Engineering.BuildingCode.ASCE.ImportanceFactor");
             names.Add("Daldaren.LoadingStandards.ASCE.ExposureCategory", "LormeNix.Engineering.BuildingCode.ASCE.ExposureCategory");
             names.Add("Daldaren.LoadingStandards.ASCE.EnclosureClassification", "LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification");
             names.Add("Daldaren.LoadingStandards.ASCE.BuildingRigidityClassification", "LormeNix.Engineering.BuildingCode.ASCE.BuildingRigidityClassification");
             names.Add("Daldaren.LoadingStandards.ASCE.WindClassification", "LormeNix.Engineering.BuildingCode.ASCE.WindClassification");
             names.Add("Daldaren.LoadingStandards.ASCE.ASCESnowClassification", "LormeNix.Engineering.BuildingCode.ASCE.ASCESnowClassification");
             names.Add("Daldaren.LoadingStandards.ASCE.WallBracingProjectType", "LormeNix.Engineering.BuildingCode.ASCE.WallBracingProjectType");
             names.Add("Daldaren.LoadingStandards.ASCE.ASCEProperties", "LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties");
             // Four keys, ASCE702WindBuildingCodeProperties, ASCE702LoadingStandardProperties,
             // ASCELoadingStandardProperties and ASCE702Properties, all resolve to
             // ASCE702Properties, so each of these old names reads back as that one type.
             names.Add("Daldaren.LoadingStandards.ASCE.ASCE702WindBuildingCodeProperties", "LormeNix.Engineering.BuildingCode.ASCE.ASCE702Properties");
             names.Add("Daldaren.LoadingStandards.ASCE.ASCE702LoadingStandardProperties", "LormeNix.Engineering.BuildingCode.ASCE.ASCE702Properties");
             names.Add("Daldaren.LoadingStandards.ASCE.ASCELoadingStandardProperties", "LormeNix.Engineering.BuildingCode.ASCE.ASCE702Properties");
             names.Add("Daldaren.LoadingStandards.ASCE.ASCE702Properties", "LormeNix.Engineering.BuildingCode.ASCE.ASCE702Properties");
             // ASCE705Properties keeps its own target rather than joining the ASCE702Properties
             // group above.
             names.Add("Daldaren.LoadingStandards.ASCE.ASCE705Properties", "LormeNix.Engineering.BuildingCode.ASCE.ASCE705Properties");
             // ASCE710Properties likewise keeps a separate target.
             names.Add("Daldaren.LoadingStandards.ASCE.ASCE710Properties", "LormeNix.Engineering.BuildingCode.ASCE.ASCE710Properties");
             names.Add("Daldaren.LoadingStandards.ASCE.WallBracingChecks", "LormeNix.Engineering.BuildingCode.ASCE.WallBracingChecks");

             //6.5 - additional LoadingStandard moves and renames
             names.Add("Daldaren.LoadingStandards.NBCC.Wind.WindClassification", "LormeNix.Engineering.BuildingCode.NBCC.Wind.WindClassification");
             // NBCC types under LoadingStandards keep their names and move to BuildingCode.NBCC.
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCLoadingStandardProperties", "LormeNix.Engineering.BuildingCode.NBCC.NBCCLoadingStandardProperties");
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart9ResidentialLoadingStandardPropertiesBase", "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart9ResidentialLoadingStandardPropertiesBase");
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart9ResidentialLoadingStandard2005Properties", "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart9ResidentialLoadingStandard2005Properties");
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart9ResidentialLoadingStandard2010Properties", "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart9ResidentialLoadingStandard2010Properties");
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart9ResidentialLoadingStandard2015Properties", "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart9ResidentialLoadingStandard2015Properties");
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4CommercialLoadingStandardPropertiesBase", "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart4CommercialLoadingStandardPropertiesBase");
             // This 2005-named key and the year-less key earlier both resolve to
             // NBCCPart4CommercialLoadingStandard2005Properties.
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4CommercialLoadingStandard2005Properties", "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart4CommercialLoadingStandard2005Properties");
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4CommercialLoadingStandard2010Properties", "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart4CommercialLoadingStandard2010Properties");
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4CommercialLoadingStandard2015Properties", "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart4CommercialLoadingStandard2015Properties");
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCPart4FarmLoadingStandardProperties", "LormeNix.Engineering.BuildingCode.NBCC.NBCCPart4FarmLoadingStandardProperties");
             names.Add("Daldaren.LoadingStandards.NBCC.NBCCLoadingProperties", "LormeNix.Engineering.BuildingCode.NBCC.NBCCLoadingProperties");
             // LocationData reaches the same value from two keys: this one and the
             // Shared.DisplayProperties.BuildingCodes one earlier.
             names.Add("Daldaren.LoadingStandards.NBCC.LocationData", "LormeNix.Engineering.BuildingCode.NBCC.LocationData");
             // Even the Test loading standard has an entry; it keeps its Test sub-namespace under
             // BuildingCode.
             names.Add("Daldaren.LoadingStandards.Test.TestLoadingStandardProperties", "LormeNix.Engineering.BuildingCode.Test.TestLoadingStandardProperties");
             // The base LoadingStandardProperties leaves ServiceInterfaces for BuildingCode.
             names.Add("Daldaren.ServiceInterfaces.LoadingStandardProperties", "LormeNix.Engineering.BuildingCode.LoadingStandardProperties");

             //Truss Consideration
             names.Add("Daldaren.Shared.DisplayProperties.Loading.BattenMaterialsLoadingLibrary", "LormeNix.Engineering.Loading.BattenMaterialsLoadingLibrary");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.DisplayBattenMaterialsLoadingLibrary", "LormeNix.Engineering.Loading.DisplayBattenMaterialsLoadingLibrary");
             // MaterialLoadingPropsCollection has two old keys, with and without the Loading
             // segment, and both land on the same value.
             names.Add("Daldaren.Shared.DisplayProperties.Loading.MaterialLoadingPropsCollection", "LormeNix.Engineering.Loading.MaterialLoadingPropsCollection");
             names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingPropsCollection", "LormeNix.Engineering.Loading.MaterialLoadingPropsCollection");

             // Three keys resolve to MaterialLoadingProperties: this LormeNix.DisplayProperties
             // one, the Shared.DisplayProperties one next, and the
             // Shared.DisplayProperties.Loading one at the end of the group.
             names.Add("LormeNix.DisplayProperties.MaterialLoadingProperties", "LormeNix.Engineering.Loading.MaterialLoadingProperties");
             names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties", "LormeNix.Engineering.Loading.MaterialLoadingProperties");
             // Each nested enum of MaterialLoadingProperties has its own key and keeps its inner
             // name after the '+'. These nested keys exist only under the Shared.DisplayProperties
             // outer name; a nested name under the other two outer names is not a key here.
             names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+PropertyType", "LormeNix.Engineering.Loading.MaterialLoadingProperties+PropertyType");
             names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+FixingMethod", "LormeNix.Engineering.Loading.MaterialLoadingProperties+FixingMethod");
             names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+RestraintMethod", "LormeNix.Engineering.Loading.MaterialLoadingProperties+RestraintMethod");
             names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+RestraintMethodType", "LormeNix.Engineering.Loading.MaterialLoadingProperties+RestraintMethodType");
             names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+RestraintLocation", "LormeNix.Engineering.Loading.MaterialLoadingProperties+RestraintLocation");
             names.Add("Daldaren.Shared.DisplayProperties.MaterialLoadingProperties+BattenEdge", "LormeNix.Engineering.Loading.MaterialLoadingProperties+BattenEdge");
             // Third old key for MaterialLoadingProperties, with the extra Loading segment.
             names.Add("Daldaren.Shared.DisplayProperties.Loading.MaterialLoadingProperties", "LormeNix.Engineering.Loading.MaterialLoadingProperties");

             // The ground snow properties class and its nested region enums move to
             // Engineering.Loading, each nested name listed separately.
             names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties", "LormeNix.Engineering.Loading.RegionGroundSnowLoadingProperties");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties+TerrainCategoryType", "LormeNix.Engineering.Loading.RegionGroundSnowLoadingProperties+TerrainCategoryType");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties+GeneralRegionType", "LormeNix.Engineering.Loading.RegionGroundSnowLoadingProperties+GeneralRegionType");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties+SnowRegionType", "LormeNix.Engineering.Loading.RegionGroundSnowLoadingProperties+SnowRegionType");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties+ExposureCategoryType", "LormeNix.Engineering.Loading.RegionGroundSnowLoadingProperties+ExposureCategoryType");
             // RegionType is the last nested enum here; any nested type of this class not listed
             // would not be found.
             names.Add("Daldaren.Shared.DisplayProperties.Loading.RegionGroundSnowLoadingProperties+RegionType", "LormeNix.Engineering.Loading.RegionGroundSnowLoadingProperties+RegionType");

             // Display variants of the ground snow classes follow with their own keys.
             names.Add("Daldaren.Shared.DisplayProperties.Loading.DisplayRegionGroundSnowLoadingProperties", "LormeNix.Engineering.Loading.DisplayRegionGroundSnowLoadingProperties");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.DisplayGroundSnowLoadLocationProperties", "LormeNix.Engineering.Loading.DisplayGroundSnowLoadLocationProperties");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.DisplayGroundSnowLoadLocationPropsCollection", "LormeNix.Engineering.Loading.DisplayGroundSnowLoadLocationPropsCollection");

             // Wind load collection and properties move to Engineering.Loading, type names kept.
             names.Add("Daldaren.Shared.DisplayProperties.Loading.WindLoadPropsCollection", "LormeNix.Engineering.Loading.WindLoadPropsCollection");
             names.Add("Daldaren.Shared.DisplayProperties.Loading.WindLoadProperties", "LormeNix.Engineering.Loading.WindLoadProperties");

             //6.6 - direction converted from class with flags to enum.
             names.Add("Daldaren.ServiceInterfaces.Direction", "LormeNix.DisplayProperties.Direction");
             // Direction types move from ServiceInterfaces and Shared.DisplayProperties into
             // LormeNix.DisplayProperties.
             names.Add("Daldaren.ServiceInterfaces.DirectionDictionaryConsideration", "LormeNix.DisplayProperties.DirectionDictionaryConsideration");
             // The key spells its type argument in C# form, "DirectionDictionary<float>"; a
             // runtime generic name, which uses a backtick and arity, is a different string and
             // does not match it.
             names.Add("Daldaren.ServiceInterfaces.DirectionDictionary<float>", "LormeNix.DisplayProperties.DirectionDictionary<float>");
             names.Add("Daldaren.Shared.DisplayProperties.DirectionalEnums", "LormeNix.DisplayProperties.DirectionalEnums");
             // DirectionalFloats follows DirectionalEnums into LormeNix.DisplayProperties.
             names.Add("Daldaren.Shared.DisplayProperties.DirectionalFloats", "LormeNix.DisplayProperties.DirectionalFloats");

             //6.6 - LormeNix.BuildingCode object split into LormeNix.Engineering.BuildingCode
             names.Add("Daldaren.Engineering.RoofSurface", "LormeNix.Engineering.BuildingCode.ASCE.RoofSurface");
             // ASCE roof and snow factors leave Daldaren.Engineering for BuildingCode.ASCE, names
             // unchanged.
             names.Add("Daldaren.Engineering.RainOnSnowSurcharge", "LormeNix.Engineering.BuildingCode.ASCE.RainOnSnowSurcharge");
             names.Add("Daldaren.Engineering.RoofVentilation", "LormeNix.Engineering.BuildingCode.ASCE.RoofVentilation");
             names.Add("Daldaren.Engineering.RoofExposure", "LormeNix.Engineering.BuildingCode.ASCE.RoofExposure");
             // ThermalFactor completes the group with the same namespace move.
             names.Add("Daldaren.Engineering.ThermalFactor", "LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor");
             
             //Libarary Container Descriptor
             names.Add("Daldaren.Shared.LibraryContainerDescriptor", "LormeNix.Settings.LibraryContainerDescriptor");

             //6.7 - Material Layer Template Library Collection Shortening.
             names.Add("Daldaren.Shared.DisplayProperties.MaterialLayerTemplateCollection", "Daldaren.Shared.DisplayProperties.MaterialLayerLibraryCollection");

             // This was the boolean bracing options before, when braing was a bool.
             names.Add("Daldaren.ServiceInterfaces.BracingOptions", "Daldaren.Shared.DisplayProperties.CustomBracingOptions");
             // ShearPanelUseType from Materials resolves to FixupEnum.
             names.Add("Daldaren.Materials.ShearPanelUseType", "Daldaren.Serialization.FixupEnum");
             // A nested Placement enum resolves to a type under ServiceInterfaces.Accessory, with
             // a different name, Orientation.
             names.Add("Daldaren.Shared.DisplayProperties.OutlookerFramingProperties+Placement", "Daldaren.ServiceInterfaces.Accessory.Orientation");

             // The key's root is LormeNix.DisplayProperties while the value sits under
             // Daldaren.Shared.DisplayProperties with a longer name.
             names.Add("LormeNix.DisplayProperties.PlateLabelSettings", "Daldaren.Shared.DisplayProperties.TrussElevationPlateLabelSettings");
             // Cutting report names become MaterialTakeoff report names; each class and its
             // Display twin are separate keys.
             names.Add("Daldaren.Shared.DisplayProperties.CuttingReportSettingsLibrary", "Daldaren.Shared.DisplayProperties.MaterialTakeoffReportSettingsLibrary");
             names.Add("Daldaren.Shared.DisplayProperties.DisplayCuttingReportSettingsLibrary", "Daldaren.Shared.DisplayProperties.DisplayMaterialTakeoffReportSettingsLibrary");
             names.Add("Daldaren.Shared.DisplayProperties.CuttingReportSettings", "Daldaren.Shared.DisplayProperties.MaterialTakeoffReportSettings");
             names.Add("Daldaren.Shared.DisplayProperties.DisplayCuttingReportSettings", "Daldaren.Shared.DisplayProperties.DisplayMaterialTakeoffReportSettings");
             // The consolidation settings and their display twin follow the same Cutting to
             // MaterialTakeoff rename.
             names.Add("Daldaren.Shared.DisplayProperties.CuttingReportConsolidationSettings", "Daldaren.Shared.DisplayProperties.MaterialTakeoffReportConsolidationSettings");
             names.Add("Daldaren.Shared.DisplayProperties.DisplayCuttingReportConsolidationSettings", "Daldaren.Shared.DisplayProperties.DisplayMaterialTakeoffReportConsolidationSettings");
             names.Add("Daldaren.Shared.DisplayProperties.MemberTypeCuttingSettings", "Daldaren.Shared.DisplayProperties.MemberTypeMaterialTakeoffSettings");
             // Only one letter changes, DesignMemberProperties to DesignMembersProperties; keys
             // are exact, so the singular spelling is what old data must carry to match.
             names.Add("Daldaren.Shared.DisplayProperties.DesignMemberProperties", "Daldaren.Shared.DisplayProperties.DesignMembersProperties");
             // The FloorTruss part of the name drops out and Chord becomes Member in the value.
             names.Add("Daldaren.Shared.DisplayProperties.DesignatedChordForFloorTrussSupporter", "Daldaren.Shared.DisplayProperties.DesignatedMemberForTrussSupporter");
             // Two more line-ID types retire to ObsoleteEnum.
             names.Add("Daldaren.Entity.TrussLabelLineID", "Daldaren.Obsolete.ObsoleteEnum");
             names.Add("Daldaren.Entity.TrussBlockingLineID", "Daldaren.Obsolete.ObsoleteEnum");
             // A nested SpacingMethods enum is lifted into ServiceInterfaces as
             // LayinGableSpacingMethods.
             names.Add("Daldaren.Shared.DisplayProperties.LayinGableTrussProperties+SpacingMethods", "Daldaren.ServiceInterfaces.LayinGableSpacingMethods");
             // Two label settings pairs, DimensionalBlockingEntity and RoofAccessory, converge on
             // BlockingEntityLabelSettings and its Display twin.
             names.Add("Daldaren.Shared.DisplayProperties.DimensionalBlockingEntityLabelSettings", "Daldaren.Shared.DisplayProperties.BlockingEntityLabelSettings");
             names.Add("Daldaren.Shared.DisplayProperties.DisplayDimensionalBlockingEntityLabelSettings", "Daldaren.Shared.DisplayProperties.DisplayBlockingEntityLabelSettings");
             // RoofAccessory label settings land on the same value as DimensionalBlockingEntity
             // above.
             names.Add("Daldaren.Shared.DisplayProperties.RoofAccessoryLabelSettings", "Daldaren.Shared.DisplayProperties.BlockingEntityLabelSettings");
             names.Add("Daldaren.Shared.DisplayProperties.DisplayRoofAccessoryLabelSettings", "Daldaren.Shared.DisplayProperties.DisplayBlockingEntityLabelSettings");
             names.Add("Daldaren.Shared.DisplayProperties.ArcSegmentAllocationType", "Daldaren.Shared.DisplayProperties.ArcSegmentAllocationType");
             // Both key and value sit under LormeNix BuildingCode.Display; FloorLiveLoad becomes
             // FloorTopLiveLoad.
             names.Add("LormeNix.Engineering.BuildingCode.Display.FloorLiveLoad", "LormeNix.Engineering.BuildingCode.Display.FloorTopLiveLoad");
             // TopChordStepDetailProperties and its nested DetailTypes part ways: the class goes
             // to LegacyTopChordStepDetailProperties while DetailTypes moves under
             // TopChordStepFloorDetailProperties.
             names.Add("Daldaren.Shared.DisplayProperties.TopChordStepDetailProperties", "Daldaren.Shared.DisplayProperties.LegacyTopChordStepDetailProperties");
             names.Add("Daldaren.Shared.DisplayProperties.TopChordStepDetailProperties+DetailTypes", "Daldaren.Shared.DisplayProperties.TopChordStepFloorDetailProperties+DetailTypes");
             // InputWebDirectionEnum is renamed in place to WebbingDirectionEnum.
             names.Add("Daldaren.Shared.DisplayProperties.InputWebDirectionEnum", "Daldaren.Shared.DisplayProperties.WebbingDirectionEnum");
             // Several retired enums in this stretch, including nested DXFColors, resolve to
             // ObsoleteEnum.
             names.Add("Daldaren.Shared.DisplayProperties.InputWebChaseTypeEnum", "Daldaren.Obsolete.ObsoleteEnum");
             names.Add("Daldaren.Shared.DisplayProperties.WebStartEndLocationEnum", "Daldaren.Obsolete.ObsoleteEnum");
             names.Add("Daldaren.Shared.DisplayProperties.DXFObjectSettingsItem+DXFColors", "Daldaren.Obsolete.ObsoleteEnum");
             // The nested HatchingInfo moves from CommonShearFrameProperties to the Base class.
             names.Add("Daldaren.Shared.DisplayProperties.CommonShearFrameProperties+HatchingInfo", "Daldaren.Shared.DisplayProperties.CommonShearFramePropertiesBase+HatchingInfo");
             names.Add("Daldaren.Shared.DisplayProperties.ShearPanelLineJustification", "Daldaren.Shared.DisplayProperties.ShearComponentLineJustification");
             names.Add("Daldaren.Shared.DisplayProperties.DockedPanelExpandSpeed", "Daldaren.Obsolete.ObsoleteEnum");
             names.Add("Daldaren.Shared.DisplayProperties.FloorSheetLabelSettings", "Daldaren.Shared.DisplayProperties.FloorDeckingLabelSettings");
             // These three types move from DisplayProperties into ServiceInterfaces, names
             // unchanged.
             names.Add("Daldaren.Shared.DisplayProperties.CoveType", "Daldaren.ServiceInterfaces.CoveType");
             names.Add("Daldaren.Shared.DisplayProperties.DimensionTextAlignment", "Daldaren.ServiceInterfaces.DimensionTextAlignment");
             names.Add("Daldaren.Shared.DisplayProperties.DimensionType", "Daldaren.ServiceInterfaces.DimensionType");
             names.Add("Daldaren.Shared.DisplayProperties.ElementLibrary.CADType", "Daldaren.Obsolete.ObsoleteEnum");
             // These keys start with a bare "Properties." root and their values go under
             // Daldaren.DisplayProperties, without a Shared segment. ProductListCriteria is the
             // one whose type name also changes, to MaterialListSortCriteria.
             names.Add("Properties.ProductListCriteria", "Daldaren.DisplayProperties.MaterialListSortCriteria");
             names.Add("Properties.ProductListSortCategory", "Daldaren.DisplayProperties.ProductListSortCategory");
             names.Add("Properties.CriteriaSubCategoryPair", "Daldaren.DisplayProperties.CriteriaSubCategoryPair");
             names.Add("Properties.SortOrder", "Daldaren.DisplayProperties.SortOrder");
             // Keys with a CustomSortSettings segment drop it:
             // "Properties.CustomSortSettings.DoorListSortCategory" becomes
             // "Daldaren.DisplayProperties.DoorListSortCategory".
             names.Add("Properties.CustomSortSettings.DoorListSortCategory", "Daldaren.DisplayProperties.DoorListSortCategory");
             names.Add("Properties.CustomSortSettings.WindowListSortCategory", "Daldaren.DisplayProperties.WindowListSortCategory");
             names.Add("Properties.CustomSortSettings.PanelListSortCategory", "Daldaren.DisplayProperties.PanelListSortCategory");
             names.Add("Properties.CustomSortSettings.ConnectorSummaryListSortCategory", "Daldaren.DisplayProperties.ConnectorSummaryListSortCategory");
             names.Add("Properties.CustomSortSettings.AccessoriesListSortCategory", "Daldaren.DisplayProperties.AccessoriesListSortCategory");
             names.Add("Properties.CustomSortSettings.WallFramingListSortCategory", "Daldaren.DisplayProperties.WallFramingListSortCategory");
             // ShowDesignedDialog joins the types mapped to FixupEnum.
             names.Add("Daldaren.Shared.DisplayProperties.ShowDesignedDialog", "Daldaren.Serialization.FixupEnum");
             // TrussDimensionLineID moves under ServiceInterfaces.AutoDimension.
             names.Add("Daldaren.Entity.TrussDimensionLineID", "Daldaren.ServiceInterfaces.AutoDimension.TrussDimensionLineID");

             // Evaluated once, when the static constructor runs on first use of the class.
             // Whatever configuration is current then decides which value goes in, and a later
             // configuration change does not reach this table, so the configuration must be
             // settled before anything touches TypeNames.
             if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Pamir))
             {
                 // Pamir configuration: the value's namespace is "LormeNix.Trusses".
                 names.Add("LormeNix.Utilities.Trusses.CustomDetailInformation", "LormeNix.Trusses.CustomDetailInformation");
             }
             else
             {
                 // Other configurations: the value's namespace is "LormeNix.Truss". The key is the
                 // same in both branches and only one branch runs, so Add sees it once.
                 names.Add("LormeNix.Utilities.Trusses.CustomDetailInformation", "LormeNix.Truss.CustomDetailInformation");
             }

             // A bearing detail enum is renamed to PosiStrutRoofEndDetailTypes.
             names.Add("Daldaren.Shared.DisplayProperties.BottomChordBearingDetailTypes", "Daldaren.Shared.DisplayProperties.PosiStrutRoofEndDetailTypes");
             // LabelEntityContainer becomes a nested Obsolete type inside LevelEntity.
             names.Add("Daldaren.ServiceManager.Level.LabelEntityContainer", "Daldaren.ServiceManager.Level.LevelEntity+ObsoleteLabelEntityContainer");
             // A nested flags enum moves to a nested place in a different class and namespace,
             // keeping its inner name.
             names.Add("Daldaren.Shared.DisplayProperties.TrussLabelSettingsGroupInfo+TrussLibrarySelectionFlags", "Daldaren.ServiceManager.TrussDesignEngine.Properties.TrussLibrariesJobSettings+TrussLibrarySelectionFlags");
             names.Add("Daldaren.Shared.DisplayProperties.CommonWallProperties+Location", "Daldaren.ServiceInterfaces.WallLocation");
             names.Add("LormeNix.ConnectionDesign.DisplayProperties.ConnectionDesignOptionsStorage", "LormeNix.ConnectionDesign.Objects.ConnectionDesignOptions");
             // ConnectedElementType is renamed in place to ConnectedElementArrangement.
             names.Add("LormeNix.ConnectionDesign.Objects.ConnectedElementType", "LormeNix.ConnectionDesign.Objects.ConnectedElementArrangement");
             names.Add("Daldaren.Entity.GroundHeightEntity", "Daldaren.Entity.HeightPlaneEntity");
             // The interface moves to LormeNix.ModeledTruss with its name kept.
             names.Add("Daldaren.ServiceInterfaces.IAdditionalLoadType", "LormeNix.ModeledTruss.IAdditionalLoadType");
             // Array types need their own key: "IAdditionalLoadType[]" is a different string from
             // "IAdditionalLoadType", so it gets an entry with a matching '[]' on the value.
             names.Add("Daldaren.ServiceInterfaces.IAdditionalLoadType[]", "LormeNix.ModeledTruss.IAdditionalLoadType[]");
             names.Add("Daldaren.Shared.DisplayProperties.SquashBlockBuildType", "Daldaren.Shared.DisplayProperties.AccessoryBuildType");
             // The selector and its nested SerializationVersion both resolve to ObsoleteObject.
             names.Add("Daldaren.Interfaces.Properties.Pickers.FloorPerformanceMaterialPicker.BeamFloorPerformanceMaterialSelector", "Daldaren.Obsolete.ObsoleteObject");
             names.Add("Daldaren.Interfaces.Properties.Pickers.FloorPerformanceMaterialPicker.BeamFloorPerformanceMaterialSelector+SerializationVersion", "Daldaren.Obsolete.ObsoleteObject");
             // BaseUnit becomes a nested ObsoleteBaseUnit inside JobBase.
             names.Add("Daldaren.EntityManager.MultiFamily.BaseUnit", "Daldaren.ServiceManager.JobBase+ObsoleteBaseUnit");
             // The array form of BaseUnit needs its own key, mirrored with '[]' in the value.
             names.Add("Daldaren.EntityManager.MultiFamily.BaseUnit[]", "Daldaren.ServiceManager.JobBase+ObsoleteBaseUnit[]");
             names.Add("Daldaren.EntityManager.MultiFamily.BaseUnitContainer", "Daldaren.ServiceManager.JobBase+ObsoleteBaseUnitContainer");
             // Two levels of nesting: the value names ObsoleteBaseUnitProperties inside
             // ObsoleteBaseUnit inside JobBase, each joined by '+'.
             names.Add("Daldaren.Shared.DisplayProperties.MultiFamily.BaseUnitProperties", "Daldaren.ServiceManager.JobBase+ObsoleteBaseUnit+ObsoleteBaseUnitProperties");
             // MultiFamily types move into References, mostly as nested Obsolete types of
             // LevelReferenceEntity.
             names.Add("Daldaren.Entity.MultiFamily.MultiFamilyUnit", "Daldaren.EntityManager.References.LevelReferenceEntity+ObsoleteMultiFamilyUnit");
             names.Add("Daldaren.Entity.MultiFamily.MultiFamilyLineID", "Daldaren.EntityManager.References.ReferencesLineID");
             names.Add("Daldaren.Entity.MultiFamily.MultiFamilyUnit+ChildInfo", "Daldaren.EntityManager.References.LevelReferenceEntity+ObsoleteMultiFamilyUnit+ChildInfo");
             // Nested and array at once: the '[]' follows the nested name in both key and value.
             names.Add("Daldaren.Entity.MultiFamily.MultiFamilyUnit+ChildInfo[]", "Daldaren.EntityManager.References.LevelReferenceEntity+ObsoleteMultiFamilyUnit+ChildInfo[]");
             names.Add("Daldaren.Entity.MultiFamily.MultiFamilyUnit+ChildInfoCollection", "Daldaren.EntityManager.References.LevelReferenceEntity+ObsoleteMultiFamilyUnit+ChildInfoCollection");
             // The anchor point and label drop the BaseUnit prefix under References.
             names.Add("Daldaren.Entity.MultiFamily.BaseUnitAnchorPoint", "Daldaren.EntityManager.References.ReferenceAnchorPoint");
             names.Add("Daldaren.Entity.MultiFamily.BaseUnitLabel", "Daldaren.EntityManager.References.ReferenceLabel");
             // MRef containers become nested Obsolete types of JobBase or LevelReferenceEntity.
             names.Add("Daldaren.EntityManager.MRef.JobReferenceContainer", "Daldaren.ServiceManager.JobBase+ObsoleteJobReferenceContainer");
             names.Add("Daldaren.EntityManager.MRef.JobReferenceEntity", "Daldaren.ServiceManager.JobBase+ObsoleteJobReferenceEntity");
             names.Add("Daldaren.EntityManager.MRef.MRefObject", "Daldaren.EntityManager.References.LevelReferenceEntity+ObsoleteMRefObject");
             names.Add("Daldaren.Shared.DisplayProperties.Truss.HipRafterPlacement", "Daldaren.Shared.DisplayProperties.Truss.HipTrussPlacement");
             // Nested families move from Job to JobBase with the nested name unchanged.
             names.Add("Daldaren.ServiceManager.Job+HighlightFamily", "Daldaren.ServiceManager.JobBase+HighlightFamily");
             names.Add("Daldaren.ServiceManager.Job+HighlightLineIDs", "Daldaren.ServiceManager.JobBase+HighlightLineIDs");
             names.Add("Daldaren.ServiceManager.Job+BackgroundFamily", "Daldaren.ServiceManager.JobBase+BackgroundFamily");
             // BackgroundIDs completes the four nested types moved from Job to JobBase.
             names.Add("Daldaren.ServiceManager.Job+BackgroundIDs", "Daldaren.ServiceManager.JobBase+BackgroundIDs");
             names.Add("Daldaren.EntityManager.References.ReferenceEntityType", "Daldaren.Shared.DisplayProperties.ReferenceEntityType");
             // The bearing material enum leaves a BuildingCode.NorthAmerica namespace for
             // LormeNix.Bearings.
             names.Add("LormeNix.BuildingCode.NorthAmerica.BearingMaterialChoiceTypeEnum", "LormeNix.Bearings.BearingMaterialChoiceTypeEnum");
             // ConnectorOptionsCollection moves to LormeNix.Defaults.
             names.Add("LormeNix.Engineering.DisplayProperties.ConnectorOptionsCollection", "LormeNix.Defaults.ConnectorOptionsCollection");

             // Remove the StatesToSupplyData functionality. 4/26/2011 
             names.Add("Daldaren.Interfaces.IStatesToSupplyData", "Daldaren.Obsolete.ObsoleteObject");

             // Remove StatesToSupplyData from EngineeringOutputTREExportSettings
			 names.Add("LormeNix.Defaults.EngineeringOutputTREExportSettings", "Daldaren.Obsolete.ObsoleteObject");

             // BeamLocaton is now saved as new serializedType.
             names.Add("Daldaren.Shared.DisplayProperties.BeamProperties+BeamLocation", "Daldaren.ServiceInterfaces.BeamLocation");

             // Change measureFrom and measureTo Enums in MechanicalProperties
             names.Add("LormeNix.ModeledTruss.MechZoneMeasureFrom", "Daldaren.Obsolete.ObsoleteEnum");
             // Both MechZone measure enums resolve to ObsoleteEnum.
             names.Add("LormeNix.ModeledTruss.MechZoneMeasureTo", "Daldaren.Obsolete.ObsoleteEnum");
             // The key reads "MechZonStackedBCType" and the value "MechZoneStackedBCType"; the
             // key's spelling is the one old data must carry to match.
             names.Add("LormeNix.ModeledTruss.MechZonStackedBCType", "LormeNix.ModeledTruss.MechZoneStackedBCType");

             //changed enum type from LormeNix.Design to Lormenix.Design.PlyToPlyDesign
             names.Add("Lormenix.Design.PlyToPlySolution", "Lormenix.Design.PlyToPlyDesign.PlyToPlySolution");

             // Renaming VLE tie down enums (used to be "truss" specific)
             names.Add("Daldaren.Shared.DisplayProperties.TieDownType", "Daldaren.ServiceInterfaces.VLETieDownType");
             // The deflection value type follows TieDownType into ServiceInterfaces with a VLE
             // prefix added.
             names.Add("Daldaren.Shared.DisplayProperties.TieDownDeflectionValueType", "Daldaren.ServiceInterfaces.VLETieDownDeflectionValueType");
             
             // fixing up HFX Entity Type
             names.Add("Daldaren.Entity.DataShearPanelHFX", "Daldaren.Entity.DataLateralAnalysisHFXDesign");
         }

        /// <summary>
        /// Returns the Hashtable the static constructor built, not a copy; the first read triggers
        /// that constructor. The indexer returns null for a name that is not a key and throws
        /// ArgumentNullException for a null key, so a null result means no substitution.
        /// </summary>
        public static System.Collections.Hashtable TypeNames
        {
            get
            {
                // All callers share this one instance, so an entry added or removed through it
                // changes every later lookup in the process.
                return names;
            }
        }
    }
}
