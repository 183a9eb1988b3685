using MacroHelpers.UserTest;
using MacroHelpers.Validation.Handlers.BaseClasses;
using MemberProblem;
using LormeNix.Common;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace MacroHelpers.Helpers
{
    /// <summary>
    /// Helps making the validation and exporting accessiable.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Holds the options to use for the validation handler. 
        /// </summary>
        private static readonly List<BaseValidationHandler> _validationOptions;

        /// <summary>
        /// All the options for validation possible.
        /// </summary>
        public static IEnumerable<BaseValidationHandler> ValidationOptions
        {
            // The list is exposed directly; callers could cast and change it.
            get => _validationOptions;
        }

        /// <summary>
        /// On initialization, find all validation handlers and save them to the list for future use. 
        /// </summary>
        static ValidationHelper()
        {
            _validationOptions = new List<BaseValidationHandler>();
            Assembly assembly = typeof(BaseValidationHandler).Assembly;
            if (assembly != null)
            {
                Type interfaceType = typeof(BaseValidationHandler);
                var problemTypes = assembly.GetTypes();
                foreach (Type type in problemTypes)
                {
                    // Ignore any abstract classes. 
                    if (interfaceType.IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        _validationOptions.Add(Activator.CreateInstance(type) as BaseValidationHandler);
                    }
                }
            }
        }
    }
}
