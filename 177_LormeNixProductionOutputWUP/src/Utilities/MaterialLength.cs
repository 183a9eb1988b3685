/*
 * Associates a material ID string with a list of float lengths. The parameterless constructor
 * leaves both null, so Lengths must be assigned before use.
 */
using System.Collections.Generic;

namespace LormeNix.Production.Output.WUP.Utilities
{
    public class MaterialLength
    {
        private string _materialId;
        private List<float> _lengths;
       
        public MaterialLength()
        {
        }

        public MaterialLength(string materialId, List<float> lengths)
        {
            _materialId = materialId;
            // Stores the caller's list reference, so later changes to that list show through
            // Lengths.
            _lengths = lengths;
        }

        public string MaterialId { get => _materialId; set => _materialId = value; }
        public List<float> Lengths { get => _lengths; set => _lengths = value; }
    }
}
