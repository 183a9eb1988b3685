/*
 * Exposes named, read-only text entries as static string properties of the partial Resource class,
 * each getter fetching its text on demand by calling ResourceManager.GetString with a key and the
 * shared resourceCulture value. Every property in this part passes a key literal identical to its
 * own name, so callers use the property while the literal ties it to the stored text. No property
 * keeps a value of its own: each read performs a new lookup, passing whatever resourceCulture
 * holds at that moment. The entries fall into families by key prefix: formula compiler functions
 * and errors, formula instruction names and descriptions, gadget and group labels, field labels
 * with descriptions, permissions and syntax messages.
 */
namespace LormeNix.Common.Resources {
    public partial class Resource {
        
        /// <summary>
        /// Reading this property passes the literal "FormulaCompiler_Function_LessThan" and the
        /// current resourceCulture to GetString, and returns that call's result unchanged. Every
        /// getter below follows the same trace with only the key swapped. The key is a string
        /// literal, so the compiler cannot check it against the stored entries, and the literal and
        /// the resource entry name must be renamed together.
        /// </summary>
        public static string FormulaCompiler_Function_LessThan {
            get {
                // resourceCulture is read at the moment of each call, not stored by the property.
                // If it changes between two reads of the same property, the second read passes the
                // new value. The getter adds no fallback or caching of its own around the call.
                return ResourceManager.GetString("FormulaCompiler_Function_LessThan", resourceCulture);
            }
        }
        
        public static string FormulaCompiler_Function_LessThanOrEqual {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_LessThanOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        /// Max, Mid and Min sit between LessThanOrEqual and Not because the members in this part
        /// are ordered by key text with case ignored. Keeping that order makes a duplicate key easy
        /// to spot next to its neighbour when entries are added.
        /// </summary>
        public static string FormulaCompiler_Function_Max {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Max", resourceCulture);
            }
        }
        
        public static string FormulaCompiler_Function_Mid {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Mid", resourceCulture);
            }
        }
        
        public static string FormulaCompiler_Function_Min {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Min", resourceCulture);
            }
        }
        
        /// <summary>
        /// Not and NotEqual are distinct keys even though one name begins the other. Each getter
        /// passes only its own complete literal, so the two entries need their own stored text and
        /// share nothing.
        /// </summary>
        public static string FormulaCompiler_Function_Not {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Not", resourceCulture);
            }
        }
        
        public static string FormulaCompiler_Function_NotEqual {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_NotEqual", resourceCulture);
            }
        }
        
        public static string FormulaCompiler_Function_Or {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Or", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FormulaCompiler_Function_ family continues with Power through ToString. Each getter
        /// only returns text, so any use of these strings happens in the code that reads the
        /// property, not here.
        /// </summary>
        public static string FormulaCompiler_Function_Power {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Power", resourceCulture);
            }
        }
        
        public static string FormulaCompiler_Function_Product {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Product", resourceCulture);
            }
        }
        
        public static string FormulaCompiler_Function_Quotient {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Quotient", resourceCulture);
            }
        }
        
        public static string FormulaCompiler_Function_Round {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Round", resourceCulture);
            }
        }
        
        /// <summary>
        /// RoundDown and RoundUp are separate keys from Round, so a text change to one of the three
        /// leaves the other two untouched. Each read fetches only the entry its own literal names.
        /// </summary>
        public static string FormulaCompiler_Function_RoundDown {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_RoundDown", resourceCulture);
            }
        }
        
        public static string FormulaCompiler_Function_RoundUp {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_RoundUp", resourceCulture);
            }
        }
        
        public static string FormulaCompiler_Function_Sum {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Sum", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last of the function-name family. The next member starts the
        /// FormulaCompilerError_ family, whose prefix has no underscore after Compiler. A search
        /// for "FormulaCompiler_" alone therefore finds only the function names and misses the
        /// error texts.
        /// </summary>
        public static string FormulaCompiler_Function_ToString {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_ToString", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FormulaCompilerError_ family begins here. Each getter returns whatever string is
        /// stored for its key. Nothing here formats, fills in or checks the result, so any shaping
        /// of the message is left to the code that reads the property.
        /// </summary>
        public static string FormulaCompilerError_AtLeastTwoParametersRequired {
            get {
                return ResourceManager.GetString("FormulaCompilerError_AtLeastTwoParametersRequired", resourceCulture);
            }
        }

        /// <summary>
        /// Like the other error keys, BlankFormula is fetched afresh on every read. Code that
        /// builds a message from it gets the text for the resourceCulture value current at that
        /// moment.
        /// </summary>
        public static string FormulaCompilerError_BlankFormula {
            get {
                return ResourceManager.GetString("FormulaCompilerError_BlankFormula", resourceCulture);
            }
        }

        /// <summary>
        /// The Boolean error keys that follow differ only in suffix: AndNumberNotSupported,
        /// Required, RequiredFirst, RequiredSecond and ValuesNotSupported. Each suffix is a
        /// separate entry, so a wording change must be made per key, not once for the set.
        /// </summary>
        public static string FormulaCompilerError_BooleanAndNumberNotSupported {
            get {
                return ResourceManager.GetString("FormulaCompilerError_BooleanAndNumberNotSupported", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_BooleanRequired {
            get {
                return ResourceManager.GetString("FormulaCompilerError_BooleanRequired", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_BooleanRequiredFirst {
            get {
                return ResourceManager.GetString("FormulaCompilerError_BooleanRequiredFirst", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_BooleanRequiredSecond {
            get {
                return ResourceManager.GetString("FormulaCompilerError_BooleanRequiredSecond", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_BooleanValuesNotSupported {
            get {
                return ResourceManager.GetString("FormulaCompilerError_BooleanValuesNotSupported", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_General {
            get {
                return ResourceManager.GetString("FormulaCompilerError_General", resourceCulture);
            }
        }
        
        /// <summary>
        /// InvalidNumber and the three Missing keys after it are read with the same single-call
        /// getter. MissingParameterAfterSymbol sorts before MissingParenthesis because "Para"
        /// precedes "Pare" in key order.
        /// </summary>
        public static string FormulaCompilerError_InvalidNumber {
            get {
                return ResourceManager.GetString("FormulaCompilerError_InvalidNumber", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_MissingParameterAfterSymbol {
            get {
                return ResourceManager.GetString("FormulaCompilerError_MissingParameterAfterSymbol", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_MissingParenthesis {
            get {
                return ResourceManager.GetString("FormulaCompilerError_MissingParenthesis", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_MissingQuotationMark {
            get {
                return ResourceManager.GetString("FormulaCompilerError_MissingQuotationMark", resourceCulture);
            }
        }
        
        /// <summary>
        /// NumberRequiredAll, NumberRequiredFirst, NumberRequiredSecond and NumberRequiredThird are
        /// four consecutive keys sharing a prefix. They are ordered by key text, which puts All
        /// before First, not in positional order.
        /// </summary>
        public static string FormulaCompilerError_NumberRequiredAll {
            get {
                return ResourceManager.GetString("FormulaCompilerError_NumberRequiredAll", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_NumberRequiredFirst {
            get {
                return ResourceManager.GetString("FormulaCompilerError_NumberRequiredFirst", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_NumberRequiredSecond {
            get {
                return ResourceManager.GetString("FormulaCompilerError_NumberRequiredSecond", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_NumberRequiredThird {
            get {
                return ResourceManager.GetString("FormulaCompilerError_NumberRequiredThird", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_OneParameterRequired {
            get {
                return ResourceManager.GetString("FormulaCompilerError_OneParameterRequired", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three Property_ keys (ExtraParameters, InvalidParameter, MissingParameter) come
        /// before PropertyNameNotTerminated because, with case ignored, the underscore sorts before
        /// the letter n. Each is an independent entry and can be reworded on its own, provided the
        /// literal and its stored key stay matched.
        /// </summary>
        public static string FormulaCompilerError_Property_ExtraParameters {
            get {
                return ResourceManager.GetString("FormulaCompilerError_Property_ExtraParameters", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_Property_InvalidParameter {
            get {
                return ResourceManager.GetString("FormulaCompilerError_Property_InvalidParameter", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_Property_MissingParameter {
            get {
                return ResourceManager.GetString("FormulaCompilerError_Property_MissingParameter", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_PropertyNameNotTerminated {
            get {
                return ResourceManager.GetString("FormulaCompilerError_PropertyNameNotTerminated", resourceCulture);
            }
        }
        
        /// <summary>
        /// SecondAndThirdSameType, ThreeParametersRequired and TwoParametersRequired appear in key
        /// order, which places Three before Two. Nothing here relates that order to parameter
        /// counts.
        /// </summary>
        public static string FormulaCompilerError_SecondAndThirdSameType {
            get {
                return ResourceManager.GetString("FormulaCompilerError_SecondAndThirdSameType", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_ThreeParametersRequired {
            get {
                return ResourceManager.GetString("FormulaCompilerError_ThreeParametersRequired", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_TwoParametersRequired {
            get {
                return ResourceManager.GetString("FormulaCompilerError_TwoParametersRequired", resourceCulture);
            }
        }
        
        /// <summary>
        /// UnableToParse and the three Unexpected keys after it are looked up exactly as written,
        /// including the singular spelling Parenthesis. A stored entry named any other way would
        /// not be reached by these getters.
        /// </summary>
        public static string FormulaCompilerError_UnableToParse {
            get {
                return ResourceManager.GetString("FormulaCompilerError_UnableToParse", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_UnexpectedComma {
            get {
                return ResourceManager.GetString("FormulaCompilerError_UnexpectedComma", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_UnexpectedParenthesis {
            get {
                return ResourceManager.GetString("FormulaCompilerError_UnexpectedParenthesis", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_UnexpectedSymbol {
            get {
                return ResourceManager.GetString("FormulaCompilerError_UnexpectedSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        /// UnrecognizedFunctionName and UnrecognizedProperty close the compiler error family. The
        /// next member begins the FormulaInstruction_ family, where each operation shown has two
        /// keys, one ending in Description and one ending in DisplayName.
        /// </summary>
        public static string FormulaCompilerError_UnrecognizedFunctionName {
            get {
                return ResourceManager.GetString("FormulaCompilerError_UnrecognizedFunctionName", resourceCulture);
            }
        }
        
        public static string FormulaCompilerError_UnrecognizedProperty {
            get {
                return ResourceManager.GetString("FormulaCompilerError_UnrecognizedProperty", resourceCulture);
            }
        }
        
        /// <summary>
        /// Within each FormulaInstruction_ stem, the Description getter comes before DisplayName
        /// because "Desc" sorts before "Disp". A new operation needs both keys added to the
        /// resource data for both of its getters to return text.
        /// </summary>
        public static string FormulaInstruction_AndDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_AndDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading FormulaInstruction_AndDisplayName and then FormulaInstruction_AndDescription
        /// performs two separate lookups with two different literals. The pair shares no stored
        /// value, so translating one leaves the other as it was.
        /// </summary>
        public static string FormulaInstruction_AndDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_AndDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Average, Concatenate and Difference follow the same two-key pattern. The full key is the
        /// FormulaInstruction_ prefix, the operation stem and Description or DisplayName joined
        /// with no separator, as in FormulaInstruction_AverageDescription.
        /// </summary>
        public static string FormulaInstruction_AverageDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_AverageDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_AverageDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_AverageDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_ConcatenateDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_ConcatenateDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_ConcatenateDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_ConcatenateDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_DifferenceDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_DifferenceDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_DifferenceDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_DifferenceDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Equals and GreaterThan use whole words as stems, while the next pair uses the short stem
        /// Gte. The stems are passed exactly as written, so the matching resource entries must use
        /// the same short and long forms.
        /// </summary>
        public static string FormulaInstruction_EqualsDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_EqualsDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_EqualsDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_EqualsDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_GreaterThanDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_GreaterThanDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_GreaterThanDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_GreaterThanDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_GteDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_GteDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_GteDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_GteDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// If has the shortest stem in the family, giving the keys FormulaInstruction_IfDescription
        /// and FormulaInstruction_IfDisplayName. It is fetched in the same way as every entry
        /// around it.
        /// </summary>
        public static string FormulaInstruction_IfDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_IfDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_IfDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_IfDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_LessThanDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_LessThanDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_LessThanDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_LessThanDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lower sits between LessThan and Lte because members are ordered by key text, not grouped
        /// by meaning. Upper, which shares its pattern, appears at the end of the family.
        /// </summary>
        public static string FormulaInstruction_LowerDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_LowerDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_LowerDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_LowerDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_LteDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_LteDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_LteDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_LteDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Max, Mid and Min appear in both the FormulaCompiler_Function_ family and here. They are
        /// different keys, so the function text and the instruction text are stored and translated
        /// separately, and changing one does not change the other.
        /// </summary>
        public static string FormulaInstruction_MaxDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_MaxDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_MaxDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_MaxDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_MidDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_MidDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_MidDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_MidDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_MinDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_MinDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_MinDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_MinDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Not and NotEqual each have a Description and a DisplayName key.
        /// FormulaInstruction_NotDescription sorts before FormulaInstruction_NotEqualDescription
        /// because "d" precedes "e". Every lookup passes the complete literal, never a prefix.
        /// </summary>
        public static string FormulaInstruction_NotDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_NotDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_NotDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_NotDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_NotEqualDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_NotEqualDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_NotEqualDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_NotEqualDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_OrDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_OrDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_OrDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_OrDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Power, Product and Quotient repeat the pattern. For Product the keys are
        /// FormulaInstruction_ProductDescription and FormulaInstruction_ProductDisplayName, each
        /// returned straight from its own GetString call.
        /// </summary>
        public static string FormulaInstruction_PowerDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_PowerDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_PowerDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_PowerDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_ProductDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_ProductDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_ProductDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_ProductDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_QuotientDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_QuotientDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_QuotientDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_QuotientDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Round, RoundDown and RoundUp give six keys, two per stem, ordered Round, RoundDown,
        /// RoundUp by key text. Each of the six getters is independent of the other five.
        /// </summary>
        public static string FormulaInstruction_RoundDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_RoundDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_RoundDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_RoundDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_RoundDownDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_RoundDownDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_RoundDownDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_RoundDownDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_RoundUpDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_RoundUpDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_RoundUpDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_RoundUpDisplayName", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_SumDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_SumDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_SumDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_SumDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ToString stem here names a resource key, not a call to any object's ToString method.
        /// Reading the property only performs the resource lookup.
        /// </summary>
        public static string FormulaInstruction_ToStringDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_ToStringDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_ToStringDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_ToStringDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Upper ends the FormulaInstruction_ family. The FormulaInstructionError_ entries after it
        /// use a different prefix and have one key each, with no Description or DisplayName pair.
        /// </summary>
        public static string FormulaInstruction_UpperDescription {
            get {
                return ResourceManager.GetString("FormulaInstruction_UpperDescription", resourceCulture);
            }
        }
        
        public static string FormulaInstruction_UpperDisplayName {
            get {
                return ResourceManager.GetString("FormulaInstruction_UpperDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// DivisionByZero and NumericalOverflow are message texts only. These getters do no
        /// arithmetic and raise nothing, so any check for a zero divisor or an overflow lives in
        /// the code that reads these properties.
        /// </summary>
        public static string FormulaInstructionError_DivisionByZero {
            get {
                return ResourceManager.GetString("FormulaInstructionError_DivisionByZero", resourceCulture);
            }
        }
        
        public static string FormulaInstructionError_NumericalOverflow {
            get {
                return ResourceManager.GetString("FormulaInstructionError_NumericalOverflow", resourceCulture);
            }
        }
        
        /// <summary>
        /// PropertyCalculationError, PropertyValueIncorrectType and PropertyValueUnavailable share
        /// the Property stem but are read individually, so a caller needing all three makes three
        /// lookups.
        /// </summary>
        public static string FormulaInstructionError_PropertyCalculationError {
            get {
                return ResourceManager.GetString("FormulaInstructionError_PropertyCalculationError", resourceCulture);
            }
        }
        
        public static string FormulaInstructionError_PropertyValueIncorrectType {
            get {
                return ResourceManager.GetString("FormulaInstructionError_PropertyValueIncorrectType", resourceCulture);
            }
        }
        
        public static string FormulaInstructionError_PropertyValueUnavailable {
            get {
                return ResourceManager.GetString("FormulaInstructionError_PropertyValueUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        /// RoundingPrecision is the last FormulaInstructionError_ key. It is fetched like the
        /// others, through the static ResourceManager and resourceCulture members, with no extra
        /// handling.
        /// </summary>
        public static string FormulaInstructionError_RoundingPrecision {
            get {
                return ResourceManager.GetString("FormulaInstructionError_RoundingPrecision", resourceCulture);
            }
        }
        
        /// <summary>
        /// FormulaParameterDescription_WorkTypes is the only key with this prefix in this part.
        /// Adding sibling keys under the same prefix means adding one more getter per key in the
        /// same single-call form.
        /// </summary>
        public static string FormulaParameterDescription_WorkTypes {
            get {
                return ResourceManager.GetString("FormulaParameterDescription_WorkTypes", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four FormulaPropertiesCategory_ keys (JobProperties, Management, Methods,
        /// UserDefinedFields) are read independently. The order shown is key order only and sets no
        /// display order.
        /// </summary>
        public static string FormulaPropertiesCategory_JobProperties {
            get {
                return ResourceManager.GetString("FormulaPropertiesCategory_JobProperties", resourceCulture);
            }
        }
        
        public static string FormulaPropertiesCategory_Management {
            get {
                return ResourceManager.GetString("FormulaPropertiesCategory_Management", resourceCulture);
            }
        }
        
        public static string FormulaPropertiesCategory_Methods {
            get {
                return ResourceManager.GetString("FormulaPropertiesCategory_Methods", resourceCulture);
            }
        }
        
        public static string FormulaPropertiesCategory_UserDefinedFields {
            get {
                return ResourceManager.GetString("FormulaPropertiesCategory_UserDefinedFields", resourceCulture);
            }
        }
        
        /// <summary>
        /// Formulas and FormulaTextInvalid carry no family prefix. Formulas follows the
        /// FormulaPropertiesCategory_ keys only because "Formulas" sorts after "FormulaP", not
        /// because it belongs to that family.
        /// </summary>
        public static string Formulas {
            get {
                return ResourceManager.GetString("Formulas", resourceCulture);
            }
        }
        
        public static string FormulaTextInvalid {
            get {
                return ResourceManager.GetString("FormulaTextInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Gadget_ family starts here with AverageSummary. Like every getter in this part, it
        /// returns the looked-up string as is, with no trimming, formatting or replacement applied.
        /// </summary>
        public static string Gadget_AverageSummary {
            get {
                return ResourceManager.GetString("Gadget_AverageSummary", resourceCulture);
            }
        }
        
        public static string Gadget_CannotPreviewGadget {
            get {
                return ResourceManager.GetString("Gadget_CannotPreviewGadget", resourceCulture);
            }
        }
        
        /// <summary>
        /// DeleteGadget and DeleteInUseGadget are separate keys, so their texts can be worded and
        /// translated independently of each other.
        /// </summary>
        public static string Gadget_DeleteGadget {
            get {
                return ResourceManager.GetString("Gadget_DeleteGadget", resourceCulture);
            }
        }
        
        public static string Gadget_DeleteInUseGadget {
            get {
                return ResourceManager.GetString("Gadget_DeleteInUseGadget", resourceCulture);
            }
        }
        
        public static string Gadget_DisplayName {
            get {
                return ResourceManager.GetString("Gadget_DisplayName", resourceCulture);
            }
        }
        
        public static string Gadget_GoToItem {
            get {
                return ResourceManager.GetString("Gadget_GoToItem", resourceCulture);
            }
        }
        
        public static string Gadget_TotalSummary {
            get {
                return ResourceManager.GetString("Gadget_TotalSummary", resourceCulture);
            }
        }
        
        /// <summary>
        /// The GadgetBuilder_ keys DependentValue and IndependentValue differ only by the In at the
        /// start of the stem. Each literal is passed whole, so neither getter can return the
        /// other's text.
        /// </summary>
        public static string GadgetBuilder_DependentValue {
            get {
                return ResourceManager.GetString("GadgetBuilder_DependentValue", resourceCulture);
            }
        }
        
        public static string GadgetBuilder_IndependentValue {
            get {
                return ResourceManager.GetString("GadgetBuilder_IndependentValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// The GadgetType_ keys run from BarChart to Production in key order. Each type name is
        /// fetched on its own, so adding a type means adding both a stored entry and a matching
        /// getter.
        /// </summary>
        public static string GadgetType_BarChart {
            get {
                return ResourceManager.GetString("GadgetType_BarChart", resourceCulture);
            }
        }
        
        public static string GadgetType_ColumnChart {
            get {
                return ResourceManager.GetString("GadgetType_ColumnChart", resourceCulture);
            }
        }
        
        public static string GadgetType_Grid {
            get {
                return ResourceManager.GetString("GadgetType_Grid", resourceCulture);
            }
        }
        
        public static string GadgetType_LineChart {
            get {
                return ResourceManager.GetString("GadgetType_LineChart", resourceCulture);
            }
        }
        
        public static string GadgetType_Map {
            get {
                return ResourceManager.GetString("GadgetType_Map", resourceCulture);
            }
        }
        
        public static string GadgetType_PieChart {
            get {
                return ResourceManager.GetString("GadgetType_PieChart", resourceCulture);
            }
        }
        
        public static string GadgetType_Production {
            get {
                return ResourceManager.GetString("GadgetType_Production", resourceCulture);
            }
        }
        
        /// <summary>
        /// General_Prefix_CopyOf is a single text returned as is. This getter takes no arguments
        /// and concatenates nothing, so any joining with another name is done by the caller.
        /// </summary>
        public static string General_Prefix_CopyOf {
            get {
                return ResourceManager.GetString("General_Prefix_CopyOf", resourceCulture);
            }
        }
        
        /// <summary>
        /// Group_CreateNewReference_Error puts Error last, unlike the FormulaCompilerError_ keys
        /// that carry Error in the prefix. The literal must keep that order for the lookup to
        /// match.
        /// </summary>
        public static string Group_CreateNewReference_Error {
            get {
                return ResourceManager.GetString("Group_CreateNewReference_Error", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here on, the _bo suffix is part of the literals for group-type and field keys, so
        /// the stored entries must carry it too.
        /// </summary>
        public static string GroupTypeName_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("GroupTypeName_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string GroupTypeName_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("GroupTypeName_ProductionGroup_bo", resourceCulture);
            }
        }
        
        /// <summary>
        /// GroupTypesId_DeliveryGroup_bo uses the stem GroupTypesId, spelled differently from the
        /// GroupTypeName keys above. Both spellings are passed exactly as written.
        /// </summary>
        public static string GroupTypesId_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("GroupTypesId_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here to Interior_ComponentAttributes_bo, each key ending in _bo has a partner
        /// ending in _bo_Description. For GuidID_DeliveryGroup_bo, the two getters perform two
        /// separate lookups.
        /// </summary>
        public static string GuidID_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("GuidID_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string GuidID_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("GuidID_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// InvoiceGroup, Item and OrderTransaction follow the GuidID_ pattern. The description key
        /// is the base key with _Description appended, so renaming a base key must be applied to
        /// both literals.
        /// </summary>
        public static string GuidID_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("GuidID_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string GuidID_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("GuidID_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string GuidID_Item_bo {
            get {
                return ResourceManager.GetString("GuidID_Item_bo", resourceCulture);
            }
        }
        
        public static string GuidID_Item_bo_Description {
            get {
                return ResourceManager.GetString("GuidID_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string GuidID_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("GuidID_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string GuidID_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("GuidID_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string GuidID_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("GuidID_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string GuidID_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("GuidID_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string GuidID_Project_bo {
            get {
                return ResourceManager.GetString("GuidID_Project_bo", resourceCulture);
            }
        }
        
        public static string GuidID_Project_bo_Description {
            get {
                return ResourceManager.GetString("GuidID_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string GuidID_Structure_bo {
            get {
                return ResourceManager.GetString("GuidID_Structure_bo", resourceCulture);
            }
        }
        
        public static string GuidID_Structure_bo_Description {
            get {
                return ResourceManager.GetString("GuidID_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string GuidID_SupplierGroup_bo {
            get {
                return ResourceManager.GetString("GuidID_SupplierGroup_bo", resourceCulture);
            }
        }
        
        public static string GuidID_SupplierGroup_bo_Description {
            get {
                return ResourceManager.GetString("GuidID_SupplierGroup_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// GUIDID_Trip_bo and its description spell GUIDID in capitals, unlike the GuidID_ keys
        /// before them. The literal reaches GetString with that casing. Naming the stored entry
        /// with the same casing keeps the lookup from depending on whether case is ignored.
        /// </summary>
        public static string GUIDID_Trip_bo {
            get {
                return ResourceManager.GetString("GUIDID_Trip_bo", resourceCulture);
            }
        }
        
        public static string GUIDID_Trip_bo_Description {
            get {
                return ResourceManager.GetString("GUIDID_Trip_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// Height_ComponentItem_bo is the only Height_ pair here. It sits between the GUIDID and ID
        /// keys because of key-text ordering.
        /// </summary>
        public static string Height_ComponentItem_bo {
            get {
                return ResourceManager.GetString("Height_ComponentItem_bo", resourceCulture);
            }
        }
        
        public static string Height_ComponentItem_bo_Description {
            get {
                return ResourceManager.GetString("Height_ComponentItem_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ID_ pairs repeat the object stems used by the GuidID_ keys and add ReferenceNumber.
        /// GuidID_ and ID_ keys for the same object are separate entries, so their texts never
        /// share a stored value.
        /// </summary>
        public static string ID_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("ID_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string ID_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("ID_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ID_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("ID_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string ID_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("ID_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ID_Item_bo {
            get {
                return ResourceManager.GetString("ID_Item_bo", resourceCulture);
            }
        }
        
        public static string ID_Item_bo_Description {
            get {
                return ResourceManager.GetString("ID_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ID_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("ID_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string ID_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("ID_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string ID_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ID_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ID_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ID_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ID_Project_bo {
            get {
                return ResourceManager.GetString("ID_Project_bo", resourceCulture);
            }
        }
        
        public static string ID_Project_bo_Description {
            get {
                return ResourceManager.GetString("ID_Project_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property passes "ID_ReferenceNumber_bo" and resourceCulture to GetString.
        /// The getter below passes the same text with _Description appended, giving two lookups for
        /// the pair.
        /// </summary>
        public static string ID_ReferenceNumber_bo {
            get {
                return ResourceManager.GetString("ID_ReferenceNumber_bo", resourceCulture);
            }
        }
        
        public static string ID_ReferenceNumber_bo_Description {
            get {
                return ResourceManager.GetString("ID_ReferenceNumber_bo_Description", resourceCulture);
            }
        }
        
        public static string ID_Structure_bo {
            get {
                return ResourceManager.GetString("ID_Structure_bo", resourceCulture);
            }
        }
        
        public static string ID_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ID_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string ID_SupplierGroup_bo {
            get {
                return ResourceManager.GetString("ID_SupplierGroup_bo", resourceCulture);
            }
        }
        
        public static string ID_SupplierGroup_bo_Description {
            get {
                return ResourceManager.GetString("ID_SupplierGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ID_Trip_bo {
            get {
                return ResourceManager.GetString("ID_Trip_bo", resourceCulture);
            }
        }
        
        public static string ID_Trip_bo_Description {
            get {
                return ResourceManager.GetString("ID_Trip_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// Id_WorkAssignment_bo spells the stem Id with a lower-case d, unlike the ID_ keys above.
        /// As with GUIDID_Trip_bo, the literal's casing is what reaches GetString, and with case
        /// ignored the key still sorts after ID_Trip_bo.
        /// </summary>
        public static string Id_WorkAssignment_bo {
            get {
                return ResourceManager.GetString("Id_WorkAssignment_bo", resourceCulture);
            }
        }
        
        public static string Id_WorkAssignment_bo_Description {
            get {
                return ResourceManager.GetString("Id_WorkAssignment_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// InfrastructureFunctionalArea_Security and the InfrastructurePermission_ keys that follow
        /// have no _bo suffix and no _Description partner. Each is a single lookup returning one
        /// text.
        /// </summary>
        public static string InfrastructureFunctionalArea_Security {
            get {
                return ResourceManager.GetString("InfrastructureFunctionalArea_Security", resourceCulture);
            }
        }
        
        /// <summary>
        /// The five InfrastructurePermission_ keys (ActiveUsers, ConfigurePermissions, ManageRoles,
        /// ManageUserAccounts, UserGroups) are independent. The property name and key are the same
        /// text, so searching for either finds both the getter and the literal inside it.
        /// </summary>
        public static string InfrastructurePermission_ActiveUsers {
            get {
                return ResourceManager.GetString("InfrastructurePermission_ActiveUsers", resourceCulture);
            }
        }
        
        public static string InfrastructurePermission_ConfigurePermissions {
            get {
                return ResourceManager.GetString("InfrastructurePermission_ConfigurePermissions", resourceCulture);
            }
        }
        
        public static string InfrastructurePermission_ManageRoles {
            get {
                return ResourceManager.GetString("InfrastructurePermission_ManageRoles", resourceCulture);
            }
        }
        
        public static string InfrastructurePermission_ManageUserAccounts {
            get {
                return ResourceManager.GetString("InfrastructurePermission_ManageUserAccounts", resourceCulture);
            }
        }
        
        public static string InfrastructurePermission_UserGroups {
            get {
                return ResourceManager.GetString("InfrastructurePermission_UserGroups", resourceCulture);
            }
        }
        
        /// <summary>
        /// Interior_ComponentAttributes_bo returns to the _bo and _bo_Description pairing used by
        /// the field keys above. Its description getter passes the base literal with _Description
        /// appended.
        /// </summary>
        public static string Interior_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("Interior_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string Interior_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("Interior_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// InvalidOutput has no family prefix. It sorts just before the InvalidSyntax_ keys because
        /// "InvalidO" precedes "InvalidS".
        /// </summary>
        public static string InvalidOutput {
            get {
                return ResourceManager.GetString("InvalidOutput", resourceCulture);
            }
        }
        
        /// <summary>
        /// The InvalidSyntax_ family starts with AliasIsDuplicated and Ambiguous. Each getter
        /// returns the stored text unchanged and inserts no names or values into it.
        /// </summary>
        public static string InvalidSyntax_AliasIsDuplicated {
            get {
                return ResourceManager.GetString("InvalidSyntax_AliasIsDuplicated", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_Ambiguous {
            get {
                return ResourceManager.GetString("InvalidSyntax_Ambiguous", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key contains the word Value twice. It is passed whole as one literal, so the stored
        /// entry name must contain both occurrences exactly as written.
        /// </summary>
        public static string InvalidSyntax_CalculatedValueInvalidExpressionValue {
            get {
                return ResourceManager.GetString("InvalidSyntax_CalculatedValueInvalidExpressionValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// CannotCompareDataTypeToDataType and CannotConvertBetweenValue are the last two keys in
        /// this part. Like every member above, each getter makes one GetString call per read and
        /// holds no state between reads.
        /// </summary>
        public static string InvalidSyntax_CannotCompareDataTypeToDataType {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotCompareDataTypeToDataType", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotConvertBetweenValue {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotConvertBetweenValue", resourceCulture);
            }
        }
        
    }
}
