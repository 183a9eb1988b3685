using System.Linq;

namespace LanteNor.Units
{
    /// <summary>
    /// Unidad lineal: un valor en esta unidad por el factor de escala da el valor en unidad base,
    /// por ejemplo 2500 milímetros (factor 0.001) son 2.5 metros.
    /// </summary>
    public class DefaultUnitOfMeasurement : IUnitOfMeasurement
    {
        #region Fields
        private readonly string[] _labels;
        private readonly double _scaleFactor;
        private readonly IUnitGlobalizer _globalizer;
        #endregion

        #region Constructors
        internal DefaultUnitOfMeasurement(string label)
            : this(label, 1.0)
        {
        }
        internal DefaultUnitOfMeasurement(string label, double scaleFactor)
            : this(label, scaleFactor, true)
        {
        }
        internal DefaultUnitOfMeasurement(string label, double scaleFactor, bool isInternational)
            : this(label, null, scaleFactor, isInternational)
        {
        }
        internal DefaultUnitOfMeasurement(string label, string[] supLabel, double scaleFactor, bool isInternational)
            : this(label, supLabel, scaleFactor, isInternational, null)
        {
        }
        internal DefaultUnitOfMeasurement(string label, string[] supLabel, double scaleFactor, bool isInternational, IUnitGlobalizer globalizer)
        {
            Name = label;
            _labels = supLabel ?? new string[0];
            _scaleFactor = scaleFactor;
            IsInternationalSystem = isInternational;
            _globalizer = globalizer;
        }
        #endregion

        #region Properties
        public string Name { get; }
        public bool IsInternationalSystem { get; }
        /// <summary>
        /// The globalizer's symbol where the unit has one, else its first label, else none.
        /// </summary>
        public string DefaultSymbol
        {
            get
            {
                if (_globalizer != null)
                {
                    return _globalizer.GetGlobalizeDefaultSymbol(Name) ?? "";
                }
                return _labels.Length > 0 ? _labels[0] : "";
            }
        }
        #endregion

        #region Methods
        public double ConvertToUnit(double valueInBaseUnit)
        {
            return valueInBaseUnit / _scaleFactor;
        }
        public double ConvertToBaseUnit(double valueInUnit)
        {
            return valueInUnit * _scaleFactor;
        }
        public virtual string Format(double valueInBaseUnit, int precision)
        {
            return ConvertToUnit(valueInBaseUnit).ToString("F" + precision);
        }
        public virtual bool TryParseInBaseUnit(string text, out double valueInBaseUnit)
        {
            // One trailing symbol of this unit, the default one or any of its labels, is dropped
            // before the number is read in the current culture.
            text = text.Trim();
            string symbol = new[] { DefaultSymbol }.Concat(_labels).FirstOrDefault(s => s.Length > 0 && text.EndsWith(s));
            if (symbol != null)
            {
                text = text.Substring(0, text.Length - symbol.Length);
            }
            bool parsed = double.TryParse(text, out valueInBaseUnit);
            valueInBaseUnit = ConvertToBaseUnit(valueInBaseUnit);
            return parsed;
        }
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
