using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Materials;
using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What a gable end's bracing is made with: the ledgers' material category (bracing) and
    /// the brace spacing each ledger option starts with. No callers give the spacings: the options
    /// without braces (none, no upper brace) take none, the others 48 inches (a judgement call).
    /// </summary>
    public static class GableEndBracingCreationProperties
    {
        public const MaterialApplicationCategory BracingLedgerAppCat = MaterialApplicationCategory.Bracing;

        public static readonly IReadOnlyDictionary<GableEndBracingLedgerOptions, float> GableEndBraceSpacings =
            Enum.GetValues(typeof(GableEndBracingLedgerOptions)).Cast<GableEndBracingLedgerOptions>().Distinct().ToDictionary(
                option => option,
                option => option == GableEndBracingLedgerOptions.None || option == GableEndBracingLedgerOptions.NoBraceUpper
                    ? 0f
                    : UnitsFactory.DefaultInstance.DistanceToInternal(48f, Units.LengthUnits.Inches));
    }
}
