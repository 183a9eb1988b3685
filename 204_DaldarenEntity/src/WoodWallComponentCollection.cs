using System.Collections.Generic;

namespace Daldaren.Entity
{
    /// <summary>
    /// A list of a wood wall's components (part 204's wall gathers the critical studs an opening's
    /// new stud replaces in one, and deletes them together).
    /// </summary>
    public class WoodWallComponentCollection : List<IWoodWallComponent>
    {
    }
}
