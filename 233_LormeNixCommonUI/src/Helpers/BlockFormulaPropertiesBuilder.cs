/*
 * Checks formula instruction text for a blocked property path. The constructor joins resource
 * strings with dots into one blocked path and one exception path. IsFormulaInvalid strips every
 * exception path from its own copy of the instruction, then returns true if any blocked path is
 * still present.
 */
using LormeNix.Common.Resources;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Common.UI.Helpers
{
    public class BlockFormulaPropertiesBuilder : IBlockFormulaPropertiesBuilder
    {
        private readonly List<string> _formulaPropertiesToBlock;
        private readonly List<string> _formulaPropertiesToBlockExceptions;
        public BlockFormulaPropertiesBuilder()
        {
            _formulaPropertiesToBlock = new List<string>();

            //if userdefinefield check other string.
            _formulaPropertiesToBlock.Add(string.Join(".", Resource.FormulaPropertiesCategory_Management, Resource.FormulaPropertiesCategory_JobProperties, Resource.Item_bo));

            _formulaPropertiesToBlockExceptions = new List<string>();
            _formulaPropertiesToBlockExceptions.Add(string.Join(".", Resource.FormulaPropertiesCategory_Management, Resource.FormulaPropertiesCategory_JobProperties, Resource.Item_bo, Resource.UserDefinedField_bo));
        }

        public bool IsFormulaInvalid(string instruction)
        {
            // Stripping has to come first. The exception path is the blocked path followed by a
            // user-defined-field segment, so a reference to a user-defined field would otherwise
            // match the blocked path and be reported as invalid.
            _formulaPropertiesToBlockExceptions.ForEach(x =>
            {
                instruction = instruction.Replace(x, string.Empty);
            });

            if (_formulaPropertiesToBlock.Any(x => instruction.Contains(x)))
            {
                return true;
            }
            return false;
        }
    }
}
