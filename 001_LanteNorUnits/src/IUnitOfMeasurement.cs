namespace LanteNor.Units
{
    /// <summary>
    /// Unidad de medida: convierte entre sus valores y la unidad base de su grupo (metro, pascal,
    /// newton, radián...), y los presenta o lee como texto.
    /// </summary>
    public interface IUnitOfMeasurement
    {
        /// <summary>
        /// Nombre de la unidad, el que UnitDescription guarda y UnitCollection.SetCurrentUnit busca.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Símbolo que se muestra y que se acepta al final del texto leído.
        /// </summary>
        string DefaultSymbol { get; }
        /// <summary>
        /// True si la unidad es del sistema internacional.
        /// </summary>
        bool IsInternationalSystem { get; }
        /// <summary>
        /// Pasa un valor en unidad base a esta unidad.
        /// </summary>
        double ConvertToUnit(double valueInBaseUnit);
        /// <summary>
        /// Pasa un valor en esta unidad a la unidad base.
        /// </summary>
        double ConvertToBaseUnit(double valueInUnit);
        /// <summary>
        /// Texto del valor (en unidad base) expresado en esta unidad con la precisión dada.
        /// </summary>
        string Format(double valueInBaseUnit, int precision);
        /// <summary>
        /// Lee un texto escrito en esta unidad y da su valor en unidad base.
        /// </summary>
        bool TryParseInBaseUnit(string text, out double valueInBaseUnit);
    }
}
