namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// The manufacturing facilities a transaction or structure can be made at (the overviews
    /// offer them).
    /// </summary>
    public class ManufacturingFacilityService
    {
    }

    /// <summary>
    /// Recosts the selected structures (the structures overview makes one through a factory that
    /// hands it the material cost substitutor).
    /// </summary>
    public class RecostService
    {
    }

    /// <summary>
    /// Downloads and applies engineering seals (the item tools ribbon group uses it).
    /// </summary>
    public class SealService
    {
    }

    /// <summary>
    /// Adds the facility's automatically added items (the insert ribbon group uses it).
    /// </summary>
    public class AutoAddItemService
    {
    }

    /// <summary>
    /// The reasons the user has to give for a change, where the facility's audit configuration
    /// requires one.
    /// </summary>
    public interface IRequiredReasonService
    {
    }

    /// <summary>
    /// The required reason service that asks once for each audited property and keeps the
    /// answer for the screen.
    /// </summary>
    public class CachingRequiredReasonService : IRequiredReasonService
    {
    }

    /// <summary>
    /// The truss libraries of projects (the projects overview, the model importer and the multi
    /// family shell read and set them).
    /// </summary>
    public interface ITrussLibraryService
    {
    }

    /// <summary>
    /// The truss library service the shell registers.
    /// </summary>
    public class TrussLibraryService : ITrussLibraryService
    {
    }
}
