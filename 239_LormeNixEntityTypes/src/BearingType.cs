/*
 * Four bearing kinds with fixed values 0 to 3, each carrying a NameTag key.
 */
using LormeNix.Foundation.Utilities;

namespace LormeNix.EntityTypes
{
	public enum BearingType
    {
        [NameTag("BT_Crossing")]
        Crossing    = 0,
        [NameTag("BT_Nib")]
        Nib         = 1,
        [NameTag("BT_Butt")]
        Butt        = 2,
        [NameTag("BT_Face")]
        Face        = 3
    }
}
