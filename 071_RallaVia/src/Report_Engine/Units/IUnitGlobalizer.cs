/*
 * Contract for supplying a localized default symbol from a unit's resource key.
 */
using System;

namespace RallaVia.Report_Engine.Units;

public interface IUnitGlobalizer : ICloneable
{
    string UnitName { get; }

    string GetGlobalizeDefaultSymbol(string equivalentResourceKey);
}
