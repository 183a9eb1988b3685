using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;

namespace Lormenix.Design
{
    /// <summary>
    /// One load of a consolidated load: its type, start and end magnitudes with their negative
    /// counterparts, and the user's name and note for it.
    /// </summary>
    public interface IConsolidatedLoadDetails
    {
        LoadType LoadType { get; }

        float Load(ForceMeasurementUnit loadUnits);

        float LoadEnd(ForceMeasurementUnit loadUnits);

        float NegativeLoad(ForceMeasurementUnit loadUnits);

        float NegativeLoadEnd(ForceMeasurementUnit loadUnits);

        string Formatting { get; }

        bool IsTapered { get; }

        string UserLoadNote { get; }

        string UserLoadName { get; }
    }
}
