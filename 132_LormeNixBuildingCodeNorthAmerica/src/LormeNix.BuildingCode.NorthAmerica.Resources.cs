/*
 * Exposes localized text entries as static read-only string properties. Each getter passes one
 * fixed key and the shared resourceCulture value to ResourceManager.GetString and returns the text
 * it finds. No property stores its result, so every read does a new lookup and picks up any change
 * made to resourceCulture since the last read. Most keys come in pairs: a plain entry and a second
 * entry whose key adds "_D". A few plain entries also have a third entry ending in "_Description".
 * The properties share no other state and can be read in any order.
 */
namespace LormeNix.BuildingCode.NorthAmerica.Resources {
    internal partial class Resources {
        
        /// <summary>
        /// The getter's key is a literal joined to an empty literal. C# joins constant strings at
        /// compile time, so the key passed is exactly the property name and the trailing "" has no
        /// effect. Being internal static, the property is read without an instance from anywhere in
        /// the same assembly.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileRidgeLeft {
            get {
                // If resourceCulture is null, ResourceManager falls back to the current UI
                // culture. If the chosen culture has no entry, lookup falls back through parent
                // cultures to the neutral resources. A key that exists nowhere returns null
                // instead of throwing, so a misspelled key shows up only as missing text where the
                // caller uses it.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileRidgeLeft" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "_D" entry is looked up under its own key, separate from the plain entry above. The
        /// two can differ per culture, and either can resolve to null without affecting the other.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileRidgeLeft_D {
            get {
                // The key here is the plain key plus "_D" in one literal, with the empty literal
                // appended. For example, "...TrussProfileRidgeLeft_D" + "" yields
                // "...TrussProfileRidgeLeft_D".
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileRidgeLeft_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileRidgeRight {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileRidgeRight" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileRidgeRight_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileRidgeRight_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileSlopeLeft {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileSlopeLeft" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileSlopeLeft_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileSlopeLeft_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileSlopeRight {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileSlopeRight" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileSlopeRight_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__TrussProfileSlopeRight_D" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key sits in a single literal with no trailing "". That changes nothing at run time:
        /// split or unsplit, the compiler produces the same constant key.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UBCBCLoad {
            get {
                // The lookup passes the same resourceCulture as every other getter. Changing that
                // value switches the language of all these properties together, not one at a time.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UBCBCLoad", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UBCBCLoad_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UBCBCLoad_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UBCFollowCode {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UBCFollowCode", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UBCFollowCode_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UBCFollowCode_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UnbalancedSnowLoadMethod {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UnbalancedSnowLoadMethod" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UnbalancedSnowLoadMethod_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UnbalancedSnowLoadMethod_D" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key's casing ("UnSeasoned", "Lbr") must be kept exactly. ResourceManager compares
        /// keys case-sensitively unless the manager's IgnoreCase flag is set, so "Unseasoned" would
        /// find nothing and return null.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UnSeasonedLbrOrWetServiceCreepFactor {
            get {
                // The split falls inside a word: "...UnSeasonedLbrOrWetServi" + "ceCreepFactor"
                // compiles to "...UnSeasonedLbrOrWetServiceCreepFactor". When editing, change both
                // halves together, because altering one silently changes the key.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UnSeasonedLbrOrWetServi" +
                        "ceCreepFactor", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UnSeasonedLbrOrWetServiceCreepFactor_D {
            get {
                // Same mid-word split as the plain entry, with "_D" in the second half. The joined
                // key is "...UnSeasonedLbrOrWetServiceCreepFactor_D".
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UnSeasonedLbrOrWetServi" +
                        "ceCreepFactor_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseApproximateNaturalPeriod {
            get {
                // The split again cuts a word: "...UseApproximateNaturalPe" + "riod" joins to
                // "...UseApproximateNaturalPeriod". Searching the source for the full key text
                // will not find this getter, because neither literal contains it whole.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseApproximateNaturalPe" +
                        "riod", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseApproximateNaturalPeriod_D {
            get {
                // Joins to "...UseApproximateNaturalPeriod_D". The "_D" suffix travels in the
                // second literal with the end of the word.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseApproximateNaturalPe" +
                        "riod_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseGeometryInfo {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseGeometryInfo", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseGeometryInfo_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseGeometryInfo_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseOnlyBasicDeadLoads {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseOnlyBasicDeadLoads" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseOnlyBasicDeadLoads_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseOnlyBasicDeadLoads_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseRoofLoadAsMinimum {
            get {
                // The plain key fits in one literal, while its "_D" partner below is split with a
                // trailing "". Both styles give a key identical to the property name.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseRoofLoadAsMinimum", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseRoofLoadAsMinimum_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseRoofLoadAsMinimum_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseUnbalancedSnowMethod {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseUnbalancedSnowMethod" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseUnbalancedSnowMethod_D {
            get {
                // Here the second literal holds only "_D". "...UseUnbalancedSnowMethod" + "_D"
                // still compiles to "...UseUnbalancedSnowMethod_D", so this returns the paired
                // entry, not the plain one above.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseUnbalancedSnowMethod" +
                        "_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseWaneModFactorYesNo {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseWaneModFactorYesNo", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseWaneModFactorYesNo_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UseWaneModFactorYesNo_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UsingLongSpanDesign {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UsingLongSpanDesign", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UsingLongSpanDesign_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__UsingLongSpanDesign_D" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key uses an upper-case "US" prefix after the double underscore. The resource entry
        /// must match it character for character for the lookup to succeed.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__USOccupancyCategory {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__USOccupancyCategory", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__USOccupancyCategory_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__USOccupancyCategory_D" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate key from the occupancy-category entry just above. Each has its own "_D"
        /// partner, and the four lookups do not depend on one another.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__USRiskCategory {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__USRiskCategory", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__USRiskCategory_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__USRiskCategory_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VerificationProfileInfo {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VerificationProfileInfo" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VerificationProfileInfo_D {
            get {
                // The split leaves "_D" alone in the second literal, as with
                // UseUnbalancedSnowMethod. The resulting key is "...VerificationProfileInfo_D".
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VerificationProfileInfo" +
                        "_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VerticalIrregularities {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VerticalIrregularities" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VerticalIrregularities_D {
            get {
                // Joins to "...VerticalIrregularities_D". Only the property name and the joined
                // key need to agree; where the literal is split does not matter.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VerticalIrregularities" +
                        "_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VibrationCheck {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VibrationCheck", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VibrationCheck_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VibrationCheck_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VibrationSpanOptionCA {
            get {
                // The key keeps the "CA" suffix exactly as written. Lookup treats it as part of an
                // ordinary string, so any other spelling resolves to a different, possibly absent,
                // entry.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VibrationSpanOptionCA" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VibrationSpanOptionCA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__VibrationSpanOptionCA_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankChordType {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankChordType", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankChordType_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankChordType_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankDimension {
            get {
                // This and the surrounding water-tank getters use three distinct keys, each with
                // its own "_D" partner. The plain entry and its "_D" entry are adjacent in source,
                // but lookup does not depend on that order.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankDimension", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankDimension_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankDimension_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankWeight {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankWeight", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankWeight_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WaterTankWeight_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WidthOfRoofProfile {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WidthOfRoofProfile", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WidthOfRoofProfile_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WidthOfRoofProfile_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDeflection {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDeflection", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDeflection_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDeflection_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a third entry for WindDeflection, beside the plain and "_D" keys above. It is
        /// looked up under a key ending in "_Description", a separate entry that resolves
        /// independently.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDeflection_Description {
            get {
                // The split "...WindDeflection_Descrip" + "tion" compiles to
                // "...WindDeflection_Description". This is not the "_D" key, even though both
                // start with the same text.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDeflection_Descrip" +
                        "tion", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDesignMethod {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDesignMethod", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDesignMethod_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDesignMethod_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDirectionalityFactor {
            get {
                // "...WindDirectionalityFact" + "or" joins to "...WindDirectionalityFactor". Keep
                // the halves together when renaming.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDirectionalityFact" +
                        "or", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDirectionalityFactor_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDirectionalityFact" +
                        "or_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key ends with the upper-case "DOL" exactly as shown. Matching is case-sensitive by
        /// default, so the resource entry must use the same letters.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDOL {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDOL", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDOL_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDOL_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDriftRecurrence {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDriftRecurrence", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDriftRecurrence_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDriftRecurrence_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindLoadingMethod {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindLoadingMethod", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindLoadingMethod_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindLoadingMethod_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindMaxBottomDead {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindMaxBottomDead", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindMaxBottomDead_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindMaxBottomDead_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindMaxTopDead {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindMaxTopDead", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindMaxTopDead_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindMaxTopDead_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOccupancyCategory {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOccupancyCategory" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOccupancyCategory_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOccupancyCategory" +
                        "_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOccupancyCategoryPre95 {
            get {
                // The key carries "Pre95" split as "...WindOccupancyCategoryP" + "re95". The
                // joined text "...WindOccupancyCategoryPre95" is a separate entry from
                // WindOccupancyCategory above, not a variant of it.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOccupancyCategoryP" +
                        "re95", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOccupancyCategoryPre95_D {
            get {
                // Joins to "...WindOccupancyCategoryPre95_D", the "_D" partner of the Pre95 entry.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOccupancyCategoryP" +
                        "re95_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnCantilever {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnCantilever", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnCantilever_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnCantilever_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnEndVert {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnEndVert", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnEndVert_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnEndVert_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnOverhang {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnOverhang", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnOverhang_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnOverhang_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnPorch {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnPorch", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnPorch_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindOnPorch_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindPressure {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindPressure", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindPressure_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindPressure_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// WindPressure, like WindDeflection, has a third "_Description" entry next to its plain
        /// and "_D" keys. "...WindPressure_Descripti" + "on" compiles to
        /// "...WindPressure_Description".
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindPressure_Description {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindPressure_Descripti" +
                        "on", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindRoofBotDeadCA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindRoofBotDeadCA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindRoofBotDeadCA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindRoofBotDeadCA_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The top and bottom entries (WindRoofTopDeadCA, WindRoofBotDeadCA) are separate keys.
        /// Each returns its own text and resolves to null on its own if absent.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindRoofTopDeadCA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindRoofTopDeadCA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindRoofTopDeadCA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindRoofTopDeadCA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindSpeed {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindSpeed", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindSpeed_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindSpeed_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// "WindSpeedHud" is a distinct key from "WindSpeed" above. A shared prefix gives no
        /// fallback between them, so a missing entry here returns null rather than the WindSpeed
        /// text.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindSpeedHud {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindSpeedHud", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindSpeedHud_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindSpeedHud_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindTrussCategory {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindTrussCategory", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindTrussCategory_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindTrussCategory_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindVelocity {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindVelocity", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindVelocity_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindVelocity_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WinterWindParameterW2 {
            get {
                // The plain key ends in the digit "2", with a trailing "" appended. The joined key
                // is "...WinterWindParameterW2".
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WinterWindParameterW2" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WinterWindParameterW2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WinterWindParameterW2" +
                        "_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has a single underscore between "BuildingCodePropertiesNA" and the entry name,
        /// unlike the double underscore used above. Lookup is exact, so changing the underscores to
        /// match the other keys would make this property return null.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA_DisplaySpecialtyLoadSettings {
            get {
                // "...DisplaySpecialtyLoadSet" + "tings" compiles to
                // "...DisplaySpecialtyLoadSettings".
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA_DisplaySpecialtyLoadSet" +
                        "tings", resourceCulture);
            }
        }
        
        /// <summary>
        /// Also uses the single-underscore form. Its key is taken as written, with no "_D" partner
        /// looked up by this getter.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA_DragLoadSettings {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA_DragLoadSettings", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA_FloorBottomChordPanelAbsolute0_D {
            get {
                // "...FloorBottomChordPanelAbs" + "olute0_D" joins to
                // "...FloorBottomChordPanelAbsolute0_D". The digit "0" before "_D" is part of the
                // key and must be kept.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA_FloorBottomChordPanelAbs" +
                        "olute0_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here the keys use the prefix "LormeNix_Truss_NALoadTypesInfoFromTDE__" instead of
        /// the building-code prefix. The lookup works the same way, and the property name still
        /// equals the key exactly.
        /// </summary>
        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Ending {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Ending", resourceCulture);
            }
        }
        
        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Ending_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Ending_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "Starting", "Ending" and "Uniform" entries are six separate keys, three plain and
        /// three "_D". The "ExW" and "InW" groups below follow the same naming.
        /// </summary>
        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Starting {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Starting", resourceCulture);
            }
        }
        
        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Starting_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Starting_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Uniform {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Uniform", resourceCulture);
            }
        }
        
        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Uniform_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__ExW_Uniform_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Ending {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Ending", resourceCulture);
            }
        }
        
        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Ending_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Ending_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the others, this getter returns null if the current culture and its fallbacks hold
        /// no entry for the key.
        /// </summary>
        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Starting {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Starting", resourceCulture);
            }
        }
    }
}
