/*
 * Names the two print kinds, fixed to the integer values 0 and 1.
 */
namespace LormeNix.Production.Output.Enums
{
    public enum PrintType : int 
    {
        Text = 0,
        CharacterGraphicSpecial = 1
    }
}
