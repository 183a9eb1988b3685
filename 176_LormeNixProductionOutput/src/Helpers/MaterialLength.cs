/*
 * Pairs a material id with the stock lengths available for it; ParseConfigurationValues fills
 * scheme.StockLengths with a list of these through XmlSerializer.
 */
using System.Collections.Generic;

namespace LormeNix.Production.Output.Helpers
{
    public class MaterialLength
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances.
        /// </summary>
        public MaterialLength() { }
        /// <summary>
        /// Stores the caller's list reference without copying it, so later changes to that list
        /// show through Lengths.
        /// </summary>
        public MaterialLength(string materialId, List<float> lengths){ 
            _materialId = materialId;
            _lengths = lengths;
        }

        #region Instance Properties

        private string _materialId;
        private List<float> _lengths;

        public string MaterialId {
            get{
                return _materialId;
            }
            set {
                _materialId = value;
            }
        }

        public List<float> Lengths {
            get {
                return _lengths;
            }
            set {
                _lengths = value;
            }
        }

        #endregion
    }
}
