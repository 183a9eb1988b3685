using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Materials.Model.Costing
{
    /// <summary>
    /// One cost category of a cost-price import file: its name and its repeated EffectiveDate
    /// elements.
    /// </summary>
    [PersistentlySerializable]
    public sealed class CostCategoryModel
    {
        #region Public Properties

        [System.Xml.Serialization.XmlAttribute]
        public string Name
        {
            get { return _name; }
            // Null becomes empty so validation's whitespace check and hashing see a string.
            set { _name = value ?? string.Empty; }
        }

        [System.Xml.Serialization.XmlElement("EffectiveDate")]
        public List<EffectiveDateModel> EffectiveDates
        {
            get { return _effectiveDates; }
            set { _effectiveDates = value ?? new List<EffectiveDateModel>(); }
        }

        #endregion

        #region Constructors

        public CostCategoryModel()
        {
            EffectiveDates = null;
            Name = null;
        }

        #endregion

        #region Fields

        private string _name;
        private List<EffectiveDateModel> _effectiveDates;

        #endregion
    }
}
