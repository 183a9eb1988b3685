/*
 * Marks a property with the name of a unit group; UnitConverter reads UnitName from it to find
 * that group in UnitContainer.Instance.
 */
using System;

namespace LanteNor.Units
{
    public class UnitAttribute : Attribute
    {
        #region fields
        private string _unitName = "";
        #endregion

        #region Constructor
        public UnitAttribute(string unitName)
        {
            this._unitName = unitName;
        }
        #endregion

        #region Properties
        public string UnitName
        {
            get { return _unitName; }
            set { _unitName = value; }
        }
        #endregion
    }
}
