/*
 * Abstract base for named values offered to formulas, holding a display name, help text and
 * formula string. A subclass constructor sets these once, and they are exposed read-only. Each
 * subclass turns itself into a DynamicPropertyDescriptor through ToDescriptor.
 */
using System;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    [Serializable]
    [PersistentlySerializable]
    internal abstract class DynamicValue
    {
        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
        }

        private string _helpText;
        public string HelpText
        {
            get { return _helpText; }
        }

        private string _formulaString;
        public string FormulaString
        {
            get { return _formulaString; }
        }

        protected DynamicValue(string displayName, string helpText, string formulaString)
        {
            _displayName = displayName;
            _helpText = helpText;
            _formulaString = formulaString;
        }

        /// <summary>
        /// Because this member is internal and abstract, it can only be overridden by subclasses
        /// within this assembly.
        /// </summary>
        internal abstract DynamicPropertyDescriptor ToDescriptor();
    }
}
