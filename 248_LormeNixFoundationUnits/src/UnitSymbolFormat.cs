/*
 * Four plain choices with implicit values 0 to 3, of which Symbol is the default value.
 */
namespace LormeNix.Foundation.Units
{
    public enum UnitSymbolFormat
    {
        Symbol,
        Abbreviation,
        TrimUnderlineCharacters,
        Short
    }
}
