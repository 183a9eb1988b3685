/*
 * Groups a saved string, an optional condition and a list of Variable objects into one settable
 * data object.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{   
    public sealed class CustomDetailInformation
    {
        public string SavedInfo { get; set; }
        
        public CustomDetailCondition? DetailCondition { get; set; }

        public List<Variable> Variables { get; set; } 

        public CustomDetailInformation()
        {
        }

        /// <summary>
        /// The list is stored by reference, so later changes to the caller's list show through
        /// Variables.
        /// </summary>
        public CustomDetailInformation(string savedInfo, CustomDetailCondition? detailCondition, List<Variable> variables)
        {
            SavedInfo = savedInfo;
            DetailCondition = detailCondition;
            Variables = variables;
        }
    }
}
