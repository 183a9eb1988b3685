/*
 * Truss bracing kinds, each shown through a localized display name; Eliminator is zero and the
 * default.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.ServiceInterfaces;

public enum TrussBracingType
{
    [LocDisplayName(Strings.ID.truss_bracing_eliminator)]
    Eliminator,
    [LocDisplayName(Strings.ID.truss_bracing_lateral)]
    LateralBrace,
    [LocDisplayName(Strings.ID.truss_bracing_t_i)]
    T_I_Brace
}
