using System;

namespace Daldaren.Obsolete
{
    /// <summary>
    /// The type that retired enumerations of old jobs are read as (TypeNameSubstitutions); their
    /// stored values are not carried over.
    /// </summary>
    [Serializable, Obsolete()]
    internal enum ObsoleteEnum
    {
    }
}
