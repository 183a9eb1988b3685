using System.Collections.Generic;
using LormeNix.LoadingDefinitions;

// The user loads a solid member takes (part 087 reads them when it rebuilds a user load).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A user load's amounts per load case kind (its snow or wind cases).
    /// </summary>
    public class UserLoadCaseTable
    {
        private readonly Dictionary<LoadCaseType, float> amounts = new Dictionary<LoadCaseType, float>();

        /// <summary>
        /// The amount for the kind; 0 where none is set.
        /// </summary>
        public float this[LoadCaseType type]
        {
            get { return amounts.TryGetValue(type, out float amount) ? amount : 0f; }
            set { amounts[type] = value; }
        }

        /// <summary>
        /// The kinds that have an amount and that the loading standard's filter offers.
        /// </summary>
        public IEnumerable<LoadCaseType> GetActiveLoadCaseTypesForLoadingStandard(ILoadCaseFilter filter)
        {
            foreach (LoadCaseType type in amounts.Keys)
            {
                if (filter.IsLoadCaseTypeSupported(type))
                    yield return type;
            }
        }
    }

    /// <summary>
    /// A user point load: its dead, floor live and roof live amounts, its snow and wind cases, and
    /// the face it acts on.
    /// </summary>
    public interface IExposesUserPointLoadProperties
    {
        float Dead { get; }

        float FloorLive { get; }

        float RoofLive { get; }

        UserLoadCaseTable SnowTable { get; }

        UserLoadCaseTable WindTable { get; }

        LormeNix.ModeledTruss.LoadFaces LoadFace { get; }
    }

    /// <summary>
    /// A user line load: its amounts at the start and end, and its snow and wind cases (one table,
    /// or a start and an end table when tapered).
    /// </summary>
    public interface IExposesUserLineLoadProperties
    {
        float StartingDead { get; }

        float EndingDead { get; }

        float StartingFloorLive { get; }

        float EndingFloorLive { get; }

        float StartingRoofLive { get; }

        float EndingRoofLive { get; }

        bool Tapered { get; }

        UserLoadCaseTable SnowTable { get; }

        UserLoadCaseTable WindTable { get; }

        UserLoadCaseTable StartingSnowTable { get; }

        UserLoadCaseTable EndingSnowTable { get; }

        UserLoadCaseTable StartingWindTable { get; }

        UserLoadCaseTable EndingWindTable { get; }

        LormeNix.ModeledTruss.LoadFaces LoadFace { get; }
    }
}
