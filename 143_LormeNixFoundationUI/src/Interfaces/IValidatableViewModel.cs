using System.Collections.Generic;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.Validation;

namespace LormeNix.Foundation.UI.Interfaces
{
   /// <summary>
   /// Interface to signal to the ShellService that a view model is validatable to save time and unnecessary execution.
   /// </summary>
   public interface IValidatableViewModel : IViewModel
   {
      /// <summary>
      /// Do the validation in order to save.
      /// </summary>
      IList<BrokenRule> Validate();

      /// <summary>
      /// Gets/sets the current validator.
      /// </summary>
      LormeNix.Foundation.UI.Validation.Validator Validator { get; set; }
   }
}
