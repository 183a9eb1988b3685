/*
 * Supplies the fixed catalogue of operators and functions that the formula builder offers. Each
 * entry pairs a localized display name and description with the text that goes into the formula
 * editor. The catalogue is built once, on first access, by a Lazy wrapper around
 * CreateDisplayInstructions, and DisplayInstructions returns that same array on every later read.
 * Operators and Functions are filtered views over it, split only by the IsOperator flag, so every
 * entry belongs to exactly one of the two and keeps its position from the array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.Resources;

namespace LormeNix.Common.UI.UserControls.Formulas
{
  public sealed class DisplayInstruction
  {
    /// <summary>
    /// Private, so the entries listed in CreateDisplayInstructions are the only instances;
    /// isOperator defaults to false, which makes any entry created without it a function.
    /// </summary>
    private DisplayInstruction(string displayName, string editorText, string description, bool isOperator = false)
    {
      DisplayName = displayName;
      EditorText = editorText;
      Description = description;
      IsOperator = isOperator;
    }

    /// <summary>
    /// Holds the name of the DisplayName property as a string for code that sorts by property name;
    /// renaming the property without updating this value would leave it pointing at nothing.
    /// </summary>
    public const string InstructionSortName = "DisplayName";

    /// <summary>
    /// Reading this forces the Lazy value, so CreateDisplayInstructions runs on the first read
    /// only; later reads return the same array instance.
    /// </summary>
    public static IEnumerable<DisplayInstruction> DisplayInstructions => _displayInstructions.Value;

    /// <summary>
    /// Reruns the Where filter on each enumeration and yields the 16 entries flagged as operators,
    /// in array order, starting with sum, difference, product and quotient.
    /// </summary>
    public static IEnumerable<DisplayInstruction> Operators => DisplayInstructions.Where(d => d.IsOperator);

    /// <summary>
    /// Yields the remaining 12 entries, from average through to-string, in array order; since
    /// IsFunction is the negation of IsOperator, no entry appears in both lists.
    /// </summary>
    public static IEnumerable<DisplayInstruction> Functions => DisplayInstructions.Where(d => d.IsFunction);

    /// <summary>
    /// Null for the two parenthesis entries and for the "!" entry, so consumers must handle a
    /// missing name.
    /// </summary>
    public string DisplayName { get; private set; }

    /// <summary>
    /// Text placed in the formula editor; most entries take it from the static EditorText member of
    /// the matching instruction class, while the parentheses and "!" use literals.
    /// </summary>
    public string EditorText { get; private set; }

    /// <summary>
    /// Null only for the two parenthesis entries; the "!" operator reuses the description of the
    /// Not function.
    /// </summary>
    public string Description { get; private set; }
        
    public bool IsOperator { get; private set; }

    /// <summary>
    /// Computed rather than stored, so it can never disagree with IsOperator.
    /// </summary>
    public bool IsFunction => !IsOperator;

    private static IEnumerable<DisplayInstruction> CreateDisplayInstructions()
    {
      // Operators come first with isOperator set to true, then functions that take the default
      // false. Generic instruction classes are closed over StringResult or Result here only so
      // their static editor text can be read. Round-up and round-down both come from
      // RoundWithPrecisionInstruction, and upper and lower both from StringCaseInstruction, each
      // through a separate editor-text member.
      return new []
             {
               new DisplayInstruction(Resource.FormulaInstruction_SumDisplayName,
                                      SumInstruction.EditorText,
                                      Resource.FormulaInstruction_SumDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_DifferenceDisplayName,
                                      DifferenceInstruction.EditorText,
                                      Resource.FormulaInstruction_DifferenceDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_ProductDisplayName,
                                      ProductInstruction.EditorText,
                                      Resource.FormulaInstruction_ProductDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_QuotientDisplayName,
                                      QuotientInstruction.EditorText,
                                      Resource.FormulaInstruction_QuotientDescription,
                                      true),
               new DisplayInstruction(null,
                                      "(",
                                      null,
                                      true),
               new DisplayInstruction(null,
                                      ")",
                                      null,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_EqualsDisplayName,
                                      EqualsInstruction<StringResult>.EditorText,
                                      Resource.FormulaInstruction_EqualsDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_PowerDisplayName,
                                      PowerInstruction.EditorText,
                                      Resource.FormulaInstruction_PowerDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_NotEqualDisplayName,
                                      NotEqualInstruction<StringResult>.EditorText,
                                      Resource.FormulaInstruction_NotEqualDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_LessThanDisplayName,
                                      LessThanInstruction<StringResult>.EditorText,
                                      Resource.FormulaInstruction_LessThanDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_GreaterThanDisplayName,
                                      GreaterThanInstruction<StringResult>.EditorText,
                                      Resource.FormulaInstruction_GreaterThanDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_LteDisplayName,
                                      LTEInstruction<StringResult>.EditorText,
                                      Resource.FormulaInstruction_LteDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_GteDisplayName,
                                      GTEInstruction<StringResult>.EditorText,
                                      Resource.FormulaInstruction_GteDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_AndDisplayName,
                                      AndInstruction.EditorText,
                                      Resource.FormulaInstruction_AndDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_OrDisplayName,
                                      OrInstruction.EditorText,
                                      Resource.FormulaInstruction_OrDescription,
                                      true),
               new DisplayInstruction(null,
                                      "!",
                                      Resource.FormulaInstruction_NotDescription,
                                      true),
               new DisplayInstruction(Resource.FormulaInstruction_AverageDisplayName,
                                      AverageInstruction.EditorText,
                                      Resource.FormulaInstruction_AverageDescription),
               new DisplayInstruction(Resource.FormulaInstruction_IfDisplayName,
                                      IfInstruction<Result>.EditorText,
                                      Resource.FormulaInstruction_IfDescription),
               new DisplayInstruction(Resource.FormulaInstruction_MaxDisplayName,
                                      MaxInstruction.EditorText,
                                      Resource.FormulaInstruction_MaxDescription),
               new DisplayInstruction(Resource.FormulaInstruction_MidDisplayName,
                                      MidInstruction.EditorText,
                                      Resource.FormulaInstruction_MidDescription),
               new DisplayInstruction(Resource.FormulaInstruction_MinDisplayName,
                                      MinInstruction.EditorText,
                                      Resource.FormulaInstruction_MinDescription),
               new DisplayInstruction(Resource.FormulaInstruction_NotDisplayName,
                                      NotInstruction.EditorText,
                                      Resource.FormulaInstruction_NotDescription),
               new DisplayInstruction(Resource.FormulaInstruction_RoundDisplayName,
                                      RoundInstruction.EditorText,
                                      Resource.FormulaInstruction_RoundDescription),
               new DisplayInstruction(Resource.FormulaInstruction_RoundUpDisplayName,
                                      RoundWithPrecisionInstruction.EditorTextRoundUp,
                                      Resource.FormulaInstruction_RoundUpDescription),
               new DisplayInstruction(Resource.FormulaInstruction_RoundDownDisplayName,
                                      RoundWithPrecisionInstruction.EditorTextRoundDown,
                                      Resource.FormulaInstruction_RoundDownDescription),
               new DisplayInstruction(Resource.FormulaInstruction_UpperDisplayName,
                                      StringCaseInstruction.EditorTextUpper,
                                      Resource.FormulaInstruction_UpperDescription),
               new DisplayInstruction(Resource.FormulaInstruction_LowerDisplayName,
                                      StringCaseInstruction.EditorTextLower,
                                      Resource.FormulaInstruction_LowerDescription),
               new DisplayInstruction(Resource.FormulaInstruction_ToStringDisplayName,
                                      ToStringInstruction<Result>.EditorText,
                                      Resource.FormulaInstruction_ToStringDescription)
             };
    }

    /// <summary>
    /// Lazy built with only a factory uses execution-and-publication thread safety, so concurrent
    /// first reads still build the array once. As a static field with an initializer, it is set
    /// before any static member of the class is first used.
    /// </summary>
    private static Lazy<IEnumerable<DisplayInstruction>> _displayInstructions = new Lazy<IEnumerable<DisplayInstruction>>(CreateDisplayInstructions);
  }
}
