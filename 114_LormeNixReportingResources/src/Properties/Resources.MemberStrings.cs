/*
 * Exposes localized text as read-only static properties of the internal Resources class. Each
 * property is a thin getter that asks the shared ResourceManager for the entry whose key is
 * identical to the property's own name, passing the shared resourceCulture. No state is held here
 * beyond those two shared members, and every read performs a fresh lookup; the manager reuses the
 * resource sets it has already loaded, so repeated reads stay cheap. The keys fall into families
 * by prefix, including diagram style option names and descriptions, view-mode titles, end-point
 * choices, settings errors, shape names, shape features, orientations, text placement,
 * specializations and confirmations.
 */
namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {

        /// <summary>
        /// Every getter below has the same shape. It has no backing field and no setter, and its
        /// key literal matches the property name, so the text can only change by editing the
        /// resource data, never by assignment in code. Because the member is static and internal,
        /// any type in the same assembly can read it without an instance.
        /// </summary>
        internal static string MemberDiagramStyle_PlaceMoreCutsOnRight_DisplayName {
            get {
                // GetString resolves the key against resourceCulture. When that value is null, the
                // manager uses the current thread's UI culture instead. If the chosen culture's
                // data lacks the key, the lookup walks up the parent chain, for example fr-CA,
                // then fr, then the neutral resources. The call yields null if none of them holds
                // the entry, and it raises an exception if no neutral resource set can be found at
                // all.
                return ResourceManager.GetString("MemberDiagramStyle_PlaceMoreCutsOnRight_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// Option texts come in pairs that share a middle segment, here RealAxisHeight, with
        /// _DisplayName and _Description suffixes. The two halves are looked up independently, so a
        /// translation that supplies only one of them leaves the other to resolve through the
        /// fallback chain on its own.
        /// </summary>
        internal static string MemberDiagramStyle_RealAxisHeight_Description {
            // The shared resourceCulture value, not the caller, decides the language for every
            // getter here. Changing that one member redirects all of them at once, and no getter
            // accepts a culture argument.
            get {
                return ResourceManager.GetString("MemberDiagramStyle_RealAxisHeight_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_RealAxisHeight_DisplayName {
            // The result goes straight back to the caller. No getter here substitutes a default
            // text, an empty string or the key itself when the lookup comes back null, so callers
            // that display the value must tolerate null.
            get {
                return ResourceManager.GetString("MemberDiagramStyle_RealAxisHeight_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// The key string is the only link between this getter and its resource entry. Renaming the
        /// property leaves the lookup untouched. Changing the literal without changing the entry
        /// makes the getter return whatever the fallback finds for the new key, which is null when
        /// nothing matches.
        /// </summary>
        internal static string MemberDiagramStyle_ReducedCutPosition_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReducedCutPosition_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReducedCutPosition_DisplayName {
            // Nothing is looked up until a getter body runs. A problem with the resource data
            // therefore shows up at the first read of an affected key, not when the class is first
            // touched.
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReducedCutPosition_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// Key matching is ordinal and case-sensitive unless the manager's IgnoreCase flag is set.
        /// Under the default, ReduceScarfLengthDims and an entry spelled reduceScarfLengthDims
        /// would not meet, and the getter would fall through to null.
        /// </summary>
        internal static string MemberDiagramStyle_ReduceScarfLengthDims_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReduceScarfLengthDims_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReduceScarfLengthDims_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReduceScarfLengthDims_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// Nothing is cached at this level, so two reads of this property in a row make two
        /// GetString calls. The manager keeps each resource set it loads for a culture and reuses
        /// it, so only the first read for a given culture has to pull data from the assembly.
        /// </summary>
        internal static string MemberDiagramStyle_ReductionDimensionWidthOnly_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionDimensionWidthOnly_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReductionDimensionWidthOnly_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionDimensionWidthOnly_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// A caller that needs this text in a fixed language cannot get it through this property,
        /// because the getter passes the shared culture on every call. It would have to call the
        /// manager directly with its own CultureInfo and the same key literal.
        /// </summary>
        internal static string MemberDiagramStyle_ReductionHorizontalDimensionPosition_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionHorizontalDimensionPosition_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReductionHorizontalDimensionPosition_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionHorizontalDimensionPosition_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// ReductionNotchDimensionMode follows the same pair rule as its neighbours. The
        /// Description and DisplayName entries may be translated at different times, and each
        /// lookup falls back separately, so mixed-language results for one option are possible if
        /// only one half exists in a culture.
        /// </summary>
        internal static string MemberDiagramStyle_ReductionNotchDimensionMode_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionNotchDimensionMode_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReductionNotchDimensionMode_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionNotchDimensionMode_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// Reductions_DisplayName sits between keys that share the Reduction prefix, yet it is a
        /// separate entry with its own literal. Nothing ties it to the option pairs around it
        /// except the shared spelling at the start of the key.
        /// </summary>
        internal static string MemberDiagramStyle_Reductions_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_Reductions_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// ReductionShowBirdseye and the plain ShowBirdseye further down are distinct keys. Their
        /// texts are stored, translated and resolved separately, even though the names differ only
        /// by a prefix.
        /// </summary>
        internal static string MemberDiagramStyle_ReductionShowBirdseye_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionShowBirdseye_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReductionShowBirdseye_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionShowBirdseye_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// The returned value is the raw stored text. If an entry carries composite-format
        /// placeholders, the caller fills them, for instance with string.Format. A null result from
        /// a missing key would then reach string.Format as a null format and throw
        /// ArgumentNullException.
        /// </summary>
        internal static string MemberDiagramStyle_ReductionShowBirdsmouthAngles_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionShowBirdsmouthAngles_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReductionShowBirdsmouthAngles_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionShowBirdsmouthAngles_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReductionShowBirdsmouthCutLengths_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionShowBirdsmouthCutLengths_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReductionShowBirdsmouthCutLengths_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionShowBirdsmouthCutLengths_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// The horizontal and vertical dimension pairs are four separate keys, two for each
        /// direction. Each getter makes its own call, so reading all four costs four lookups
        /// against the same cached resource set.
        /// </summary>
        internal static string MemberDiagramStyle_ReductionShowHorizontalDims_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionShowHorizontalDims_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReductionShowHorizontalDims_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionShowHorizontalDims_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReductionShowVerticalDims_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionShowVerticalDims_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ReductionShowVerticalDims_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ReductionShowVerticalDims_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// RightScrapLength keeps the same Description and DisplayName split as the options around
        /// it. Each half is fetched by its own literal, and neither getter reads the other.
        /// </summary>
        internal static string MemberDiagramStyle_RightScrapLength_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_RightScrapLength_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_RightScrapLength_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_RightScrapLength_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// This getter performs no rounding of its own. It only returns the label or description
        /// text stored under the key, whatever the option itself controls.
        /// </summary>
        internal static string MemberDiagramStyle_RoundAnglesToHalfDegree_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_RoundAnglesToHalfDegree_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_RoundAnglesToHalfDegree_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_RoundAnglesToHalfDegree_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// SawDetails_DisplayName is read exactly like the other display names. A null return here
        /// means the key is absent from every culture on the fallback path, not that an option is
        /// switched off.
        /// </summary>
        internal static string MemberDiagramStyle_SawDetails_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_SawDetails_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowBirdseye_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowBirdseye_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowBirdseye_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowBirdseye_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowBirdsmouthBlowUps_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowBirdsmouthBlowUps_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowBirdsmouthBlowUps_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowBirdsmouthBlowUps_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// Each Show… option in this stretch is a plain text lookup. The getter knows nothing about
        /// whether the corresponding feature is enabled; it returns the same string either way.
        /// </summary>
        internal static string MemberDiagramStyle_ShowBowOfTimber_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowBowOfTimber_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowBowOfTimber_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowBowOfTimber_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowCrownSymbol_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowCrownSymbol_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowCrownSymbol_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowCrownSymbol_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowCutLengthsSummary_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowCutLengthsSummary_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowCutLengthsSummary_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowCutLengthsSummary_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// ShowEndCutBlowUps and ShowBirdsmouthBlowUps above are distinct entries that share only a
        /// suffix. Editing one entry's wording has no effect on the other.
        /// </summary>
        internal static string MemberDiagramStyle_ShowEndCutBlowUps_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowEndCutBlowUps_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowEndCutBlowUps_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowEndCutBlowUps_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowExtensionDimensionNextToCut_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowExtensionDimensionNextToCut_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowExtensionDimensionNextToCut_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowExtensionDimensionNextToCut_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// ShowHeading and ShowQuantityHeading further down are separate keys. A caller that wants
        /// both labels must read both properties, and each can resolve to a different culture if
        /// only one is translated.
        /// </summary>
        internal static string MemberDiagramStyle_ShowHeading_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowHeading_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowHeading_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowHeading_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// The Integrated… keys come in two forms, a plain option and a …Dims option, each with its
        /// own pair of entries. That gives four independent lookups per feature, for example
        /// ShowIntegratedBirdsMouth and ShowIntegratedBirdsMouthDims.
        /// </summary>
        internal static string MemberDiagramStyle_ShowIntegratedBirdsMouth_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowIntegratedBirdsMouth_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowIntegratedBirdsMouth_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowIntegratedBirdsMouth_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowIntegratedBirdsMouthDims_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowIntegratedBirdsMouthDims_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowIntegratedBirdsMouthDims_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowIntegratedBirdsMouthDims_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowIntegratedNotchDims_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowIntegratedNotchDims_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowIntegratedNotchDims_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowIntegratedNotchDims_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowIntegratedTaperCut_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowIntegratedTaperCut_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowIntegratedTaperCut_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowIntegratedTaperCut_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowIntegratedTaperCutDims_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowIntegratedTaperCutDims_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowIntegratedTaperCutDims_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowIntegratedTaperCutDims_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowLengthTextLine_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowLengthTextLine_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowLengthTextLine_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowLengthTextLine_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// TSandBS here and TypeNotOL below are part of the key as written. The literal must keep
        /// them exactly, including capitalization, for the entry to be found.
        /// </summary>
        internal static string MemberDiagramStyle_ShowLengthTextTSandBS_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowLengthTextTSandBS_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowLengthTextTSandBS_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowLengthTextTSandBS_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowLengthTextTypeNotOL_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowLengthTextTypeNotOL_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowLengthTextTypeNotOL_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowLengthTextTypeNotOL_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// ShowMemberColour uses the spelling Colour in its key. Any resource entry meant for this
        /// getter has to use the same spelling, or the lookup returns null.
        /// </summary>
        internal static string MemberDiagramStyle_ShowMemberColour_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowMemberColour_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowMemberColour_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowMemberColour_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowQuantityHeading_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowQuantityHeading_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_ShowQuantityHeading_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_ShowQuantityHeading_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// The two Suppress… options follow the same pair rule. A Description entry and a
        /// DisplayName entry are each fetched on demand with the shared culture.
        /// </summary>
        internal static string MemberDiagramStyle_SuppressCutLengthDimensionLine_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_SuppressCutLengthDimensionLine_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_SuppressCutLengthDimensionLine_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_SuppressCutLengthDimensionLine_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_SuppressSymmetricExtensionDims_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_SuppressSymmetricExtensionDims_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_SuppressSymmetricExtensionDims_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_SuppressSymmetricExtensionDims_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// UseIntelligentExtensionDims and the Show…ExtensionDimension… keys above are unrelated as
        /// far as lookup goes. Their shared words create no link between the entries or their
        /// getters.
        /// </summary>
        internal static string MemberDiagramStyle_UseIntelligentExtensionDims_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_UseIntelligentExtensionDims_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_UseIntelligentExtensionDims_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_UseIntelligentExtensionDims_DisplayName", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_UseInternalMemberLabel_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_UseInternalMemberLabel_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_UseInternalMemberLabel_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_UseInternalMemberLabel_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// UseOriginalOrientation closes the option pairs. The view-mode and end-point keys that
        /// follow use the same getter pattern but carry only a single text each, with no
        /// Description partner.
        /// </summary>
        internal static string MemberDiagramStyle_UseOriginalOrientation_Description {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_UseOriginalOrientation_Description", resourceCulture);
            }
        }

        internal static string MemberDiagramStyle_UseOriginalOrientation_DisplayName {
            get {
                return ResourceManager.GetString("MemberDiagramStyle_UseOriginalOrientation_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        /// The edit and new titles are separate whole entries rather than one text with a variable
        /// part, so each can be translated as a complete phrase. Choosing between them is left to
        /// the caller.
        /// </summary>
        internal static string MemberDiagramStyleViewMode_Title_Edit {
            get {
                return ResourceManager.GetString("MemberDiagramStyleViewMode_Title_Edit", resourceCulture);
            }
        }

        internal static string MemberDiagramStyleViewMode_Title_New {
            get {
                return ResourceManager.GetString("MemberDiagramStyleViewMode_Title_New", resourceCulture);
            }
        }

        /// <summary>
        /// The end-point texts share the MemberEndPoints prefix, and each getter is independent of
        /// the others. A new entry of this family becomes reachable through the class only once a
        /// getter with the same key literal is added beside these.
        /// </summary>
        internal static string MemberEndPoints_BottomLeftMost {
            get {
                return ResourceManager.GetString("MemberEndPoints_BottomLeftMost", resourceCulture);
            }
        }
        
        internal static string MemberEndPoints_HighEdgeBothEnds {
            get {
                return ResourceManager.GetString("MemberEndPoints_HighEdgeBothEnds", resourceCulture);
            }
        }
        
        internal static string MemberEndPoints_HighEdgeHighEnd {
            get {
                return ResourceManager.GetString("MemberEndPoints_HighEdgeHighEnd", resourceCulture);
            }
        }
        
        internal static string MemberEndPoints_HighEdgeLowEnd {
            get {
                return ResourceManager.GetString("MemberEndPoints_HighEdgeLowEnd", resourceCulture);
            }
        }
        
        internal static string MemberEndPoints_LowEdgeBothEnds {
            get {
                return ResourceManager.GetString("MemberEndPoints_LowEdgeBothEnds", resourceCulture);
            }
        }
        
        internal static string MemberEndPoints_LowEdgeHighEnd {
            get {
                return ResourceManager.GetString("MemberEndPoints_LowEdgeHighEnd", resourceCulture);
            }
        }
        
        internal static string MemberEndPoints_LowEdgeLowEnd {
            get {
                return ResourceManager.GetString("MemberEndPoints_LowEdgeLowEnd", resourceCulture);
            }
        }
        
        /// <summary>
        /// MostDistantOnSharedLine and MostDistantPoints differ only after a common start. Because
        /// the lookup matches the whole key, there is no prefix matching that could return one text
        /// for the other.
        /// </summary>
        internal static string MemberEndPoints_MostDistantOnSharedLine {
            get {
                return ResourceManager.GetString("MemberEndPoints_MostDistantOnSharedLine", resourceCulture);
            }
        }
        
        internal static string MemberEndPoints_MostDistantPoints {
            get {
                return ResourceManager.GetString("MemberEndPoints_MostDistantPoints", resourceCulture);
            }
        }
        
        internal static string MemberEndPoints_TopRightMost {
            get {
                return ResourceManager.GetString("MemberEndPoints_TopRightMost", resourceCulture);
            }
        }
        
        /// <summary>
        /// The error and confirmation texts for member images are returned as stored, with no
        /// formatting applied. Any values a message needs are supplied by whoever displays it.
        /// </summary>
        internal static string MemberImage_Error_CannotDeleteLormeNixOwned {
            get {
                return ResourceManager.GetString("MemberImage_Error_CannotDeleteLormeNixOwned", resourceCulture);
            }
        }
        
        internal static string MemberImage_StyleDelete_Confirmation {
            get {
                return ResourceManager.GetString("MemberImage_StyleDelete_Confirmation", resourceCulture);
            }
        }
        
        /// <summary>
        /// The settings texts are looked up only when they are read. A message captured while
        /// resourceCulture holds one value keeps that language even if the culture changes later;
        /// only a fresh read picks up the new culture.
        /// </summary>
        internal static string MemberSettings_InvalidCommonSettingName {
            get {
                return ResourceManager.GetString("MemberSettings_InvalidCommonSettingName", resourceCulture);
            }
        }
        
        internal static string MemberSettings_InvalidOverridePair {
            get {
                return ResourceManager.GetString("MemberSettings_InvalidOverridePair", resourceCulture);
            }
        }
        
        internal static string MemberSettings_InvalidShapeSettingName {
            get {
                return ResourceManager.GetString("MemberSettings_InvalidShapeSettingName", resourceCulture);
            }
        }
        
        /// <summary>
        /// InvalidValueFormat is a plain text key like the setting-name errors before it. This
        /// getter does no validation and no parsing; it only fetches the message text.
        /// </summary>
        internal static string MemberSettings_InvalidValueFormat {
            get {
                return ResourceManager.GetString("MemberSettings_InvalidValueFormat", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each shape name is a separate whole entry. No getter joins text for one end with text
        /// for the other, so every combination that needs a label has to exist as its own key, as
        /// each shape getter here does.
        /// </summary>
        internal static string MemberShape_Default {
            get {
                return ResourceManager.GetString("MemberShape_Default", resourceCulture);
            }
        }
        
        internal static string MemberShape_DoubleCutOffCentreToDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_DoubleCutOffCentreToDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_DoubleCutOffCentreToDoubleCutOffCentreOpposite {
            get {
                return ResourceManager.GetString("MemberShape_DoubleCutOffCentreToDoubleCutOffCentreOpposite", resourceCulture);
            }
        }
        
        internal static string MemberShape_DoubleCutOffCentreToTripleCut {
            get {
                return ResourceManager.GetString("MemberShape_DoubleCutOffCentreToTripleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_DoubleCutToDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_DoubleCutToDoubleCut", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Negative… shapes have their own keys, for example DoubleCutToNegativeDoubleCut
        /// beside DoubleCutToDoubleCut. Their texts are independent and resolve separately.
        /// </summary>
        internal static string MemberShape_DoubleCutToNegativeDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_DoubleCutToNegativeDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_DoubleCutToTripleCut {
            get {
                return ResourceManager.GetString("MemberShape_DoubleCutToTripleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_DoubleCutWithButtToDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_DoubleCutWithButtToDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_DoubleCutWithButtToDoubleCutOffCentre {
            get {
                return ResourceManager.GetString("MemberShape_DoubleCutWithButtToDoubleCutOffCentre", resourceCulture);
            }
        }
        
        internal static string MemberShape_DoubleCutWithButtToDoubleCutWithButt {
            get {
                return ResourceManager.GetString("MemberShape_DoubleCutWithButtToDoubleCutWithButt", resourceCulture);
            }
        }
        
        internal static string MemberShape_DoubleCutWithButtToNegativeDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_DoubleCutWithButtToNegativeDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_DoubleCutWithButtToSymmetricDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_DoubleCutWithButtToSymmetricDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_SingleCutToDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_SingleCutToDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_SingleCutToNegativeDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_SingleCutToNegativeDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_SingleCutToNegativeSingleCut {
            get {
                return ResourceManager.GetString("MemberShape_SingleCutToNegativeSingleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_SingleCutToSingleCut {
            get {
                return ResourceManager.GetString("MemberShape_SingleCutToSingleCut", resourceCulture);
            }
        }
        
        /// <summary>
        /// Some keys here shorten SingleCut to Single, as in SingleToDoubleCutOffCentre, while
        /// others keep SingleCut. The lookup uses the literal exactly, so the two spellings are not
        /// interchangeable in resource entries.
        /// </summary>
        internal static string MemberShape_SingleToDoubleCutOffCentre {
            get {
                return ResourceManager.GetString("MemberShape_SingleToDoubleCutOffCentre", resourceCulture);
            }
        }
        
        internal static string MemberShape_SingleToDoubleCutWithButt {
            get {
                return ResourceManager.GetString("MemberShape_SingleToDoubleCutWithButt", resourceCulture);
            }
        }
        
        internal static string MemberShape_SingleToSymmetricDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_SingleToSymmetricDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_SingleToTripleCut {
            get {
                return ResourceManager.GetString("MemberShape_SingleToTripleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_SquareToDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_SquareToDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_SquareToDoubleCutOffCentre {
            get {
                return ResourceManager.GetString("MemberShape_SquareToDoubleCutOffCentre", resourceCulture);
            }
        }
        
        internal static string MemberShape_SquareToDoubleCutWithButt {
            get {
                return ResourceManager.GetString("MemberShape_SquareToDoubleCutWithButt", resourceCulture);
            }
        }
        
        internal static string MemberShape_SquareToSingleCut {
            get {
                return ResourceManager.GetString("MemberShape_SquareToSingleCut", resourceCulture);
            }
        }
        
        /// <summary>
        /// SquareToSquare is resolved like every other shape key. Nothing here treats a shape with
        /// matching ends specially; both ends are simply part of one literal.
        /// </summary>
        internal static string MemberShape_SquareToSquare {
            get {
                return ResourceManager.GetString("MemberShape_SquareToSquare", resourceCulture);
            }
        }
        
        internal static string MemberShape_SquareToSymmetricDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_SquareToSymmetricDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_SquareToTripleCut {
            get {
                return ResourceManager.GetString("MemberShape_SquareToTripleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_SymmetricDoubleCutToDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_SymmetricDoubleCutToDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_SymmetricDoubleCutToDoubleCutOffCentre {
            get {
                return ResourceManager.GetString("MemberShape_SymmetricDoubleCutToDoubleCutOffCentre", resourceCulture);
            }
        }
        
        internal static string MemberShape_SymmetricDoubleCutToSymmetricDoubleCut {
            get {
                return ResourceManager.GetString("MemberShape_SymmetricDoubleCutToSymmetricDoubleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_SymmetricDoubleCutToTripleCut {
            get {
                return ResourceManager.GetString("MemberShape_SymmetricDoubleCutToTripleCut", resourceCulture);
            }
        }
        
        internal static string MemberShape_TripleCutToTripleCut {
            get {
                return ResourceManager.GetString("MemberShape_TripleCutToTripleCut", resourceCulture);
            }
        }
        
        /// <summary>
        /// Wedge and Default in this family are plain keys with no From-To form. They are still
        /// fetched through the same call with the shared culture.
        /// </summary>
        internal static string MemberShape_Wedge {
            get {
                return ResourceManager.GetString("MemberShape_Wedge", resourceCulture);
            }
        }
        
        /// <summary>
        /// The shape-feature keys include None as a real entry with its own text, not an empty or
        /// null result. A caller therefore gets a label even for the no-feature case, provided that
        /// entry exists.
        /// </summary>
        internal static string MemberShapeFeature_AsymmetricDoubleBevel {
            get {
                return ResourceManager.GetString("MemberShapeFeature_AsymmetricDoubleBevel", resourceCulture);
            }
        }
        
        internal static string MemberShapeFeature_BirdsMouth {
            get {
                return ResourceManager.GetString("MemberShapeFeature_BirdsMouth", resourceCulture);
            }
        }
        
        internal static string MemberShapeFeature_ComplexBevels {
            get {
                return ResourceManager.GetString("MemberShapeFeature_ComplexBevels", resourceCulture);
            }
        }
        
        internal static string MemberShapeFeature_LongBevelBackFace {
            get {
                return ResourceManager.GetString("MemberShapeFeature_LongBevelBackFace", resourceCulture);
            }
        }
        
        internal static string MemberShapeFeature_LongBevelFrontFace {
            get {
                return ResourceManager.GetString("MemberShapeFeature_LongBevelFrontFace", resourceCulture);
            }
        }
        
        internal static string MemberShapeFeature_None {
            get {
                return ResourceManager.GetString("MemberShapeFeature_None", resourceCulture);
            }
        }
        
        internal static string MemberShapeFeature_Notch {
            get {
                return ResourceManager.GetString("MemberShapeFeature_Notch", resourceCulture);
            }
        }
        
        internal static string MemberShapeFeature_SingleBackBevel {
            get {
                return ResourceManager.GetString("MemberShapeFeature_SingleBackBevel", resourceCulture);
            }
        }
        
        /// <summary>
        /// SingleFrontBevel and SingleBackBevel above, and the long-bevel front and back keys, are
        /// four separate entries. Their front and back wording is translated per key.
        /// </summary>
        internal static string MemberShapeFeature_SingleFrontBevel {
            get {
                return ResourceManager.GetString("MemberShapeFeature_SingleFrontBevel", resourceCulture);
            }
        }
        
        internal static string MemberShapeFeature_SymmetricDoubleBevel {
            get {
                return ResourceManager.GetString("MemberShapeFeature_SymmetricDoubleBevel", resourceCulture);
            }
        }
        
        internal static string MemberShapeFeature_TaperCut {
            get {
                return ResourceManager.GetString("MemberShapeFeature_TaperCut", resourceCulture);
            }
        }
        
        /// <summary>
        /// The word Default appears in several families: shape, preferred orientation and text
        /// orientation. Each sits behind a different prefix, so the entries are distinct and can
        /// carry different wording.
        /// </summary>
        internal static string MemberShapePreferredOrientation_Default {
            get {
                return ResourceManager.GetString("MemberShapePreferredOrientation_Default", resourceCulture);
            }
        }
        
        internal static string MemberShapePreferredOrientation_FlipBoth {
            get {
                return ResourceManager.GetString("MemberShapePreferredOrientation_FlipBoth", resourceCulture);
            }
        }
        
        internal static string MemberShapePreferredOrientation_FlipHorizontally {
            get {
                return ResourceManager.GetString("MemberShapePreferredOrientation_FlipHorizontally", resourceCulture);
            }
        }
        
        internal static string MemberShapePreferredOrientation_FlipVertically {
            get {
                return ResourceManager.GetString("MemberShapePreferredOrientation_FlipVertically", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text-location keys follow the one-key-per-getter rule. LargestPanel and the three
        /// position words are fetched independently, each with the shared culture.
        /// </summary>
        internal static string MemberTextLocation_Centre {
            get {
                return ResourceManager.GetString("MemberTextLocation_Centre", resourceCulture);
            }
        }
        
        internal static string MemberTextLocation_LargestPanel {
            get {
                return ResourceManager.GetString("MemberTextLocation_LargestPanel", resourceCulture);
            }
        }
        
        internal static string MemberTextLocation_Left {
            get {
                return ResourceManager.GetString("MemberTextLocation_Left", resourceCulture);
            }
        }
        
        internal static string MemberTextLocation_Right {
            get {
                return ResourceManager.GetString("MemberTextLocation_Right", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text-orientation keys resolve exactly like the location keys above. A missing
        /// translation for one of them falls back on its own without affecting its neighbours.
        /// </summary>
        internal static string MemberTextOrientation_Default {
            get {
                return ResourceManager.GetString("MemberTextOrientation_Default", resourceCulture);
            }
        }
        
        internal static string MemberTextOrientation_Parallel {
            get {
                return ResourceManager.GetString("MemberTextOrientation_Parallel", resourceCulture);
            }
        }
        
        internal static string MemberTextOrientation_Vertical {
            get {
                return ResourceManager.GetString("MemberTextOrientation_Vertical", resourceCulture);
            }
        }
        
        /// <summary>
        /// The specialization texts are kept as written in their keys. BackScab and FrontScab are
        /// separate entries, and PosiWeb is used exactly as it stands in the literal.
        /// </summary>
        internal static string MemberTypeSpecialization_BackScab {
            get {
                return ResourceManager.GetString("MemberTypeSpecialization_BackScab", resourceCulture);
            }
        }
        
        internal static string MemberTypeSpecialization_FrontScab {
            get {
                return ResourceManager.GetString("MemberTypeSpecialization_FrontScab", resourceCulture);
            }
        }
        
        internal static string MemberTypeSpecialization_PosiWeb {
            get {
                return ResourceManager.GetString("MemberTypeSpecialization_PosiWeb", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two replace confirmations are distinct entries with no shared template, so each is
        /// translated as a whole. The key literals must match the resource names character for
        /// character, including their spelling.
        /// </summary>
        internal static string MessageBox_Comfirm_ReplaceTheReportDefinition {
            get {
                return ResourceManager.GetString("MessageBox_Comfirm_ReplaceTheReportDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last getter of the batch and follows the same rule as all the others: it
        /// reads the shared culture, makes one GetString call and passes any null result straight
        /// back.
        /// </summary>
        internal static string MessageBox_Comfirm_ReplaceTheStyle {
            get {
                return ResourceManager.GetString("MessageBox_Comfirm_ReplaceTheStyle", resourceCulture);
            }
        }
    }
}
