using System.Collections.ObjectModel;
using System.Collections.Generic;
using LormeNix.Foundation.UI.Validation.Rules;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Validation
{
   /// <summary>
   /// Provides access to a Validator instance's contextual information.
   /// </summary>
   public interface IValidatorContext
   {
      /// <summary>
      /// Gets the data source of the Validator as an <see cref="System.Object"/>
      /// </summary>
      object DataSource { get; }

      /// <summary>
      /// Gets the errors associated with the Validator.
      /// </summary>
      Collection<RuleBase> Errors { get; }

      /// <summary>
      /// Gets an indicator of the type of validation currently being performed.
      /// </summary>
      ValidationType CurrentValidationType { get; }

      /// <summary>
      /// Gets a strongly-typed collection of Validator rules against a specified path.
      /// </summary>
      /// <typeparam name="T">The type of rule to return.</typeparam>
      /// <param name="path">The path to query.</param>
      /// <returns>Returns a collection of <see cref="RuleBase"/> that match the specified path.</returns>
      List<T> Lookup<T>(string path) where T: RuleBase;

      /// <summary>
      /// Gets a collection of Validator rules against a specified path.
      /// </summary>
      /// <param name="path">The path to query.</param>
      /// <returns>Returns a collection of the rules that match the specified path.</returns>
      List<RuleBase> Lookup(string path);

      /// <summary>
      /// Performs the Validator evaluation against one or more specified paths.
      /// </summary>
      /// <param name="path">>The path to query.</param>
      /// <param name="isForced">Indicates whether an evaluation should be forced, regardless of whether or not it has been previously evaluated.</param>
      void Revalidate(string path, bool isForced);

      /// <summary>
      /// Updates the validation result associated with a specified broken rule.
      /// </summary>
      /// <param name="rule">The broken rule to update.</param>
      /// <param name="result">The new validation result.</param>
      void UpdateErrors(RuleBase rule, ValidationResult result);
   }
}
