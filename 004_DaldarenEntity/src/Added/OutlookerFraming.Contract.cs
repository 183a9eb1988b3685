using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// An outlooker framing set, as part 088's member removal finds the level's sets.
    /// </summary>
    public interface IOutlookerFraming : IEntity
    {
    }

    public partial class OutlookerFraming : IOutlookerFraming
    {
    }
}
