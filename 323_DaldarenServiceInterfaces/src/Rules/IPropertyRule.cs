namespace Daldaren.ServiceInterfaces.Rules
{
#region Usings

using System.ComponentModel;
using System.Runtime.Serialization;
using Interfaces;
using Services;
using Shared;

#endregion Usings

    /// <summary>
    /// This interface defines those actions of a property rule that are
    /// available for external consumption
    /// </summary>
    public interface IPropertyRule : IPersist, ISerializable
    {
        /// <summary>
        /// Returns the evaluation type associated with this rule
        /// </summary>
        EvaluationType EvalType { get; set; }

        /// <summary>
        /// Gets/Sets the job associated with this property rule
        /// </summary>
        IJob Job { get; set; }

        /// <summary>
        /// Runs rule evaluation associated with the rule and the given object
        /// </summary>
        /// <param name="o">The object being examined by the rule</param>
        /// <returns>True if the rule is evaluated using the given object, 
        /// false otherwise</returns>
        bool Evaluate(object o);

        /// <summary>
        /// Returns the PropertyDescriptorCollection associated with the
        /// properties that this rule has
        /// </summary>
        /// <returns>
        /// Returns the PropertyDescriptorCollection associated with the
        /// properties that this rule has
        /// </returns>
        PropertyDescriptorCollection GetProperties();

        /// <summary>
        /// Clones the state of this rule
        /// </summary>
        /// <returns>Returns the clone of this rule instance</returns>
        IPropertyRule Clone();

        /// <summary>
        /// Returns a string which represents a full rule expression which can
        /// be used to recreate the rule from an external source in an
        /// appropriate format
        /// </summary>
        /// <returns>Returns a string which represents a full rule expression which can
        /// be used to recreate the rule from an external source in an
        /// appropriate format</returns>
        string GenerateFullDisplayString();

        /// <summary>
        /// Returns a value indicating whether the evaluation type is supported or not
        /// </summary>
        /// <param name="evalType">The evaluation type to check for support</param>
        /// <returns>True if the evaluation type is supported, false otherwise</returns>
        bool IsEvaluationTypeSupported(EvaluationType evalType);

        /// <summary>
        /// Returns the display string associated with this rule
        /// </summary>
        string DisplayRuleName { get; }

        /// <summary>
        /// Returns the name of the editor that is associated with this rule
        /// </summary>
        string EditorName { get; }
    }

    /// <summary>
    /// Evaluation types available to property rules
    /// </summary>
    public enum EvaluationType
    {
        /// <summary>
        /// Check for specific equality
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.EvaluationType_Equals)]
        Equals,
        /// <summary>
        /// Check for greater than
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.EvaluationType_Greater)]
        Greater,
        /// <summary>
        /// Check for less than
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.EvaluationType_Less)]
        Less,
        /// <summary>
        /// Check for greater than or equal
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.EvaluationType_GreaterEqual)]
        GreaterEqual,
        /// <summary>
        /// Check for less than or equal
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.EvaluationType_LessEqual)]
        LessEqual,
        /// <summary>
        /// Check for substring inside
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.EvaluationType_Contains)]
        Contains,

        /// <summary>
        /// Check for NOT equality
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.EvaluationType_NotEquals)]
        NotEquals,
        /// <summary>
        /// Check for NOT substring inside
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.EvaluationType_NotContains)]
        NotContains,
        /// <summary>
        /// Check if the variable is empty
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.EvaluationType_Blank)]
        Blank,
        /// <summary>
        /// Check if the variable is not empty
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(LocalizedStrings.Strings.ID.EvaluationType_NotBlank)]
        NotBlank,
    }
}
