namespace LanteNor.Units
{
    /// <summary>
    /// Método de globalización de una unidad: da el símbolo de la unidad en el idioma actual.
    /// </summary>
    public interface IUnitGlobalizer
    {
        /// <summary>
        /// Símbolo de la unidad con el nombre dado.
        /// </summary>
        string GetGlobalizeDefaultSymbol(string unitName);
    }
}
