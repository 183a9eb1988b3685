using System.Collections.Generic;

namespace LanteNor.Units
{
    /// <summary>
    /// Grupo de unidades intercambiables (Length, Pressure...), con la unidad actual en la que se
    /// muestran y leen los valores y la precisión con la que se muestran.
    /// </summary>
    public class UnitCollection
    {
        #region Fields
        private readonly List<IUnitOfMeasurement> _units = new List<IUnitOfMeasurement>();
        #endregion

        #region Constructor
        public UnitCollection(string description)
        {
            Description = description;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Nombre del grupo, el que UnitAttribute nombra.
        /// </summary>
        public string Description { get; }
        /// <summary>
        /// Unidad actual: la primera añadida hasta que SetCurrentUnit elige otra.
        /// </summary>
        public IUnitOfMeasurement CurrentUnit { get; private set; }
        /// <summary>
        /// Precisión con la que se muestran los valores.
        /// </summary>
        public byte Precision { get; set; } = 2;
        #endregion

        #region Methods
        public void Add(IUnitOfMeasurement unit)
        {
            if (CurrentUnit == null)
            {
                CurrentUnit = unit;
            }
            _units.Add(unit);
        }
        /// <summary>
        /// Hace actual la unidad del grupo con ese nombre; false si el grupo no la tiene.
        /// </summary>
        public bool SetCurrentUnit(string unitName)
        {
            IUnitOfMeasurement unit = _units.Find(u => u.Name == unitName);
            if (unit == null)
            {
                return false;
            }
            CurrentUnit = unit;
            return true;
        }
        public string FormatInCurrentUnit(double valueInBaseUnit)
        {
            return CurrentUnit.Format(valueInBaseUnit, Precision);
        }
        /// <summary>
        /// Lee el texto en la unidad actual; un texto con el símbolo de otra unidad del grupo se lee
        /// en esa unidad, pero un número solo se lee siempre en la unidad actual.
        /// </summary>
        public bool ParseStringInBaseUnit(string text, out double valueInBaseUnit)
        {
            if (CurrentUnit.TryParseInBaseUnit(text, out valueInBaseUnit))
            {
                return true;
            }
            if (double.TryParse(text, out valueInBaseUnit))
            {
                return false;
            }
            foreach (IUnitOfMeasurement unit in _units)
            {
                if (unit.TryParseInBaseUnit(text, out valueInBaseUnit))
                {
                    return true;
                }
            }
            return false;
        }
        public override string ToString()
        {
            return Description;
        }
        #endregion
    }
}
