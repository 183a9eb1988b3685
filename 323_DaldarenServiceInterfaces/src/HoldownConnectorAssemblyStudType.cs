/*
 * Holdown assembly stud positions with localized display names; Unknown is zero and the default.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.ServiceInterfaces;

public enum HoldownConnectorAssemblyStudType
{
    [LocDisplayName(Strings.ID.unknown)]
    Unknown,
    [LocDisplayName(Strings.ID.adjacent)]
    Adjacent,
    [LocDisplayName(Strings.ID.opposite)]
    Opposite
}
