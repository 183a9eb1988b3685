/*
 * Empty serializable class marked obsolete, with only a parameterless constructor.
 */
using System;

namespace Daldaren.Obsolete
{
    [Serializable, Obsolete()]
    internal class ObsoleteObject
    {
        public ObsoleteObject()
        {
        }
    }
}
